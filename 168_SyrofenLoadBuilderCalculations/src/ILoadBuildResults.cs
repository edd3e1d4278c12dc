/*
 * Declares Begin, End and success-marking calls on load-build results.
 */
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Calculations
{
	public interface ILoadBuildResults
	{
		void MakeRunSuccessful();
		void Begin();
		void End();
	}
}
