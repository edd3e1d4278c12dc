namespace Syrofen.Domain.AceDaoInterop
{
	/// <summary>
	/// Static helper holder; the private constructor keeps it from being instantiated.
	/// </summary>
	public class AdoXLibrary
	{
		private AdoXLibrary()
		{
		}
	}

}
