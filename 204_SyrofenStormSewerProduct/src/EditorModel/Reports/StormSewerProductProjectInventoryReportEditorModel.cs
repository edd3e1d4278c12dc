/*
 * Builds the network inventory report for a storm sewer project: one report generator holding a
 * single section, into which a row definition is added for each domain element type in the order
 * DomainElementTypeLibrary returns them. Each type's row is followed directly by its breakdown
 * rows, if it has any. Breakdown rows exist only for conduits, catch basins, wet wells, pumps and
 * variable speed pump batteries, and only when the project holds at least one element of that
 * type. Wet well rows split elements by their physical tank section choice, and pump rows by the
 * derived pump definition type result. Each breakdown row carries a count from GetDomainSubcount
 * and an indented label read from the field's choice list.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewer.EditorModel;
using Syrofen.Support.Support;


namespace Syrofen.StormSewerProduct.EditorModel.Reports
{
    /// <summary>
    /// Only the report generator is replaced here; the project is handed straight to the base
    /// constructor.
    /// </summary>
    public class StormSewerProductProjectInventoryReportEditorModel : StormSewerProjectInventoryReportEditorModel
    {
        public StormSewerProductProjectInventoryReportEditorModel(IDomainProject project) : base(project) { }
        
        /// <summary>
        /// A fresh generator and section are built on each call, and elementId is passed only to
        /// the XtraReportGenerator constructor.
        /// </summary>
        public override IReportGenerator NewReportGenerator(int elementId)
        {
            ProjectInventoryDomainElementFieldDefinition newField = null;
            IReportGenerator reportGenerator = new XtraReportGenerator("NetworkInventory", TextManager.Current["NetworkInventory"], 0, elementId);
            IReportSection domainInventory = new XtraReportSection("DomainElementInventorySection", TextManager.Current["DomainElementInventorySection"], reportGenerator);

            // The order of this collection fixes the order of rows in the section, because each
            // type's row and its breakdown rows are appended together before the next type is
            // handled.
            DomainElementTypeCollection orderedDomainElementTypes = DomainElementTypeLibrary.GetOrderedDomainElementTypes(DomainDataSet);

            foreach (IDomainElementType orderedDomainElementType in orderedDomainElementTypes)
            {
                // The total row for a type is added even when that type has no elements; only the
                // breakdown rows are skipped in that case.
                newField = new ProjectInventoryDomainElementFieldDefinition(DomainDataSet, orderedDomainElementType.Id);
                domainInventory.FieldDefinitions.Add(newField);
                AddSubelementFields(orderedDomainElementType, domainInventory);
            }

            // The section is attached only after all of its field definitions are in place.
            reportGenerator.ReportSections.Add(domainInventory);

            return reportGenerator;
        }

        /// <summary>
        /// Dispatches on the element type id, and any type not listed in the switch gets no
        /// breakdown rows.
        /// </summary>
        private void AddSubelementFields(IDomainElementType domainElementType, IReportSection domainInventory)
        {
            // Stops early for an empty type, so a project with no wet wells gets the wet well
            // total row but none of its three tank section rows.
            if(DomainDataSet.DomainElementManager(domainElementType.Id).Count == 0) return;
            
            switch (domainElementType.Id)
            {
                case (int)DomainElementType.ConduitElementManager: AddSubconduitFields(domainInventory); break;
                case (int)DomainElementType.CatchBasinElementManager: AddSubcatchbasinFields(domainInventory); break;
                case (int)DomainElementType.WetWellElementManager: AddSubWetellFields(domainInventory); break;
                // Both pump kinds share one builder; the element type id is passed in so that each
                // count and each row belong to the right type.
                case (int)DomainElementType.PumpElementManager: AddSubPumpFields(domainInventory, (int)DomainElementType.PumpElementManager); break;
                case (int)DomainElementType.VariableSpeedPumpBatteryElementManager: AddSubPumpFields(domainInventory, (int)DomainElementType.VariableSpeedPumpBatteryElementManager); break;
            }
        }

        private void AddSubWetellFields(IReportSection domainInventory)
        {
            ProjectInventorySubelementFieldDefinition newField;
            // The wet well's physical tank section field supplies the choice list from which the
            // row labels below are read.
            IField wetWellField = DomainDataSet.FieldManager.DomainElementField("TankSection", "Physical", "WetWell");
            var wetWellLabels = ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)wetWellField, true);

            // Counts wet wells whose tank section equals the given choice; NoTank, EITank and
            // CSTank each get one row, in that order.
            int count = GetDomainSubcount((int)DomainElementType.WetWellElementManager, "TankSection", "Physical", (int)TankSectionEnum.NoTank);

            // The enum name serves as the row key, and the label is prefixed with two spaces and a
            // dash so it reads as indented under the wet well total row.
            newField = new ProjectInventorySubelementFieldDefinition(DomainDataSet, (int)DomainElementType.WetWellElementManager, TankSectionEnum.NoTank.ToString(), ("  -" + GetSubelementLabel(wetWellLabels, (int)TankSectionEnum.NoTank)), count);
            domainInventory.FieldDefinitions.Add(newField);

            count = GetDomainSubcount((int)DomainElementType.WetWellElementManager, "TankSection", "Physical", (int)TankSectionEnum.EITank);
            newField = new ProjectInventorySubelementFieldDefinition(DomainDataSet, (int)DomainElementType.WetWellElementManager, TankSectionEnum.EITank.ToString(), ("  -" + GetSubelementLabel(wetWellLabels, (int)TankSectionEnum.EITank)), count);
            domainInventory.FieldDefinitions.Add(newField);

            count = GetDomainSubcount((int)DomainElementType.WetWellElementManager, "TankSection", "Physical", (int)TankSectionEnum.CSTank);
            newField = new ProjectInventorySubelementFieldDefinition(DomainDataSet, (int)DomainElementType.WetWellElementManager, TankSectionEnum.CSTank.ToString(), ("  -" + GetSubelementLabel(wetWellLabels, (int)TankSectionEnum.CSTank)), count);
            domainInventory.FieldDefinitions.Add(newField);
        }

        private void AddSubPumpFields(IReportSection domainInventory, int elementTypeID)
        {
            ProjectInventorySubelementFieldDefinition newField;
            // Labels come from the DerivedPumpResults result field of the GravityDerivedEngine, so
            // pump rows are grouped by that derived value.
            IField pumpDefinitionTypeField = DomainDataSet.FieldManager.ResultField("PumpDefinitionType", "GravityDerivedEngine", "DerivedPumpResults");
            var pumpDefinitionTypeLabels = ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)pumpDefinitionTypeField, true);

            // This five-argument overload takes the field name, then the result group, then the
            // engine name; eight rows follow, one per listed PumpDefinitionTypeEnum value, each
            // keyed by its enum name.
            int count = GetDomainSubcount(elementTypeID, "PumpDefinitionType", "DerivedPumpResults", "GravityDerivedEngine", (int)PumpDefinitionTypeEnum.ConstantPowerType);
            newField = new ProjectInventorySubelementFieldDefinition(DomainDataSet, elementTypeID, PumpDefinitionTypeEnum.ConstantPowerType.ToString(), ("  -" + GetSubelementLabel(pumpDefinitionTypeLabels, (int)PumpDefinitionTypeEnum.ConstantPowerType)), count);
            domainInventory.FieldDefinitions.Add(newField);

            count = GetDomainSubcount(elementTypeID, "PumpDefinitionType", "DerivedPumpResults", "GravityDerivedEngine", (int)PumpDefinitionTypeEnum.GeneralPump);
            newField = new ProjectInventorySubelementFieldDefinition(DomainDataSet, elementTypeID, PumpDefinitionTypeEnum.GeneralPump.ToString(), ("  -" + GetSubelementLabel(pumpDefinitionTypeLabels, (int)PumpDefinitionTypeEnum.GeneralPump)), count);
            domainInventory.FieldDefinitions.Add(newField);

            count = GetDomainSubcount(elementTypeID, "PumpDefinitionType", "DerivedPumpResults", "GravityDerivedEngine", (int)PumpDefinitionTypeEnum.IdealPump);
            newField = new ProjectInventorySubelementFieldDefinition(DomainDataSet, elementTypeID, PumpDefinitionTypeEnum.IdealPump.ToString(), ("  -" + GetSubelementLabel(pumpDefinitionTypeLabels, (int)PumpDefinitionTypeEnum.IdealPump)), count);
            domainInventory.FieldDefinitions.Add(newField);

            count = GetDomainSubcount(elementTypeID, "PumpDefinitionType", "DerivedPumpResults", "GravityDerivedEngine", (int)PumpDefinitionTypeEnum.Off);
            newField = new ProjectInventorySubelementFieldDefinition(DomainDataSet, elementTypeID, PumpDefinitionTypeEnum.Off.ToString(), ("  -" + GetSubelementLabel(pumpDefinitionTypeLabels, (int)PumpDefinitionTypeEnum.Off)), count);
            domainInventory.FieldDefinitions.Add(newField);

            count = GetDomainSubcount(elementTypeID, "PumpDefinitionType", "DerivedPumpResults", "GravityDerivedEngine", (int)PumpDefinitionTypeEnum.OutgoingConduit);
            newField = new ProjectInventorySubelementFieldDefinition(DomainDataSet, elementTypeID, PumpDefinitionTypeEnum.OutgoingConduit.ToString(), ("  -" + GetSubelementLabel(pumpDefinitionTypeLabels, (int)PumpDefinitionTypeEnum.OutgoingConduit)), count);
            domainInventory.FieldDefinitions.Add(newField);

            count = GetDomainSubcount(elementTypeID, "PumpDefinitionType", "DerivedPumpResults", "GravityDerivedEngine", (int)PumpDefinitionTypeEnum.OutgoingGradeStructure);
            newField = new ProjectInventorySubelementFieldDefinition(DomainDataSet, elementTypeID, PumpDefinitionTypeEnum.OutgoingGradeStructure.ToString(), ("  -" + GetSubelementLabel(pumpDefinitionTypeLabels, (int)PumpDefinitionTypeEnum.OutgoingGradeStructure)), count);
            domainInventory.FieldDefinitions.Add(newField);

            count = GetDomainSubcount(elementTypeID, "PumpDefinitionType", "DerivedPumpResults", "GravityDerivedEngine", (int)PumpDefinitionTypeEnum.PumpCurve);
            newField = new ProjectInventorySubelementFieldDefinition(DomainDataSet, elementTypeID, PumpDefinitionTypeEnum.PumpCurve.ToString(), ("  -" + GetSubelementLabel(pumpDefinitionTypeLabels, (int)PumpDefinitionTypeEnum.PumpCurve)), count);
            domainInventory.FieldDefinitions.Add(newField);

            count = GetDomainSubcount(elementTypeID, "PumpDefinitionType", "DerivedPumpResults", "GravityDerivedEngine", (int)PumpDefinitionTypeEnum.ScheduledPump);
            // ScheduledPump is the last of the eight pump rows, so it ends the breakdown for that
            // pump type.
            newField = new ProjectInventorySubelementFieldDefinition(DomainDataSet, elementTypeID, PumpDefinitionTypeEnum.ScheduledPump.ToString(), ("  -" + GetSubelementLabel(pumpDefinitionTypeLabels, (int)PumpDefinitionTypeEnum.ScheduledPump)), count);
            domainInventory.FieldDefinitions.Add(newField);
        }
    }
}
