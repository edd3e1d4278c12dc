/*
 * Exposes one control set's controls text, stored under this element's Id in a field owned by its
 * ControlSetElementManager.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ControlSetElement : SupportElementBase
	{
		public ControlSetElement(int id,ISupportElementManager manager,ISupportElementManagerDataBroker supportElementDataBroker)
			:base(id,manager,supportElementDataBroker)
		{
		}
		
		public string ControlSet_ControlsText
		{
			get 
			{
				return (string)ControlSetElementManager.ControlSet_ControlsTextField.GetValue(Id);
			}
			set
			{
				ControlSetElementManager.ControlSet_ControlsTextField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// This is a direct cast, so the element only works when it was built by a
		/// ControlSetElementManager; that manager's NewModelingElement does this.
		/// </summary>
		private ControlSetElementManager ControlSetElementManager
		{
			get
			{
				return (ControlSetElementManager)Manager;
			}
		}
	}
}
