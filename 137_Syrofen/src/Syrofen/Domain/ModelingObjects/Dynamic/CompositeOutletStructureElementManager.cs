/*
 * Gives bulk and per-attribute access to composite outlet structure data, where each attribute is
 * a field object that the base manager looks up by its string name. Each field property looks up
 * its field on first read and keeps it in a private member. Each plural method returns that
 * field's GetValues() dictionary, so callers can read an attribute for all ids at once.
 * NewModelingElement builds one element per id and hands it this manager and the data broker the
 * base was given.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Keeps no per-element values, only field handles, and it resolves those on demand rather than
	/// in the constructor.
	/// </summary>
	public class CompositeOutletStructureElementManager : SupportElementManagerBase
	{
		/// <summary>
		/// The data set and broker go to the base before AssignFields runs, so base state exists
		/// before any later field lookup.
		/// </summary>
		public CompositeOutletStructureElementManager(
			IDomainDataSet domainDataSet,
			ISupportElementManagerDataBroker supportElementManagerDataBroker)
			:base(domainDataSet, supportElementManagerDataBroker)
		{	
			// AssignFields is empty, so construction looks up no field; each lookup waits for the
			// first read of its property.
			AssignFields();
		}

		
		/// <summary>
		/// These plural methods go through the field property, not the backing member, so calling
		/// one before any property read still triggers the lookup instead of dereferencing null.
		/// The dictionary is whatever GetValues() returns for that field, with its keys and
		/// contents unchanged.
		/// </summary>
		public IDictionary CompositeOutletStructure_HeadwaterSteps()
		{
			return CompositeOutletStructure_HeadwaterStepField.GetValues();
		}
		
		public IDictionary CompositeOutletStructure_MaxHeadwaterElevations()
		{
			return CompositeOutletStructure_MaxHeadwaterElevationField.GetValues();
		}
		
		public IDictionary CompositeOutletStructure_MaxHwTols()
		{
			return CompositeOutletStructure_MaxHwTolField.GetValues();
		}
		
		public IDictionary CompositeOutletStructure_MaxIterationss()
		{
			return CompositeOutletStructure_MaxIterationsField.GetValues();
		}
		
		public IDictionary CompositeOutletStructure_MaxQTols()
		{
			return CompositeOutletStructure_MaxQTolField.GetValues();
		}
		
		public IDictionary CompositeOutletStructure_MaxTailwaterElevations()
		{
			return CompositeOutletStructure_MaxTailwaterElevationField.GetValues();
		}
		
		public IDictionary CompositeOutletStructure_MaxTwTols()
		{
			return CompositeOutletStructure_MaxTwTolField.GetValues();
		}
		
		public IDictionary CompositeOutletStructure_MinHeadwaterElevations()
		{
			return CompositeOutletStructure_MinHeadwaterElevationField.GetValues();
		}
		
		public IDictionary CompositeOutletStructure_MinHwTols()
		{
			return CompositeOutletStructure_MinHwTolField.GetValues();
		}
		
		public IDictionary CompositeOutletStructure_MinQTols()
		{
			return CompositeOutletStructure_MinQTolField.GetValues();
		}
		
		public IDictionary CompositeOutletStructure_MinTailwaterElevations()
		{
			return CompositeOutletStructure_MinTailwaterElevationField.GetValues();
		}
		
		public IDictionary CompositeOutletStructure_MinTwTols()
		{
			return CompositeOutletStructure_MinTwTolField.GetValues();
		}
		
		public IDictionary CompositeOutletStructure_OverrideHwRanges()
		{
			return CompositeOutletStructure_OverrideHwRangeField.GetValues();
		}
		
		public IDictionary CompositeOutletStructure_OverrideTwRanges()
		{
			return CompositeOutletStructure_OverrideTwRangeField.GetValues();
		}
		
		public IDictionary CompositeOutletStructure_TailwaterSteps()
		{
			return CompositeOutletStructure_TailwaterStepField.GetValues();
		}
		
		/// <summary>
		/// Reads through OutletStructureListCountField, which is the only read-only IField handle
		/// in this class.
		/// </summary>
		public IDictionary OutletStructureListCounts()
		{
			return OutletStructureListCountField.GetValues();
		}
		
		/// <summary>
		/// Every property below repeats this pattern: a null backing member triggers one
		/// SupportElementField lookup by the quoted name, the result is cached, and later reads
		/// return the cache with no new lookup.
		/// </summary>
		public IEditField CompositeOutletStructure_HeadwaterStepField
		{
			get
			{
				if (compositeoutletstructure_headwaterstepfield == null)
				{
					// The direct cast throws InvalidCastException if the field found for this name
					// is not an IEditField. A null result stays null in the cache, so the lookup
					// runs again on the next read.
					compositeoutletstructure_headwaterstepfield = (IEditField)SupportElementField("CompositeOutletStructure_HeadwaterStep");
				}
				return compositeoutletstructure_headwaterstepfield;
			}
			// Assigning replaces the handle for all later property reads and plural calls.
			// Assigning null clears it, so the next get looks the field up by name again.
			set
			{
				compositeoutletstructure_headwaterstepfield = value;
			}
		}
		
		public IEditField CompositeOutletStructure_MaxHeadwaterElevationField
		{
			get
			{
				if (compositeoutletstructure_maxheadwaterelevationfield == null)
				{
					compositeoutletstructure_maxheadwaterelevationfield = (IEditField)SupportElementField("CompositeOutletStructure_MaxHeadwaterElevation");
				}
				return compositeoutletstructure_maxheadwaterelevationfield;
			}
			set
			{
				compositeoutletstructure_maxheadwaterelevationfield = value;
			}
		}
		
		public IEditField CompositeOutletStructure_MaxHwTolField
		{
			get
			{
				if (compositeoutletstructure_maxhwtolfield == null)
				{
					compositeoutletstructure_maxhwtolfield = (IEditField)SupportElementField("CompositeOutletStructure_MaxHwTol");
				}
				return compositeoutletstructure_maxhwtolfield;
			}
			set
			{
				compositeoutletstructure_maxhwtolfield = value;
			}
		}
		
		public IEditField CompositeOutletStructure_MaxIterationsField
		{
			get
			{
				if (compositeoutletstructure_maxiterationsfield == null)
				{
					compositeoutletstructure_maxiterationsfield = (IEditField)SupportElementField("CompositeOutletStructure_MaxIterations");
				}
				return compositeoutletstructure_maxiterationsfield;
			}
			set
			{
				compositeoutletstructure_maxiterationsfield = value;
			}
		}
		
		public IEditField CompositeOutletStructure_MaxQTolField
		{
			get
			{
				if (compositeoutletstructure_maxqtolfield == null)
				{
					compositeoutletstructure_maxqtolfield = (IEditField)SupportElementField("CompositeOutletStructure_MaxQTol");
				}
				return compositeoutletstructure_maxqtolfield;
			}
			set
			{
				compositeoutletstructure_maxqtolfield = value;
			}
		}
		
		public IEditField CompositeOutletStructure_MaxTailwaterElevationField
		{
			get
			{
				if (compositeoutletstructure_maxtailwaterelevationfield == null)
				{
					compositeoutletstructure_maxtailwaterelevationfield = (IEditField)SupportElementField("CompositeOutletStructure_MaxTailwaterElevation");
				}
				return compositeoutletstructure_maxtailwaterelevationfield;
			}
			set
			{
				compositeoutletstructure_maxtailwaterelevationfield = value;
			}
		}
		
		public IEditField CompositeOutletStructure_MaxTwTolField
		{
			get
			{
				if (compositeoutletstructure_maxtwtolfield == null)
				{
					compositeoutletstructure_maxtwtolfield = (IEditField)SupportElementField("CompositeOutletStructure_MaxTwTol");
				}
				return compositeoutletstructure_maxtwtolfield;
			}
			set
			{
				compositeoutletstructure_maxtwtolfield = value;
			}
		}
		
		public IEditField CompositeOutletStructure_MinHeadwaterElevationField
		{
			get
			{
				if (compositeoutletstructure_minheadwaterelevationfield == null)
				{
					compositeoutletstructure_minheadwaterelevationfield = (IEditField)SupportElementField("CompositeOutletStructure_MinHeadwaterElevation");
				}
				return compositeoutletstructure_minheadwaterelevationfield;
			}
			set
			{
				compositeoutletstructure_minheadwaterelevationfield = value;
			}
		}
		
		public IEditField CompositeOutletStructure_MinHwTolField
		{
			get
			{
				if (compositeoutletstructure_minhwtolfield == null)
				{
					compositeoutletstructure_minhwtolfield = (IEditField)SupportElementField("CompositeOutletStructure_MinHwTol");
				}
				return compositeoutletstructure_minhwtolfield;
			}
			set
			{
				compositeoutletstructure_minhwtolfield = value;
			}
		}
		
		public IEditField CompositeOutletStructure_MinQTolField
		{
			get
			{
				if (compositeoutletstructure_minqtolfield == null)
				{
					compositeoutletstructure_minqtolfield = (IEditField)SupportElementField("CompositeOutletStructure_MinQTol");
				}
				return compositeoutletstructure_minqtolfield;
			}
			set
			{
				compositeoutletstructure_minqtolfield = value;
			}
		}
		
		public IEditField CompositeOutletStructure_MinTailwaterElevationField
		{
			get
			{
				if (compositeoutletstructure_mintailwaterelevationfield == null)
				{
					compositeoutletstructure_mintailwaterelevationfield = (IEditField)SupportElementField("CompositeOutletStructure_MinTailwaterElevation");
				}
				return compositeoutletstructure_mintailwaterelevationfield;
			}
			set
			{
				compositeoutletstructure_mintailwaterelevationfield = value;
			}
		}
		
		public IEditField CompositeOutletStructure_MinTwTolField
		{
			get
			{
				if (compositeoutletstructure_mintwtolfield == null)
				{
					compositeoutletstructure_mintwtolfield = (IEditField)SupportElementField("CompositeOutletStructure_MinTwTol");
				}
				return compositeoutletstructure_mintwtolfield;
			}
			set
			{
				compositeoutletstructure_mintwtolfield = value;
			}
		}
		
		public IEditField CompositeOutletStructure_OverrideHwRangeField
		{
			get
			{
				if (compositeoutletstructure_overridehwrangefield == null)
				{
					compositeoutletstructure_overridehwrangefield = (IEditField)SupportElementField("CompositeOutletStructure_OverrideHwRange");
				}
				return compositeoutletstructure_overridehwrangefield;
			}
			set
			{
				compositeoutletstructure_overridehwrangefield = value;
			}
		}
		
		public IEditField CompositeOutletStructure_OverrideTwRangeField
		{
			get
			{
				if (compositeoutletstructure_overridetwrangefield == null)
				{
					compositeoutletstructure_overridetwrangefield = (IEditField)SupportElementField("CompositeOutletStructure_OverrideTwRange");
				}
				return compositeoutletstructure_overridetwrangefield;
			}
			set
			{
				compositeoutletstructure_overridetwrangefield = value;
			}
		}
		
		public IEditField CompositeOutletStructure_TailwaterStepField
		{
			get
			{
				if (compositeoutletstructure_tailwaterstepfield == null)
				{
					compositeoutletstructure_tailwaterstepfield = (IEditField)SupportElementField("CompositeOutletStructure_TailwaterStep");
				}
				return compositeoutletstructure_tailwaterstepfield;
			}
			set
			{
				compositeoutletstructure_tailwaterstepfield = value;
			}
		}
		
		/// <summary>
		/// Has no setter, and the lookup result is stored as IField without a cast, so a field that
		/// is not editable is accepted here.
		/// </summary>
		public IField OutletStructureListCountField
		{
			get
			{
				if (outletstructurelistcountfield == null)
				{
					outletstructurelistcountfield = SupportElementField("OutletStructureListCount");
				}
				return outletstructurelistcountfield;
			}
		}
		
		/// <summary>
		/// This is the only field property with no plural GetValues method in the class; its values
		/// are reached through the field itself.
		/// </summary>
		public IEditField OutletStructureListField
		{
			get
			{
				if (outletstructurelistfield == null)
				{
					outletstructurelistfield = (IEditField)SupportElementField("OutletStructureList");
				}
				return outletstructurelistfield;
			}
			set
			{
				outletstructurelistfield = value;
			}
		}

		/// <summary>
		/// These are the caches behind the properties above. Each starts null and stays null until
		/// its property is first read or set.
		/// </summary>
		private IEditField compositeoutletstructure_headwaterstepfield;
		private IEditField compositeoutletstructure_maxheadwaterelevationfield;
		private IEditField compositeoutletstructure_maxhwtolfield;
		private IEditField compositeoutletstructure_maxiterationsfield;
		private IEditField compositeoutletstructure_maxqtolfield;
		private IEditField compositeoutletstructure_maxtailwaterelevationfield;
		private IEditField compositeoutletstructure_maxtwtolfield;
		private IEditField compositeoutletstructure_minheadwaterelevationfield;
		private IEditField compositeoutletstructure_minhwtolfield;
		private IEditField compositeoutletstructure_minqtolfield;
		private IEditField compositeoutletstructure_mintailwaterelevationfield;
		private IEditField compositeoutletstructure_mintwtolfield;
		private IEditField compositeoutletstructure_overridehwrangefield;
		private IEditField compositeoutletstructure_overridetwrangefield;
		private IEditField compositeoutletstructure_tailwaterstepfield;
		/// <summary>
		/// Typed IField to match its read-only property, so no cast is applied when it is filled.
		/// </summary>
		private IField outletstructurelistcountfield;
		private IEditField outletstructurelistfield;

		/// <summary>
		/// Overrides the base factory: it builds the element for id aid and gives it this manager
		/// and the broker the base holds.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new CompositeOutletStructureElement(aid, this, SupportElementManagerDataBroker);
		}
		
		/// <summary>
		/// Left empty, so construction does no field lookups; the lazy properties above do that
		/// work instead.
		/// </summary>
		private void AssignFields()
		{
		}
	}
}
