/*
 * Tells handlers that a load step has started. It carries an item count and a message that the
 * constructor fixes and the read-only properties return unchanged.
 */
namespace Syrofen.Calculations.Pressure.Domain {
	using System;

	#region EngineLoadStepStartedEventHandler/Args

	public delegate void EngineLoadStepStartedEventHandler(Object sender, EngineLoadStepStartedEventArgs e);

	#region EngineLoadStepStartedEventArgs

	public class EngineLoadStepStartedEventArgs : EventArgs {

		public EngineLoadStepStartedEventArgs(int totalItemCount, string message) {
			_totalItemCount = totalItemCount;
			_message = message;
		}

		#region Properties

		public int TotalItemCount {
			get {
				return _totalItemCount;
			}
		}

		public string Message {
			get {
				return _message;
            }
		}

		#endregion

		#region Fields

		/// <summary>
		/// The constructor overwrites these -1 and null initializers and stores its arguments
		/// unchecked, so a null message passes straight through.
		/// </summary>
		private int		_totalItemCount = -1;
		private string	_message		= null;

		#endregion
	}

	#endregion
	#endregion
}
