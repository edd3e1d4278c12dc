/*
 * Answers questions about stored results for one comparison and hands out readers for its
 * alternative types and calculation options. The has-results queries pass the comparison ID
 * straight to the result data broker, turning an engine type name into its ID first. Readers are
 * created on first request through the two abstract factory methods that subclasses supply. They
 * are then cached per key for the life of the instance. The invalidate methods work only on those
 * cached readers, so they act on a key only after its reader has been requested.
 */
using System.Collections.Generic;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.Domain
{
    public abstract class ScenarioComparisonResultConnectionBase : IScenarioComparisonResultConnection
    {
        int comparisonID;
        IDomainDataSet domainDataSet;
        Syrofen.ScenarioComparison.Domain.DataObjects.IScenarioComparisonResultConnectionDataBroker resultConnectionDataBroker;

        public ScenarioComparisonResultConnectionBase(int comparisonID, Syrofen.ScenarioComparison.Domain.DataObjects.IScenarioComparisonResultConnectionDataBroker resultConnectionDataBroker, Syrofen.Domain.IDomainDataSet domainDataSet)
        {
            this.comparisonID = comparisonID;
            this.resultConnectionDataBroker = resultConnectionDataBroker;
            this.domainDataSet = domainDataSet;
        }

        public bool HasResults()
        {
            return ResultConnectionDataBroker.HasResults(ComparisonID);
        }

        public bool HasResultsForAlternativeType(int alternativeTypeID)
        {
            return ResultConnectionDataBroker.HasResultsForAlternativeType(ComparisonID, alternativeTypeID);
        }

        public bool HasResultsForCalculationOptions(string numericalEngineTypeName)
        {
            // The broker looks up calculation-option results by engine type ID, so the name is
            // first resolved against this data set's type.
            INumericalEngineType engineType = DomainDataSet.DomainDataSetType().NumericalEngineType(numericalEngineTypeName);
            return ResultConnectionDataBroker.HasResultsForCalculationOptions(ComparisonID, engineType.Id);
        }

        public void InvalidateAlternativeTypeResultDiffs(int alternativeTypeID)
        {
            // If the reader for this key was never requested, there are no cached diffs and this
            // does nothing. It also does nothing for readers that implement the interface without
            // deriving from the base reader class.
            if (altTypeReaders.ContainsKey(alternativeTypeID) && altTypeReaders[alternativeTypeID] is ScenarioComparisonAlternativeTypeReaderBase)
            {
                ((ScenarioComparisonAlternativeTypeReaderBase)altTypeReaders[alternativeTypeID]).InvalidateAlternativeTypeResultDiffs();
            }
        }

        public void InvalidateCalculationOptionsTypeResultDiffs(string numericalEngineTypeName)
        {
            if (calcOptionsReaders.ContainsKey(numericalEngineTypeName) && calcOptionsReaders[numericalEngineTypeName] is ScenarioComparisonCalculationOptionsReaderBase)
            {
                ((ScenarioComparisonCalculationOptionsReaderBase)calcOptionsReaders[numericalEngineTypeName]).InvalidateCalculationOptionsTypeResultDiffs();
            }
        }

        public IScenarioComparisonAlternativeTypeReader GetAlternativeTypeReader(int alternativeTypeID)
        {
            // Because readers are created lazily and cached, repeated calls return the same reader
            // instance, which is what lets the invalidate methods reach it later.
            if (!altTypeReaders.ContainsKey(alternativeTypeID))
                altTypeReaders[alternativeTypeID] = NewAlternativeTypeReader(ComparisonID, alternativeTypeID);
            return altTypeReaders[alternativeTypeID];
        }

        public IScenarioComparisonCalculationOptionsReader GetCalculationOptionsReader(string numericalEngineTypeName)
        {
            if (!calcOptionsReaders.ContainsKey(numericalEngineTypeName))
                calcOptionsReaders[numericalEngineTypeName] = NewScenarioComparisonCalculationOptionsReader(ComparisonID, numericalEngineTypeName);
            return calcOptionsReaders[numericalEngineTypeName];
        }

        /// <summary>
        /// Each factory method is called at most once per key per instance, from the matching Get
        /// method.
        /// </summary>
        protected abstract IScenarioComparisonCalculationOptionsReader NewScenarioComparisonCalculationOptionsReader(int comparisonID, string numericalEngineTypeName);

        protected abstract IScenarioComparisonAlternativeTypeReader NewAlternativeTypeReader(int comparisonID, int alternativeTypeID);

        /// <summary>
        /// The string-keyed cache uses the default case-sensitive comparer, so names that differ
        /// only in case get separate readers.
        /// </summary>
        IDictionary<string, IScenarioComparisonCalculationOptionsReader> calcOptionsReaders = new Dictionary<string, IScenarioComparisonCalculationOptionsReader>();
        IDictionary<int, IScenarioComparisonAlternativeTypeReader> altTypeReaders = new Dictionary<int, IScenarioComparisonAlternativeTypeReader>();

        protected int ComparisonID
        {
            get { return comparisonID; }
        }

        protected Syrofen.ScenarioComparison.Domain.DataObjects.IScenarioComparisonResultConnectionDataBroker ResultConnectionDataBroker
        {
            get { return resultConnectionDataBroker; }
        }

        protected IDomainDataSet DomainDataSet
        {
            get { return domainDataSet; }
        }
    }
}
