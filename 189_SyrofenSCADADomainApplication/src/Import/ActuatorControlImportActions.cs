/*
 * Defines the import actions for actuator values: pressure valve and throttle valve settings, pump
 * settings, relative closure, and pump and valve status. Each class passes its constructor
 * arguments unchanged to one of three bases and fills in only what that base asks for. The
 * unitized actions name the field that holds the value's SCADA unit, and the unitless ones add
 * nothing. The enumerated status actions build a table from incoming SCADA numbers to target
 * numbers and choose a ScadaValueType, both from the target element's type ID.
 */
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
    /// <summary>
    /// Imports a pressure valve setting as a unitized value; its only addition to the base is the
    /// unit field name below.
    /// </summary>
    public class PressureValveSettingImportAction : UnitizedImportActionBase
    {
        public PressureValveSettingImportAction(
            IDomainDataSet domainDataSet,
            int scenarioID, int scadaElementID, ScadaAdapter scadaAdapter,
            SCADAImportType scadaImportType, System.DateTime referenceDateTime,
            ISCADAImportTarget scadaImportTarget,
            bool ignoreInactiveElements,
            ImportStatistics importStatistics,
            ISCADAImportActionObserver actionObserver)
            : base(domainDataSet, scenarioID, scadaElementID, scadaAdapter,
                   scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, actionObserver)
        {
        }

        /// <summary>
        /// Unit field name handed to the unitized base; for this action it names the hydraulic
        /// grade setting unit field.
        /// </summary>
        protected override string ScadaUnitFieldName { get { return "ScadaUnit_HydraulicGradeSetting"; } }
    }

    /// <summary>
    /// Imports a pump setting through the unitless base with nothing overridden, so all behaviour
    /// comes from UnitlessImportActionBase.
    /// </summary>
    public class PumpSettingImportAction : UnitlessImportActionBase
    {
        public PumpSettingImportAction(
            IDomainDataSet domainDataSet,
            int scenarioID, int scadaElementID, ScadaAdapter scadaAdapter,
            SCADAImportType scadaImportType, System.DateTime referenceDateTime,
            ISCADAImportTarget scadaImportTarget,
            bool ignoreInactiveElements,
            ImportStatistics importStatistics,
            ISCADAImportActionObserver actionObserver)
            : base(domainDataSet, scenarioID, scadaElementID, scadaAdapter,
                   scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, actionObserver)
        {
        }
    }

    /// <summary>
    /// Imports pump status as an enumerated value whose mapping depends on the target element type.
    /// </summary>
    public class PumpStatusImportAction : EnumeratedImportActionBase
    {
        /// <summary>
        /// Type ID compared with TargetElementTypeID; only targets of this type receive a status
        /// mapping.
        /// </summary>
        private const int PumpElementTypeID = 68;

        public PumpStatusImportAction(
            IDomainDataSet domainDataSet,
            int scenarioID, int scadaElementID, ScadaAdapter scadaAdapter,
            SCADAImportType scadaImportType, System.DateTime referenceDateTime,
            ISCADAImportTarget scadaImportTarget,
            bool ignoreInactiveElements,
            ImportStatistics importStatistics,
            ISCADAImportActionObserver actionObserver)
            : base(domainDataSet, scenarioID, scadaElementID, scadaAdapter,
                   scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, actionObserver)
        {
        }

        /// <summary>
        /// Add mapped numbers to use when setting the properties of the TargetElement:
        ///		ElementStatus: 0=Closed 1=Open
        /// </summary>
        protected override void InitializeTargetEnumerationMapping()
        {
            // This reads TargetElementInfo, so the target element must already be resolved when
            // the mapping is built. For any other element type the mapping stays empty and no
            // SCADA number has a mapped value.
            if (TargetElementInfo.TargetElementTypeID == PumpElementTypeID)
            {
                // SCADA 0 maps to 0 (Closed) and 1 maps to 1 (Open). The mapping is one to one,
                // and a value such as 2 has no entry.
                TargetEnumerationMapping.AddMappedValue(0, 0d);

                TargetEnumerationMapping.AddMappedValue(1, 1d);
            }
        }

        /// <summary>
        /// Tells the enumerated base to treat incoming values as pump status.
        /// </summary>
        protected override ScadaValueType ScadaValueType { get { return ScadaValueType.PumpStatus; } }
    }

    /// <summary>
    /// Imports relative closure as a unitized value, with its unit read from the relative closure
    /// unit field.
    /// </summary>
    public class RelativeClosureImportAction : UnitizedImportActionBase
    {
        public RelativeClosureImportAction(
            IDomainDataSet domainDataSet,
            int scenarioID, int scadaElementID, ScadaAdapter scadaAdapter,
            SCADAImportType scadaImportType, System.DateTime referenceDateTime,
            ISCADAImportTarget scadaImportTarget,
            bool ignoreInactiveElements,
            ImportStatistics importStatistics,
            ISCADAImportActionObserver actionObserver)
            : base(domainDataSet, scenarioID, scadaElementID, scadaAdapter,
                   scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, actionObserver)
        {
        }

        protected override string ScadaUnitFieldName { get { return "ScadaUnit_RelativeClosure"; } }
    }

    /// <summary>
    /// Imports a throttle valve setting through the unitless base with nothing overridden.
    /// </summary>
    public class ThrottleValveSettingImportAction : UnitlessImportActionBase
    {
        public ThrottleValveSettingImportAction(
            IDomainDataSet domainDataSet,
            int scenarioID, int scadaElementID, ScadaAdapter scadaAdapter,
            SCADAImportType scadaImportType, System.DateTime referenceDateTime,
            ISCADAImportTarget scadaImportTarget,
            bool ignoreInactiveElements,
            ImportStatistics importStatistics,
            ISCADAImportActionObserver actionObserver)
            : base(domainDataSet, scenarioID, scadaElementID, scadaAdapter,
                   scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, actionObserver)
        {
        }
    }

    /// <summary>
    /// Imports valve status; both the mapping and the value type depend on which valve type the
    /// target is.
    /// </summary>
    public class ValveStatusImportAction : EnumeratedImportActionBase
    {
        /// <summary>
        /// Element type IDs used to pick the mapping and value type. TCV, FCV, PRV, PSV and PBV
        /// share one mapping, and GPV has its own.
        /// </summary>
        private const int TCVElementTypeID = 60;
        private const int FCVElementTypeID = 61;
        private const int GPVElementTypeID = 62;
        private const int PRVElementTypeID = 64;
        private const int PSVElementTypeID = 65;
        private const int PBVElementTypeID = 66;

        public ValveStatusImportAction(
            IDomainDataSet domainDataSet,
            int scenarioID, int scadaElementID, ScadaAdapter scadaAdapter,
            SCADAImportType scadaImportType, System.DateTime referenceDateTime,
            ISCADAImportTarget scadaImportTarget,
            bool ignoreInactiveElements,
            ImportStatistics importStatistics,
            ISCADAImportActionObserver actionObserver)
            : base(domainDataSet, scenarioID, scadaElementID, scadaAdapter,
                   scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, actionObserver)
        {
        }

        /// <summary>
        /// Add mapped numbers to use when setting the properties of the TargetElement:
        ///		ElementStatus: 0=Closed 1=Open 2=Active
        ///		GPVStatus: 0=Closed 2=Active
        /// </summary>
        protected override void InitializeTargetEnumerationMapping()
        {
            // These five valve types accept all three states, each mapped to the same number: 0
            // Closed, 1 Open, 2 Active.
            if (TargetElementInfo.TargetElementTypeID == PRVElementTypeID ||
                 TargetElementInfo.TargetElementTypeID == PSVElementTypeID ||
                 TargetElementInfo.TargetElementTypeID == PBVElementTypeID ||
                 TargetElementInfo.TargetElementTypeID == FCVElementTypeID ||
                 TargetElementInfo.TargetElementTypeID == TCVElementTypeID)
            {
                TargetEnumerationMapping.AddMappedValue(0, 0d);
                TargetEnumerationMapping.AddMappedValue(1, 1d);
                TargetEnumerationMapping.AddMappedValue(2, 2d);
            }

            // A GPV gets only 0 and 2, so an incoming 1 (Open) has no mapping for it. Any other
            // type, such as a pump, gets an empty mapping.
            if (TargetElementInfo.TargetElementTypeID == GPVElementTypeID)
            {
                TargetEnumerationMapping.AddMappedValue(0, 0d);
                TargetEnumerationMapping.AddMappedValue(2, 2d);
            }
        }

        protected override ScadaValueType ScadaValueType
        {
            // Uses the same type test as the mapping: GPV targets are read as GPVStatus and every
            // other type as ValveStatus.
            get { return TargetElementInfo.TargetElementTypeID == GPVElementTypeID ? ScadaValueType.GPVStatus : ScadaValueType.ValveStatus; }
        }
    }
}
