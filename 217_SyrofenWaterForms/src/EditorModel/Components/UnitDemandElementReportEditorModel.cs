/*
 * Supplies the fields and report sections for a report on one unit demand element, chosen
 * according to its load type. The constructor narrows the element list to the single given id, so
 * every binding value read here comes from that element. ReportFieldDefinitions and
 * NewReportGenerator make the same selection. They take the identity fields, the unit load and the
 * load type, then the unit field for the current type. For area- and count-based types they also
 * add the population equivalent when the ReportPopEquivalent flag is set. No element results
 * section is supplied.
 */
#region Using directives

using System;
using System.Collections;
using System.ComponentModel;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Library;
#endregion

namespace Syrofen.Water.Forms.EditorModel.Components
{
    /// <summary>
    /// This is the 'Dynamic Data' version of the editor model.  This differs from the list / property editor
    /// in that it only has access to a SINGLE id.
    /// </summary>
    public class UnitDemandElementReportEditorModel : UnitDemandElementEditorModelBase, IReportEditorModelEx
    {
        public UnitDemandElementReportEditorModel(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, int id)
            : base(manager, npm, channel, undomanager, aapplicationmodel)
        {
            // Replaces whatever ids the base holds with just the given id before the position is
            // fixed.
            ElementIds.Clear();
            ElementIds.Add(id);

            // The report editor always is pointing at the first element in its list.
            Position = 0;
        }

        public override IList ReportFieldDefinitions()
        {
            //Only create the list when requested so the internal list has had a chance to get populated.
            IList rResults = new ArrayList(FieldDefinitions.Count);

            // The three identity fields, the unit load and the load type always come first, in
            // this order.
            rResults.Add(FieldDefinitionNamed(StandardModelingElementFieldID.ElementID));
            rResults.Add(FieldDefinitionNamed(StandardModelingElementFieldID.Label));
            rResults.Add(FieldDefinitionNamed(StandardModelingElementFieldID.Notes));
            rResults.Add(FieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_UnitDemandLoad_UnitLoad));
            // This adds the plain choice definition for the load type, not the enumerated "2"
            // copy.
            rResults.Add(FieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_UnitDemandLoadType));

            IBindingFieldDefinition typeBindingDef = BindingFieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_UnitDemandLoadType);
            // The current element's load type picks the remaining entries, and its bound value
            // must unbox to UnitDemandLoadTypeEnum. Example: a count-based element with the flag
            // false ends with the count load unit, six entries in all; with the flag true the
            // population equivalent makes seven.
            UnitDemandLoadTypeEnum copyType = (UnitDemandLoadTypeEnum)typeBindingDef.Value;
            switch (copyType)
            {
                case UnitDemandLoadTypeEnum.AreaBasedType:
                    rResults.Add(FieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_AreaBasedType_AreaUnit));
                    IBindingFieldDefinition popEqv = BindingFieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_ReportPopEquivalent);
                    // The population equivalent is listed only when the ReportPopEquivalent flag
                    // is true, and the value must unbox to bool.
                    if ((bool)popEqv.Value)
                    {
                        rResults.Add(FieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_PopulationEquivalent));
                    }
                    break;
                case UnitDemandLoadTypeEnum.CountUnitType:
                    rResults.Add(FieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_CountUnitType_CountLoadUnit));
                    IBindingFieldDefinition popEqv2 = BindingFieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_ReportPopEquivalent);
                    if ((bool)popEqv2.Value)
                    {
                        rResults.Add(FieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_PopulationEquivalent));
                    }
                    break;
                // Any type other than area-based or count-based gets the population unit and never
                // the population equivalent.
                default:
                    rResults.Add(FieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_PopulationBasedType_PopulationUnit));
                    break;
            }

            return rResults;
        }

        public override IReportGenerator NewReportGenerator(int elementId)
        {
            // The report title is the ReportTitle text filled with the localized type name and the
            // element label. The model name, 0 and the element id are passed to the generator.
            IReportGenerator rReturn = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(Name, TextManager.Current[TextEnum.ReportTitle, new string[] { TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID), new string[0]], ElementLabel }], 0, elementId);

            // The first section holds the identity fields: ID, label and notes.
            IReportSection sectionSummary = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection("ElementDetailsSection", TextManager.Current[TextEnum.ElementDetailsSection], rReturn);
            sectionSummary.FieldDefinitions.Add(FieldDefinitionNamed(StandardModelingElementFieldID.ElementID));
            sectionSummary.FieldDefinitions.Add(FieldDefinitionNamed(StandardModelingElementFieldID.Label));
            sectionSummary.FieldDefinitions.Add(FieldDefinitionNamed(StandardModelingElementFieldID.Notes));
            rReturn.ReportSections.Add(sectionSummary);

            IBindingFieldDefinition bindingDef = BindingFieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_UnitDemandLoad_UnitLoad);

            // The second section takes its heading from the unit-load binding's category and holds
            // the unit load followed by the load type.
            IReportSection sectionDefaultAsset = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection("UnitLoads",
                                            bindingDef.Category, rReturn);
            sectionDefaultAsset.FieldDefinitions.Add(bindingDef);
            sectionDefaultAsset.FieldDefinitions.Add(FieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_UnitDemandLoadType));

            IBindingFieldDefinition typeBindingDef = BindingFieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_UnitDemandLoadType);
            UnitDemandLoadTypeEnum copyType = (UnitDemandLoadTypeEnum)typeBindingDef.Value;
            // This branching matches ReportFieldDefinitions case by case, so a change to one
            // should be made in both to keep the report and its field list in step.
            switch (copyType)
            {
                case UnitDemandLoadTypeEnum.AreaBasedType:
                    sectionDefaultAsset.FieldDefinitions.Add(FieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_AreaBasedType_AreaUnit));
                    IBindingFieldDefinition popEqv = BindingFieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_ReportPopEquivalent);
                    if((bool)popEqv.Value)
                    {
                        sectionDefaultAsset.FieldDefinitions.Add(FieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_PopulationEquivalent));
                    }                    
                    break;
                case UnitDemandLoadTypeEnum.CountUnitType:
                    sectionDefaultAsset.FieldDefinitions.Add(FieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_CountUnitType_CountLoadUnit));
                    IBindingFieldDefinition popEqv2 = BindingFieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_ReportPopEquivalent);
                    if ((bool)popEqv2.Value)
                    {
                        sectionDefaultAsset.FieldDefinitions.Add(FieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_PopulationEquivalent));
                    }
                    break;
                default:
                    sectionDefaultAsset.FieldDefinitions.Add(FieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_PopulationBasedType_PopulationUnit));
                    break;
            }

            rReturn.ReportSections.Add(sectionDefaultAsset);

            return rReturn;
        }

        /// <summary>
        /// Returns null, so callers receive no results section for this element type.
        /// </summary>
        public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            return null;
        }
    }
}
