/*
 * Manages FCV elements and exposes four of their editable fields. Each field property looks its
 * field up by name and category on first use and caches it in a private field. The three bulk
 * methods return one dictionary of values from a cached field. New elements come from the
 * NewModelingElement override.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class FCVElementManager : DomainElementManagerBase
	{
		public FCVElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, 
			IDomainElementManagerDataBroker domainElementManagerDataBroker) :
			base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
		{
			AssignFields();
		}
		
		/// <summary>
		/// Reads through the property, so the first call also performs the field lookup.
		/// </summary>
		public IDictionary InitialSettings_FlowSettings() { return InitialSettings_FlowSettingField.GetValues(); }

		public IDictionary Physical_CompositeMinorLosss() { return Physical_CompositeMinorLossField.GetValues(); }

		public IDictionary ValveSettings() { return ValveSettingField.GetValues(); }

		/// <summary>
		/// The lookup runs only while the cache is null, so a null lookup result is retried on the
		/// next get. The direct cast throws if the returned field is not an IEditField.
		/// </summary>
		public IEditField InitialSettings_FlowSettingField
		{
			get
			{
				if(initialsettings_flowsettingfield == null)
				{
					initialsettings_flowsettingfield = (IEditField)DomainElementField("InitialSettings_FlowSetting", "InitialSettings");
				}
				return initialsettings_flowsettingfield;
			}
			// Replaces the cached field that every later get and InitialSettings_FlowSettings use.
			// Setting null makes the next get look the field up again.
			set{initialsettings_flowsettingfield = value;}
		}

		public IEditField MinorLossCollectionField
		{
			get
			{
				if(minorlosscollectionfield == null)
				{
					minorlosscollectionfield = (IEditField)DomainElementField("MinorLossCollection", "Physical");
				}
				return minorlosscollectionfield;
			}
			set{minorlosscollectionfield = value;}
		}

		public IEditField Physical_CompositeMinorLossField
		{
			get
			{
				if(physical_compositeminorlossfield == null)
				{
					physical_compositeminorlossfield = (IEditField)DomainElementField("Physical_CompositeMinorLoss", "Physical");
				}
				return physical_compositeminorlossfield;
			}
			set{physical_compositeminorlossfield = value;}
		}

		public IEditField ValveSettingField
		{
			get
			{
				if(valvesettingfield == null)
				{
					valvesettingfield = (IEditField)DomainElementField("ValveSetting", "InitialSettings");
				}
				return valvesettingfield;
			}
			set{valvesettingfield = value;}
		}

		protected override IModelingElement NewModelingElement (int aid)
		{
			return new FCVElement(aid, this, DomainElementManagerDataBroker);
		}

		/// <summary>
		/// Backing caches for the four field properties; each starts null and is filled on the
		/// first get.
		/// </summary>
		private IEditField initialsettings_flowsettingfield;
		private IEditField minorlosscollectionfield;
		private IEditField physical_compositeminorlossfield;
		private IEditField valvesettingfield;

		private void AssignFields()
		{

		}
	}
}
