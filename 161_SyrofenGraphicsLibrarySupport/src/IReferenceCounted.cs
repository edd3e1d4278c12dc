/*
 * Declares manual reference counting, in which adding and releasing a reference each return a uint
 * and ReleaseAllReferences drops them all.
 */
namespace Syrofen.GraphicsLibrary.Support
{
	public interface IReferenceCounted
	{
		uint AddReference();
		uint ReleaseReference();
		uint GetCurrentReferenceCount();
		void ReleaseAllReferences();
	}
}
