/*
 * Builds an extended-period results table for one network element and turns that table into a
 * printable report. The constructor only stores the element id and type id. The first read of
 * EPSResultsTableEditorModel builds the table: it reads the active scenario, stores that
 * scenario's numerical engine name in a field, picks the result columns for the element type, and
 * fetches the scenario's time steps in hours. NewReportModel wraps that same cached table in a
 * one-section report. Dispose releases the table if it was ever built.
 */
#region Namespaces

#region Fremont Nameaspaces

using Syrofen.Domain;
using Syrofen.Drawing;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Reporting;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;

#endregion

#region .NET Namespaces


#endregion

#endregion

namespace Syrofen.Water.Forms.Application.Components
{
    /// <summary>
    /// Tied to a single element for its whole life, since both ids are set only in the constructor.
    /// </summary>
    public class EPSResultsFormModel : SyrofenFormModel
    {
        #region Fields

        private int m_intElementId;
        /// <summary>
        /// Cast to DomainElementType to choose the column set, and also used to look up the type's
        /// display name and its Label field.
        /// </summary>
        private int m_intElementTypeId;
        /// <summary>
        /// Null until EPSResultsTableEditorModel is first read, and null again after Dispose.
        /// </summary>
        private ITableEditorModel m_epsResultsEditorModel;
        /// <summary>
        /// Engine type name of the active scenario, written by NewEPSResultsTableEditorModel; every
        /// result-field builder except CustomerNodeFields passes it to ResultField, so it is null
        /// if a builder runs before that method sets it.
        /// </summary>
        private string EPSCalculationEngine;
        #endregion

        #region Constructors

        public EPSResultsFormModel(IApplicationModel aapplicationModel, int elementId, int elementTypeId) :
            base("EPSResultsFormModel", aapplicationModel)
        {
            m_intElementId = elementId;
            m_intElementTypeId = elementTypeId;
        }

        #endregion

        #region Methods

        public override void Dispose()
        {
            // The table is disposed only if the lazy property ever built it; clearing the
            // reference means a later read of EPSResultsTableEditorModel would build a new one.
            if (m_epsResultsEditorModel != null) { m_epsResultsEditorModel.Dispose(); }
            m_epsResultsEditorModel = null;
            base.Dispose();
        }

        /// <summary>
        /// The label is used as both the generator title and the section title; reading
        /// EPSResultsTableEditorModel here builds the table if nothing has yet, so the report and
        /// the form share one model.
        /// </summary>
        public IReportModel NewReportModel(string label)
        {
            IReportGenerator reportGenerator = new Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator("EPSResultsTable", label, 0, 0);
            ITableReportSection reportSection = new XtraReportCollectionSection("EPSResultsTable", label, reportGenerator, EPSResultsTableEditorModel);
            // A flat bordered table: no page break before it and no group header; column widths
            // are in characters and wide tables wrap.
            reportSection.AddPageBreak = false;
            reportSection.DisplayGroupHeader = false;
            reportSection.UseBorders = true;
            reportSection.UseColumnWidthInCharacters = true;
            reportSection.UseGroupHeader = false;
            reportSection.WrapTable = true;
            reportGenerator.ReportSections.Add(reportSection);
            // The report model takes a collection of generators, though only this one is added.
            ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();
            reportGenerators.Add(reportGenerator);

            return new Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Builds and caches the table on first read; the scenario, engine and time steps are read
        /// only during that build, and later reads return the same model.
        /// </summary>
        public ITableEditorModel EPSResultsTableEditorModel
        { get { if (m_epsResultsEditorModel == null) { m_epsResultsEditorModel = NewEPSResultsTableEditorModel(); } return m_epsResultsEditorModel; } }

        public override string Label
        {
            // Formats the EPSResultsTableTitle text with two arguments: the translated name of the
            // element type and the element's own label.
            get { return TextManager.Current["EPSResultsTableTitle", TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(ElementTypeId)], GetElementLabel(ElementId, ElementTypeId)]; }
        }
        #endregion

