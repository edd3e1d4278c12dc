/*
 * Builds one ScsCn entry per row of a collection field list from its curve number, area, c and uc
 * values and description, and appends each entry to the given SCS collection. The units are fixed
 * once before the loop, so every row is read in the same units.
 */
#region
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
#endregion

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common.Hydrology
{
    public class CnAreaDataLoader : SupportDataLoaderBase
    {
        public CnAreaDataLoader(IDomainDataSet domainDataSet, INumericalEngineInput engineInput)
            : base(domainDataSet, engineInput)
        {
        }

        public void LoadCnArea(IScsCnCollection scsData, ICollectionFieldListManager cflm, string descrFieldName, string cnFieldName,
            string areaFieldName, string cFieldName, string ucFieldName)
        {
            IField descrField = cflm.Field(descrFieldName);
            IUnitizedField cnField = cflm.Field(cnFieldName) as IUnitizedField;
            IUnitizedField areaField = cflm.Field(areaFieldName) as IUnitizedField;
            IUnitizedField cField = cflm.Field(cFieldName) as IUnitizedField;
            IUnitizedField ucField = cflm.Field(ucFieldName) as IUnitizedField;

            // Area is read in acres and both c and uc in mm/h; the curve number field's working
            // unit is left as it is.
            areaField.WorkingUnitIndex = Unit.Acres.UnitIndex;
            cField.WorkingUnitIndex = Unit.MilliMetersPerHour.UnitIndex;
            ucField.WorkingUnitIndex = Unit.MilliMetersPerHour.UnitIndex;

            for (int iRow = 0; iRow < cflm.Count; iRow++)
            {
                // The constructor takes curve number, area, c and uc in that order; the
                // description is assigned after construction.
                IScsCn scsCn = new ScsCn(cnField.GetDoubleValue(iRow), areaField.GetDoubleValue(iRow), cField.GetDoubleValue(iRow),
                    ucField.GetDoubleValue(iRow));
                scsCn.Description = (string)descrField.GetValue(iRow);
                scsData.Add(scsCn);
            }
        }
    }
}
