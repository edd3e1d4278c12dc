/*
 * Node data loader for junction chambers. After the base node loader runs, it replaces the default
 * ground elevation entry with the chamber's own field. It also adds the top elevation and the
 * set-top-to-ground flag. All three come from the physical alternative of the junction chamber
 * element type; the two elevations are in working elevation units and the flag is left
 * unconverted.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    /// <summary>
    /// Data Loader for StormSewerProduct Nodes.
    /// </summary>
    internal class StormSewerProductJunctionChamberDataLoader : NodeDataLoader
    {
        public StormSewerProductJunctionChamberDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine)
            : base(dataSet, units, hasResults, calcEngine)
        {

        }

        protected override void InitializeFieldsAndReaders()
        {
            // Runs first, because the ground entry removed below is added by the base loader.
            base.InitializeFieldsAndReaders();

            // Key of the physical alternative's table, shared by all three fields.
            int tableKey = GetAlternativeID(AlternativeType.PhysicalAlternative);

            //Replace the default Ground Elevation values with the junction chamber's own values
            RemoveFromDictionary("Physical_GroundElevation");

            IField groundField = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.JunctionChamberElementManager, tableKey);
            ((IUnitizedField) groundField).WorkingUnitIndex = Units.ElevationUnit;
            IDictionary groundValues = groundField.GetValues();
            AddDictionary("Physical_GroundElevation", groundValues);

            // The top elevation is read in working elevation units, like ground.
            IField rimField = DomainDataSet.FieldManager.AlternativeField("Physical_TopElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.JunctionChamberElementManager, tableKey);
            ((IUnitizedField)rimField).WorkingUnitIndex = Units.ElevationUnit;
            IDictionary rimValues = rimField.GetValues();
            AddDictionary("Physical_TopElevation", rimValues);

            // The flag has no unit, so it is read without the IUnitizedField cast.
            IField setToGroundField = DomainDataSet.FieldManager.AlternativeField("Physical_SetTopToGroundElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.JunctionChamberElementManager, tableKey);
            IDictionary setToGroundValues = setToGroundField.GetValues();
            AddDictionary("Physical_SetTopToGroundElevation", setToGroundValues);
        }
    }
}
