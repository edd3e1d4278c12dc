using Unit = Syrofen.Support.Units.Unit;

namespace  Syrofen.Domain.DataExchange.Gems
{
    /// <summary>
    /// Handles comparing GEMS datatypes with schema datatypes and performing currect data conversions
    /// </summary>
	public class GemsGeometryPointDataTransformation : DataTransformationBase, IUnitizedDataTransformation
    {
		#region Fields

        GemsImporterDataSourceBase m_importerDataSource;
        Unit m_toUnit;
        Unit m_fromUnit;
        Unit m_displayUnit;

		#endregion // Fields

        /// <summary>
        /// The source coordinates are read in the GEMS units of the field and stored in the
        /// field's storage unit.
        /// </summary>
        public GemsGeometryPointDataTransformation(Syrofen.Support.Support.IField field, System.Collections.IDictionary fieldAttributes, DataExchangeBase importer)
            : base(field, fieldAttributes, importer)
        {
            m_importerDataSource = (GemsImporterDataSourceBase)importer.ImporterDataSource;
            IUnitizedField unitizedField = (IUnitizedField)field;
            m_toUnit = Unit.FromIndex(unitizedField.StorageUnitIndex);
            GemsLibrary.GetGemsUnits(fieldAttributes, m_importerDataSource, unitizedField, ref m_fromUnit, ref m_displayUnit);
        }

        public virtual Unit GetDisplayUnit()
        {
            return m_displayUnit;
        }

        /// <summary>
        /// The source value is the X and Y columns of the element's row.
        /// </summary>
        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
            object[] xy = sourceValue as object[];
            if (xy == null || xy[0] == System.DBNull.Value || xy[1] == System.DBNull.Value)
                return null;
            return new Syrofen.Support.Support.GeometryPoint(m_toUnit.ConvertFrom(System.Convert.ToDouble(xy[0]), m_fromUnit),
                m_toUnit.ConvertFrom(System.Convert.ToDouble(xy[1]), m_fromUnit));
        }

    }
}
