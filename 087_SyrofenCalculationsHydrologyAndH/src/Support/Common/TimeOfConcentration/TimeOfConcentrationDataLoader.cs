/*
 * Reads time-of-concentration inputs row by row from a collection field list and turns each row
 * into a configured Tc method object inside a Tc collection. LoadTimeOfConcentration fetches every
 * field once through the overridable GetTcFields, then switches on each row's method type. For
 * each row it asks the collection to add a method of that type and passes the new object to a
 * protected helper that copies the row's values onto it. Every row shares the same field objects,
 * so cases that need other units switch a field's working unit, read, and switch it again. Bransby
 * rows also pull the catchment area through GetCatchmentArea.
 */
#region
using System.Linq;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;
using Syrofen.Calculations.HydrologyAndHydraulics.Library;
#endregion

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common.TimeOfConcentration
{
    /// <summary>
    /// DomainDataSet and EngineInput come from SupportDataLoaderBase; Bransby rows use them to find
    /// the active hydrologic alternative and the catchment area.
    /// </summary>
    public class TimeOfConcentrationDataLoader : SupportDataLoaderBase
    {
        #region Constructor
        public TimeOfConcentrationDataLoader(IDomainDataSet domainDataSet, INumericalEngineInput engineInput)
            :base(domainDataSet, engineInput)
        {
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Does nothing when the collection or the field list is null, and adds nothing when the
        /// list is empty. id is the element whose catchment area Bransby rows look up.
        /// rainfallCurve reaches only Hec22Sheet and Kinematic rows and may be null.
        /// </summary>
        public void LoadTimeOfConcentration(ITimeOfConcentrationCollection tcCollection, int id, ICollectionFieldListManager cflm, IIntensityRainfallCurve rainfallCurve)
        {
            if (tcCollection == null)
            {
                return;
            }

            if (cflm == null)
            {
                return;
            }
            
            // Fields are looked up only when there is at least one row, so an empty list never
            // touches the field names.
            if (cflm.Count > 0)
            {
                IUnitizedField hydraulicLengthField;
                IUnitizedField slopeField;
                IUnitizedField manningsNField;
                IUnitizedField userDefinedTcField;
                IUnitizedField hydraulicRadiusField;
                IUnitizedField overlandQLengthField;
                IUnitizedField rationalMethodCField;
                IUnitizedField tcMultiplier;
                IUnitizedField velocityField;
                IUnitizedField scsCNField;
                IUnitizedField precipField;
                IField isPavedField;
                IUnitizedField flowAreaField;
                IUnitizedField wettedPerimeterField;
                IUnitizedField channelFactorField;
                IUnitizedField imperviousField;
                IEnumeratedField tcMethodField;
                IUnitizedField hortonsRoughnessField;
                IUnitizedField additionalTimeField;
                IUnitizedField interceptCoeffField;
                IField flowTypeField;
                IUnitizedField kCoeffField;

                // Each out field is resolved once and reused for every row. Hydraulic length,
                // slope and user-defined Tc come back in feet, ft/ft and hours. Some shallow-flow
                // and orange-book fields are null, depending on the method enumeration.
                GetTcFields(cflm, out hydraulicLengthField, out slopeField, out manningsNField, out userDefinedTcField, 
                    out hydraulicRadiusField, out overlandQLengthField, out rationalMethodCField, out tcMultiplier,
                    out velocityField, out scsCNField, out precipField, out isPavedField, out flowAreaField, out wettedPerimeterField, 
                    out channelFactorField, out imperviousField, out tcMethodField, out hortonsRoughnessField, out additionalTimeField, 
                    out interceptCoeffField, out flowTypeField, out kCoeffField);

                // Read once before the loop; only the Bransby case uses it, to choose the
                // hydrologic alternative that holds the catchment area.
                int hydrologicAlternativeID = EngineInput.GetActiveAlternativeID("Hydrologic");

                for (int i = 0; i < cflm.Count; i++)
                {
                    // The raw value of the enumerated field is cast straight to TcMethodTypeEnum,
                    // so the field's member values must match the enum's.
                    TcMethodTypeEnum tcMethodType = (TcMethodTypeEnum)tcMethodField.GetValue(i);

                    switch (tcMethodType)
                    {
                        // A global-method row adds nothing to the collection, and neither does any
                        // type without a case below.
                        case TcMethodTypeEnum.GlobalTcMethod:
                            break;
                        case TcMethodTypeEnum.Carter:
                            // Every case follows one pattern. AddTcMethod creates and stores a
                            // method of the row's type, the as cast narrows it to that method's
                            // interface, and the helper assigns the row's values.
                            Carter(tcCollection.AddTcMethod(TcMethodTypeEnum.Carter) as ICarterTcMethod, hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                            break;
                        case TcMethodTypeEnum.Eagleson:
                            Eagleson(tcCollection.AddTcMethod(TcMethodTypeEnum.Eagleson) as IEaglesonTcMethod, hydraulicLengthField.GetDoubleValue(i),
                                manningsNField.GetDoubleValue(i), hydraulicRadiusField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                            break;
                        case TcMethodTypeEnum.EspeyWinslow:
                            EspeyWinslow(tcCollection.AddTcMethod(TcMethodTypeEnum.EspeyWinslow) as IEspeyWinslowTcMethod, channelFactorField.GetDoubleValue(i),
                                hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), imperviousField.GetDoubleValue(i));
                            break;
                        case TcMethodTypeEnum.FAA:
                            // Slope is read in ft/ft and multiplied by 100 for FAA and HEC-22
                            // shallow flow, so 0.02 ft/ft is passed as 2, a percentage. FAA takes
                            // its length from the overland flow length field instead of the
                            // hydraulic length.
                            FAA(tcCollection.AddTcMethod(TcMethodTypeEnum.FAA) as IFAATcMethod, rationalMethodCField.GetDoubleValue(i),
                                overlandQLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i) * 100);
                            break;
                        case TcMethodTypeEnum.Hec22ShallowConc:
                            Hec22Conc(tcCollection.AddTcMethod(TcMethodTypeEnum.Hec22ShallowConc) as IHec22ShallowConcTcMethod, interceptCoeffField.GetDoubleValue(i),
                                hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i) * 100);
                            break;
                        case TcMethodTypeEnum.Hec22Sheet:
                             // The rainfall curve is passed through as given; Hec22Sheet converts
                             // an Arbitrary-type curve itself.
                             Hec22Sheet(tcCollection.AddTcMethod(TcMethodTypeEnum.Hec22Sheet) as IHec22SheetTcMethod, manningsNField.GetDoubleValue(i),
                                hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), rainfallCurve);
                             break;
                        case TcMethodTypeEnum.TR55ChannelFlow:
                             // TR55ChannelFlow and TR55Channel rows call the same helper with the
                             // same inputs; only the method type added to the collection differs.
                             TR55ChannelFlow(tcCollection.AddTcMethod(TcMethodTypeEnum.TR55ChannelFlow) as ITR55ChannelFlowTcMethod, hydraulicLengthField.GetDoubleValue(i),
                                flowAreaField.GetDoubleValue(i), wettedPerimeterField.GetDoubleValue(i), slopeField.GetDoubleValue(i), manningsNField.GetDoubleValue(i));

                            break;
                        case TcMethodTypeEnum.KerbyHathaway:
                            KerbyHathaway(tcCollection.AddTcMethod(TcMethodTypeEnum.KerbyHathaway) as IKerbyHathawayTcMethod, hydraulicLengthField.GetDoubleValue(i),
                                manningsNField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                            break;
                        case TcMethodTypeEnum.KirpichPA:
                            // KirpichPA and KirpichTN rows read identical inputs; only the method
                            // type added tells the two variants apart.
                            KirpichPA(tcCollection.AddTcMethod(TcMethodTypeEnum.KirpichPA) as IKirpichTcMethod, hydraulicLengthField.GetDoubleValue(i),
                                slopeField.GetDoubleValue(i), tcMultiplier.GetDoubleValue(i));
                            break;
                        case TcMethodTypeEnum.KirpichTN:
                            KirpichTN(tcCollection.AddTcMethod(TcMethodTypeEnum.KirpichTN) as IKirpichTcMethod, hydraulicLengthField.GetDoubleValue(i),
                                slopeField.GetDoubleValue(i), tcMultiplier.GetDoubleValue(i));
                            break;
                        case TcMethodTypeEnum.LengthVelocity:
                            LengthVelocity(tcCollection.AddTcMethod(TcMethodTypeEnum.LengthVelocity) as ILengthAndVelocityTcMethod, hydraulicLengthField.GetDoubleValue(i),
                                velocityField.GetDoubleValue(i));
                            break;
                        case TcMethodTypeEnum.SCSLag:
                            SCSLag(tcCollection.AddTcMethod(TcMethodTypeEnum.SCSLag) as ISCSLagTcMethod, hydraulicLengthField.GetDoubleValue(i),
                                scsCNField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                            break;
                        case TcMethodTypeEnum.TR55Channel:
                            TR55ChannelFlow(tcCollection.AddTcMethod(TcMethodTypeEnum.TR55Channel) as ITR55ChannelFlowTcMethod, hydraulicLengthField.GetDoubleValue(i),
                                flowAreaField.GetDoubleValue(i), wettedPerimeterField.GetDoubleValue(i), slopeField.GetDoubleValue(i), manningsNField.GetDoubleValue(i));
                            break;
                        case TcMethodTypeEnum.TR55ShallowConc:
                            bool isPaved = false; //set default for nulls 
                            ShallowConcFlowType flowType = ShallowConcFlowType.NotSet;
                            double kCoeff = 0;

                            // Which shallow-flow input exists depends on the enumeration detected
                            // in GetTcFields. Blue-book lists provide only the paved flag: a paved
                            // row becomes ShallowPaved, an unpaved row stays NotSet, and K stays
                            // 0. Orange-book lists provide flow type and K coefficient while
                            // isPaved stays false. With neither field, every default above is
                            // kept.
                            if (isPavedField != null)
                            {
                                isPaved = (bool)isPavedField.GetValue(i);
                                if (isPaved)
                                {
                                    flowType = ShallowConcFlowType.ShallowPaved;
                                }
                            }
                            else if (flowTypeField != null)
                            {
                                // The stored value is cast directly to ShallowConcFlowType, and K
                                // is read only here, so kCoeffField is needed whenever
                                // flowTypeField exists.
                                flowType = (ShallowConcFlowType)flowTypeField.GetValue(i);
                                kCoeff = kCoeffField.GetDoubleValue(i);
                            }
                            
                            TR55ShallowConcentrated(tcCollection.AddTcMethod(TcMethodTypeEnum.TR55ShallowConc) as ITR55ShallowConcTcMethod, hydraulicLengthField.GetDoubleValue(i),
                                slopeField.GetDoubleValue(i), isPaved, flowType, kCoeff);
                            break;
                        case TcMethodTypeEnum.TR55SheetFlow:
                            // The helper takes Manning's n, length, two-year 24-hour precipitation
                            // and slope, in that order.
                            TR55SheetFlow(tcCollection.AddTcMethod(TcMethodTypeEnum.TR55SheetFlow) as ITR55SheetFlowTcMethod, manningsNField.GetDoubleValue(i),
                                hydraulicLengthField.GetDoubleValue(i), precipField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                            break;
                        case TcMethodTypeEnum.UserDefined:
                            // The user-defined Tc is read in hours, the working unit set in
                            // GetTcFields.
                            UserDefined(tcCollection.AddTcMethod(TcMethodTypeEnum.UserDefined) as IUserDefinedTcMethod, userDefinedTcField.GetDoubleValue(i));
                            break;
                        case TcMethodTypeEnum.Wallingford:
                            // Wallingford reads length in meters and slope in m/m, so a stored
                            // 1000 ft length arrives as 304.8. Afterwards both fields are switched
                            // to their own storage units, which stay in effect for the rows read
                            // after this one.
                            hydraulicLengthField.WorkingUnitIndex = Unit.Meters.UnitIndex;
                            slopeField.WorkingUnitIndex = Unit.MeterPerMeter.UnitIndex;
                            
                            WallingfordTc(tcCollection.AddTcMethod(TcMethodTypeEnum.Wallingford) as IWallingfordTcMethod, hydraulicLengthField.GetDoubleValue(i),
                                slopeField.GetDoubleValue(i));
                            
                            hydraulicLengthField.WorkingUnitIndex = hydraulicLengthField.StorageUnitIndex;
                            slopeField.WorkingUnitIndex = slopeField.StorageUnitIndex;  
                            break;
                        case TcMethodTypeEnum.Friends:
                            // Friends reads overland length in meters. The finally block sets the
                            // field to feet even if reading or adding throws, so later rows that
                            // read this field, such as FAA rows, see feet.
                            overlandQLengthField.WorkingUnitIndex = Unit.Meters.UnitIndex;
                            
                            try
                            {
                                Friends(tcCollection.AddTcMethod(TcMethodTypeEnum.Friends) as IFriendsTcMethod, overlandQLengthField.GetDoubleValue(i),
                                    slopeField.GetDoubleValue(i), hortonsRoughnessField.GetDoubleValue(i));
                            }
                            finally
                            {
                                overlandQLengthField.WorkingUnitIndex = Unit.Feet.UnitIndex;
                            }

                            break;
                        case TcMethodTypeEnum.Kinematic:
                            try
                            {
                                double additionalTime = 0;
                                // additionalTimeField is null unless GetTcFields supplies one, and
                                // in that case the additional time stays 0.
                                if (additionalTimeField != null)
                                {
                                    additionalTime = additionalTimeField.GetDoubleValue(i);
                                }
                                // The switch to meters sits inside the try, so the finally block
                                // returns the field to feet whether or not the call below throws.
                                overlandQLengthField.WorkingUnitIndex = Unit.Meters.UnitIndex;
                                Kinematic(tcCollection.AddTcMethod(TcMethodTypeEnum.Kinematic) as IKinematicTcMethod, overlandQLengthField.GetDoubleValue(i),
                                    slopeField.GetDoubleValue(i), manningsNField.GetDoubleValue(i), rainfallCurve, additionalTime);
                            }
                            finally
                            {
                                overlandQLengthField.WorkingUnitIndex = Unit.Feet.UnitIndex;
                            }
                            break;
                        case TcMethodTypeEnum.Bransby:
                            try
                            {
                                // Bransby takes length in kilometers and area in hectares. The
                                // area for element id comes back in acres and is converted, so 10
                                // acres becomes about 4.05 hectares.
                                hydraulicLengthField.WorkingUnitIndex = Unit.Kilometers.UnitIndex;
                                double areaInAcres = GetCatchmentArea(DomainDataSet, hydrologicAlternativeID, id);
                                double areaInHectares = Unit.Hectares.ConvertFrom(areaInAcres, Unit.Acres);
                                Bransby(tcCollection.AddTcMethod(TcMethodTypeEnum.Bransby) as IBransbyWilliamsTcMethod, hydraulicLengthField.GetDoubleValue(i),
                                    slopeField.GetDoubleValue(i), areaInHectares);
                            }
                            finally
                            {
                                // Hydraulic length goes back to feet, the unit GetTcFields set, so
                                // the rows that follow read feet again.
                                hydraulicLengthField.WorkingUnitIndex = Unit.Feet.UnitIndex;
                            }
                            
                            break;
                    }
                }
            }
        }
        #endregion
        
        #region Protected methods
        /// <summary>
        /// This function is protected to provide a means of overriding 
        /// </summary>
        protected virtual void GetTcFields(ICollectionFieldListManager cflm, out IUnitizedField hydraulicLengthField, out IUnitizedField slopeField, out IUnitizedField manningsNField, out IUnitizedField userDefinedTcField,
            out IUnitizedField hydraulicRadiusField, out IUnitizedField overlandQLengthField, out IUnitizedField rationalMethodCField, out IUnitizedField tcMultiplier,
            out IUnitizedField velocityField, out IUnitizedField scsCNField, out IUnitizedField precipField, out IField isPavedField, out IUnitizedField flowAreaField, out IUnitizedField wettedPerimeterField,
            out IUnitizedField channelFactorField, out IUnitizedField imperviousField, out IEnumeratedField tcMethodField, out IUnitizedField hortonsRoughnessField, out IUnitizedField additionalTimeField,
            out IUnitizedField interceptCoeffField, out IField flowTypeField, out IUnitizedField kCoeffField)
        {
            // Field names are fixed here; an override can map the same outputs to other fields.
            // Only hydraulic length, slope and user-defined Tc get a working unit in this method.
            // The rest keep the unit they already carry.
            hydraulicLengthField = cflm.Field("TcMethodType_HydraulicLength") as IUnitizedField;
            hydraulicLengthField.WorkingUnitIndex = Unit.Feet.UnitIndex;

            slopeField = cflm.Field("TcMethodType_Slope") as IUnitizedField;
            slopeField.WorkingUnitIndex = Unit.FootPerFoot.UnitIndex;

            manningsNField = cflm.Field("TcMethodType_ManningsN") as IUnitizedField;

            userDefinedTcField = cflm.Field("UserDefinedTcType_TcValue") as IUnitizedField;
            userDefinedTcField.WorkingUnitIndex = Unit.Hours.UnitIndex;

            hydraulicRadiusField = cflm.Field("TcMethodType_HydraulicRadius") as IUnitizedField;
            overlandQLengthField = cflm.Field("FaaType_OverlandQLength") as IUnitizedField;
            rationalMethodCField = cflm.Field("FaaType_RationalMethodC") as IUnitizedField;
            tcMultiplier = cflm.Field("TcMethodType_TcMultiplier") as IUnitizedField;

            velocityField = cflm.Field("LengthAndVelocityType_Velocity") as IUnitizedField;
            scsCNField = cflm.Field("ScsLagType_ScsCN") as IUnitizedField;
            precipField = cflm.Field("Tr55SheetFlowType_TwoYearTwentyFourHourPrecip") as IUnitizedField;
            flowAreaField = cflm.Field("TcMethodType_FlowArea") as IUnitizedField;
            wettedPerimeterField = cflm.Field("TcMethodType_WettedPerimeter") as IUnitizedField;
            channelFactorField = cflm.Field("EspeyWinslowType_ChannelFactor") as IUnitizedField;
            imperviousField = cflm.Field("EspeyWinslowType_PercentImpervious") as IUnitizedField;
            // The three shallow-flow fields start null and only one group is filled below, which
            // is why the TR55 shallow case tests them for null before reading.
            isPavedField = null;
            flowTypeField = null;
            kCoeffField = null;
            tcMethodField = cflm.Field("TcMethodType") as IEnumeratedField;

            // The list counts as orange book when any member's value is greater than
            // TR55Channel's, and as blue book otherwise. A list whose largest value is TR55Channel
            // itself is therefore blue book.
            IEnumeratedMember[] members = tcMethodField.GetEnumeratedMembers();
            bool isOrangeBook = false;
            foreach (IEnumeratedMember enumMember in members)
            {
                if (enumMember.EnumerationValue > (int)TcMethodTypeEnum.TR55Channel)
                {
                    isOrangeBook = true;
                    break;
                }
            }

            // This method never assigns additionalTimeField a field, so Kinematic rows get an
            // additional time of 0 unless an override supplies one. In blue-book lists the
            // roughness and intercept fields also stay null.
            hortonsRoughnessField = null;
            additionalTimeField = null;
            interceptCoeffField = null;
            if (isOrangeBook)//orange book fields
            {
                // Orange-book lists supply Friends roughness, HEC-22 intercept, shallow flow type
                // and K coefficient; blue-book lists supply only the paved flag.
                hortonsRoughnessField = cflm.Field("FriendsType_HortonsRoughness") as IUnitizedField;
                interceptCoeffField = cflm.Field("Hec22ShallowConcType_InterceptCoefficient") as IUnitizedField;
                flowTypeField = cflm.Field("ShallowConcFlowType");
                kCoeffField = cflm.Field("OtherType_KCoefficient") as IUnitizedField;
            }
            else//blue book fields
            {
                isPavedField = cflm.Field("Tr55ShallowConcentratedFlowType_isPaved");
            }
        }

        
        #region Tc algorithms
        /// <summary>
        /// None of the helpers below computes a Tc; each only assigns its arguments to the
        /// properties of the method object it is given.
        /// </summary>
        protected void Carter(ICarterTcMethod carter, double hydraulicLength, double slope)
        {
            carter.HydraulicLength = hydraulicLength;
            carter.Slope = slope;
        }

        protected void Eagleson(IEaglesonTcMethod eagleson, double hydraulicLength, double manningsN, double hydraulicRadius, double slope)
        {
            eagleson.HydraulicLength = hydraulicLength;
            eagleson.ManningsN = manningsN;
            eagleson.HydraulicRadius = hydraulicRadius;
            eagleson.Slope = slope;
        }

        protected void EspeyWinslow(IEspeyWinslowTcMethod espey, double channelFactor, double hydraulicLength, double slope, double impervious)
        {
            espey.ChannelFactor = channelFactor;
            espey.HydraulicLength = hydraulicLength;
            espey.Slope = slope;
            espey.Impervious = impervious;
        }

        /// <summary>
        /// hydraulicLength here carries the overland flow length, and slope arrives already scaled
        /// to a percentage by the caller.
        /// </summary>
        protected void FAA(IFAATcMethod faa, double rationalC, double hydraulicLength, double slope)
        {
            faa.RationalC = rationalC;
            faa.OverlandQLength = hydraulicLength;
            faa.Slope = slope;
        }

        /// <summary>
        /// Slope arrives as a percentage, because the caller multiplied the ft/ft value by 100.
        /// </summary>
        protected void Hec22Conc(IHec22ShallowConcTcMethod hec22Conc, double interceptCoeff, double hydraulicLength, double slope)
        {
            hec22Conc.InterceptCoeff = interceptCoeff;
            hec22Conc.HydraulicLength = hydraulicLength;
            hec22Conc.Slope = slope;
        }

        /// <summary>
        /// A curve of the Arbitrary storm event type is first translated into an intensity curve by
        /// RainfallCurveLibrary; the as cast gives null if that curve is not an
        /// IFixedStepRainfallCurve. A null curve or a curve of any other type is stored unchanged.
        /// </summary>
        protected void Hec22Sheet(IHec22SheetTcMethod hec22Sheet, double manningsN, double hydraulicLength, double slope, IIntensityRainfallCurve rainfallCurve)
        {
            if (rainfallCurve != null && rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Arbitrary)
            {
                rainfallCurve = RainfallCurveLibrary.TranslateCurveToIntensity(rainfallCurve as IFixedStepRainfallCurve);
            }
            hec22Sheet.ManningsN = manningsN;
            hec22Sheet.HydraulicLength = hydraulicLength;
            hec22Sheet.Slope = slope;
            hec22Sheet.Rainfall = rainfallCurve;
        }
        
        protected void KerbyHathaway(IKerbyHathawayTcMethod kerby, double hydraulicLength, double manningsN, double slope)
        {
            kerby.HydraulicLength = hydraulicLength;
            kerby.ManningsN = manningsN;
            kerby.Slope = slope;
        }

        protected void KirpichPA(IKirpichTcMethod kirpich, double hydraulicLength, double slope, double tcMultiplier)
        {
            kirpich.HydraulicLength = hydraulicLength;
            kirpich.Slope = slope;
            kirpich.TcMultiplier = tcMultiplier;
        }

        /// <summary>
        /// Same body as KirpichPA; the two differ only in the method type the caller adds.
        /// </summary>
        protected void KirpichTN(IKirpichTcMethod kirpich, double hydraulicLength, double slope, double tcMultiplier)
        {
            kirpich.HydraulicLength = hydraulicLength;
            kirpich.Slope = slope;
            kirpich.TcMultiplier = tcMultiplier;
        }

        protected void LengthVelocity(ILengthAndVelocityTcMethod lv, double hydraulicLength, double velocity)
        {
            lv.HydraulicLength = hydraulicLength;
            lv.Velocity = velocity;
        }

        protected void SCSLag(ISCSLagTcMethod scs, double hydraulicLength, double CN, double slope)
        {
            scs.HydraulicLength = hydraulicLength;
            scs.CN = CN;
            scs.Slope = slope;
        }

        protected void TR55ChannelFlow(ITR55ChannelFlowTcMethod channel, double hydraulicLength, double flowArea, double wettedPerimeter,
            double slope, double manningsN)
        {
            channel.HydraulicLength = hydraulicLength;
            channel.FlowArea = flowArea;
            channel.WettedPerimeter = wettedPerimeter;
            channel.Slope = slope;
            channel.ManningsN = manningsN;
        }

        /// <summary>
        /// Stores both the paved flag and the flow type with its K coefficient. The caller decides
        /// which of them carry row data and fills the rest with defaults.
        /// </summary>
        protected void TR55ShallowConcentrated(ITR55ShallowConcTcMethod shallow, double hydraulicLength, double slope, bool paved, ShallowConcFlowType flowType, double kCoeff)
        {
            shallow.HydraulicLength = hydraulicLength;
            shallow.Slope = slope;
            shallow.Paved = paved;
            shallow.FlowType = flowType;
            shallow.KCoeff = kCoeff;
        }

        /// <summary>
        /// P is stored as RainfallDepth and comes from the two-year 24-hour precipitation field.
        /// </summary>
        protected void TR55SheetFlow(ITR55SheetFlowTcMethod sheet, double manningsN, double hydraulicLength, double P, double slope)
        {
            sheet.ManningsN = manningsN;
            sheet.HydraulicLength = hydraulicLength;
            sheet.RainfallDepth = P;
            sheet.Slope = slope;
        }

        protected void UserDefined(IUserDefinedTcMethod ud, double tc)
        {
            ud.Tc = tc;
        }

        /// <summary>
        /// Length and slope arrive in meters and m/m, the units the caller switched to.
        /// </summary>
        protected void WallingfordTc(IWallingfordTcMethod wallingford, double hydraulicLength, double slope)
        {
            wallingford.HydraulicLength = hydraulicLength;
            wallingford.Slope = slope;
        }

        /// <summary>
        /// horton comes from the Horton's roughness field and is stored as
        /// HortonFrictionCoefficient; length is in meters.
        /// </summary>
        protected void Friends(IFriendsTcMethod friends, double hydraulicLength, double slope, double horton)
        {
            friends.HydraulicLength = hydraulicLength;
            friends.Slope = slope;
            friends.HortonFrictionCoefficient = horton;
        }

        /// <summary>
        /// Applies the same Arbitrary-curve translation as Hec22Sheet. friction is stored as
        /// ManningsN, and length arrives in meters.
        /// </summary>
        protected void Kinematic(IKinematicTcMethod kinematic, double hydraulicLength, double slope, double friction, IIntensityRainfallCurve rainfallCurve, double additionalTime)
        {
            if (rainfallCurve != null && rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Arbitrary)
            {
                rainfallCurve = RainfallCurveLibrary.TranslateCurveToIntensity(rainfallCurve as IFixedStepRainfallCurve);
            }
            kinematic.HydraulicLength = hydraulicLength;
            kinematic.Slope = slope;
            kinematic.ManningsN = friction;
            kinematic.Rainfall = rainfallCurve;
            kinematic.AdditionalTime = additionalTime;
        }

        /// <summary>
        /// Length arrives in kilometers and area in hectares, as converted by the caller.
        /// </summary>
        protected void Bransby(IBransbyWilliamsTcMethod bransby, double hydraulicLength, double slope, double area)
        {
            bransby.HydraulicLength = hydraulicLength;
            bransby.Slope = slope;
            bransby.Area = area;
        }

        #endregion //Tc algorithms
        #endregion //Protected methods

        #region Helpers
        /// <summary>
        /// Returns elementID's catchment area in acres. The hydrologic alternative's UseScaledArea
        /// flag chooses the source. When the flag is true, the source is the HMI scaled area under
        /// the first System alternative; otherwise it is the raw area under the given hydrologic
        /// alternative.
        /// </summary>
        protected double GetCatchmentArea(IDomainDataSet domainDataSet, int hydrologicAlternativeID, int elementID)
        {
            domainDataSet.DomainElementManager(ElementType.Catchment);
            IUnitizedField areaField = null;

            // find whether UseScaledArea is true/false
            if ((bool)domainDataSet.FieldManager.AlternativeField("Hydrologic_UseScaledArea", ElementType.HydrologicAlternative, ElementType.Catchment, hydrologicAlternativeID).GetValue(elementID))
            {
                //if using scaled area in HMI geometry
                int hmiGeometryAlternativeID = domainDataSet.AlternativeManager(ElementType.System).ElementIDs()[0];
                // The alternative ID is the first one from the System alternative manager, so at
                // least one must exist; the value is still read for elementID.
                areaField = domainDataSet.FieldManager.AlternativeField("HMIGeometryScaledArea", ElementType.System, ElementType.GeometryAlternative, hmiGeometryAlternativeID) as IUnitizedField;
            }
            else
            {
                //if using raw area area from hydrologic alternative
                areaField = domainDataSet.FieldManager.AlternativeField("Hydrologic_Area", ElementType.HydrologicAlternative, ElementType.Catchment, hydrologicAlternativeID) as IUnitizedField;
            }

            // The working unit is set to acres whichever source was chosen, so the caller always
            // gets acres before it converts to hectares.
            areaField.WorkingUnitIndex = Unit.Acres.UnitIndex;

            return areaField.GetDoubleValue(elementID);
        }

        #endregion //Helpers
    }
}
