/*
 * Gives lazy, cached access to four editable fields of one element type, each looked up once by
 * field name and group through DomainElementField, and returns all current values of three of them
 * as dictionaries. It also creates the TCVElement objects for this manager.
 */
using System.Collections;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class TCVElementManager : DomainElementManagerBase
	{
		public TCVElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker) 
			: base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
		{
			AssignFields();
		}


		/// <summary>
		/// Each of these three reads the current values through the matching cached field property,
		/// so the first call also performs the field lookup.
		/// </summary>
		public IDictionary InitialSettings_HeadlossCoefficients()
		{
			return InitialSettings_HeadlossCoefficientField.GetValues();
		}

		public IDictionary Physical_CompositeMinorLosss()
		{
			return Physical_CompositeMinorLossField.GetValues();
		}

		public IDictionary ValveSettings()
		{
			return ValveSettingField.GetValues();
		}

		private IEditField initialsettings_headlosscoefficientfield;
		public IEditField InitialSettings_HeadlossCoefficientField
		{
			get
			{
				// The lookup runs only while the cache is null; assigning through the setter
				// replaces the cached field, and assigning null makes the next read look it up
				// again.
				if( initialsettings_headlosscoefficientfield == null )
				{
					initialsettings_headlosscoefficientfield = (IEditField)DomainElementField("InitialSettings_HeadlossCoefficient", "InitialSettings");
				}
				return initialsettings_headlosscoefficientfield;
			}
			set
			{
				initialsettings_headlosscoefficientfield = value;
			}
		}

		private IEditField minorlosscollectionfield;
		public IEditField MinorLossCollectionField
		{
			get
			{
				if( minorlosscollectionfield == null )
				{
					minorlosscollectionfield = (IEditField)DomainElementField("MinorLossCollection", "Physical");
				}
				return minorlosscollectionfield;
			}
			set
			{
				minorlosscollectionfield = value;
			}
		}
		private IEditField physical_compositeminorlossfield;
		public IEditField Physical_CompositeMinorLossField
		{
			get
			{
				if( physical_compositeminorlossfield == null )
				{
					physical_compositeminorlossfield = (IEditField)DomainElementField("Physical_CompositeMinorLoss", "Physical");
				}
				return physical_compositeminorlossfield;
			}
			set
			{
				physical_compositeminorlossfield = value;
			}
		}

		private IEditField valvesettingfield;
		public IEditField ValveSettingField
		{
			get
			{
				if( valvesettingfield == null )
				{
					valvesettingfield = (IEditField)DomainElementField("ValveSetting", "InitialSettings");
				}
				return valvesettingfield;
			}
			set
			{
				valvesettingfield = value;
			}
		}

		/// <summary>
		/// Builds a TCVElement for ID aid, bound to this manager and its data broker.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid) 
		{
			return new TCVElement(aid, this, DomainElementManagerDataBroker);
		}

		


		private void AssignFields()
		{
		}
	}
}
