/*
 * Checks that a screen capture stopped by the user does not start again when the application later
 * signals that an animation is starting. The capture model is given a player whose methods do
 * nothing, and it hears the test application model's event channel.
 */
using System;
using System.Drawing;
using System.IO;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class ScreenCaptureFormModelTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "146-capture-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Every method is empty, so the capture model can call into playback without anything
        /// being played.
        /// </summary>
        private sealed class Player : IAnimationPlayer
        {
            public void PlayForScreenCapture()
            {
            }

            public void SetAnimationToBeginning()
            {
            }

            public void PausePlayback()
            {
            }
        }

        public ScreenCaptureFormModelTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// After the user stops a capture, playing the animation again records nothing.
        /// </summary>
        [Fact]
        public void PlayingAfterAStoppedCaptureDoesNotRecord()
        {
            TestApplicationModel model = new TestApplicationModel(m_directory);
            ScreenCaptureFormModel capture = new ScreenCaptureFormModel(model, new Player(), Guid.NewGuid());
            // Captures an 8 by 8 region at the origin, then sends one StartAnimation notification
            // while the capture runs.
            capture.StartCapture(new Rectangle(0, 0, 8, 8));
            model.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartAnimation);
            capture.StopCapture();

            // The same notification sent after StopCapture must leave IsCapturing false.
            model.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartAnimation);

            Assert.False(capture.IsCapturing);
            capture.Dispose();
        }
    }
}
