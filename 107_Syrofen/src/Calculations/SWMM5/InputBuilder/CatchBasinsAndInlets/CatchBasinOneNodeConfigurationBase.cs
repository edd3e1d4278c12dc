/*
 * Writes the SWMM input rows for a catch basin whose surface and subsurface roles share one node,
 * which carries the catch basin label. The constructor fetches the INLET_CURVE section and builds
 * a consolidated load adapter. ConstructInletCurve fills that section through InitializeCurve and
 * the two point helpers, and takes the bypass link from the builder's gutter map. When the load
 * adapter reports sanitary loads for the catch basin, ApplyLoads adds a separate "_SAN" junction,
 * joined to the catch basin node by a dummy conduit, and SetGeometryCoordinate places that
 * junction at the same point.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.User;
using System.Globalization;

using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Calculations.StormSewer;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
    public abstract class CatchBasinOneNodeConfigurationBase : CatchBasinConfigurationInputAdapter
    {
        private ConsolidatedLoadAdapter2 _ConsolidatedLoadAdapter;
        private BentleyInletCurveInputSection _CurveInputSection;

        /// <summary>
        /// Catch basin one node configuration base class constructor.
        /// </summary>
        public CatchBasinOneNodeConfigurationBase(SwmmInputFile inputFile, GarvivikSwmmInputBuilder builder, IHydrologyHydraulicsRunner hhRunner, IDomainDataSet domainDataSet)
            : base(inputFile, builder, hhRunner)
        {
            // The section is cast to the inlet curve section type, so it throws if INLET_CURVE is
            // registered as another type; this one instance receives every curve row this class
            // writes and is also exposed through InletCurveInputSection.
            _CurveInputSection = (BentleyInletCurveInputSection) InputFile.GetSection("INLET_CURVE");
            // The adapter gets the catch basin element type and the builder's node-to-catchment
            // map; its HasSanitaryLoads answer drives both ApplyLoads and SetGeometryCoordinate,
            // so the two agree on whether the sanitary junction exists.
            _ConsolidatedLoadAdapter = new ConsolidatedLoadAdapter2(inputFile, DomainElementType.CatchBasinElementManager, builder.NodeIDCatchmentMap, hhRunner, builder, domainDataSet);
        }

        /// <summary>
        /// Surface inlets only have one node, the surface node. Surface node label.
        /// </summary>
        public override string SurfaceNodeLabel
        {
            get { return CatchBasinLabel; }
        }

        /// <summary>
        /// Subsurface inlet configurations have only one node, the subsurface node.
        /// </summary>
        public override string SubSurfaceNodeLabel
        {
            get { return CatchBasinLabel; }
        }

        /// <summary>
        /// Sanitary Node labels are essentially "_SAN" appended to the regular catchment/altered catchment.
        /// </summary>
        public override string SanitaryNodeLabel
        {
            // For a catch basin labelled CB1 this gives CB1_SAN, and the connector link below
            // becomes CB1_SAN_LINK.
            get { return CatchBasinLabel + "_SAN"; }
        }

        /// <summary>
        /// Sanitary node link label.
        /// </summary>
        private string SanitaryNodeConnectorLink
        {
            get { return SanitaryNodeLabel + "_LINK"; }
        }

        /// <summary>
        /// Applies the ponded area when the surface storage type is a constant area.
        /// </summary>
        protected override void ApplySurfacePonding()
        {
            SurfaceStorageTypeEnum surfaceStorageType = (SurfaceStorageTypeEnum) PhysicalDataChunk.GetValueAndValidate("SurfaceStorageType", CatchBasinID, (int) DomainElementType.CatchBasinElementManager);
            if (surfaceStorageType == SurfaceStorageTypeEnum.ConstantArea)
            {
                // Only the constant-area storage type reaches here; the value is read as acres and
                // converted to the input file's unit system, while other storage types leave
                // PondedArea as the subsurface row already has it.
                var surfaceStorageContant = (double) PhysicalDataChunk.GetValue("SurfaceConstantAreaType_SurfaceConstantArea", CatchBasinID);
                CurrentSubsurfaceRow.SetValue("PondedArea", surfaceStorageContant, Unit.Acres, InputFile.UnitSystem);
            }
        }

        /// <summary>
        /// Constructs inlet curve.
        /// </summary>
        /// <param name="curve">The curve.</param>
        protected void ConstructInletCurve(IGvfInletData curve)
        {
            // An empty curve writes no rows, so the bypass lookup and any missing-bypass notice in
            // InitializeCurve never run.
            if (curve.Count > 0)
            {
                IGvfInletDataPoint curvePoint = curve[0];
                // The first point opens the curve, and its row alone carries the Inlet type and
                // the bypass link.
                InitializeCurve(curvePoint.Inflow, curvePoint.CapturedFlow);
                for (int i = 1; i < curve.Count; i++)
                {
                    curvePoint = curve[i];
                    AddFlowPointToCurve(curvePoint.Inflow, curvePoint.CapturedFlow);
                }
                // After all flow pairs, every point is written again as a depth/spread pair, so a
                // 3-point curve yields 6 rows: 3 inflow/captured rows followed by 3 depth/spread
                // rows.
                for (int i = 0; i < curve.Count; i++)
                {
                    curvePoint = curve[i];
                    AddPointToCurve(curvePoint.Depth, curvePoint.Spread);
                }
            }
        }

        /// <summary>
        /// Determines whether the catch basin has a bypass gutter.
        /// </summary>
        /// <returns></returns>
        protected bool HasBypassGutter()
        {

            // A catch basin missing from the gutter adapter's ID-to-gutter map is treated as
            // having no bypass gutter.
            return SwmmInputBuilder.GutterAdapter.CatchBasinIDToGutterMap.ContainsKey(CatchBasinID);
        }

        /// <summary>
        /// Gets and validates bypass label.
        /// </summary>
        protected string GetAndValidateBypassLabel()
        {
            if (HasBypassGutter())
            {
                return SwmmInputBuilder.GutterAdapter.CatchBasinIDToGutterMap[CatchBasinID];
            }
            else
            {
                // A missing bypass is reported to the user without stopping the build, and the
                // literal None is written as the bypass link instead.
                SwmmValidatorLibrary.Instance[MessageKeys.CannotFindBypassForCatchBasin].ApplyUserNotificationWithoutValidating(new ValidatorArgs("", CatchBasinID, (int)DomainElementType.CatchBasinElementManager));
                return "None";
            }
        }

        /// <summary>
        /// Initializes curve.
        /// </summary>
        protected void InitializeCurve(double x, double y)
        {
            SwmmInputRow newRow = _CurveInputSection.NewInputRow();
            newRow.SetValue("Name", CatchBasinLabel);
            newRow.SetValue("Type", "Inlet");
            newRow.SetValue("BypassLink", GetAndValidateBypassLabel());
            // Both values are taken as cubic feet per second and converted to the input file's
            // unit system.
            newRow.SetValue("TotalFlow", x, Unit.CFS, InputFile.UnitSystem);
            newRow.SetValue("CapturedFlow", y, Unit.CFS, InputFile.UnitSystem);
        }

        /// <summary>
        /// Adds point to curve.
        /// </summary>
        protected void AddPointToCurve(double x, double y)
        {
            SwmmInputRow newRow = _CurveInputSection.NewInputRow();
            newRow.SetValue("Name", CatchBasinLabel);
            // Continuation rows fill the type and bypass columns with spaces; only the opening row
            // of a curve carries real values there.
            newRow.SetValue("Type", "      ");
            newRow.SetValue("BypassLink", "     ");
            // Values are written as invariant-culture text, so no unit conversion is applied and
            // the decimal separator is a point whatever the current culture; ConstructInletCurve
            // passes depth and spread through these flow-named columns.
            newRow.SetValue("TotalFlow", x.ToString(CultureInfo.InvariantCulture));
            newRow.SetValue("CapturedFlow", y.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Adds a flow point to curve, converted from CFS like the first row.
        /// </summary>
        private void AddFlowPointToCurve(double x, double y)
        {
            SwmmInputRow newRow = _CurveInputSection.NewInputRow();
            newRow.SetValue("Name", CatchBasinLabel);
            newRow.SetValue("Type", "      ");
            newRow.SetValue("BypassLink", "     ");
            newRow.SetValue("TotalFlow", x, Unit.CFS, InputFile.UnitSystem);
            newRow.SetValue("CapturedFlow", y, Unit.CFS, InputFile.UnitSystem);
        }

        #region Abstract Method Implementation

        public override void SetGeometryCoordinate(double x, double y)
        {
            // The single node serves as the subsurface node, so it gets the coordinate directly;
            // the sanitary junction, when ApplyLoads creates it, is placed at the same point.
            SetGeometryCoordinate(SubSurfaceNodeLabel, x, y);
            if (_ConsolidatedLoadAdapter.HasSanitaryLoads(CatchBasinID))
            {
                SetGeometryCoordinate(SanitaryNodeLabel, x, y);
            }
        }

        public override void ApplyLoads()
        {
            if (_ConsolidatedLoadAdapter.HasSanitaryLoads(CatchBasinID))
            {
                // The junction and its connector are created before the loads are applied, so both
                // labels passed to the adapter already name nodes in the input file.
                CreateSanitaryLoadJunction();
                CreateSanitaryLoadConnectionLink();
                _ConsolidatedLoadAdapter.ApplyLoads(CatchBasinID, SurfaceNodeLabel, SanitaryNodeLabel);
            }
            else
            {
                // Without sanitary loads, the adapter receives only the one catch basin node
                // label.
                _ConsolidatedLoadAdapter.ApplyLoads(CatchBasinID, CatchBasinLabel);
            }
        }

        private void CreateSanitaryLoadJunction()
        {
            SwmmInputRow junctionRow = JunctionInputSection.NewInputRow();
            // An entry of -1 goes into the builder's manhole list alongside the new junction row,
            // unlike the conduit list below, which receives the catch basin ID.
            SwmmInputBuilder.Manholes.Add(-1);
            junctionRow.SetValue("Name", SanitaryNodeLabel);
            // The invert is the catch basin's own invert elevation in feet; the maximum depth is
            // fixed at 10000 feet; both are converted to the input file's units.
            junctionRow.SetValue("Invert", (double)PhysicalDataChunk.GetValue("Physical_InvertElevation", CatchBasinID), Unit.Feet, InputFile.UnitSystem);
            junctionRow.SetValue("MaxDepth", 10000d, Unit.Feet, InputFile.UnitSystem);
        }

        private void CreateSanitaryLoadConnectionLink()
        {
            SwmmConduitInputSection conduitSection = (SwmmConduitInputSection)InputFile.GetSection("CONDUITS");
            //Adding placement for this in order to keep the Dictionary Output Parser up to date.
            SwmmInputBuilder.Conduits.Add(CatchBasinID);

            // The conduit runs from the sanitary junction to the catch basin node.
            SwmmInputRow conduitRow = conduitSection.NewInputRow();
            conduitRow.SetValue("Name", SanitaryNodeConnectorLink);
            conduitRow.SetValue("InletNode", SanitaryNodeLabel);
            conduitRow.SetValue("OutletNode", CatchBasinLabel);
            //Cross section
            SwmmXSectionInputSection xSectionSection = (SwmmXSectionInputSection)InputFile.GetSection("XSECTIONS");
            SwmmInputRow xSectionRow = xSectionSection.NewInputRow();
            xSectionRow.SetValue("Link", SanitaryNodeConnectorLink);
            // The cross-section row is keyed by the same link name, so it belongs to the conduit
            // above and gives it the DUMMY section type.
            xSectionRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.DUMMY.ToString());
        }



        #endregion

        #region Protected Props

        /// <summary>
        /// Catch basin is full capture.
        /// </summary>
        protected bool IsFullCapture { get; set; }

        /// <summary>
        /// Inlet curve input section.
        /// </summary>
        protected BentleyInletCurveInputSection InletCurveInputSection
        {
            get { return _CurveInputSection; }
        }

        #endregion
    }
}
