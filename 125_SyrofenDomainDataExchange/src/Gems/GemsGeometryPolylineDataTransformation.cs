/*
 * Builds the point array of a polyline from its vertex rows and converts each coordinate into the
 * field's storage unit. The constructor settles the units once. The target is the storage unit,
 * and GemsLibrary.GetGemsUnits picks the source and display units from the field attributes. Every
 * TransformValueImpl call therefore converts with the same pair, and GetDisplayUnit only returns
 * what was resolved.
 */
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.Gems
{
    /// <summary>
    /// A unitized transformation for polyline geometry: the vertex rows (X, Y) of a link, read in
    /// the GEMS units of the field, become its points in the field's storage unit.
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

        public GemsGeometryPolylineDataTransformation(IField field, System.Collections.IDictionary fieldAttributes, DataExchangeBase importer)
            : base(field, fieldAttributes, importer)
        {
            // Throws InvalidCastException unless the importer's data source is a
            // GemsImporterDataSourceBase, and the next line throws the same way unless the field
            // is an IUnitizedField.
            m_importerDataSource = (GemsImporterDataSourceBase)importer.ImporterDataSource;
            IUnitizedField unitizedField = (IUnitizedField)field;
            m_toUnit = Unit.FromIndex(unitizedField.StorageUnitIndex);
            GemsLibrary.GetGemsUnits(fieldAttributes, m_importerDataSource, unitizedField, ref m_fromUnit, ref m_displayUnit);
        }

        #region IUnitizedDataTransformation
        public virtual Unit GetDisplayUnit()
        {
            return m_displayUnit;
        }
        #endregion

        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
            // A source that is not a list, null included, gives null; an empty list gives an empty
            // array.
            System.Collections.IList rows = sourceValue as System.Collections.IList;
            if (rows == null)
                return null;
            GeometryPoint[] points = new GeometryPoint[rows.Count];
            for (int i = 0; i < rows.Count; i++)
            {
                object[] xy = (object[])rows[i];
                points[i] = new GeometryPoint(m_toUnit.ConvertFrom(System.Convert.ToDouble(xy[0]), m_fromUnit),
                    m_toUnit.ConvertFrom(System.Convert.ToDouble(xy[1]), m_fromUnit));
            }
            return points;
        }
    }
}
