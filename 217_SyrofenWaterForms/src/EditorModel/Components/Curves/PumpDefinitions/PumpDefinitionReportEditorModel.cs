/*
 * Supplies report content for a single pump definition. ReportFieldDefinitions gives a flat list
 * of fields, and NewReportGenerator builds a sectioned report from the same fields. Both branch
 * the same way: on the pump definition type, on the efficiency type, on the variable-speed flag
 * and, for the report only, on whether transient data was supplied. A change to one method's
 * branching usually needs the same change in the other, or the two will list different fields.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
	public class PumpDefinitionReportEditorModel : PumpDefinitionEditorModel, IReportEditorModelEx
	{			
		/// <summary>
		/// The transient data object is passed to the base and also kept here. Its presence alone
		/// decides whether the report gets the transient fields section.
		/// </summary>
		public PumpDefinitionReportEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager, IApplicationModel aapplicationModel, int aintPosition, ITransientPumpDefinitionData iTransientPumpDefinitionData)
			: base(amanager, anpm, achannel, aundomanager, aapplicationModel, iTransientPumpDefinitionData)
		{
			Position = aintPosition;
            m_iTransientPumpDefinitionData = iTransientPumpDefinitionData;
        }

		#region Public methodsP
		
		/// <summary>
		/// Always starts with id, label, notes and the pump definition type. Type-specific curve
		/// fields follow, then efficiency fields, then motor efficiency and the variable-speed
		/// flag. The speed efficiency curve comes last and only for variable-speed drives.
		/// </summary>
		public override IList ReportFieldDefinitions()
		{
			IList defs = new ArrayList(FieldDefinitions.Count);
			
			defs.Add(FieldDefinitionNamed("ElementID"));
			defs.Add(FieldDefinitionNamed("Label"));
			defs.Add(FieldDefinitionNamed("Notes"));

			IBindingFieldDefinition pumpDefinitionType = BindingFieldDefinitionNamed("PumpDefinitionType");
			defs.Add(pumpDefinitionType);

			// Design point, standard and both extended types share the shutoff, design and
			// max-operating fields. Only the two extended types add the max-extended pair, and a
			// value not listed adds nothing.
			switch ((PumpDefinitionTypeEnum)pumpDefinitionType.Value)
			{
				case PumpDefinitionTypeEnum.ConstantPowerType:
					defs.Add(FieldDefinitionNamed("ConstantPowerType_PumpPower"));
					break;
				case PumpDefinitionTypeEnum.DesignPointType:
				case PumpDefinitionTypeEnum.StandardType:
                case PumpDefinitionTypeEnum.StandardExtendedType:
                case PumpDefinitionTypeEnum.CustomExtendedType:
					defs.Add(FieldDefinitionNamed("ShutoffDischarge"));
					defs.Add(FieldDefinitionNamed("ShutoffHead"));
					defs.Add(FieldDefinitionNamed("DesignDischarge"));
					defs.Add(FieldDefinitionNamed("DesignHead"));
					defs.Add(FieldDefinitionNamed("MaxOperatingDischarge"));
					defs.Add(FieldDefinitionNamed("MaxOperatingHead"));
                    if ((PumpDefinitionTypeEnum)pumpDefinitionType.Value == PumpDefinitionTypeEnum.StandardExtendedType || (PumpDefinitionTypeEnum)pumpDefinitionType.Value == PumpDefinitionTypeEnum.CustomExtendedType) {
						defs.Add(FieldDefinitionNamed("CustomExtendedType_MaxExtendedDischarge"));
						defs.Add(FieldDefinitionNamed("CustomExtendedType_MaxExtendedHead"));
					}
					break;
				case PumpDefinitionTypeEnum.MultiplePointType:
					defs.Add(FieldDefinitionNamed("PumpCurve"));
					break;
			}

			IBindingFieldDefinition pumpEfficiencyType = BindingFieldDefinitionNamed("PumpEfficiencyType");

			// An efficiency type not listed here adds no efficiency fields. Motor efficiency and
			// the variable-speed flag are still appended below.
			switch ((PumpEfficiencyTypeEnum)pumpEfficiencyType.Value)
			{
				case PumpEfficiencyTypeEnum.ConstantEfficiencyType:
					defs.Add(FieldDefinitionNamed("ConstantEfficiencyType_PumpEfficiency"));
					break;
				case PumpEfficiencyTypeEnum.BestEfficiencyPointType:
					defs.Add(FieldDefinitionNamed("BestEfficiencyPointType_BEPEfficiency"));
					defs.Add(FieldDefinitionNamed("BestEfficiencyPointType_BEPFlow"));
					break;
				case PumpEfficiencyTypeEnum.MultipleEfficiencyPointsType:
					defs.Add(FieldDefinitionNamed("DischargeEfficiencyCurve"));
					break;
			}
			defs.Add(FieldDefinitionNamed("IdahoPumpDefinition_MotorEfficiency"));
			defs.Add(FieldDefinitionNamed("IdahoPumpDefinition_IsVariableSpeedDrive"));
			if ((bool)BindingFieldDefinitionNamed("IdahoPumpDefinition_IsVariableSpeedDrive").Value)
			{
				defs.Add(FieldDefinitionNamed("SpeedEfficiencyCurve"));
			}

			return defs;
		}

		/// <summary>
		/// This model offers no results section, so callers get null for any ids.
		/// </summary>
		public override Syrofen.Framework.Support.ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			return null;
		}

		/// <summary>
		/// Sections are added in order: element details, pump definition type, efficiency type and
		/// its fields, then the discharge efficiency curve and speed efficiency curve tables when
		/// they apply. The transient section comes last.
		/// </summary>
		public override IReportGenerator NewReportGenerator(int elementId)
		{
            IReportGenerator generator = new XtraReportGenerator(Name, TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(this.ElementTypeID)], ElementLabel], 0, elementId);
            IReportSection section = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"], generator);
			generator.ReportSections.Add(section);
			section.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
			section.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
			section.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));

            IReportSection pumpDefinitionTypeSection = new XtraReportSection("PumpDefinitionType", TextManager.Current["PumpDefinitionType"], generator);
			generator.ReportSections.Add(pumpDefinitionTypeSection);
			IBindingFieldDefinition pumpDefinitionType = BindingFieldDefinitionNamed("PumpDefinitionType");
			pumpDefinitionTypeSection.FieldDefinitions.Add(pumpDefinitionType);

			switch ((PumpDefinitionTypeEnum)pumpDefinitionType.Value)
			{
				case PumpDefinitionTypeEnum.ConstantPowerType:
					pumpDefinitionTypeSection.FieldDefinitions.Add(FieldDefinitionNamed("ConstantPowerType_PumpPower"));
					break;
				case PumpDefinitionTypeEnum.DesignPointType:
				case PumpDefinitionTypeEnum.StandardType:
                case PumpDefinitionTypeEnum.StandardExtendedType:
                case PumpDefinitionTypeEnum.CustomExtendedType:
					pumpDefinitionTypeSection.FieldDefinitions.Add(FieldDefinitionNamed("ShutoffDischarge"));
					pumpDefinitionTypeSection.FieldDefinitions.Add(FieldDefinitionNamed("ShutoffHead"));
					pumpDefinitionTypeSection.FieldDefinitions.Add(FieldDefinitionNamed("DesignDischarge"));
					pumpDefinitionTypeSection.FieldDefinitions.Add(FieldDefinitionNamed("DesignHead"));
					pumpDefinitionTypeSection.FieldDefinitions.Add(FieldDefinitionNamed("MaxOperatingDischarge"));
					pumpDefinitionTypeSection.FieldDefinitions.Add(FieldDefinitionNamed("MaxOperatingHead"));
                    if ((PumpDefinitionTypeEnum)pumpDefinitionType.Value == PumpDefinitionTypeEnum.StandardExtendedType || (PumpDefinitionTypeEnum)pumpDefinitionType.Value == PumpDefinitionTypeEnum.CustomExtendedType) {
						pumpDefinitionTypeSection.FieldDefinitions.Add(FieldDefinitionNamed("CustomExtendedType_MaxExtendedDischarge"));
						pumpDefinitionTypeSection.FieldDefinitions.Add(FieldDefinitionNamed("CustomExtendedType_MaxExtendedHead"));
					}
					break;
				case PumpDefinitionTypeEnum.MultiplePointType:
                    ITableReportSection pumpCurveSection = new XtraReportCollectionSection("PumpCurve", TextManager.Current["PumpCurve"], generator, (ICollectionFieldDefinition)FieldDefinitionNamed("PumpCurve"));
					pumpCurveSection.AddPageBreak = false;
					pumpCurveSection.DisplayGroupHeader = true;
					pumpCurveSection.UseBorders = true;
					pumpCurveSection.UseColumnWidthInCharacters = true;
					pumpCurveSection.UseGroupHeader = true;
					pumpCurveSection.WrapTable = true;
					// The pump definition type section is the last one added, so removing Count -
					// 1 drops it. For example, [details, type] becomes [details] and then
					// [details, pump curve]. A multiple-point pump therefore shows its curve table
					// in place of the type field.
					generator.ReportSections.RemoveAt(generator.ReportSections.Count - 1);
					generator.ReportSections.Add(pumpCurveSection);
					break;
			}

            // This section is named with the model's Name, not a fixed string. It is still added
            // before the efficiency tables below, so it precedes them.
            IReportSection pumpEfficiencyTypeSection = new XtraReportSection(Name, TextManager.Current["PumpEfficiencyType"], generator);
			generator.ReportSections.Add(pumpEfficiencyTypeSection);
			IBindingFieldDefinition pumpEfficiencyType = BindingFieldDefinitionNamed("PumpEfficiencyType");
			pumpEfficiencyTypeSection.FieldDefinitions.Add(pumpEfficiencyType);

			switch ((PumpEfficiencyTypeEnum)pumpEfficiencyType.Value)
			{
				case PumpEfficiencyTypeEnum.ConstantEfficiencyType:
					pumpEfficiencyTypeSection.FieldDefinitions.Add(FieldDefinitionNamed("ConstantEfficiencyType_PumpEfficiency"));
					break;
				case PumpEfficiencyTypeEnum.BestEfficiencyPointType:
					pumpEfficiencyTypeSection.FieldDefinitions.Add(FieldDefinitionNamed("BestEfficiencyPointType_BEPEfficiency"));
					pumpEfficiencyTypeSection.FieldDefinitions.Add(FieldDefinitionNamed("BestEfficiencyPointType_BEPFlow"));
					break;
				case PumpEfficiencyTypeEnum.MultipleEfficiencyPointsType:
                    ITableReportSection currentSection = new XtraReportCollectionSection("DischargeEfficiencyCurve", TextManager.Current["DischargeEfficiencyCurve"], generator, (ICollectionFieldDefinition)FieldDefinitionNamed("DischargeEfficiencyCurve"));
					currentSection.AddPageBreak = false;
					currentSection.DisplayGroupHeader = true;
					currentSection.UseBorders = true;
					currentSection.UseColumnWidthInCharacters = true;
					currentSection.UseGroupHeader = true;
					currentSection.WrapTable = true;
					generator.ReportSections.Add(currentSection);
					break;
			}
			// These go into the efficiency type section even when a curve table was added after
			// it. They are printed in that earlier section.
			pumpEfficiencyTypeSection.FieldDefinitions.Add(FieldDefinitionNamed("IdahoPumpDefinition_MotorEfficiency"));
			pumpEfficiencyTypeSection.FieldDefinitions.Add(FieldDefinitionNamed("IdahoPumpDefinition_IsVariableSpeedDrive"));
			if ((bool)BindingFieldDefinitionNamed("IdahoPumpDefinition_IsVariableSpeedDrive").Value)
			{
                ITableReportSection speedSection = new XtraReportCollectionSection("SpeedEfficiencyCurve", TextManager.Current["SpeedEfficiencyCurve"], generator, (ICollectionFieldDefinition)FieldDefinitionNamed("SpeedEfficiencyCurve"));
				speedSection.AddPageBreak = false;
				speedSection.DisplayGroupHeader = true;
				speedSection.UseBorders = true;
				speedSection.UseColumnWidthInCharacters = true;
				speedSection.UseGroupHeader = true;
				speedSection.WrapTable = true;
				generator.ReportSections.Add(speedSection);
			}

			// The section takes its title from the FullSpeed field's Category, so it is grouped
			// under the same heading as that field.
			if (m_iTransientPumpDefinitionData != null)
			{
				string category = FieldDefinitionNamed("IdahoPumpDefinition_FullSpeed").Category;
                IReportSection hammerFieldSection = new XtraReportSection("HAMMER", category, generator);
				hammerFieldSection.FieldDefinitions.Add(FieldDefinitionNamed("IdahoPumpDefinition_PumpAndMotorInertia"));
				hammerFieldSection.FieldDefinitions.Add(FieldDefinitionNamed("IdahoPumpDefinition_FullSpeed"));
				hammerFieldSection.FieldDefinitions.Add(FieldDefinitionNamed("IdahoPumpDefinition_SpecificSpeed"));
				hammerFieldSection.FieldDefinitions.Add(FieldDefinitionNamed("IdahoPumpDefinition_ReverseSpinAllowed"));
				generator.ReportSections.Add(hammerFieldSection);
			}
			return generator;
		}
		#endregion

		#region member variables
		ITransientPumpDefinitionData m_iTransientPumpDefinitionData = null;
		#endregion
	}
}
