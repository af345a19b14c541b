/*
 * Runs the language dialog the way a user would and checks where the chosen language ends up.
 * App.AnswerDialog presses the start menu's Language button and then runs the given handler on the
 * LanguageChooser once it opens. The test checks that Cancel changes nothing, and that confirming
 * Italian changes LanguageManager, the ini file, the button texts and the resource strings. The
 * finally block sets English back, so later tests start from English.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using calravia.common.AlreNo;
using calravia.common.ResManager;
using calravia.TiLocalDisplay;
using calravia.TiLocalDisplay.Generic;
using Xunit;

namespace TiLocalDisplay.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// The language and button arguments are control names in the chooser, such as "rdIT" and
        /// "btnConfirm". Every call also checks that only the IT and EN choices are enabled and
        /// that FR is not.
        /// </summary>
        static void Choose(StartMenu start, string language, string button)
        {
            App.AnswerDialog<LanguageChooser>(
                () => ((Button)start.Controls.Find("uiButtonLanguage", true)[0]).PerformClick(),
                chooser =>
                {
                    // a click on the dialog, which no window manager gives it here
                    typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(chooser, new object[] { EventArgs.Empty });
                    // These checks read the state after the activation above.
                    Assert.True(chooser.Controls.Find("rdIT", true)[0].Enabled);
                    Assert.True(chooser.Controls.Find("rdEN", true)[0].Enabled);
                    Assert.False(chooser.Controls.Find("rdFR", true)[0].Enabled);
                    ((RadioButton)chooser.Controls.Find(language, true)[0]).Checked = true;
                    ((Button)chooser.Controls.Find(button, true)[0]).PerformClick();
                });
        }

        [Fact]
        public void ItalianChosenFromTheStartMenuIsUsedAndKept()
        {
            using (StartMenu start = App.StartMenu())
            {
                start.Show();
                try
                {
                    // With IT checked but Cancel pressed, the stored language must stay "en" and
                    // the texts must stay English.
                    Choose(start, "rdIT", "btnCancel");
                    Assert.Equal("en", IniFileManager.GetLanguage());
                    Assert.Equal("New project", start.Controls.Find("uiButtonNew", true)[0].Text);

                    Choose(start, "rdIT", "btnConfirm");
                    Assert.Equal("it", LanguageManager.CurrentLanguage);
                    Assert.Equal("it", IniFileManager.GetLanguage());
                    Assert.Equal("Nuovo progetto", start.Controls.Find("uiButtonNew", true)[0].Text);
                    Assert.Equal("Progetto", GenericUtility.RM.GetString("project"));
                }
                finally
                {
                    // This sits in finally so that English is restored even when an assertion
                    // fails. The check after it confirms that the ini file holds "en" again.
                    Choose(start, "rdEN", "btnConfirm");
                }
                Assert.Equal("en", IniFileManager.GetLanguage());
            }
        }
    }
}
