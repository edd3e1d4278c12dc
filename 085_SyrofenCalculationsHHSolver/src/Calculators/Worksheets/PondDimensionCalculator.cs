/*
 * Sizes either a conical detention pond or a set of pipe barrels so that it holds the largest
 * storage volume in a peak-flow estimated-storage output. Calculate takes the maximum volume from
 * the output's pond estimates and copies the worksheet's pond-dimension inputs into one
 * EstPondDimensions record. Depending on the chosen dimension type, it then solves for pond depth
 * or pond area and follows either with the freeboard areas and elevations, or it solves for pipe
 * length or pipe diameter. The private helpers keep no fields of their own and pass their results
 * through that record. The finished values are stored on the same output object that is returned.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets;
using Syrofen.Calculations.HHSolver.Output.Worksheets.EstimatedStorage;
using Syrofen.Calculations.HHSolver.Support.Worksheets;

namespace Syrofen.Calculations.HHSolver.Calculators.Worksheets
{
    /// <summary>
    /// Pond dimensions calculations.
    /// </summary>
    public class PondDimensionCalculator : HHCalculatorBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PondDimensionCalculator"/> class.
        /// </summary>
        public PondDimensionCalculator()
        { }

        /// <summary>
        /// Calculate pond dimensions.
        /// </summary>
        /// <param name="uid">The UID of the element.</param>
        /// <param name="dataHeader">The header information for the results.</param>
        /// <param name="element">Element for calculator to compute the extreme node result.</param>
        /// <param name="args">Optional arguments that are needed to perform the calculations.</param>
        /// <returns></returns>
        public override IHHOutputElement Calculate(object uid, IDataHeader dataHeader, IHHElement element, params object[] args)
        {
        	// args[0] must be the PeakFlowEstimatedStorageOutput being sized, or the cast throws;
        	// this object receives the results and is also the return value.
        	PeakFlowEstimatedStorageOutput output = (PeakFlowEstimatedStorageOutput)args[0];
            // The element must implement IPeakFlowEstimatedStorageWorksheet; otherwise the as-cast
            // gives null and the PondDimensions access below throws.
            IPeakFlowEstimatedStorageWorksheet pondWorksheet = element as IPeakFlowEstimatedStorageWorksheet;
            EstPondDimensions pondDimensions = new EstPondDimensions();
            pondDimensions.StorageEst = FindMaxStorageEstimate(output.PondEstimates);

            // Nothing to size without a storage estimate.
            if (pondDimensions.StorageEst == 0)
            {
                // Returning here leaves the output as it came in, with no dimensions stored.
                return output;
            }

            // This copy must come first, because every Compute method below reads its starting
            // slope, freeboard, depth, area, barrel count and increment from the record.
            AssignInputData(pondWorksheet.PondDimensions, ref pondDimensions);

            // The two pond cases go on to the elevation step, which needs the depth or area just
            // solved. The two pipe cases size a barrel and leave the pond areas and elevations
            // uncomputed.
            switch (pondWorksheet.PondDimensions.PondDimension)
            {
                case PondDimensionType.PondDepth:
                    ComputePondDepth(ref pondDimensions);
                    ComputePondElevations(ref pondDimensions);
                    break;
                case PondDimensionType.PondArea:
                    ComputePondArea(ref pondDimensions);
                    ComputePondElevations(ref pondDimensions);
                    break;
                case PondDimensionType.PipeLength:
                    ComputePipeLength(ref pondDimensions);
                    break;
                case PondDimensionType.PipeDiamter:
                    ComputePipeDiameter(ref pondDimensions);
                    break;
                case PondDimensionType.None:
                    break;
            }

            // None stores nothing. For the other types, total volume is the storage plus the
            // freeboard volume, and total depth is the pond depth plus the freeboard.
            if (pondWorksheet.PondDimensions.PondDimension != PondDimensionType.None)
            {
                output.StoreResults(pondDimensions.CalcType,
                                   pondDimensions.StorageEst,
                                   pondDimensions.PipeLength,
                                   pondDimensions.PipeDiameter,
                                   pondDimensions.StorageEst,
                                   pondDimensions.Freeboard_Top_Volume,
                                   pondDimensions.StorageEst + pondDimensions.Freeboard_Top_Volume,
                                   pondDimensions.PondDepth,
                                   pondDimensions.PondDepth + pondDimensions.Freeboard,
                                   pondDimensions.TopOfPond,
                                   pondDimensions.FreeboardElevation,
                                   pondDimensions.BottomElevation,
                                   pondDimensions.PondArea,
                                   pondDimensions.FreeboardArea,
                                   pondDimensions.BottomArea);
            }

            return output;
        }

        /// <summary>
        /// Returns the largest VolEst across every estimate in every PondEstimate, floored at zero.
        /// An empty list leaves double.MinValue, which the final Max turns into 0; volumes of -5,
        /// 120 and 80 give 120.
        /// </summary>
        private double FindMaxStorageEstimate(IList<PondEstimate> pondEstimates)
        {
            double maxVol = double.MinValue;

            for (int i = 0; i < pondEstimates.Count; i++)
            {
                PondEstimate item = pondEstimates[i];
                for (int j = 0; j < item.PondEst.Count; j++)
                {
                    maxVol = System.Math.Max(maxVol, item.PondEst[j].VolEst);
                }
            }

            return System.Math.Max(0, maxVol);
        }

        /// <summary>
        /// Put the user input data into the output object where the iteration
        /// will take place.
        /// </summary>
        /// <param name="input">The user input.</param>
        /// <param name="pondDimensions">The results.</param>
        private void AssignInputData(IPondDimensions input, ref EstPondDimensions pondDimensions)
        {
            pondDimensions.Freeboard = input.FreeboardDepth;
            pondDimensions.PipeDiameter = input.PipeDiameter;
            pondDimensions.PondDepth = input.PondDepth;
            pondDimensions.PipeLength = input.PipeLength;
            pondDimensions.PondArea = input.TopSurfaceArea;
            pondDimensions.DiamIncr = input.DiameterIncrement;
            pondDimensions.SideSlope = input.SideSlope;
            pondDimensions.nBarrels = input.NumberOfBarrels;
            pondDimensions.TopOfPond = input.TopPondElevation;
            // A SlopeType of 1 makes each later Pow(slope, SlopeType) return the entered slope
            // unchanged, and it selects the H:V label in CheckForFatalError.
            pondDimensions.SlopeType = 1;
            pondDimensions.CalcType = (int)input.PondDimension;
        }

        /// <summary>
        /// Solves for the water depth of a circular frustum whose top surface area is the input
        /// PondArea. Lamda is that area's radius, sqrt(area/π). Each pass subtracts the GetDepth
        /// result from Dc, and once Dc lands within 0.01 of the previous depth, Dc is written to
        /// PondDepth. If 25 passes never settle, PondDepth keeps its input value. The bottom area
        /// is written only when CheckForFatalError returns 0.
        /// </summary>
        private void ComputePondDepth(ref EstPondDimensions PondDimensions)
        {
            double Depth;
            double Freeboard = 0;
            double StorageEst = 0;
            double Radius = 0;
            double Slope;
            Depth = PondDimensions.PondDepth ;
            Freeboard = PondDimensions.Freeboard;
            StorageEst = PondDimensions.StorageEst;
            Slope = PondDimensions.SideSlope;
            Slope = System.Math.Pow(Slope, PondDimensions.SlopeType);

            //  get the top surface area
            Radius = PondDimensions.PondArea ;

            //  this is the solution loop for depth
            //  define first guess of depth for solver
            //  Case CONE
            int i = 0;
            // The search always starts at 10, whatever PondDepth came in from input.
            Depth = 10;
            double Lamda = 0;
            Lamda = System.Math.Sqrt(Radius / System.Math.PI);
            double Dc = 0;
            for (i = 1; i <= 25; i++)
            {
                //     Case CONE
                Dc -= this.GetDepth(Depth, Slope, Freeboard, Lamda, StorageEst);

                // Both comparisons are evaluated; a previous depth of 4.20 accepts any Dc from
                // 4.19 to 4.21.
                if (Dc >= Depth - 0.01 & Dc <= Depth + 0.01)
                {
                    PondDimensions.PondDepth = Dc;
                    break;
                }

                // Without a match, this estimate becomes the reference for the next pass.
                Depth = Dc;
            }

            //  computed max side slope
            this.GetMaxSideSlope(PondDimensions, Freeboard, Lamda, StorageEst);

            //Check for fatal errors

            if (this.CheckForFatalError(Depth, Slope, Lamda, 1, PondDimensions) == 0)
            {
                //  compute the bottom area
                // Case 1
                PondDimensions.BottomArea = this.GetBottomArea(Lamda, Slope, Depth, Freeboard);
            }
        }

        /// <summary>
        /// When CalcType is 1, the freeboard-level area is derived from the top area; when it is 2,
        /// the top area is rebuilt from the freeboard area; any other value uses both areas as they
        /// stand. Elevations then step down from the pond top: top 100, freeboard 1 and depth 5
        /// give a freeboard elevation of 99 and a bottom of 94.
        /// </summary>
        private void ComputePondElevations(ref EstPondDimensions PondDimensions)
        {
            if (PondDimensions.CalcType == 1)
            {
                PondDimensions.FreeboardArea = GetFreeboardArea(PondDimensions.Freeboard, PondDimensions.SideSlope, PondDimensions.PondArea);
            }
            else if (PondDimensions.CalcType == 2)
            {
                PondDimensions.PondArea = GetPondArea(PondDimensions.Freeboard, PondDimensions.SideSlope, PondDimensions.FreeboardArea);
            }

            PondDimensions.Freeboard_Top_Volume = this.Volume(PondDimensions.PondArea, PondDimensions.FreeboardArea, PondDimensions.Freeboard);
            PondDimensions.FreeboardElevation = PondDimensions.TopOfPond - PondDimensions.Freeboard;
            PondDimensions.BottomElevation = PondDimensions.FreeboardElevation - PondDimensions.PondDepth;
        }

        /// <summary>
        /// Takes the top radius in by FreeboardDepth·Slope. A top area of 100π (radius 10),
        /// freeboard 1 and slope 3 give radius 7 and an area of 49π, about 153.9.
        /// </summary>
        private double GetFreeboardArea(double FreeboardDepth, double Slope, double TopArea)
        {
            double Radius = 0;
            double FreeboardArea = 0;
            Radius = System.Math.Sqrt(TopArea / System.Math.PI);
            //  compute the radius at th top of freeboard    
            double TL11 = 0;
            TL11 = (Radius - FreeboardDepth * Slope);
            FreeboardArea = System.Math.PI * System.Math.Pow(TL11, 2);
            return FreeboardArea;
        }

        /// <summary>
        /// Inverse of GetFreeboardArea, widening the radius by FreeboardDepth·Slope. A freeboard
        /// area of 49π, depth 1 and slope 3 give radius 10 and an area of 100π.
        /// </summary>
        private double GetPondArea(double FreeboardDepth, double Slope, double FreeboardArea)
        {
            double Radius = 0;
            double TopArea = 0;
            Radius = System.Math.Sqrt(FreeboardArea / System.Math.PI);
            //  compute the radius at th top of freeboard    
            double TL7 = 0;
            TL7 = (Radius + FreeboardDepth * Slope);
            TopArea = System.Math.PI * System.Math.Pow(TL7, 2);
            return TopArea;
        }

        /// <summary>
        /// Frustum volume h/3·(A1 + A2 + √(A1·A2)). Areas 100 and 64 over depth 1.5 give 0.5·(164 +
        /// 80) = 122.
        /// </summary>
        private double Volume(double TopArea, double FreeboardArea, double Depth)
        {
            // this computes the frustum volume between the two areas over the given depth
            double TL1 = 0;
            double TL2 = 0;
            double TL3 = 0;
            TL1 = Depth / 3;
            TL2 = TopArea + FreeboardArea;
            TL3 = System.Math.Sqrt(TopArea * FreeboardArea);
            return TL1 * (TL2 + TL3);
        }

        /// <summary>
        /// Radius is the top radius, shrinking by Slope for each unit of freeboard and water depth.
        /// Radius 10, slope 2, depth 3 and freeboard 1 leave radius 2, so the area is 4π.
        /// </summary>
        private double GetBottomArea(double Radius, double Slope, double Depth, double Freeboard)
        {
            double BotArea = 0;
            BotArea = System.Math.Pow(Radius - Slope * Depth - Slope * Freeboard, 2) * System.Math.PI;
            return BotArea;
        }

        /// <summary>
        /// A is the cubic whose root is the depth D at which a frustum holds volume V. Its
        /// top-of-water radius is r1 = R − S·f and its bottom radius is r2 = r1 − S·D, from V =
        /// πD/3·(r1² + r1·r2 + r2²). B is dA/dD, so A/B is a Newton step in D.
        /// </summary>
        private double GetDepth(double D, double S, double f, double R, double V)
        {
            double A = 0;
            double B = 0;
            A = System.Math.Pow(D, 3) * System.Math.Pow(S, 2) + 3 * System.Math.Pow(D, 2) * System.Math.Pow(S, 2) * f - 3 * System.Math.Pow(D, 2) * R * S + 3 * D * System.Math.Pow(R, 2) + 3 * System.Math.Pow(f, 2) * System.Math.Pow(S, 2) * D - 6 * R * S * f * D - 3 * V / System.Math.PI;
            B = 3 * System.Math.Pow(D, 2) * System.Math.Pow(S, 2) + 6 * D * System.Math.Pow(S, 2) * f - 6 * D * R * S + 3 * System.Math.Pow(R, 2) + 3 * System.Math.Pow(f, 2) * System.Math.Pow(S, 2) - 6 * R * S * f;
            return A / B;
        }

        /// <summary>
        /// Calls GetMaxSlope up to 100 times with f held at 1, subtracting each result from SE.
        /// MaxSlope is stored only when SE equals f exactly; otherwise the record's MaxSlope is
        /// left as it was.
        /// </summary>
        private void GetMaxSideSlope(EstPondDimensions PondDimensions, double Freeboard, double Radius, double Volume)
        {
            int l = 0;
            double f = 0;
            double SE = 0;

            f = 1;
            //  define first guess of side slope for solver
            //  Case CYLINDER
            for (l = 1; l <= 100; l++)
            {
                //  Case CYLINDER
                SE -= GetMaxSlope(ref f, ref Freeboard, ref Radius, ref Volume);

                if (SE == f)
                {
                    PondDimensions.MaxSlope = SE;
                    return;
                }

                SE = f;
            }
        }

        /// <summary>
        /// Returns ((R − S·f)³ − 3VS/π) / ((R − S·f)² − 3V/π); the ref parameters are only read.
        /// </summary>
        private double GetMaxSlope(ref double S, ref double f, ref double R, ref double V)
        {
            double A = 0;
            double B = 0;
            A = System.Math.Pow(R - S * f, 3) - 3 * V * S / System.Math.PI;
            B = System.Math.Pow(R - S * f, 2) - 3 * V / System.Math.PI;
            return A / B;
        } 

        /// <summary>
        /// Returns -1 when Depth exceeds Radius / Slope, the depth at which a radius shrinking by
        /// Slope per unit depth reaches zero, and 0 otherwise. Radius 10 and slope 3 allow depths
        /// up to 3.33, so a depth of 4 returns -1.
        /// </summary>
        private int CheckForFatalError(double Depth, double Slope, double Radius, int CalcType, EstPondDimensions PondDimensions)
        {
            int CheckForFatalError = 0;
            double TempSlope = 0;
            double MaxSlope = 0;
            string MxSideLabl = null;
            double VolT = 0;
            double VolFromMaxSlope = 0;
            //  checks to see if a fatal error exsists in the calc

            CheckForFatalError = 0;
            TempSlope = Slope;

            // A zero slope is tested as 1 so the division stays finite; with radius 10, depths up
            // to 10 then pass.
            if (Slope == 0)
            {
                Slope = 1;
            }

            //  check to see if the depth is deeper than the maximum depth
            //  this setup will occur when the max side slope is exceded for 1 iteration
            //  then interation will continue and may return to normally exicting side slope
            if (Depth > Radius / Slope)
            {

                // get maximum side slope
                MaxSlope = PondDimensions.MaxSlope;

                //  convert max side slope to the orignal side slope entry format for printout
                switch (PondDimensions.SlopeType)
                {
                    case -1:
                        MaxSlope = 1 / MaxSlope;
                        MxSideLabl = "V:H";
                        break;
                    case 1:
                        MxSideLabl = "H:V";
                        break;
                }

                //  use the max side slope to compute a max volume
                switch (CalcType)
                {
                    //  conical geometry
                    case 1:
                        VolFromMaxSlope = System.Math.Pow(Slope * Depth, 2) * System.Math.PI;

                        MaxSlope = Radius / Depth ;
                        break;
                    //  cylindrical geometry
                    case 2:
                        if (Radius < 0.00001)
                        {
                            Radius = System.Math.Pow(3 * PondDimensions.StorageEst * Slope / System.Math.PI, 1.0 / 3);
                            MaxSlope = System.Math.Sqrt(3 * PondDimensions.StorageEst / System.Math.PI / System.Math.Pow(Depth, 3));
                        }

                        VolT = Radius / Slope;

                        break;
                }

                CheckForFatalError = -1;
            }

            if (TempSlope == 0)
            {
                Slope = TempSlope;
            }

            return CheckForFatalError;
        }

        /// <summary>
        /// Finds the top radius of a frustum that has the entered depth, slope and freeboard and
        /// holds the storage estimate. When CheckForFatalError passes, it writes the top, bottom
        /// and freeboard-level areas. GetMaxSideSlope runs whether or not the check passes.
        /// </summary>
        private void ComputePondArea(ref EstPondDimensions PondDimensions)
        {
            double Slope;
            double Freeboard;
            double Depth1;
            double Volume;
            
            Slope = PondDimensions.SideSlope; 
            Freeboard = PondDimensions.Freeboard;
            Depth1 = PondDimensions.PondDepth;
            Volume = PondDimensions.StorageEst;

            //  convert slope to an exponenet for calcs
            Slope = System.Math.Pow(Slope, PondDimensions.SlopeType);

            double TopArea = 0;
            double BotArea = 0;
            double FreeboardArea = 0;
            double Radius = 0;

            //  top area is based on conical geometry
            //  the initial top surface area is used for conical, cylindrical and trapazoidal 


            //  find the radius fo the pond top area
            Radius = this.TopSurfaceRadius(Slope, Freeboard, Depth1, Volume);

            int ErrCode = 0;
            ErrCode = CheckForFatalError(Depth1, Slope, Radius, 2, PondDimensions);

            if (ErrCode == 0)
            {

                //  compute the bottom area of the pond
                BotArea = this.ComputeAreaSub1(Slope, Freeboard, Depth1, enumComputationType.BottomArea, Radius);

                if (ErrCode == 0)
                {
                    //  compute the surface area of the cone

                    TopArea = (System.Math.PI * System.Math.Pow(Radius, 2));

                    //  compute geometry of the freeboard area
                    FreeboardArea = this.ComputeAreaSub1(Slope, Freeboard, Depth1, enumComputationType.FreeboardArea, Radius);
                    PondDimensions.TopSurfaceArea = TopArea;
                    PondDimensions.BottomArea = BotArea;
                    PondDimensions.FreeboardArea = FreeboardArea;
                }
            }

            //  computed max side slope
            this.GetMaxSideSlope(PondDimensions, Freeboard, Radius, Volume);
        }

        /// <summary>
        /// For a positive slope, solves x² + SD·x + (SD)²/3 − V/(πD) = 0 for the bottom radius x of
        /// a frustum of depth D holding V. It then adds SD for the water-surface radius and
        /// Freeboard·Slope for the top radius. A negative discriminant returns 0. A slope of zero
        /// or below uses the cylinder radius √(V/(πD)) plus Freeboard·Slope.
        /// </summary>
        private double TopSurfaceRadius(double Slope, double Freeboard, double Depth, double Volume)
        {
            double TopSurfaceRadius = 0;
            double TL8 = 0;
            double Vol = 0;
            if (Slope <= 0)
            {
                TopSurfaceRadius = System.Math.Sqrt(Volume / System.Math.PI / Depth) + Freeboard * Slope;
            }
            else
            {
                TL8 = Depth * Slope;
                Vol = System.Math.Pow(TL8, 2) / 3 - Volume / System.Math.PI / Depth;
                Vol = System.Math.Pow(TL8, 2) - 4 * Vol;

                // With D = 1, S = 1 and V = 19π/3, the discriminant is 25, giving x = 2 and a
                // water radius of 3; a freeboard of 0.5 makes the top radius 3.5.
                if (Vol >= 0)
                {
                    // compute radius at top of water
                    TopSurfaceRadius = (System.Math.Sqrt(Vol) - TL8) / 2;
                    TopSurfaceRadius = TopSurfaceRadius + TL8 + Freeboard * Slope;
                }
                else
                {
                    TopSurfaceRadius = 0;
                }
            }

            return TopSurfaceRadius;
        }

        /// <summary>
        /// Squares a radius taken in from the top radius: by Slope·(Freeboard + Depth) for the
        /// bottom, or by Slope·Freeboard for the freeboard level. TopSurfaceArea matches no case,
        /// so the radius stays 0 and the area returned is 0.
        /// </summary>
        private double ComputeAreaSub1(double Slope, double Freeboard, double Depth, enumComputationType ComputeType, double Radius)
        {
            double ComputeAreaSub1 = 0;
            double TL11 = 0;
            
            switch (ComputeType)
            {
                case enumComputationType.BottomArea:
                    // bottom radius Rz = TL11 = R - slope*(freeboard + depth)
                    TL11 = (Radius - (Freeboard + Depth) * Slope);
                    break;
                case enumComputationType.FreeboardArea:
                    TL11 = (Radius - Freeboard * Slope);
                    break;
            }

            ComputeAreaSub1 = System.Math.Pow(TL11, 2) * System.Math.PI;
            return ComputeAreaSub1;
        }

        /// <summary>
        /// Returns the area of the top circle that TopSurfaceRadius finds for the same slope,
        /// freeboard, depth and volume.
        /// </summary>
        private double ComputeAreaSub2(double Slope, double Freeboard, double Depth, double Volume)
        {
            double ComputeAreaSub2 = 0;
            double Radius = 0;

            Radius = this.TopSurfaceRadius(Slope, Freeboard, Depth, Volume);
            ComputeAreaSub2 = System.Math.Pow(Radius, 2) * System.Math.PI;

            return ComputeAreaSub2;
        }

        /// <summary>
        /// Length = 4V / (n·π·d²), so each barrel holds an equal share. Storage 100, 2 barrels and
        /// diameter 2 give 200/(4π), about 15.9. A zero barrel count or diameter gives an infinite
        /// or NaN double rather than an exception.
        /// </summary>
        private void ComputePipeLength(ref EstPondDimensions PondDimensions)
        {
            double VolCalcs = 0;
            int NumBarr = 0;
            double DiamCalcs = 0;

            // User input variables
            VolCalcs = PondDimensions.StorageEst;
            NumBarr = PondDimensions.nBarrels;
            DiamCalcs = System.Math.Pow(PondDimensions.PipeDiameter, 2);

            PondDimensions.PipeLength = ((VolCalcs / NumBarr) * 4) / (System.Math.PI * (DiamCalcs));
        }

        private void ComputePipeDiameter(ref EstPondDimensions PondDimensions)
        {
            bool Error = false;
            double Incr = 0;
            double MaxVol = 0;
            double VolCalcs = 0;
            double Diam;
            double Diam2;
            int NumBarr = 0;
            double Length = 0;
            double TempVol = 0;
            Error = false;

            Incr = PondDimensions.DiamIncr;
            MaxVol = PondDimensions.StorageEst;
            Length = PondDimensions.PipeLength;
            NumBarr = PondDimensions.nBarrels;
            TempVol = 0;
            Diam = PondDimensions.DiamIncr;
            Diam2 = 0;
            VolCalcs = 0;
            // Diam is reset to 0 here, so the first trial diameter is one increment.
            Diam = 0;
            Length = PondDimensions.PipeLength;
            NumBarr = PondDimensions.nBarrels;
            Incr = PondDimensions.DiamIncr;

            // Diameter increases in whole increments until the barrels hold the storage, so the
            // result is rounded up to the increment. A zero increment, length or barrel count
            // never reaches the volume, so no diameter is solved in that case.
            if (Incr == 0 || Length <= 0 || NumBarr <= 0)
            {
                return;
            }

            // Increment 0.5, length 10, one barrel, storage 10: 0.5 holds 1.96, 1.0 holds 7.85 and
            // 1.5 holds 17.67, so 1.5 is stored. The Error flag only marks that a diameter was
            // found.
            while (!Error)
            {
                Diam = Diam + Incr;
                Diam2 = System.Math.Pow(Diam, 2);
                TempVol = System.Math.PI * Diam2 / 4 * Length * NumBarr;

                if (TempVol >= MaxVol)
                {
                    PondDimensions.PipeDiameter = Diam;
                    Error = true;
                }
            }
        }

        /// <summary>
        /// Selects which radius ComputeAreaSub1 squares; TopSurfaceArea has no case there.
        /// </summary>
        private enum enumComputationType
        {
            BottomArea,
            TopSurfaceArea,
            FreeboardArea
        }
    }
}
