/*
 * Pattern calculator that feeds its base class fixed settings: the start-time and base-date field
 * names, the engine name, the support element type name and the manager type 50. It can be built
 * from either a domain data set or a numerical engine input, and each constructor passes its
 * argument straight to the base constructor.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.Support
{
    public class StormSewerPatternCalculator : PatternCalculatorBase
    {
        public StormSewerPatternCalculator(IDomainDataSet domainDataSet)
            : base(domainDataSet)
        {
        }

        public StormSewerPatternCalculator(INumericalEngineInput numericalEngineInput)
            : base(numericalEngineInput)
        {
        }

        protected override string StartTimeFieldName
        {
            get
            {
                return "AnalysisStartTime";
            }
        }

        protected override string BaseDateFieldName
        {
            get
            {
                return "BaseDate";
            }
        }

        protected override string EngineName
        {
            get
            {
                return "IxsalioProductEngine";
            }
        }

        protected override string SupportElementTypeName
        {
            get
            {
                return "IdahoPattern";
            }
        }

        protected override int SupportElementManagerType
        {
            get
            {
                return 50;
            }
        }
    }
}
