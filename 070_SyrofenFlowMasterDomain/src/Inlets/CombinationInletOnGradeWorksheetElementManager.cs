/*
 * Gives cached, typed access to 32 named per-element fields of a worksheet element kind, and
 * copies their values between elements. Each field property looks its field up by string name
 * through SupportElementField on first use and keeps it in a matching private member. Copy runs
 * the base copy, then reads each of the 32 fields for the source ID and writes the value to the
 * destination ID. The parameterless methods return each field's GetValues result for bulk reads.
 * NewModelingElement creates element objects that hold this manager and its data broker.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.User;

namespace Syrofen.FlowMaster.Domain.Inlets {
    /// <summary>
    /// Extends WorksheetElementManager with the field set for this element kind; the domain data
    /// set and broker are handed straight to the base class.
    /// </summary>
    public class CombinationInletOnGradeWorksheetElementManager : WorksheetElementManager {
        public CombinationInletOnGradeWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker) {
            // No field is looked up here; each IEditField property resolves its field the first
            // time it is read.
            AssignFields();
        }
        /// <summary>
        /// Copies every field exposed below from sourceID to destinationID, one at a time, through
        /// the same lazily cached properties. For Copy(7, 3), each field's value for element 3 is
        /// read with GetValue and written for element 7 with SetValue. When both IDs are equal,
        /// each value is written back onto the same element.
        /// </summary>
        public override void Copy(int destinationID, int sourceID) {
            // The base copy runs first, so any values it sets are in place before this class's own
            // fields are copied.
            base.Copy(destinationID, sourceID);
            // The list is mostly alphabetical but not strictly; GrateWidth comes before
            // GrateLength and GrateFlowRatio comes last. A field added to this class is copied
            // only if it also gets a line here.
            ActiveGrateLengthField.SetValue( destinationID, ActiveGrateLengthField.GetValue( sourceID ) );
            BypassFlowField.SetValue( destinationID, BypassFlowField.GetValue( sourceID ) );
            CloggingField.SetValue( destinationID, CloggingField.GetValue( sourceID ) );
            // This and GrateFlowOptionField are the two properties with setters. If one was
            // replaced through its setter, that replacement is the field read and written here.
            CombinationCalculationOptionField.SetValue( destinationID, CombinationCalculationOptionField.GetValue( sourceID ) );
            CurbOpeningLengthField.SetValue( destinationID, CurbOpeningLengthField.GetValue( sourceID ) );
            DepthField.SetValue( destinationID, DepthField.GetValue( sourceID ) );
            DischargeField.SetValue( destinationID, DischargeField.GetValue( sourceID ) );
            EfficiencyField.SetValue( destinationID, EfficiencyField.GetValue( sourceID ) );
            EquivalentCrossSlopeField.SetValue( destinationID, EquivalentCrossSlopeField.GetValue( sourceID ) );
            FlowAreaField.SetValue( destinationID, FlowAreaField.GetValue( sourceID ) );
            FrontalFlowFactorField.SetValue( destinationID, FrontalFlowFactorField.GetValue( sourceID ) );
            GrateFlowOptionField.SetValue( destinationID, GrateFlowOptionField.GetValue( sourceID ) );
            GrateTypeField.SetValue( destinationID, GrateTypeField.GetValue( sourceID ) );
            GrateWidthField.SetValue( destinationID, GrateWidthField.GetValue( sourceID ) );
            GrateLengthField.SetValue( destinationID, GrateLengthField.GetValue( sourceID ) );
            GutterCrossSlopeField.SetValue( destinationID, GutterCrossSlopeField.GetValue( sourceID ) );
            GutterDepressionField.SetValue( destinationID, GutterDepressionField.GetValue( sourceID ) );
            GutterWidthField.SetValue( destinationID, GutterWidthField.GetValue( sourceID ) );
            InterceptedFlowField.SetValue( destinationID, InterceptedFlowField.GetValue( sourceID ) );
            LengthFactorField.SetValue( destinationID, LengthFactorField.GetValue( sourceID ) );
            LocalDepressionField.SetValue( destinationID, LocalDepressionField.GetValue( sourceID ) );
            LocalDepressionWidthField.SetValue( destinationID, LocalDepressionWidthField.GetValue( sourceID ) );
            RoadCrossSlopeField.SetValue( destinationID, RoadCrossSlopeField.GetValue( sourceID ) );
            RoughnessCoefficientField.SetValue( destinationID, RoughnessCoefficientField.GetValue( sourceID ) );
            SideFlowFactorField.SetValue( destinationID, SideFlowFactorField.GetValue( sourceID ) );
            SlopeField.SetValue( destinationID, SlopeField.GetValue( sourceID ) );
            SplashOverVelocityField.SetValue( destinationID, SplashOverVelocityField.GetValue( sourceID ) );
            SpreadField.SetValue( destinationID, SpreadField.GetValue( sourceID ) );
            TotalDepressionField.SetValue( destinationID, TotalDepressionField.GetValue( sourceID ) );
            TotalInterceptionLengthField.SetValue( destinationID, TotalInterceptionLengthField.GetValue( sourceID ) );
            VelocityField.SetValue( destinationID, VelocityField.GetValue( sourceID ) );
            // Last copy step; it covers the field that both GrateFlowRatio() and GrateFlowFactor()
            // read.
            GrateFlowRatioField.SetValue( destinationID, GrateFlowRatioField.GetValue( sourceID ) );
        }
        /// <summary>
        /// Factory override called with an element ID. The new element gets this manager and the
        /// broker, so elements and manager share one source of field objects.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid) {
            return new CombinationInletOnGradeWorksheetElement(aid, this, this.SupportElementManagerDataBroker );
        }
        void AssignFields() {
        }
        /// <summary>
        /// Every field property follows the same lazy pattern: while the cached member is null, it
        /// calls SupportElementField with the field name and casts the result to IEditField. A
        /// lookup that returns null leaves the member null, so the lookup is repeated on the next
        /// read. A result that is not an IEditField makes the cast throw InvalidCastException.
        /// </summary>
        public IEditField DischargeField {
            get {
                // The string must match the field name known to the base class's
                // SupportElementField. A misspelt name is not caught at compile time.
                if ( null == m_discharge ) m_discharge = (IEditField)this.SupportElementField("Discharge");
                return m_discharge;
            }
        }
        public IEditField SlopeField {
            get {
                if ( null == m_slope ) m_slope = (IEditField)this.SupportElementField("Slope");
                return m_slope;
            }
        }
        public IEditField GutterWidthField {
            get {
                if ( null == m_gutterwidth ) m_gutterwidth = (IEditField)this.SupportElementField("GutterWidth");
                return m_gutterwidth;
            }
        }
        public IEditField GutterCrossSlopeField {
            get {
                if ( null == m_guttercrossslope ) m_guttercrossslope = (IEditField)this.SupportElementField("GutterCrossSlope");
                return m_guttercrossslope;
            }
        }
        public IEditField RoadCrossSlopeField {
            get {
                if ( null == m_roadcrossslope ) m_roadcrossslope = (IEditField)this.SupportElementField("RoadCrossSlope");
                return m_roadcrossslope;
            }
        }
        public IEditField RoughnessCoefficientField {
            get {
                if ( null == m_roughnesscoefficient ) m_roughnesscoefficient = (IEditField)this.SupportElementField("RoughnessCoefficient");
                return m_roughnesscoefficient;
            }
        }
        public IEditField LocalDepressionField {
            get {
                if ( null == m_localdepression ) m_localdepression = (IEditField)this.SupportElementField("LocalDepression");
                return m_localdepression;
            }
        }
        public IEditField LocalDepressionWidthField {
            get {
                if ( null == m_localdepressionwidth ) m_localdepressionwidth = (IEditField)this.SupportElementField("LocalDepressionWidth");
                return m_localdepressionwidth;
            }
        }
        public IEditField EfficiencyField {
            get {
                if ( null == m_efficiency ) m_efficiency = (IEditField)this.SupportElementField("Efficiency");
                return m_efficiency;
            }
        }
        public IEditField GrateWidthField {
            get {
                if ( null == m_gratewidth ) m_gratewidth = (IEditField)this.SupportElementField("GrateWidth");
                return m_gratewidth;
            }
        }
        public IEditField GrateLengthField {
            get {
                if ( null == m_gratelength ) m_gratelength = (IEditField)this.SupportElementField("GrateLength");
                return m_gratelength;
            }
        }
        public IEditField GrateTypeField {
            get {
                if ( null == m_gratetype ) m_gratetype = (IEditField)this.SupportElementField("GrateType");
                return m_gratetype;
            }
        }
        public IEditField CloggingField {
            get {
                if ( null == m_clogging ) m_clogging = (IEditField)this.SupportElementField("Clogging");
                return m_clogging;
            }
        }
        /// <summary>
        /// Resolved by the name "CurbOpeningLength", like the other properties, and cached on first
        /// read.
        /// </summary>
        public IEditField CurbOpeningLengthField {
            get {
                if ( null == m_curbopeninglength ) m_curbopeninglength = (IEditField)this.SupportElementField("CurbOpeningLength");
                return m_curbopeninglength;
            }
        }
        /// <summary>
        /// The name "InterceptedFlow" is looked up once; later reads return the cached object.
        /// </summary>
        public IEditField InterceptedFlowField {
            get {
                if ( null == m_interceptedflow ) m_interceptedflow = (IEditField)this.SupportElementField("InterceptedFlow");
                return m_interceptedflow;
            }
        }
        public IEditField BypassFlowField {
            get {
                if ( null == m_bypassflow ) m_bypassflow = (IEditField)this.SupportElementField("BypassFlow");
                return m_bypassflow;
            }
        }
        public IEditField SpreadField {
            get {
                if ( null == m_spread ) m_spread = (IEditField)this.SupportElementField("Spread");
                return m_spread;
            }
        }
        public IEditField DepthField {
            get {
                if ( null == m_depth ) m_depth = (IEditField)this.SupportElementField("Depth");
                return m_depth;
            }
        }
        public IEditField FlowAreaField {
            get {
                if ( null == m_flowarea ) m_flowarea = (IEditField)this.SupportElementField("FlowArea");
                return m_flowarea;
            }
        }
        public IEditField GutterDepressionField {
            get {
                if ( null == m_gutterdepression ) m_gutterdepression = (IEditField)this.SupportElementField("GutterDepression");
                return m_gutterdepression;
            }
        }
        public IEditField TotalDepressionField {
            get {
                if ( null == m_totaldepression ) m_totaldepression = (IEditField)this.SupportElementField("TotalDepression");
                return m_totaldepression;
            }
        }
        public IEditField VelocityField {
            get {
                if ( null == m_velocity ) m_velocity = (IEditField)this.SupportElementField("Velocity");
                return m_velocity;
            }
        }
        public IEditField SplashOverVelocityField {
            get {
                if ( null == m_splashovervelocity ) m_splashovervelocity = (IEditField)this.SupportElementField("SplashOverVelocity");
                return m_splashovervelocity;
            }
        }
        public IEditField FrontalFlowFactorField {
            get {
                if ( null == m_frontalflowfactor ) m_frontalflowfactor = (IEditField)this.SupportElementField("FrontalFlowFactor");
                return m_frontalflowfactor;
            }
        }
        public IEditField SideFlowFactorField {
            get {
                if ( null == m_sideflowfactor ) m_sideflowfactor = (IEditField)this.SupportElementField("SideFlowFactor");
                return m_sideflowfactor;
            }
        }
        /// <summary>
        /// This one field backs two bulk methods, GrateFlowRatio() and GrateFlowFactor().
        /// </summary>
        public IEditField GrateFlowRatioField {
            get {
                if ( null == m_grateflowratio ) m_grateflowratio = (IEditField)this.SupportElementField("GrateFlowRatio");
                return m_grateflowratio;
            }
        }
        public IEditField EquivalentCrossSlopeField {
            get {
                if ( null == m_equivalentcrossslope ) m_equivalentcrossslope = (IEditField)this.SupportElementField("EquivalentCrossSlope");
                return m_equivalentcrossslope;
            }
        }
        public IEditField ActiveGrateLengthField {
            get {
                if ( null == m_activegratelength ) m_activegratelength = (IEditField)this.SupportElementField("ActiveGrateLength");
                return m_activegratelength;
            }
        }
        public IEditField LengthFactorField {
            get {
                if ( null == m_lengthfactor ) m_lengthfactor = (IEditField)this.SupportElementField("LengthFactor");
                return m_lengthfactor;
            }
        }
        public IEditField TotalInterceptionLengthField {
            get {
                if ( null == m_totalinterceptionlength ) m_totalinterceptionlength = (IEditField)this.SupportElementField("TotalInterceptionLength");
                return m_totalinterceptionlength;
            }
        }
        /// <summary>
        /// Unlike most fields here, this property can be set from outside. A non-null value
        /// replaces the cached field, and the name lookup is then skipped.
        /// </summary>
        public IEditField CombinationCalculationOptionField {
            get {
                if ( null == m_combinationcalculationoption ) m_combinationcalculationoption = (IEditField)this.SupportElementField("CombinationCalculationOption");
                return m_combinationcalculationoption;
            }
            // Assigning null clears the cache, so the next get looks
            // "CombinationCalculationOption" up again by name.
            set {
                m_combinationcalculationoption = value;
            }
        }
        /// <summary>
        /// Works like CombinationCalculationOptionField: it resolves lazily by name and can be
        /// overridden through its setter.
        /// </summary>
        public IEditField GrateFlowOptionField {
            get {
                if ( null == m_grateflowoption ) m_grateflowoption = (IEditField)this.SupportElementField("GrateFlowOption");
                return m_grateflowoption;
            }
            // Assigning null makes the next read fetch "GrateFlowOption" afresh through
            // SupportElementField.
            set {
                m_grateflowoption = value;
            }
        }
        /// <summary>
        /// Each method below returns the IDictionary from its field's GetValues. Calling one
        /// resolves and caches the field if it has not been read yet.
        /// </summary>
        public IDictionary Discharge() { return DischargeField.GetValues(); }
        public IDictionary Slope() { return SlopeField.GetValues(); }
        public IDictionary GutterWidth() { return GutterWidthField.GetValues(); }
        public IDictionary GutterCrossSlope() { return GutterCrossSlopeField.GetValues(); }
        public IDictionary RoadCrossSlope() { return RoadCrossSlopeField.GetValues(); }
        public IDictionary RoughnessCoefficient() { return RoughnessCoefficientField.GetValues(); }
        public IDictionary LocalDepression() { return LocalDepressionField.GetValues(); }
        public IDictionary LocalDepressionWidth() { return LocalDepressionWidthField.GetValues(); }
        public IDictionary Efficiency() { return EfficiencyField.GetValues(); }
        public IDictionary GrateWidth() { return GrateWidthField.GetValues(); }
        public IDictionary GrateLength() { return GrateLengthField.GetValues(); }
        public IDictionary GrateType() { return GrateTypeField.GetValues(); }
        public IDictionary Clogging() { return CloggingField.GetValues(); }
        public IDictionary CurbOpeningLength() { return CurbOpeningLengthField.GetValues(); }
        public IDictionary InterceptedFlow() { return InterceptedFlowField.GetValues(); }
        public IDictionary BypassFlow() { return BypassFlowField.GetValues(); }
        public IDictionary Spread() { return SpreadField.GetValues(); }
        public IDictionary Depth() { return DepthField.GetValues(); }
        public IDictionary FlowArea() { return FlowAreaField.GetValues(); }
        public IDictionary GutterDepression() { return GutterDepressionField.GetValues(); }
        public IDictionary TotalDepression() { return TotalDepressionField.GetValues(); }
        public IDictionary Velocity() { return VelocityField.GetValues(); }
        public IDictionary SplashOverVelocity() { return SplashOverVelocityField.GetValues(); }
        public IDictionary FrontalFlowFactor() { return FrontalFlowFactorField.GetValues(); }
        public IDictionary SideFlowFactor() { return SideFlowFactorField.GetValues(); }
        /// <summary>
        /// Reads GrateFlowRatioField, so it returns the same field's values as GrateFlowRatio() on
        /// the next line.
        /// </summary>
        public IDictionary GrateFlowFactor() { return GrateFlowRatioField.GetValues(); }
        public IDictionary GrateFlowRatio() { return GrateFlowRatioField.GetValues(); }
        public IDictionary EquivalentCrossSlope() { return EquivalentCrossSlopeField.GetValues(); }
        public IDictionary ActiveGrateLength() { return ActiveGrateLengthField.GetValues(); }
        public IDictionary LengthFactor() { return LengthFactorField.GetValues(); }
        public IDictionary TotalInterceptionLength() { return TotalInterceptionLengthField.GetValues(); }
        /// <summary>
        /// Goes through the property getter, so a field set through the setter is the one whose
        /// values are returned.
        /// </summary>
        public IDictionary CombinationCalculationOption() { return CombinationCalculationOptionField.GetValues(); }
        /// <summary>
        /// The last bulk reader. Like the others it holds no state of its own beyond the cached
        /// field it reads.
        /// </summary>
        public IDictionary GrateFlowOption() { return GrateFlowOptionField.GetValues(); }
        #region Private Data
        /// <summary>
        /// Each member caches one IEditField. It stays null until its property is first read, or,
        /// for the two option fields, until a value is assigned.
        /// </summary>
        IEditField m_discharge;
        IEditField m_slope;
        IEditField m_gutterwidth;
        IEditField m_guttercrossslope;
        IEditField m_roadcrossslope;
        IEditField m_roughnesscoefficient;
        IEditField m_localdepression;
        IEditField m_localdepressionwidth;
        IEditField m_efficiency;
        IEditField m_gratewidth;
        IEditField m_gratelength;
        IEditField m_gratetype;
        IEditField m_clogging;
        IEditField m_curbopeninglength;
        IEditField m_interceptedflow;
        IEditField m_bypassflow;
        IEditField m_spread;
        IEditField m_depth;
        IEditField m_flowarea;
        IEditField m_gutterdepression;
        IEditField m_totaldepression;
        IEditField m_velocity;
        IEditField m_splashovervelocity;
        IEditField m_frontalflowfactor;
        IEditField m_sideflowfactor;
        IEditField m_grateflowratio;
        IEditField m_equivalentcrossslope;
        IEditField m_activegratelength;
        IEditField m_lengthfactor;
        IEditField m_totalinterceptionlength;
        /// <summary>
        /// Together with m_grateflowoption, this is the only cache member that code outside this
        /// class can replace, through a property setter.
        /// </summary>
        IEditField m_combinationcalculationoption;
        IEditField m_grateflowoption;
        #endregion
    }
}
