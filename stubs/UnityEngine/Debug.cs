// Stand-in for UnityEngine.Debug (Unity engine): the log goes to standard error, so that standard output stays
// the screen. Exceptions are kept so that tests can see them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Exceptions logged since the last EngineLoop.Reset.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            exceptions.Add(exception);
            Console.Error.WriteLine("Exception: " + exception);
        }
    }
}
