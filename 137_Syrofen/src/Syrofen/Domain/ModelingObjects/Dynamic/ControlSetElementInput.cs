/*
 * Maps an int id to a controls text string drawn from one caller-supplied dictionary that
 * Initialize stores by reference; ControlSet_ControlsText returns the stored string, or
 * string.Empty when the id is absent or its value is null.
 */
using System;
using System.Collections;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Water;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ControlSetElementInput
	{
		public ControlSetElementInput()
		{
			#region User Code (1)
			#endregion // User Code (1)
		}

		public string ControlSet_ControlsText (int id)
		{
			#region User Code (2)
			// The string cast throws InvalidCastException if the stored value is not a string; an
			// empty stored string and a missing id both yield an empty result.
			if (ControlSet_ControlsTexts.Contains(id) && ControlSet_ControlsTexts[id] != null)
				return (string) ControlSet_ControlsTexts[id];
			return string.Empty;
			#endregion // User Code (2)
		}

		public void Initialize(System.Collections.IDictionary controlset_controlstext)
		{
			#region User Code (3)
			controlset_controlstexts=controlset_controlstext;
			#endregion // User Code (3)
		}

		#region Private Properties
		private System.Collections.IDictionary ControlSet_ControlsTexts
		{
			#region User Code (4)
			get { return controlset_controlstexts; }
			#endregion // User Code (4)
		}
		#endregion // Private Properties
		#region Private Fields
		private System.Collections.IDictionary controlset_controlstexts;
		#endregion // Private Fields
	}
}