        #region Private methods
        private ITableEditorModel NewEPSResultsTableEditorModel()
        {
            // The scenario id is read once and also given to the list manager, so the rows come
            // from the scenario that is active at build time.
            int scenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
            // Must run before GetEPSResultFields, because the field builders pass
            // EPSCalculationEngine to ResultField.
            EPSCalculationEngine = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            FieldCollection epsResultFields = GetEPSResultFields(ElementTypeId);
            // The time steps come from the result manager of the same engine, in hours, so the
            // times and the columns come from one engine.
            double[] timeSteps = scenario.ResultManager(EPSCalculationEngine).TimeSteps(TimeUnit.Hours);
            // Combines the time steps with the chosen result fields; an element type that is not
            // listed in GetEPSResultFields gives an empty field collection here.
            TimeStepElementListManager elementListManager = new EPSResultsTimeStepElementListManager(timeSteps, scenarioId, DomainDataSet.ScenarioManager, epsResultFields);

            // The table model receives the element id and label, the list manager, the project's
            // NumericPresentationManager and the ScenarioManager.
            return new EPSResultsTableEditorModel(ElementId, GetElementLabel(ElementId, ElementTypeId), elementListManager, "EPSResultsTable", DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, DomainDataSet.ScenarioManager);
        }

        private string GetElementLabel(int elementId, int elementTypeId)
        {
            // Looks up the Label field defined for this element type and reads it for the given
            // id; the value is cast straight to string, so a non-string value throws
            // InvalidCastException.
            IField fieldLabel = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, elementTypeId);
            return (string)fieldLabel.GetValue(elementId);
        }
        private FieldCollection JunctionEPSResultFields(IDomainElementManager domainElementManager)
        {
            // Four columns in fixed order: Rendatia, pressure, pressure head and demand; hydrants
            // use this same list.
            FieldCollection epsResultsFields = new FieldCollection(5);
            epsResultsFields.Add(domainElementManager.ResultField("IdahoNodeResults_NodeRendatia", EPSCalculationEngine, "IdahoNodeResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPressureNodeResults_NodePressure", EPSCalculationEngine, "IdahoPressureNodeResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPressureNodeResults_NodePressureHead", EPSCalculationEngine, "IdahoPressureNodeResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoDemandNodeResults_NodeDemand", EPSCalculationEngine, "IdahoDemandNodeResults"));
            return epsResultsFields;
		}

        private FieldCollection PipeEPSResultFields(IDomainElementManager domainElementManager)
        {
            // Eight columns, all from the pipe result set: discharge, velocity, start and stop
            // Rendatia, start and stop pressure, headloss and headloss gradient.
            FieldCollection epsResultsFields = new FieldCollection(8);
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPipeResults_PipeDischarge", EPSCalculationEngine, "IdahoPipeResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPipeResults_PipeVelocity", EPSCalculationEngine, "IdahoPipeResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPipeResults_PipeStartRendatia", EPSCalculationEngine, "IdahoPipeResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPipeResults_PipeStopRendatia", EPSCalculationEngine, "IdahoPipeResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPipeResults_PipeStartPressure", EPSCalculationEngine, "IdahoPipeResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPipeResults_PipeStopPressure", EPSCalculationEngine, "IdahoPipeResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPipeResults_PipeHeadloss", EPSCalculationEngine, "IdahoPipeResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPipeResults_PipeHeadlossGradient", EPSCalculationEngine, "IdahoPipeResults"));
            return epsResultsFields;
		}

