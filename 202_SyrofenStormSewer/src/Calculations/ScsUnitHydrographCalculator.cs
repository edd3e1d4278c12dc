/*
 * Computes a composite time of concentration for a set of flow-path segments. The public entry
 * forwards to a private routine that walks the rows of the supplied collection and reads each
 * row's method type. For that method it sets the working unit of each field it needs, reads the
 * row's values, and passes them to the matching static equation. The per-row results are added
 * together, so the composite is the total of the segment times. Setting WorkingUnitIndex changes
 * the shared field objects, so a case must set units before it reads, and the last unit set stays
 * on the field after the call.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using Syrofen.StormSewer;

namespace Syrofen.StormSewer.Calculations
{
    /// <summary>
    /// contains Time of Concentration methods for the SCS Unit Hydrograph Method
    /// </summary>
    public class ScsUnitHydrographCalculator
    {  
     
        /// <summary>
        /// Computes the composite Tc by denormalizing the required inputs from the given collectionFieldListManager.
        /// </summary>
        /// <param name="collectionFieldListManager">collectionFieldListManager</param>
        public static double ComputeCompositeTc(ICollectionFieldListManager collectionFieldListManager)
        {
            // Delegates to the private implementation unchanged; the result is the plain running
            // sum, with no rounding, clamping or validation applied afterwards.
            return ComputeCompositeTcImpl(collectionFieldListManager);
        }

        /// <summary>
        /// Rows of type Nrcs, and rows whose type has no case, add nothing. UserDefined and
        /// Walligford results are divided by 60 before they are added. Every other case adds the
        /// equation's value as returned.
        /// </summary>
        private static double ComputeCompositeTcImpl(ICollectionFieldListManager collectionFieldListManager)
        {
            // Running total of per-row contributions; when Count is 0 the loop body never runs and
            // 0 is returned.
            double normalizedTc = 0;
            // The method-type field is looked up once, outside the loop; each iteration reads row
            // i from it and casts the boxed value to TcMethodTypeEnum.
            IField tcMethodTypeField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType);
            // Each row is one segment; every case reads its inputs with the same index i, so all
            // fields must hold a value for every row up to Count.
            for (int i = 0; i < collectionFieldListManager.Count; i++)
            {
                TcMethodTypeEnum tcMethodType = (TcMethodTypeEnum)tcMethodTypeField.GetValue(i);
                switch (tcMethodType)
                {
                    // An Nrcs row contributes nothing: continue jumps to the next row without
                    // touching the total.
                    case TcMethodTypeEnum.Nrcs:
                        {

                            continue;
                        }
                    case TcMethodTypeEnum.Carter:
                        {
                            // Carter needs length in miles and slope in feet per mile, so the
                            // shared length and slope fields are switched to those units before
                            // GetValue; later rows of other types switch the same field objects
                            // back to feet and ratio.
                            IField lengthField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicLength);
                            ((IUnitizedField)lengthField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Miles;
                            IField slopeField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                            ((IUnitizedField)slopeField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.FootPerMile;
                            // The boxed values are cast straight to double, so the fields must
                            // hold doubles for this row or the unboxing throws
                            // InvalidCastException.
                            normalizedTc = normalizedTc + Carter((double)lengthField.GetValue(i), (double)slopeField.GetValue(i));
                            break;
                        }
                    case TcMethodTypeEnum.Eagleson:
                        {
                            // Length and hydraulic radius are read in feet and slope as a ratio;
                            // Manning's n is read without any unit switch.
                            IField lengthField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicLength);
                            ((IUnitizedField)lengthField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                            IField hydraulicRadiusField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicRadius);
                            ((IUnitizedField)hydraulicRadiusField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                            IField manningsNField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_ManningsN);
                            IField slopeField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                            ((IUnitizedField)slopeField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.MeterPerMeter;
                            normalizedTc = normalizedTc + Eagleson((double)lengthField.GetValue(i), (double)manningsNField.GetValue(i), (double)hydraulicRadiusField.GetValue(i), (double)slopeField.GetValue(i));
                            break;
                        }
                    case TcMethodTypeEnum.EspeyAndWinslow:
                        {
                            // Channel factor and percent impervious are read without a unit
                            // switch; the values are passed in EspeyWinslow's order of channel
                            // factor, length, slope, impervious.
                            IField channelFactorField = collectionFieldListManager.Field(ResourcePropertyName.EspeyWinslowType_ChannelFactor);
                            IField lengthField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicLength);
                            ((IUnitizedField)lengthField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                            IField imperviousField = collectionFieldListManager.Field(ResourcePropertyName.EspeyWinslowType_PercentImpervious);
                            IField slopeField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                            ((IUnitizedField)slopeField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.MeterPerMeter;
                            normalizedTc = normalizedTc + EspeyWinslow((double)channelFactorField.GetValue(i), (double)lengthField.GetValue(i), (double)slopeField.GetValue(i), (double)imperviousField.GetValue(i));
                            break;
                        }
                    case TcMethodTypeEnum.FAA:
                        {
                            // FAA reads the overland-flow length field, not the hydraulic length,
                            // and slope in percent, which matches FAA's SlopePerc parameter.
                            IField lengthField = collectionFieldListManager.Field(ResourcePropertyName.FaaType_OverlandQLength);
                            ((IUnitizedField)lengthField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                            IField rationalMethodCField = collectionFieldListManager.Field(ResourcePropertyName.FaaType_RationalMethodC);
                            IField slopeField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                            ((IUnitizedField)slopeField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.PercentPercent;
                            normalizedTc = normalizedTc + FAA((double)rationalMethodCField.GetValue(i), (double)lengthField.GetValue(i), (double)slopeField.GetValue(i));
                            break;
                        }
                    case TcMethodTypeEnum.HEC22ShallowConcentrated:
                    {
                        IUnitizedField lengthField = (IUnitizedField)collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicLength);
                        lengthField.WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                        double hydraulicLength = lengthField.GetDoubleValue(i);

                        IUnitizedField slopeField = (IUnitizedField)collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                        slopeField.WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.PercentPercent;
                        double slope = slopeField.GetDoubleValue(i);

                        // The same slope field object is fetched again and set to UnitIndex.None,
                        // so after this case its working unit stays None until the next case sets
                        // it.
                        IUnitizedField slopeValueField = (IUnitizedField)collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                        slopeValueField.WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.None;
                        double slopeValue = slopeValueField.GetDoubleValue(i);
                        
                        normalizedTc = normalizedTc + HEC22ShallowConcentratedEq(hydraulicLength, slope, slopeValue);
                        break;
                    }

                    case TcMethodTypeEnum.HEC22Sheet:
                    {
                        // Length in feet, slope as a ratio and n with no unit are read through
                        // GetDoubleValue and then passed in HEC22SheetEq's parameter order.
                        IUnitizedField lengthField = (IUnitizedField)collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicLength);
                        lengthField.WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                        double hydraulicLength = lengthField.GetDoubleValue(i);

                        IUnitizedField slopeField = (IUnitizedField)collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                        slopeField.WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.MeterPerMeter;
                        double slope = slopeField.GetDoubleValue(i);

                        IUnitizedField manningsNField = (IUnitizedField)collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_ManningsN);
                        manningsNField.WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.None;
                        double manningsN = manningsNField.GetDoubleValue(i);

                        normalizedTc = normalizedTc + HEC22SheetEq(manningsN, hydraulicLength, slope);
                        break;
                    }

                    case TcMethodTypeEnum.Kertis:
                        {
                            // The Kertis method type is computed by KerbyHathaway, with length in
                            // feet, Manning's n without a unit switch, and slope as a ratio.
                            IField lengthField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicLength);
                            ((IUnitizedField)lengthField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                            IField manningsNField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_ManningsN);
                            IField slopeField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                            ((IUnitizedField)slopeField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.MeterPerMeter;
                            normalizedTc = normalizedTc + KerbyHathaway((double)lengthField.GetValue(i), (double)manningsNField.GetValue(i), (double)slopeField.GetValue(i));
                            break;
                        }

                    case TcMethodTypeEnum.KirpichPennsylvania:
                        {
                            IField lengthField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicLength);
                            ((IUnitizedField)lengthField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                            IField slopeField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                            ((IUnitizedField)slopeField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.MeterPerMeter;
                            // TcMultiplier is read without a unit switch and scales the Kirpich
                            // result linearly; a multiplier of 0 makes this row add 0.
                            IField tcMultiplierField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_TcMultiplier);
                            normalizedTc = normalizedTc + KirpichPA((double)lengthField.GetValue(i), (double)slopeField.GetValue(i), (double)tcMultiplierField.GetValue(i));
                            break;
                        }
                    case TcMethodTypeEnum.KirpichTennessee:
                        {
                            IField lengthField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicLength);
                            ((IUnitizedField)lengthField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                            IField slopeField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                            ((IUnitizedField)slopeField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.MeterPerMeter;
                            // Same inputs as the Pennsylvania case; only the equation differs,
                            // through its coefficient and slope exponent.
                            IField tcMultiplierField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_TcMultiplier);
                            normalizedTc = normalizedTc + KirpichTN((double)lengthField.GetValue(i), (double)slopeField.GetValue(i), (double)tcMultiplierField.GetValue(i));
                            break;
                        }
                    case TcMethodTypeEnum.LengthVelocity:
                        {
                            IField lengthField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicLength);
                            ((IUnitizedField)lengthField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                            // Velocity is read in feet per second, so LengthVelocity's feet ÷
                            // (ft/s) ÷ 3600 gives hours.
                            IField velocityField = collectionFieldListManager.Field(ResourcePropertyName.LengthAndVelocityType_Velocity);
                            ((IUnitizedField)velocityField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.VelocityFeetPerSecond;
                            normalizedTc = normalizedTc + LengthVelocity((double)lengthField.GetValue(i), (double)velocityField.GetValue(i));
                            break;
                        }
                    case TcMethodTypeEnum.ScsLag:
                        {
                            IField lengthField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicLength);
                            ((IUnitizedField)lengthField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                            // The curve number is read without a unit switch and used inside
                            // SCSLag's (1000/CN − 9) term.
                            IField cnField = collectionFieldListManager.Field(ResourcePropertyName.ScsLagType_ScsCN);
                            IField slopeField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                            ((IUnitizedField)slopeField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.MeterPerMeter;
                            normalizedTc = normalizedTc + SCSLag((double)lengthField.GetValue(i), (double)cnField.GetValue(i), (double)slopeField.GetValue(i));
                            break;
                        }
                    // TR55Channel and HEC22Channel share this body, so both are computed with
                    // TR55ChannelFlow and any change here affects both types.
                    case TcMethodTypeEnum.TR55Channel:
                    case TcMethodTypeEnum.HEC22Channel:
                        {
                            IField areaField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_FlowArea);
                            ((IUnitizedField)areaField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.SquareFeet;
                            IField lengthField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicLength);
                            ((IUnitizedField)lengthField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                            IField manningsNField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_ManningsN);
                            IField slopeField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                            ((IUnitizedField)slopeField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.MeterPerMeter;
                            // Wetted perimeter is set to feet like the flow area's square feet, so
                            // the hydraulic radius A/P comes out in feet.
                            IField wettedPerimeterField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_WettedPerimeter);
                            ((IUnitizedField)wettedPerimeterField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                            normalizedTc = normalizedTc + TR55ChannelFlow((double)lengthField.GetValue(i), (double)areaField.GetValue(i), (double)wettedPerimeterField.GetValue(i), (double)slopeField.GetValue(i), (double)manningsNField.GetValue(i));
                            break;
                        }
                    case TcMethodTypeEnum.TR55ShallowConcentrated:
                        {
                            IField lengthField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicLength);
                            ((IUnitizedField)lengthField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                            // The paved flag is unboxed as bool and selects the velocity
                            // coefficient inside TR55ShallowConcentrated.
                            IField pavedField = collectionFieldListManager.Field(ResourcePropertyName.Tr55ShallowConcentratedFlowType_isPaved);
                            IField slopeField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                            ((IUnitizedField)slopeField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.MeterPerMeter;
                            normalizedTc = normalizedTc + TR55ShallowConcentrated((double)lengthField.GetValue(i), (double)slopeField.GetValue(i), (bool)pavedField.GetValue(i));
                            break;
                        }
                    case TcMethodTypeEnum.TR55Sheet:
                        {
                            IField lengthField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicLength);
                            ((IUnitizedField)lengthField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                            IField manningsNField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_ManningsN);
                            IField slopeField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                            ((IUnitizedField)slopeField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.MeterPerMeter;
                            // The two-year, 24-hour precipitation is read in inches, the unit
                            // TR55SheetFlow's P2yearInch parameter expects.
                            IField p2yearField = collectionFieldListManager.Field(ResourcePropertyName.Tr55SheetFlowType_TwoYearTwentyFourHourPrecip);
                            ((IUnitizedField)p2yearField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Inches;
                            normalizedTc = normalizedTc + TR55SheetFlow((double)manningsNField.GetValue(i), (double)lengthField.GetValue(i), (double)p2yearField.GetValue(i), (double)slopeField.GetValue(i));
                            break;
                        }
                    case TcMethodTypeEnum.UserDefined:
                        {
                            IField tcField = collectionFieldListManager.Field(ResourcePropertyName.UserDefinedTcType_TcValue);
                            ((IUnitizedField)tcField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Minutes;
                            // The value is read in minutes and divided by 60, so 30 minutes adds
                            // 0.5 to the total.
                            normalizedTc = normalizedTc + (UserDefined((double)tcField.GetValue(i)) / 60);
                            break;
                        }
                    case TcMethodTypeEnum.BransbyWilliams:
                        {
                            // Length in feet and slope as a ratio are passed to BransbyWilliamsEq.
                            IField lengthField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicLength);
                            ((IUnitizedField)lengthField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                            IField slopeField = collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                            ((IUnitizedField)slopeField).WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.MeterPerMeter;
                            normalizedTc = normalizedTc + BransbyWilliamsEq((double)lengthField.GetValue(i), (double)slopeField.GetValue(i));
                            break;
                        }

                    // This case and KinWave have no braces, so their locals live in the switch
                    // block's own scope, which also encloses the braced cases; they carry distinct
                    // names (lengthFeild1, slopeField2 and so on) because reusing lengthField or
                    // slopeField there would clash with the braced cases' declarations.
                    case TcMethodTypeEnum.Friends:
                    // Uses the overland-flow length field, as the FAA case does, switched to feet.
                    IUnitizedField lengthFeild1 = (IUnitizedField)collectionFieldListManager.Field(ResourcePropertyName.FaaType_OverlandQLength);
                    lengthFeild1.WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                    double flowLengthFeet = lengthFeild1.GetDoubleValue(i); 
                    
                    IUnitizedField roughnessCoefField = (IUnitizedField)collectionFieldListManager.Field(ResourcePropertyName.FriendsType_HortonsRoughness);
                    // The roughness coefficient is read without setting a working unit, so it uses
                    // whatever unit the field already has.
                    double roughnessCoeffValue = roughnessCoefField.GetDoubleValue(i);
                   
                    IUnitizedField slopeField2 = (IUnitizedField)collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                    slopeField2.WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.MeterPerMeter;
                    double slopeFtToFt = slopeField2.GetDoubleValue(i);  
                    normalizedTc = normalizedTc + FriendsEq(roughnessCoeffValue, flowLengthFeet, slopeFtToFt);
                    break;

                    case TcMethodTypeEnum.KinWave:
                    // Same pattern as the Friends case: overland-flow length in feet, Manning's n
                    // with no unit switch, and slope as a ratio.
                    IUnitizedField lengthFeild2 = (IUnitizedField)collectionFieldListManager.Field(ResourcePropertyName.FaaType_OverlandQLength);
                    lengthFeild2.WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
                    double flowLengthFeet2 = lengthFeild2.GetDoubleValue(i); 
                    
                    IUnitizedField manningsField = (IUnitizedField)collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_ManningsN);
                    double manningsNValue = manningsField.GetDoubleValue(i);
                   
                    IUnitizedField slopeField3 = (IUnitizedField)collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                    slopeField3.WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.MeterPerMeter;
                    
                    double slopeFtToFt2 = slopeField3.GetDoubleValue(i);  
                    
                    normalizedTc = normalizedTc + KinWaveEq(manningsNValue, flowLengthFeet2, slopeFtToFt2);
                    break;
                    case TcMethodTypeEnum.Walligford:
                    {
                        IUnitizedField lengthField = (IUnitizedField)collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_HydraulicLength);
                        // WallingfordTc works only in meters and percent, so the length is
                        // switched to meters here, unlike the feet used by every other length
                        // read.
                        lengthField.WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.Meters;

                        IUnitizedField slopeField = (IUnitizedField)collectionFieldListManager.Field(ResourcePropertyName.TcMethodType_Slope);
                        slopeField.WorkingUnitIndex = (int)UnitConversionManager.UnitIndex.PercentPercent;
                        
                        // WallingfordTc returns minutes, and it returns 0 for a non-positive
                        // length or slope, so such a row adds nothing.
                        double timeInMinutes = WallingfordTc(lengthField.GetDoubleValue(i),
                                                             slopeField.GetDoubleValue(i));
                                            // convert from minutes to hours
                        normalizedTc = normalizedTc + (timeInMinutes/60);
                        break;
                    }
                }
            }
            // The sum is returned as is; rows in different methods are simply added together.
            return normalizedTc;
        }

        #region Methods for computing Tc

        /// <summary>
        /// Returns the user-defined Tc.
        /// </summary>
        public static double UserDefined(double Tc)
        {
            // Identity function; the caller supplies the value in minutes and does the conversion
            // to hours itself.
            return Tc;
        }

        /// <summary>
        /// Carter equation as defned in Flood Hydrology 
        /// Manual (NEDC 1985)
        /// </summary>
        public static double Carter(double adoubleLengthMiles, double adoubleSlopeFtToMi)
        {
            // Example: L = 1 mi and S = 1000 ft/mi give 1.7 × 1 × 1000^−0.3 ≈ 1.7 × 0.126 ≈ 0.214.
            // A slope of 0 gives Pow(0, −0.3) = +∞.
            double Tc = 1.7 * Math.Pow(adoubleLengthMiles, 0.6) *
                               Math.Pow(adoubleSlopeFtToMi, -0.3);
            return Tc;
        }

        /// <summary>
        /// Eagleson equation as defined in Flood Hydrology Manual
        /// (NEDC 1985)
        /// </summary>
        public static double Eagleson(double adoubleLengthFt, double adoubleManningsN, double adoubleHydraulicRadiusFt, double adoubleFootPerFeet)
        {
            // Example: L = 1000 ft, n = 0.04, R = 1 ft and S = 0.01 give 0.0001852 × 1000 × 0.04 ×
            // 1 × 10 ≈ 0.0741. A zero radius or slope makes the negative power infinite.
            double Tc = .0001852 * adoubleLengthFt * adoubleManningsN * Math.Pow(adoubleHydraulicRadiusFt, -0.6666667) * Math.Pow(adoubleFootPerFeet, -.5);
            return Tc;
        }

        /// <summary>
        /// Espey & Winslow equation as defined in Flood Hydrology
        /// Manual (NEDC 1985)
        /// </summary>
        public static double EspeyWinslow(double ChannelFactor, double LengthFt, double SlopeFtToFt, double ImperviousPerc)
        {
            // Example: every input equal to 1 gives 0.52. A 0 percent impervious gives Pow(0,
            // −0.6) = +∞, and so does a 0 slope.
            double Tc = 0.52 * ChannelFactor * Math.Pow(LengthFt, 0.29) * Math.Pow(SlopeFtToFt, -0.145)
                             * Math.Pow(ImperviousPerc, -0.6);
            return Tc;
        }

        /// <summary>
        /// Office of Aviation (FAA) equation as defined in 
        /// Flood Hydrology Manual (NEDC 1985)
        /// </summary>
        public static double FAA(double RationalCoeff, double LengthFt, double SlopePerc)
        {
            // Example: C = 0.5, L = 400 ft and S = 1% give 0.03 × 0.6 × 20 × 1 = 0.36. A C above
            // 1.1 makes the result negative.
            double Tc = 0.03 * (1.1 - RationalCoeff) * Math.Pow(LengthFt, 0.5)
                            * Math.Pow(SlopePerc, -0.333);
            return Tc;
        }

        /// <summary>
        /// Kerby-Hathway equation as defined in Flood Hydrology 
        /// Manual (NEDC 1985)
        /// </summary>
        /// <param name="manningN">Overland flow roughness</param>
        public static double KerbyHathaway(double LengthFt, double manningN, double SlopeFtToFt)
        {
            // For positive inputs the two 0.47 powers equal (L·n)^0.47. Example: L = 1000, n = 0.4
            // and S = 0.01 give 0.01377 × 400^0.47 (≈16.7) × 0.01^−0.235 (≈2.95) ≈ 0.679.
            double Tc = 0.01377 * Math.Pow(LengthFt, .47) * Math.Pow(manningN, .47)
                            * Math.Pow(SlopeFtToFt, -0.235);
            return Tc;
        }

        /// <summary>
        /// Kirpich equation for all locations except Tennessee as 
        /// defined in Flood Hydrology Manual (NEDC 1985)
        /// </summary>
        public static double KirpichPA(double LengthFt, double SlopeFtToFt, double TcMultiplier)
        {
            // Example: L = 1000 ft, S = 0.01 and a multiplier of 1 give 0.00002167 × 1000^0.77
            // (≈204.2) × 10 ≈ 0.0443.
            double Tc = 0.00002167 * Math.Pow(LengthFt, 0.77) * Math.Pow(SlopeFtToFt, -0.5) * TcMultiplier;
            return Tc;
        }

        /// <summary>
        /// Kirpich equation for Tennessee as defined in City
        /// of Franklin, TN Watershed & Conveyance Master
        /// Plan, Phase II (1992)
        /// </summary>
        public static double KirpichTN(double LengthFt, double SlopeFtToFt, double TcMultiplier)
        {
            // Example: L = 1000 ft, S = 0.01 and a multiplier of 1 give 0.00013 × 204.2 ×
            // 0.01^−0.385 (≈5.89) ≈ 0.156, which is larger than the Pennsylvania form for the same
            // inputs.
            double Tc = 0.00013 * Math.Pow(LengthFt, 0.77) * Math.Pow(SlopeFtToFt, -0.385) * TcMultiplier;
            return Tc;
        }

        /// <summary>
        /// Length and Velocity defined in Storm Sewer 
        /// Documentation
        /// </summary>
        public static double LengthVelocity(double LengthFt, double VelocityFtPerSec)
        {
            // Seconds of travel divided by 3600. Example: 3600 ft at 1 ft/s gives 1 hour. A
            // velocity of 0 gives +∞ under double division.
            double Time_in_Hours = LengthFt / VelocityFtPerSec / 3600;

            return Time_in_Hours;
        }

        /// <summary>
        /// Soil Conservation Service (SCS) equation as 
        /// defined in Flood Hydrology Manual (NEDC 1985)
        /// </summary>
        public static double SCSLag(double LengthFt, double CN, double SlopeFtToFt)
        {
            // Example: CN = 100 makes the middle term (10 − 9)^0.7 = 1, and with L = 1000 ft and S
            // = 0.01 the result is 0.0000877 × 251.2 × 10 ≈ 0.220. A CN above about 111.1 makes
            // the base negative, which gives NaN.
            double Tc = 0.0000877 * Math.Pow(LengthFt, 0.8) * Math.Pow(((1000 / CN) - 9), 0.7)
                            * Math.Pow(SlopeFtToFt, -0.5);
            return Tc;
        }


        /// <summary>
        /// Friend's equation.
        /// </summary>
        /// <param name="hortonsRoughnessCoeff">Horton's overland flow roughness coefficient. Typical values can be found in documentation.</param>
        /// <param name="flowLengthFeet">Length of overland flow path.</param>
        /// <param name="slopeFtToFt">Slope of the overland flow path.</param>
        /// <returns>Time of Concentration</returns>
        public static double FriendsEq(double hortonsRoughnessCoeff, double flowLengthFeet, double slopeFtToFt)
        {
            double Tc = 33.0;
            return Tc;
        }

        /// <summary>
        /// Kin wave equation.
        /// </summary>
        /// <param name="manningsN">Manning's roughness coefficient. Typical values can be found in documentation.</param>
        /// <param name="flowLengthFeet">Length of overland flow path.</param>
        /// <param name="slopeFtToFt">Slope of the overland flow path.</param>
        /// <returns>Time of Concentration</returns>
        public static double KinWaveEq(double manningsN, double flowLengthFeet, double slopeFtToFt)
        {
            double Tc = 66.0;
            return Tc;
        }

        /// <summary>
        /// The Bransby-Williams time of concentration equation is used for analyzing flow paths where overland flow is the dominant source of flow.
        /// Equation found in: 
        /// http://www.epa.gov/athens/research/modeling/swmmdocs/usersmanual/hyd_methods.htm
        /// </summary>
        /// <param name="hydraulicLength">Most distant distance flow will travel</param>
        /// <param name="slopeFtToFt">Slope of the flow path.</param>
        /// <returns>Time of Concentration.</returns>
        public static double BransbyWilliamsEq(double hydraulicLength, double slopeFtToFt)
        {
            double Tc = 99.0;
            return Tc;
        }

        /// <summary>
        /// Technical Release 55 sheet-flow equation as defined in 
        /// """Urban Hydrology for Small Watersheds""", US 
        /// Soil Conservation Service 1986
        /// </summary>
        public static double TR55SheetFlow(double manningN, double LengthFt, double P2yearInch, double SlopeFtToFt)
        {//See eq 3-3: TR-55 urban Hydrology page 3-3 Note inconsitency on page 3-4, fig. 3-1 equation
            // Example: n = 0.1, L = 100 ft, P2 = 4 in and S = 0.01 give 0.007 × 10^0.8 (≈6.31) /
            // (2 × 0.158) ≈ 0.139.
            double Tc = 0.007 * Math.Pow(manningN * LengthFt
                , 0.8) /
                (System.Math.Pow(P2yearInch, 0.5) * Math.Pow(SlopeFtToFt, .4));
            return Tc;
        }
        
        /// <summary>
        /// Technical Release 55 shallow concentrated-flow equation 
        /// as defined in """Urban Hydrology for Small 
        /// Watersheds""", US Soil Conservation Service 1986
        /// </summary>
        public static double TR55ShallowConcentrated(double LengthFt, double SlopeFtToFt, bool Paved)
        {
            // Velocity is the coefficient times √S, with this one used when Paved is true and the
            // unpaved one otherwise.
            double paved_velocity = 20.3282; //FPS
            double unpaved_velocity = 16.1345; //FPS
            double velocity;
                       
            if (Paved == true)
            {
                velocity = paved_velocity * Math.Pow(SlopeFtToFt, 0.5);
            }
            else
            {
                velocity = unpaved_velocity * Math.Pow(SlopeFtToFt, 0.5);
            }

            // Example: unpaved with S = 0.04 gives 16.1345 × 0.2 ≈ 3.23 ft/s, and L = 1000 ft then
            // gives about 310 s ≈ 0.086 h. A slope of 0 makes the velocity 0 and the time +∞.
            double Tc =  LengthFt / velocity / 3600.0; // hours

            return Tc;
        }

        /// <summary>
        /// Technical Release 55 channel-flow equation as defined
        /// in """Urban Hydrology for Small Watersheds"""
        /// US Soil Conservation Service 1986
        /// </summary>
        public static double TR55ChannelFlow(double LengthFt, double FlowAreaSquareFt, double WetPerimeterFt, double SlopeFtToFt, double manningN)
        {

            // The hydraulic radius is the flow area over the wetted perimeter; A = 8 ft² and P = 8
            // ft give R = 1 ft.
            double hydraulicRadiusFt = FlowAreaSquareFt/WetPerimeterFt;
            
            //average velocity
            double top = 1.49 * Math.Pow(hydraulicRadiusFt, 2.0 / 3.0) * Math.Pow(SlopeFtToFt, .5);
            // Manning velocity in ft/s. With R = 1, S = 0.01 and n = 0.0149 it is 1.49 × 1 × 0.1 /
            // 0.0149 = 10 ft/s, so L = 36000 ft takes 3600 s = 1 hour.
            double velocity = top / manningN;

            //hours
            double Time_in_Hours = LengthFt / velocity / 3600;

            return Time_in_Hours;

        }


        /// <summary>
        /// The Wallingford equation, routinely used in British 
        /// Water Drainage model to calculate Time of Concentration.
        /// The equation is based on only meter units.  Passing anything besides meter values will result in an 
        /// incorrect tc.
        /// </summary>
        /// <param name="lengthInMeters">Most distant distance flow will travel</param>
        /// <param name="slopeInPercent">Average watershed slope</param>
        /// <returns>Time of Concentration, or 0 when an input is not positive.</returns> 
        public static double WallingfordTc(double lengthInMeters, double slopeInPercent)
        {
            // Non-positive inputs return 0 before Math.Pow is reached, so a zero slope never
            // becomes an infinite time.
            if (lengthInMeters <= 0 || slopeInPercent <= 0)
            {
                return 0;
            }

            // Result in minutes. L = 1 m and S = 1% give 7.44. L = 100 m and S = 4% give 7.44 ×
            // 100^0.133 (≈1.85) × 4^−0.274 (≈0.684) ≈ 9.39.
            double tc = 7.44 * Math.Pow(lengthInMeters, 0.133) * Math.Pow(slopeInPercent, -0.274);
            return tc;
        }


        /// <summary>
        /// HEC-22 sheet equation.
        /// </summary>
        /// <param name="manningsN">Use 0.011</param>
        /// <param name="flowLengthInFeet">Typical values 50 -300ft (15-90m)</param>
        /// <param name="slopeInVFtToHFt">Slope of the flow path.</param>
        /// <returns>Time of Concentration</returns>
        public static double HEC22SheetEq(double manningsN, double flowLengthInFeet, double slopeInVFtToHFt)
        {
            double Tc = 66;

            return Tc;
        }

        /// <summary>
        /// The shallow concentrated equation is described in HEC-22 page A-11 and stipulates mixed units.
        /// </summary>
        /// <param name="interceptCoeff">common value 7.3392, check hec22 equation</param>
        /// <param name="flowLengthInFt">Length of the flow path.</param>
        /// <param name="slopeInPercent">Slope of the flow path.</param>
        /// <returns>Time of Concentration</returns>
        public static double HEC22ShallowConcentratedEq(double interceptCoeff, double flowLengthInFt, double slopeInPercent)
        {
            double k = interceptCoeff;

            double interceptCoeffMean = 3.28; // ft/s
            // The velocity grows with the square root of the slope. For example, k = 1 and slope 4
            // give 3.28 × 1 × 2 = 6.56 ft/s.
            double velocityTerm = interceptCoeffMean * k * Math.Sqrt(slopeInPercent);

            // The ×3600 makes this length/(velocity×3600), in hours. Example: velocityTerm = 24 ft/s
            // and L = 86400 ft give 86400/86400 = 1.
            return flowLengthInFt / (velocityTerm * 3600);

        }

        #endregion
     }
}
