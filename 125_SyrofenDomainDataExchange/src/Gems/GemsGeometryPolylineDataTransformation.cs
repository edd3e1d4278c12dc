using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.Gems
{
    /// <summary>
    /// A unitized transformation for polyline geometry. GetDisplayUnit returns whatever
    /// m_displayUnit holds and performs no conversion itself.
    /// </summary>
    public class GemsGeometryPolylineDataTransformation :
        DataTransformationBase, IUnitizedDataTransformation
    {
        #region Fields

        protected int m_topologyAlternativeID;
        private GemsImporterDataSourceBase m_importerDataSource;
        Unit m_toUnit;
        Unit m_fromUnit;
        Unit m_displayUnit;
        #endregion

        #region IUnitizedDataTransformation
        public virtual Unit GetDisplayUnit()
        {
            return m_displayUnit;
        }
        #endregion
    }
}
