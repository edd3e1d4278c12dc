using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain
{
    /// <summary>
    /// Manages Worksheet elements in FlowMaster.
    /// </summary>
    public class CircularWorksheetElementManager : WorksheetElementManager
    {

        #region Class Constructors

        /// <summary>
        /// Initializes a new instance of the CircularWorksheetElementManager class.
        /// </summary>
        /// <param name="domainDataSet">Associated domain dataset.</param>
        /// <param name="supportElementManagerDataBroker">Support element manager data broker.</param>
        public CircularWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, supportElementManagerDataBroker)
        {
            // This runs after the base constructor, so the domain dataset and the data broker have
            // already been set. Any work placed here may rely on them.
            AssignFields();
        }
        #endregion

        #region Copy Operations

        /// <summary>
        /// Copies the specified worksheet element.
        /// </summary>
        /// <param name="destinationID">The destination ID.</param>
        /// <param name="sourceID">The source ID.</param>
        public override void Copy(int destinationID, int sourceID)
        {
            // The base class copies its own values first, and the circular-pipe values follow.
            // Each line below reads from the source and writes to the destination, so the source
            // is never changed. Copying the same ID onto itself rewrites each value with what it
            // already holds.
            base.Copy(destinationID, sourceID);
            // Every worksheet value that this class exposes through a field property needs its own
            // line here. A field left out of this list keeps its default on the copied worksheet,
            // while every other value comes over from the source.
            AverageEndDepthOverRiseField.SetValue(destinationID, AverageEndDepthOverRiseField.GetValue(sourceID));
            CriticalDepthField.SetValue(destinationID, CriticalDepthField.GetValue(sourceID));
            CriticalSlopeField.SetValue(destinationID, CriticalSlopeField.GetValue(sourceID));
            DepthField.SetValue(destinationID, DepthField.GetValue(sourceID));
            DiameterField.SetValue(destinationID, DiameterField.GetValue(sourceID));
            DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
            DischargeFullField.SetValue(destinationID, DischargeFullField.GetValue(sourceID));
            DownstreamDepthField.SetValue(destinationID, DownstreamDepthField.GetValue(sourceID));
            DownstreamVelocityField.SetValue(destinationID, DownstreamVelocityField.GetValue(sourceID));
            FlowAreaField.SetValue(destinationID, FlowAreaField.GetValue(sourceID));
            FlowTypeField.SetValue(destinationID, FlowTypeField.GetValue(sourceID));
            FrictionFactorField.SetValue(destinationID, FrictionFactorField.GetValue(sourceID));
            FroudeNumberField.SetValue(destinationID, FroudeNumberField.GetValue(sourceID));
            KinematicViscosityField.SetValue(destinationID, KinematicViscosityField.GetValue(sourceID));
            LengthField.SetValue(destinationID, LengthField.GetValue(sourceID));
            MaximumDischargeField.SetValue(destinationID, MaximumDischargeField.GetValue(sourceID));
            NormalDepthConjugateField.SetValue(destinationID, NormalDepthConjugateField.GetValue(sourceID));
            NormalDepthOverRiseField.SetValue(destinationID, NormalDepthOverRiseField.GetValue(sourceID));
            NumberOfStepsField.SetValue(destinationID, NumberOfStepsField.GetValue(sourceID));
            PercentFullField.SetValue(destinationID, PercentFullField.GetValue(sourceID));
            ProfileDescriptionField.SetValue(destinationID, ProfileDescriptionField.GetValue(sourceID));
            ProfileHeadlossField.SetValue(destinationID, ProfileHeadlossField.GetValue(sourceID));
            ReynoldsNumberField.SetValue(destinationID, ReynoldsNumberField.GetValue(sourceID));
            RoughnessCoefficientField.SetValue(destinationID, RoughnessCoefficientField.GetValue(sourceID));
            RoughnessHeightField.SetValue(destinationID, RoughnessHeightField.GetValue(sourceID));
            SelectedFrictionMethodField.SetValue(destinationID, SelectedFrictionMethodField.GetValue(sourceID));
            SelectedGVFBackwaterField.SetValue(destinationID, SelectedGVFBackwaterField.GetValue(sourceID));
            SelectedGVFMethodField.SetValue(destinationID, SelectedGVFMethodField.GetValue(sourceID));
            SlopeField.SetValue(destinationID, SlopeField.GetValue(sourceID));
            SlopeFullField.SetValue(destinationID, SlopeFullField.GetValue(sourceID));
            SpecificEnergyField.SetValue(destinationID, SpecificEnergyField.GetValue(sourceID));
            TopWidthField.SetValue(destinationID, TopWidthField.GetValue(sourceID));
            UpstreamDepthField.SetValue(destinationID, UpstreamDepthField.GetValue(sourceID));
            UpstreamVelocityField.SetValue(destinationID, UpstreamVelocityField.GetValue(sourceID));
            VelocityField.SetValue(destinationID, VelocityField.GetValue(sourceID));
            VelocityHeadField.SetValue(destinationID, VelocityHeadField.GetValue(sourceID));
            WettedPerimeterField.SetValue(destinationID, WettedPerimeterField.GetValue(sourceID));
            // HydraulicRadius sits after the alphabetical run. Each line only touches its own
            // field, so the order of these lines does not matter. A new field can go anywhere in
            // the list, as long as it comes after the base copy.
            HydraulicRadiusField.SetValue(destinationID, HydraulicRadiusField.GetValue(sourceID));
        }

        #endregion

        /// <summary>
        /// Creates a new worksheet.
        /// </summary>
        /// <param name="aid">The AID.</param>
        /// <returns>IModelingElement.</returns>
        protected override IModelingElement NewModelingElement(int aid)
        {
            // The element is created with this manager as its owner. Its field reads and writes
            // therefore go through the same cached fields that Copy and the value getters below
            // use.
            return new CircularWorksheetElement(aid, this, SupportElementManagerDataBroker);
        }

        private void AssignFields()
        {
        }


        private IEditField m_roughnesscoefficient;
        /// <summary>
        /// Field getter method for field RoughnessCoefficientField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField RoughnessCoefficientField
        {
            get
            {
                // The null check makes the lookup happen on the first access rather than in the
                // constructor. A manager that never touches this field therefore never resolves
                // it.
                if (m_roughnesscoefficient == null)
                {
                    // The field is looked up only once per manager and then cached in the backing
                    // member. Every later get returns the same object. The cast to IEditField
                    // throws InvalidCastException if the support field of this name is not an edit
                    // field. That error then shows up on first use of the property, not when the
                    // manager is built.
                    m_roughnesscoefficient = (IEditField)SupportElementField("RoughnessCoefficient");

                }
                return m_roughnesscoefficient;
            }
        }

        private IEditField m_roughnessheight;
        /// <summary>
        /// Field getter method for field RoughnessHeightField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField RoughnessHeightField
        {
            get
            {
                if (m_roughnessheight == null)
                {
                    // Cached on first access. After that, every read and write for roughness
                    // height on any worksheet goes through this one field object.
                    m_roughnessheight = (IEditField)SupportElementField("RoughnessHeight");

                }
                return m_roughnessheight;
            }
        }

        private IEditField m_slope;
        /// <summary>
        /// Field getter method for field SlopeField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField SlopeField
        {
            get
            {
                if (m_slope == null)
                {
                    // The property is named Slope, but the stored field is "ChannelSlope".
                    // Anything that looks up this value by its support field name must use
                    // "ChannelSlope", not "Slope".
                    m_slope = (IEditField)SupportElementField("ChannelSlope");

                }
                return m_slope;
            }
        }

        private IEditField m_depth;
        /// <summary>
        /// Field getter method for field DepthField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField DepthField
        {
            get
            {
                if (m_depth == null)
                {
                    // The property is named Depth, but it is bound to the "NormalDepth" field.
                    // Depth and NormalDepth refer to the same stored value, so it must not be
                    // added again under a second property.
                    m_depth = (IEditField)SupportElementField("NormalDepth");

                }
                return m_depth;
            }
        }

        private IEditField m_diameter;
        /// <summary>
        /// Field getter method for field DiameterField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField DiameterField
        {
            get
            {
                if (m_diameter == null)
                {
                    // The diameter is keyed as "Diameter", and the property and field names match
                    // here.
                    m_diameter = (IEditField)SupportElementField("Diameter");

                }
                return m_diameter;
            }
        }

        private IEditField m_discharge;
        /// <summary>
        /// Field getter method for field DischargeField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField DischargeField
        {
            get
            {
                if (m_discharge == null)
                {
                    // Cached on first use. Discharge() and Copy both read this same field object.
                    m_discharge = (IEditField)SupportElementField("Discharge");

                }
                return m_discharge;
            }
        }

        private IEditField m_flowarea;
        /// <summary>
        /// Field getter method for field FlowAreaField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField FlowAreaField
        {
            get
            {
                if (m_flowarea == null)
                {
                    m_flowarea = (IEditField)SupportElementField("FlowArea");

                }
                return m_flowarea;
            }
        }

        private IEditField m_wettedperimeter;
        /// <summary>
        /// Field getter method for field WettedPerimeterField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField WettedPerimeterField
        {
            get
            {
                if (m_wettedperimeter == null)
                {
                    m_wettedperimeter = (IEditField)SupportElementField("WettedPerimeter");

                }
                return m_wettedperimeter;
            }
        }

        private IEditField m_hydraulicRadius;
        /// <summary>
        /// Field getter method for field HydraulicRadiusField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField HydraulicRadiusField
        {
            get
            {
                if (m_hydraulicRadius == null)
                {
                    // Same lazy lookup as the other fields. HydraulicRadius is copied last in
                    // Copy, but it behaves like all the others.
                    m_hydraulicRadius = (IEditField)SupportElementField("HydraulicRadius");
                }
                return m_hydraulicRadius;
            }
        }

        private IEditField m_topwidth;
        /// <summary>
        /// Field getter method for field TopWidthField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField TopWidthField
        {
            get
            {
                if (m_topwidth == null)
                {
                    m_topwidth = (IEditField)SupportElementField("TopWidth");

                }
                return m_topwidth;
            }
        }

        private IEditField m_criticaldepth;
        /// <summary>
        /// Field getter method for field CriticalDepthField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField CriticalDepthField
        {
            get
            {
                if (m_criticaldepth == null)
                {
                    m_criticaldepth = (IEditField)SupportElementField("CriticalDepth");

                }
                return m_criticaldepth;
            }
        }

        private IEditField m_percentfull;
        /// <summary>
        /// Field getter method for field PercentFullField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField PercentFullField
        {
            get
            {
                if (m_percentfull == null)
                {
                    // Looked up once, then reused for every worksheet that this manager holds.
                    m_percentfull = (IEditField)SupportElementField("PercentFull");

                }
                return m_percentfull;
            }
        }

        private IEditField m_criticalslope;
        /// <summary>
        /// Field getter method for field CriticalSlopeField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField CriticalSlopeField
        {
            get
            {
                if (m_criticalslope == null)
                {
                    m_criticalslope = (IEditField)SupportElementField("CriticalSlope");

                }
                return m_criticalslope;
            }
        }

        private IEditField m_velocity;
        /// <summary>
        /// Field getter method for field VelocityField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField VelocityField
        {
            get
            {
                if (m_velocity == null)
                {
                    m_velocity = (IEditField)SupportElementField("Velocity");

                }
                return m_velocity;
            }
        }

        private IEditField m_velocityhead;
        /// <summary>
        /// Field getter method for field VelocityHeadField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField VelocityHeadField
        {
            get
            {
                if (m_velocityhead == null)
                {
                    // VelocityHead has a field property and takes part in Copy. Its value can be
                    // read through this field's GetValues.
                    m_velocityhead = (IEditField)SupportElementField("VelocityHead");

                }
                return m_velocityhead;
            }
        }

        private IEditField m_specificenergy;
        /// <summary>
        /// Field getter method for field SpecificEnergyField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField SpecificEnergyField
        {
            get
            {
                if (m_specificenergy == null)
                {
                    m_specificenergy = (IEditField)SupportElementField("SpecificEnergy");

                }
                return m_specificenergy;
            }
        }

        private IEditField m_froudenumber;
        /// <summary>
        /// Field getter method for field FroudeNumberField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField FroudeNumberField
        {
            get
            {
                if (m_froudenumber == null)
                {
                    m_froudenumber = (IEditField)SupportElementField("FroudeNumber");

                }
                return m_froudenumber;
            }
        }

        private IEditField m_maximumdischarge;
        /// <summary>
        /// Field getter method for field MaximumDischargeField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField MaximumDischargeField
        {
            get
            {
                if (m_maximumdischarge == null)
                {
                    m_maximumdischarge = (IEditField)SupportElementField("MaximumDischarge");

                }
                return m_maximumdischarge;
            }
        }

        private IEditField m_dischargefull;
        /// <summary>
        /// Field getter method for field DischargeFullField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField DischargeFullField
        {
            get
            {
                if (m_dischargefull == null)
                {
                    m_dischargefull = (IEditField)SupportElementField("DischargeFull");

                }
                return m_dischargefull;
            }
        }

        private IEditField m_slopefull;
        /// <summary>
        /// Field getter method for field SlopeFullField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField SlopeFullField
        {
            get
            {
                if (m_slopefull == null)
                {
                    m_slopefull = (IEditField)SupportElementField("SlopeFull");

                }
                return m_slopefull;
            }
        }

        private IEditField m_flowtype;
        /// <summary>
        /// Field getter method for field FlowTypeField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField FlowTypeField
        {
            get
            {
                if (m_flowtype == null)
                {
                    // FlowType is copied and read like the numeric fields, through the same
                    // SetValue and GetValue calls. Nothing here treats it as a special type.
                    m_flowtype = (IEditField)SupportElementField("FlowType");

                }
                return m_flowtype;
            }
        }

        private IEditField m_kinematicviscosity;
        /// <summary>
        /// Field getter method for field KinematicViscosityField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField KinematicViscosityField
        {
            get
            {
                if (m_kinematicviscosity == null)
                {
                    m_kinematicviscosity = (IEditField)SupportElementField("KinematicViscosity");

                }
                return m_kinematicviscosity;
            }
        }

        private IEditField m_frictionfactor;
        /// <summary>
        /// Field getter method for field FrictionFactorField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField FrictionFactorField
        {
            get
            {
                if (m_frictionfactor == null)
                {
                    m_frictionfactor = (IEditField)SupportElementField("FrictionFactor");

                }
                return m_frictionfactor;
            }
        }

        private IEditField m_reynoldsnumber;
        /// <summary>
        /// Field getter method for field ReynoldsNumberField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField ReynoldsNumberField
        {
            get
            {
                if (m_reynoldsnumber == null)
                {
                    m_reynoldsnumber = (IEditField)SupportElementField("ReynoldsNumber");

                }
                return m_reynoldsnumber;
            }
        }

        private IEditField m_selectedfrictionmethod;
        /// <summary>
        /// Field getter method for field SelectedFrictionMethodField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField SelectedFrictionMethodField
        {
            get
            {
                if (m_selectedfrictionmethod == null)
                {
                    // The selected friction method is stored as an ordinary field value, so Copy
                    // carries the choice over to the new worksheet.
                    m_selectedfrictionmethod = (IEditField)SupportElementField("SelectedFrictionMethod");

                }
                return m_selectedfrictionmethod;
            }
        }

        private IEditField m_downstreamdepth;
        /// <summary>
        /// Field getter method for field DownstreamDepthField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField DownstreamDepthField
        {
            get
            {
                if (m_downstreamdepth == null)
                {
                    m_downstreamdepth = (IEditField)SupportElementField("DownstreamDepth");

                }
                return m_downstreamdepth;
            }
        }

        private IEditField m_upstreamdepth;
        /// <summary>
        /// Field getter method for field UpstreamDepthField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField UpstreamDepthField
        {
            get
            {
                if (m_upstreamdepth == null)
                {
                    m_upstreamdepth = (IEditField)SupportElementField("UpstreamDepth");

                }
                return m_upstreamdepth;
            }
        }

        private IEditField m_length;
        /// <summary>
        /// Field getter method for field LengthField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField LengthField
        {
            get
            {
                if (m_length == null)
                {
                    m_length = (IEditField)SupportElementField("Length");

                }
                return m_length;
            }
        }

        private IEditField m_numberofsteps;
        /// <summary>
        /// Field getter method for field NumberOfStepsField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField NumberOfStepsField
        {
            get
            {
                if (m_numberofsteps == null)
                {
                    // NumberOfSteps is copied as a plain value, just like the measured results.
                    m_numberofsteps = (IEditField)SupportElementField("NumberOfSteps");

                }
                return m_numberofsteps;
            }
        }

        private IEditField m_profiledescription;
        /// <summary>
        /// Field getter method for field ProfileDescriptionField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField ProfileDescriptionField
        {
            get
            {
                if (m_profiledescription == null)
                {
                    // The profile description is copied as a plain value along with the other
                    // results.
                    m_profiledescription = (IEditField)SupportElementField("ProfileDescription");

                }
                return m_profiledescription;
            }
        }

        private IEditField m_profileheadloss;
        /// <summary>
        /// Field getter method for field ProfileHeadlossField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField ProfileHeadlossField
        {
            get
            {
                if (m_profileheadloss == null)
                {
                    m_profileheadloss = (IEditField)SupportElementField("ProfileHeadloss");

                }
                return m_profileheadloss;
            }
        }

        private IEditField m_averageenddepthoverrise;
        /// <summary>
        /// Field getter method for field AverageEndDepthOverRiseField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField AverageEndDepthOverRiseField
        {
            get
            {
                if (m_averageenddepthoverrise == null)
                {
                    m_averageenddepthoverrise = (IEditField)SupportElementField("AverageEndDepthOverRise");

                }
                return m_averageenddepthoverrise;
            }
        }

        private IEditField m_normaldepthoverrise;
        /// <summary>
        /// Field getter method for field NormalDepthOverRiseField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField NormalDepthOverRiseField
        {
            get
            {
                if (m_normaldepthoverrise == null)
                {
                    m_normaldepthoverrise = (IEditField)SupportElementField("NormalDepthOverRise");

                }
                return m_normaldepthoverrise;
            }
        }

        private IEditField m_downstreamvelocity;
        /// <summary>
        /// Field getter method for field DownstreamVelocityField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField DownstreamVelocityField
        {
            get
            {
                if (m_downstreamvelocity == null)
                {
                    m_downstreamvelocity = (IEditField)SupportElementField("DownstreamVelocity");

                }
                return m_downstreamvelocity;
            }
        }

        private IEditField m_upstreamvelocity;
        /// <summary>
        /// Field getter method for field UpstreamVelocityField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField UpstreamVelocityField
        {
            get
            {
                if (m_upstreamvelocity == null)
                {
                    m_upstreamvelocity = (IEditField)SupportElementField("UpstreamVelocity");

                }
                return m_upstreamvelocity;
            }
        }

        private IEditField m_selectedgvfbackwater;
        /// <summary>
        /// Field getter method for field SelectedGVFBackwaterField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField SelectedGVFBackwaterField
        {
            get
            {
                if (m_selectedgvfbackwater == null)
                {
                    // The GVF backwater selection is cached like every other field, and Copy
                    // carries it over.
                    m_selectedgvfbackwater = (IEditField)SupportElementField("SelectedGVFBackwater");

                }
                return m_selectedgvfbackwater;
            }
        }

        private IEditField m_selectedgvfmethod;
        /// <summary>
        /// Field getter method for field SelectedGVFMethodField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField SelectedGVFMethodField
        {
            get
            {
                if (m_selectedgvfmethod == null)
                {
                    // The GVF method selection is cached on first access and copied with the rest.
                    m_selectedgvfmethod = (IEditField)SupportElementField("SelectedGVFMethod");

                }
                return m_selectedgvfmethod;
            }
        }

        private IEditField m_normaldepthconjugate;
        /// <summary>
        /// Field getter method for field NormalDepthConjugateField.
        /// If the field does not exist, it is created.
        /// </summary>
        /// <value>IEditField </value>
        public IEditField NormalDepthConjugateField
        {
            get
            {
                if (m_normaldepthconjugate == null)
                {
                    m_normaldepthconjugate = (IEditField)SupportElementField("NormalDepthConjugate");

                }
                return m_normaldepthconjugate;
            }
        }


        ///<summary>
        /// Method definition for Get method RoughnessCoefficient.
        /// </summary>
        public IDictionary RoughnessCoefficient()
        {
            // Each call returns whatever GetValues gives for the field, keyed by worksheet ID.
            // Nothing is filtered or converted here, so the key and value types come straight from
            // the field.
            return RoughnessCoefficientField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method RoughnessHeight.
        /// </summary>
        public IDictionary RoughnessHeight()
        {
            return RoughnessHeightField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method Slope.
        /// </summary>
        public IDictionary Slope()
        {
            // The values come from the "ChannelSlope" field, because SlopeField is bound to that
            // name.
            return SlopeField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method Depth.
        /// </summary>
        public IDictionary Depth()
        {
            // The values come from the "NormalDepth" field, because DepthField is bound to that
            // name.
            return DepthField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method Diameter.
        /// </summary>
        public IDictionary Diameter()
        {
            return DiameterField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method Discharge.
        /// </summary>
        public IDictionary Discharge()
        {
            return DischargeField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method FlowArea.
        /// </summary>
        public IDictionary FlowArea()
        {
            return FlowAreaField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method WettedPerimeter.
        /// </summary>
        public IDictionary WettedPerimeter()
        {
            return WettedPerimeterField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method TopWidth.
        /// </summary>
        public IDictionary TopWidth()
        {
            return TopWidthField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method CriticalDepth.
        /// </summary>
        public IDictionary CriticalDepth()
        {
            return CriticalDepthField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method PercentFull.
        /// </summary>
        public IDictionary PercentFull()
        {
            return PercentFullField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method CriticalSlope.
        /// </summary>
        public IDictionary CriticalSlope()
        {
            return CriticalSlopeField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method Velocity.
        /// </summary>
        public IDictionary Velocity()
        {
            return VelocityField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method SpecificEnergy.
        /// </summary>
        public IDictionary SpecificEnergy()
        {
            return SpecificEnergyField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method FroudeNumber.
        /// </summary>
        public IDictionary FroudeNumber()
        {
            return FroudeNumberField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method MaximumDischarge.
        /// </summary>
        public IDictionary MaximumDischarge()
        {
            return MaximumDischargeField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method DischargeFull.
        /// </summary>
        public IDictionary DischargeFull()
        {
            return DischargeFullField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method SlopeFull.
        /// </summary>
        public IDictionary SlopeFull()
        {
            return SlopeFullField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method FlowType.
        /// </summary>
        public IDictionary FlowType()
        {
            return FlowTypeField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method KinematicViscosity.
        /// </summary>
        public IDictionary KinematicViscosity()
        {
            return KinematicViscosityField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method FrictionFactor.
        /// </summary>
        public IDictionary FrictionFactor()
        {
            return FrictionFactorField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method ReynoldsNumber.
        /// </summary>
        public IDictionary ReynoldsNumber()
        {
            return ReynoldsNumberField.GetValues();
        }

        ///<summary>
        /// Method definition for Get method SelectedFrictionMethod.
        /// </summary>
        public IDictionary SelectedFrictionMethod()
        {
            // Returns the stored friction method choice for every worksheet, keyed by worksheet
            // ID.
            return SelectedFrictionMethodField.GetValues();
        }

        ///<summary>
        /// Gets the values of DownstreamDepth.
        /// </summary>
        public IDictionary DownstreamDepth => DownstreamDepthField.GetValues();

        ///<summary>
        /// Gets the values of UpstreamDepth.
        /// </summary>
        public IDictionary UpstreamDepth => UpstreamDepthField.GetValues();

        ///<summary>
        /// Gets the values of Length.
        /// </summary>
        public IDictionary Length => LengthField.GetValues();

        ///<summary>
        /// Gets the values of NumberOfSteps.
        /// </summary>
        public IDictionary NumberOfSteps => NumberOfStepsField.GetValues();

        ///<summary>
        /// Gets the values of ProfileDescription.
        /// </summary>
        public IDictionary ProfileDescription => ProfileDescriptionField.GetValues();

        ///<summary>
        /// Gets the values of ProfileHeadloss.
        /// </summary>
        public IDictionary ProfileHeadloss => ProfileHeadlossField.GetValues();

        ///<summary>
        /// Gets the values of AverageEndDepthOverRise.
        /// </summary>
        public IDictionary AverageEndDepthOverRise => AverageEndDepthOverRiseField.GetValues();

        ///<summary>
        /// Gets the values of NormalDepthOverRise.
        /// </summary>
        public IDictionary NormalDepthOverRise => NormalDepthOverRiseField.GetValues();

        ///<summary>
        /// Gets the values of DownstreamVelocity.
        /// </summary>
        public IDictionary DownstreamVelocity => DownstreamVelocityField.GetValues();

        ///<summary>
        /// Gets the values of UpstreamVelocity.
        /// </summary>
        public IDictionary UpstreamVelocity => UpstreamVelocityField.GetValues();

        ///<summary>
        /// Gets the values of SelectedGVFBackwater.
        /// </summary>
        public IDictionary SelectedGVFBackwater => SelectedGVFBackwaterField.GetValues();

        ///<summary>
        /// Gets the values of SelectedGVFMethod.
        /// </summary>
        public IDictionary SelectedGVFMethod => SelectedGVFMethodField.GetValues();

        ///<summary>
        /// Gets the values of NormalDepthConjugate.
        /// </summary>
        public IDictionary NormalDepthConjugate => NormalDepthConjugateField.GetValues();
    }

}
