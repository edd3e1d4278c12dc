/*
 * Imports InRoads drainage areas as catchments, on top of the generic area importer. After the
 * base SetData, an area whose Method is "SCS Unit HydGrph" gets the unit hydrograph runoff method,
 * and any other method gets the rational method. Whichever method is chosen, the SCS unit
 * hydrograph settings and the rational C coefficient are both written. User-defined extended
 * fields are imported last for every element, including ones that are not InRoadsArea.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

using Syrofen.Support.Support;

using Syrofen.StormSewer;
using Syrofen.Domain.StormSewer;

using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Import;

using Syrofen.Support.User;

namespace Syrofen.InRoads.Import
{
    public class SyrofenInRoadsCatchmentImporter : InRoadsAreaImporter
    {
        // InRoadsImporter builds this one with the import
        // project and its catchment processor.
        public SyrofenInRoadsCatchmentImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData)
            : base(pProj, processorData)
        {
        }

        protected override void SetData(InRoadsElement pElement)
        {
            base.SetData(pElement);

            InRoadsArea area = pElement as InRoadsArea;
            if (area != null)
            {
                switch (area.Method)
                {
                    // The match is an exact, case-sensitive string comparison. Any other text,
                    // including an empty or null method, falls to the rational method.
                    case "SCS Unit HydGrph":
                        SetValue("RunoffMethodType", CurrentId, Syrofen.StormSewer.RunoffMethodTypeEnum.UnitHydrographTypeType);
                        break;
                    default:
                        SetValue("RunoffMethodType", CurrentId, Syrofen.StormSewer.RunoffMethodTypeEnum.RationalMethodType);
                        break;
                }
                SetUnitHydrographData(area);
                SetValue("RationalMethodType_RationalCCoefficient", CurrentId, area.RunoffCoef);
            }
            ImportUDXFields(pElement);
        }

        /// <summary>
        /// Fixes SCS unit hydrograph settings with curve number losses, the simplified peak method
        /// and local rainfall switched off. Only the curve number comes from the area.
        /// </summary>
        protected void SetUnitHydrographData(InRoadsArea area)
        {
            SetValue("UnitHydrographMethodType", CurrentId, Syrofen.StormSewer.UnitHydrographMethodTypeEnum.ScsUnitHydrographType);
            SetValue("LossMethodType", CurrentId, Syrofen.Domain.StormSewer.LossMethodTypeEnum.ScsCurveNumber);
            SetValue("ScsCnType_CN", CurrentId, area.CurveNumber);
            SetValue("ScsUnitHydrographMethodType", CurrentId, Syrofen.Domain.StormSewer.ScsUnitHydrographMethodTypeEnum.SimplifiedPeak);
            SetValue("RainfallRunoff_UseLocalRainfall", CurrentId, false);
        }

        /// <summary>
        /// Writes only the rational C coefficient from the area's runoff coefficient.
        /// </summary>
        protected void SetModifiedRationalData(InRoadsArea area)
        {
            SetValue("RationalMethodType_RationalCCoefficient", CurrentId, area.RunoffCoef);
        }
    }
}
