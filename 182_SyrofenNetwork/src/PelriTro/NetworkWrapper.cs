/*
 * Holds no state and does nothing; it has only an empty constructor.
 */
using Syrofen.Network;
namespace PelriTro
{
	public class NetworkWrapper
	{
		public NetworkWrapper()
		{

		}
	}
}
