/*
 * Copies the properties of domain outlet structures (culverts, orifices, rating tables, risers,
 * vortex valves and weirs) into the `OTL` block of a `CalcDataType` record for the composite
 * outlet calculation. Dispatcher loaders read a structure's type enum, cast to the matching
 * sub-interface, and hand off to a shape-specific loader. `PrepOutletInput` then runs the setup of
 * the outlet set as a fixed sequence of checks against the shared `Engine.Current.Outfall` state.
 * Any step may set `ExitRead`, which ends preparation early with `DataOK` set to 1. Head and
 * tailwater elevation lists are finally cleared of near-duplicate neighbours by `RemoveDupeElevs`.
 */
using System;
using System.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Domain.HydraulicHydrology;
using Syrofen.Domain.ModelingElementAttributes;
using Syrofen.Domain.Open;
using Syrofen.Domain.Open.Dimensions;
using Syrofen.Domain.ResultElementAttributes;
using Syrofen.Domain.StormSewer;
using Syrofen.Methods;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Calculators.RENDATIA;
using System.Linq;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2
{
    public partial class CompositeOutletStructureCalculator2 : HHCalculatorBase
    {
        #region "Load Structure from Domain Structure" (for Compute2)

        /// <summary>
        /// Fills `OTL` from an arch culvert. The arch-specific geometry (pipe-arch flag, full area,
        /// bottom distance and the three radii) is copied in addition to the rise and span fields
        /// shared with the ellipse and box loaders.
        /// </summary>
        private void LoadArchCulvert(IStructureCulvertArch culvert, ref CalcDataType oData)
        {
            // `ClvtType` is 0 for all four culvert shapes loaded here, so shape is told apart only
            // by which geometry fields are filled.
            oData.OTL.ClvtType = 0;
            oData.OTL.FlowDir = culvert.Direction;
            oData.OTL.T1T2def = culvert.SpecifyTransition ? 1 : 0;
            oData.OTL.UsrDefSecs = culvert.SpecifyNumberBackwaterSections ? 1 : 0;
            // `DefnXsecs` is written only when user-defined backwater sections are on; otherwise
            // whatever value `oData` already held is left in place.
            if (oData.OTL.UsrDefSecs == 1)
            {
                oData.OTL.DefnXsecs = culvert.NumberOfCrossSections;
            }
            // Inlet-control-only is encoded as -1 and the normal case as 0, not as a boolean.
            oData.OTL.cInlet = culvert.InletControlOnly ? -1 : 0;
            oData.OTL.nBarrels = culvert.NumberOfBarrels;
            oData.OTL.HT = culvert.Rise;
            oData.OTL.W = culvert.Span;
            oData.OTL.IsPipeArch = culvert.IsPipeArch;
            oData.OTL.FullArea = culvert.FullArea;
            oData.OTL.BottomDistance = culvert.BottomDistance;
            oData.OTL.BottomRadius = culvert.BottomRadius;
            oData.OTL.CornerRadius = culvert.CornerRadius;
            oData.OTL.TopRadius = culvert.TopRadius;
            oData.OTL.InvertElevation = culvert.UpstreamInvert;
            oData.OTL.dsIE = culvert.DownstreamInvert;
            oData.OTL.Lplan = culvert.Length;
            oData.OTL.nclvt = culvert.ManningsN;
            oData.OTL.Ke = culvert.Ke;
            oData.OTL.Kr = culvert.Kr;
            oData.OTL.ClvtForm = culvert.EquationForm;
            // The `UD` copies of the equation form and of K, M, C and Y start equal to the entered
            // values; this pattern repeats in every culvert loader.
            oData.OTL.ClvtFormUD = oData.OTL.ClvtForm;
            oData.OTL.ClvtK = culvert.K;
            oData.OTL.ClvtM = culvert.M;
            oData.OTL.ClvtC = culvert.C;
            oData.OTL.ClvtY = culvert.Y;
            oData.OTL.ClvtKud = oData.OTL.ClvtK;
            oData.OTL.ClvtMud = oData.OTL.ClvtM;
            oData.OTL.ClvtCud = oData.OTL.ClvtC;
            oData.OTL.ClvtYud = oData.OTL.ClvtY;
            oData.OTL.T1 = culvert.T1;
            oData.OTL.T2 = culvert.T2;
            // `cf` receives the slope correction and `HWclvtEps` the convergence tolerance used in
            // the headwater iteration.
            oData.OTL.cf = culvert.SlopeCorrection;
            oData.OTL.HWclvtEps = culvert.ConvergenceTolerance;
        }

        /// <summary>
        /// Same field mapping as the arch loader, but only rise and span describe the ellipse; the
        /// arch-only geometry fields are not touched.
        /// </summary>
        private void LoadEllipseCulvert(IStructureCulvertEllipse culvert, ref CalcDataType oData)
        {
            oData.OTL.ClvtType = 0;

            oData.OTL.FlowDir = culvert.Direction;
            oData.OTL.T1T2def = culvert.SpecifyTransition ? 1 : 0;
            oData.OTL.UsrDefSecs = culvert.SpecifyNumberBackwaterSections ? 1 : 0;
            if (oData.OTL.UsrDefSecs == 1)
            {
                oData.OTL.DefnXsecs = culvert.NumberOfCrossSections;
            }
            oData.OTL.cInlet = culvert.InletControlOnly ? -1 : 0;
            oData.OTL.nBarrels = culvert.NumberOfBarrels;
            oData.OTL.HT = culvert.Rise;
            oData.OTL.W = culvert.Span;
            oData.OTL.InvertElevation = culvert.UpstreamInvert;
            oData.OTL.dsIE = culvert.DownstreamInvert;
            oData.OTL.Lplan = culvert.Length;
            oData.OTL.nclvt = culvert.ManningsN;
            oData.OTL.Ke = culvert.Ke;
            oData.OTL.Kr = culvert.Kr;
            oData.OTL.ClvtForm = culvert.EquationForm;
            oData.OTL.ClvtFormUD = oData.OTL.ClvtForm;
            oData.OTL.ClvtK = culvert.K;
            oData.OTL.ClvtM = culvert.M;
            oData.OTL.ClvtC = culvert.C;
            oData.OTL.ClvtY = culvert.Y;
            oData.OTL.ClvtKud = oData.OTL.ClvtK;
            oData.OTL.ClvtMud = oData.OTL.ClvtM;
            oData.OTL.ClvtCud = oData.OTL.ClvtC;
            oData.OTL.ClvtYud = oData.OTL.ClvtY;
            oData.OTL.T1 = culvert.T1;
            oData.OTL.T2 = culvert.T2;
            oData.OTL.cf = culvert.SlopeCorrection;
            oData.OTL.HWclvtEps = culvert.ConvergenceTolerance;
        }

        /// <summary>
        /// Circular culverts carry their size in `D` alone; `HT` and `W` are not written here.
        /// </summary>
        private void LoadCircularCulvert(IStructureCulvertCircular culvert, ref CalcDataType oData)
        {
            oData.OTL.ClvtType = 0;

            oData.OTL.FlowDir = culvert.Direction;
            oData.OTL.T1T2def = culvert.SpecifyTransition ? 1 : 0;
            oData.OTL.UsrDefSecs = culvert.SpecifyNumberBackwaterSections ? 1 : 0;
            if (oData.OTL.UsrDefSecs == 1)
            {
                oData.OTL.DefnXsecs = culvert.NumberOfCrossSections;
            }
            oData.OTL.cInlet = culvert.InletControlOnly ? -1 : 0;
            oData.OTL.nBarrels = culvert.NumberOfBarrels;
            oData.OTL.D = culvert.Diameter;            
            oData.OTL.InvertElevation = culvert.UpstreamInvert;
            oData.OTL.dsIE = culvert.DownstreamInvert;
            oData.OTL.Lplan = culvert.Length;
            oData.OTL.nclvt = culvert.ManningsN;
            oData.OTL.Ke = culvert.Ke;
            oData.OTL.Kr = culvert.Kr;
            oData.OTL.ClvtForm = culvert.EquationForm;
            oData.OTL.ClvtFormUD = oData.OTL.ClvtForm;
            oData.OTL.ClvtK = culvert.K;
            oData.OTL.ClvtM = culvert.M;
            oData.OTL.ClvtC = culvert.C;
            oData.OTL.ClvtY = culvert.Y;
            oData.OTL.ClvtKud = oData.OTL.ClvtK;
            oData.OTL.ClvtMud = oData.OTL.ClvtM;
            oData.OTL.ClvtCud = oData.OTL.ClvtC;
            oData.OTL.ClvtYud = oData.OTL.ClvtY;            
            oData.OTL.T1 = culvert.T1;
            oData.OTL.T2 = culvert.T2;
            oData.OTL.cf = culvert.SlopeCorrection;
            oData.OTL.HWclvtEps = culvert.ConvergenceTolerance;
        }

        /// <summary>
        /// Box culverts map `Height` and `Width` onto the same `HT` and `W` fields used by arch and
        /// ellipse culverts.
        /// </summary>
        private void LoadBoxCulvert(IStructureCulvertBox culvert, ref CalcDataType oData)
        {
            oData.OTL.ClvtType = 0;
            oData.OTL.FlowDir = culvert.Direction;
            oData.OTL.T1T2def = culvert.SpecifyTransition ? 1 : 0;
            oData.OTL.UsrDefSecs = culvert.SpecifyNumberBackwaterSections ? 1 : 0;
            if (oData.OTL.UsrDefSecs == 1)
            {
                oData.OTL.DefnXsecs = culvert.NumberOfCrossSections;
            }
            oData.OTL.cInlet = culvert.InletControlOnly ? -1 : 0;
            oData.OTL.nBarrels = culvert.NumberOfBarrels;
            oData.OTL.HT = culvert.Height;
            oData.OTL.W = culvert.Width;
            oData.OTL.InvertElevation = culvert.UpstreamInvert;
            oData.OTL.dsIE = culvert.DownstreamInvert;
            oData.OTL.Lplan = culvert.Length;
            oData.OTL.nclvt = culvert.ManningsN;
            oData.OTL.Ke = culvert.Ke;
            oData.OTL.Kr = culvert.Kr;
            oData.OTL.ClvtForm = culvert.EquationForm;
            oData.OTL.ClvtFormUD = oData.OTL.ClvtForm;
            oData.OTL.ClvtK = culvert.K;
            oData.OTL.ClvtM = culvert.M;
            oData.OTL.ClvtC = culvert.C;
            oData.OTL.ClvtY = culvert.Y;
            oData.OTL.ClvtKud = oData.OTL.ClvtK;
            oData.OTL.ClvtMud = oData.OTL.ClvtM;
            oData.OTL.ClvtCud = oData.OTL.ClvtC;
            oData.OTL.ClvtYud = oData.OTL.ClvtY;
            oData.OTL.T1 = culvert.T1;
            oData.OTL.T2 = culvert.T2;
            oData.OTL.cf = culvert.SlopeCorrection;
            oData.OTL.HWclvtEps = culvert.ConvergenceTolerance;
        }

        /// <summary>
        /// Dispatches on `OrificeType`. Any other type leaves `oData` unchanged, and a structure
        /// whose type value does not match its sub-interface arrives in the loader as null through
        /// the `as` cast.
        /// </summary>
        private void LoadOrificeData(IStructureOrifice structureOrifice, ref CalcDataType oData)
        {
            switch (structureOrifice.OrificeType)
            {

                case Syrofen.Domain.StormSewer.OrificeType.Circular:
                    LoadCircularOrifice(structureOrifice as IStructureOrificeCircular, ref oData);
                    break;
                case Syrofen.Domain.StormSewer.OrificeType.Area:
                    LoadAreaOrifice(structureOrifice as IStructureOrificeArea, ref oData);
                    break;
            }
        }

        /// <summary>
        /// Circular orifices always get the perpendicular orientation; only the area orifice takes
        /// an orientation from the domain object.
        /// </summary>
        private void LoadCircularOrifice(IStructureOrificeCircular orifice, ref CalcDataType oData)
        {
            oData.OTL.Holes = orifice.NumberOfOpenings;
            oData.OTL.OC = orifice.OrificeCoefficient;
            oData.OTL.Diam = orifice.Diameter;
            oData.OTL.InvertElevation = orifice.InvertElevation;
            oData.OTL.OrificeOrientation = OrificeOrientationType.PerpendicularToWaterSurface;
            oData.OTL.FlowDir = orifice.Direction;
        }

        private void LoadAreaOrifice(IStructureOrificeArea orifice, ref CalcDataType oData)
        {
            oData.OTL.Holes = orifice.NumberOfOpenings;
            oData.OTL.OC = orifice.OrificeCoefficient;
            oData.OTL.Area = orifice.OrificeArea;
            oData.OTL.InvertElevation = orifice.InvertElevation;
            oData.OTL.orTop = orifice.TopElevation;
            oData.OTL.DatumElevation = orifice.DatumElevation;
            // Casts the domain orientation straight to `OrificeOrientationType`, so the two enums
            // must share numeric values.
            oData.OTL.OrificeOrientation = (OrificeOrientationType)orifice.Orientation;
            oData.OTL.FlowDir = orifice.Direction;
        }

        /// <summary>
        /// Rating tables only supply their invert, stored in `mcElev`, and the flow direction; the
        /// table rows themselves are not read here.
        /// </summary>
        void LoadRatingtableData(IStructureRatingTable structureRatingTable, ref CalcDataType oData)
        {
            oData.OTL.mcElev = structureRatingTable.InvertElevation;
            oData.OTL.FlowDir = structureRatingTable.Direction;
        }

        /// <summary>
        /// Dispatches stand pipe and inlet box risers to their loaders. The flow direction is set
        /// afterwards for every riser type, including ones that match no case.
        /// </summary>
        void LoadRiserData(IStructureRiser structureRiser, ref CalcDataType oData)
        {

            switch (structureRiser.RiserType)
            {

                case Syrofen.Domain.StormSewer.RiserType.StandPipe://Stand Pipe. 
                    LoadStandPipe(structureRiser as IStructureRiserStandPipe, ref oData);
                    break;
                case Syrofen.Domain.StormSewer.RiserType.InletBox://Inlet Box
                    LoadInletBox(structureRiser as IStructureRiserInletBox, ref oData);
                    break;
            }
            oData.OTL.FlowDir = structureRiser.Direction;
        }

        private void LoadStandPipe(IStructureRiserStandPipe standPipe, ref CalcDataType oData)
        {
            oData.OTL.RiserUseOrificeDepthToCrest = standPipe.UseOrificeDepthToCrest;
            oData.OTL.RiserUseSubmergedWeirEquation = standPipe.UseSubmergenceWeirEquation;
            oData.OTL.RiserEntraceVelocityLossCoefficient = standPipe.EntranceVelocityLossCoefficient;
            oData.OTL.InvertElevation = standPipe.InvertElevation;
            oData.OTL.Diam = standPipe.Diameter;
            oData.OTL.WC = standPipe.WeirCoefficient;
            oData.OTL.OC = standPipe.OrificeCoefficient;
            oData.OTL.TransitionElevation = standPipe.TransitionElevation;
            // The transition height is stored in `T2`, the same field that holds the culvert `T2`
            // value, so which meaning applies depends on the structure being loaded.
            oData.OTL.T2 = standPipe.TransitionHeight;
            oData.OTL.VheadC = standPipe.KReverse;
        }

        /// <summary>
        /// Matches the stand pipe loader except that the opening is described by an orifice area
        /// and weir length instead of a diameter.
        /// </summary>
        private void LoadInletBox(IStructureRiserInletBox inletBox, ref CalcDataType oData)
        {
            oData.OTL.RiserUseOrificeDepthToCrest = inletBox.UseOrificeDepthToCrest;
            oData.OTL.RiserUseSubmergedWeirEquation = inletBox.UseSubmergenceWeirEquation;
            oData.OTL.RiserEntraceVelocityLossCoefficient = inletBox.EntranceVelocityLossCoefficient;
            oData.OTL.InvertElevation = inletBox.InvertElevation;

            oData.OTL.Area = inletBox.OrificeArea;
            oData.OTL.Lw = inletBox.WeirLength;

            oData.OTL.WC = inletBox.WeirCoefficient;
            oData.OTL.OC = inletBox.OrificeCoefficient;
            oData.OTL.TransitionElevation = inletBox.TransitionElevation;
            oData.OTL.T2 = inletBox.TransitionHeight;
            oData.OTL.VheadC = inletBox.KReverse;
        }

        private void LoadVortexValveData(IStructureVortexValve structureVortexValve, ref CalcDataType oData)
        {
            var valve = structureVortexValve as IStructureVortexValve;
            oData.OTL.FlowDir = valve.Direction;
            oData.OTL.InvertElevation = valve.InvertElevation;
        }

        /// <summary>
        /// Table flags and copies are set only when the options are on. A false option leaves any
        /// earlier `WeirTableC`/`WeirTableS` value in `oData` as it was.
        /// </summary>
        void LoadWeirData(IStructureWeir weir, ref CalcDataType oData)
        {
            if (weir.VaryCoefficientWithDepth)
            {
                oData.OTL.WeirTableC = true;
                oData.OTL.FormWeirCtbl = (IDataHeader)weir.WeirDepthCoeffiientTable.Clone();
            }

            if (weir.UserDefinedTable)
            {
                oData.OTL.WeirTableS = true;
                oData.OTL.FormWeirStbl = (IDataHeader)weir.WeirSubmergenceTable.Clone();
            }

            // The invert and coefficient are written before the subtype dispatch so the subtype
            // loaders can override them, as the irregular loader does with the invert.
            oData.OTL.InvertElevation = weir.InvertElevation;
            oData.OTL.WC = weir.WeirCoefficient;
            switch (weir.WeirType)
            {
                case Syrofen.Domain.StormSewer.WeirType.Rectangular:
                    LoadRectangularWeir(weir as IStructureWeirRectangular, ref oData);
                    break;
                case Syrofen.Domain.StormSewer.WeirType.VNotch:
                    LoadVNotchWeir(weir as IStructureWeirVNotch, ref oData);
                    break;
                case Syrofen.Domain.StormSewer.WeirType.Irregular:
                    LoadIrregularWeir(weir as IStructureWeirIrregular, ref oData);
                    break;
            }
            oData.OTL.FlowDir = weir.Direction;
        }

        void LoadRectangularWeir(IStructureWeirRectangular weir, ref CalcDataType oData)
        {
            oData.OTL.RectWeirType = (RectangularWeirType)weir.RectangularWeirType;
            oData.OTL.Lw = weir.WeirLength;
        }

        void LoadVNotchWeir(IStructureWeirVNotch weir, ref CalcDataType oData)
        {
            oData.OTL.ANGD = weir.VNotchAngle;
            // The V-notch coefficient is also stored in `VC`, alongside the `WC` already set by
            // `LoadWeirData`.
            oData.OTL.VC = weir.WeirCoefficient;
        }

        /// <summary>
        /// For irregular weirs the domain invert moves to `mcElev` and `InvertElevation` is
        /// replaced by `YMin`, the lowest point of the weir profile.
        /// </summary>
        void LoadIrregularWeir(IStructureWeirIrregular weir, ref CalcDataType oData)
        {
            oData.OTL.mcElev = weir.InvertElevation;
            oData.OTL.Cxy = weir.WeirCoefficient;

            oData.OTL.InvertElevation = weir.YMin;
        }

        /// <summary>
        /// Copies the `E1`/`E2` advanced options. The tailwater IDs are written only when their
        /// strings are non-blank after `TrimX`.
        /// </summary>
        void ReadAdvOptions(IOutletStructure outletStructure, ref CalcDataType oData)
        {
            string defTailwater = null;
            string defCheckTailwater = null;
            string outletTailwaterTag = null;

            outletTailwaterTag = "";
            defTailwater = "";
            defCheckTailwater = "";

            oData.OTL.E1 = outletStructure.E1;
            oData.OTL.E2 = outletStructure.E2;
            defTailwater = "";
            defCheckTailwater = "";
            outletTailwaterTag = "";

            if (!String.IsNullOrEmpty(defTailwater.TrimX()))
            {
                oData.OTL.IDTW = defTailwater;
            }

            if (!String.IsNullOrEmpty(defCheckTailwater.TrimX()))
            {
                oData.OTL.ChkTW = defCheckTailwater;
            }

            // When an outlet tailwater tag is set but no check-tailwater string is given, `ChkTW`
            // receives a fixed marker string in place of an empty one.
            if (!String.IsNullOrEmpty(outletTailwaterTag.TrimX()))
            {
                oData.OTL.IDOut = outletTailwaterTag;
                if (String.IsNullOrEmpty(defCheckTailwater))
                {
                    oData.OTL.ChkTW = "ÿ";
                }
            }
        }

        /// <summary>
        /// Builds the working arrays for an outlet set. Arrays are 1-based: index 0 is unused and
        /// slot `t1` = 1 holds the tailwater device. Each checking step reports failure through
        /// `Engine.Current.Outfall.ExitRead`, and the method returns as soon as it is set, leaving
        /// later arrays (`tn`, `Txy`) unassigned.
        /// </summary>
        private void PrepOutletInput(int nOutlets, ref CalcOutletType[] OutletX, CalcDataType TWqp, ref int[,] USID, ref int[,] orgUSID, ref int[] USidOrg, ref double[] elv, ref double[] TWelv, ref double[,,] Txy, ref int[] tn, string OutletID, string OutletTag)
        {
            int n = 0;
            int t1 = 0;
            int ntot = 0;

            var etotal = 0;
            t1 = 1; //add one for TW Device
            // `USID`, `orgUSID` and `USidOrg` are sized for up to 18 outlets plus the unused zero
            // slot.
            ntot = 18;// MAX_OUTLETS;
            elv = new double[t1 + 1];
            TWelv = new double[t1 + 1];
            USID = new int[ntot + 1, t1 + 1];
            orgUSID = new int[ntot + 1, t1 + 1];
            USidOrg = new int[ntot + 1];

            INITIALIZEqp(ref TWqp);
          
            // Resets the shared outfall state before the checks run, so warnings and flags from a
            // previous outlet set do not carry over.
            Engine.Current.Outfall.WeirAdjust = 0;
            Engine.Current.Outfall.WeirAdjustWarning = "";
            Engine.Current.Outfall.RiserWarning = false;
            Engine.Current.Outfall.ConvergenceWarning = false;
            Engine.Current.Outfall.HasRiser = false;
            Engine.Current.Outfall.TwHw = 2;
            Engine.Current.Outfall.nOutlets = nOutlets;
            Engine.Current.Outfall.PndElev = 44;
            Engine.Current.Outfall.nEndMsg = 6;
            Engine.Current.Outfall.ExitRead = false;
            Engine.Current.Outfall.OutOfRange = 0;

            CheckDSidExist(OutletX);
            if (Engine.Current.Outfall.ExitRead)
            {
                Engine.Current.DataOK = 1;
                return;
            }

            // `GetHWelevations` replaces the `elv` array allocated above. `MaxElevs` records the
            // elevation count before `RemoveDupeElevs` later shrinks `Etotal`.
            GetHWelevations(OutletX, out elv);
            Engine.Current.Outfall.MaxElevs = Engine.Current.Outfall.Etotal;
            if (Engine.Current.Outfall.ExitRead)
            {
                Engine.Current.DataOK = 1;
                return;
            }

            GetTWinfo(ref OutletX, ref TWqp, ref TWelv);
            if (Engine.Current.Outfall.ExitRead)
            {
                Engine.Current.DataOK = 1;
                return;
            }

            if (Engine.Current.Outfall.ExitRead)
            {
                Engine.Current.DataOK = 1;
                return;
            }

            // The remaining steps run in a set order: lowest invert, E1/E2, series detection
            // (which fills `TWbackwater`), sorting, and then the upstream/downstream index arrays
            // built from the sorted list.
            FindLowestOutletInvert(OutletX, TWqp);

            GetE1E2(OutletX, Engine.Current.Outfall);

            CheckForStructuresInSeries(OutletX, ref TWqp.OTL.TWbackwater);

            SortStructures(ref OutletX);

            GetUSandDSidArrayNumber(TWqp.OTL.TWbackwater, OutletX, ref USidOrg, ref USID, ref orgUSID);

            // The stub and method-mix checks also call `EndingStatusMessage` before returning,
            // which the earlier exits do not.
            CheckForStubs(OutletX);
            if (Engine.Current.Outfall.ExitRead)
            {
                Engine.Current.DataOK = 1;
                EndingStatusMessage();
                return;
            }

            CheckForBadMethodMix_2(OutletX, TWqp);

            if (Engine.Current.Outfall.ExitRead)
            {
                Engine.Current.DataOK = 1;
                EndingStatusMessage();
                return;
            }
            // `tn` holds `nOutlets` + 2 entries, keeping slot 0 unused and leaving room for the
            // tailwater device.
            tn = new int[Engine.Current.Outfall.nOutlets + 1 + 1];
            SetTxyArray(tn, OutletX);
            n = 1;


            t1 = 3;
            // `Txy` is indexed as table, pair and column 1 to 3. With no tables it still gets a
            // minimal 2×2×4 shape so the header cells below can be written.
            if (Engine.Current.Outfall.TblCount > 0)
            {
                Txy = new double[Engine.Current.Outfall.TblCount + 1, Engine.Current.Outfall.MaxPairs + 1, t1 + 1];
            }
            else
            {
                Txy = new double[n + 1, n + 1, t1 + 1];
            }
            // The zero row of `Txy` carries the table count and the maximum pair count as doubles
            // for `ReadOutletTables`.
            Txy[0, 0, 1] = Convert.ToDouble(Engine.Current.Outfall.TblCount);
            Txy[0, 0, 2] = Convert.ToDouble(Engine.Current.Outfall.MaxPairs);
            ReadOutletTables(ref Txy, tn, OutletX);

            if (Engine.Current.Outfall.ExitRead)
            {
                Engine.Current.DataOK = 1;
                EndingStatusMessage();
                return;
            }

            // The first and last head elevations are passed as the starting water surface and the
            // lowest elevation. `CheckForInvertElev` may change them and the elevation arrays by
            // reference.
            double mWSE = elv[1];
            double infElev = elv[Engine.Current.Outfall.Etotal];
            CheckForInvertElev(ref mWSE, ref infElev, ref elv, ref TWqp.OTL.nTWcurves, ref TWelv, OutletX);

            // `Etotal` is copied to a local, passed by reference to be reduced, and then written
            // back.
            etotal = Engine.Current.Outfall.Etotal;
            RemoveDupeElevs(ref etotal, ref elv);
            Engine.Current.Outfall.Etotal = etotal;
            RemoveDupeElevs(ref TWqp.OTL.nTWcurves, ref TWelv);
        }

        /// <summary>
        /// Removes adjacent entries of the 1-based array `helv[1..nElvs]` that differ by no more
        /// than 0.0003. The first value of each close group is kept and the later ones are shifted
        /// out, then `nElvs` is lowered by the number removed. With `nElvs` ≤ 1 nothing changes.
        /// </summary>
        private void RemoveDupeElevs(ref int nElvs, ref double[] helv)
        {
            int k = 0;
            int kp1 = 0;
            int m = 0;
            int iFor = 0;

            if (nElvs > 1)
            {
                // Grows the array to `nElvs` + 4 slots so the shift below can read `helv[nElvs]`
                // and the slot after it.
                Array.Resize<double>(ref helv, nElvs + 3 + 1);
                helv[nElvs + 1] = 0;
                m = 0;
                // The loop bound uses the original `nElvs`, so after removals the tail holds stale
                // copies of the last value. The `k + m < nElvs` guard stops comparisons from
                // reaching them.
                for (k = 1; k <= nElvs - 1; k++)
                {
                    kp1 = k + 1;
                    // Example: `nElvs` = 4 with 100.0, 100.0002, 101, 102. At k = 1 the gap of
                    // 0.0002 removes the second value, giving 100, 101, 102, 102 with m = 1. At k
                    // = 3 the stale pair 102/102 is skipped because 3 + 1 is not below 4, so the
                    // result is 3 values.
                    if (Math.Abs(helv[k] - helv[kp1]) <= 0.0003 && k + m < nElvs)
                    {
                        m = m + 1;
                        for (iFor = kp1; iFor <= nElvs - 1; iFor++)
                        {
                            helv[iFor] = helv[iFor + 1];
                        }
                        // Decrementing `k` makes the loop retest the same position against its new
                        // neighbour, so a run of three close values collapses to one.
                        k = k - 1;
                    }
                }
                nElvs = nElvs - m;
                // Truncates the array to `nElvs` + 2 slots and then grows it back to `nElvs` + 4,
                // so slots past index `nElvs` + 1 end up zero.
                Array.Resize<double>(ref helv, nElvs + 1 + 1);
                Array.Resize<double>(ref helv, nElvs + 3 + 1);
            }
        }
        #endregion
    }
}
