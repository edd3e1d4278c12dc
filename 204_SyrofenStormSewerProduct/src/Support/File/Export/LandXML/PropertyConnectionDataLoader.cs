/*
 * Registers property connection data for the LandXML export: geometry in the linear unit, ground
 * and invert elevations in the elevation unit, the is-active field, and empty library entries. It
 * also sets the linear unit as the node point unit.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.LandXML.Import;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class PropertyConnectionDataLoader : NodeDataLoader
    {
        #region Constructors
        public PropertyConnectionDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, Boolean hasResults, String calcEngine)
            : base(dataSet, units, hasResults, calcEngine)
        {

        }
        #endregion

        #region Protected Methods
        protected override void InitializeFieldsAndReaders()
        {
            int physicalAltID = GetAlternativeID(AlternativeType.PhysicalAlternative);
            int geometryAltID = GetAlternativeID(AlternativeType.HmiDataSetGeometryAlternative);

            //Default - Geometry
            AddDictionary("HMIGeometry", AlternativeType.HmiDataSetGeometryAlternative, geometryAltID, this.Units.LinearUnit);

            //Physical - Ground Elevation, Invert Elevation           
            AddDictionary("Physical_GroundElevation", AlternativeType.PhysicalAlternative, physicalAltID, this.Units.ElevationUnit);
            AddDictionary("Physical_InvertElevation", AlternativeType.PhysicalAlternative, physicalAltID, this.Units.ElevationUnit);

            AddIsActiveFieldForType(DomainElementType.PropertyConnectionElementManager);

            // The library fields get null dictionaries holding String.Empty, not values read from
            // the model.
            AddNullDictionary("LibraryItem", String.Empty);
            AddNullDictionary("LibraryItemDescription", String.Empty);
            // The node point unit is the Unit object for the export's linear unit, the same unit
            // the geometry was read in.
            base.NodePointUnit = UnitConversionManager.Current.UnitAt(this.Units.LinearUnit);
        }

        /// <summary>
        /// Reads one alternative field of property connections, sets its working unit and registers
        /// its values under the field name. The two-argument call at the end binds to the inherited
        /// overload, not back to this method.
        /// </summary>
        private void AddDictionary(string fieldName, AlternativeType altType, int altID, UnitConversionManager.UnitIndex unit)
        {
            IField field = DomainDataSet.FieldManager.AlternativeField(fieldName, (int)altType, (int)DomainElementType.PropertyConnectionElementManager, altID);
            ((IUnitizedField)field).WorkingUnitIndex = unit;
            IDictionary hmiGeoDictionary = field.GetValues();
            AddDictionary(fieldName, hmiGeoDictionary);
        }
        #endregion
    }
}
