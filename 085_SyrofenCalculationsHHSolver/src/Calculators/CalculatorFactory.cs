/*
 * Maps calculation kinds to calculator factories and builds calculators from them.
 * NewCalculatorFactory returns a factory for a CalculationType, and NewExternalCalculator returns
 * an external calculator for the hydrograph and LID kinds. NewSpecialCalculator either picks a
 * factory, which is then asked for a calculator built with the given header, or creates a
 * calculator directly. Kinds without a case give null, except in NewSpecialCalculator, where they
 * throw.
 */
using System;
using Syrofen.Calculations.HHSolver.Calculators.Hydrology.EPA;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators
{
	public static class CalculatorFactory
	{
		/// <summary>
		/// Returns null for any CalculationType without a case. Other and Pump both get a
		/// WorksheetCalculatorFactory, and Hydrograph gets the catchment factory.
		/// </summary>
		public static ICalculatorFactory NewCalculatorFactory(CalculationType computeType)
		{
			ICalculatorFactory      calc	          = null;
			switch (computeType)
			{
				case CalculationType.C:
					calc                = new CCalculatorFactory();
					break;
				case CalculationType.CN:
					calc                = new CnCalculatorFactory();
					break;
				case CalculationType.Tc:
					calc                = new TcCalculatorFactory();
					break;
				case CalculationType.Other:
					calc                = new WorksheetCalculatorFactory();
					break;
				case CalculationType.Channel:
					calc                = new ChannelCalculatorFactory();
					break;
				case CalculationType.Volume:
					calc                = new VolumeCalculatorFactory();
					break;
				case CalculationType.Network:
					calc                = new NetworkCalculatorFactory();
					break;
				case CalculationType.LID:
					calc                = new LIDCalculatorFactory();
					break;
				case CalculationType.Hydrograph:
					calc                = new CatchmentCalculatorFactory();
					break;
				case CalculationType.Pump:
					calc                = new WorksheetCalculatorFactory();
					break;
			}
			return calc;
		}

		/// <summary>
		/// Only Hydrograph and LID have an external calculator; every other type gives null, so
		/// callers must check the result.
		/// </summary>
		public static IHHCalculator NewExternalCalculator(CalculationType calculationType)
		{
			if(calculationType == CalculationType.Hydrograph)
				return new EpaSwmmExternalCalculator();
            if (calculationType == CalculationType.LID)
				return new EpaSwmmLIDExternalCalculator();

			return null;
		}

		/// <summary>
		/// Each case that does not throw sets either calc or baseCalc. Factory cases leave baseCalc
		/// null until the factory builds a calculator from header. Other and RationalMethods create
		/// the calculator directly and never use header. The report and import kinds, and any value
		/// without a case, throw InvalidOperationException.
		/// </summary>
		public static IHHCalculator NewSpecialCalculator(SpecialCalcType SpecialCalc, IDataHeader header)
		{
			ICalculatorFactory	calc	    = null;
			IHHCalculator       baseCalc    = null;
			
			switch(SpecialCalc)
			{
				case SpecialCalcType.Outlet           :
					calc	    = new OutletStructureCalculatorFactory();
					break;
				case SpecialCalcType.Other            :
					baseCalc    = new OtherCalculator();
					break;
				case SpecialCalcType.RainfallReport   :
					throw new InvalidOperationException("SpecialCalc " + SpecialCalc + " not yet handled.");
				case SpecialCalcType.IDFReport        :
					throw new InvalidOperationException("SpecialCalc " + SpecialCalc + " not yet handled.");
				case SpecialCalcType.IDFToRNF         :
					throw new InvalidOperationException("SpecialCalc " + SpecialCalc + " not yet handled.");
				case SpecialCalcType.ImportRainfall   :
					throw new InvalidOperationException("SpecialCalc " + SpecialCalc + " not yet handled.");
				case SpecialCalcType.ImportIDF        :
					throw new InvalidOperationException("SpecialCalc " + SpecialCalc + " not yet handled.");
				case SpecialCalcType.Catchments       :
					// Catchments and LID reuse the factories NewCalculatorFactory gives for
					// Hydrograph and LID.
					calc    = NewCalculatorFactory(CalculationType.Hydrograph);
					break;
				case SpecialCalcType.LID              :
					calc    = NewCalculatorFactory(CalculationType.LID);
					break;
				case SpecialCalcType.TR55             :
					calc    = new Tr55CalculatorFactory();
					break;
				case SpecialCalcType.RationalMethods   :
					baseCalc    = new GenericCalculator();
					break;
				default:
					throw new InvalidOperationException("SpecialCalc " + SpecialCalc + " not yet handled.");
			}

			if (calc != null)
				baseCalc  = calc.NewCalculator(header);

			return baseCalc;
		}
	}
}
