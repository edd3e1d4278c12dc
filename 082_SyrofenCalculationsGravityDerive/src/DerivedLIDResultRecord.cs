/*
 * Computes derived areas for LID elements: the share of the parent catchment they cover in
 * percent, the area of one unit, and their total area. The constructor loads the catchment and LID
 * fields once, with acres as the working unit for every area. Each GetValue call first points the
 * alternative fields at the scenario's hydrologic and geometry alternatives, and only then do the
 * private methods read them. An LID flagged as occupying the full subcatchment takes the parent
 * catchment's area; otherwise its unit count and per-unit area are used.
 */
using Syrofen.Domain;          using Syrofen.Support.Support; using Syrofen.Support.Units;

namespace Syrofen.Calculations.GravityDerived
{
    public class DerivedLIDResultRecord : GravityDerivedResultRecordDataBrokerBase
    {
        /// <summary>
        /// These field objects are shared across calls and hold an active alternative, so they
        /// return values for whichever scenario FixUpAltIDs set last.
        /// </summary>
        private IAlternativeField _UseScaledAreaField;
        private IAlternativeField _UserDefinedAreaField;
        private IAlternativeField _ScaledAreaField;
        private IAlternativeField _NumberOfUnitsField;
        private IField _ParentCatchmentField;
        private IAlternativeField _FillsUpWholeCatchmentField;
        private IAlternativeField _UserDefinedAreaPerLID;

        #region constructor

        public DerivedLIDResultRecord(GravityDerivedResultDataConnection resultDataConnection)
            : base(resultDataConnection, "LIDDerivedResults")
        {
            InitializeFields();

        } 

        #endregion

        #region override methods

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // Must run before any field is read, or the values would come from the previous call's
            // scenario.
            FixUpAltIDs(scenarioID);

            switch (fieldTypeName)
            {
                case "LIDDerivedResults_CatchmentPortionArea":
                    return GetCatchmentPortion(elementID);
                case "LIDDerivedResults_UnifiedAreaPerLID":
                    return GetUnifiedLIDArea(elementID);
                case "LIDDerivedResults_TotalLIDArea":
                    return GetTotalLIDArea(elementID);
                default:
                    return double.NaN;
            }
        } 

        #endregion

        #region private methods

        /// <summary>
        /// Returns a percentage; for example, 4 units of 0.5 acres in a 10-acre catchment give (4 ×
        /// 0.5 / 10) × 100 = 20.
        /// </summary>
        private double GetCatchmentPortion(int elementID)
        {
            if ((bool)_FillsUpWholeCatchmentField.GetValue(elementID))
            {
                return 100.0;
            }
            else
            {
                double catchmentArea = GetCachementArea(elementID);
                double uaPerLID = (double)_UserDefinedAreaPerLID.GetValue(elementID);
                int numUnits = (int)_NumberOfUnitsField.GetValue(elementID);
                // A zero or negative unit count or per-unit area gives NaN instead of a
                // percentage.
                if (numUnits > 0 && uaPerLID > 0.0)
                {
                    return ((numUnits * uaPerLID) / catchmentArea) * 100.0;
                }

                return double.NaN;
            }
        }

        /// <summary>
        /// Here a zero unit count gives 0 rather than NaN, because the product is returned without
        /// a check.
        /// </summary>
        private double GetTotalLIDArea(int elementID)
        {
            if ((bool)_FillsUpWholeCatchmentField.GetValue(elementID))
            {
                return GetCachementArea(elementID);
            }
            else
            {
                int numUnits = (int)_NumberOfUnitsField.GetValue(elementID);
                double unitArea = (double)_UserDefinedAreaPerLID.GetValue(elementID);
                return (numUnits * unitArea);
            }
        }

        /// <summary>
        /// In full-catchment mode the catchment area is split evenly, so a 10-acre catchment with 4
        /// units gives 2.5 acres per unit.
        /// </summary>
        private double GetUnifiedLIDArea(int elementID)
        {
            if ((bool)_FillsUpWholeCatchmentField.GetValue(elementID))
            {
                double catchachmentArea = GetCachementArea(elementID);
                int numUnits = (int)_NumberOfUnitsField.GetValue(elementID);
                if (numUnits <= 0)
                {
                    return double.NaN;
                }
                return catchachmentArea / numUnits;
            }

            return (double)_UserDefinedAreaPerLID.GetValue(elementID);
        }

        /// <summary>
        /// Chooses between the catchment's scaled geometric area and its user-entered area by the
        /// catchment's UseScaledArea flag, in acres either way.
        /// </summary>
        private double GetCachementArea(int lidID)
        {
            // The parent catchment reference is nullable; an LID with no parent catchment gives
            // NaN, which then carries through every area computed from it.
            int? catchmentID = (int?)_ParentCatchmentField.GetValue(lidID);

            if (catchmentID.HasValue)
            {
                if ((bool)_UseScaledAreaField.GetValue(catchmentID.Value))
                {
                    return (double)_ScaledAreaField.GetValue(catchmentID.Value);
                }
                else
                {
                    return (double)_UserDefinedAreaField.GetValue(catchmentID.Value);
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// Fields are fetched with alternative ID 0; the real alternatives are only assigned per
        /// call in FixUpAltIDs.
        /// </summary>
        private void InitializeFields()
        {
            _UseScaledAreaField =
                (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Hydrologic_UseScaledArea", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, 0);

            // Setting the working unit to acres makes GetValue on this field return acres, the
            // same unit as the other two area fields.
            _UserDefinedAreaField =
                (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Hydrologic_Area", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, 0);
            ((IUnitizedField)_UserDefinedAreaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;

            _ScaledAreaField =
                (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "HMIGeometryScaledArea", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.CatchmentElementManager, 0);
            ((IUnitizedField)_ScaledAreaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;

            _NumberOfUnitsField =
                (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Hydrologic_LIDControlNumber", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.LIDElementManager, 0);

            // Parent catchment is a plain domain element field, not an alternative field, so
            // FixUpAltIDs leaves it alone.
            _ParentCatchmentField =
                ResultDataConnection.DomainDataSet.FieldManager.DomainElementField(
                "LID_ParentCatchment", (int)DomainElementType.LIDElementManager);

            _FillsUpWholeCatchmentField =
                (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Hydrologic_OccupiesFullSubcatchment", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.LIDElementManager, 0);

            _UserDefinedAreaPerLID =
                (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Hydrologic_LIDControlArea", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.LIDElementManager, 0);
            ((IUnitizedField)_UserDefinedAreaPerLID).WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;
        }

        /// <summary>
        /// The scaled area belongs to the geometry alternative; every other alternative field here
        /// comes from the hydrologic alternative.
        /// </summary>
        private void FixUpAltIDs(int scenarioID)
        {
            int hydroID = GetAlternativeID(scenarioID, AlternativeType.HydrologicAlternative);
            int geomID = GetAlternativeID(scenarioID, AlternativeType.HmiDataSetGeometryAlternative);

            _UseScaledAreaField.ActiveAlternativeID = hydroID;
            _UserDefinedAreaField.ActiveAlternativeID = hydroID;
            _ScaledAreaField.ActiveAlternativeID = geomID;
            _NumberOfUnitsField.ActiveAlternativeID = hydroID;
            _FillsUpWholeCatchmentField.ActiveAlternativeID = hydroID;
            _UserDefinedAreaPerLID.ActiveAlternativeID = hydroID;
        } 

        #endregion
    }
}
