using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Represents a "Storm Event Manager".
	/// </summary>
	public class StormEventElementManager : SupportElementManagerBase
	{
		
		#region Construction
		/// <summary>
		/// Field properties below fetch their field by name on first read, so a missing field name
		/// only fails when that property is used.
		/// </summary>
		public StormEventElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) :
			base(domainDataSet, supportElementManagerDataBroker)
		{
			AssignFields();	
		}
		#endregion

		#region Implementation

		/// <summary>
		/// Return the values of a specific field in a dictionary.
		/// </summary>
		public IDictionary StormEvent_EndTimes()
		{
			// Each of these methods returns the whole field's values keyed by storm event; it
			// throws if the named field's GetValues is unsupported.
			return StormEvent_EndTimeField.GetValues();
		}

		/// <summary>
		/// Return the values of a specific field in a dictionary.
		/// </summary>
		public IDictionary StormEvent_Increments()
		{
			return StormEvent_IncrementField.GetValues();
		}

		/// <summary>
		/// Return the values of a specific field in a dictionary.
		/// </summary>
		public IDictionary StormEvent_ReturnEvents()
		{
			return StormEvent_ReturnEventField.GetValues();
		}

		/// <summary>
		/// Return the values of a specific field in a dictionary.
		/// </summary>
		public IDictionary StormEvent_Sources()
		{
			return StormEvent_SourceField.GetValues();
		}

		/// <summary>
		/// Return the values of a specific field in a dictionary.
		/// </summary>
		public IDictionary StormEvent_StartTimes()
		{
			return StormEvent_StartTimeField.GetValues();
		}

		/// <summary>
		/// Return the values of a specific field in a dictionary.
		/// </summary>
		public IDictionary StormEvent_StormEventDepths()
		{
			return StormEvent_StormEventDepthField.GetValues();
		}

		/// <summary>
		/// Return the values of a specific field in a dictionary.
		/// </summary>
		public IDictionary StormEvent_StormEventDurations()
		{
			return StormEvent_StormEventDurationField.GetValues();
		}

		/// <summary>
		/// Return the values of a specific field in a dictionary.
		/// </summary>
		public IDictionary StormEvent_WasConstructeds()
		{
			return StormEvent_WasConstructedField.GetValues();
		}

		/// <summary>
		/// Return the values of a specific field in a dictionary.
		/// </summary>
		public IDictionary StormEventDataTypes()
		{
			return StormEventDataTypeField.GetValues();
		}

		#endregion
		#region Instance Data
		/// <summary>
		/// Each cache stays null until its property is first read; assigning a property replaces
		/// the cached field, and assigning null makes the next read fetch it again by name.
		/// </summary>
		private IEditField idfcurvefield = null;
		private IEditField stormevent_endtimefield = null;
		private IEditField stormevent_incrementfield = null;
		private IEditField stormevent_returneventfield = null;
		private IEditField stormevent_sourcefield = null;
		private IEditField stormevent_starttimefield = null;
		private IEditField stormevent_stormeventdepthfield = null;
		private IEditField stormevent_stormeventdurationfield = null;
		private IEditField stormevent_wasconstructedfield = null;
		private IEditField stormeventdatatypefield = null;
		private IEditField stormeventdepthsfield = null;
		private IEditField stormeventdepthtypefield = null;
		private IEditField stormeventintensitiesfield = null;

		/// <summary>
		/// Property for managing the IEditField for the "IDFCurve" field.
		/// </summary>
		public IEditField IDFCurveField {
			get {
				if (idfcurvefield == null)
					idfcurvefield = (IEditField)SupportElementField("IDFCurve");
				return idfcurvefield;
			}
			set { idfcurvefield = value; }
		}
		/// <summary>
		/// Property for managing the IEditField for the "StormEvent_EndTime" field.
		/// </summary>
		public IEditField StormEvent_EndTimeField {
			get {
				if (stormevent_endtimefield == null)
					stormevent_endtimefield = (IEditField)SupportElementField("StormEvent_EndTime");
				return stormevent_endtimefield;
			}
			set { stormevent_endtimefield = value; }
		}
		/// <summary>
		/// Property for managing the IEditField for the "StormEvent_Increment" field.
		/// </summary>
		public IEditField StormEvent_IncrementField {
			get {
				if (stormevent_incrementfield == null)
					stormevent_incrementfield = (IEditField)SupportElementField("StormEvent_Increment");
				return stormevent_incrementfield;
			}
			set { stormevent_incrementfield = value; }
		}
		/// <summary>
		/// Property for managing the IEditField for the "StormEvent_ReturnEvent" field.
		/// </summary>
		public IEditField StormEvent_ReturnEventField {
			get {
				if (stormevent_returneventfield == null)
					stormevent_returneventfield = (IEditField)SupportElementField("StormEvent_ReturnEvent");
				return stormevent_returneventfield;
			}
			set { stormevent_returneventfield = value; }
		}
		/// <summary>
		/// Property for managing the IEditField for the "StormEvent_Source" field.
		/// </summary>
		public IEditField StormEvent_SourceField {
			get {
				if (stormevent_sourcefield == null)
					stormevent_sourcefield = (IEditField)SupportElementField("StormEvent_Source");
				return stormevent_sourcefield;
			}
			set { stormevent_sourcefield = value; }
		}
		/// <summary>
		/// Property for managing the IEditField for the "StormEvent_StartTime" field.
		/// </summary>
		public IEditField StormEvent_StartTimeField {
			get {
				if (stormevent_starttimefield == null)
					stormevent_starttimefield = (IEditField)SupportElementField("StormEvent_StartTime");
				return stormevent_starttimefield;
			}
			set { stormevent_starttimefield = value; }
		}
		/// <summary>
		/// Property for managing the IEditField for the "StormEvent_StormEventDepth" field.
		/// </summary>
		public IEditField StormEvent_StormEventDepthField {
			get {
				if (stormevent_stormeventdepthfield == null)
					stormevent_stormeventdepthfield = (IEditField)SupportElementField("StormEvent_StormEventDepth");
				return stormevent_stormeventdepthfield;
			}
			set { stormevent_stormeventdepthfield = value; }
		}
		/// <summary>
		/// Property for managing the IEditField for the "StormEvent_StormEventDuration" field.
		/// </summary>
		public IEditField StormEvent_StormEventDurationField {
			get {
				if (stormevent_stormeventdurationfield == null)
					stormevent_stormeventdurationfield = (IEditField)SupportElementField("StormEvent_StormEventDuration");
				return stormevent_stormeventdurationfield;
			}
			set { stormevent_stormeventdurationfield = value; }
		}
		/// <summary>
		/// Property for managing the IEditField for the "StormEvent_WasConstructed" field.
		/// </summary>
		public IEditField StormEvent_WasConstructedField {
			get {
				if (stormevent_wasconstructedfield == null)
					stormevent_wasconstructedfield = (IEditField)SupportElementField("StormEvent_WasConstructed");
				return stormevent_wasconstructedfield;
			}
			set { stormevent_wasconstructedfield = value; }
		}
		/// <summary>
		/// Property for managing the IEditField for the "StormEventDataType" field.
		/// </summary>
		public IEditField StormEventDataTypeField {
			get {
				if (stormeventdatatypefield == null)
					stormeventdatatypefield = (IEditField)SupportElementField("StormEventDataType");
				return stormeventdatatypefield;
			}
			set { stormeventdatatypefield = value; }
		}
		/// <summary>
		/// Property for managing the IEditField for the "StormEventDepths" field.
		/// </summary>
		public IEditField StormEventDepthsField {
			get {
				if (stormeventdepthsfield == null)
					stormeventdepthsfield = (IEditField)SupportElementField("StormEventDepths");
				return stormeventdepthsfield;
			}
			set { stormeventdepthsfield = value; }
		}
		/// <summary>
		/// Property for managing the IEditField for the "StormEventDepthType" field.
		/// </summary>
		public IEditField StormEventDepthTypeField {
			get {
				if (stormeventdepthtypefield == null)
					stormeventdepthtypefield = (IEditField)SupportElementField("StormEventDepthType");
				return stormeventdepthtypefield;
			}
			set { stormeventdepthtypefield = value; }
		}
		/// <summary>
		/// Property for managing the IEditField for the "StormEventIntensities" field.
		/// </summary>
		public IEditField StormEventIntensitiesField {
			get {
				if (stormeventintensitiesfield == null)
					stormeventintensitiesfield = (IEditField)SupportElementField("StormEventIntensities");
				return stormeventintensitiesfield;
			}
			set { stormeventintensitiesfield = value; }
		}
		#endregion
		#region Overrides
		/// <summary>
		/// Called by the base manager to build the element object for an id; the new element shares
		/// this manager's data broker.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new StormEventElement(aid, this, SupportElementManagerDataBroker);
		}
		/// <summary>
		/// Empty, because all fields here are fetched lazily by their properties instead.
		/// </summary>
		private void AssignFields()
		{
		}
		#endregion
	}
}
