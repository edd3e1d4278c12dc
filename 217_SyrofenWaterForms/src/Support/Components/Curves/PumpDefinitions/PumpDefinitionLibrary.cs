/*
 * A process-wide static calculator for pump curves of the form H = a − b·Q^c, where the shared
 * fields hold the result of the last Initialize call. Each Initialize overload first calls Reset,
 * stores and checks its inputs, and, for the design-point, extended and constant-power cases,
 * derives a, b and c. IsInitialized stays false when the checks fail, and ComputeQatH and
 * ComputeMaxExtendedDischarge throw until it is true. The multiple-point overload only stores
 * sorted points. Its coefficients come from ComputeMultiplePointEstimatedCoefficients as starting
 * values and are then refined by CurveFitMultiplePointCurve. Because all state is static, every
 * Initialize replaces what any earlier caller set up.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods.DataModeling;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions
{
    public class PumpDefinitionLibrary
    {
        /// <summary>
        /// This method should be called before calling any other method.
        /// </summary>
        public static void Initialize(double shutoffHead, double designFlow, double designHead, double maxOperatingHead, double maxOperatingFlow, bool isExtended)
        {
            // Reset wipes coefficients, flags and points from any earlier setup, so a failed check
            // leaves every coefficient at zero. CalculationType is set before the checks, so it
            // reflects this call even when initialization fails.
            Reset();

            CalculationType = (isExtended ? PumpCalculationType.Extended : PumpCalculationType.DesignPoint);
            m_doubleShutoffHead = shutoffHead;
            m_doubleDesignFlow = designFlow;
            m_doubleDesignHead = designHead;
            m_doubleMaxOperatingHead = maxOperatingHead;
            m_doubleMaxOperatingFlow = maxOperatingFlow;

            // MaxOperatingHead may be zero. Every other input must be strictly positive.
            if (ShutoffHead <= 0
                || DesignFlow <= 0
                || DesignHead <= 0
                || MaxOperatingHead < 0
                || MaxOperatingFlow <= 0)
            {
                m_boolInitialized = false;
                return;
            }

            // The order is required: c uses a, and b uses both a and c. Example: shutoff 100,
            // design (Q 50, H 80), max operating (Q 100, H 0) give a = 100, c =
            // log10(100/20)/log10(2) ≈ 2.32, and b = 20/50^2.32 ≈ 20/8800 ≈ 0.00227.
            ComputeStandardACoefficient();
            ComputeStandardCCoefficient();
            ComputeStandardBCoefficient();

            m_boolInitialized = true;
        }

        /// <summary>
        /// This method should be called before calling any other method.
        /// </summary>
        public static void Initialize(double constantPower, double specificGravity)
        {
            Reset();

            CalculationType = PumpCalculationType.Power;

            if(constantPower <=0 || specificGravity <= 0)
            {
                m_boolInitialized = false;
                return;
            }

            m_doubleConstantPower = constantPower;
            m_doubleSpecificGravity = specificGravity;

            // Sets a = 0, c = −1 and b = power × CONSTANT_POWER_COEFFICIENT_B_CONSTANT_MULTIPLIER
            // / (specific gravity × specific weight of water in lb/ft³). With these values the
            // curve formula gives H = −b/Q.
            ComputeConstantPowerACoefficient();
            ComputeConstantPowerBCoefficient();
            ComputeConstantPowerCCoefficient();

            m_boolInitialized = true;
        }

        /// <summary>
        /// This method should be called before calling any other method.
        /// </summary>
        public static void Initialize(double[] heads, double[] flows)
        {
            Reset();

            CalculationType = PumpCalculationType.MultiplePoint;

            // Both arrays must be non-null, of equal length and at least MIN_PUMP_POINTS (3) long.
            if (heads == null || flows == null || heads.Length != flows.Length || heads.Length < MIN_PUMP_POINTS || flows.Length < MIN_PUMP_POINTS)
            {
                m_boolInitialized = false;
                return;
            }

            // The caller's arrays are kept by reference, so the sort below reorders them in the
            // caller as well.
            m_doubleHeads = heads;
            m_doubleFlows = flows;

            // Sorts flows ascending and moves each head with its flow, so pairs stay together and
            // index 0 holds the lowest flow. Example: flows {100, 0, 50} with heads {60, 100, 85}
            // become flows {0, 50, 100} with heads {100, 85, 60}.
            Array.Sort(flows, heads);

            m_boolInitialized = true;
            return;
        }

        /// <summary>
        /// This method returns the maximum extended discharge.
        /// </summary>
        public static double ComputeMaxExtendedDischarge()
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException(TextManager.Current["PumpDefinitionLibraryNotIniitalized"]);
            }

            // The extended part of the curve is the tangent line at MaxOperatingFlow. The result
            // is where that line reaches zero head: Q = Qmax − Hmax/slope. Example: slope −2, Qmax
            // 100, Hmax 40 gives 100 − (40/−2) = 120.
            double slope = CurveSlopeExtended();
            return MaxOperatingFlow - (1/slope * MaxOperatingHead);
        }

        public static double ComputeQatH(double H)
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException(TextManager.Current["PumpDefinitionLibraryNotInitialized"]);
            }

            double num;
            double denom;
            double inner;
            double exponent;
            double result = 0;

            // Every type except Extended inverts H = a − b·Q^c to Q = ((a − H)/b)^(1/c). Example:
            // a 100, b 0.01, c 2, H 64 gives 3600^0.5 = 60. When H exceeds a with a non-integer
            // exponent, Math.Pow gets a negative base and returns NaN.
            switch (CalculationType)
            {
                case PumpCalculationType.Power:
                case PumpCalculationType.DesignPoint:
                case PumpCalculationType.MultiplePoint:
                    num = a - H;
                    denom = b;
                    inner = num / denom;
                    exponent = 1 / c;
                    result = Math.Pow(inner, exponent);
                    break;

                case PumpCalculationType.Extended:
                    // Above MaxOperatingHead the curve formula applies. At or below it, the point
                    // lies on the tangent extension. Example: slope −2, Qmax 100, Hmax 40, H 20
                    // gives 100 − (20/−2) = 110.
                    if (H > MaxOperatingHead)
                    {
                        //Use a,b,c coefficients
                        num = a - H;
                        denom = b;
                        inner = num / denom;
                        exponent = 1 / c;
                        result = Math.Pow(inner, exponent);
                        return result;
                    }

                    double maxExtDischarge = MaxOperatingFlow;
                    double slopeExtendedPortion = CurveSlopeExtended();

                    result = maxExtDischarge - (1 / slopeExtendedPortion * (MaxOperatingHead - H));
                    break;
            }

            // Taking the absolute value turns the negative constant-power result into a flow.
            // Example: a 0, b 1000, c −1, H 50 gives (−0.05)^−1 = −20, which becomes 20.
            return Math.Abs(result);
        }
        
        public static bool ComputeMultiplePointEstimatedCoefficients()
        {
            // Picks the starting-estimate scheme by whether the largest head sits at the index
            // IndexOfMinFlow returns. Heads and flows must already be set by the multiple-point
            // Initialize. The method always returns true.
            if (IsMaximumHeadAtMinimumDischarge())
            {
                ComputeEstimatedCoefficientsTypical();
            }
            else
            {
                ComputeEstimatedCoefficientsATypical();
            }

            return true;
        }

        /// <summary>
        /// Seeds the fit with the current a, b and c, so the estimates should be computed first.
        /// All three coefficients are free to vary. A fit counts as successful only when it took
        /// fewer than 500 iterations; otherwise the coefficients are left unchanged and false is
        /// returned.
        /// </summary>
        public static bool CurveFitMultiplePointCurve()
        {
            LevenbergMarquardtMethod.FittingFunction pumpFitFunction =
                new LevenbergMarquardtMethod.FittingFunction(PumpFittingFunction);
            double[] aInitialGuesses = new double[3] { a, b, c };
            bool[] aaInitialGuesses = { true, true, true };

            LevenbergMarquardtMethod lmCurveFit = new LevenbergMarquardtMethod(
            Flows, Heads, aInitialGuesses, aaInitialGuesses, pumpFitFunction);

            lmCurveFit.Fit();

            bool fittingSuccessful = lmCurveFit.Iterations < 500;

            if (fittingSuccessful)
            {
                m_doubleACoefficient = lmCurveFit.Coefficients[0]; //a
                m_doubleBCoefficient = lmCurveFit.Coefficients[1]; //b
                m_doubleCCoefficient = lmCurveFit.Coefficients[2]; //c
            }

            return fittingSuccessful;
        }

        /// <summary>
        /// Returns the first index holding the largest head, so ties keep the earliest. If no head
        /// exceeds the starting value of -999999, the result is 0.
        /// </summary>
        public static int IndexOfMaxHead()
        {
            double doubleMaxPumpHead = -999999;
            int iIndex = 0;
            int iPosition = 0;

            foreach (double doubleHead in Heads)
            {
                if (doubleHead > doubleMaxPumpHead)
                {
                    iPosition = iIndex;
                    doubleMaxPumpHead = doubleHead;
                }

                ++iIndex;
            }

            return iPosition;
        }

        /// <summary>
        /// Also clears the cached lb/ft³ specific weight so it is converted again on next use.
        /// CalculationType is not reset.
        /// </summary>
        public static void Reset()
        {
            m_doubleHeads = null;
            m_doubleFlows = null;

            m_boolCoefficientASet = false;
            m_boolCoefficientBSet = false;
            m_boolCoefficientCSet = false;
            m_boolSpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFootConverted = false;

            m_doubleACoefficient = 0;
            m_doubleBCoefficient = 0;
            m_doubleCCoefficient = 0;
            m_doubleConstantPower = 0;
            m_doubleDesignFlow = 0;
            m_doubleDesignHead = 0;
            m_doubleMaxOperatingFlow = 0;
            m_doubleMaxOperatingHead = 0;
            m_doubleShutoffHead = 0;
            m_doubleSpecificGravity = 0;
            m_doubleSpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFoot = 0;

            m_boolInitialized = false;
        }

        #region Properties

        public static bool IsInitialized
        {
            get { return m_boolInitialized; }
        }

        /// <summary>
        /// Setting a coefficient through this property marks it as set, and the Compute*Coefficient
        /// methods return early for a coefficient whose flag is set.
        /// </summary>
        public static double a
        {
            get { return m_doubleACoefficient; }
            set
            {
                m_doubleACoefficient = value;
                m_boolCoefficientASet = true;
            }
        }

        public static double b
        {
            get { return m_doubleBCoefficient; }
            set
            {
                m_doubleBCoefficient = value;
                m_boolCoefficientBSet = true;
            }
        }

        public static double c
        {
            get { return m_doubleCCoefficient; }
            set
            {
                m_doubleCCoefficient = value;
                m_boolCoefficientCSet = true;
            }
        }

        public static double SpecificWeightOfWaterAt4DegressCelsiusInNperCubicMeters
        {
            get { return SPECIFIC_WEIGHT_OF_WATER_AT_4_DEGREES_IN_NEWTONS_PER_CUBIC_METER; }
        }

        /// <summary>
        /// The value is converted once from the N/m³ constant through the unit library and cached
        /// until Reset.
        /// </summary>
        public static double SpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFoot
        {
            get
            {
                if (!m_boolSpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFootConverted)
                {
                    m_doubleSpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFoot = Unit.PoundsForcePerCubicFoot.ConvertFrom(SpecificWeightOfWaterAt4DegressCelsiusInNperCubicMeters, Unit.NewtonsPerCubicMeter);
                    m_boolSpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFootConverted = true;
                }

                return m_doubleSpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFoot;
            }
        }
        #endregion

        #region Private methods

        private static double CurveSlopeExtended()
        {
            // This is dH/dQ of H = a − b·Q^c evaluated at MaxOperatingFlow. It is negative when b
            // and c are positive.
            return -b * c * Math.Pow(MaxOperatingFlow, c - 1.0);
        }

        private static bool IsMaximumHeadAtMinimumDischarge()
        {
            return IndexOfMaxHead() == IndexOfMinFlow();
        }

        /// <summary>
        /// Sets a just above the first head, which is the head at the lowest flow after sorting,
        /// and uses the middle point and the last point for c and b. Example: flows {0, 50, 100},
        /// heads {100, 85, 60} give c = log10(40/15)/log10(2) ≈ 1.415 and b = 15/50^1.415 ≈ 0.059.
        /// </summary>
        private static void ComputeEstimatedCoefficientsTypical()
        {
            int iFlowIndex = Convert.ToInt32(Flows.Length / 2);
            m_doubleACoefficient = Heads[0] + 0.000001;
            int iHeadIndex = Heads.Length - 1;
            int iFlowArrayIndex = Flows.Length - 1;

            double numerator = (a - Heads[iHeadIndex]) / (a - Heads[iFlowIndex]);
            double logNumerator = Math.Log10(numerator);

            double denominator = Flows[iFlowArrayIndex] / Flows[iFlowIndex];
            double logDenominator = Math.Log10(denominator);

            try
            {
                m_doubleCCoefficient = logNumerator / logDenominator;
            }
            catch
            {
                m_doubleCCoefficient = DEFAULT_C;
            }

            numerator = a - Heads[iFlowIndex];
            denominator = Math.Pow(Flows[iFlowIndex], c);

            try
            {
                m_doubleBCoefficient = numerator / denominator;
            }
            catch
            {
                m_doubleBCoefficient = DEFAULT_B;
            }
        }
        /// <summary>
        /// Takes the reference point by counting back from the last point by half the max-head
        /// index. Example: with 5 points and the maximum head at index 2, 2/2 = 1 and 4 − 1 = 3. a
        /// is the average of the first head and the last flow, plus 0.000001.
        /// </summary>
        private static void ComputeEstimatedCoefficientsATypical()
        {
            int iFlowArrayIndex = Flows.Length - 1;
            int iHeadArrayIndex = Heads.Length - 1;
            int iFlowIndex = Convert.ToInt32(IndexOfMaxHead() / 2);
            iFlowIndex = iFlowArrayIndex - iFlowIndex;

            m_doubleACoefficient = ((Heads[0] + Flows[iFlowArrayIndex]) / 2) + 0.000001;

            try
            {
                m_doubleCCoefficient = Math.Log10((a - Heads[iHeadArrayIndex]) / (a - Heads[iFlowIndex])) / Math.Log10(Flows[iFlowArrayIndex] / Flows[iFlowIndex]);
            }
            catch
            {
                m_doubleCCoefficient = 1.0;
            }

            try
            {
                m_doubleBCoefficient = (a - Heads[iFlowIndex]) / Math.Pow(Flows[iFlowIndex], c);
            }
            catch
            {
                m_doubleBCoefficient = DEFAULT_B;
            }
        }

        /// <summary>
        /// Returns the index of the first flow below 999999 and stops scanning there. If no flow
        /// qualifies, it returns 0.
        /// </summary>
        private static int IndexOfMinFlow()
        {
            double doublePumpFlow = 999999;
            int iIndex = 0;
            int iPosition = 0;

            foreach (double doubleFlow in Flows)
            {
                if (doubleFlow < doublePumpFlow)
                {
                    iPosition = iIndex;
                    break;
                }

                ++iIndex;
            }

            return iPosition;
        }

        private static void ComputeStandardACoefficient()
        {
            if (CoefficientASet)
            {
                return;
            }

            m_doubleACoefficient = ShutoffHead;
            m_boolCoefficientASet = false;
        }

        private static void ComputeStandardBCoefficient()
        {
            if (CoefficientBSet)
            {
                return;
            }

            // Uses c, so ComputeStandardCCoefficient must already have run.
            m_doubleBCoefficient = (a - DesignHead) / Math.Pow(DesignFlow, c);
            m_boolCoefficientBSet = false;
        }

        private static void ComputeStandardCCoefficient()
        {
            if (CoefficientCSet)
            {
                return;
            }

            // Fits the exponent through the design point and the max-operating point, measured
            // from the shutoff head a.
            double doubleNumerator = Math.Log10((a - MaxOperatingHead) / (a - DesignHead));
            double doubleDenominator = Math.Log10(MaxOperatingFlow / DesignFlow);
            m_doubleCCoefficient = doubleNumerator / doubleDenominator;
            m_boolCoefficientCSet = false;
        }

        private static void ComputeConstantPowerACoefficient()
        {
            if (CoefficientASet)
            {
                return;
            }

            m_doubleACoefficient = 0;
        }

        private static void ComputeConstantPowerBCoefficient()
        {
            if (CoefficientBSet)
            {
                return;
            }

            m_doubleBCoefficient = (ConstantPower * ConstantPowerCoefficientBConstantMultiplier) / ComputeSpecificWeight();
        }

        private static void ComputeConstantPowerCCoefficient()
        {
            if (CoefficientCSet)
            {
                return;
            }

            m_doubleCCoefficient = -1;
        }

        private static double ComputeSpecificWeight()
        {
            return SpecificGravity * SpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFoot;
        }

        /// <summary>
        /// The model is y = A0 − A1·x^A2. The partial derivatives are 1, −x^A2 and −A1·x^A2·ln x.
        /// ln x is undefined at x = 0, so the last derivative is set to 0 there.
        /// </summary>
        private static void PumpFittingFunction(double adoubleX, double[] argdoubleA, ref double adoubleY, double[] argdoubleDyDa)
        {
            adoubleY = 0.0;

            double doubleTwo = -Math.Pow(adoubleX, argdoubleA[2]);
            double doubleThree = argdoubleA[1] * doubleTwo;

            adoubleY = argdoubleA[0] + doubleThree;

            argdoubleDyDa[0] = 1;
            argdoubleDyDa[1] = doubleTwo;
            argdoubleDyDa[2] = (adoubleX == 0) ? 0 : doubleThree * Math.Log(adoubleX);
        }

        private static double[] Heads
        {
            get { return m_doubleHeads; }
        }

        private static double[] Flows
        {
            get { return m_doubleFlows; }
        }

        #region Input properties

        private static PumpCalculationType CalculationType
        {
            get { return m_typePumpCalculation; }
            set { m_typePumpCalculation = value; }
        }

        private static double ShutoffHead
        {
            get { return m_doubleShutoffHead; }
        }

        private static double DesignFlow
        {
            get { return m_doubleDesignFlow; }
        }

        private static double DesignHead
        {
            get { return m_doubleDesignHead; }
        }

        private static double MaxOperatingHead
        {
            get { return m_doubleMaxOperatingHead; }
        }

        private static double MaxOperatingFlow
        {
            get { return m_doubleMaxOperatingFlow; }
        }

        private static bool CoefficientASet
        {
            get { return m_boolCoefficientASet; }
        }

        private static bool CoefficientBSet
        {
            get { return m_boolCoefficientBSet; }
        }

        private static bool CoefficientCSet
        {
            get { return m_boolCoefficientCSet; }
        }

        private static double ConstantPower
        {
            get { return m_doubleConstantPower; }
        }

        private static double SpecificGravity
        {
            get { return m_doubleSpecificGravity; }
        }

        private static double ConstantPowerCoefficientBConstantMultiplier
        {
            get { return CONSTANT_POWER_COEFFICIENT_B_CONSTANT_MULTIPLIER; }
        }

        #endregion

        #endregion

        /// <summary>
        /// Set true only at the end of an Initialize whose checks passed.
        /// </summary>
        private static bool m_boolInitialized = false;

        private static double m_doubleShutoffHead;
        private static double m_doubleDesignFlow;
        private static double m_doubleDesignHead;
        private static double m_doubleMaxOperatingHead;
        private static double m_doubleMaxOperatingFlow;
        private static double m_doubleACoefficient;
        private static double m_doubleBCoefficient;
        private static double m_doubleCCoefficient;
        
        private static bool m_boolCoefficientASet;
        private static bool m_boolCoefficientBSet;
        private static bool m_boolCoefficientCSet;

        private static double m_doubleConstantPower;
        private static double m_doubleSpecificGravity;
        private static double m_doubleSpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFoot;
        private static bool m_boolSpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFootConverted = false;
        private static double[] m_doubleHeads;
        private static double[] m_doubleFlows;

        private const int MIN_PUMP_POINTS = 3;
        private const double DEFAULT_C = 2.0;
        private const double DEFAULT_B = 1.0;

        //Property constant
        private const double CONSTANT_POWER_COEFFICIENT_B_CONSTANT_MULTIPLIER = 550.0;
        private const double SPECIFIC_WEIGHT_OF_WATER_AT_4_DEGREES_IN_NEWTONS_PER_CUBIC_METER = 9810.0;

        //Formula variables
        private static PumpCalculationType m_typePumpCalculation;

        /// <summary>
        /// This is a static class and cannot be constructed.
        /// </summary>
        private PumpDefinitionLibrary()
        {
        }
    }
}
