/*
 * Manages the worksheet elements of a grate inlet on grade, adding about two dozen named edit
 * fields to what the base WorksheetElementManager provides. Each field object is looked up by name
 * through SupportElementField the first time its property is read, then cached in a private member
 * so later reads reuse it. Copy lets the base class copy an element first, then moves each of
 * these field values from the source ID to the destination ID. NewModelingElement builds the
 * element objects that work through this manager and its data broker. The wrapper methods each
 * return one field's full value set from GetValues.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Domain.Inlets
{
    public class GrateInletOnGradeWorksheetElementManager : WorksheetElementManager
    {
        #region Fields

		/// <summary>
		/// Each member caches the field object for one property below; null means the field has not
		/// been looked up yet, and once a non-null field is stored no code here replaces it.
		/// </summary>
		private IEditField m_discharge;
		private IEditField m_slope;
		private IEditField m_gutterwidth;
		private IEditField m_guttercrossslope;
		private IEditField m_roadcrossslope;
		private IEditField m_roughnesscoefficient;
		private IEditField m_efficiency;
		private IEditField m_gratewidth;
		private IEditField m_gratelength;
		private IEditField m_gratetype;
		private IEditField m_clogging;
		private IEditField m_interceptedflow;
		private IEditField m_bypassflow;
		private IEditField m_spread;
		private IEditField m_depth;
		private IEditField m_flowarea;
		private IEditField m_gutterdepression;
		private IEditField m_totaldepression;
		private IEditField m_velocity;
		private IEditField m_splashovervelocity;
		private IEditField m_frontalflowfactor;
		private IEditField m_sideflowfactor;
		private IEditField m_grateflowratio;
		private IEditField m_activegratelength;
		private IEditField m_grateflowoption;

        #endregion

        #region Constructors

        /// <summary>
        /// Both arguments go straight to the base constructor, which receives the data set and
        /// broker before anything in this class runs; no field lookups happen during construction.
        /// </summary>
        public GrateInletOnGradeWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) 
            : base(domainDataSet, supportElementManagerDataBroker)
        {
            // Runs after the base constructor has finished, so anything it reads from the base is
            // already set up.
            AssignFields();
        }

        #endregion

        #region IElementManager implementations

        /// <summary>
        /// Copies an element's values from sourceID to destinationID: the base class copies first,
        /// then each grate-inlet field is copied in turn.
        /// </summary>
        public override void Copy(int destinationID, int sourceID)
        {
            // Runs before the field copies, so if the base class writes any of these same fields,
            // the values written below are the ones that remain.
            base.Copy(destinationID, sourceID);

			// Each line reads the source value and writes it under the destination ID. The list
			// covers all 25 fields declared above, in alphabetical order of property name. A field
			// added to this class needs its own line here, or a copy will leave it unchanged
			// unless the base copy handles it. With equal IDs, each value is written back onto
			// itself.
			ActiveGrateLengthField.SetValue(destinationID, ActiveGrateLengthField.GetValue(sourceID));
			BypassFlowField.SetValue(destinationID, BypassFlowField.GetValue(sourceID));
			CloggingField.SetValue(destinationID, CloggingField.GetValue(sourceID));
			DepthField.SetValue(destinationID, DepthField.GetValue(sourceID));
			DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
			EfficiencyField.SetValue(destinationID, EfficiencyField.GetValue(sourceID));
			FlowAreaField.SetValue(destinationID, FlowAreaField.GetValue(sourceID));
			FrontalFlowFactorField.SetValue(destinationID, FrontalFlowFactorField.GetValue(sourceID));
			GrateFlowOptionField.SetValue(destinationID, GrateFlowOptionField.GetValue(sourceID));
			GrateFlowRatioField.SetValue(destinationID, GrateFlowRatioField.GetValue(sourceID));
			GrateLengthField.SetValue(destinationID, GrateLengthField.GetValue(sourceID));
			GrateTypeField.SetValue(destinationID, GrateTypeField.GetValue(sourceID));
			GrateWidthField.SetValue(destinationID, GrateWidthField.GetValue(sourceID));
			GutterCrossSlopeField.SetValue(destinationID, GutterCrossSlopeField.GetValue(sourceID));
			GutterDepressionField.SetValue(destinationID, GutterDepressionField.GetValue(sourceID));
			GutterWidthField.SetValue(destinationID, GutterWidthField.GetValue(sourceID));
			InterceptedFlowField.SetValue(destinationID, InterceptedFlowField.GetValue(sourceID));
			RoadCrossSlopeField.SetValue(destinationID, RoadCrossSlopeField.GetValue(sourceID));
			RoughnessCoefficientField.SetValue(destinationID, RoughnessCoefficientField.GetValue(sourceID));
			SideFlowFactorField.SetValue(destinationID, SideFlowFactorField.GetValue(sourceID));
			SlopeField.SetValue(destinationID, SlopeField.GetValue(sourceID));
			SplashOverVelocityField.SetValue(destinationID, SplashOverVelocityField.GetValue(sourceID));
			SpreadField.SetValue(destinationID, SpreadField.GetValue(sourceID));
			TotalDepressionField.SetValue(destinationID, TotalDepressionField.GetValue(sourceID));
			// Reading each property here also triggers that field's first lookup if nothing has
			// touched it yet.
			VelocityField.SetValue(destinationID, VelocityField.GetValue(sourceID));
        }


        /// <summary>
        /// Called when the manager needs an element object for an ID; the element is given this
        /// manager and the broker, so it can reach the field properties declared here.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            // A new element object is built on every call; this method keeps no cache of elements.
            return new GrateInletOnGradeWorksheetElement(aid, this, SupportElementManagerDataBroker);
        }
        #endregion

		private void AssignFields()
        {
        }

		#region Properties

		/// <summary>
		/// Each property follows one pattern. On the first read it calls SupportElementField with a
		/// fixed name and casts the result. The explicit cast throws InvalidCastException if the
		/// returned object is not an IEditField. A null result passes the cast but is not cached,
		/// so the lookup repeats on the next read.
		/// </summary>
		public IEditField DischargeField 
		{
			get { 
				if (m_discharge == null) {
					// The string literal is what ties this property to its stored field: renaming
					// the property leaves the link intact, while changing the string changes which
					// field is read.
					m_discharge = (IEditField)SupportElementField("Discharge");
				}
				// After the first successful lookup, every caller gets the same cached field
				// object.
				return m_discharge;
			}
		}

		public IEditField SlopeField 
		{
			get { 
				if (m_slope == null) {
					m_slope = (IEditField)SupportElementField("Slope");
				}
				return m_slope;
			}
		}

		public IEditField GutterWidthField 
		{
			get { 
				if (m_gutterwidth == null) {
					m_gutterwidth = (IEditField)SupportElementField("GutterWidth");
				}
				return m_gutterwidth;
			}
		}

		public IEditField GutterCrossSlopeField 
		{
			get { 
				if (m_guttercrossslope == null) {
					m_guttercrossslope = (IEditField)SupportElementField("GutterCrossSlope");
				}
				return m_guttercrossslope;
			}
		}

		public IEditField RoadCrossSlopeField 
		{
			get { 
				if (m_roadcrossslope == null) {
					m_roadcrossslope = (IEditField)SupportElementField("RoadCrossSlope");
				}
				return m_roadcrossslope;
			}
		}

		public IEditField RoughnessCoefficientField 
		{
			get { 
				if (m_roughnesscoefficient == null) {
					m_roughnesscoefficient = (IEditField)SupportElementField("RoughnessCoefficient");
				}
				return m_roughnesscoefficient;
			}
		}

		public IEditField EfficiencyField 
		{
			get { 
				if (m_efficiency == null) {
					m_efficiency = (IEditField)SupportElementField("Efficiency");
				}
				return m_efficiency;
			}
		}

		public IEditField GrateWidthField 
		{
			get { 
				if (m_gratewidth == null) {
					m_gratewidth = (IEditField)SupportElementField("GrateWidth");
				}
				return m_gratewidth;
			}
		}

		public IEditField GrateLengthField 
		{
			get { 
				if (m_gratelength == null) {
					m_gratelength = (IEditField)SupportElementField("GrateLength");
				}
				return m_gratelength;
			}
		}

		public IEditField GrateTypeField 
		{
			get { 
				if (m_gratetype == null) {
					m_gratetype = (IEditField)SupportElementField("GrateType");
				}
				return m_gratetype;
			}
		}

		public IEditField CloggingField 
		{
			get { 
				if (m_clogging == null) {
					m_clogging = (IEditField)SupportElementField("Clogging");
				}
				return m_clogging;
			}
		}

		public IEditField InterceptedFlowField 
		{
			get { 
				if (m_interceptedflow == null) {
					m_interceptedflow = (IEditField)SupportElementField("InterceptedFlow");
				}
				return m_interceptedflow;
			}
		}

		public IEditField BypassFlowField 
		{
			get { 
				if (m_bypassflow == null) {
					m_bypassflow = (IEditField)SupportElementField("BypassFlow");
				}
				return m_bypassflow;
			}
		}

		/// <summary>
		/// Spread, Depth and FlowArea are read and copied the same way as the input fields above;
		/// nothing in this class tells inputs apart from results.
		/// </summary>
		public IEditField SpreadField 
		{
			get { 
				if (m_spread == null) {
					m_spread = (IEditField)SupportElementField("Spread");
				}
				return m_spread;
			}
		}

		public IEditField DepthField 
		{
			get { 
				if (m_depth == null) {
					m_depth = (IEditField)SupportElementField("Depth");
				}
				return m_depth;
			}
		}

		public IEditField FlowAreaField 
		{
			get { 
				if (m_flowarea == null) {
					m_flowarea = (IEditField)SupportElementField("FlowArea");
				}
				return m_flowarea;
			}
		}

		public IEditField GutterDepressionField 
		{
			get { 
				if (m_gutterdepression == null) {
					m_gutterdepression = (IEditField)SupportElementField("GutterDepression");
				}
				return m_gutterdepression;
			}
		}

		public IEditField TotalDepressionField 
		{
			get { 
				if (m_totaldepression == null) {
					m_totaldepression = (IEditField)SupportElementField("TotalDepression");
				}
				return m_totaldepression;
			}
		}

		public IEditField VelocityField 
		{
			get { 
				if (m_velocity == null) {
					m_velocity = (IEditField)SupportElementField("Velocity");
				}
				return m_velocity;
			}
		}

		public IEditField SplashOverVelocityField 
		{
			get { 
				if (m_splashovervelocity == null) {
					m_splashovervelocity = (IEditField)SupportElementField("SplashOverVelocity");
				}
				return m_splashovervelocity;
			}
		}

		public IEditField FrontalFlowFactorField 
		{
			get { 
				if (m_frontalflowfactor == null) {
					m_frontalflowfactor = (IEditField)SupportElementField("FrontalFlowFactor");
				}
				return m_frontalflowfactor;
			}
		}

		public IEditField SideFlowFactorField 
		{
			get { 
				if (m_sideflowfactor == null) {
					m_sideflowfactor = (IEditField)SupportElementField("SideFlowFactor");
				}
				return m_sideflowfactor;
			}
		}

		public IEditField GrateFlowRatioField 
		{
			get { 
				if (m_grateflowratio == null) {
					m_grateflowratio = (IEditField)SupportElementField("GrateFlowRatio");
				}
				return m_grateflowratio;
			}
		}

		/// <summary>
		/// The cached member and the name string are set up separately for each property, so a new
		/// field needs a member, a property with its own name string, a line in Copy and a wrapper
		/// to match the rest.
		/// </summary>
		public IEditField ActiveGrateLengthField 
		{
			get { 
				if (m_activegratelength == null) {
					m_activegratelength = (IEditField)SupportElementField("ActiveGrateLength");
				}
				return m_activegratelength;
			}
		}

		/// <summary>
		/// Last of the lazily cached properties; it follows the same null check and cast as
		/// Discharge.
		/// </summary>
		public IEditField GrateFlowOptionField 
		{
			get { 
				if (m_grateflowoption == null) {
					m_grateflowoption = (IEditField)SupportElementField("GrateFlowOption");
				}
				return m_grateflowoption;
			}
		}


		#region Wrapper Methods for Field Access

		/// <summary>
		/// Each wrapper reads its field through the property, so the first call also performs the
		/// lookup, then returns whatever IDictionary GetValues gives back, with no filtering or
		/// conversion.
		/// </summary>
		public System.Collections.IDictionary Discharge()
		{
			return DischargeField.GetValues();
		}


		public System.Collections.IDictionary Slope()
		{
			return SlopeField.GetValues();
		}


		public System.Collections.IDictionary GutterWidth()
		{
			return GutterWidthField.GetValues();
		}


		public System.Collections.IDictionary GutterCrossSlope()
		{
			return GutterCrossSlopeField.GetValues();
		}


		public System.Collections.IDictionary RoadCrossSlope()
		{
			return RoadCrossSlopeField.GetValues();
		}


		public System.Collections.IDictionary RoughnessCoefficient()
		{
			return RoughnessCoefficientField.GetValues();
		}


		public System.Collections.IDictionary Efficiency()
		{
			return EfficiencyField.GetValues();
		}


		public System.Collections.IDictionary GrateWidth()
		{
			return GrateWidthField.GetValues();
		}


		public System.Collections.IDictionary GrateLength()
		{
			return GrateLengthField.GetValues();
		}


		public System.Collections.IDictionary GrateType()
		{
			return GrateTypeField.GetValues();
		}


		public System.Collections.IDictionary Clogging()
		{
			return CloggingField.GetValues();
		}


		public System.Collections.IDictionary InterceptedFlow()
		{
			return InterceptedFlowField.GetValues();
		}


		public System.Collections.IDictionary BypassFlow()
		{
			return BypassFlowField.GetValues();
		}


		public System.Collections.IDictionary Spread()
		{
			return SpreadField.GetValues();
		}


		public System.Collections.IDictionary Depth()
		{
			return DepthField.GetValues();
		}


		public System.Collections.IDictionary FlowArea()
		{
			return FlowAreaField.GetValues();
		}


		public System.Collections.IDictionary GutterDepression()
		{
			return GutterDepressionField.GetValues();
		}


		public System.Collections.IDictionary TotalDepression()
		{
			return TotalDepressionField.GetValues();
		}


		public System.Collections.IDictionary Velocity()
		{
			return VelocityField.GetValues();
		}


		public System.Collections.IDictionary SplashOverVelocity()
		{
			return SplashOverVelocityField.GetValues();
		}


		public System.Collections.IDictionary FrontalFlowFactor()
		{
			return FrontalFlowFactorField.GetValues();
		}


		public System.Collections.IDictionary SideFlowFactor()
		{
			return SideFlowFactorField.GetValues();
		}


		public System.Collections.IDictionary GrateFlowFactor()
		{
			return GrateFlowRatioField.GetValues();
		}


		/// <summary>
		/// Reads GrateFlowRatioField, the same field the method just above reads.
		/// </summary>
		public System.Collections.IDictionary GrateFlowRatio()
		{
			return GrateFlowRatioField.GetValues();
		}


		/// <summary>
		/// Goes through ActiveGrateLengthField, so an InvalidCastException from the first lookup
		/// can surface here as well as from the property.
		/// </summary>
		public System.Collections.IDictionary ActiveGrateLength()
		{
			return ActiveGrateLengthField.GetValues();
		}


		/// <summary>
		/// Every call asks GetValues again, and nothing here stores the dictionary; whether callers
		/// get a shared or fresh dictionary depends on the field itself.
		/// </summary>
		public System.Collections.IDictionary GrateFlowOption()
		{
			return GrateFlowOptionField.GetValues();
		}



		#endregion

		#endregion

	}
}
