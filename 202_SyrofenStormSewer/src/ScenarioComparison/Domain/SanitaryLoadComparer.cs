/*
 * Specializes the shared load comparer for sanitary loading: it keeps no state of its own and only
 * answers the base class's abstract members with fixed values. Those values are the integer code
 * of the sanitary loading alternative, its name, the field that holds a load's type, and the names
 * of the hydrograph collection and load collection fields with their subfields. Its one piece of
 * logic decides which load type code counts as a hydrograph.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.ScenarioComparison.Support;

namespace Syrofen.StormSewer.ScenarioComparison.Domain
{
    public class SanitaryLoadComparer : LoadComparerBase
    {
        #region Constructors

        /// <summary>
        /// Both arguments go straight to the base constructor unchanged.
        /// </summary>
        public SanitaryLoadComparer(IDomainDataSet domainDataSet, IScenarioComparisonResultWriterCallback resultWriterCallback)
            :
            base(domainDataSet, resultWriterCallback)
        { }
        
        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Returns true for exactly one value, the integer cast of SanitaryHydrographType; every
        /// other load type code returns false.
        /// </summary>
        protected override bool IsHydrographLoadType(int loadType)
        {
            return loadType == ((int)LoadDefinitionEnum.SanitaryHydrographType);
        }

        #endregion Overrides

        #region Properties

        /// <summary>
        /// The enum value is returned as an int to match the int-typed override.
        /// </summary>
        protected override int LoadAlternativeType
        {
            get
            {
                return (int)AlternativeType.SanitaryLoadingAlternative;
            }
        }

        protected override string LoadAlternativeName
        {
            get
            {
                return "SanitaryLoading";
            }
        }

        protected override string LoadTypeFieldName
        {
            get 
            {
                return "LoadDefinition";
            }
        }

        protected override string HydrographCollectionFieldName
        {
            get 
            {
                return "SanitaryInflowHydrographCurve";
            }
        }

        /// <summary>
        /// Each of the three hydrograph subfield names is the collection field name, then an
        /// underscore and a column suffix.
        /// </summary>
        protected override string HydrographCollection_HydrographIndexFieldName
        {
            get
            {
                return "SanitaryInflowHydrographCurve_SanitaryHydIndex";
            }
        }

        protected override string HydrographCollection_HydrographTimeFieldName
        {
            get
            {
                return "SanitaryInflowHydrographCurve_SanitaryHydTime";
            }
        }

        protected override string HydrographCollection_HydrographFlowFieldName
        {
            get
            {
                return "SanitaryInflowHydrographCurve_SanitaryHydFlow";
            }
        }

        protected override string LoadCollectionFieldName
        {
            get 
            {
                return "SanitaryLoads";
            }
        }

        protected override string LoadCollection_HydrographIndexFieldName
        {
            get 
            {
                return "SanitaryHydrographType_HydrographIndex";
            }
        }

        #endregion Properties
    }
}
