using System;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Summary description for DisposeLibrary.
	/// </summary>
    public static class DisposeLibrary
    {
        public static void SafeDispose<T>(ref T objectToDispose) where T : class
		{
			////Be sure DOT.Assert is not called in this method as it may cause an infinite loop!
			if(objectToDispose != null)
			{
				if(objectToDispose is IDisposable)
				{
					((IDisposable)objectToDispose).Dispose();
				}

				objectToDispose = null;
			}
		}
    }
}
