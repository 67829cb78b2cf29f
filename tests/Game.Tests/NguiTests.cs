/*
 * Tests two NGUI pieces: the start language that AutoLocalize picks from the machine's culture,
 * and how UIToggleButton colours its sprite and shows its mark for presses and for its toggle
 * value.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class NguiTests
    {
        [Fact]
        public void AutoLocalizePicksTheLanguageOfTheMachineCulture()
        {
            Play.NewStart();
            // The culture is process-wide, so it is put back in finally for the tests that follow.
            CultureInfo saved = CultureInfo.CurrentCulture;
            try
            {
                // Each culture is paired with its expected index in Localization.knownLanguages
                // and that language's own name. ja-JP, like en-US, expects English at 0.
                foreach (var (culture, index, name) in new[] { ("zh-CN", 1, "简体中文"), ("zh-TW", 2, "繁體中文"), ("ja-JP", 0, "English"), ("en-US", 0, "English") })
                {
                    CultureInfo.CurrentCulture = new CultureInfo(culture);
                    Assert.Equal(index, AutoLocalize.GetStartLanguage());
                    Assert.Equal(Localization.knownLanguages[index], Localization.language);
                    Assert.Equal(name, Localization.Get("LANGUAGE"));
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }

        [Fact]
        public void ToggleButtonShowsPressAndTheColorAndMarkOfItsToggleValue()
        {
            Play.NewStart();
            GameObject go = new GameObject("Toggle");
            UISprite background = go.AddComponent<UISprite>();
            UISprite mark = new GameObject("Mark").AddComponent<UISprite>();
            mark.transform.SetParent(go.transform, false);
            mark.spriteName = "UI_Check";
            UIToggleButton button = go.AddComponent<UIToggleButton>();
            button.toggle = mark;
            button.toggleColor = Color.green;
            button.pressed = Color.red;
            // A tenth of a second lets the hand-built components start before the host presses the
            // object by name.
            Play.Seconds(0.1f);

            // While the value is on, a press shows the pressed colour and the release shows the
            // toggle colour.
            Host.Program.Run("press Toggle", TextWriter.Null);
            Assert.Equal(Color.red, background.color);
            Host.Program.Run("release Toggle", TextWriter.Null);
            Assert.Equal(Color.green, background.color);
            Assert.NotNull(Host.ScreenPrinter.Describe(mark.gameObject));

            // Off: the mark is hidden and the button is back in its own color, after a press too.
            button.ToggleValue = false;
            Assert.Equal(Color.white, background.color);
            Assert.Null(Host.ScreenPrinter.Describe(mark.gameObject));
            Host.Program.Run("press Toggle", TextWriter.Null);
            Host.Program.Run("release Toggle", TextWriter.Null);
            Assert.Equal(Color.white, background.color);
        }
    }
}
