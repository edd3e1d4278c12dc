using System.Linq;

namespace Syrofen.Calculations.Melrevik
{
	/// <summary>
	/// Supports custom loading from within a calculation engine.
	/// </summary>
	public interface IMelrevikEngineLoadingProgress
	{
		/// <summary>
		/// Lets the loading engine check between steps whether the user has cancelled.
		/// </summary>
		bool NextStepIsCanceled();
	}
}
