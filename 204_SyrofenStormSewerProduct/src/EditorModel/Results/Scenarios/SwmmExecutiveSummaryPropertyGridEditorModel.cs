/*
 * Builds a property-grid view of one SWMM executive summary that shows a single section at a time.
 * A caller picks the section with SetActiveSection and then calls FilteredFieldDefinitions. That
 * method looks the section up in a lazily built map from section to field names and collects the
 * matching field definitions, always led by the "Label" field. The map is built once, on first
 * access, and is then shared by every later call. The filtered list is rebuilt from scratch on
 * each call and kept in a field that the helper methods append to. Several field names appear in
 * more than one section, so the same definition can show up under different sections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.StormSewerProduct.EditorModel.Results.Scenarios;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Calculations.SWMM5;

namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class SwmmExecutiveSummaryPropertyGridEditorModel : SwmmExecutitveSummaryEditorModel, IPropertyGridEditorModel
    {
        /// <summary>
        /// Six sections, each given its own field list in InitializeSectionMap; RunMetrics is the
        /// zero value, so it is the active section until SetActiveSection is called.
        /// </summary>
        public enum ExecutiveSummarySectionsEnum
        {
            RunMetrics,
            RoutingSummary,
            RunoffSummary,
            SystemStats,
            ProcessModels,
            AnalysisOptions
        }

        /// <summary>
        /// Only SetActiveSection writes this, and it is read each time the filtered list is built,
        /// so changing it has no effect on a list already returned.
        /// </summary>
        ExecutiveSummarySectionsEnum _CurrentSectionType;
        /// <summary>
        /// Null until SectionToFieldMap is first read; after that it is built once and never
        /// cleared.
        /// </summary>
        Dictionary<ExecutiveSummarySectionsEnum, IList<string>> _SectionToFieldMap = null;
        /// <summary>
        /// Null until FilteredFieldDefinitions runs; ApplyFieldToList and
        /// ApplyFieldToListReturningValue append to whatever list this holds, so they need that
        /// call to have happened first.
        /// </summary>
        ArrayList _CurrentFilteredFields = null;


        /// <summary>
        /// Passes every argument straight to the base summary model and adds no state of its own.
        /// </summary>
        public SwmmExecutiveSummaryPropertyGridEditorModel(int id,
            IModelingElementManager manager, NumericPresentationManager npm,
            DomainElementEventChannel channel, IDomainProject project)
            : base(id, manager, npm, channel, project)
        { }

        /// <summary>
        /// Returns a fresh list for the active section: the "Label" definition first, then the
        /// section's definitions in the order they were registered. For AnalysisOptions that is 1 +
        /// 17 = 18 entries; for RunMetrics it is 1 + 4 = 5.
        /// </summary>
        public IList FilteredFieldDefinitions()
        {
            // A new list replaces the previous one, so a list handed out earlier is not changed by
            // later calls; the capacity of the full definition count is only a size hint.
            _CurrentFilteredFields = new ArrayList(FieldDefinitions.Count);

            // Label is added ahead of the section fields so it is always the first entry, whatever
            // section is active.
            ApplyFieldToList("Label");
            ApplySectionFields();

            return _CurrentFilteredFields;
        }

        /// <summary>
        /// Appends the active section's definitions; reading SectionToFieldMap here is what
        /// triggers the one-time map build on the first call.
        /// </summary>
        void ApplySectionFields()
        {
            // Each of the six enum values has an entry, so the lookup finds a list for any
            // declared section.
            foreach (string field in SectionToFieldMap[_CurrentSectionType])
            {
                ApplyFieldToList(field);
            }
        }

        /// <summary>
        /// Adds the definition looked up by name without checking what the lookup returned.
        /// </summary>
        void ApplyFieldToList(string fieldName)
        {
            _CurrentFilteredFields.Add(FieldDefinitionNamed(fieldName));
        }

        /// <summary>
        /// Same as ApplyFieldToList, but it also hands back the definition's current value to a
        /// caller that needs both.
        /// </summary>
        object ApplyFieldToListReturningValue(string fieldName)
        {
            // The cast throws if the definition found is not an IBindingFieldDefinition, before
            // anything is added to the list.
            IBindingFieldDefinition fieldDef = (IBindingFieldDefinition)FieldDefinitionNamed(fieldName);

            _CurrentFilteredFields.Add(fieldDef);
            return fieldDef.Value;
        }

        /// <summary>
        /// Builds the map the first time it is read and returns the same dictionary afterwards.
        /// </summary>
        Dictionary<ExecutiveSummarySectionsEnum, IList<string>> SectionToFieldMap
        {
            get
            {
                if (_SectionToFieldMap == null)
                {
                    InitializeSectionMap();
                }

                return _SectionToFieldMap;
            }
        }

        /// <summary>
        /// Only records the choice; the grid sees the new section after FilteredFieldDefinitions is
        /// called again.
        /// </summary>
        public void SetActiveSection(ExecutiveSummarySectionsEnum sectionType)
        {
            _CurrentSectionType = sectionType;
        }

        /// <summary>
        /// Registers every section's field names in display order; each AddFieldToSectionMap call
        /// appends to the end of that section's list, so the order of these lines is the order of
        /// the rows.
        /// </summary>
        void InitializeSectionMap()
        {
            // Must be assigned before the first AddFieldToSectionMap call, because that method
            // reads the field directly and then goes through the property, which would otherwise
            // start the build again. Capacity 6 matches the six sections.
            _SectionToFieldMap =
                new Dictionary<ExecutiveSummarySectionsEnum, IList<string>>(6);
            
            // RunMetrics gathers four headline values that also appear in RoutingSummary,
            // RunoffSummary and SystemStats.
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunMetrics, "SwmmFlowRouting_FlowContinuityError");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunMetrics, "SwmmRunoff_RunoffQuantityContinuity");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunMetrics, "SwmmSysStats_AverageIterationPerStep");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunMetrics, "SwmmSysStats_PercentNotConverging");

            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.ProcessModels, "SwmmCalcSummary_RunsRainfallRunoff");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.ProcessModels, "SwmmCalcSummary_RunsRDII");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.ProcessModels, "SwmmCalcSummary_RunsSnowmelt");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.ProcessModels, "SwmmCalcSummary_RunsGroundwater");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.ProcessModels, "SwmmCalcSummary_RunsFlowRouting");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.ProcessModels, "SwmmCalcSummary_RunsQuality");

            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_SwmmInfiltrationMethod");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_FlowRoutingMethod");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_StartDate");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_StartTime");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_StopDate");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_StopTime");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_Duration");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_StartDryDays");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_OutputIncrement");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_SwmmHydrologicIncrement");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_DryStep");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_RouteStep");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_AllowsPonding");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_HasVariableTimeStep");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_MaxTrials");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_HeadTolerance");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.AnalysisOptions, "SwmmCalcSummary_ThreadCount");
            // SystemStats repeats the iteration and convergence fields already listed under
            // RunMetrics.
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.SystemStats, "SwmmSysStats_MinimumTimeStep");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.SystemStats, "SwmmSysStats_AverageTimeStep");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.SystemStats, "SwmmSysStats_MaxTimeStep");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.SystemStats, "SwmmSysStats_PercentSteadyState");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.SystemStats, "SwmmSysStats_AverageIterationPerStep");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.SystemStats, "SwmmSysStats_PercentNotConverging");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RoutingSummary, "SwmmFlowRouting_DryWeatherInflow");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RoutingSummary, "SwmmFlowRouting_WetWeatherInflow");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RoutingSummary, "SwmmFlowRouting_GroundwaterInflow");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RoutingSummary, "SwmmFlowRouting_RDIIInflow");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RoutingSummary, "SwmmFlowRouting_ExtInflow");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RoutingSummary, "SwmmFlowRouting_ExtOutflow");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RoutingSummary, "SwmmFlowRouting_FloodLoss");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RoutingSummary, "SwmmFlowRouting_EvapLoss");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RoutingSummary, "SwmmFlowRouting_ExfilLoss");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RoutingSummary, "SwmmFlowRouting_InitialStoredVolume");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RoutingSummary, "SwmmFlowRouting_FinalStoredVolume");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RoutingSummary, "SwmmFlowRouting_FlowContinuityError");
            
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunoffSummary, "SwmmRunoff_TotalPrecipitation");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunoffSummary, "SwmmRunoff_OutfallRunon");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunoffSummary, "SwmmRunoff_EvapLoss");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunoffSummary, "SwmmRunoff_InfilLoss");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunoffSummary, "SwmmRunoff_SurfaceRunoff");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunoffSummary, "SwmmRunoff_InitialLIDStorage");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunoffSummary, "SwmmRunoff_LIDDrain");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunoffSummary, "SwmmRunoff_InitialSnowCover");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunoffSummary, "SwmmRunoff_SnowRemoved");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunoffSummary, "SwmmRunoff_FinalSnowCover");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunoffSummary, "SwmmRunoff_FinalStorage");
            AddFieldToSectionMap(ExecutiveSummarySectionsEnum.RunoffSummary, "SwmmRunoff_RunoffQuantityContinuity");
        }

        /// <summary>
        /// Appends a name to a section's list and creates the list on the first name for that
        /// section; a name repeated within one section would be added twice.
        /// </summary>
        void AddFieldToSectionMap(ExecutiveSummarySectionsEnum sectionType, string fieldLabel)
        {
            if (_SectionToFieldMap.ContainsKey(sectionType))
            {
                // By this point the field is non-null, so the property just returns it without
                // re-entering InitializeSectionMap.
                SectionToFieldMap[sectionType].Add(fieldLabel);
            }
            else
            {
                List<string> labelList = new List<string>();
                labelList.Add(fieldLabel);
                SectionToFieldMap.Add(sectionType, labelList);
            }
        }
    }
}
