using System;

using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
{
  /// <summary>
  /// An Exception class thrown by the <see cref="Syrofen.Support.Storage"/> namespace.
  /// </summary>
  public class StorageException : ApplicationException
  {
    /// <summary>
    /// Keeps the inner exception and reuses its message; a null argument throws in the base call.
    /// </summary>
    public StorageException(Exception ae)
      : base(ae.Message, ae)
    {
      return;
    }

    public StorageException(string astring)
      : base(astring)
    {
      return;
    }

    public StorageException()
		{
      return;
    }
	}
}
