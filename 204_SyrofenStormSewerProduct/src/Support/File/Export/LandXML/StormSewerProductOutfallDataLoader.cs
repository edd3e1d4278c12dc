/*
 * Node loader for outfalls. After the base setup, it replaces the base ground elevation with
 * values read from the outfall element type's physical alternative, in the export elevation unit.
 * When results exist and the engine is one of four named engines, it also registers hydraulic
 * grade.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{

    public class StormSewerProductOutfallDataLoader : NodeDataLoader
    {
        public StormSewerProductOutfallDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine) 
            : base(dataSet, units, hasResults, calcEngine)
        {}

        protected override void InitializeFieldsAndReaders()
        {
            base.InitializeFieldsAndReaders();

            var alternativeID = this.GetAlternativeID(AlternativeType.PhysicalAlternative);
            // Removes the ground elevation entry that the base loaded, so the outfall-specific
            // values below take its place under the same key.
            base.RemoveFromDictionary("Physical_GroundElevation");
            var groundField = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.OutfallElementManager, alternativeID);
            ((IUnitizedField)groundField).WorkingUnitIndex = this.Units.ElevationUnit;
            // Values are read after the working unit is set, so they are in the export elevation
            // unit.
            var groundArray = groundField.GetValues();
            AddDictionary("Physical_GroundElevation", groundArray);

            if (HasResults)
            {
                AddHydraulicGradeResultFields();
            }
        }

        /// <summary>
        /// Called only when HasResults is true.
        /// </summary>
        private void AddHydraulicGradeResultFields()
        {
            string engineTypeName = this.NumericalEngineTypeName;            
            // For any engine name not listed, no hydraulic grade entry is registered.
            switch (engineTypeName)
            {
                case "CivilStormDynamicEngine":
                case "GVFPressureEngine":
                case "GVFEngine":
                case "SwmmEngine":
                    {
                        // The result field is always taken from "IxsalioProductEngine", whichever
                        // listed engine name matched.
                        IUnitizedField hydraulicGradeField = (IUnitizedField)DomainDataSet.FieldManager.ResultField("BasicHydraulicGradeResults_HydraulicGrade", "IxsalioProductEngine", "BasicHydraulicGradeResults");
                        hydraulicGradeField.WorkingUnitIndex = this.Units.ElevationUnit;
                        AddDictionary("BasicHydraulicGradeResults_HydraulicGrade", hydraulicGradeField.GetValues());
                    }
                    break;
            }
        }        
    }
}
