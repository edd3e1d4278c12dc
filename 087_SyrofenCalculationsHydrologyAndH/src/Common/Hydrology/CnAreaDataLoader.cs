/*
 * Stands in for a calculation of type CN without loading any data. It reports CN as its
 * calculation type and adds one to CN's count in the configuration it is given. Headers come back
 * as a fresh empty list, reading yields the shared null element, and validation does nothing.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Common.Hydrology {
    public class CnAreaDataLoader : HHDomainElementLoaderBase {
        public CnAreaDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache) : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache) {
        }

        public override IList<IDataHeader> ReadHeaders(params object[] args) { return new List<IDataHeader>(); }

        public override CalculationType GetCalculationType() { return CalculationType.CN; }

        /// <summary>
        /// The count goes up even though no data is read, so this loader still shows in CN's
        /// totals.
        /// </summary>
        public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration) { configuration.IncrementCountFor(CalculationType.CN); }

        /// <summary>
        /// Returns the shared null element rather than null, so callers still get an element
        /// reference.
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args) { return HHElementBase.NULLELEMENT; }

        protected override void ValidateImpl(bool isComputing) { }
    }
}
