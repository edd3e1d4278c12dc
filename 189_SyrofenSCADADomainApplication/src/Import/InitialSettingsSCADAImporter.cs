/*
 * Builds the action list for an initial-settings SCADA import. For each requested SCADA element,
 * it reads the target attribute stored in the source scenario's SCADA alternative and creates the
 * matching action class. The base SCADAImporter calls LoadImportActions from DoSCADAImport and
 * then executes the returned actions in order. This class contributes only that list and the
 * localized start and finish log messages.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain.Application.Import
    {
    public class InitialSettingsSCADAImporter : SCADAImporter
        {
        /// <summary>
        /// The observer is kept and handed to every action this importer creates.
        /// </summary>
        public InitialSettingsSCADAImporter(IDomainDataSet domainDataSet, IScadaAdapter scadaAdapter, ISCADAImportActionObserver actionObserver)
            : base(domainDataSet, scadaAdapter)
            {
            ActionObserver = actionObserver;
            }

        protected override string OnProcessStartedMessage
            {
            get { return TextManager.Current["SCADAImporter_InitialSettingsImport_Started"]; }
            }

        protected override string OnProcessFinishedMessage
            {
            get { return TextManager.Current["SCADAImporter_InitialSettingsImport_Complete"]; }
            }

        private ISCADAImportActionObserver ActionObserver { get; set; }

        /// <summary>
        /// A null ID collection means every SCADA element in the data set. The one statistics
        /// object and the one observer go to every action, so all their results gather in a single
        /// ImportStatistics.
        /// </summary>
        protected override IList<ImportActionBase> LoadImportActions(HmIDCollection scadaElementIds, int sourceScenarioId,
            SCADAImportType scadaImportType, System.DateTime referenceDateTime, ISCADAImportTarget scadaImportTarget, bool ignoreInactiveElements, ImportStatistics importStatistics)
            {
            if (scadaElementIds == null)
                {
                scadaElementIds = DomainDataSet.DomainElementManager((int)DomainElementType.ScadaElementManager).ElementIDs();
                }

            // Capacity is the number of requested IDs, but skipped IDs make the returned list
            // shorter.
            IList<ImportActionBase> importActions = new List<ImportActionBase>(scadaElementIds.Count);

            // The scenario ID must name a scenario; otherwise the cast yields null and the next
            // line throws a NullReferenceException.
            IScenario sourceScenario = DomainDataSet.ScenarioManager.Element(sourceScenarioId) as IScenario;
            int scadaAlternativeId = sourceScenario.AlternativeID((int)AlternativeType.ScadaAlternative);
            // The target attribute field is taken once from the SCADA alternative that the source
            // scenario references, and then queried per element inside the loop.
            IField scadaTargetAttributeField = (DomainDataSet.AlternativeManager((int)AlternativeType.ScadaAlternative).Element(scadaAlternativeId) as IAlternative).AlternativeField("TargetAttribute", (int)DomainElementType.ScadaElementManager);
            foreach (int scadaElementId in scadaElementIds)
                {
                // IDs of zero or below, and IDs of elements that do not exist, are skipped without
                // creating an action.
                if (scadaElementId > 0 && DomainDataSet.DomainElementManager((int)DomainElementType.ScadaElementManager).Exists(scadaElementId))
                    {
                    ImportActionBase importAction = null;
                    // The stored value is converted to int and cast to the enum. The cast accepts
                    // any integer, so a value outside the cases below reaches default.
                    TargetAttribute targetAttribute = (TargetAttribute)System.Convert.ToInt32(scadaTargetAttributeField.GetValue(scadaElementId));
                    switch (targetAttribute)
                        {
                        // Each attribute picks one action class, and related attributes share one.
                        // For example, Pressure, SuctionPressure and DischargePressure all become
                        // a PressureImportAction, and the four level, tank level, percent-full and
                        // volume attributes all become a LevelImportAction.
                        case TargetAttribute.FCValveSetting:
                            importAction = new FlowSettingImportAction(DomainDataSet, sourceScenarioId, scadaElementId, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, ActionObserver);
                            break;
                        case TargetAttribute.Discharge:
                            importAction = new FlowImportAction(DomainDataSet, sourceScenarioId, scadaElementId, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, ActionObserver);
                            break;
                        case TargetAttribute.Pressure:
                        case TargetAttribute.SuctionPressure:
                        case TargetAttribute.DischargePressure:
                            importAction = new PressureImportAction(DomainDataSet, sourceScenarioId, scadaElementId, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, ActionObserver);
                            break;
                        case TargetAttribute.Level:
                        case TargetAttribute.TankLevel:
                        case TargetAttribute.TankPercentFull:
                        case TargetAttribute.TankVolume:
                            importAction = new LevelImportAction(DomainDataSet, sourceScenarioId, scadaElementId, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, ActionObserver);
                            break;
                        case TargetAttribute.ConstituentConcentration:
                            importAction = new ConstituentConcentrationImportAction(DomainDataSet, sourceScenarioId, scadaElementId, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, ActionObserver);
                            break;
                        case TargetAttribute.PipeStatus:
                            importAction = new PipeStatusImportAction(DomainDataSet, sourceScenarioId, scadaElementId, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, ActionObserver);
                            break;
                        case TargetAttribute.PumpSetting:
                            importAction = new PumpSettingImportAction(DomainDataSet, sourceScenarioId, scadaElementId, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, ActionObserver);
                            break;
                        case TargetAttribute.PumpStatus:
                            importAction = new PumpStatusImportAction(DomainDataSet, sourceScenarioId, scadaElementId, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, ActionObserver);
                            break;
                        case TargetAttribute.PressureValveSetting:
                            importAction = new PressureValveSettingImportAction(DomainDataSet, sourceScenarioId, scadaElementId, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, ActionObserver);
                            break;
                        case TargetAttribute.TCValveSetting:
                            importAction = new ThrottleValveSettingImportAction(DomainDataSet, sourceScenarioId, scadaElementId, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, ActionObserver);
                            break;
                        case TargetAttribute.ValveStatus:
                            importAction = new ValveStatusImportAction(DomainDataSet, sourceScenarioId, scadaElementId, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, ActionObserver);
                            break;
                        // Plain, suction, discharge and tank hydraulic grade all map to the same
                        // action.
                        case TargetAttribute.HydraulicGrade:
                        case TargetAttribute.SuctionHydraulicGrade:
                        case TargetAttribute.DischargeHydraulicGrade:
                        case TargetAttribute.TankHydraulicGrade:
                            importAction = new HydraulicGradeImportAction(DomainDataSet, sourceScenarioId, scadaElementId, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, ActionObserver);
                            break;
                        case TargetAttribute.RelativeClosure:
                            importAction = new RelativeClosureImportAction(DomainDataSet, sourceScenarioId, scadaElementId, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, ActionObserver);
                            break;
                        // These four attributes still produce an action, of the null-attribute
                        // kind, rather than being skipped, so the element keeps an entry in the
                        // list.
                        case TargetAttribute.NullAttribute:
                        case TargetAttribute.Demand:
                        case TargetAttribute.Velocity:
                        case TargetAttribute.Age:
                            importAction = new NullAttributeImportAction(DomainDataSet, sourceScenarioId, scadaElementId, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, ActionObserver);
                            break;
                        // An unknown attribute aborts the whole load with an exception, and
                        // actions built before it are lost since the list is never returned.
                        default:
                            throw new System.Exception("Unknown TargetAttribute in InitialSettingsSCADAImporter::LoadImportActions");
                        }

                    // Never null here, because every case assigns importAction and default throws.
                    importActions.Add(importAction);
                    }
                }

            // The order follows the ID collection, and the base class executes the actions in this
            // order.
            return importActions;
            }
        }
    }
