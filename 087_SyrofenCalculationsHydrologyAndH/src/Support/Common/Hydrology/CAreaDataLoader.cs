/*
 * Copies the description, area and coefficient of each row of a collection field list into a
 * C-area collection, one entry per row in row order. No working units are set here, so area and
 * coefficient are read in whatever units those fields currently use.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common.Hydrology
{
    public class CAreaDataLoader : SupportDataLoaderBase 
    {
        public CAreaDataLoader(IDomainDataSet domainDataSet, Syrofen.Calculations.Support.INumericalEngineInput engineInput)
            :base(domainDataSet, engineInput)
        {
        }

        public void LoadCArea(ICAreaDataCollection cArea, ICollectionFieldListManager cflm, string descFieldName, string areaFieldName, string coeffFieldName)
        {
            IUnitizedField areaField = cflm.Field(areaFieldName) as IUnitizedField;
            IUnitizedField coeffField = cflm.Field(coeffFieldName) as IUnitizedField;
            IField descFieldUnitized = cflm.Field(descFieldName);

            for (int iRow = 0; iRow < cflm.Count; iRow++)
            {
                //add Description
                string desc = (string)descFieldUnitized.GetValue(iRow);
                double area = areaField.GetDoubleValue(iRow);
                double coeff = coeffField.GetDoubleValue(iRow);
                
               // Add takes the coefficient before the area; the description then goes onto the
               // entry at the last index, which is the new one when Add appends.
               cArea.Add(coeff, area);
                
                cArea[cArea.Count-1].SoilSurfaceDescription = desc;
            }
        }
    }
}
