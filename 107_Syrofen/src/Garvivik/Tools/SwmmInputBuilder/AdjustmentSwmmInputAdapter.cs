/*
 * Writes climate adjustment rows into the ADJUSTMENTS section of a SWMM input file for the current
 * alternative. BuildSwmmInputSections first fetches that section, then reads the alternative's
 * adjustment type and branches on it. A constant adjustment yields one RAINFALL row, and a monthly
 * one yields TEMPERATURE, EVAPORATION, RAINFALL and CONDUCTIVITY rows. Every row goes through the
 * delegate-based SetRowData, which asks a getter for a value for each of the 12 months. The
 * section field must be set before either Apply method runs.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.SwmmInputBuilder;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public class AdjustmentSwmmInputAdapter : GarvivikSwmmInputAdapter
    {
        public AdjustmentSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, GarvivikSwmmInputBuilder builder)
            : base(domainDataSet, file, builder)
        { }

        public IAlternative Alternative { get; set; }
        protected override string CurrentLabel => Alternative.Label;
        public override int CurrentID => Alternative.Id;

        protected override int ElementType => 10;

        private SwmmInputTableSection _AdjustmentsSection;

        /// <summary>
        /// Reads a field of record type 10 for CurrentID and casts it to TypeT. A non-default
        /// workUnit is first set as the field's working unit, so the value comes back in that unit.
        /// </summary>
        private TypeT Val<TypeT>(string fieldName, UnitConversionManager.UnitIndex workUnit = default(UnitConversionManager.UnitIndex))
        {
            var theField = SwmmDataHelper.Instance.DataSet.FieldManager.SystemRecordField(fieldName, 10);
            if (workUnit != default(UnitConversionManager.UnitIndex))
            {
                ((IUnitizedField)theField).WorkingUnitIndex = workUnit;
            }
            return (TypeT)theField.GetValue(CurrentID);
        }

        public override void BuildSwmmInputSections()
        {
            _AdjustmentsSection = InputFile.GetSection("ADJUSTMENTS") as SwmmInputTableSection;

            var climateType = Val<ClimateAdjustmentType>("ClimateAdjustmentType");
            // Any other adjustment type matches no case and writes no row.
            switch (climateType)
            {
                case ClimateAdjustmentType.Constant:
                    ApplyConstant();
                    break;
                case ClimateAdjustmentType.Monthly:
                    ApplyMonthly();
                    break;
            }
        }

        private void ApplyConstant()
        {
            // The stored value is a change, not a factor. A stored 0.1 becomes a factor of 1.1,
            // which is used for all 12 months.
            var adjustmentFactor = 1 + Val<double>("ConstantClimateType_ClimateAdjustment", UnitConversionManager.UnitIndex.UnitlessUnit);
            SetRowData("RAINFALL", _ => adjustmentFactor);
        }

        private void ApplyMonthly()
        {
            var theList = Val<ICollectionFieldListManager>("MontlyClimateAdjustments");
            var theCount = theList.Count;
            SetRowData("TEMPERATURE", theList.Field("MontlyClimateAdjustments_Temp"), theCount, 0.0, UnitConversionManager.UnitIndex.Fahrenheit, UnitConversionManager.UnitIndex.Celsius);
            SetRowData("EVAPORATION", theList.Field("MontlyClimateAdjustments_Evap"), theCount, 0.0, UnitConversionManager.UnitIndex.InchesPerDay, UnitConversionManager.UnitIndex.MilliMetersPerDay);
            SetRowData("RAINFALL", theList.Field("MontlyClimateAdjustments_Rain"), theCount, 1.0, UnitConversionManager.UnitIndex.UnitlessUnit, UnitConversionManager.UnitIndex.UnitlessUnit);
            SetRowData("CONDUCTIVITY", theList.Field("MontlyClimateAdjustments_SoilConductivity"), theCount, 1.0, UnitConversionManager.UnitIndex.UnitlessUnit, UnitConversionManager.UnitIndex.UnitlessUnit);
        }

        /// <summary>
        /// Picks the SI or US unit from the input file's unit system before reading, so values come
        /// back already in the file's units.
        /// </summary>
        private void SetRowData(string adjustmentType, IField dataField, int collectionCount, double defaultVal, UnitConversionManager.UnitIndex usUnit, UnitConversionManager.UnitIndex siUnit)
        {
            ((IUnitizedField)dataField).WorkingUnitIndex = (InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.Si) ? siUnit : usUnit;
            // Months past the end of the collection get defaultVal. With 3 entries, indexes 3 to
            // 11 take the default, for example 1.0 for rainfall.
            SetRowData(adjustmentType, index => index >= collectionCount ? defaultVal : (double)(double)dataField.GetValue(index));
        }

        private void SetRowData(string adjustmentType, Func<int, double> valGetter)
        {
            var newRow = _AdjustmentsSection.NewInputRow();
            newRow.SetValue("TYPE", adjustmentType);
            var labels = SwmmAdjustmentInputSection.GetMonthLabels();
            for (var iMonth = 0; iMonth < 12; ++iMonth)
            {
                // Values are passed as unitless because any unit conversion was already done when
                // the field was read.
                MapUnitizedValueToSection(valGetter(iMonth), newRow, labels[iMonth], Unit.UnitlessUnit);
            }
        }
    }
}
