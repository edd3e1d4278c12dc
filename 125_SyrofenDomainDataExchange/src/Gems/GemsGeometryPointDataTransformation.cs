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
        /// No code shown here assigns m_displayUnit, so this returns whatever value the field
        /// holds.
        /// </summary>
        public virtual Unit GetDisplayUnit()
        {
            return m_displayUnit;
        }

    }
}
