/*
 * Lets a caller play an animation for screen capture, set it back to the beginning, or pause it.
 */
using Syrofen.Support.User;

namespace Syrofen.Framework.Application
{
	public interface IAnimationPlayer
	{
        void PlayForScreenCapture();
        void SetAnimationToBeginning();
        void PausePlayback();
    }
}
