/*
 * Loads an irregular weir outlet structure from its row in the owner's OutletStructureList. It
 * sets the invert elevation and weir coefficient, copies the X/Y cross-section rows into
 * IrregularWeir and derives YMin. It reports errors for too few rows, rows out of X order, and a
 * weir top that does not match the maximum headwater. The structure is created lazily: the
 * OutletStructure getter calls NewOutletStructure on first access, and the weir base class's
 * ReadDataImpl finishes the load.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using HDM = Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures
{
    public class IrregularWeirStructureDataLoader : WeirStructureDataLoaderBase
    {
        #region Constructors

        /// <summary>
        /// Construct an IrregularWeirStructureDataLoader
        /// </summary>
        /// <param name="ownerId"></param>
        /// <param name="id"></param>
        /// <param name="tag"></param>
        /// <param name="dataReader"></param>
        /// <param name="domainDataSet"></param>
        /// <param name="engineInput"></param>
        /// <param name="cos"></param>
        /// <param name="dataLoaderCache"></param>
        public IrregularWeirStructureDataLoader(int ownerId, int id, int tag, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, HDM.ICompositeOutletStructure cos, HDM.IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, dataLoaderCache)
        {
        }

        #endregion

        #region DataLoaderBase members

        /// <summary>
        /// A single boolean argument sets IsValidating, and any other argument shape leaves the
        /// flag as it was. The same args are forwarded to the base call at the end.
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            if (args != null && args.Length == 1 && args[0] is bool)
            {
                IsValidating = (bool)args[0];
            }

            IrregularWeirStructure irregularWeirStructure = OutletStructure as IrregularWeirStructure;
            var cfl = EngineInput.GetSupportElementValue("CompositeOutletStructure", "OutletStructureList", this.OwnerID) as ICollectionFieldListManager;
            // Both values come from the row keyed by this.ID. GetFieldValue sets the field's
            // working unit to feet or US weir-coefficient units before reading.
            irregularWeirStructure.InvertElevation = GetFieldValue(cfl, "OutletStructureList_Elevation", this.ID, UnitConversionManager.UnitIndex.Feet);
            irregularWeirStructure.WeirCoefficient = GetFieldValue(cfl, "WeirType_WeirCoefficient", this.ID, UnitConversionManager.UnitIndex.WeirCoefficientUs);

            var irregularWeirField = GetFieldValue(cfl, "IrregularWeirList", this.ID) as ICollectionFieldListManager;

            // The working units are set on the X and Y columns so that every GetDoubleValue in the
            // loop below returns feet.
            IUnitizedField xField = irregularWeirField.Field("IrregularWeirList_WeirX") as IUnitizedField;
            xField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            IUnitizedField yField = irregularWeirField.Field("IrregularWeirList_WeirY") as IUnitizedField;
            yField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            // Fewer than three points is reported as an error, but loading continues, so the loop
            // still copies whatever rows exist.
            if (irregularWeirField.Count < 3)
            {
                this.AddUserNotification(2, NotificationLevel.Error, "TableNoItems", "PreCalculationSource", this.OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                         new object[] { 3, xField.Label.ToLower() }, new Unit[] { Unit.None, Unit.None }, new string[2], -1);
            }

            if (!CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder(irregularWeirField, xField, null))
            {
                this.AddUserNotification(2, NotificationLevel.Error, "OutletStructureWeirCrosSectionOrderInvalid", "PreCalculationSource", this.OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                         new object[] { xField.Label.ToLower() }, new Unit[] { Unit.None }, new string[1], -1);
            }

            double maxElevation = double.MinValue;
            double minElevation = double.MaxValue;
            // maxElevation is kept as an absolute elevation (Y plus invert), while minElevation
            // stays relative and is shifted afterwards. For example, invert 100 with Y values 0, 2
            // and 5 gives maxElevation 105 and YMin 100.
            for (int i = 0; i < irregularWeirField.Count; i++)
            {
                double x = xField.GetDoubleValue(i);
                double yValue = yField.GetDoubleValue(i);
                maxElevation = Math.Max(maxElevation, yValue + irregularWeirStructure.InvertElevation);
                minElevation = Math.Min(minElevation, yValue);
                irregularWeirStructure.IrregularWeir.Add(x, yValue);
            }

            irregularWeirStructure.YMin = minElevation + irregularWeirStructure.InvertElevation;

            // With no rows, maxElevation would still be double.MinValue, so the headwater
            // comparison is skipped rather than reporting that value.
            if (irregularWeirField.Count > 0)
            {
                double headWaterMax = GetMaximumHW();

                // The weir top is compared with the largest of Headwater.Maximum and the spot
                // elevations. Continuing the example, a headwater maximum of 104 raises the first
                // error and 106 raises the lower one. A value of 105, or one equal within
                // precision 7, raises neither.
                if (maxElevation > headWaterMax && !MathLibrary.EqualsWithinPrecision(maxElevation, headWaterMax, 7))
                {
                    this.AddUserNotification(2, NotificationLevel.Error, "OutletStructureCrossSectionWeirMaxElevationInvalid", "PreCalculationSource", this.OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                             new object[] { maxElevation, headWaterMax }, new[] { Unit.Feet, Unit.Feet }, new[] { "elevation", "elevation" }, -1);
                }
                else if (maxElevation < headWaterMax && !MathLibrary.EqualsWithinPrecision(maxElevation, headWaterMax, 7))
                {
                    this.AddUserNotification(2, NotificationLevel.Error, "OutletStructureCrossSectionWeirMaxElevationInvalidLower", "PreCalculationSource", this.OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                             new object[] { maxElevation, headWaterMax }, new[] { Unit.Feet, Unit.Feet }, new[] { "elevation", "elevation" }, -1);
                }
            }

            // The irregular fields are already set on OutletStructure, and the weir base's result
            // is what this method returns.
            return base.ReadDataImpl(args);
        }

        #endregion

        #region WeirStructureDataLoaderBase members

        /// <summary>
        /// The OutletStructure getter calls this only while Element is null, so the first access
        /// builds the structure with this owner, ID and tag.
        /// </summary>
        protected override IOutletStructure NewOutletStructure()
        {
            return new IrregularWeirStructure(OwnerID, ID, this.Tag);
        }
        #endregion
    }
}