        /// <summary>
        /// Shared by conventional tanks and hydropneumatic tanks: isTank true adds level, pressure
        /// and storage volume, false adds the hydro tank fields. Rendatia, net inflow and outflow are
        /// always included, in that order.
        /// </summary>
        private FieldCollection TankEPSResultFields(IDomainElementManager domainElementManager, bool isTank) 
		{
            FieldCollection epsResultsFields = new FieldCollection(7);
            epsResultsFields.Add(domainElementManager.ResultField("IdahoNodeResults_NodeRendatia", EPSCalculationEngine, "IdahoNodeResults"));
            // A conventional tank gets 6 columns (Rendatia, level, pressure, volume, inflow,
            // outflow); a hydropneumatic tank gets 7, with its four hydro columns after outflow.
            if(isTank)
            {
                epsResultsFields.Add(domainElementManager.ResultField("IdahoConventionalTankResults_CalculatedTankLevel", EPSCalculationEngine, "IdahoConventionalTankResults"));
                epsResultsFields.Add(domainElementManager.ResultField("IdahoPressureNodeResults_NodePressure", EPSCalculationEngine, "IdahoPressureNodeResults"));
                epsResultsFields.Add(domainElementManager.ResultField("IdahoConventionalTankResults_CalculatedStorageVolume", EPSCalculationEngine, "IdahoConventionalTankResults"));
            }
            epsResultsFields.Add(domainElementManager.ResultField("IdahoStorageResults_NetInflow", EPSCalculationEngine, "IdahoStorageResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoStorageResults_Outflow", EPSCalculationEngine, "IdahoStorageResults"));
            if (!isTank)
            {
                epsResultsFields.Add(domainElementManager.ResultField("IdahoHydroTankResults_HydroTankCalculatedPercentFull", EPSCalculationEngine, "IdahoHydroTankResults"));
                epsResultsFields.Add(domainElementManager.ResultField("IdahoHydroTankResults_HydroTankCalculatedGasVolume", EPSCalculationEngine, "IdahoHydroTankResults"));
                epsResultsFields.Add(domainElementManager.ResultField("IdahoHydroTankResults_HydroTankCalculatedPressure", EPSCalculationEngine, "IdahoHydroTankResults"));
                epsResultsFields.Add(domainElementManager.ResultField("IdahoHydroTankResults_HydroTankCalculatedLiquidVolume", EPSCalculationEngine, "IdahoHydroTankResults"));
            }
            return epsResultsFields;
		}

        private FieldCollection SurgeTankEPSResultFields(IDomainElementManager domainElementManager)
        {
            // Like the conventional tank list, but with percent full between level and storage
            // volume and no pressure column, giving 6 columns.
            FieldCollection epsResultsFields = new FieldCollection(7);
            epsResultsFields.Add(domainElementManager.ResultField("IdahoNodeResults_NodeRendatia", EPSCalculationEngine, "IdahoNodeResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoConventionalTankResults_CalculatedTankLevel", EPSCalculationEngine, "IdahoConventionalTankResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoConventionalTankResults_CalculatedPercentFull", EPSCalculationEngine, "IdahoConventionalTankResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoConventionalTankResults_CalculatedStorageVolume", EPSCalculationEngine, "IdahoConventionalTankResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoStorageResults_NetInflow", EPSCalculationEngine, "IdahoStorageResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoStorageResults_Outflow", EPSCalculationEngine, "IdahoStorageResults"));
            return epsResultsFields;
		}

        private FieldCollection ReservoirEPSResultFields(IDomainElementManager domainElementManager)
        {
            // Three columns: Rendatia, then net inflow and outflow.
            FieldCollection epsResultsFields = new FieldCollection(3);
            epsResultsFields.Add(domainElementManager.ResultField("IdahoNodeResults_NodeRendatia", EPSCalculationEngine, "IdahoNodeResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoStorageResults_NetInflow", EPSCalculationEngine, "IdahoStorageResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoStorageResults_Outflow", EPSCalculationEngine, "IdahoStorageResults"));
            return epsResultsFields;
		}

        private FieldCollection ValveEPSResultFields(IDomainElementManager domainElementManager, bool includeVelocity)
        {
            FieldCollection epsResultsFields = new FieldCollection();
            epsResultsFields.Add(domainElementManager.ResultField("ValveResultControlStatus", EPSCalculationEngine, "IdahoValveResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoValveResults_FromHydraulicGrade", EPSCalculationEngine, "IdahoValveResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoValveResults_ToHydraulicGrade", EPSCalculationEngine, "IdahoValveResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoValveResults_ValveDischarge", EPSCalculationEngine, "IdahoValveResults"));
            // The flag only adds velocity between discharge and headloss, giving 6 columns when
            // true and 5 when false.
            if (includeVelocity)
            {
                epsResultsFields.Add(domainElementManager.ResultField("IdahoValveResults_ValveVelocity", EPSCalculationEngine, "IdahoValveResults"));
            }

            epsResultsFields.Add(domainElementManager.ResultField("IdahoValveResults_ValveHeadloss", EPSCalculationEngine, "IdahoValveResults"));
            return epsResultsFields;
		}

