/*
 * Works out flow geometry and critical-flow values for circular, arch and ellipse conduits, and
 * copies each outlet structure type's settings into oData.OTL. Circular geometry is worked out in
 * closed form. Arch and ellipse work goes through the section object in m_Section, which is
 * created on the first geometry or critical-flow call and reused after that. The arch
 * critical-flow routine needs that object, so the arch geometry call must run before it. The
 * loaders switch on a type enum, pass the structure to a per-shape method, and each writes its own
 * subset of OTL fields; AssignStructureID reads the FlowDir those loaders leave behind.
 */
using System;

using Syrofen.Calculations.HHSolver.Support;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

using Syrofen.Calculations.HHSolver.Domain;


using Syrofen.Hydraulics.UniformFlowSections;
using FrictionMethods = Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures
{
    /// <summary>
    /// This calculator class is used to compute structure outflow conditions using storm water solver engine.
    /// </summary>
    public partial class CompositeOutletStructureCalculator : HHCalculatorBase
    {
        //Function getGeometryCIR(CHANgetGeometryCIR) determines geometry for a given flow depth and circular conduit diameter      
        #region Geometry and critical flow functions

        private void CHANgetGeometryCIR(double Depth, double Diam, ref double Area, ref double TopW, ref double Wp, ref double HydD, ref double AreaFull, ref double Radius)
        {
            // Radius and AreaFull are set before any early return, so callers get them for full,
            // empty and partly filled pipes alike.
            Radius = Diam / 2.0;
            AreaFull = (System.Math.PI * System.Math.Pow(Diam, 2)) / 4.0;

            // Depth is rounded to four places away from zero before the test. With Diam 2.0, a
            // depth of 1.99996 rounds to 2.0 and is treated as full. HydD then gets a very large
            // constant instead of Area/TopW, because TopW is zero here.
            if (System.Math.Round(Depth, 4, MidpointRounding.AwayFromZero) >= Diam)
            {
                Area = AreaFull;
                Wp = System.Math.PI * Diam;
                TopW = 0.0;
                HydD = 1.00000001E+08;

                return;
            }

            // e is the signed height of the water surface above the pipe centre: negative below
            // the centre, positive above it.
            double e = Depth - Radius;
            if (e > Radius) e = Radius;

            double eAbs = System.Math.Abs(e);
            double eEps = 0.0001;    //Ignores small values of e

            // A surface within 0.0001 of the centre counts as exactly half full, giving area πD²/8
            // and wetted perimeter πD/2. Top width still comes from the shared formula below,
            // which gives about D.
            if (System.Math.Abs(e) <= eEps)
            {
                Area = (System.Math.PI * System.Math.Pow(Diam, 2.0)) / 8.0;
                Wp = (System.Math.PI * Diam) / 2.0;
            }
            else if (e < eEps)
            {
                // This branch covers a surface below the centre. θ = atan(halfChord/|e|) is the
                // half-angle of the wetted segment, area = R²θ − |e|·halfChord and Wp = 2Rθ. With
                // D 2 and Depth 0.5: e −0.5, halfChord 0.866, θ π/3, area 0.614, Wp 2.094, TopW
                // 1.732, HydD 0.354.
                if (Depth > 0.0)
                {
                    Area = System.Math.Pow(Radius, 2.0) * System.Math.Atan(
                        System.Math.Pow(System.Math.Pow(Radius, 2.0) -
                          System.Math.Pow(eAbs, 2.0), .5) / eAbs) - eAbs * System.Math.Pow(
                          System.Math.Pow(Radius, 2.0) - System.Math.Pow(eAbs, 2.0), 0.5);

                    Wp = Radius * 2.0 * System.Math.Atan(
                        System.Math.Pow(System.Math.Pow(Radius, 2.0) -
                          System.Math.Pow(eAbs, 2.0), .5) / eAbs);
                }
                else
                {
                    // Zero or negative depth returns all-zero geometry before the shared tail
                    // runs. Otherwise TopW would be 0 and HydD would be 0/0.
                    Area = 0.0;
                    Wp = 0.0;
                    TopW = 0.0;
                    HydD = 0.0;
                    return;
                }
            }
            else
            {
                // Above the centre, the dry segment over the water is computed with the same
                // formula and subtracted from the full area, and Wp = 2R(π − θ). With D 2 and
                // Depth 1.5: e 0.5, dry area 0.614, Area 2.527, Wp 4.189.
                double wedgeArea = System.Math.Pow(Radius, 2.0) *
                      System.Math.Atan(
                      System.Math.Pow(System.Math.Pow(Radius, 2.0) -
                          System.Math.Pow(eAbs, 2.0), 0.5) / eAbs) -
                          eAbs * System.Math.Pow(System.Math.Pow(Radius, 2.0) -
                          System.Math.Pow(eAbs, 2.0), 0.5);
                Area = AreaFull - wedgeArea;
                Wp = Radius * 2.0 * (System.Math.PI - System.Math.Atan(
                        System.Math.Pow(System.Math.Pow(Radius, 2.0) -
                        System.Math.Pow(eAbs, 2.0), 0.5) / eAbs));
            }

            // The surface chord comes from the same half-chord as the segment formulas, so TopW
            // matches Area for every partly filled depth that reaches here.
            TopW = 2.0 * System.Math.Sqrt(System.Math.Pow(Radius, 2.0) - System.Math.Pow(eAbs, 2.0));  //SWEC top width
            HydD = Area / TopW;
        }

        //Determine geometry for a given flow depth and arch conduit
        private void CHANgetGeometryArch(double depth, double rise, double span, Double aFull, Double botDist, Double botRad, Double cornRad, Double topRad, 
                                                ref double Area, ref double TopW, ref double Wp, ref double HydD)
        {
            // A NaN bottom distance selects the table-based generic arch. Any other value builds a
            // pipe-arch from the full set of dimensions, with span and rise multiplied by 12 for
            // that constructor only.
            bool isGenericArch = Double.IsNaN(botDist);

            // The section is built only when m_Section is null. After the first call, rise, span
            // and the radius arguments have no effect, and only FlowDepth changes between calls.
            if (m_Section == null)
            {
                if (isGenericArch)
                {
                    m_Section = new GenericArchTableBasedSection(rise, span);
                }
                else
                {
                    m_Section = new PipeArchSection(span * 12.0, rise * 12.0, aFull, botDist, botRad, cornRad, topRad);
                }
            }

            m_Section.FlowDepth = depth;

            TopW = m_Section.ComputeTopWidthGivenDepth();
            Area = m_Section.ComputeFlowAreaGivenDepth();
            Wp = m_Section.ComputeWettedPerimeterGivenDepth();
            // Hydraulic depth here is area divided by the span argument. With Area 12 and span 6,
            // HydD is 2.
            HydD = Area / span;
        }

        //Determine geometry for a given flow depth and Ellipse conduit
        private void CHANgetGeometryEllipse(double depth, double rise, double span, ref double Area, ref double TopW, ref double Wp, ref double HydD)
        {
            // Shares m_Section with the arch routines and builds it only when none exists.
            // EllipseSection takes span first, then rise.
            if (m_Section == null)
            {
                m_Section = new EllipseSection(span, rise);
            }

            m_Section.FlowDepth = depth;

            TopW = m_Section.ComputeTopWidthGivenDepth();
            Area = m_Section.ComputeFlowAreaGivenDepth();
            Wp = m_Section.ComputeWettedPerimeterGivenDepth();
            HydD = Area / span;
        }

        //Determine critical flow condition for circular conduit
        private void CalcCritFlowCir(ref double Depth, ref double CritArea, ref double CritVel, ref double CritQ, ref double CritD, ref double Diam)
        {
            // Gets the flow area at the given depth from CHANgetGeometryCIR, then returns Radius
            // through eRadiusDummy. Depth and Diam are passed by ref but left unchanged, and CritD
            // just echoes Depth.
            double eTW = 0;
            double eWp = 0;
            double eHydD = 0;
            double eAreaFull = 0;
            double eRadiusDummy = 0;
            double eSq = 0;
            double eSqA = 0;

            //compute normal area, velocity, discharge, and top width
            CHANgetGeometryCIR(Depth, Diam, ref CritArea, ref eTW, ref eWp, ref eHydD, ref eAreaFull, ref eRadiusDummy);

            //Compute the critical depth difference from the center of the pipe
            eSq = Depth - eRadiusDummy;
            eSqA = System.Math.Abs(eSq);

            //compute critical velocity and discharge using W=v* (A/(2*Sq*g))^.5
            CritVel = System.Math.Pow((CritArea * 32.174) / (System.Math.Pow(System.Math.Pow(eRadiusDummy, 2.0) - System.Math.Pow(eSqA, 2.0), 0.5) * 2.0), 0.5);
            CritQ = CritArea * CritVel;
            CritD = Depth;
        }

        /// <summary>
        /// Configures the shared section for Manning friction with the given roughness and slope,
        /// then reads the full-flow critical depth, area and velocity from it. The EllipseSection
        /// cast throws InvalidCastException if m_Section was first built as an arch section.
        /// </summary>
        private void CalcCritFlowEllipse(double depth, double span, double rise, double Manning, double Slope, ref double CritArea, ref double CritVel, ref double CritQ, ref double CritD)
        {
            if (m_Section == null)
            {
                m_Section = new EllipseSection(span, rise);
            }

            m_Section.FlowDepth = depth;
            m_Section.FrictionMethod = FrictionMethods.Mannings.Instance;
            m_Section.Roughness = Manning;
            m_Section.ChannelSlope = Slope;
            ((EllipseSection)m_Section).ComputeCriticalDepthConditions_AtQFull(out CritD, out CritArea, out CritVel);
            CritQ = CritVel * CritArea;
        }

        /// <summary>
        /// Needs the section created by CHANgetGeometryArch. Without it, the method returns with
        /// only CritD set to depth and the other outputs left as they came in.
        /// </summary>
        private void CalcCritFlowArch(double depth, double span, double rise, double Manning, double Slope, ref double CritArea, ref double CritVel, ref double CritQ, ref double CritD)
        {
            CritD = depth;

            if (m_Section == null)
            {
                return;
            }

            m_Section.FrictionMethod = FrictionMethods.Mannings.Instance;
            m_Section.Roughness = Manning;
            m_Section.ChannelSlope = Slope;
            m_Section.FlowDepth = depth;

            // Picks the critical-depth routine by the runtime type of m_Section, matching the
            // branch taken when the section was built.
            if (m_Section is GenericArchTableBasedSection)
            {
                ((GenericArchTableBasedSection)m_Section).ComputeCriticalDepthConditions_AtQFull(out CritD, out CritArea, out CritVel);
            }
            else
            {
                ((PipeArchSection)m_Section).ComputeCriticalDepthConditions_AtQFull(out CritD, out CritArea, out CritVel);
            }

            // Critical discharge is velocity times area, taken from whichever section type was
            // used.
            CritQ = CritVel * CritArea;
        }

        #endregion


        /// <summary>
        /// With a null structure the IDs keep their current values, but On_Renamed is still set. It
        /// reads the FlowDir already in oData, so it reflects the structure's direction only if a
        /// type loader ran first.
        /// </summary>
        private void AssignStructureID(IOutletStructure outletStructure, ref CalcDataType oData)
        {
            if (outletStructure != null)
            {
                oData.OTL.ID = outletStructure.OutletID.ToUpperInvariant();
                oData.OTL.IDOut = outletStructure.DownstreamOutletID.ToUpperInvariant();
            }

            // Forward and reverse flow set On_Renamed to 1 and bidirectional sets it to 0. Any
            // other direction leaves the current value.
            switch (oData.OTL.FlowDir)
            {
                case OutletDirectionType.Forward:
                case OutletDirectionType.ReverseFlow:
                    oData.OTL.On_Renamed = 1;
                    break;
                case OutletDirectionType.Bidirectional:
                    oData.OTL.On_Renamed = 0;
                    break;
            }
        }

        #region IOutletStructure Type Specific Data Initializers

        /// <summary>
        /// Each case casts with as. A culvert that reports a type without implementing the matching
        /// interface reaches the loader as null and throws when its properties are read. An
        /// unlisted culvert type writes nothing.
        /// </summary>
        private void LoadCulvertData(IStructureCulvert structureCulvert, ref CalcDataType oData)
        {
            switch (structureCulvert.CulvertType)
            {
                case CulvertType.Circular:
                    LoadCircularCulvert(structureCulvert as IStructureCulvertCircular, ref oData);
                    break;
                case CulvertType.Box:
                    LoadBoxCulvert(structureCulvert as IStructureCulvertBox, ref oData);
                    break;
                case CulvertType.Arch:
                    LoadArchCulvert(structureCulvert as IStructureCulvertArch, ref oData);
                    break;
                case CulvertType.Ellipse:
                    LoadEllipseCulvert(structureCulvert as IStructureCulvertEllipse, ref oData);
                    break;
            }
        }

        /// <summary>
        /// The four culvert loaders share one pattern: ClvtType 0, flags stored as 1 or 0, and
        /// cInlet set to −1 for inlet control only, else 0. DefnXsecs is written only for
        /// user-defined backwater sections and otherwise keeps its previous value. The user-defined
        /// form and K, M, C, Y copies start equal to the equation values. The arch loader also
        /// carries the pipe-arch flag, full area and radius fields.
        /// </summary>
        private void LoadArchCulvert(IStructureCulvertArch culvert, ref CalcDataType oData)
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
        /// Rise and span go into HT and W, the same fields the arch loader uses. No pipe-arch
        /// radius or area fields are written.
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
        /// A circular barrel stores its size in D only, leaving HT and W as they were.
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
        /// A box barrel's height and width map onto the HT and W fields the arch and ellipse
        /// loaders use for rise and span.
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
        /// Dispatches with as casts, the same way as the culvert loader. An unlisted orifice type
        /// writes nothing.
        /// </summary>
        private void LoadOrificeData(IStructureOrifice structureOrifice, ref CalcDataType oData)
        {
            switch (structureOrifice.OrificeType)
            {
                case OrificeType.Circular:
                    LoadCircularOrifice(structureOrifice as IStructureOrificeCircular, ref oData);
                    break;
                case OrificeType.Area:
                    LoadAreaOrifice(structureOrifice as IStructureOrificeArea, ref oData);
                    break;
            }
        }

        /// <summary>
        /// A circular orifice always gets the perpendicular orientation and stores its size in Diam
        /// rather than Area.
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

        /// <summary>
        /// The orientation is converted by its numeric value into OrificeOrientationType, so the
        /// two enums must keep matching numbers.
        /// </summary>
        private void LoadAreaOrifice(IStructureOrificeArea orifice, ref CalcDataType oData)
        {
            oData.OTL.Holes = orifice.NumberOfOpenings;
            oData.OTL.OC = orifice.OrificeCoefficient;
            oData.OTL.Area = orifice.OrificeArea;
            oData.OTL.InvertElevation = orifice.InvertElevation;
            oData.OTL.orTop = orifice.TopElevation;
            oData.OTL.DatumElevation = orifice.DatumElevation;
            oData.OTL.OrificeOrientation = (OrificeOrientationType)(orifice.Orientation);
            oData.OTL.FlowDir = orifice.Direction;
        }

        /// <summary>
        /// The rating table's invert goes into mcElev, not the InvertElevation field the other
        /// loaders use.
        /// </summary>
        private void LoadRatingtableData(IStructureRatingTable structureRatingTable, ref CalcDataType oData)
        {
            oData.OTL.mcElev = structureRatingTable.InvertElevation;
            oData.OTL.FlowDir = structureRatingTable.Direction;
        }

        /// <summary>
        /// FlowDir is written after the switch, so it is set for every riser, including types that
        /// have no loader.
        /// </summary>
        private void LoadRiserData(IStructureRiser structureRiser, ref CalcDataType oData)
        {
            switch (structureRiser.RiserType)
            {
                case RiserType.StandPipe:
                    LoadStandPipe(structureRiser as IStructureRiserStandPipe, ref oData);
                    break;
                case RiserType.InletBox:
                    LoadInletBox(structureRiser as IStructureRiserInletBox, ref oData);
                    break;
            }

            oData.OTL.FlowDir = structureRiser.Direction;
        }

        /// <summary>
        /// The transition height is stored in T2, the same field culverts use for their T2 value,
        /// and KReverse goes into VheadC.
        /// </summary>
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
            oData.OTL.T2 = standPipe.TransitionHeight;
            oData.OTL.VheadC = standPipe.KReverse;
        }

        /// <summary>
        /// Loads the same fields as the stand pipe, except that an inlet box stores an orifice area
        /// and weir length in place of a diameter.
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

        /// <summary>
        /// Only the direction and invert elevation are copied for a vortex valve.
        /// </summary>
        private void LoadVortexValveData(IStructureVortexValve structureVortexValve, ref CalcDataType oData)
        {
            IStructureVortexValve vortexValve = structureVortexValve;

            oData.OTL.FlowDir = vortexValve.Direction;
            oData.OTL.InvertElevation = vortexValve.InvertElevation;
        }

        #endregion IOutletStructure Type Specific Data Initializers
    }
}
