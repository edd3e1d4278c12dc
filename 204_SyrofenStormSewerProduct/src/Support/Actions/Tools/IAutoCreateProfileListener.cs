/*
 * Listener with three hooks around profile creation, where OnCreate receives the project and the
 * created profile ids; the file also holds a two-way direction enum.
 */
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
	public interface IAutoCreateProfileListener
	{
		void OnPreCreate();
		void OnCreate(IDomainProject project, HmIDCollection profileIDs);
		void OnPostCreate();
	}

	public enum ProfileDirection
	{
		UpToDown,
		DownToUp,
	}
}
