// Stand-in for Unity's Android Java bridge, AndroidJavaClass and AndroidJavaObject (Unity engine): the class
// java.util.Locale answers getDefault, getLanguage and getCountry from this machine's current culture; any other
// class throws, as on a platform without Java.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly CultureInfo locale;

        internal AndroidJavaObject(CultureInfo locale)
        {
            this.locale = locale;
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            if (locale != null && (args == null || args.Length == 0))
            {
                if (methodName == "getLanguage") return (ReturnType)(object)Language(locale);
                if (methodName == "getCountry") return (ReturnType)(object)Country(locale);
            }
            throw new MissingMethodException("java.util.Locale", methodName);
        }

        /// <summary>Java's language code: "zh" for zh-CN, "" for the invariant culture.</summary>
        private static string Language(CultureInfo culture)
        {
            return culture.Name.Length == 0 ? "" : culture.TwoLetterISOLanguageName;
        }

        /// <summary>Java's country code: the region part of the culture name ("CN" of zh-CN, "TW" of zh-Hant-TW), or "".</summary>
        private static string Country(CultureInfo culture)
        {
            string[] parts = culture.Name.Split('-');
            for (int i = parts.Length - 1; i > 0; i--)
            {
                string p = parts[i];
                if ((p.Length == 2 && char.IsLetter(p[0]) && char.IsLetter(p[1])) || (p.Length == 3 && char.IsDigit(p[0])))
                    return p.ToUpperInvariant();
            }
            return "";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaClass(string className) : base(null)
        {
            if (className != "java.util.Locale")
                throw new NotSupportedException("No Java class " + className + ": there is no Java on this platform");
            this.className = className;
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            if (methodName == "getDefault" && (args == null || args.Length == 0) && typeof(ReturnType) == typeof(AndroidJavaObject))
                return (ReturnType)(object)new AndroidJavaObject(CultureInfo.CurrentCulture);
            throw new MissingMethodException(className, methodName);
        }
    }
}
