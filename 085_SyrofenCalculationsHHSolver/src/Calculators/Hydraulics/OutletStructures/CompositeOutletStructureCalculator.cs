/*
 * Computes the results for a composite outlet structure. The public entry opens the engine's
 * outlet file and loads the element through the engine's data reader. It then runs the element
 * through ReadOutlets, PrepOutletInput, SolveOutlets and PrintOutletOutput in that order, passing
 * one array of outlet records and a set of work arrays between them by reference. ReadOutlets lays
 * that array out as the individual outlets followed by a headwater record, a tailwater record and
 * an end marker. The per-outlet loaders first fill geometry by structure type and then derive
 * coefficients by form type. Small line helpers find where two lines through two points each
 * intersect.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Channels;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics.UniformFlowSections;
using Hdc = Syrofen.Calculations.Support;
using Syrofen.Hydraulics;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures
{
    public partial class CompositeOutletStructureCalculator: HHCalculatorBase 
    {
        public CompositeOutletStructureCalculator()
        {
            m_Section = null;
        }

        public override void Calculate(IDataHeader header, CalcDataType InputData)
        {
            // The file is opened before any reading, and the finally block closes it even when
            // loading or calculating throws.
            Engine.Current.OpenOutletFile();
            try
            {
                //Read the Composite Outlet Structure element from the database
                IHHDataLoader dataLoader = Engine.Current.DataReader.GetDataLoader(header);
                // `as` gives null when the loaded data is not a composite outlet structure, and
                // that null is passed on unchanged to the overload below.
                ICompositeOutletStructure outletStructure = dataLoader.ReadData() as ICompositeOutletStructure;

                // The header's key is used as the uid of the result element, which is then handed
                // to the engine for storage.
                IHHOutputElement outputElement = Calculate(header.GetKey(), header, outletStructure, InputData);

                Engine.Current.StoreResults(outputElement);
            }
            finally
            {
                Engine.Current.CloseOutletFile();
            }
        }

        /// <summary>
        /// args[0] must hold the CalcDataType input; an empty args throws IndexOutOfRangeException
        /// and any other type throws InvalidCastException. The result stays null unless reading,
        /// preparation and data checks all pass and DataOK is neither -100 nor -1.
        /// </summary>
        public override IHHOutputElement Calculate(Object uid, IDataHeader header, IHHElement element, params Object[] args)
        {
            IHHOutputElement outputElement = null;
            ICompositeOutletStructure outletStructure = (ICompositeOutletStructure)element;
            CalcDataType InputData = (CalcDataType)args[0];

            // Declare and initialize data arrays.
            CalcOutletType[] OutletX = new CalcOutletType[1];
            // This one-element array is only a placeholder; ReadOutlets replaces it through its
            // ref parameter with a new array sized from the structure's outlet count.
            OutletX[0].Initialize();
            // These work arrays start null and are passed by ref through the prep, solve and print
            // steps in turn.
            int[,] Cod = null;
            int[] TWtype = null;
            double[] CTWelev = null;
            double[] TWrating = null;
            double[,,] TWdata = null;
            int[] TWspotElev = null;
            int[,] HWdatatype = null;
            // And initialize general structures.
            string OutletTag;
            string OutletID;
            //
            //  Read in all the elements into the arrays for processing.
            //
            Engine.Current.Outfall.nOutlets = ReadOutlets(header, outletStructure, ref OutletX, out OutletID, out OutletTag);

            // nOutlets is the outlet count plus two, so it counts the headwater and tailwater
            // records but not the end marker.
            if (!Engine.Current.Outfall.ExitRead)
            {
                // Calculate the sort order for outlets....
                PrepOutletInput(Engine.Current.Outfall.nOutlets, ref OutletX, InputData, ref Cod, ref HWdatatype, 
                    ref TWtype, ref CTWelev, ref TWrating, ref TWdata, ref TWspotElev, OutletID, OutletTag);

                // ExitRead is tested again after the prep step and combined with the engine's
                // IsDataOK before solving starts.
                if ((Engine.Current.Outfall.ExitRead == false) && (Engine.Current.IsDataOK))
                {
                    // Now solve for the given outlet
                    SolveOutlets(ref OutletX, ref InputData, ref Cod, ref HWdatatype, ref TWtype, ref CTWelev, ref TWrating,
                        ref TWdata, ref TWspotElev);

                    // Print out  Results....
                    if (Engine.Current.DataOK != -100 &&
                        Engine.Current.DataOK != -1)
                    {
                        // No error array is supplied, so the print step receives a null reference
                        // for it.
                        double[,] error = null;
                        outputElement = PrintOutletOutput(ref OutletX, ref InputData, ref Cod, ref CTWelev, ref TWdata, ref TWspotElev, ref error);
                    }
                }
            } // no outlets, don't even try to do `pprint data'

            return outputElement;
        }

        /// <summary>
        /// Math.Round with no mode uses round-half-to-even; for example 2.00000049 becomes 2.0.
        /// </summary>
        private double Round(double val)
        {
            return (Math.Round(val, 6));
        }

        /// <summary>
        /// The iteration limit and the flow and headwater tolerances are copied from the tailwater
        /// tolerance set on every ReadOutlets call, so they hold instance state for the structure
        /// read last.
        /// </summary>
        int OutletIteration = 0;
        double OutletQTol = 0;
        double OutletHWTol = 0;
        double TempTW;
        double TempElev;
        int TempQReverse;
        bool IsRelaxedConvergence;
        bool IsWarningFirstForwardReverse;
        /// <summary>
        /// Cleared to null by the constructor.
        /// </summary>
        UniformFlowSectionBase m_Section;
        int MasterQreverse;
        bool IsUserDefinedTable;
        string[] WarnMsg;
        const int mDeadLockIterMultiplier = 1;
        IChannelSectionCalculator m_channelCalculator;

        /// <summary>
        /// Line A passes through (Ax1,Ay1),(Ax2,Ay2) and line B through (Bx1,By1),(Bx2,By2).
        /// Example: A from (0,0) to (2,2) has slope 1 and intercept 0, B from (0,4) to (4,0) has
        /// slope -1 and intercept 4, so Xi = (4-0)/(1+1) = 2 and Yi = 2. Coincident lines also
        /// count as parallel and return (0,0).
        /// </summary>
        private void SolveIntersectionTwoLines(ref double Xi, ref double Yi, double Ax1, ref double Ay1, ref double Ax2,
            ref double Ay2, ref  double Bx1, ref double By1, ref double Bx2, ref double By2, ref int Parallel)
        {
            Double ImputY = 0;
            Double YI = 0;
            Double InterceptA = 0;
            int vert2 = 0;
            Double SlopeB = 0;
            Double InterceptB = 0;
            int vert1 = 0;
            Double SlopeA = 0;

            SolveLineSlope(ref SlopeA, ref Ax1, ref Ay1, ref Ax2, ref Ay2, ref vert1);
            SolveYintercept(ref InterceptA, ref SlopeA, ref Ax1, ref Ay1);

            SolveLineSlope(ref SlopeB, ref Bx1, ref By1, ref Bx2, ref By2, ref vert2);
            SolveYintercept(ref InterceptB, ref SlopeB, ref Bx1, ref By1);

            Parallel = 0;
            // Two vertical lines, or two non-vertical lines of equal slope, are reported as parallel with a
            // zero intersection. Two distinct vertical lines never reach the division below.
            if ((vert1 != -1) && (vert2 != -1) && Math.Abs(SlopeA - SlopeB) == 0 || (vert1 == -1) && (vert2 == -1))
            {
                Parallel = -1;
                Xi = 0;
                Yi = 0;
                return;
            }
            else
            {
                // For a vertical line SolveLineSlope stores slope 0, so its intercept is only Y1
                // and is not used. X is taken from the vertical line and Y from the other line.
                // Example: A at x = 3 with B of slope 2 and intercept 1 gives (3, 7).
                if (vert1 == -1)
                { // note: vert1/avert1/ is a vertical integer
                    Xi = Ax1;
                    ImputY = SlopeB;
                    YI = InterceptB;
                }
                else if (vert2 == -1)
                {
                    Xi = Bx1;
                    ImputY = SlopeA;
                    YI = InterceptA;
                }
                else
                {
                    Xi = (InterceptB - InterceptA) / (SlopeA - SlopeB);
                    ImputY = SlopeA;
                    YI = InterceptA;
                }
            }

            // Every non-parallel branch has set ImputY and YI from a non-vertical line, so Yi lies
            // on that line at Xi.
            Yi = ImputY * Xi + YI;
        }

        /// <summary>
        /// The run is tested against exact zero, so a tiny nonzero run still yields a very steep
        /// finite slope. Example: (1,2) to (3,8) gives M = 6/2 = 3 with Vertical = 0.
        /// </summary>
        private void SolveLineSlope(ref double M, ref double X1, ref double Y1, ref double X2, ref double Y2, ref int Vertical)
        {
            Vertical = 0;
            if (Math.Abs(X2 - X1) > 0)
            {
                M = ((Y2) - (Y1)) / ((X2) - (X1));
            }
            else
            {
                M = 0;
                Vertical = -1;
            }
        }

        private void SolveYintercept(ref double B, ref double M, ref double X1, ref double Y1)
        {
            // Example: point (1,2) with slope 3 gives B = 2 - 3 = -1.
            B = Y1 - M * X1;
        }

        private int ReadOutlets(IDataHeader header, ICompositeOutletStructure cos, 
            ref CalcOutletType[] OutletX, out string OutletID, out string OutletTag)
        {
            // Example: 3 outlets give a length of 7. The outlets go at indices 1..3, the headwater
            // at 4, the tailwater at 5 and the end marker at 6, and the method returns 5. Index 0
            // is not written here.
            OutletX = new CalcOutletType[cos.Count + 2 + 1 + 1]; // multiples + headwater + tailwater + end element marker
            // Declare local variables

            CalcDataType HWdata, TWdata, data;
            foreach (CalcOutletType s in OutletX) // initialize, OutletStructure object wraps its own data
                s.Initialize();

            // ID and tag come from the engine's current header, not from the header parameter.
            OutletID = Engine.Current.CurrentHeader.Label;
            OutletTag = Engine.Current.CurrentHeader.Sublabel;

            // All three tolerance fields are read from the tailwater's tolerance set, including
            // the headwater tolerance.
            OutletIteration = cos.Tailwater.Tolerances.MaxIterations;
            OutletQTol = cos.Tailwater.Tolerances.MinQTol;
            OutletHWTol = cos.Tailwater.Tolerances.MinHWTolerance;

            // STEP ONE: read the Individual Outlet Structures
            for (int i = 0; i < cos.Count; i ++)
            {
                data = CalcDataType.New();
                // FormOutlet is set before the loaders run, so ReadOutletData and ReadAdvOptions
                // receive data that already carries the composite's header.
                data.OTL.FormOutlet = header.Clone();
                ReadOutletData(cos[i], ref data);
                ReadAdvOptions(cos[i],ref data);
                // A clone is stored at i + 1 to keep outlets one slot past index 0.
                OutletX[i + 1] = data.OTL.Clone();
            }

            // STEP TWO: Read Headwater Elevation
            HWdata = CalcDataType.New();
            // Only the headwater record also gets FormEQTW. Its sType is derived from the enum
            // name by TrimX and upper-casing rather than typed in.
            ReadHeadwater(cos.Headwater, ref HWdata);
            HWdata.OTL.FormOutlet = header.Clone();
            HWdata.OTL.FormEQTW = header.Clone();
            HWdata.OTL.fType = DataType.FRMOTHWELV;
            HWdata.OTL.sType = HWdata.OTL.fType.ToString().TrimX().ToUpperInvariant();
            HWdata.OTL.ID = "HW";
            HWdata.OTL.IDOut = "HW";
            HWdata.OTL.FormCurrent = HWdata.OTL.FormOutlet.Clone();

            // With no structure, the ID is assigned from the record's own data, using the "HW" ID
            // set above.
            AssignStructureID(null, ref HWdata);

            OutletX[cos.Count + 1] = HWdata.OTL.Clone();

            // STEP THREE: Read Tailwater Elevation
            TWdata = CalcDataType.New();
            // When ReadTailwater leaves early on an unknown tailwater type, the header fields and
            // IDs below are still assigned.
            ReadTailwater(cos.Tailwater, ref TWdata);

            TWdata.OTL.FormOutlet = header.Clone();
            TWdata.OTL.fType = DataType.FRMOTTWNRM;
            TWdata.OTL.sType = TWdata.OTL.fType.ToString().TrimX().ToUpperInvariant();
            TWdata.OTL.ID = "TW";
            TWdata.OTL.IDOut = "TW";
            TWdata.OTL.FormCurrent = TWdata.OTL.FormOutlet.Clone();
            AssignStructureID(null, ref TWdata);
            OutletX[cos.Count + 2] = TWdata.OTL.Clone();

            // end element marker
            data = CalcDataType.New();
            // The marker is a fresh, default record that closes the array.
            OutletX[cos.Count + 3] = data.OTL.Clone();
            // The returned count excludes the end marker; see the array layout example above.
            return cos.Count + 2;
        }

        #region Head Data

        private void ReadHeadwater(IOutletHeadwater outletHeadwater, ref CalcDataType HWdata)
        {
            // Curve type 0 marks an H-Q table.
            HWdata.OTL.OutletCurveType = 0; // H-Q table

            HWdata.OTL.Emin = outletHeadwater.Minimum;
            HWdata.OTL.Eincr = outletHeadwater.Increment;
            HWdata.OTL.Emax = outletHeadwater.Maximum;

            // Slot 0 holds the count of spot elevations, truncated to int, and slots 1..count hold
            // the values. For example [3, e1, e2, e3] copies three elevations into slots 1..3.
            HWdata.OTL.mSpotElev[0] = outletHeadwater.SpotElevations[0];
            int vmax = (int)HWdata.OTL.mSpotElev[0];
            for (int j = 1; j <= vmax; j++)
                HWdata.OTL.mSpotElev[j] = outletHeadwater.SpotElevations[j];
        }

        #endregion Head Data

        #region Tailwater Data

        /// <summary>
        /// The tolerances are copied for every tailwater type before the switch. The switch then
        /// maps the type to TWoutfallType: 0 for none; 1 for the three channel-like kinds, each
        /// cloning its own channel form; 2 for tabular; 3 for constant. An unlisted type returns
        /// and leaves TWoutfallType untouched.
        /// </summary>
        private void ReadTailwater(IOutletTailwater outletTailwater, ref CalcDataType TWdata)
        {
            // Tailwater inputs

            TWdata.OTL.TWepsiter = outletTailwater.Tolerances.MaxIterations;
            TWdata.OTL.TWepsMin = outletTailwater.Tolerances.MinTWTolerance;
            TWdata.OTL.TWepsMax = outletTailwater.Tolerances.MaxTWTolerance;
            TWdata.OTL.HWepsMin = outletTailwater.Tolerances.MinHWTolerance;
            TWdata.OTL.HWepsMax = outletTailwater.Tolerances.MaxHWTolerance;
            TWdata.OTL.qEpsMin = outletTailwater.Tolerances.MinQTol;
            TWdata.OTL.qEpsMax = outletTailwater.Tolerances.MaxQTol;

            switch (outletTailwater.TailwaterType)
            {
                default:
                    return;
                case TailwaterTypeEnum.NoTailwater:
                    TWdata.OTL.TWoutfallType = 0;
                    break;
                case TailwaterTypeEnum.KnownWS:
                    TWdata.OTL.TWoutfallType = 1;
                    TWdata.OTL.FormChan = outletTailwater.ElevationFlowChannel.Clone();
                    break;
                case TailwaterTypeEnum.WSvAreaKnown:
                    TWdata.OTL.TWoutfallType = 1;
                    TWdata.OTL.FormChan = outletTailwater.ElevationFlowAreaChannel.Clone();
                    break;
                case TailwaterTypeEnum.Channel:
                    TWdata.OTL.TWoutfallType = 1;
                    TWdata.OTL.FormChan = outletTailwater.DownstreamChannel.Clone();
                    break;
                case TailwaterTypeEnum.Tabular:
                    TWdata.OTL.TWoutfallType = 2;
                    // Curve type 1 and the EQTW series are set only when storing is requested and
                    // a series exists; otherwise the curve type stays as initialized.
                    if (outletTailwater.StoreEQTW && outletTailwater.EQTW != null)
                    {
                        TWdata.OTL.OutletCurveType = 1;
                        TWdata.OTL.FormEQTWseries = outletTailwater.EQTW.Clone();
                    }
                    TWdata.OTL.TwTblMin = outletTailwater.Minimum;
                    TWdata.OTL.TwTblIncr = outletTailwater.Increment;
                    TWdata.OTL.TwTblMax = outletTailwater.Maximum;

                    // The tabular spot elevations use the same layout as the headwater: a count in
                    // slot 0, then values from slot 1.
                    int vmaxA = (int)outletTailwater.SpotElevations[0];
                    TWdata.OTL.mSpotElev[0] = vmaxA;
                    for (int j = 1; j <= vmaxA; j++)
                        TWdata.OTL.mSpotElev[j] = outletTailwater.SpotElevations[j];

                    break;
                case TailwaterTypeEnum.ConstantTailwater:
                    TWdata.OTL.TWoutfallType = 3;
                    TWdata.OTL.ConstantElevation = outletTailwater.ConstantTailwater;
                    break;
            }
        }

        #endregion Tailwater Data

        #region Outlet Structure Data


        /// <summary>
        /// Reads and computes the outlet data.
        /// </summary>
        /// <param name="outletStructure"></param>
        /// <param name="oData"></param>
        private void ReadOutletData(IOutletStructure outletStructure, ref CalcDataType oData)
        {
            IDataHeader outletHeader;
            string otlType;
            double DatumElevation;

            // The structure type selects the loader and the interface the structure is cast to. An
            // unlisted type throws NotSupportedException before any ID or coefficient is set.
            switch (outletStructure.OutletStructureType)
            {
                case OutletStructureType.Culvert:
                    LoadCulvertData(outletStructure as IStructureCulvert, ref oData);
                    break;
                case OutletStructureType.Orifice:
                    LoadOrificeData(outletStructure as IStructureOrifice, ref oData);
                    break;
                case OutletStructureType.RatingTable:
                    LoadRatingtableData(outletStructure as IStructureRatingTable, ref oData);
                    break;
                case OutletStructureType.Riser:
                    LoadRiserData(outletStructure as IStructureRiser, ref oData);
                    break;
                case OutletStructureType.VortexValve:
                    LoadVortexValveData(outletStructure as IStructureVortexValve, ref oData);
                    break;
                case OutletStructureType.Weir:
                    LoadWeirData(outletStructure as IStructureWeir, ref oData);
                    break;
                default:
                    throw new NotSupportedException(String.Format("{0} not yet supported.",
                        outletStructure.OutletStructureType));
            }

            AssignStructureID(outletStructure, ref oData);

            // Now do the calculations
            outletHeader = outletStructure.GetHeader();
            oData.OTL.FormCurrent = outletHeader.Clone();
            oData.OTL.sType = outletHeader.FormType.ToString();
            oData.OTL.fType = outletHeader.FormType;
            // The header's form type then selects the derived-coefficient steps. Form types not
            // listed keep the values the loader filled.
            switch (outletHeader.FormType)
            {
                // Inlet box risers end with Kdefault 0 and with Kb, VheadE and CulvertLength at
                // zero. The full-flow call still leaves Afull, Pfull and Rfull set.
                case DataType.FRMOTINLBX:
                    oData.OTL.Kdefault = 0;
                    OtlData_FullFlowKb(ref oData, outletHeader.FormType);
                    oData.OTL.VheadE = 0.0;
                    oData.OTL.Kb = 0.0;
                    oData.OTL.CulvertLength = 0.0;
                    break;
                case DataType.FRMOTSTAND:
                    // OtlData_Stand runs first to fill Area, Lw and the transition zone before the
                    // full-flow values are taken from the diameter.
                    OtlData_Stand(ref oData);
                    oData.OTL.Kdefault = 0;
                    OtlData_FullFlowKb(ref oData, outletHeader.FormType);
                    oData.OTL.VheadE = 0.0;
                    oData.OTL.Kb = 0.0;
                    oData.OTL.CulvertLength = 0.0;
                    break;
                case DataType.FRMOTORFAR:
                    // InitKvalues must come first, because CalcDefaultK acts only once Kdefault is
                    // 1.
                    OtlData_InitKvalues(oData);

                    OtlData_CalcDefaultK(oData);
                    break;
                case DataType.FRMOTORFVC:
                    // The orifice is given culvert-like geometry and run through the
                    // circular-culvert routine. sType is switched to FRMOTCLVCR only for that
                    // call, and DatumElevation is saved and restored around it. Kr is 0.1 during
                    // the call and is reset to Ke afterwards.
                    OtlData_OrfVC(oData);
                    OtlData_InitKvalues(oData);

                    OtlData_CalcDefaultK(oData);
                    otlType = oData.OTL.sType;
                    oData.OTL.sType = "FRMOTCLVCR";
                    oData.OTL.Kr = 0.1;
                    DatumElevation = oData.OTL.DatumElevation;
                    OtlData_Culvert(ref oData);
                    oData.OTL.DatumElevation = DatumElevation;
                    oData.OTL.sType = otlType;
                    // 'Reset Kr to Ke
                    oData.OTL.Kr = oData.OTL.Ke;
                    // Capacity = OC·Area·√(2g·Diam/2) with g = 32.174, using the head at half the
                    // diameter. Example: OC 0.6 and Diam 1 give Area 0.7854 and √32.174 = 5.672,
                    // so Capacity is about 2.673.
                    oData.OTL.Capacity = oData.OTL.OC * oData.OTL.Area * Math.Sqrt(2 * 32.174 * (oData.OTL.Diam / 2));
                    break;
                case DataType.FRMOTCLVCR:
                case DataType.FRMOTCLVBX:
                    OtlData_Culvert(ref oData);
                    break;
                case DataType.FRMCULVERTELLIPSE:
                    OtlData_Culvert(ref oData);
                    break;
                case DataType.FRMCULVERTARCH:
                    OtlData_Culvert(ref oData);
                    break;
                case DataType.FRMCULVERTCIR:
                case DataType.FRMCULVERTBOX:
                    OtlData_Culvert(ref oData);
                    break;
            }
        }

        //' Culvert Library
        public void OtlData_Stand(ref CalcDataType oData)
        {
            // Example: Diam 2 gives Area π ≈ 3.1416 and crest length Lw ≈ 6.283. Get_TZ then
            // updates the transition fields in place through ref.
            oData.OTL.Area = (Math.PI) * Math.Pow(oData.OTL.Diam, 2) / 4;
            oData.OTL.Lw = (Math.PI) * oData.OTL.Diam;

            // do as VB code does, passing OTL
            Get_TZ(oData.OTL.FormCurrent, ref oData.OTL.TransitionElevation, ref oData.OTL.TransitionHeight,
                ref oData.OTL.InvertElevation, ref oData.OTL.Hcross, ref oData.OTL.OC, ref oData.OTL.Area,
                ref oData.OTL.WC, ref oData.OTL.Lw);
        }

        //' Culvert Library
        public void OtlData_FullFlowKb(ref CalcDataType oData, DataType OtlType)
        {
            // Only the inlet box and standpipe branches fill Afull and Pfull. For any other form
            // type Rfull uses whatever values are already stored.
            double Depth = 0;
            double CulvertLength = 0;
            double Radius = 0;

            if (OtlType == DataType.FRMOTINLBX)
            {
                // Inlet box risers reuse the area and Lw already stored. Lw serves as the wetted
                // perimeter.
                oData.OTL.Afull = oData.OTL.Area;
                oData.OTL.Pfull = oData.OTL.Lw;
            }
            else
            {
                if (OtlType == DataType.FRMOTSTAND)
                {
                    double DiamCalc = oData.OTL.Diam;

                    // The diameter is passed twice, once as the value to compute from and once as
                    // the section's diameter.
                    CHANgetGeometryCIR(DiamCalc, oData.OTL.Diam, ref Radius, ref CulvertLength, ref oData.OTL.Pfull, ref Depth, ref oData.OTL.Afull, ref oData.OTL.Radius);
                }
            }
            // A zero Pfull makes Rfull infinite or NaN under double arithmetic, and that flows
            // into Kb.
            oData.OTL.Rfull = oData.OTL.Afull / oData.OTL.Pfull;
            oData.OTL.Kb = CulvertBarrelCoeff(ref oData.OTL.Rfull, ref oData.OTL.nclvt);
        }

        private double CulvertBarrelCoeff(ref double Rfull, ref double nclvt)
        {
            double Ratio = 0;

            //'Standard equation of infinite barrel loss
            Ratio = 2 * 32.174 / Math.Pow(1.485919, 2);
            // The Manning friction-loss form is 2g·n²/(1.485919²·R^(4/3)). Example: n 0.013 and R
            // 0.25 (a full 1 ft circle) give 29.144·0.000169/0.1575 ≈ 0.0313.
            return ((Ratio * Math.Pow(nclvt, 2)) / (Math.Pow(Rfull, (4.0 / 3.0))));
        }

        private void Get_TZ(IDataHeader OutletStuff, ref double tze, ref double Tz,
            ref double ie, ref double Hcross, ref double OC, ref double Area, ref double WC, ref double L)
        {
            int flagT = 0;
            IDataHeader identifyHeader = null;
            // Hcross is the head at which orifice flow OC·A·√(2gH) equals weir flow WC·L·H^1.5,
            // which solves to OC·A·√(2g)/(WC·L). Example: OC 0.6, Area π, WC 3 and L 2π give
            // Hcross ≈ 0.802.
            Hcross = Math.Sqrt((Math.Pow(OC, 2) * Math.Pow(Area, 2) * 2 * 32.174) / (Math.Pow(WC, 2) * Math.Pow(L, 2)));
            flagT = 0;

            //' Auto place transition
            if (Math.Abs(tze) <= 0.001)
            {
                // A transition elevation within 0.001 of zero is treated as unset and is centred
                // on the crossover. Example: invert 100, Hcross 0.802 and Tz 0.4 give 100.602.
                if (Tz > 0)
                    tze = ie + Hcross - (Tz / 2);
            }

            if (Tz > 0)
            {
                // Assign TZ boundary conditions
                if (tze < ie)
                    tze = ie;
                // Flag 1 means the zone starts above the crossover elevation, and flag 2 means the
                // zone ends below it. The two cannot both hold, because a zone starting above the
                // crossover also ends above it.
                if (tze > Hcross + ie)
                    flagT = 1;
                if (tze + Tz < Hcross + ie)
                    flagT = 2;
                if (Tz <= 0)
                    tze = 0;

                // ' Write warning that Tz elevation changed
                WarningMessageKeys tzelevWarning = WarningMessageKeys.None;

                switch (flagT)
                {
                    case 1:
                        tzelevWarning = WarningMessageKeys.TransElevation12;
                        break;
                    case 2:
                        tzelevWarning = WarningMessageKeys.TransElevation14;
                        break;
                }
                if (flagT > 0)
                {
                    // The warning carries a clone of the outlet's header retyped as CulvertCurves,
                    // so the warning is reported against that form.
                    identifyHeader = OutletStuff.Clone();
                    ((DataHeader)identifyHeader).SetFormType(DataType.CulvertCurves);

                    Engine.Current.AddWarningMessage(tzelevWarning, identifyHeader.Clone());
                }
            }
        }

        /// <summary>
        /// Culvert Library
        /// </summary>
        /// <param name="oData"></param>
        private void OtlData_OrfVC(CalcDataType oData)
        {
            // The vertical orifice is described as a single-size circular barrel: Diam is used for
            // D, HT and W, Holes for the barrel count, and the invert for the downstream invert.
            // The datum is set at mid-height, and fixed inlet coefficients are assigned under the
            // user-defined form.
            oData.OTL.Area = (Math.PI) * Math.Pow(oData.OTL.Diam, 2) / 4;
            oData.OTL.orTop = oData.OTL.InvertElevation + oData.OTL.Diam;
            oData.OTL.DatumElevation = oData.OTL.InvertElevation + (0.5 * oData.OTL.Diam);
            oData.OTL.HWclvtEps = 0.001;
            oData.OTL.DefnXsecs = 3;
            oData.OTL.UsrDefSecs = 1;
            oData.OTL.nBarrels = oData.OTL.Holes;
            oData.OTL.D = oData.OTL.Diam;
            oData.OTL.HT = oData.OTL.Diam;
            oData.OTL.W = oData.OTL.Diam;
            oData.OTL.dsIE = oData.OTL.InvertElevation;
            oData.OTL.Lplan = 0.002;
            oData.OTL.nclvt = 0.013;

            oData.OTL.Ke = 0.0;
            oData.OTL.Ko = 0.0;
            oData.OTL.Kr = oData.OTL.Ke;
            oData.OTL.cInlet = -99; // ltOrificeCulvert
            oData.OTL.ClvtForm = 2; // fstUsrDef
            oData.OTL.ClvtK = 0.534;
            oData.OTL.ClvtM = 0.555;
            oData.OTL.ClvtC = 0.0196;
            oData.OTL.ClvtY = 0.89;
            oData.OTL.T1T2def = 1; // fstUsrDef
            oData.OTL.T1 = 2.0;
            oData.OTL.T2 = 2.1;
            oData.OTL.cf = -0.5;
            oData.OTL.CSlp = 0.0;
        }

        //'Culvert Library
        private void OtlData_InitKvalues(CalcDataType oData)
        {
            // When run after OtlData_OrfVC, this resets the nclvt of 0.013 set there back to 0,
            // along with the length and Kb.
            oData.OTL.Kdefault = 1; // Use computed default values
            oData.OTL.CulvertLength = 0.0;
            oData.OTL.nclvt = 0.0;
            oData.OTL.Kb = 0.0;
        }

        // Culvert Library
        private void OtlData_CalcDefaultK(CalcDataType oData)
        {
            // The defaults apply only when InitKvalues has marked Kdefault as 1. Inlet box and
            // standpipe risers set it to 0 and skip this.
            if (oData.OTL.Kdefault == 1)
            {
                double Vhd;
                // OC at or below 0.001 gives a zero velocity head rather than a huge 1/OC² value.
                // Example: OC 0.6 gives 1/0.36 ≈ 2.778 for both the entrance and contraction
                // heads.
                if (oData.OTL.OC <= 0.001)
                    Vhd = 0.0;
                else
                    Vhd = 1 / Math.Pow(oData.OTL.OC, 2);

                oData.OTL.VheadE = Vhd;
                oData.OTL.VheadC = Vhd;
            }
        }

        #endregion Outlet Structure Data
    }
}
