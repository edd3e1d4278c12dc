/*
 * Shared base for the profile adapters of gravity structure nodes. It passes all construction data
 * to NodeProfileComponentAdapterBase and adds structure-specific geometry and results on top.
 * ApplyEglPointsAtTime reads the structure's inflow and outflow energy grade values, orders them
 * by upstream side, adapter direction and flow direction, and clamps them to the inverts. It then
 * adds one or two points to the caller's line. SignedLength and TopElevation take the drawn width
 * and top from physical fields, chosen by structure type and by the rim setting. Physical,
 * calculation-option and HEC-22 result field handles are cached in private members on first use,
 * but the values behind them are read again on every call.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.DesignStandards;


namespace Syrofen.StormSewer.Support.Profiling
{
    public abstract class GravityStructureNodeProfileComponentAdapterBase
        : NodeProfileComponentAdapterBase
    {
        /// <summary>
        /// Lazily filled field handles. Each stays null until its property resolves it, and once
        /// set it is reused for every later call on this adapter.
        /// </summary>
        private Syrofen.Support.Support.IField m_fieldStructureLossMode;
        private IUnitizedField m_hec22TotalAdditionalStructureLossesField;
        private IUnitizedField m_hec22TotalStructureLossesField;
        private IUnitizedField m_hec22EntranceLossField;
        private Syrofen.Support.Support.IField m_GravityStructureTypeField;
        private Syrofen.Support.Support.IField m_SetRimToGroundElevationField;


        
        /// <summary>
        /// Adds no state of its own. Every argument, including the unit and decimal-digit pairs for
        /// station, elevation, discharge, slope and rise, goes unchanged to the base constructor.
        /// </summary>
        public GravityStructureNodeProfileComponentAdapterBase(ProfileSettingsElement aprofileSettingsElement,
                                int domainElementId,
                                Syrofen.Framework.Application.IDomainProject domainProject,
                                INodeResultProfileAdapter resultProfileAdapter,
                                double aleftStation,
                                int apreviousElementId,
                                int anextElementId,
                                Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
                                Syrofen.Support.Units.Unit astationUnit,
                                int astationDecimalDigits,
                                Syrofen.Support.Units.Unit aelevationUnit,
                                int aelevationDecimalDigits,
                                Syrofen.Support.Units.Unit adischargeUnit,
                                int adischargeDecimalDigits,
                                Syrofen.Support.Units.Unit aslopeUnit,
                                int aslopeDecimalDigits,
                                Syrofen.Support.Units.Unit ariseUnit,
                                int ariseDecimalDigits)
            : base(aprofileSettingsElement, 
                    domainElementId, 
                    domainProject, 
                    resultProfileAdapter, 
                    aleftStation, 
                    apreviousElementId, 
                    anextElementId, 
                    elementIdToStationDataMap, 
                    astationUnit, 
                    astationDecimalDigits, 
                    aelevationUnit, 
                    aelevationDecimalDigits, 
                    adischargeUnit, 
                    adischargeDecimalDigits, 
                    aslopeUnit, 
                    aslopeDecimalDigits, 
                    ariseUnit, 
                    ariseDecimalDigits)
        {
        }

        /// <summary>
        /// Appends at most two points to linePointCollection. Nothing is added when the element is
        /// inactive, does not support an energy grade line, has no inflow energy field, or has a
        /// NaN outflow value.
        /// </summary>
        public override void ApplyEglPointsAtTime(int atime,
            bool adaptersAreLeftToRight, ref GeometryPointCollection linePointCollection)
        {
            if (IsActive(DomainElement.Id))
            {
                double leftEgl = InvertElevation;
                double rightEgl = InvertElevation;

                if (SupportsEnergyGradeLine)
                {
                    IUnitizedField energyField = GetEnergyGradeLineInField();

                    if (energyField == null)
                    {
                        return;
                    }

                    leftEgl = GetUnitizedFieldValue(energyField, DomainElement.Id,
                                                    ProfileUnitType.Elevation);

                    energyField = GetEnergyGradeLineOutField();

                    rightEgl = GetUnitizedFieldValue(energyField, DomainElement.Id,
                                                     ProfileUnitType.Elevation);

                    if (Double.IsNaN(rightEgl))
                    {
                        return;
                    }

                    // A missing inflow value falls back to the outflow value, so the structure is
                    // drawn with a level grade line at the outflow level instead of being skipped.
                    if (Double.IsNaN(leftEgl))
                    {
                        leftEgl = rightEgl;
                    }


                    bool flowIsLeftToRight = IsFlowLeftToRight();

                    double wetGl1;
                    double regularWetGl;

                    // The XOR chooses which value goes first. With LeftIsUpstream true and
                    // adaptersAreLeftToRight true the XOR is false, so wetGl1 takes leftEgl (the
                    // inflow value) and regularWetGl takes rightEgl. If exactly one of the two
                    // flags is false, the two values trade places.
                    wetGl1 = LeftIsUpstream ^ adaptersAreLeftToRight ? rightEgl : leftEgl;
                    regularWetGl = LeftIsUpstream ^ adaptersAreLeftToRight ? leftEgl : rightEgl;

                    // Reversed flow exchanges the pair once more, so the assignment also follows
                    // the computed flow direction and not only the drawing direction.
                    SwapOnCondition(!flowIsLeftToRight, ref wetGl1, ref regularWetGl);

                    // Except at negative pressure nodes, wetGl1 is held at or above LeftInvert and
                    // regularWetGl at or above RightInvert. For example, an energy value of 99.5
                    // against a left invert of 100.0 is drawn at 100.0. Negative pressure nodes
                    // keep values below the invert.
                    if (!IsNegativePressureNode())
                    {
                        wetGl1 = wetGl1 <= ProfileComponent.LeftInvert ? ProfileComponent.LeftInvert : wetGl1;
                        regularWetGl = regularWetGl <= ProfileComponent.RightInvert ? ProfileComponent.RightInvert : regularWetGl;
                    }

                    // Both x positions are pulled in from the component's ends by
                    // STATION_TOLERANCE. Min and Max keep leftX no greater than rightX, which
                    // matters when the component is narrower than twice the tolerance and the
                    // inset values would otherwise cross.
                    double leftX = Math.Min(ProfileComponent.LeftStation + STATION_TOLERANCE,
                                         ProfileComponent.RightStation - STATION_TOLERANCE);

                    double rightX = Math.Max(ProfileComponent.LeftStation + STATION_TOLERANCE,
                                         ProfileComponent.RightStation - STATION_TOLERANCE);

                    // When the left end is not upstream, the pair is exchanged again before being
                    // matched with leftX and rightX. Together with the earlier swaps, this sets
                    // the final left/right order of the drawn values.
                    SwapOnCondition(!LeftIsUpstream, ref wetGl1, ref regularWetGl);

                    // Stations are rounded to five decimals; the left point is always added once
                    // the checks above have passed.
                    linePointCollection.Add(new GeometryPoint(Math.Round(leftX, 5), wetGl1));

                    // The right point is skipped when MathLibrary.EqualsWithinPercent with 0.0001
                    // treats the two stations as equal, so a zero-width structure contributes one
                    // point instead of two stacked ones.
                    if (!MathLibrary.EqualsWithinPercent(ProfileComponent.RightStation,
                                                         ProfileComponent.LeftStation, 0.0001))
                    {
                        linePointCollection.Add(new GeometryPoint(Math.Round(rightX, 5), regularWetGl));
                    }
                }
            }
        }

        /// <summary>
        /// Width on the profile in station units: the diameter for circular structures, the box
        /// length for box structures, and 0 for every other structure type. These two fields are
        /// looked up on each call rather than cached.
        /// </summary>
        public override double SignedLength
        {
            get
            {
                switch (GravityStructureType)
                {
                    case GravityStructureType.Circular:
                        {
                            IUnitizedField diameterField =
                                (IUnitizedField)DomainElementManager.DomainElementField(
                                    "CircularStructureType_Diameter", "Physical");

                            return GetUnitizedFieldValue(diameterField, DomainElement.Id, ProfileUnitType.Station);
                        }
                    case GravityStructureType.Box:
                        {
                            IUnitizedField diameterField = (IUnitizedField)DomainElementManager.DomainElementField("BoxStructureType_Length", "Physical");

                            return GetUnitizedFieldValue(diameterField, DomainElement.Id, ProfileUnitType.Station);
                        }
                    default:
                        return 0;
                }
            }
        }

        
        /// <summary>
        /// Reads the structure type on every call; only the field handle is cached, so a changed
        /// type shows up at once in SignedLength.
        /// </summary>
        protected GravityStructureType GravityStructureType
        {
            get
            {
                if (m_GravityStructureTypeField == null)
                {
                    m_GravityStructureTypeField = DomainElementManager.DomainElementField("GravityStructureType", "Physical");
                }

                return (GravityStructureType)m_GravityStructureTypeField.GetValue(DomainElement.Id);
            }
        }


        /// <summary>
        /// When the element's set-rim-to-ground flag is true, the top follows GroundElevation.
        /// Otherwise the stored rim elevation is converted to profile elevation units.
        /// </summary>
        public override double TopElevation
        {
            get
            {
                if (m_SetRimToGroundElevationField == null)
                {
                    m_SetRimToGroundElevationField = DomainElementManager.DomainElementField(
                                    "Physical_SetRimToGroundElevation", "Physical");
                }

                if((bool)m_SetRimToGroundElevationField.GetValue(DomainElement.Id))
                {
                    return GroundElevation;
                }

                IUnitizedField diameterField = (IUnitizedField)DomainElementManager.DomainElementField(
                                    "Physical_RimElevation", "Physical");

                return GetUnitizedFieldValue(diameterField, DomainElement.Id, ProfileUnitType.Elevation); 
            }
        }

        /// <summary>
        /// Results count as present only when the engine is not named SwmmEngine and this element's
        /// total structure losses value is not NaN. A NaN value is treated as no HEC-22 third
        /// edition result.
        /// </summary>
        protected bool HasHEC22ThirdEditionResults()
        {
            if (NumericalEngineName == "SwmmEngine")
            {
                return false;
            }

            bool hec22ResultsExist = false;

            double totalStructureLosses = Hec22TotalStructureLossesField.GetDoubleValue(this.DomainElement.Id);

            if (!Double.IsNaN(totalStructureLosses))
            {
                hec22ResultsExist = true;
            }

            return hec22ResultsExist;
        }


        /// <summary>
        /// Mode 0 is treated as the RENDATIA structure-loss mode. The mode is read from the calculation
        /// options of the active scenario's engine at the time of the call.
        /// </summary>
        protected bool IsRENDATIAStructureLossMode()
        {
            IScenario scenario = (IScenario)Project.DomainDataSet.ScenarioManager.Element(Project.DomainDataSet.ScenarioManager.ActiveScenarioID);
            string numericalEngineTypeName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            int calculationOptionsID = scenario.CalculationOptionsID(numericalEngineTypeName);
            // The field handle is reused from StructureLossModeField, while the calculation
            // options ID is resolved from the active scenario on every call. The stored value is
            // cast directly to int.
            int structureLossMode = (int)StructureLossModeField.GetValue(calculationOptionsID);

            return (structureLossMode == 0);
        }


        /// <summary>
        /// Resolves the StructureLossMode calculation option through the calculation options
        /// manager of the engine that is active on first access, then caches it.
        /// </summary>
        protected Syrofen.Support.Support.IField StructureLossModeField
        {
            get
            {
                if (m_fieldStructureLossMode == null)
                {
                    IScenario scenario = (IScenario)Project.DomainDataSet.ScenarioManager.Element(Project.DomainDataSet.ScenarioManager.ActiveScenarioID);
                    string numericalEngineTypeName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
                    ICalculationOptionsManager cOManager = Project.DomainDataSet.ScenarioManager.CalculationOptionsManager(numericalEngineTypeName);
                    m_fieldStructureLossMode = cOManager.CalculationOptionsField("StructureLossMode");
                }

                return m_fieldStructureLossMode;
            }
        }


        /// <summary>
        /// Result field for HEC-22 third edition total additional structure energy losses, resolved
        /// for the engine type active for that result record. The as-cast yields null when the
        /// field is not unitized; a null is not cached, so the lookup repeats on the next access.
        /// </summary>
        protected IUnitizedField Hec22TotalAdditionalStructureLossesField
        {
            get
            {
                if (m_hec22TotalAdditionalStructureLossesField == null)
                {
                    IScenario scenario = Project.DomainDataSet.ScenarioManager.Element(Project.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
                    m_hec22TotalAdditionalStructureLossesField = Project.DomainDataSet.FieldManager.ResultField("Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses", scenario.GetActiveNumericalEngineTypeName("Hec22ThirdEditionNodeResults"), "Hec22ThirdEditionNodeResults") as IUnitizedField;
                }

                return m_hec22TotalAdditionalStructureLossesField;
            }
        }


        /// <summary>
        /// Same lazy lookup for total structure energy losses; HasHEC22ThirdEditionResults reads
        /// this field to decide whether HEC-22 results exist.
        /// </summary>
        protected IUnitizedField Hec22TotalStructureLossesField
        {
            get
            {
                if (m_hec22TotalStructureLossesField == null)
                {
                    IScenario scenario = Project.DomainDataSet.ScenarioManager.Element(Project.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
                    m_hec22TotalStructureLossesField = Project.DomainDataSet.FieldManager.ResultField("Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses", scenario.GetActiveNumericalEngineTypeName("Hec22ThirdEditionNodeResults"), "Hec22ThirdEditionNodeResults") as IUnitizedField;
                }

                return m_hec22TotalStructureLossesField;
            }
        }


        /// <summary>
        /// Same lookup pattern, for the HEC-22 third edition entrance loss.
        /// </summary>
        protected IUnitizedField Hec22EntranceLossField
        {
            get
            {
                if (m_hec22EntranceLossField == null)
                {
                    IScenario scenario = Project.DomainDataSet.ScenarioManager.Element(Project.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
                    m_hec22EntranceLossField = Project.DomainDataSet.FieldManager.ResultField("Hec22ThirdEditionNodeResults_EntranceLoss", scenario.GetActiveNumericalEngineTypeName("Hec22ThirdEditionNodeResults"), "Hec22ThirdEditionNodeResults") as IUnitizedField;
                }

                return m_hec22EntranceLossField;
            }
        }
    }
}
