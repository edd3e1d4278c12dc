/*
 * Base for rational-method peak flow calculators. It loads a rational catchment through the
 * engine's data loader and copies shared fields between the calculation record and the rational
 * record. It computes a peak flow as weighted runoff coefficient times rainfall intensity times
 * area times a conversion factor. CalculateRationalpeak picks the adjustment and maximum outflow
 * from the outflow method and RatPreCalc, caps the coefficient, calls ComputeRationalPeak and
 * stores the peak on RatDat. Subclasses supply input retrieval and form reading.
 */
using System;
using Syrofen.Calculations.HHSolver.Calculators.Hydrology;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.Rational
{
    public abstract class RationalCalculatorBase : HydrologyCalculatorBase
    {
        public RationalCalculatorBase()
        {
        }

        /// <summary>
        /// Consulted only when OutflowMethod is 1: true sets Qmax to zero, false uses QpreAllow.
        /// </summary>
        protected bool RatPreCalc { get; set; }

        protected override ICatchment PrepForCalcHYG(IDataHeader header, CalcDataType hData)
        {
            IHHDataLoader dataInput = Engine.Current.DataReader.GetDataLoader(header);
            // The "as" cast yields null when the loaded data is not a rational catchment, and that
            // null is returned unchanged.
            ICatchmentRational catchment = dataInput.ReadData() as ICatchmentRational;

            return catchment;
        }

        /// <summary>
        /// Copies nine fields from hData into RatDat; SetHdataToRatDat copies the same fields the
        /// other way.
        /// </summary>
        protected void SetRatDatToHdata(ref CalcDataType hData, ref RationalType RatDat)
        {
            RatDat.C = hData.C;
            RatDat.Ap = hData.Ap;
            RatDat.Tc = hData.Tc;

            RatDat.HYGoutputType = hData.HYGoutputType;
            RatDat.tHYGstep = hData.tHYGstep;
            RatDat.td = hData.td;
            RatDat.MethodTI = hData.MethodTI;
            RatDat.CriticalStorm = hData.CriticalStorm;
            RatDat.ConvertType = hData.ConvertType;
        }

        protected void SetHdataToRatDat(ref CalcDataType hData, ref RationalType RatDat)
        {
            hData.C = RatDat.C;
            hData.Ap = RatDat.Ap;
            hData.Tc = RatDat.Tc;
            hData.HYGoutputType = RatDat.HYGoutputType;
            hData.tHYGstep = RatDat.tHYGstep;
            hData.td = RatDat.td;
            hData.MethodTI = RatDat.MethodTI;
            hData.CriticalStorm = RatDat.CriticalStorm;
            hData.ConvertType = RatDat.ConvertType;
        }

        /// <summary>
        /// For any outflow method other than 1 this sets a single storm with the engine's storm tag
        /// and hData's adjustment and maximum outflow; for method 1 the ref values are left as
        /// passed in.
        /// </summary>
        protected void GetCfactors(ref int nRats, ref string RatTag, ref double RatCAdj, ref double RatQmax, int OutflowMethod, CalcDataType hData)
        {
            if (OutflowMethod != 1)
            {
                nRats = 1;
                RatTag = Engine.Current.ppk.StormTag;
                RatCAdj = hData.Cadjust;
                RatQmax = hData.HYGmaxOutflow;
            }
        }

        /// <summary>
        /// Qpeak and Iout keep their incoming values when TcIn is 0.0001 or less.
        /// </summary>
        protected virtual void ComputeRationalPeak(ref double Qpeak, double TcIn, double Cwt, ref double Iout, double Area, IIDFRainfallTimeSeries IDF, double RatConvert)
        {
            const double lowBound = 0.0001;
            if (TcIn > lowBound)
            {
                // TcIn is in hours and is converted to minutes for the IDF lookup, so 0.5 gives
                // 30.
                Iout = IDF.ComputeIntensity(Unit.Minutes.ConvertFrom(TcIn, Unit.Hours));
                // For example, Cwt 0.8, Iout 50, Area 2 and RatConvert 1 give 80.
                Qpeak = Cwt * Iout * Area * RatConvert;
            }
        }

        protected virtual void CalculateRationalpeak(ICatchmentRational catchment, double RatCAdj, double RatQmax, double QpreAllow, CalcDataType hData, ref RationalType RatDat, ref RationalCalc RatCalc)
        {
            RatCalc.StormMatch = 1;
            RatCalc.Freq = Engine.Current.ppk.StormFreq;
            RatCalc.Tag = Engine.Current.ppk.StormTag;
            // Null when the storm's rainfall is not an IDF series.
            RatCalc.IDFRainfall = catchment.LocalStormEvent.Rainfall as IIDFRainfallTimeSeries;
            RatCalc.Qmax = RatQmax;
            RatCalc.Cadj = RatCAdj;

            // Method 1 overrides the passed RatQmax and RatCAdj, always with an adjustment of 1.
            if (hData.OutflowMethod == 1)
            {
                if (RatPreCalc)
                {
                    RatCalc.Qmax = 0.00;
                    RatCalc.Cadj = 1.00;
                }
                else
                {
                    RatCalc.Qmax = QpreAllow;
                    RatCalc.Cadj = 1.00;
                }
            }

            // For example, C 0.9 with Cadj 1.2 gives 1.08, which the next line caps to 1.0.
            RatCalc.Cwt = RatDat.C * RatCalc.Cadj;
            if (RatCalc.Cwt > 1.0) RatCalc.Cwt = 1.0;

            this.ComputeRationalPeak(ref RatCalc.Qp, RatDat.Tc, RatCalc.Cwt, ref RatCalc.i, RatDat.Ap, RatCalc.IDFRainfall, RatDat.Convert);
            RatDat.Qp = RatCalc.Qp;
        }

        protected abstract void RetrieveRATinput(ICatchmentRational catchment, CalcDataType h, ref int nRats, ref string RatTag, ref double RatCAdj, ref double RatQmax);

        protected abstract void ReadFormVariables(CalcDataType hData, ICatchmentRational catchment);
    }
}
