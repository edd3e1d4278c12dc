using System;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Framework.Windows.Forms.Tests
{
    using Timer = System.Windows.Forms.Timer;

    /// <summary>
    /// The prompts whose answer can be remembered ("Do not prompt again"), run under X (Xvfb):
    /// a button is clicked once the prompt is up, and a remembered answer is given back by later
    /// prompts with the same key without showing them.
    /// </summary>
    public class StoredResponsePromptTests : IDisposable
    {
        public void Dispose()
        {
            StoredResponseManager.Current.Clear();
        }

        [Fact]
        public void ARememberedAnswerIsTheButtonTheUserClicked()
        {
            StoredResponseManager.Current.Clear();

            // Asked with Yes as the default response, answered No with the box ticked.
            WhenShown<StoredResponseMessageBox>("m_CheckBoxDoNotPromptAgain", "m_Button2");
            DialogResult first = StoredResponseMessageBox.Show(PromptKey.DeleteConfirmationPrompt, DialogResult.Yes, "Delete the selected pipes?", "Delete", MessageBoxButtons.YesNo);
            DialogResult later = StoredResponseMessageBox.Show(PromptKey.DeleteConfirmationPrompt, DialogResult.Yes, "Delete the selected pipes?", "Delete", MessageBoxButtons.YesNo);

            WhenShown<CONNECTStoredResponseMessageBox>("m_CheckBoxDoNotNotifyAgain", "m_Button2");
            DialogResult connectFirst = CONNECTStoredResponseMessageBox.Show(PromptKey.OverrideInvalidMorph, DialogResult.Yes, "Morph the node?", "Morph", MessageBoxButtons.YesNo, new GlobalUserOptionsBase());
            DialogResult connectLater = CONNECTStoredResponseMessageBox.Show(PromptKey.OverrideInvalidMorph, DialogResult.Yes, "Morph the node?", "Morph", MessageBoxButtons.YesNo, new GlobalUserOptionsBase());

            Assert.Equal(DialogResult.No, first);
            Assert.Equal(DialogResult.No, later);
            Assert.Equal(DialogResult.No, connectFirst);
            Assert.Equal(DialogResult.No, connectLater);
        }

        [Fact]
        public void AnOkPromptAnswersOk()
        {
            StoredResponseManager.Current.Clear();

            WhenShown<StoredResponseMessageBox>(null, "m_Button1");
            DialogResult result = StoredResponseMessageBox.Show(PromptKey.DeleteConfirmationPrompt, DialogResult.OK, "The file was converted.", "Notice", MessageBoxButtons.OK);

            Assert.Equal(DialogResult.OK, result);
        }

        [Fact]
        public void TheFullHueTurnsIntoHueZeroOnThe240Scale()
        {
            HSL240Color red = new HSLColor(360.0, 1.0, 0.5).ToHSL240();

            Assert.Equal(0, red.Hue);
            Assert.Equal(240, red.Saturation);
            Assert.Equal(120, red.Luminance);
        }

        /// <summary>
        /// Once a visible prompt of type T is up, ticks the named check box (if any) and clicks
        /// the named button. A prompt that does not close is closed after a minute.
        /// </summary>
        private static void WhenShown<T>(string checkBoxName, string buttonName) where T : Form
        {
            Timer timer = new Timer { Interval = 200 };
            int ticks = 0;
            timer.Tick += (s, a) =>
            {
                T form = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                {
                    if (++ticks > 300)
                    {
                        timer.Stop();
                    }
                    return;
                }
                timer.Stop();
                timer.Dispose();
                if (checkBoxName != null)
                {
                    ((CheckBox)form.Controls.Find(checkBoxName, true).Single()).Checked = true;
                }
                ((Button)form.Controls.Find(buttonName, true).Single()).PerformClick();
                if (form.Visible)
                {
                    form.Close();
                }
            };
            timer.Start();
        }
    }
}
