/*
 * Hosts a control filled into a fresh window and runs the caller's check from a timer 300 ms after
 * the window is shown. It then closes the window, which ends the message loop that Application.Run
 * started. A failure in the check is caught inside the tick and rethrown only after the loop has
 * returned, so it surfaces in the calling test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Steema.Tests
{
    using Application = System.Windows.Forms.Application;
    using Timer = System.Windows.Forms.Timer;

    /// <summary>
    /// Shows a control in a window under X (Xvfb), runs a check once it is up and closes it; when
    /// SYROFEN_SCREENSHOTS names a folder, the screen is captured there (ImageMagick's import).
    /// </summary>
    internal static class Screen
    {
        public static void Show(Control content, string screenshotName, Action whileShown)
        {
            Exception failure = null;
            using (Form window = new Form { Width = 760, Height = 520, Text = screenshotName })
            {
                content.Dock = DockStyle.Fill;
                // The content becomes a child of the window, so it is disposed with the window
                // when the using block ends.
                window.Controls.Add(content);
                window.Shown += (s, e) =>
                {
                    Timer timer = new Timer { Interval = 300 };
                    timer.Tick += (t, a) =>
                    {
                        timer.Stop();
                        timer.Dispose();
                        try
                        {
                            Application.DoEvents();
                            whileShown();
                            Capture(screenshotName);
                        }
                        catch (Exception ex)
                        {
                            // Letting the exception escape the tick would leave it in the message
                            // loop rather than the test; keeping it here lets the window still
                            // close.
                            failure = ex;
                        }
                        window.Close();
                    };
                    timer.Start();
                };
                Application.Run(window);
            }
            if (failure != null)
            {
                throw new Exception("Failed while the window was shown: " + failure.Message, failure);
            }
        }

        private static void Capture(string name)
        {
            string folder = Environment.GetEnvironmentVariable("SYROFEN_SCREENSHOTS");
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            Application.DoEvents();
            // Events are pumped on both sides of the pause so pending painting is on screen before
            // the capture.
            System.Threading.Thread.Sleep(300);
            Application.DoEvents();
            Directory.CreateDirectory(folder);
            using (Process process = Process.Start(new ProcessStartInfo("import", "-window root \"" + Path.Combine(folder, name + ".png") + "\"") { UseShellExecute = false }))
            {
                // The wait is bounded at 20 seconds; a capture that takes longer does not fail the
                // test here.
                process.WaitForExit(20000);
            }
        }
    }
}
