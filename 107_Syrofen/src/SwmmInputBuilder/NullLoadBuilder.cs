/*
 * A load builder that produces no loads: both field setup steps are empty and BuildLoads does
 * nothing but call the base ClearState. Every other override throws NotSupportedException, so any
 * base code that reaches the load-type checks, field names or pattern validation through this
 * builder fails at once rather than writing anything. It can stand in wherever a LoadBuilderBase
 * is required but no loads should be built.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SwmmInputBuilder
{
    public class NullLoadBuilder : LoadBuilderBase
    {
        public NullLoadBuilder(IDomainDataSet domainDataSet)
            : base(domainDataSet)
        {
        }

        protected override void InitializeFields()
        {
        }

        protected override void InitializeCollectionFields()
        {
        }

        /// <summary>
        /// Ignores the loads, hydrograph data, element ID and element type; only ClearState runs.
        /// </summary>
        public override void BuildLoads(ICollectionFieldListManager loads, ICollectionFieldListManager hydrographData, int elementID, DomainElementType domType)
        {
            ClearState();
        }

        /// <summary>
        /// BuildLoads here never consults a load type, so these throwing members are reached only
        /// if other base code calls them directly.
        /// </summary>
        protected override bool IsPatternType(int loadType)
        {
            throw new NotSupportedException();
        }

        protected override bool IsHydrograph(int loadType)
        {
            throw new NotSupportedException();
        }

        protected override string LoadCollectionName
        {
            get { throw new NotSupportedException(); }
        }

        protected override string HydrographIndex
        {
            get { throw new NotSupportedException(); }
        }

        protected override string PatternBaseFlow
        {
            get { throw new NotSupportedException(); }
        }

        protected override string PatternID
        {
            get { throw new NotSupportedException(); }
        }

        protected override string LoadType
        {
            get { throw new NotSupportedException(); }
        }

        protected override bool ValidateSwmmPatternForLoadType(CachedPattern patternData)
        {
            throw new NotSupportedException();
        }

        protected override string Hydrograph_Index
        {
            get { throw new NotSupportedException(); }
        }

        protected override string Hydrograph_Time
        {
            get { throw new NotSupportedException(); }
        }

        protected override string Hydrograph_Flow
        {
            get { throw new NotSupportedException(); }
        }
    }
}
