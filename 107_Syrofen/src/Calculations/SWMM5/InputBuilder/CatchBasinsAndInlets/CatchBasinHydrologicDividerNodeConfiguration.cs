/*
 * Builds a catch basin's divider node for a SWMM input file from uniform inlet data, choosing the
 * divider form by inlet type. Rating-curve inlets export the stored curve, percent-capture inlets
 * export a two-point line, and maximum-capacity inlets become a cutoff divider whose diverted link
 * is the gutter. SolveInlets must run before ConstructOutletCurve, because it creates the reader
 * and loads this catch basin's data into it.
 */
using System;

using Syrofen.Support.Units;
using Syrofen.SwmmInputBuilder;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
    public class CatchBasinHydrologicDividerNodeConfiguration : CatchBasinDividerNodeConfiguration
    {
        /// <summary>
        /// Created lazily by the InletReader property and read through this field in
        /// ConstructOutletCurve.
        /// </summary>
        private UniformInletReader _InletReader;

        public CatchBasinHydrologicDividerNodeConfiguration(SwmmInputFile file, GarvivikSwmmInputBuilder builder, IHydrologyHydraulicsRunner hhRunner, IDomainDataSet domainDataSet)
            :base (file, builder, hhRunner, domainDataSet)
        {
        
        }

        protected override void ConstructOutletCurve()
        {
            // Any other inlet type matches no case, so no divider type or curve is written.
            switch (_InletReader.InletType)
            {
                case InletTypeEnum.HydrologicRatingCurveType:
                    ApplyHydroCurve();
                    break;
                case InletTypeEnum.MaximumCapacityType:
                    ApplyMaximumCapacityData();
                    break;
                case InletTypeEnum.PercentCapture:
                    ApplyPercentCaptureData();
                    break;
            }
        }

        protected override void SetMaximumDepth()
        {
            // The maximum depth comes from the gutter's physical data, not from the inlet curve.
            Double maxGutterDepth = (Double)PhysicalDataChunk.GetValue("Physical_MaximumGutterDepth", CatchBasinID);
            SurfaceRow.SetValue("MaxDepth", maxGutterDepth, Unit.Feet, InputFile.UnitSystem);
        }

        private void ApplyPercentCaptureData()
        {
            SurfaceRow.SetValue("DividerType", "TABULAR");
            SurfaceRow.SetValue("DCurve", OutletCurveLabel);

            Curve fc = new Curve(default(UnitConversionManager.UnitIndex), default(UnitConversionManager.UnitIndex));
            // The two points form a line through the origin whose slope is the capture fraction:
            // 75 percent gives (0, 0) and (100, 75), a slope of 0.75.
            fc.AddPoint(0.0, 0.0);
            fc.AddPoint(100.0, _InletReader.PercentCaptureInPercent);
            ExportSwmmCurve(fc);
        }

        private void ApplyHydroCurve()
        {
            SurfaceRow.SetValue("DividerType", "TABULAR");
            SurfaceRow.SetValue("DCurve", OutletCurveLabel);
            ExportSwmmCurve(_InletReader.HydroCurve);
        }

        private void ApplyMaximumCapacityData()
        {
            SurfaceRow.SetValue("DividerType", "CUTOFF");
            // The curve label is cleared because a cutoff divider uses QMin instead of a table.
            SurfaceRow.SetValue("DCurve", "");
            // Capacity is held in cfs and converted to the file's unit system.
            SurfaceRow.SetValue("QMin", _InletReader.MaxCapacityInCfs, Unit.CFS, InputFile.UnitSystem);
            SurfaceRow.SetValue("DividerLink", GutterLabel);
        }

        protected override bool SolveInlets()
        {
            InletReader.ReadData(CatchBasinID);
            // The reader's validity after loading becomes the result, so bad inlet data is
            // reported to the caller rather than raised as an error.
            return InletReader.IsCurrentlyValid;
        }

        private UniformInletReader InletReader
        {
            get
            {
                if (_InletReader == null)
                {
                    _InletReader = new UniformInletReader();
                }
                return _InletReader;
            }
        }
    }
}
