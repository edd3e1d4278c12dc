/*
 * Keeps a set of named edit fields for curb-inlet-on-grade worksheet elements and lets other code
 * read and copy their values. Each field handle is looked up once by a string key through the base
 * class's SupportElementField and then cached in a private member. Copy runs the base copy and
 * then moves every one of the twenty-one field values from one element ID to another.
 * NewModelingElement builds element objects that hold a reference back to this manager. The
 * parameterless accessor methods return one field's full IDictionary from GetValues, so callers
 * can read a whole column without going through each element.
 */
using System.Collections;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain.Inlets
{
	/// <summary>
	/// Each public XxxField property pairs with a private m_ member and an Xxx() method that
	/// returns IDictionary. Adding a new field means adding all three, plus a line in Copy.
	/// </summary>
	public class CurbInletOnGradeWorksheetElementManager : WorksheetElementManager
	{
		/// <summary>
		/// Cached handle for the "Discharge" field. It stays null until DischargeField is first
		/// read. The same pattern holds for every m_ member below: if SupportElementField returns
		/// null, the member stays null and the lookup is repeated on the next read.
		/// </summary>
		private IEditField m_discharge;
		private IEditField m_slope;
		private IEditField m_gutterwidth;
		private IEditField m_guttercrossslope;
		private IEditField m_roadcrossslope;
		private IEditField m_roughnesscoefficient;
		private IEditField m_efficiency;
		private IEditField m_curbopeninglength;
		private IEditField m_localdepression;
		private IEditField m_localdepressionwidth;
		private IEditField m_interceptedflow;
		private IEditField m_bypassflow;
		private IEditField m_spread;
		private IEditField m_depth;
		private IEditField m_flowarea;
		private IEditField m_gutterdepression;
		private IEditField m_totaldepression;
		private IEditField m_velocity;
		private IEditField m_equivalentcrossslope;
		private IEditField m_lengthfactor;
		private IEditField m_totalinterceptionlength;
		
		/// <summary>
		/// Both arguments go to the base constructor. The broker is later read back through
		/// SupportElementManagerDataBroker and handed to each new element in NewModelingElement.
		/// </summary>
		public CurbInletOnGradeWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet,supportElementManagerDataBroker)
		{
			AssignFields();
		}
		
		/// <summary>
		/// The base copy runs first, and then this class's own fields are copied. Each step reads
		/// the source value and writes it to the destination ID, so the source element is left
		/// unchanged.
		/// </summary>
		public override void Copy(int destinationID, int sourceID)
		{
			base.Copy(destinationID,sourceID);
			
			// These twenty-one lines cover every field property in this class, ordered by property
			// name rather than by field declaration. A field left out here would keep its old
			// destination value after a copy.
			this.BypassFlowField.SetValue(destinationID,this.BypassFlowField.GetValue(sourceID));
			this.CurbOpeningLengthField.SetValue(destinationID,this.CurbOpeningLengthField.GetValue(sourceID));
			this.DepthField.SetValue(destinationID,this.DepthField.GetValue(sourceID));
			this.DischargeField.SetValue(destinationID,this.DischargeField.GetValue(sourceID));
			this.EfficiencyField.SetValue(destinationID,this.EfficiencyField.GetValue(sourceID));
			this.EquivalentCrossSlopeField.SetValue(destinationID,this.EquivalentCrossSlopeField.GetValue(sourceID));
			this.FlowAreaField.SetValue(destinationID,this.FlowAreaField.GetValue(sourceID));
			this.GutterCrossSlopeField.SetValue(destinationID,this.GutterCrossSlopeField.GetValue(sourceID));
			this.GutterDepressionField.SetValue(destinationID,this.GutterDepressionField.GetValue(sourceID));
			this.GutterWidthField.SetValue(destinationID,this.GutterWidthField.GetValue(sourceID));
			this.InterceptedFlowField.SetValue(destinationID,this.InterceptedFlowField.GetValue(sourceID));
			this.LengthFactorField.SetValue(destinationID,this.LengthFactorField.GetValue(sourceID));
			this.LocalDepressionField.SetValue(destinationID,this.LocalDepressionField.GetValue(sourceID));
			this.LocalDepressionWidthField.SetValue(destinationID,this.LocalDepressionWidthField.GetValue(sourceID));
			this.RoadCrossSlopeField.SetValue(destinationID,this.RoadCrossSlopeField.GetValue(sourceID));
			this.RoughnessCoefficientField.SetValue(destinationID,this.RoughnessCoefficientField.GetValue(sourceID));
			this.SlopeField.SetValue(destinationID,this.SlopeField.GetValue(sourceID));
			this.SpreadField.SetValue(destinationID,this.SpreadField.GetValue(sourceID));
			this.TotalDepressionField.SetValue(destinationID,this.TotalDepressionField.GetValue(sourceID));
			this.TotalInterceptionLengthField.SetValue(destinationID,this.TotalInterceptionLengthField.GetValue(sourceID));
			this.VelocityField.SetValue(destinationID,this.VelocityField.GetValue(sourceID));
		}
		
		/// <summary>
		/// The new element gets this manager and the broker, so element-level reads and writes can
		/// reach the same cached field handles.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new CurbInletOnGradeWorksheetElement(aid,this,SupportElementManagerDataBroker);
		}
		
		private void AssignFields()
		{
		}
		
		public IEditField DischargeField
		{
			get{ 
				// This is a lazy lookup. The first read calls SupportElementField("Discharge") and
				// casts the result to IEditField. A non-null object of another type would throw
				// InvalidCastException here rather than later.
				if (m_discharge == null)
				m_discharge = (IEditField) SupportElementField("Discharge");
				return m_discharge;
			}
		}
		
		public IEditField SlopeField
		{
			// The key string must match the name under which the support layer registered the
			// field, because a mismatch cannot be caught at compile time.
			get{ 
				if (m_slope == null)
				m_slope = (IEditField) SupportElementField("Slope");
				return m_slope;
			}
		}
		
		public IEditField GutterWidthField
		{
			get{ 
				if (m_gutterwidth == null)
				m_gutterwidth = (IEditField) SupportElementField("GutterWidth");
				return m_gutterwidth;
			}
		}
		
		public IEditField GutterCrossSlopeField
		{
			get{ 
				if (m_guttercrossslope == null)
				m_guttercrossslope = (IEditField) SupportElementField("GutterCrossSlope");
				return m_guttercrossslope;
			}
		}
		
		public IEditField RoadCrossSlopeField
		{
			get{ 
				if (m_roadcrossslope == null)
				m_roadcrossslope = (IEditField) SupportElementField("RoadCrossSlope");
				return m_roadcrossslope;
			}
		}
		
		public IEditField RoughnessCoefficientField
		{
			get{ 
				if (m_roughnesscoefficient == null)
				m_roughnesscoefficient = (IEditField) SupportElementField("RoughnessCoefficient");
				return m_roughnesscoefficient;
			}
		}
		
		public IEditField EfficiencyField
		{
			get{ 
				if (m_efficiency == null)
				m_efficiency = (IEditField) SupportElementField("Efficiency");
				return m_efficiency;
			}
		}
		
		public IEditField CurbOpeningLengthField
		{
			get{ 
				// Same lazy pattern, keyed "CurbOpeningLength". Because Copy reads
				// CurbOpeningLengthField, a copy is enough to trigger this lookup even if nothing
				// else has touched the field.
				if (m_curbopeninglength == null)
				m_curbopeninglength = (IEditField) SupportElementField("CurbOpeningLength");
				return m_curbopeninglength;
			}
		}
		
		public IEditField LocalDepressionField
		{
			get{ 
				if (m_localdepression == null)
				m_localdepression = (IEditField) SupportElementField("LocalDepression");
				return m_localdepression;
			}
		}
		
		public IEditField LocalDepressionWidthField
		{
			get{ 
				if (m_localdepressionwidth == null)
				m_localdepressionwidth = (IEditField) SupportElementField("LocalDepressionWidth");
				return m_localdepressionwidth;
			}
		}
		
		public IEditField InterceptedFlowField
		{
			get{ 
				if (m_interceptedflow == null)
				m_interceptedflow = (IEditField) SupportElementField("InterceptedFlow");
				return m_interceptedflow;
			}
		}
		
		public IEditField BypassFlowField
		{
			get{ 
				// BypassFlowField is the first property Copy reads after the base copy, so it is
				// often the first lookup done on a fresh manager.
				if (m_bypassflow == null)
				m_bypassflow = (IEditField) SupportElementField("BypassFlow");
				return m_bypassflow;
			}
		}
		
		public IEditField SpreadField
		{
			get{ 
				if (m_spread == null)
				m_spread = (IEditField) SupportElementField("Spread");
				return m_spread;
			}
		}
		
		public IEditField DepthField
		{
			get{ 
				if (m_depth == null)
				m_depth = (IEditField) SupportElementField("Depth");
				return m_depth;
			}
		}
		
		public IEditField FlowAreaField
		{
			get{ 
				if (m_flowarea == null)
				m_flowarea = (IEditField) SupportElementField("FlowArea");
				return m_flowarea;
			}
		}
		
		public IEditField GutterDepressionField
		{
			get{ 
				if (m_gutterdepression == null)
				m_gutterdepression = (IEditField) SupportElementField("GutterDepression");
				return m_gutterdepression;
			}
		}
		
		public IEditField TotalDepressionField
		{
			get{ 
				if (m_totaldepression == null)
				m_totaldepression = (IEditField) SupportElementField("TotalDepression");
				return m_totaldepression;
			}
		}
		
		public IEditField VelocityField
		{
			get{ 
				// Same lazy pattern for "Velocity". The cached handle is shared by Copy,
				// VelocityField callers and Velocity().
				if (m_velocity == null)
				m_velocity = (IEditField) SupportElementField("Velocity");
				return m_velocity;
			}
		}
		
		public IEditField EquivalentCrossSlopeField
		{
			get{ 
				if (m_equivalentcrossslope == null)
				m_equivalentcrossslope = (IEditField) SupportElementField("EquivalentCrossSlope");
				return m_equivalentcrossslope;
			}
		}
		
		public IEditField LengthFactorField
		{
			get{ 
				if (m_lengthfactor == null)
				m_lengthfactor = (IEditField) SupportElementField("LengthFactor");
				return m_lengthfactor;
			}
		}
		
		public IEditField TotalInterceptionLengthField
		{
			get{ 
				// The last of the twenty-one lazy lookups. TotalInterceptionLengthField is read by
				// Copy and by TotalInterceptionLength().
				if (m_totalinterceptionlength == null)
				m_totalinterceptionlength = (IEditField) SupportElementField("TotalInterceptionLength");
				return m_totalinterceptionlength;
			}
		}
		
		
		// Discharge Accessor Methods
		public IDictionary Discharge()
		{                                                       
			// The result comes from GetValues on the cached Discharge handle, and the first call
			// also triggers the lazy lookup in DischargeField. What the dictionary holds depends
			// on that field's GetValues.
			return this.DischargeField.GetValues();
		}
		
		// Slope Accessor Methods
		public IDictionary Slope()
		{                                                       
			// The same delegation as Discharge(), going through SlopeField, so the "Slope" lookup
			// happens on first use if it has not already.
			return this.SlopeField.GetValues();
		}
		
		// GutterWidth Accessor Methods
		public IDictionary GutterWidth()
		{                                                       
			return this.GutterWidthField.GetValues();
		}
		
		// GutterCrossSlope Accessor Methods
		public IDictionary GutterCrossSlope()
		{                                                       
			return this.GutterCrossSlopeField.GetValues();
		}
		
		// RoadCrossSlope Accessor Methods
		public IDictionary RoadCrossSlope()
		{                                                       
			return this.RoadCrossSlopeField.GetValues();
		}
		
		// RoughnessCoefficient Accessor Methods
		public IDictionary RoughnessCoefficient()
		{                                                       
			// The same delegation for RoughnessCoefficient. The dictionary comes straight from the
			// field with nothing changed here.
			return this.RoughnessCoefficientField.GetValues();
		}
		
		// Efficiency Accessor Methods
		public IDictionary Efficiency()
		{                                                       
			return this.EfficiencyField.GetValues();
		}
		
		// CurbOpeningLength Accessor Methods
		public IDictionary CurbOpeningLength()
		{                                                       
			return this.CurbOpeningLengthField.GetValues();
		}
		
		// LocalDepression Accessor Methods
		public IDictionary LocalDepression()
		{                                                       
			return this.LocalDepressionField.GetValues();
		}
		
		// LocalDepressionWidth Accessor Methods
		public IDictionary LocalDepressionWidth()
		{                                                       
			return this.LocalDepressionWidthField.GetValues();
		}
		
		// InterceptedFlow Accessor Methods
		public IDictionary InterceptedFlow()
		{                                                       
			// The same delegation for InterceptedFlow. Any write to the field through
			// InterceptedFlowField uses the same handle this method reads from.
			return this.InterceptedFlowField.GetValues();
		}
		
		// BypassFlow Accessor Methods
		public IDictionary BypassFlow()
		{                                                       
			// BypassFlow() reads through BypassFlowField. After a Copy, the destination ID's entry
			// holds the value taken from the source.
			return this.BypassFlowField.GetValues();
		}
		
		// Spread Accessor Methods
		public IDictionary Spread()
		{                                                       
			return this.SpreadField.GetValues();
		}
		
		// Depth Accessor Methods
		public IDictionary Depth()
		{                                                       
			// The same delegation for Depth. Nothing is cached in this class beyond the field
			// handle itself, so each call asks GetValues again.
			return this.DepthField.GetValues();
		}
		
		// FlowArea Accessor Methods
		public IDictionary FlowArea()
		{                                                       
			return this.FlowAreaField.GetValues();
		}
		
		// GutterDepression Accessor Methods
		public IDictionary GutterDepression()
		{                                                       
			return this.GutterDepressionField.GetValues();
		}
		
		// TotalDepression Accessor Methods
		public IDictionary TotalDepression()
		{                                                       
			// The same delegation for TotalDepression through its cached handle.
			return this.TotalDepressionField.GetValues();
		}
		
		// Velocity Accessor Methods
		public IDictionary Velocity()
		{                                                       
			return this.VelocityField.GetValues();
		}
		
		// EquivalentCrossSlope Accessor Methods
		public IDictionary EquivalentCrossSlope()
		{                                                       
			// The same delegation for EquivalentCrossSlope through its cached handle.
			return this.EquivalentCrossSlopeField.GetValues();
		}
		
		// LengthFactor Accessor Methods
		public IDictionary LengthFactor()
		{                                                       
			// The same delegation for LengthFactor, through its lazily cached handle.
			return this.LengthFactorField.GetValues();
		}
		
		// TotalInterceptionLength Accessor Methods
		public IDictionary TotalInterceptionLength()
		{                                                       
			// The last accessor, for TotalInterceptionLength, built the same way as the others.
			return this.TotalInterceptionLengthField.GetValues();
		}
		
	}
}
