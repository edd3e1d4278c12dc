using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;
using Xunit;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Tests
{
    public class StationElevationImportTests
    {
        /// <summary>
        /// The ground profile options of the window, as its Import button fills them: a tab
        /// delimited station and elevation table becomes rows of station, elevation and no depth;
        /// a comma delimited one with a line that is no number replaces them up to that line and
        /// the user is told which line and value failed.
        /// </summary>
        [Fact]
        public void ImportsATableAndWarnsOfALineThatIsNotANumber()
        {
            GroundProfileOptionsFormModel model = new ProfileWindowHost().FormModel.NewGroundProfileOptionsFormModel();
            model.Begin();
            IStationElevationDepthCurve curve = model.GroundProfileOptions.GroundElevationCurve;
            string table = Path.Combine(Path.GetTempPath(), "ground115-" + Guid.NewGuid().ToString("N"));
            try
            {
                File.WriteAllText(table + ".txt", "0\t105.2\n\n100\t104.1\t3\n200.5\t103\n");
                curve.Import(table + ".txt", false);
                model.StationElevationDepthTableModel.Refresh();
                Assert.Equal(3, model.StationElevationDepthTableModel.Count);
                Assert.Equal(new[] { 0, 100, 200.5 }, new[] { curve.StationAt(0), curve.StationAt(1), curve.StationAt(2) });
                Assert.Equal(new[] { 105.2, 104.1, 103 }, new[] { curve.ElevationAt(0), curve.ElevationAt(1), curve.ElevationAt(2) });
                Assert.Equal(0, curve.DepthAt(1));

                File.WriteAllText(table + ".csv", "0,98\n50,ground\n100,97\n");
                string message = AnswerWarning(() => curve.Import(table + ".csv", false));
                Assert.Equal(1, curve.Count);
                Assert.Equal(98, curve.ElevationAt(0));
                Assert.Contains("Line 2", message);
                Assert.Contains("'ground'", message);
            }
            finally
            {
                File.Delete(table + ".txt");
                File.Delete(table + ".csv");
            }
        }

        /// <summary>
        /// Runs the action and answers the warning box it shows; returns the box's message.
        /// </summary>
        private static string AnswerWarning(Action action)
        {
            string message = null;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    foreach (Form form in System.Windows.Forms.Application.OpenForms)
                    {
                        if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                        {
                            message = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                            form.DialogResult = DialogResult.OK;
                            return;
                        }
                    }
                };
                timer.Start();
                action();
            }
            return message;
        }
    }
}