        private FieldCollection IsoValveEPSResultFields(IDomainElementManager domainElementManager) 
		{
            FieldCollection epsResultsFields = new FieldCollection();
            // Four columns from the isolation valve result set: Rendatia, pressure, flow and
            // velocity.
            epsResultsFields.Add(domainElementManager.ResultField("IdahoIsolationValveResults_IsoValveRENDATIA", EPSCalculationEngine, "IdahoIsolationValveResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoIsolationValveResults_IsoValvePressure", EPSCalculationEngine, "IdahoIsolationValveResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoIsolationValveResults_IsoValveFlow", EPSCalculationEngine, "IdahoIsolationValveResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoIsolationValveResults_IsoValveVelocity", EPSCalculationEngine, "IdahoIsolationValveResults"));
            return epsResultsFields;
		}

        private FieldCollection CustomerNodeFields(IDomainElementManager domainElementManager)
        {
            FieldCollection epsResultsFields = new FieldCollection();
            // Unlike every other builder, these calls use the ResultField overload without an
            // engine name, so EPSCalculationEngine plays no part here.
            epsResultsFields.Add(domainElementManager.ResultField("IdahoCustomerNodeResults_Pressure", "IdahoCustomerNodeResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoCustomerNodeResults_Rendatia", "IdahoCustomerNodeResults"));
            return epsResultsFields;
		}

        private FieldCollection HGLEPSResultField(IDomainElementManager domainElementManager)
        {
            FieldCollection epsResultsFields = new FieldCollection(1);
            // A single Rendatia column, used for the element types in GetEPSResultFields that get
            // no other results.
            epsResultsFields.Add(domainElementManager.ResultField("IdahoNodeResults_NodeRendatia", EPSCalculationEngine, "IdahoNodeResults"));
            return epsResultsFields;
		}

        private FieldCollection AirValveResultFields(IDomainElementManager domainElementManager)
        {
            FieldCollection epsResultsFields = new FieldCollection(1);
            // The same three node columns that open the junction list, without demand.
            epsResultsFields.Add(domainElementManager.ResultField("IdahoNodeResults_NodeRendatia", EPSCalculationEngine, "IdahoNodeResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPressureNodeResults_NodePressure", EPSCalculationEngine, "IdahoPressureNodeResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPressureNodeResults_NodePressureHead", EPSCalculationEngine, "IdahoPressureNodeResults"));
            return epsResultsFields;
		}

        private FieldCollection CheckValveEPSResultField(IDomainElementManager domainElementManager)
        {
            FieldCollection epsResultsFields = new FieldCollection(1);
            // One discharge column from the check valve result set.
            epsResultsFields.Add(domainElementManager.ResultField("IdahoCheckValveResults_Discharge", EPSCalculationEngine, "IdahoCheckValveResults"));
            return epsResultsFields;
		}

        private FieldCollection PumpEPSResultFields(IDomainElementManager domainElementManager)
        {
            FieldCollection epsResultsFields = new FieldCollection(8);
            // Eight columns: control status, intake and discharge grade, intake and discharge
            // pressure, discharge, pump head and relative speed.
            epsResultsFields.Add(domainElementManager.ResultField("PumpResultControlStatus", EPSCalculationEngine, "IdahoPumpResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPumpResults_IntakeGrade", EPSCalculationEngine, "IdahoPumpResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPumpResults_DischargeGrade", EPSCalculationEngine, "IdahoPumpResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPumpResults_IntakePressure", EPSCalculationEngine, "IdahoPumpResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPumpResults_DischargePressure", EPSCalculationEngine, "IdahoPumpResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPumpResults_ResultDischarge", EPSCalculationEngine, "IdahoPumpResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPumpResults_ResultPumpHead", EPSCalculationEngine, "IdahoPumpResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoPumpResults_ResultRelativeSpeed", EPSCalculationEngine, "IdahoPumpResults"));
            return epsResultsFields;
		}

