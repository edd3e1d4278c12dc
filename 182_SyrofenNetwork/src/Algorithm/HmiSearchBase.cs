using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Summary description for HmiSearchBase.
	/// </summary>
	public class HmiSearchBase
	{
	}
	   
}
