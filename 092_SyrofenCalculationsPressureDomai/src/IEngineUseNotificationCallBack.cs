/*
 * Declares a parameterless callback for signalling pressure engine use.
 */
namespace Syrofen.Calculations.Pressure.Domain {

	#region IEngineUseNotificationCallBack

	public interface IEngineUseNotificationCallBack {

		void OnPressureEngineUse();
	}

	#endregion
}
