/*
 * Maps a profile element to the result fields holding its hydraulic grade, energy grade, maximum
 * statistic and flow, choosing field and record names by the element manager's type. The grade
 * getters set the returned field's working unit to meters before returning it, so values read
 * through it come in meters. One instance serves both the node and the link interface. It keeps no
 * state, and each call asks the manager for the field again.
 */
using Syrofen;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.Profiling
{
    /// <summary>
    /// GVFNodeResultProfileAdapter
    /// </summary>
    public class GVFNodeResultProfileAdapter : INodeResultProfileAdapter, ILinkResultProfileAdapter
    {
        #region Constructors

        /// <summary>
        /// GVFNodeResultProfileAdapter
        /// </summary>
        public GVFNodeResultProfileAdapter()
        {
        }

        #endregion

        #region INodeResultProfileAdapter Members

        /// <summary>
        /// Conduits, weirs and orifices use one basic hydraulic grade field and pumps use upstream
        /// head. HTable elements have no field and yield null. All other types use the bounding
        /// grade-line-in field.
        /// </summary>
        public IUnitizedField GetHydraulicGradeLineInField(IDomainElementManager manager)
        {
            switch ( (DomainElementType)manager.DomainElementType().Id )
            {
                case DomainElementType.ConduitElementManager:
                case DomainElementType.Weir:
                case DomainElementType.BaseOrifice:
                    IUnitizedField hydraulicGradeLineInField = GetResultField(manager, "BasicHydraulicGradeResults_HydraulicGrade", "BasicHydraulicGradeResults");
                    hydraulicGradeLineInField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    return hydraulicGradeLineInField;
                case DomainElementType.HTable:
                    // Callers receive null for HTable elements from all four grade getters.
                    return null;
                case DomainElementType.PumpElementManager:
                case DomainElementType.PondedPump:
                    IUnitizedField pumpHeadIn = GetResultField(manager, "PumpResults_UpstreamHead", "PumpResults");
                    pumpHeadIn.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    return pumpHeadIn;
                default:
                    // As in the other branches, this field's working unit is set to meters.
                    IUnitizedField hydraulicGradeInField = GetResultField(manager, "BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults");
                    hydraulicGradeInField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    return hydraulicGradeInField;
            }
        }


        /// <summary>
        /// For conduits, weirs and orifices this returns the same field as the in getter. Pumps use
        /// downstream head.
        /// </summary>
        public IUnitizedField GetHydraulicGradeLineOutField(IDomainElementManager manager)
        {
            switch ((DomainElementType)manager.DomainElementType().Id)
            {
                case DomainElementType.ConduitElementManager:
                case DomainElementType.Weir:
                case DomainElementType.BaseOrifice:
                    return GetHydraulicGradeLineInField(manager);
                case DomainElementType.HTable:
                    return null;
                case DomainElementType.PumpElementManager:
                case DomainElementType.PondedPump:
                    IUnitizedField pumpHeadOut = GetResultField(manager, "PumpResults_DownstreamHead", "PumpResults");
                    pumpHeadOut.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    return pumpHeadOut;
                default:
                    IUnitizedField hydraulicGradeOutField = GetResultField(manager, "BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults");
                    hydraulicGradeOutField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    return hydraulicGradeOutField;
            }
        }

        /// <summary>
        /// Conduits, weirs and orifices fall back to the hydraulic grade field. Pumps have no case
        /// here, so like other types they get the bounding energy grade field.
        /// </summary>
        public IUnitizedField GetEnergyGradeLineInField(IDomainElementManager manager)
        {
            switch ((DomainElementType)manager.DomainElementType().Id)
            {
                case DomainElementType.ConduitElementManager:
                case DomainElementType.Weir:
                case DomainElementType.BaseOrifice:
                    return GetHydraulicGradeLineInField(manager);
                case DomainElementType.HTable:
                    return null;
                default:
                    IUnitizedField field = GetResultField(manager, 
                        "BoundingEnergyGradeLineResults_EnergyGradeLineIn", 
                        "BoundingEnergyGradeLineResults");
                    field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    return field;
            }
        }

        /// <summary>
        /// The link-type case chains through GetEnergyGradeLineInField to the same hydraulic grade
        /// field, so all four grade getters return that one field for these types.
        /// </summary>
        public IUnitizedField GetEnergyGradeLineOutField(IDomainElementManager manager)
        {
            switch ((DomainElementType)manager.DomainElementType().Id)
            {
                case DomainElementType.ConduitElementManager:
                case DomainElementType.Weir:
                case DomainElementType.BaseOrifice:
                    return GetEnergyGradeLineInField(manager);
                case DomainElementType.HTable:
                    return null;
                default:
                    IUnitizedField field = GetResultField(manager, "BoundingEnergyGradeLineResults_EnergyGradeLineOut", "BoundingEnergyGradeLineResults");
                    field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    return field;
            }
        }

        /// <summary>
        /// Read the same way for every element type, with no null case.
        /// </summary>
        public IUnitizedField GetMaxHydraulicGradeLineField(IDomainElementManager manager)
        {
            IUnitizedField field = (IUnitizedField) manager.ResultField("StandardStatistics_MaximumRENDATIA", "StandardStatistics");
            field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            return field;
        }

        public IUnitizedField GetFlowField(IDomainElementManager manager)
        {
            // No working unit is set here, so readers get the field in whatever working unit it
            // already carries.
            return (IUnitizedField) manager.ResultField("BasicFlowResults_Flow", "BasicFlowResults");
        }

        #endregion

        #region Helper Methods

        private IUnitizedField GetResultField(IDomainElementManager manager, string fieldName, string recordTypeName)
        {
            // Casts the manager's result field to IUnitizedField; a field that is not unitized
            // throws InvalidCastException.
            return (IUnitizedField) manager.ResultField(fieldName, recordTypeName);
        }
        #endregion
    }
}
