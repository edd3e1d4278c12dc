/*
 * Carries a load-progress percentage to event handlers. The value is fixed when the object is
 * built and can only be read afterwards.
 */
namespace Syrofen.Calculations.Pressure.Domain {
	using System;

	#region EngineLoadProgressEventHandler/Args

	public delegate void EngineLoadProgressEventHandler(Object sender, EngineLoadProgressEventArgs e);

	#region EngineLoadProgressEventArgs

	public class EngineLoadProgressEventArgs : EventArgs {

		public EngineLoadProgressEventArgs(double percentageComplete) {
			_percentageComplete = percentageComplete;
		}

		public double PercentageComplete {
			get {
				return _percentageComplete;
			}
		}

		#region Fields

		/// <summary>
		/// The constructor is the only writer, so this NaN initializer is always replaced before
		/// any caller can read it.
		/// </summary>
		private double _percentageComplete = double.NaN;

		#endregion
	}

	#endregion
	#endregion
}
