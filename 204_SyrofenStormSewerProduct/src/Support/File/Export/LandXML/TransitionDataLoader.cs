/*
 * Loads ground elevation for transitions. If the data set type has no Transition element type, it
 * reads the manhole element type instead. Top elevation and the set-top-to-ground flag are
 * registered only when the Transition type exists.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class TransitionDataLoader : DomainElementDataLoader
    {
        public TransitionDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine) 
            : base(dataSet, units, hasResults, calcEngine)
        { }

        protected override void InitializeFieldsAndReaders()
        {
            var physicalAlternativeID = this.GetAlternativeID(AlternativeType.PhysicalAlternative);

            int type;
            if (this.DomainDataSet.DomainDataSetType().DomainElementTypeExists((int)DomainElementType.Transition))
            {
                type = (int)DomainElementType.Transition;
            }
            else if (this.DomainDataSet.DomainDataSetType().DomainElementTypeExists((int)DomainElementType.Transition))
            {
                type = (int)DomainElementType.Transition;
            }
            else
            {
                // If the Transition element type does not exist, ground elevation is read from the
                // manhole element type.
                type = (int)DomainElementType.ManholeElementManager;
            }
            // The working unit is set before GetValues, so the ground values are in the export
            // elevation unit.
            var field = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, type, physicalAlternativeID);
            ((IUnitizedField)field).WorkingUnitIndex = Units.ElevationUnit;
            var values = field.GetValues();
            AddDictionary("Physical_GroundElevation", values);

            // Without a Transition element type, the top elevation keys are never registered.
            if (this.DomainDataSet.DomainDataSetType().DomainElementTypeExists((int)DomainElementType.Transition))
            {
                string[] sqlStrings = new[] { "Physical_TopElevation", "Physical_SetTopToGroundElevation" };
                IAlternativeRecordDataReader elementDataReader = GetDomainElementDataReader(AlternativeType.PhysicalAlternative, 
                    DomainElementType.Transition, sqlStrings, physicalAlternativeID);
                // Each column is pulled out of the shared reader by name and registered under that
                // same name.
                AddDictionary("Physical_TopElevation", elementDataReader.GetValues("Physical_TopElevation"));
                AddDictionary("Physical_SetTopToGroundElevation", elementDataReader.GetValues("Physical_SetTopToGroundElevation"));
            }
        }
    }
}
