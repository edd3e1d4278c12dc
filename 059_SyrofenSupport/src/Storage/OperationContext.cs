namespace Syrofen.Support.Storage
{
	/// <summary>What a storage manager is made for: reading a file or writing one.</summary>
	public enum OperationContext
	{
		Read,
		Write
	}
}
