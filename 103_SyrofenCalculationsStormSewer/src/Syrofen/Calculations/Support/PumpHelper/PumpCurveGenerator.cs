/*
 * Builds a pump head/flow curve for one pump definition element. It picks a calculator for the
 * pump definition type, runs it, and copies its head and flow fields into a PumpCurve, converting
 * them to chosen units. GetPumpCurve selects the calculator, asks it for POINT_COUNT points and
 * computes. It then either reads the fields through CurveFromFields or returns an empty curve
 * flagged invalid. Each calculator is created once per type on first use, shares the manager given
 * to the constructor, and is reused on later calls. SetUnits may be called any time before
 * GetPumpCurve; otherwise output stays in Feet and CFS.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Support.PumpHelper
{
    public class PumpCurveGenerator
    {
        /// <summary>
        /// Calculator chosen by the latest GetPumpCurve call; CurveFromFields reads its fields, so
        /// it only holds meaningful data after a call.
        /// </summary>
        IPumpDefinitionCalculator _CurrentCalcutor;
        ISupportElementManager _PumpDefinitionManager;
        PumpDefinitionDesignPointThreeCalculator _threePointCalculator;
        PumpDefinitionDesignPointExtendedCalculator _customExtendedCalculator;
        PumpDefinitionDesignPointExtendedCalculator _standardExtendedCalculator;
        PumpDefinitionDesignPointCalculator _designPointCalculator;
        PumpDefinitionConstantPowerCalculator _constantCalculator;

        /// <summary>
        /// Units of the returned curve; the defaults name the same units as HeadStorageUnit and
        /// FlowStorageUnit.
        /// </summary>
        UnitConversionManager.UnitIndex _HeadUnit = UnitConversionManager.UnitIndex.Feet;
        UnitConversionManager.UnitIndex _FlowUnit = UnitConversionManager.UnitIndex.CFS;

        /// <summary>
        /// Number of points requested from every calculator and the capacity of the PumpCurve built
        /// from its output.
        /// </summary>
        const int POINT_COUNT = 20;

        #region Constructors
        public PumpCurveGenerator(ISupportElementManager pumpDefinitionManager)
        {
            _PumpDefinitionManager = pumpDefinitionManager;
        }
        #endregion

        public void SetUnits(UnitConversionManager.UnitIndex headUnit, UnitConversionManager.UnitIndex flowUnit)
        {
            _HeadUnit = headUnit;
            _FlowUnit = flowUnit;
        }

        /// <summary>
        /// The calculator is computed for the element with a null second argument;
        /// PumpCurveComputed then chooses between a full POINT_COUNT curve and a zero-length curve
        /// marked invalid.
        /// </summary>
        public PumpCurve GetPumpCurve(int elementID, PumpDefinitionTypeEnum pumpType )
        {
            _CurrentCalcutor = GetPumpCalculator(pumpType);
            _CurrentCalcutor.NumberOfPoints = POINT_COUNT;
            // Compute must run before the head and flow fields are read, since CurveFromFields
            // takes its values from this same calculator.
            _CurrentCalcutor.Compute(elementID, null);

            if (_CurrentCalcutor.PumpCurveComputed)
                return CurveFromFields();

            return InvalidPumpCurve();
        }

        private PumpCurve CurveFromFields()
        {
            PumpCurve pumpCurve = new PumpCurve(POINT_COUNT);

            Syrofen.Support.Support.IField headField = _CurrentCalcutor.GetHeadField();
            Syrofen.Support.Support.IField flowField = _CurrentCalcutor.GetFlowField();

            Unit HeadUserUnit = UnitConversionManager.Current.UnitAt(_HeadUnit);
            Unit FlowUserUnit = UnitConversionManager.Current.UnitAt(_FlowUnit);
          
            // The count is read back from the calculator, while AddPoint has room for only
            // POINT_COUNT entries, so the two must stay equal.
            int count = _CurrentCalcutor.NumberOfPoints;
            for (int i = 0; i < count; i++)
            {
                double sourceHead = (double)headField.GetValue(i); // in storage units
                double sourceFlow = (double)flowField.GetValue(i); // in storage units

                // Field values are stored in Feet and CFS and are converted here to the units
                // picked by SetUnits before being stored in the curve.
                double head = HeadUserUnit.ConvertFrom(sourceHead, HeadStorageUnit);  // in user units
                double flow = FlowUserUnit.ConvertFrom(sourceFlow, FlowStorageUnit);  // in user units

                pumpCurve.AddPoint(i, head, flow);
            }
            pumpCurve.IsValidCurve = true;
            return pumpCurve;
        }
        #region Private Library
        /// <summary>
        /// The Standard type maps to the three-point calculator, and the two extended types share
        /// one calculator class configured as Custom or Standard; a type not listed returns null.
        /// </summary>
        private IPumpDefinitionCalculator GetPumpCalculator( PumpDefinitionTypeEnum pumpType)
        {
            
            switch (pumpType)
            {
                case PumpDefinitionTypeEnum.StandardType:
                    return ThreePointCalculator;
                case PumpDefinitionTypeEnum.DesignPointType:
                    return DesignPointCalculator;
                case PumpDefinitionTypeEnum.ConstantPowerType:
                    return ConstantPowerCalculator;
                case PumpDefinitionTypeEnum.CustomExtendedType:
                    return CustomExtendedCalculator;
                case PumpDefinitionTypeEnum.StandardExtendedType:
                    return StandardExtendedCalculator;
            }
            return null;
        }

        /// <summary>
        /// Zero points makes Heads and Flows empty arrays, so callers must check IsValidCurve
        /// before using the data.
        /// </summary>
        private PumpCurve InvalidPumpCurve()
        {
            PumpCurve pumpCurve = new PumpCurve(0);
            pumpCurve.IsValidCurve = false;
            return pumpCurve;
        }

        #endregion

        #region Private Properties
        /// <summary>
        /// Fixed units in which the calculators' fields are read, regardless of SetUnits.
        /// </summary>
        private Unit HeadStorageUnit { get { return Unit.Feet; } }
        private Unit FlowStorageUnit { get { return Unit.CFS; } }

        /// <summary>
        /// Created on first use and kept, so repeated curves of this type reuse one calculator
        /// built on the shared manager.
        /// </summary>
        private IPumpDefinitionCalculator ThreePointCalculator
        {
            get
            {
                if (_threePointCalculator == null)
                {
                    _threePointCalculator = new PumpDefinitionDesignPointThreeCalculator(_PumpDefinitionManager);
                }

                return _threePointCalculator;
            }
        }

        private IPumpDefinitionCalculator DesignPointCalculator
        {
            get
            {
                if (_designPointCalculator == null)
                {
                    _designPointCalculator = new PumpDefinitionDesignPointCalculator(_PumpDefinitionManager);
                }

                return _designPointCalculator;
            }
        }

        private IPumpDefinitionCalculator ConstantPowerCalculator
        {
            get
            {
                if (_constantCalculator == null)
                {
                    _constantCalculator = new PumpDefinitionConstantPowerCalculator(_PumpDefinitionManager);
                }

                return _constantCalculator;
            }
        }

        private IPumpDefinitionCalculator CustomExtendedCalculator
        {
            get
            {
                if (_customExtendedCalculator == null)
                {
                    _customExtendedCalculator = new PumpDefinitionDesignPointExtendedCalculator(_PumpDefinitionManager, ExtendedPumpDefinitionType.Custom);
                }

                return _customExtendedCalculator;
            }
        }

        private IPumpDefinitionCalculator StandardExtendedCalculator
        {
            get
            {
                if (_standardExtendedCalculator == null)
                {
                    _standardExtendedCalculator = new PumpDefinitionDesignPointExtendedCalculator(_PumpDefinitionManager, ExtendedPumpDefinitionType.Standard);
                }

                return _standardExtendedCalculator;
            }
        }

        #endregion
    }


    /// <summary>
    /// Holds a curve as parallel head and flow arrays sized once at construction. AddPoint and
    /// GetPoint index them directly, so an index outside 0..Count-1 throws
    /// IndexOutOfRangeException. Heads and Flows return the internal arrays, so a caller's edits
    /// change the curve.
    /// </summary>
    public class PumpCurve
    {
        int _Count;
        double[] _Heads = null;
        double[] _Flows = null;
        bool _IsValidCurve;

        public PumpCurve(int count)
        {
            _Count = count;
            _Heads = new double[count];
            _Flows = new double[count];
        }

        public int Count { get { return _Count; } }

        public void AddPoint(int index, double head, double flow)
        {
            _Heads[index] = head;
            _Flows[index] = flow;
        }

        public void GetPoint( int index, out double head, out double flow)
        {
            head = _Heads[index];
            flow = _Flows[index];
        }

        public double[] Heads { get { return _Heads; } }
        public double[] Flows { get { return _Flows; } }

        /// <summary>
        /// False unless set; only CurveFromFields sets it true.
        /// </summary>
        public bool IsValidCurve { get { return _IsValidCurve; } set { _IsValidCurve = value; } }
    }
}
