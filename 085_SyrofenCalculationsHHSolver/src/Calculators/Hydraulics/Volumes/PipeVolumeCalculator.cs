using System;
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Volumes;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Volumes
{
    /// <summary>
    /// Builds the elevation–volume table for one or more identical pipe barrels between an upstream
    /// and a downstream invert. Table rows are 1-based, and index 0 is never filled.
    /// </summary>
    public class PipeVolumeCalculator : VolumeCalculatorBase
    {
        PipeVolumeType[] ElevPipe;

        public PipeVolumeCalculator(object uid, IVolume volume)
            : base(uid, volume)
        {
        }

        /// <summary>
        /// Reads pipe geometry, void settings and infiltration settings from the volume, which is
        /// read as IVolumePipe, into the calc record before solving.
        /// </summary>
        protected override void LoadVolumeData(CalcDataType vol)
        {
            // Load Data from the Volume.
            IVolumePipe pipeVolume = Volume as IVolumePipe;

            vol.OTL.InvertElevation = pipeVolume.UpstreamInvert;
            vol.OTL.dsIE = pipeVolume.DownstreamInvert;
            vol.OTL.Lbarrel = pipeVolume.BarrelLength;
            vol.MDiam = pipeVolume.Diameter;
            vol.OTL.nBarrels = pipeVolume.NumberOfBarrels;
            vol.SliceWidth = pipeVolume.SliceWidth;
            vol.OTL.mTblIncr = pipeVolume.VerticalIncrement;
            // PondVoidsType is 1 when void space is used, and 0 otherwise.
            vol.PondVoidsType = Volume.UseVoidSpace? 1 : 0;
            vol.PondVoids = Volume.VoidSpace;

            //Infiltration
            LoadInfiltration(Volume, vol);
        }

        /// <summary>
        /// Solves the pipe table, then copies elevation, volume and infiltration area into
        /// ElevTable for rows 1 to nElevTable.
        /// </summary>
        protected override void SolveImpl(CalcDataType vol)
        {
            int InitialIndex = 1;
            // This one-element array is replaced inside VolSolvePipe once the row count is known.
            ElevPipe = new PipeVolumeType[InitialIndex];

            VolSolvePipe(vol);

            // Update Elevation Volume Table
            ElevTable = new PondVolumeType[vol.nElevTable + InitialIndex + 1];

            for (int i = InitialIndex; i <= vol.nElevTable; i++)
            {
                ElevTable[i].Elev = ElevPipe[i].Elev;
                ElevTable[i].VolumeSum = ElevPipe[i].VolumeSum;

                // Area receives the infiltration area, not a water surface area. It stays 0 unless
                // InfiltType > 0.
                ElevTable[i].Area = ElevPipe[i].InfiltrationArea;

                // Cumulative volume must not fall as elevation rises. The first drop is reported
                // as fatal with both rows, and the loop stops, so later rows stay unset.
                if (i > 1 && ElevTable[i].VolumeSum < ElevTable[i - 1].VolumeSum)
                {
                    Engine.Current.DataOK = -1;
                    Engine.Current.IsDataOK = false;

                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(
                        FatalErrorMessageKeys.Hydraulics_PondBarrelVerticalIncrement,
                        Engine.Current.CurrentHeader.Clone(),
                        ElevTable[i - 1].Elev,
                        ElevTable[i - 1].VolumeSum,
                        ElevTable[i].Elev,
                        ElevTable[i].VolumeSum);

                    break;
                }
            }

            ((Syrofen.Calculations.HHSolver.Output.Hydraulics.Volumes.VolumeOutput)Output).SetPipeVolumeTable(ElevPipe);
        }

        /// <summary>
        /// Sets the slope, the top level and the row elevations. For each row it then finds the
        /// full and wetted lengths, the end depths and areas, and the volume times the barrel
        /// count. Infiltration areas are worked out in a second pass.
        /// </summary>
        private void VolSolvePipe(CalcDataType vol)
        {
            double Skew = 0;
            double Vint = 0;
            double Vsum = 0;
            double VinsCr = 0; double Yhadj;
            double Lwet = 0; double Lint; double Lhadj; double x2; int i; double Lfull = 0;
            int j;
            double utol;
            double hrise;
            double TTFull;
            double WSElev;

            double SlopeVerticleTest = 999999;
            double SlopeHorizTest = .000001;
            double micro_area;

            double PreviousArea = 0;

            // Full cross-section area of one barrel. A diameter of 1.2 gives about 1.131.
            micro_area = (Math.PI * Math.Pow(vol.MDiam, 2)) / 4;

            // Invert drop. An upstream invert below the downstream one makes this negative, and
            // Skew negative too.
            utol = vol.OTL.InvertElevation - vol.OTL.dsIE;
            // Horizontal run from barrel length and drop, floored at zero so Sqrt never gets a
            // negative. For example, length 50 and drop 3 give hrise ≈ 49.91.
            x2 = Math.Pow(vol.OTL.Lbarrel, 2) - Math.Pow(utol, 2);
            if (x2 < 0) { x2 = 0; }
            hrise = Math.Sqrt(x2);//!up to ds invert

            //!GET THE MAXIMUM SLOPE UNDER WHICH THE PIPE IS CONSIDERED FULLLY FLOWING
            // TTFull will be DS Elev + TTFull(TopRise) level
            if (hrise <= 0.001)
            {
                // With almost no horizontal run, the slope is pushed past the vertical threshold
                // so the pipe is handled as vertical.
                Skew = SlopeVerticleTest + 1;
            }
            else
            {
                // Rise over run. For example, 3 / 49.91 ≈ 0.0601.
                Skew = utol / hrise;
            }

            // TTFull will be DS Elev + TTFull (TopRise) level
            if (Skew < SlopeVerticleTest) // Sloping Pipe
            {
                if (Skew > SlopeHorizTest)
                {
                    // D / sqrt(1 + s²), which equals D·cos(atan(s)), the same term GetPondVolume
                    // subtracts. For example, 1.2 at s 0.0601 gives ≈ 1.198.
                    TTFull = Math.Sqrt(Math.Pow(vol.MDiam, 2) / (1 + Math.Pow(Skew, 2)));
                }
                else
                {
                    TTFull = vol.MDiam;
                }
            }
            else
            {
                // A vertical pipe adds no top rise, so the table ends at the upstream invert.
                TTFull = 0;  // Vertical Pipe
            }


            // TTFull will be DS Elev + TopRise level
            int nElevTable = (int)((vol.OTL.InvertElevation + TTFull - vol.OTL.dsIE) / vol.OTL.mTblIncr + .5) + 1;
            vol.nElevTable = nElevTable;
            ElevPipe = new PipeVolumeType[vol.nElevTable + 1];
            for (i = 1; i <= vol.nElevTable; i++)
            {
                // Row 1 sits on the downstream invert, and each later row steps up by mTblIncr.
                ElevPipe[i].Elev = vol.OTL.dsIE + (i - 1) * vol.OTL.mTblIncr;
            }

            // Pipe Top Level
            if (Math.Abs(ElevPipe[vol.nElevTable].Elev - (vol.OTL.InvertElevation + TTFull)) > 0.001)
            {
                // The last row is moved onto the exact top level so the table ends at pipe-full,
                // even if the spacing becomes uneven. For example, 104 becomes 104.198.
                ElevPipe[vol.nElevTable].Elev = vol.OTL.InvertElevation + TTFull;
            }

            for (j = 1; j <= vol.nElevTable; j++)
            {
                WSElev = ElevPipe[j].Elev;

                // Lwet, Lfull and Vsum are overwritten for this row. The row's stored volume still
                // comes from GetPondVolume below.
                SolveVolPipeFull(vol, TTFull, micro_area, Skew, WSElev, ref Lwet, ref Lfull, ref Vsum,
                                SlopeVerticleTest, SlopeHorizTest);

                //Full means all WSE is less than Top rise or Skew(slope) is greater than SlopeVerticleTest.

                if (Skew < SlopeVerticleTest && Lfull < vol.OTL.Lbarrel)
                {
                    //!if partial flow condition, get dimensions at the d/s end 
                    // !so that we get a smooth transition into the MK4 equations
                    // !compute maximum depth in elevation u/s end of pipe
                    if (Lfull > .0001)
                    {
                        // When part of the barrel runs full, the downstream end is taken as full.
                        ElevPipe[j].AreaDS = micro_area; //! Full flow condition assumed on downstream end
                        ElevPipe[j].DepthDS = vol.MDiam;
                    }

                    // Slices walk upstream from the end of the full reach, one SliceWidth at a
                    // time, which must be positive. The last slice is cut to end at the barrel
                    // length.
                    Lint = Lfull;
                    PreviousArea = 0;

                    // Main Loop Counter
                    int LoopCounter = 0;

                    // !Compute volumes for partially full condition 
                    while (Lint < vol.OTL.Lbarrel)
                    {
                        LoopCounter += 1;
                        Lint += vol.SliceWidth;
                        if (Lint > vol.OTL.Lbarrel)
                        {
                            Lint = vol.OTL.Lbarrel;
                        }

                        if (Skew < SlopeHorizTest)
                        {
                            // A horizontal pipe has the same depth along its whole length.
                            vol.mD = ElevPipe[j].Elev - vol.OTL.dsIE;
                        }
                        else
                        {
                            // Invert elevation at slope distance Lint. The rise Lint·s/sqrt(1+s²)
                            // is written here as sqrt(Lint²/(1+1/s²)).
                            Lhadj = vol.OTL.dsIE + Math.Sqrt(Math.Pow(Lint, 2) / (1 + 1 / Math.Pow(Skew, 2)));
                            if (Lhadj > vol.OTL.dsIE)
                            {
                                // Vertical water depth over the local invert, floored at zero. It
                                // is then turned into depth across the barrel by multiplying by
                                // sqrt(1+s²).
                                Yhadj = WSElev - Lhadj;
                            }
                            else
                            {
                                Yhadj = 0;
                            }

                            if (Yhadj < 0)
                            {
                                Yhadj = 0;
                            }

                            //!get local depth
                            vol.mD = Math.Sqrt(Math.Pow(Yhadj, 2) * (1 + Math.Pow(Skew, 2)));

                            // At the exact pipe-full level the depth is forced to the diameter, so
                            // rounding cannot leave the top row short of full.
                            if (Math.Abs(WSElev - (vol.OTL.InvertElevation + TTFull)) < 0.0001)
                            {
                                vol.mD = vol.MDiam;
                            }
                        }

                        // ! compute segment Area, Perimeter
                        CHANgetGeometryCIR(vol.mD, vol.MDiam, ref vol.mA, ref vol.mTopWidth, ref vol.mWP, ref vol.mHd, ref vol.OTL.Afull, ref vol.OTL.Radius);

                        // The first slice has no earlier area to pair with. Volume is added from
                        // the second slice onward, using the frustum rule in ComputeSegVol.
                        if (LoopCounter > 1)
                        {
                            ComputeSegVol(vol, ref VinsCr, PreviousArea);
                            Vsum += VinsCr;
                        }

                        PreviousArea = vol.mA;

                        // With no full reach, the first slice's depth and area stand for the
                        // downstream end.
                        if (Lfull <= 0.00001 && LoopCounter == 1)
                        {
                            ElevPipe[j].DepthDS = vol.mD;
                            ElevPipe[j].AreaDS = vol.mA;
                        }
                    }

                    ElevPipe[j].LengthW = Lwet;
                    ElevPipe[j].LengthS = Lfull;

                    //!compute depth at elevation in the u/s end of pipe.
                    ElevPipe[j].AreaUS = vol.mA;
                    // mA and mD still hold the final slice at the barrel length, which is the
                    // upstream end. A depth under 0.00001 is zeroed along with its area.
                    ElevPipe[j].DepthUS = vol.mD;
                    if (ElevPipe[j].DepthUS < 0.00001)
                    {
                        ElevPipe[j].DepthUS = 0;
                        ElevPipe[j].AreaUS = 0;
                    }
                }
                else
                {
                    //!else maximum flow/depths in both u/s and d/s ends.
                    ElevPipe[j].AreaDS = micro_area;
                    ElevPipe[j].DepthDS = vol.MDiam;
                    ElevPipe[j].LengthS = Lfull;
                    ElevPipe[j].LengthW = Lwet;
                    // In the else branch, a vertical pipe counts as full upstream only on the top
                    // row.
                    if (Skew < SlopeVerticleTest)
                    {
                        ElevPipe[j].AreaUS = micro_area;
                        ElevPipe[j].DepthUS = vol.MDiam;
                    }
                    else
                    {
                        if (j != vol.nElevTable)
                        {

                            ElevPipe[j].AreaUS = 0;
                            ElevPipe[j].DepthUS = 0;

                        }
                        else
                        {
                            ElevPipe[j].AreaUS = micro_area;
                            ElevPipe[j].DepthUS = vol.MDiam;
                        }
                    }
                }

                //Save the volume summation for the one barrell multiplied by the number of barells
                ElevPipe[j].VolumeSum = GetPondVolume(Skew, vol.OTL.InvertElevation, vol.OTL.dsIE, WSElev, vol.MDiam, vol.OTL.Lbarrel) * vol.OTL.nBarrels;
            }


            // Infiltration areas are computed only when InfiltType > 0; otherwise they stay 0.
            if (vol.InfiltType > 0)
            {
                for (j = 1; j <= vol.nElevTable; j++)
                {
                    WSElev = ElevPipe[j].Elev;
                    GetInfiltrationAreaForPipePond(vol, Skew, vol.OTL.InvertElevation, vol.OTL.dsIE, WSElev, vol.MDiam, vol.OTL.Lbarrel, ref Vint);

                    //!Save the infiltration Area for the one barrell multiplied by the number of barells
                    ElevPipe[j].InfiltrationArea = vol.OTL.nBarrels * Vint;

                    if (j > 1)
                    {
                        if (ElevPipe[j].InfiltrationArea < ElevPipe[j - 1].InfiltrationArea)
                        {
                            // Infiltration area is kept non-decreasing by carrying the previous
                            // row's value up.
                            ElevPipe[j].InfiltrationArea = ElevPipe[j - 1].InfiltrationArea;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets Xfull, the barrel length that runs full, and Xwet, the length the water reaches, at
        /// level WSelev. Vsum is Xfull times the full area.
        /// </summary>
        private void SolveVolPipeFull(CalcDataType vol, double TopRise, double Area, double Slope, double WSelev, ref double Xwet, ref double Xfull, ref double Vsum, double SlopeVerticleTest, double SlopeHorizTest)
        {
            if (Slope < SlopeHorizTest)
            {
                //!check for horizontal pipe
                if (WSelev >= vol.OTL.dsIE + TopRise)
                {
                    //! horizontal pipe
                    Xfull = vol.OTL.Lbarrel;
                    Xwet = vol.OTL.Lbarrel;
                }
                else
                {
                    Xfull = 0;
                    // A horizontal pipe below the top is wet over its whole length, yet no part of
                    // it is full.
                    Xwet = vol.OTL.Lbarrel;
                }
            }
            else
            {
                if (Slope >= SlopeVerticleTest)
                {
                    // !check for vertical pipe.
                    Xwet = WSelev - vol.OTL.dsIE;
                    // For a vertical pipe, the wet and full lengths both equal the water height
                    // over the downstream invert.
                    Xfull = Xwet;
                }
                else
                {
                    double u;
                    double yu;
                    double xtmp;

                    // !if neither horizontal nor vertical pipe *******
                    if (WSelev < vol.OTL.dsIE + TopRise)
                    {
                        Xfull = 0;
                    }
                    else
                    {
                        yu = WSelev - vol.OTL.dsIE - TopRise;
                        // Slope length of the full reach, from rise yu and run yu/s. For example,
                        // yu 1 at s 0.06 gives u 16.67 and Xfull ≈ 16.70. It is not capped at the
                        // barrel length; the caller compares it with Lbarrel.
                        u = yu / Slope;
                        Xfull = Math.Sqrt(Math.Pow(u, 2) + Math.Pow(yu, 2));
                    }

                    xtmp = WSelev - vol.OTL.dsIE;
                    // Slope length from the downstream invert to where the water surface meets the
                    // invert, capped at the barrel length.
                    Xwet = xtmp / Slope;
                    Xwet = Math.Sqrt(Math.Pow(Xwet, 2) + Math.Pow(xtmp, 2));
                    if (Xwet > vol.OTL.Lbarrel)
                    {
                        Xwet = vol.OTL.Lbarrel;
                    }
                }
            }

            Vsum = Xfull * Area;
        }


        /// <summary>
        /// Frustum volume of one slice: SliceWidth/3·(A1 + A2 + sqrt(A1·A2)). For example, areas
        /// 0.5 and 0.8 at width 1 give (0.5 + 0.8 + 0.632)/3 ≈ 0.644.
        /// </summary>
        private void ComputeSegVol(CalcDataType vol, ref double VinsCr, double PrevArea)
        {
            double Vint;
            Vint = PrevArea + vol.mA + Math.Sqrt(PrevArea * vol.mA);
            VinsCr = (1.0 / 3) * vol.SliceWidth * Vint;
        }

        /// <summary>
        /// Water volume in one barrel at WSelev: the downstream wedge, minus the wedge beyond the
        /// upstream end, plus a fully submerged middle. The caller multiplies by barrel count.
        /// </summary>
        private double GetPondVolume(double Slope, double upIE, double dsIE, double WSelev, double PipeDiameter, double PipeLength)
        {
            double SlopeVerticleTest = 999999; //Slopes Greater than this are treated as vertical;
            double _theta;
            //Local variables
            double yUp, yDown, yu, yd, yh, LengthByHeight, __v, __w;
            double Area;
            double tmpDown;

            //yU and yD are the depths at the upstream end and at the downstream end
            yUp = WSelev - upIE;
            yDown = WSelev - dsIE;

            //Area of the circle
            Area = Math.PI * Math.Pow(PipeDiameter / 2, 2);

            //Vertical Pipe
            if (Slope > SlopeVerticleTest)
            {
                if (yDown > 0)
                {
                    // A vertical pipe holds a column of full area times the water height above the
                    // downstream invert.
                    return Area * yDown;
                }
                else
                {
                    return 0;
                }
            }

            //Find theta
            _theta = Math.Atan(Slope);

            //Determination of yu and yd
            yu = yUp / Math.Cos(_theta);
            yd = yDown / Math.Cos(_theta);

            //Yh is the adjusted downstream pipe depth to account for the drop
            yh = yDown - (PipeDiameter * Math.Cos(_theta));

            // yh is the water height over the pipe top at the downstream end. Its slope length is
            // the fully submerged middle, which is 0 for a level pipe.
            LengthByHeight = GetPipeLengthByHeight(_theta, yh, PipeLength);

            //Calculate Area if there is no Z flow (slope of 0)

            if (_theta == 0)
            {
                if (yd > 0)
                {
                    // A level pipe holds the wetted segment area times the pipe length.
                    tmpDown = AreaOfCutCircle(PipeDiameter, yd);
                }
                else
                {
                    tmpDown = 0;
                }

                return tmpDown * PipeLength;
            }

            __v = yUp / Math.Sin(_theta);

            // Downstream depth is capped at D·cos(theta), so that end's wedge never exceeds a full
            // one.
            if (yDown > PipeDiameter * Math.Cos(_theta))
            {
                yDown = PipeDiameter * Math.Cos(_theta);
            }

            __w = yDown / Math.Sin(_theta);

            // A negative length means the water is below that end's invert. It is clamped so that
            // wedge adds nothing.
            if (__v < 0)
            {
                __v = 0;
            }

            if (__w < 0)
            {
                __w = 0;
            }

            double alpha = CylindricalWedgeAngle(yu, PipeDiameter);
            double alpha2 = CylindricalWedgeAngle(yd, PipeDiameter);

            double B1 = CylindricalWedgeVolume(__w, PipeDiameter / 2, alpha2);
            double C1 = CylindricalWedgeVolume(__v, PipeDiameter / 2, alpha);

            //The maximum value of B1-C1 is the Area of pipe from the left cut
            //point to the right side (ex., from 0deg to 90deg)
            double Middle = LengthByHeight * Area;
            return (B1 - C1 + Middle);
        }


        /// <summary>
        /// Returns the length of the pipe below ground based on the angle theta
        /// </summary>
        private double GetPipeLengthByHeight(double Angle, double Height, double PipeLength)
        {
            //Local Variable
            double LengthByHeight;

            // Returns 0 for a level pipe or when the water is not above the top. Otherwise the
            // result is clamped to the range 0 to PipeLength.
            if (Height <= 0 || Angle == 0)
            {
                return 0.0;
            }

            LengthByHeight = Height / Math.Sin(Angle);

            if (LengthByHeight > PipeLength)
            {
                LengthByHeight = PipeLength;
            }
            else if (LengthByHeight < 0)
            {
                LengthByHeight = 0;
            }

            return LengthByHeight;
        }
        /// <summary>
        /// Calculate the area of the circle if the height does not 
        /// equal the radius of the circle
        /// </summary>
        private double AreaOfCutCircle(double Diameter, double Height)
        {
            //Local Variable
            double Radius;
            double CenteredLength;
            double TotalCircleArea;
            double retVal = 0;
            double PartialCircleArea;

            //Do Work
            Radius = Diameter / 2;
            CenteredLength = Math.Abs(Radius - Height);
            TotalCircleArea = (Math.PI * Math.Pow(Radius, 2.0));

            // Height ≤ 0 gives 0, Height ≥ Diameter gives the full circle, and a cut through the
            // centre gives exactly half. For example, D 1 and height 0.25 give sector 0.2618 minus
            // triangle 0.1083, which is ≈ 0.1535.
            if (Height <= 0)
            {
                return 0.0;
            }
            else if (Height >= Diameter)
            {
                return TotalCircleArea;
            }

            //If the cut is on the centened length
            if (CenteredLength == 0)
            {
                return TotalCircleArea / 2;
            }

            double CirAngle = InteriorAngleOfCircle(Diameter, Height);
            double[] volTemp;

            volTemp = new double[3];
            // Index 0 is the chord length, index 1 the triangle under it, and index 2 the sector
            // with the interior angle.
            volTemp[0] = Math.Sqrt(Math.Pow(Radius, 2) - Math.Pow(CenteredLength, 2)) * 2;
            volTemp[1] = volTemp[0] * CenteredLength / 2;

            volTemp[2] = TotalCircleArea * CirAngle / Math.PI / 2;
            PartialCircleArea = volTemp[2];

            //If the height less than the radius then calculate the area smaller than
            // the centered area 
            if (Radius > Height)
            {
                return PartialCircleArea - volTemp[1];
            }

            //If the height is greater than the radius then calculate the area greater than
            // if the centered area is subtrated from the partial circle area
            PartialCircleArea -= volTemp[1];
            retVal = TotalCircleArea - PartialCircleArea;

            return retVal;
        }
        /// <summary>
        /// Returns the InteriorAngle of a circle
        /// </summary>
        private double InteriorAngleOfCircle(double Diameter, double Height)
        {
            //Local Variables
            double Radius;
            double LengthFrom_Center;
            double x;

            //Do Work
            Radius = Diameter / 2;
            LengthFrom_Center = Radius - Height;
            x = Math.Sqrt(Math.Pow(Radius, 2) - Math.Pow(LengthFrom_Center, 2));

            return (2 * Math.Atan(x / Math.Abs(LengthFrom_Center)));
        }

        /// <summary>
        /// This Function returns the angle of the 
        /// Cylindrical wedge measured from the horizontal 
        /// </summary>
        private double CylindricalWedgeAngle(double Height, double Diameter)
        {
            //Local Variables
            double theta;
            double adjHeight;
            double oppHeight;
            double HorizLength;
            double HorizAngle;
            double Radius;

            //Do Work
            Radius = Diameter / 2;

            if (Height <= 0)
            {
                return 0;
            }
            else if (Height == Radius)
            {
                return Math.PI / 2;
            }
            else if (Height >= Diameter)
            {
                return Math.PI;
            }

            //Get the opp and adj height
            adjHeight = Radius - Height;
            oppHeight = Math.Sqrt(Math.Pow(Radius, 2) - Math.Pow(adjHeight, 2));

            //Determine HorizAngle
            HorizLength = Math.Abs(adjHeight);
            HorizAngle = Math.Atan(oppHeight / HorizLength);

            if (Height < Radius)
            {
                theta = HorizAngle;
            }
            else
            {
                //radian measure of angle of triangle minus HorizAngle
                theta = Math.PI - HorizAngle;
            }
            return theta;
        }

        /// <summary>
        /// Wedge volume h·r²/3·(3 sinθ − 3θ cosθ − sin³θ)/(1 − cosθ). Returning 0 at θ = 0 avoids
        /// dividing by zero. For example, θ = π/2, r 0.5 and h 2 give ≈ 0.333.
        /// </summary>
        private double CylindricalWedgeVolume(double CycliderHeight, double Radius, double theta)
        {
            //Local Variables
            double retVal;

            if (theta == 0)
            {
                return 0;
            }

            //Area Of pipe from the begginning to the end
            retVal = (CycliderHeight * Math.Pow(Radius, 2)) / 3;
            retVal *= ((3 * Math.Sin(theta)) -
                     (3 * theta * Math.Cos(theta)) -
                     (Math.Pow(Math.Sin(theta), 3)));
            retVal /= (1 - Math.Cos(theta));

            return retVal;
        }

        /// <summary>
        /// Infiltration area of one barrel at WSelev. Type 2 sums the wetted wall plus one end
        /// area; type 3 uses the horizontal footprint. Any other type leaves the ref value as
        /// passed in.
        /// </summary>
        private void GetInfiltrationAreaForPipePond(CalcDataType vol, double Slope, double upIE, double dsIE, double WSelev, double PipeDiameter, double PipeLength, ref double InfiltrationAreaForPipePond)
        {
            //********from SATSolvePipeMK4
            // *   Variable        Definition (units)                              *
            // * ---------------   --------------------------------------          *
            // *   Area            cross sectional area of pip (full area)         *
            // *   PipeDiameter    pipe diameter                                   *
            // *   PipeLength      pipe length(barrel)                             *

            double SlopeVerticleTest = 999999;
            double _theta;
            double LengthByHeight;
            double yUp, yDown, yu, yd, yp, yh, Area, x;
            double AreaByHeight_DownStream;
            double tmpD, tmpU;
            AreaByHeight_DownStream = 0;

            //! yU and yDown are the depths at the upstream end and at the downstream end
            yUp = WSelev - upIE;
            yDown = WSelev - dsIE;

            Area = Math.PI * Math.Pow(PipeDiameter / 2, 2);

            // ! if there is a vertical pipe, compute volume
            if (Slope > SlopeVerticleTest)
            {
                if (vol.InfiltType == 2)
                {
                    if (yDown > 0)
                    {
                        // For type 2 on a vertical pipe, the wall area is π·D·height plus the
                        // bottom area.
                        InfiltrationAreaForPipePond = (Math.PI * PipeDiameter * yDown) + Area;
                    }
                    else
                    {
                        InfiltrationAreaForPipePond = Math.PI * PipeDiameter * yDown;
                    }
                }
                else
                {
                    if (vol.InfiltType == 3)
                    {
                        if (yDown > 0)
                        {
                            InfiltrationAreaForPipePond = Area;
                        }
                        else
                        {
                            InfiltrationAreaForPipePond = 0;
                        }
                    }
                }
                return;
            }

            _theta = Math.Atan(Slope);//! slope angle in radian

            //Determination of yu and yd
            yu = yUp / Math.Cos(_theta);
            yd = yDown / Math.Cos(_theta);

            if (vol.InfiltType == 2)
            {
                //Yh is the adjusted downstream pipe depth to account for the drop
                yh = yDown - (PipeDiameter * Math.Cos(_theta));

                LengthByHeight = GetPipeLengthByHeight(_theta, yh, PipeLength);

                //Calculate Area if there is no Z flow (slope of 0)
                if (_theta == 0)
                {
                    if (yd > 0)
                    {
                        // For a level pipe, the wetted arc times the length gives the wetted wall
                        // area.
                        ArcOfCutCircle(PipeDiameter, ref yd, ref AreaByHeight_DownStream);
                    }
                    else
                    {
                        AreaByHeight_DownStream = 0;
                    }

                    InfiltrationAreaForPipePond = AreaByHeight_DownStream * PipeLength;
                    return;
                }
                //Yp is the depth of the WSE
                yp = yUp / Math.Sin(_theta);

                //Yh is the adjusted downstream pipe depth to account for the drop
                if (yDown > PipeDiameter * Math.Cos(_theta))
                {
                    yDown = PipeDiameter * Math.Cos(_theta);
                }

                yh = yDown / Math.Sin(_theta);

                if (yp < 0)
                {
                    yp = 0;
                }
                if (yh < 0)
                {
                    yh = 0;
                }

                var theta_upstream = CylindricalWedgeAngle(yu, PipeDiameter);
                var theta_downstream = CylindricalWedgeAngle(yd, PipeDiameter);

                tmpD = CylindricalWedgeLateralSurfaceArea(yh, PipeDiameter / 2, theta_downstream);
                tmpU = CylindricalWedgeLateralSurfaceArea(yp, PipeDiameter / 2, theta_upstream);
                // The downstream wedge wall, minus the wall beyond the upstream end, plus the full
                // circumference over the submerged middle, plus one end area.
                InfiltrationAreaForPipePond = tmpD - tmpU + LengthByHeight * Math.PI * PipeDiameter + Area;
            }
            else
            {
                if (vol.InfiltType == 3)
                {
                    //Equivelant culvard is computed with the most favorable
                    //equiv rectangulararea
                    yh = yDown - (PipeDiameter / 2) * Math.Cos(_theta);

                    //Yh is the adjusted downstream pipe depth to account for the drop
                    LengthByHeight = GetPipeLengthByHeight(_theta, yh, PipeLength);

                    //get upstream and downstream chord lengths
                    tmpU = GetChordofCircle(PipeDiameter, yu);
                    // GetChordofCircle returns the full diameter once the depth reaches the
                    // radius, so the widest footprint is used.
                    tmpD = GetChordofCircle(PipeDiameter, yd);

                    if (Slope == 0)
                    {
                        x = PipeLength;
                    }
                    else
                    {
                        x = yDown / Math.Sin(_theta);
                        if (x > PipeLength)
                        {
                            x = PipeLength;
                        }

                        // The partly filled reach excludes the submerged middle. It is reduced by
                        // yUp·Slope once the upstream end is wet, and floored at zero below.
                        x = (x - LengthByHeight) / Math.Cos(_theta);
                        if (yUp > 0)
                        {
                            x -= yUp * Slope;
                        }

                        if (x < 0)
                        {
                            x = 0;
                        }
                    }

                    // A trapezoid of the two end chords over x, plus a strip at the downstream
                    // chord over the middle, plus a cos-scaled end area.
                    InfiltrationAreaForPipePond = (tmpU + tmpD) * x / 2;
                    InfiltrationAreaForPipePond += LengthByHeight * tmpD * Math.Cos(_theta);
                    InfiltrationAreaForPipePond += Area * Math.Cos(_theta);
                }
            }
        }

        /// <summary>
        /// Wetted arc length at depth Height, returned through ArcOfTheCircle; Height is not
        /// changed. For example, D 1 and height 0.25 give 0.5·2.094 ≈ 1.047.
        /// </summary>
        private void ArcOfCutCircle(double Diameter, ref double Height, ref double ArcOfTheCircle)
        {
            //Local Variable
            double Radius;
            double CenteredLength;
            double CirAngle;

            //Do Work
            Radius = Diameter / 2;
            CenteredLength = Math.Abs(Radius - Height);

            //Calculate the Arc Length

            if (Height <= 0)
            {
                ArcOfTheCircle = 0;
                return;
            }
            else if (Height >= Diameter)
            {
                ArcOfTheCircle = (Diameter * Math.PI);
                return;
            }
            else if (CenteredLength == 0)
            {
                ArcOfTheCircle = ((Radius) * Math.PI);
                return;
            }

            CirAngle = InteriorAngleOfCircle(Diameter, Height);

            var ArcLength = Radius * CirAngle;

            //If the height less than the radius then calculate the area smaller than
            // the centered area 
            if (Radius > Height)
            {
                ArcOfTheCircle = ArcLength;
            }
            else
            {
                //If the height is greater than the radius then calculate the area greater than
                //if the centered area is subtrated from the partial circle area
                ArcOfTheCircle = ((Radius + Radius) * Math.PI) - ArcLength;
            }

        }

        /// <summary>
        /// Curved wall area of a wedge: 2·h·r·(sinθ − θ cosθ)/(1 − cosθ). θ = 0 returns 0 before
        /// the division. For example, θ = π/2, r 0.5 and h 2 give 2.
        /// </summary>
        private double CylindricalWedgeLateralSurfaceArea(double CycliderHeight, double Radius, double theta)
        {
            //Local Variables
            double retVal;

            if (theta == 0)
            {
                return 0;
            }

            //Area Of pipe from the begginning to the end
            retVal = 2 * CycliderHeight * Radius;
            retVal *= (Math.Sin(theta) - theta * Math.Cos(theta));
            retVal /= (1 - Math.Cos(theta));

            return retVal;
        }

        /// <summary>
        /// Chord width at depth Height. Any depth at or above the radius gives the diameter. For
        /// example, D 1 and height 0.25 give ≈ 0.866.
        /// </summary>
        private double GetChordofCircle(double Diameter, double Height)
        {
            //Local Variables
            double Radius;
            double LengthFrom_Center;
            double CenteredLength;

            //Do work
            Radius = Diameter / 2;
            LengthFrom_Center = Radius - Height;

            if (Height <= 0)
            {
                return 0;
            }
            else if (Height >= Radius)
            {
                return Diameter;
            }

            CenteredLength = (Math.Sqrt(Math.Pow(Radius, 2) - Math.Pow(LengthFrom_Center, 2)) * 2);

            return CenteredLength;
        }
        /// <summary>
        /// Circular section geometry at Depth. When Depth, rounded to 4 places, reaches Diam, the
        /// section counts as full, with top width 0 and HydD set to MaxValue instead of dividing by
        /// zero.
        /// </summary>
        private void CHANgetGeometryCIR(double Depth, double Diam, ref double Area, ref double TopW, ref double Wp,
                                      ref double HydD, ref double AreaFull, ref double Radius)
        {
            double x;
            double xAbs;
            double YArea;

            Radius = Diam / 2;
            AreaFull = (Math.PI * (Math.Pow(Diam, 2))) / 4;

            if (Math.Round(Depth, 4, MidpointRounding.AwayFromZero) >= Diam)
            {
                Area = AreaFull;
                Wp = (Math.PI * Diam);
                TopW = 0;
                HydD = Double.MaxValue;
                return;
            }

            x = Depth - Radius;
            if (x > Radius)
            {
                x = Radius;
            }

            YArea = 0;
            xAbs = Math.Abs(x);
            double ValX = 0.0001;
            // Within 0.0001 of the centre line the section is treated as exactly half full, which
            // avoids a zero divisor in atan.
            if (Math.Abs(x) <= ValX)
            {
                Area = (Math.PI * Math.Pow(Diam, 2)) / 8;
                Wp = (Math.PI * Diam) / 2;
            }
            else if (x < ValX)
            {
                if (Depth > 0)
                {
                    // Segment area below the centre is r²·atan(half-chord/|x|) − |x|·half-chord.
                    // For example, D 1 at depth 0.25 gives ≈ 0.1535.
                    Area = (Math.Pow(Radius, 2) * Math.Atan(Math.Pow((Math.Pow(Radius, 2) - Math.Pow(xAbs, 2)), .5) / xAbs)) -
                           (xAbs * Math.Pow((Math.Pow(Radius, 2) - Math.Pow(xAbs, 2)), .5));
                    Wp = (Radius * 2 * Math.Atan(Math.Pow((Math.Pow(Radius, 2) - Math.Pow(xAbs, 2)), .5) / xAbs));
                }
                else
                {
                    // A dry or negative depth returns all zeros.
                    Area = 0;
                    Wp = 0;
                    TopW = 0;
                    HydD = 0;
                    return;
                }
            }
            else
            {
                YArea = ((Math.Pow(Radius, 2) * Math.Atan(Math.Pow((Math.Pow(Radius, 2) - Math.Pow(xAbs, 2)), .5) / xAbs)) -
                         (xAbs * Math.Pow((Math.Pow(Radius, 2) - Math.Pow(xAbs, 2)), .5)));
                // Above the centre, the wet area is the full area minus the dry segment on top.
                Area = AreaFull - YArea;
                Wp = Radius * 2 * (Math.PI - Math.Atan(Math.Pow((Math.Pow(Radius, 2) - Math.Pow(xAbs, 2)), .5) / xAbs));
            }
            TopW = 2 * Math.Sqrt(Math.Pow(Radius, 2) - Math.Pow(xAbs, 2));
            HydD = Area / TopW;
        }
    }
}