        private FieldCollection VSPBEPSResultFields(IDomainElementManager domainElementManager)
        {
            // Starts from the full standard pump list and appends two battery columns, so the
            // table has 10 columns with the pump columns first.
            FieldCollection epsResultsFields = PumpEPSResultFields(domainElementManager);
            epsResultsFields.Add(domainElementManager.ResultField("IdahoBatteryResults_LeadPumpFlow", EPSCalculationEngine, "IdahoBatteryResults"));
            epsResultsFields.Add(domainElementManager.ResultField("IdahoBatteryResults_NumberOfRunningLagPumps", EPSCalculationEngine, "IdahoBatteryResults"));
            return epsResultsFields;
		}
        #endregion

        #region Properties

        private int ElementId
        { get { return m_intElementId; } }

        private int ElementTypeId
        { get { return m_intElementTypeId; } }
        #endregion

		/// <summary>
		/// Maps the element type id to its column list; it is protected virtual, so a derived form
		/// model can supply other columns. The engine name must already be set when this runs.
		/// </summary>
		protected virtual FieldCollection GetEPSResultFields(int elementTypeID)
		{
			// The domain element manager for this type supplies the ResultField lookups used by
			// every builder below.
			IDomainElementManager domainElementManager = DomainDataSet.DomainElementManager(elementTypeID);
			switch ((DomainElementType)elementTypeID)
			{
				case DomainElementType.IdahoJunctionElementManager:
				case DomainElementType.IdahoHydrantElementManager:
					return JunctionEPSResultFields(domainElementManager);
				case DomainElementType.IdahoPipeElementManager:
					return PipeEPSResultFields(domainElementManager);
				case DomainElementType.IdahoTankElementManager:
				case DomainElementType.HydropneumaticTankElementManager:
					// Both tank types share one builder; the flag is true only for the
					// conventional tank id, so a hydropneumatic tank gets the hydro columns in
					// place of level, pressure and volume.
					return TankEPSResultFields(domainElementManager, (elementTypeID == (int)DomainElementType.IdahoTankElementManager));
				case DomainElementType.IdahoReservoirElementManager:
					return ReservoirEPSResultFields(domainElementManager);
				case DomainElementType.PRVElementManager:
				case DomainElementType.PSVElementManager:
				case DomainElementType.PBVElementManager:
				case DomainElementType.FCVElementManager:
				case DomainElementType.TCVElementManager:
				case DomainElementType.GPVElementManager:
				case DomainElementType.CheckValve:
                    // These control valve types and CheckValve get the velocity column, giving 6
                    // columns.
                    return ValveEPSResultFields(domainElementManager, true);
				case DomainElementType.PressureIsolationValveElementManager:
					return IsoValveEPSResultFields(domainElementManager);
				case DomainElementType.ValveWithLinearAreaChange:
				case DomainElementType.TurbineElementManager:
				case DomainElementType.OrificeBetweenTwoPipes:
					// These three types use the valve list without velocity, giving 5 columns.
					return ValveEPSResultFields(domainElementManager, false);
				case DomainElementType.SurgeTank:
					return SurgeTankEPSResultFields(domainElementManager);
				case DomainElementType.AirValveElementManager:
					return AirValveResultFields(domainElementManager);
				case DomainElementType.SavSrvElementManager:
				case DomainElementType.RuptureDisk:
				case DomainElementType.DischargeToAtmosphere:
				case DomainElementType.PeriodicHeadFlow:
					return HGLEPSResultField(domainElementManager);
				case DomainElementType.CustomerNodeElementManager:
					return CustomerNodeFields(domainElementManager);
				case DomainElementType.StandardPumpElementManager:
					return PumpEPSResultFields(domainElementManager);
				case DomainElementType.VariableSpeedPumpBatteryElementManager:
					return VSPBEPSResultFields(domainElementManager);
				// Any type not listed gets an empty collection, which leaves the table with no
				// result columns.
				default:
					return new FieldCollection();
			}
		}

		/// <summary>
		/// Casts the current project with as and dereferences the result at once, so a project that
		/// is not an IDomainProject throws NullReferenceException here.
		/// </summary>
		protected IDomainDataSet DomainDataSet
		{ get { return ((DomainApplicationModel.ProjectManager.CurrentProject) as IDomainProject).DomainDataSet; } }

    }
}
