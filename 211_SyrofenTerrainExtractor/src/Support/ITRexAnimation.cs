/*
 * Starts an animation for a named task, returning a handle that StopAnimation takes back.
 */
namespace Syrofen.TerrainExtractor.Support
{
	public interface ITRexAnimation
	{
		object StartAnimation(string currentTask);
		void StopAnimation(object processAnimationHandle);
	}
}
