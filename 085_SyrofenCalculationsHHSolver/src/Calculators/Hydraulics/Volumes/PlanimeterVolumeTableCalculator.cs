/*
 * Turns a planimeter table of elevations and map readings into an elevation–area–volume table for
 * a pond. ReadTableData copies the rows into the one-based ElevTable and picks out contour rows.
 * SolveArea then scales readings to areas, sums frustum volumes between contours and fills each
 * other table row by interpolating between the contours around it. Both steps share ElevTable and
 * ElevContour, so ReadTableData must run first.
 */
using System;
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Volumes;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Volumes
{
    public class PlanimeterVolumeTableCalculator : TableVolumeCalculatorBase
    {
        public PlanimeterVolumeTableCalculator(object uid, IVolume volume)
            : base(uid, volume)
        {
        }

        protected override void LoadVolumeData(CalcDataType vol)
        {
            vol.Voltype = 1;
            // SolveArea squares this scale to turn each planimeter reading into an area, so a
            // reading of 2 at scale 10 gives 200.
            vol.ScaleW = ((IVolumePlanimeter)Volume).Scale;
            vol.PondVoidsType = Volume.UseVoidSpace ? 1 : 0;
            vol.PondVoids = Volume.VoidSpace;
            vol.VariablePondVoids = Volume.IsVariableVoidSpace;

            //Infiltration
            LoadInfiltration(Volume, vol);
        }

        protected override void ReadTableData(CalcDataType vol)
        {
            IVolumeTable planimeter = ((IVolumePlanimeter)Volume).Planimeter;

            double OldPlanArea;

            vol.nElevTable = planimeter.Count;
            // Index 0 stays unused; rows sit at 1..Count.
            ElevTable = new PondVolumeType[vol.nElevTable + 1];
            // Starts at MaxValue so the first row always replaces it; it ends as the lowest
            // elevation whatever the row order.
            vol.MinElevVol = double.MaxValue;

            for (int i = 0; i < planimeter.Count; i++)
            {
                ElevTable[i + 1].Elev = planimeter[i].Elevation;
                vol.MinElevVol = Math.Min(ElevTable[i + 1].Elev, vol.MinElevVol);
                ElevTable[i + 1].Planimeter = planimeter[i].Value;
                ElevTable[i + 1].VoidSpace = planimeter[i].VoidSpace;
            }

            OldPlanArea = 0;
            for (int i = 1; i <= vol.nElevTable; i++)
            {
                OldPlanArea = ElevTable[i].Planimeter;
                // While no contour has been taken the row is kept regardless of its reading; after
                // that only readings above 1e-8 become contours, leaving zero-reading rows for
                // SolveArea to interpolate.
                if (vol.nElevContour == 0 || OldPlanArea > 0.00000001)
                {
                    vol.nElevContour += 1;
                    // The contour array grows by one per kept row and, like ElevTable, is used
                    // from index 1.
                    Array.Resize<PondVolumeType>(ref ElevContour, vol.nElevContour + 1);
                    InitializeElevData(ElevContour[vol.nElevContour]);
                    ElevContour[vol.nElevContour] = ElevTable[i].Clone();
                }
            }
        }

        protected override void SolveArea(CalcDataType vol)
        {
            double epsyi = 0.0;
            double ElevInterp;
            int j = 0;
            int nConI = 0;
            int i;
            double SqrMapScale = 1;
            double Aor1 = 0;
            double Aor2 = 0;
            double Z1 = 0;
            double Z2 = 0;
            double ZZ = 0;
            double ZU = 0;
            double AU = 0;
            double ZIncr = 0;
            double CSum;

            SqrMapScale = Math.Pow(vol.ScaleW, 2);

            ElevContour[1].Area = ElevContour[1].Planimeter * SqrMapScale;
            for (i = 2; i <= vol.nElevContour; i++)
            {
                ElevContour[i].Area = ElevContour[i].Planimeter * SqrMapScale;
                Aor1 = ElevContour[i - 1].Area;
                Aor2 = ElevContour[i].Area;
                Z1 = ElevContour[i - 1].Elev;
                Z2 = ElevContour[i].Elev;

                // Frustum rule: with areas 100 and 400 three units apart, AreaAvg is 100 + 400 +
                // 200 = 700 and VolumeIncr is 700 × 3 / 3 = 700.
                ElevContour[i].AreaAvg = Aor1 + Aor2 + Math.Sqrt(Aor1 * Aor2);
                ElevContour[i].VolumeIncr = (1.0 / 3) * (Z2 - Z1) * ElevContour[i].AreaAvg;
                ElevContour[i].VolumeSum = ElevContour[i - 1].VolumeSum + ElevContour[i].VolumeIncr;
            }

            ElevTable[1] = ElevContour[1].Clone();

            if (vol.Voltype == 2 && ElevTable[vol.nElevTable].Area == 0)
            {
                //process error  
                Engine.Current.DataOK = -1;
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.Hydraulics_PondBarrelMinimumDepth, Engine.Current.CurrentHeader);
                return;
            }

            // Interpolate to table increment elev
            for (i = 2; i <= vol.nElevTable; i++)
            {
                ZZ = 0;
                CSum = 0;
                AU = 0;
                ZU = 0;
                ZU = ElevTable[i].Elev;
                ElevTable[i].Interp = false;

                j = 0;

                // Walks down from the top contour to the highest one at or below this row, taking
                // the next contour above (or itself when topmost) as the upper bound; setting
                // nConI to 0 ends the walk. If none qualifies, ZZ, AU and CSum stay zero.
                for (nConI = vol.nElevContour; nConI >= 1; nConI--)
                {
                    if (ElevContour[nConI].Elev <= ElevTable[i].Elev)
                    {
                        ZZ = ElevContour[nConI].Elev;
                        AU = ElevContour[nConI].Area;
                        CSum = ElevContour[nConI].VolumeSum;
                        if (nConI < vol.nElevContour)
                        {
                            ZIncr = ElevContour[nConI + 1].Elev;
                            Aor2 = ElevContour[nConI + 1].Area;
                        }
                        else
                        {
                            ZIncr = ZZ;
                            Aor2 = AU;
                        }

                        j = nConI;
                        nConI = 0;
                    }
                }

                // With epsyi at zero, only an exact elevation match copies the contour; any
                // difference goes to interpolation.
                if (Math.Abs(ZU - ZZ) > epsyi)
                {
                    // Square root of area is interpolated linearly: AU 100, Aor2 400, ZZ 10, ZIncr
                    // 12, ZU 11 gives (10 + 0.5 × 10)² = 225, and the volume added is (100 + 225 +
                    // 150) × 1 / 3 ≈ 158.3. Above the top contour ZIncr equals ZZ, so its area
                    // carries up unchanged.
                    ElevInterp = ZIncr == ZZ ? AU : Math.Pow((Math.Sqrt(AU) + (ZU - ZZ) / (ZIncr - ZZ) * (Math.Sqrt(Aor2) - Math.Sqrt(AU))), 2);
                    ElevTable[i].Area = ElevInterp;
                    ElevTable[i].AreaAvg = AU + ElevInterp + Math.Sqrt(AU * ElevInterp);
                    ElevTable[i].VolumeIncr = 1.0 / 3 * (ZU - ZZ) * ElevTable[i].AreaAvg;
                    ElevTable[i].VolumeSum = CSum + ElevTable[i].VolumeIncr;
                    ElevTable[i].Interp = true;

                }
                else
                {
                    ElevTable[i] = ElevContour[j].Clone();
                }
            }
        }
    }
}
