/*
 * Loads pond geometry for LandXML export and converts pond point coordinates from feet into the
 * export linear unit. InitializeFieldsAndReaders must run before ConvertPointValToWorkingUnit is
 * called, because it is what sets m_PondPointUnit.
 */
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{

    public class StormSewerProductPondDataLoader : DomainElementDataLoader
    {
        /// <summary>
        /// The export linear unit. It stays null until InitializeFieldsAndReaders sets it.
        /// </summary>
        private Unit m_PondPointUnit;
        /// <summary>
        /// Pond point coordinates are treated as stored in feet.
        /// </summary>
        private Unit m_PondPointBaseUnit = Unit.Feet;

        public StormSewerProductPondDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine) 
            : base(dataSet, units, hasResults, calcEngine)
        { }
        
        /// <summary>
        /// Converts from feet into the export linear unit. For example, 100 becomes 30.48 when the
        /// linear unit is metres.
        /// </summary>
        public double ConvertPointValToWorkingUnit(double val)
        {
            return m_PondPointUnit.ConvertFrom(val, m_PondPointBaseUnit);            
        }
        
        protected override void InitializeFieldsAndReaders()
        {
            int geometryAltId = this.GetAlternativeID(AlternativeType.HmiDataSetGeometryAlternative);
            int physicalAltID = this.GetAlternativeID(AlternativeType.PhysicalAlternative);

            // The reader fetches both geometry columns, but only HMIGeometry is registered as a
            // dictionary.
            var sqlStrings = new[] { "HMIGeometry", "HMIGeometryScaledArea" };
            var elementDataReader = GetDomainElementDataReader(AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.PondElementManager, sqlStrings, geometryAltId);
            AddDictionary("HMIGeometry", elementDataReader);

            m_PondPointUnit = UnitConversionManager.Current.UnitAt(this.Units.LinearUnit);
            
            // The library item keys are registered with an empty-string default, so lookups on
            // them have a value to return.
            this.AddNullDictionary<string>("LibraryItem", string.Empty);
            this.AddNullDictionary<string>("LibraryItemDescription", string.Empty);
            
        }
    }
}
