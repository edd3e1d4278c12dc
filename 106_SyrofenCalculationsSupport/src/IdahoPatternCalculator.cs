/*
 * Sets up PatternCalculatorBase for one engine's patterns. The analysis start time and base date
 * come from the calculation-option fields named here under the engine name "EpaNetEngine".
 * Patterns are read from the "IdahoPattern" support element type with the base LoadPattern. Each
 * constructor passes its arguments straight to the matching base constructor.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;

namespace Syrofen.Calculations.Support
{
	public class IdahoPatternCalculator : PatternCalculatorBase
	{
		public IdahoPatternCalculator(IDomainDataSet domainDataSet) : base(domainDataSet) {}

		public IdahoPatternCalculator(INumericalEngineInput numericalEngineInput, ValueType baseDate, ValueType startTime) : base(numericalEngineInput, baseDate, startTime)
		{
		}

		public IdahoPatternCalculator(INumericalEngineInput numericalEngineInput) : base(numericalEngineInput) {}

		public IdahoPatternCalculator(INumericalEngineInput numericalEngineInput, IDictionary<int, DateTime> baseDatesForAssociatedIds)
			: base(numericalEngineInput, baseDatesForAssociatedIds) { }

		protected override string StartTimeFieldName
		{
			get { return "EpaNetEngine_AnalysisStartTime"; }
		}

		protected override string BaseDateFieldName
		{
			get { return "EpaNetEngine_BaseDate"; }
		}

		protected override string EngineName { get { return "EpaNetEngine"; } }

		protected override string SupportElementTypeName
		{
			get { return "IdahoPattern"; }

		}

		protected override int SupportElementManagerType
		{
			get { return 50; }
		}


	}
}
