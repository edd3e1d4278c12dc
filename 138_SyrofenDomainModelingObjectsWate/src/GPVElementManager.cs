/*
 * Manages GPV elements and exposes three of their editable fields through lazily cached
 * properties. Each property fetches its field by name and category on first use. Two bulk methods
 * return all values of a field as one dictionary.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class GPVElementManager : DomainElementManagerBase
	{
		public GPVElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, 
			IDomainElementManagerDataBroker domainElementManagerDataBroker) :
			base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
		{
			AssignFields();
		}
		
		public IDictionary Physical_CompositeMinorLosss() { return Physical_CompositeMinorLossField.GetValues(); }

		public IDictionary ValveSettings() { return ValveSettingField.GetValues(); }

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

		/// <summary>
		/// The field is fetched only while the cache is null, and the cast throws if the field is
		/// not an IEditField. Setting a value replaces the cache that Physical_CompositeMinorLosss
		/// reads.
		/// </summary>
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
			return new GPVElement(aid, this, DomainElementManagerDataBroker);
		}

		/// <summary>
		/// Start null; they are filled by the first get or by a setter.
		/// </summary>
		private IEditField minorlosscollectionfield;
		private IEditField physical_compositeminorlossfield;
		private IEditField valvesettingfield;

		private void AssignFields()
		{

		}
	}
}
