/*
 * Manages control set elements. It looks up the ControlSet_ControlsText field by name on first
 * use, caches it, offers a bulk read of its values, and builds ControlSetElement instances that
 * read through this same manager.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ControlSetElementManager : SupportElementManagerBase
	{
		public ControlSetElementManager(
			IDomainDataSet domainDataSet,
			ISupportElementManagerDataBroker supportElementManagerDataBroker)
			:base(domainDataSet, supportElementManagerDataBroker)
		{	
			AssignFields();
		}

		
		public IDictionary ControlSet_ControlsTexts()
		{
			return ControlSet_ControlsTextField.GetValues();
		}
		
		/// <summary>
		/// A null cache triggers one lookup; setting the property to null forces the next read to
		/// look the field up again.
		/// </summary>
		public IEditField ControlSet_ControlsTextField
		{
			get
			{
				if (controlset_controlstextfield == null)
				{
					controlset_controlstextfield = (IEditField)SupportElementField("ControlSet_ControlsText");
				}
				return controlset_controlstextfield;
			}
			set
			{
				controlset_controlstextfield = value;
			}
		}

		private IEditField controlset_controlstextfield;

		/// <summary>
		/// Passes this manager to the element, which casts it back to ControlSetElementManager to
		/// reach the cached field.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new ControlSetElement(aid, this, SupportElementManagerDataBroker);
		}
		
		private void AssignFields()
		{
		}
	}
}
