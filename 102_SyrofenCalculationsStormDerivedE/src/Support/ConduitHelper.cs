/*
 * Link helper for conduits that records the data set's current calculation engine name when it is
 * built. The base constructor runs first and calls InitializeFields, which reaches
 * LinkHelper.InitializeFields. That call already creates or refreshes the shared
 * DerivedEngineLibrary for this data set, so the lookup in this constructor returns the same
 * cached instance.
 */
using Syrofen.Calculations.StormDerivedEngine.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.StormDerivedEngine.Support
{
    public class ConduitHelper: LinkHelper
    {
        public ConduitHelper( IDomainDataSet domainDataSet ) : base( domainDataSet )
        {
            DerivedEngineLibrary library =
                DerivedEngineLibrary.Instance( domainDataSet );
            m_stringCurrentNumericalEngine = library.CurrentCalculationEngine;
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();
        }

        private string CurrentNumericalEngine
        {
            get
            {
                return m_stringCurrentNumericalEngine;
            }
        }

        private string m_stringCurrentNumericalEngine;
    }
}
