/*
 * Declares a disposable load-build method that takes message and progress handlers, runs into a
 * LoadBuildResult, and exposes a length unit and a success flag.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.LoadBuilder.Calculations
{
	public interface ILoadBuildEngineMethod : System.IDisposable
	{
		void InitializeUserNotifications(IMessageHandler pUserNotification, IProgressIndicator pProgressIndicator);
		void Run(LoadBuildResult pResult);
		LengthUnit LengthUnitToUse {
			get;
			set;
		}

		bool IsRunSuccessful {
			get;
		}
	}
}
