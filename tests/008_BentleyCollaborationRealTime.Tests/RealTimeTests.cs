/*
 * Tests the parts of the real-time layer that need no WPF types: factory start-up, judged by its
 * trace output, the screen list, checked against Windows Forms' Screen, and how the ringtone
 * player fails. A private TraceListener gathers every traced message so a test can assert on the
 * log. Trace.Listeners is shared by the whole process, so each test adds the recorder just before
 * the call and removes it in a finally.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bentley.Collaboration.RealTime;
using Xunit;

namespace Bentley.Collaboration.RealTime.Tests
{
    // The audio call, screen share and file transfer (RealTimeProvider, MediaProvider) can't run
    // here: their classes hold WPF types (Canvas, Image), and Mono has no PresentationFramework.
    public class RealTimeTests
    {
        /// <summary>
        /// Keeps every Write and WriteLine message in order. The lock guards the list because trace
        /// output can come from threads other than the test's. All joins the messages with
        /// newlines, so Contains can match text in any one of them.
        /// </summary>
        private class Recorder : TraceListener
        {
            private readonly List<string> m_lines = new List<string>();
            public override void Write(string message) { lock (m_lines) m_lines.Add(message); }
            public override void WriteLine(string message) { lock (m_lines) m_lines.Add(message); }
            public string All { get { lock (m_lines) return string.Join("\n", m_lines); } }
        }

        [Fact]
        public void InitializeIsRefusedByTheIceLinkLicence()
        {
            var recorder = new Recorder();
            Trace.Listeners.Add(recorder);
            try
            {
                // Wait blocks until the task ends, so all of its trace output is in the recorder
                // before the assertions read it.
                RealTimeFactory.Initialize().Wait();
            }
            finally
            {
                // Removing the recorder in finally stops it from collecting later tests' output
                // even if Initialize throws.
                Trace.Listeners.Remove(recorder);
            }

            Assert.Contains("execute method Initialize () in RealTimeFactory", recorder.All);
            Assert.Contains("licence key is not valid", recorder.All);
            // The codec is neither downloaded nor loaded once the licence is refused.
            Assert.DoesNotContain("OpenH264", recorder.All);
        }

        [Fact]
        public void DeviceManagerListsTheScreensAndChoosesThePrimary()
        {
            // The returned list holds one entry per screen, so its count equals
            // Screen.AllScreens.Length.
            var screens = DeviceManager.Instance.EnsureDesiredVideoSource();

            Assert.Equal(Screen.AllScreens.Length, screens.Count);
            // After the call the chosen source must be the primary screen, matched by device name
            // and by the width and height of its bounds.
            var chosen = DeviceManager.Instance.DesiredVideoSource;
            Assert.NotNull(chosen);
            Assert.True(chosen.IsPrimary);
            Assert.Equal(Screen.PrimaryScreen.DeviceName, chosen.DeviceName);
            Assert.Equal(Screen.PrimaryScreen.Bounds.Width, chosen.ResolutionWidth);
            Assert.Equal(Screen.PrimaryScreen.Bounds.Height, chosen.ResolutionHeight);
        }

        [Fact]
        public void ARingtoneThatNoOutputCanPlayIsReportedAsFailed()
        {
            // The ringtone file is gone, so every output (DirectSound, waveOut, WASAPI) fails.
            var player = new MusicPlayer(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".mp3"));
            try
            {
                // xUnit's Assert.Throws matches the exact type, so a subclass of Exception would
                // fail this check.
                var failure = Assert.Throws<Exception>(() => player.Play());
                Assert.Equal("NAudio music player could not be initialized.", failure.Message);
            }
            finally
            {
                // Dispose runs even though Play throws.
                player.Dispose();
            }
        }
    }
}
