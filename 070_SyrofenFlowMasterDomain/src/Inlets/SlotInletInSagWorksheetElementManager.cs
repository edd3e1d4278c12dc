/*
 * Owns the per-field storage for slot-inlet-in-sag worksheets and creates the worksheet elements
 * bound to it. Each of the thirteen values is an IEditField resolved by name through
 * SupportElementField on first access and then reused. Elements cast their Manager to this type
 * and read or write these fields with their own Id. Copy duplicates one record's values onto
 * another, and the parameterless methods at the end return each field's GetValues result.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.FlowMaster.Domain.Inlets
{
	public class SlotInletInSagWorksheetElementManager : WorksheetElementManager
	{
		#region Fields
        /// <summary>
        /// Handles filled lazily by the properties below; null means not yet looked up.
        /// </summary>
        IEditField m_discharge;
        IEditField m_spread;
        IEditField m_gutterwidth;
        IEditField m_guttercrossslope;
        IEditField m_roadcrossslope;
        IEditField m_slotwidth;
        IEditField m_slotlength;
        IEditField m_localdepression;
        IEditField m_localdepressionwidth;
        IEditField m_depth;
        IEditField m_gutterdepression;
        IEditField m_totaldepression;
        IEditField m_openslotarea;
		#endregion
		#region Constructors
		public SlotInletInSagWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) :
			base(domainDataSet, supportElementManagerDataBroker)
		{
			AssignFields();

		}
		#endregion
		
		#region Algorithms
		/// <summary>
		/// The base copy runs first, then each of the thirteen fields is read at sourceID and
		/// written at destinationID, resolving any handle not yet looked up. Values pass through as
		/// GetValue returns them with no recalculation, so derived results such as Depth or Spread
		/// copy over as stored.
		/// </summary>
		public override void Copy(int destinationID, int sourceID)
		{
			base.Copy(destinationID, sourceID);

        	DepthField.SetValue(destinationID, DepthField.GetValue(sourceID));
         	DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
         	GutterCrossSlopeField.SetValue(destinationID, GutterCrossSlopeField.GetValue(sourceID));
        	GutterDepressionField.SetValue(destinationID, GutterDepressionField.GetValue(sourceID));
        	GutterWidthField.SetValue(destinationID, GutterWidthField.GetValue(sourceID));
        	LocalDepressionField.SetValue(destinationID, LocalDepressionField.GetValue(sourceID));
        	LocalDepressionWidthField.SetValue(destinationID, LocalDepressionWidthField.GetValue(sourceID));
        	OpenSlotAreaField.SetValue(destinationID, OpenSlotAreaField.GetValue(sourceID));
        	RoadCrossSlopeField.SetValue(destinationID, RoadCrossSlopeField.GetValue(sourceID));
        	SlotLengthField.SetValue(destinationID, SlotLengthField.GetValue(sourceID));
        	SlotWidthField.SetValue(destinationID, SlotWidthField.GetValue(sourceID));
        	SpreadField.SetValue(destinationID, SpreadField.GetValue(sourceID));
        	TotalDepressionField.SetValue(destinationID, TotalDepressionField.GetValue(sourceID));
		}
		/// <summary>
		/// Passes this manager in; the element's properties later cast it back to
		/// SlotInletInSagWorksheetElementManager to reach the fields below.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new SlotInletInSagWorksheetElement(aid, this, SupportElementManagerDataBroker);
		}
		private void AssignFields()
		{
		}
        #endregion
		
		#region Properties
		/// <summary>
		/// Each field property looks up its IEditField by name on first use rather than in the
		/// constructor, and once a non-null handle is stored it is never looked up again.
		/// </summary>
		public IEditField DischargeField
		{
			get
			{
				if (m_discharge == null)
					m_discharge = (IEditField)SupportElementField("Discharge");
				return m_discharge;
			}
		}
        /// <summary>
        /// The element writes computed spreads here as well as reading entered ones, depending on
        /// WorksheetSolveFor.
        /// </summary>
        public IEditField SpreadField
        {
            get
            {
                if (m_spread == null)
                    m_spread = (IEditField)SupportElementField("Spread");
                return m_spread;
            }
        }
		public IEditField GutterWidthField
		{
			get
			{
				if (m_gutterwidth == null)
					m_gutterwidth = (IEditField)SupportElementField("GutterWidth");
				return m_gutterwidth;
			}
		}
		public IEditField GutterCrossSlopeField
		{
			get
			{
				if (m_guttercrossslope == null)
					m_guttercrossslope = (IEditField)SupportElementField("GutterCrossSlope");
				return m_guttercrossslope;
			}
		}
		public IEditField RoadCrossSlopeField
		{
			get
			{
				if (m_roadcrossslope == null)
					m_roadcrossslope = (IEditField)SupportElementField("RoadCrossSlope");
				return m_roadcrossslope;
			}
		}
		public IEditField SlotWidthField
		{
			get
			{
				if (m_slotwidth == null)
					m_slotwidth = (IEditField)SupportElementField("SlotWidth");
				return m_slotwidth;
			}
		}
		/// <summary>
		/// Like SpreadField, this holds either an entered length or one the element computed and
		/// wrote back.
		/// </summary>
		public IEditField SlotLengthField
		{
			get
			{
				if (m_slotlength == null)
					m_slotlength = (IEditField)SupportElementField("SlotLength");
				return m_slotlength;
			}
		}
		public IEditField LocalDepressionField
		{
			get
			{
				if (m_localdepression == null)
					m_localdepression = (IEditField)SupportElementField("LocalDepression");
				return m_localdepression;
			}
		}
		public IEditField LocalDepressionWidthField
		{
			get
			{
				if (m_localdepressionwidth == null)
					m_localdepressionwidth = (IEditField)SupportElementField("LocalDepressionWidth");
				return m_localdepressionwidth;
			}
		}
		/// <summary>
		/// Depth, GutterDepression, TotalDepression and OpenSlotArea are written by the element's
		/// getters after calculation, then read back on later accesses.
		/// </summary>
		public IEditField DepthField
		{
			get
			{
				if (m_depth == null)
					m_depth = (IEditField)SupportElementField("Depth");
				return m_depth;
			}
		}
		public IEditField GutterDepressionField
		{
			get
			{
				if (m_gutterdepression == null)
					m_gutterdepression = (IEditField)SupportElementField("GutterDepression");
				return m_gutterdepression;
			}
		}
		public IEditField TotalDepressionField
		{
			get
			{
				if (m_totaldepression == null)
					m_totaldepression = (IEditField)SupportElementField("TotalDepression");
				return m_totaldepression;
			}
		}
		public IEditField OpenSlotAreaField
		{
			get
			{
				if (m_openslotarea == null)
					m_openslotarea = (IEditField)SupportElementField("OpenSlotArea");
				return m_openslotarea;
			}
		}

		/// <summary>
		/// Each of these methods returns one field's whole value set as GetValues gives it; the
		/// only side effect is resolving the handle if needed.
		/// </summary>
		public IDictionary Discharge()
		{
			return DischargeField.GetValues();
		}
		public IDictionary Spread()
		{
			return SpreadField.GetValues();
		}
		public IDictionary GutterWidth()
		{
			return GutterWidthField.GetValues();
		}
		public IDictionary GutterCrossSlope()
		{
			return GutterCrossSlopeField.GetValues();
		}
		public IDictionary RoadCrossSlope()
		{
			return RoadCrossSlopeField.GetValues();
		}
		public IDictionary SlotWidth()
		{
			return SlotWidthField.GetValues();
		}
		public IDictionary SlotLength()
		{
			return SlotLengthField.GetValues();
		}
		public IDictionary LocalDepression()
		{
			return LocalDepressionField.GetValues();
		}
		public IDictionary LocalDepressionWidth()
		{
			return LocalDepressionWidthField.GetValues();
		}
		public IDictionary Depth()
		{
			return DepthField.GetValues();
		}
		public IDictionary GutterDepression()
		{
			return GutterDepressionField.GetValues();
		}
		public IDictionary TotalDepression()
		{
			return TotalDepressionField.GetValues();
		}
		public IDictionary OpenSlotArea()
		{
			// OpenSlotArea values here are whatever element getters last wrote; no calculation
			// happens in this class.
			return OpenSlotAreaField.GetValues();
		}
		#endregion
	}
}
