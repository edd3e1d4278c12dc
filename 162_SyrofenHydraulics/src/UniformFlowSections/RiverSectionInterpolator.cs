/*
 * Builds a river cross section at a fractional distance between an upstream and a downstream
 * section. Each section is split at its inferred chord indexes, merged with bank indexes from the
 * caller or from a text file when given, and the subsections are paired by position. For each
 * pair, scalar properties are blended linearly, and the two station/elevation profiles are merged
 * over normalized station and blended with the same weight. Stations are then rescaled to metres
 * and near-duplicate points are dropped. The blended subsections are concatenated into one
 * labelled section. relDistFromUpSection is the downstream weight: 0 reproduces the upstream
 * values and 1 the downstream ones.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.Interpolation;
using System.IO;

namespace Syrofen.Hydraulics.UniformFlowSections
{
   public static class RiverSectionInterpolator
    {
        #region Interpretation Methods

        /// <summary>
        /// Concatenates and sorts in ascending order without removing duplicates: inferred {5, 2}
        /// and bank {3, 5} give {2, 3, 5, 5}.
        /// </summary>
        private static int[] MergeChordIndexArrays(int[] inferredIndexes, int[] bankIndexes)
        {
            int[] mergedIndexes = new int[inferredIndexes.Length + bankIndexes.Length];
            inferredIndexes.CopyTo(mergedIndexes, 0);
            bankIndexes.CopyTo(mergedIndexes, inferredIndexes.Length);


            Array.Sort(mergedIndexes);

            return mergedIndexes;
        }


        #region Static Functions
      /// <summary>
      /// Every scalar property is blended linearly, with weight relDist toward the downstream
      /// section. A weight of 0 copies the upstream values, 1 copies the downstream ones, and 0.25
      /// with inverts of 10 and 12 gives 10.5. Station and elevation arrays are left for the caller
      /// to fill.
      /// </summary>
      private static RiverSection CreateInitializedIntRiverSection(RiverSection upSection, RiverSection downSection, double relDistFromUpSection)
        {
            
            RiverSection newInitializedSection = new RiverSection();
            newInitializedSection.Label = upSection.Label + " " + relDistFromUpSection.ToString() + " " + downSection.Label;
            newInitializedSection.Invert_Meters = upSection.Invert_Meters * (1 - relDistFromUpSection) + downSection.Invert_Meters * relDistFromUpSection;
            newInitializedSection.Ground_Meters = upSection.Ground_Meters * (1 - relDistFromUpSection) + downSection.Ground_Meters * relDistFromUpSection;
            newInitializedSection.ManningsN = upSection.ManningsN * (1 - relDistFromUpSection) + downSection.ManningsN * relDistFromUpSection;
            newInitializedSection.MaxDepth_Meters = upSection.MaxDepth_Meters * (1 - relDistFromUpSection) + downSection.MaxDepth_Meters * relDistFromUpSection;
            newInitializedSection.ElevationOffset_Meters = (upSection.ElevationOffset_Meters * (1 - relDistFromUpSection)) + (downSection.ElevationOffset_Meters * relDistFromUpSection);
            newInitializedSection.MaxWidth_Meters = upSection.MaxWidth_Meters * (1 - relDistFromUpSection) + downSection.MaxWidth_Meters * relDistFromUpSection;
			newInitializedSection.StationOffset_Meters = upSection.StationOffset_Meters* (1- relDistFromUpSection) + downSection.StationOffset_Meters* relDistFromUpSection;
            newInitializedSection.RelWidthOfWhole = upSection.RelWidthOfWhole * (1 - relDistFromUpSection) + downSection.RelWidthOfWhole * relDistFromUpSection;

            return newInitializedSection;
        }
        /// <summary>
        /// Merges the two profiles over normalized station in one ascending pass, like the merge
        /// step of a merge sort. Each output point takes its station from one side, and elevations
        /// are blended as up·(1−r) + down·r. The side lacking a point at that station is linearly
        /// interpolated between its neighbours. Example with up stations 0, 0.5, 1 and down
        /// stations 0, 0.4, 1, whose end stations also coincide in metres: points come out at 0,
        /// 0.4, 0.5 and 1, with up interpolated at 0.4 and down at 0.5.
        /// </summary>
        private static double[][] GenerateIntCrossSectionData(RiverSection upSubSection, RiverSection downSubSection, double relDistFromUpSection)
        {
            int upIndex = 0;
            int downIndex = 0;
            int upTotal = upSubSection.Stations_Normalized.Length;
            int downTotal = downSubSection.Stations_Normalized.Length;

            //On input the normalized stations should be between 0 & 1
            List<double> rawNormalizedStations = new List<double>();
            List<double> rawRelativeElevs = new List<double>();

            // If either side has a single elevation, the merge walk is replaced by blending that
            // one elevation with every point of the other side.
            if (upSubSection.RelElevs_Meters.Length == 1 || downSubSection.RelElevs_Meters.Length == 1)
            {
                List<double>[] collectionOfStationsAndElevations = GenerateandMergeIntElevationsForOnePointSect(upSubSection, downSubSection, relDistFromUpSection);
                rawNormalizedStations = collectionOfStationsAndElevations[0];
                rawRelativeElevs = collectionOfStationsAndElevations[1];
            }

            else
            {
                // Once one side is used up, the other side's remaining points are copied with
                // their own elevations, unblended.
                while (upIndex < upTotal || downIndex < downTotal)
                {
                    if (upIndex >= upTotal)
                    {
                        rawNormalizedStations.Add(downSubSection.Stations_Normalized[downIndex]);
                        rawRelativeElevs.Add(downSubSection.RelElevs_Meters[downIndex]);
                        downIndex++;

                    }
                    else if (downIndex >= downTotal)
                    {
                        rawNormalizedStations.Add(upSubSection.Stations_Normalized[upIndex]);
                        rawRelativeElevs.Add(upSubSection.RelElevs_Meters[upIndex]);
                        upIndex++;

                    }
                    else
                    {
                        if (Math.Abs(upSubSection.Stations_Normalized[upIndex] - downSubSection.Stations_Normalized[downIndex]) < 0.0001)
                        {
                            //*** BOTH SECTIONS HAVE ACTUAL STATIONS AT SAME NORM STATION VALUE -- CHECK IF THEY ARE THE SAME IN METERS UNITS
                            //***
                            double upStaOffset = upSubSection.Stations_Meters[upIndex] - upSubSection.StationOffset_Meters;
                            // Both stations are measured from their own section offsets, and the
                            // downstream one is rescaled to the upstream width. For example, a
                            // down station of 13 with offset 3 and width 20, against an up width
                            // of 10, gives 5.
                            double downStaOffset = (downSubSection.Stations_Meters[downIndex] - downSubSection.StationOffset_Meters) / downSubSection.MaxWidth_Meters * upSubSection.MaxWidth_Meters;

                            //* station points are numerically the same point (within 0.01 m)
                            if (Math.Abs(upStaOffset - downStaOffset) < 0.01)
                            {
                                rawNormalizedStations.Add(downSubSection.Stations_Normalized[downIndex]);
                                // Shared point: the downstream normalized station is kept and the
                                // elevations are weighted by relDist. Up 2, down 4 and r = 0.25
                                // give 2.5.
                                rawRelativeElevs.Add((upSubSection.RelElevs_Meters[upIndex] * (1 - relDistFromUpSection)) + (downSubSection.RelElevs_Meters[downIndex]) * relDistFromUpSection);
                                upIndex++;
                                downIndex++;
                                continue;
                            }
                        }

                        // The upstream point comes first, so it is kept, and the downstream
                        // elevation at its station is read off the segment between the downstream
                        // points at downIndex − 1 and downIndex.
                        if (upSubSection.Stations_Normalized[upIndex] < downSubSection.Stations_Normalized[downIndex])
                        {
                            rawNormalizedStations.Add(upSubSection.Stations_Normalized[upIndex]);
                            double x1 = downSubSection.Stations_Normalized[downIndex - 1];
                            double x2 = downSubSection.Stations_Normalized[downIndex];
                            double y1 = downSubSection.RelElevs_Meters[downIndex - 1];
                            double y2 = downSubSection.RelElevs_Meters[downIndex];
                            // Arguments and result pass through float, so the interpolated
                            // elevation carries single precision before blending.
                            float downSectionThisElev = Syrofen.Support.NumericalMethods.Interpolation.Interpolator.Linear((float)rawNormalizedStations[rawNormalizedStations.Count - 1], (float)x1, (float)x2, (float)y1, (float)y2);
                            rawRelativeElevs.Add(upSubSection.RelElevs_Meters[upIndex] * (1 - relDistFromUpSection) + downSectionThisElev * relDistFromUpSection);
                            upIndex++;
                        }

                        else if (downSubSection.Stations_Normalized[downIndex] < upSubSection.Stations_Normalized[upIndex])
                        {
                            // Mirror case: the downstream point is kept and the upstream elevation
                            // is interpolated, with the weights still up·(1−r) + down·r.
                            rawNormalizedStations.Add(downSubSection.Stations_Normalized[downIndex]);
                            double x1 = upSubSection.Stations_Normalized[upIndex - 1];
                            double x2 = upSubSection.Stations_Normalized[upIndex];
                            double y1 = upSubSection.RelElevs_Meters[upIndex - 1];
                            double y2 = upSubSection.RelElevs_Meters[upIndex];
                            float upSectionThisElev = Syrofen.Support.NumericalMethods.Interpolation.Interpolator.Linear((float)rawNormalizedStations[rawNormalizedStations.Count - 1], (float)x1, (float)x2, (float)y1, (float)y2);
                            rawRelativeElevs.Add(downSubSection.RelElevs_Meters[downIndex] * relDistFromUpSection + upSectionThisElev * (1 - relDistFromUpSection));
                            downIndex++;
                        }
                    }
                }
            }


            // Normalized stations become metres on the interpolated width and offset. Points
            // within 0.01 of their predecessor in both station and elevation are then dropped.
            List<double> scaledStationList = GenerateIntScaledStations(rawNormalizedStations, upSubSection, downSubSection, relDistFromUpSection);
            double[][] stationAndElev = GenerateReducedCrossSectionData(scaledStationList, rawRelativeElevs);

            return stationAndElev;
        }

        /// <summary>
        /// Stations come only from the multi-point side. The weight is flipped when the single
        /// point is downstream, so relDistFromUpSection keeps its meaning as the downstream weight.
        /// With r = 0.25, an upstream elevation of 2 and a one-point downstream elevation of 4, the
        /// blend is 2·0.75 + 4·0.25 = 2.5. When both sides have one point, the upstream one is
        /// taken as the single point.
        /// </summary>
        private static List<double>[] GenerateandMergeIntElevationsForOnePointSect(RiverSection upSubSection, RiverSection downSubSection, double relDistFromUpSection)
        {
            RiverSection onept;
            RiverSection pointsecton;
            if (upSubSection.RelElevs_Meters.Length == 1)
            {
                onept = upSubSection;
                pointsecton = downSubSection;
            }

            else
            {
                onept = downSubSection;
                pointsecton = upSubSection;
                relDistFromUpSection = 1 - relDistFromUpSection;
            }

            List<double> mergedStationList = new List<double>();
            List<double> mergedRelElevsList = new List<double>();
            double onelev = onept.RelElevs_Meters[0];
            List<double>[] collectionOfStationsAndElevations;

            for(int i = 0; i < pointsecton.Stations_Meters.Length; i++)
            {
                mergedStationList.Add(pointsecton.Stations_Normalized[i]);
                mergedRelElevsList.Add(pointsecton.RelElevs_Meters[i] * relDistFromUpSection + onelev * (1 - relDistFromUpSection));
            }
            collectionOfStationsAndElevations = new List<double>[] { mergedStationList, mergedRelElevsList };
            return collectionOfStationsAndElevations;
        }
        /// <summary>
        /// Width and offset are interpolated linearly like the other scalars. Widths 20 and 30 with
        /// offsets 2 and 4 at r = 0.5 give width 25 and offset 3, so normalized 0.4 maps to 13.
        /// </summary>
        private static List<double> GenerateIntScaledStations(List<double> normalizedStations, RiverSection upSection, RiverSection downSection, double relDistFromUpSection)
        {
            List<double> summationList_Unscaled = new List<double>();
            double scaleToWidth = (upSection.MaxWidth_Meters * (1 - relDistFromUpSection) + downSection.MaxWidth_Meters * relDistFromUpSection);
            double offset = (upSection.StationOffset_Meters * (1 - relDistFromUpSection) + downSection.StationOffset_Meters * relDistFromUpSection);

            for (int index = 0; index < normalizedStations.Count; index++)
            {
                double stationVal = normalizedStations[index] * scaleToWidth + offset;
                summationList_Unscaled.Add(stationVal);
            }

            return summationList_Unscaled;
        }

        /// <summary>
        /// Edits both lists in place, then copies them to arrays. The previous point is updated
        /// even when a point is removed, so near-duplicates chain. Stations 0, 0.005 and 0.012 with
        /// equal elevations lose both later points, though 0.012 is more than 0.01 from 0. An empty
        /// station list throws on its first read.
        /// </summary>
        private static double[][] GenerateReducedCrossSectionData(List<double> stationList, List<double> elevationList)
        {

            double previousX = stationList[0];
            double previousY = elevationList[0];
            for (int index = 1; index < stationList.Count; index++)
            {
                double currentX = stationList[index];
                double currentY = elevationList[index];
                double tolerance = 0.01;
                if (Math.Abs(previousX - currentX) <= tolerance && Math.Abs(previousY - currentY) <= tolerance)
                {
                    previousX = stationList[index];
                    previousY = elevationList[index];
                    stationList.RemoveAt(index);
                    elevationList.RemoveAt(index);
                    index--;
                }
                else
                {
                    previousX = stationList[index];
                    previousY = elevationList[index];
                }
            }
            double[] stationArr = stationList.ToArray();
            double[] elevationArr = elevationList.ToArray();
            double[][] stationAndElev = new double[][] { stationArr, elevationArr };
            return stationAndElev;
        }

        #endregion

        #region Static Properties

        #endregion

        #endregion

        #region Utility Methods
            //*** returns a flag indicating if bank stations were read from external txt file
        private static bool ReadChordsFromTxtFile(List<int> upChordIndexList, List<int> downChordIndexList)
        {
            // The first line is skipped, and the lines up to one containing "*" are upstream
            // indexes; the flag turns true once any of them is read. Three numbers are then parsed
            // from the lines after the marker, with one line skipped before the second number and
            // one before the third. Another line is skipped, and every remaining line is a
            // downstream index. A read or parse error resets the flag to false, but entries
            // already added to the lists stay there. The reader is closed in every case.
            bool chordsReadFromFile = false;
            if (File.Exists(@"c:\temp\Cx_Interpolation.txt"))
            {
                StreamReader sr = new StreamReader(@"c:\temp\Cx_Interpolation.txt");
                try
                {
                    string line;
                    line = sr.ReadLine();
                    //*** read up chord indexes from file into an array
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line.Contains("*"))
                        {
                            break;
                        }
                        chordsReadFromFile = true;
                        upChordIndexList.Add(Convert.ToInt32(line));
                    }
                    //*** read component distances in file
                    line = sr.ReadLine();
                    double Xup12 = Convert.ToDouble(line);
                    line = sr.ReadLine();
                    double Xup34 = Convert.ToDouble(line = sr.ReadLine());
                    line = sr.ReadLine();
                    double Xup14 = Convert.ToDouble(line = sr.ReadLine());
                    //*** read down chord indexes from file into an array
                    line = sr.ReadLine();
                    while ((line = sr.ReadLine()) != null)
                    {
                        //*** populate array with bank indexes from the down cx
                        downChordIndexList.Add(Convert.ToInt32(line));
                    }
                }
                catch (Exception)
                {
                    chordsReadFromFile = false;
                }
                finally
                {
                    sr.Close();
                }
            }
            return chordsReadFromFile;
        }

        #endregion
        /// <summary>
        /// Overload without bank indexes, so each section is split only at its inferred chord
        /// indexes.
        /// </summary>
        public static RiverSection ComputeInterpolatedSection(RiverSection upSection, RiverSection downSection, double relDistFromUpSection)
        {
            int[] upSectionBankIndexes = null;
            int[] downSectionBankIndexes = null;
            return ComputeInterpolatedSection(upSection, upSectionBankIndexes, downSection, downSectionBankIndexes, relDistFromUpSection);
        }

        public static RiverSection ComputeInterpolatedSection(RiverSection upSection, int[] upSectionBankIndexes, RiverSection downSection, int[] downSectionBankIndexes, double relDistFromUpSection)
        {
            //*** Divide each river section into its respected subsections ***
            //*** Compute subsections from inferred chords ***
            int[] upChordIndexes = upSection.getInferredChordIndexes();
            int[] downChordIndexes = downSection.getInferredChordIndexes();


            // With no bank arrays at all, the inferred chord indexes are used unchanged.
            if (upSectionBankIndexes == null && downSectionBankIndexes == null)
            {
                upChordIndexes = upChordIndexes;
                downChordIndexes = downChordIndexes;
            }
            else
            {
                // When the upstream bank index array is given but empty, the indexes
                // are taken from the text file if it can be read.
                if (upSectionBankIndexes != null && upSectionBankIndexes.Length == 0)
                {
                    //***  READ FILE HERE ***
                    List<int> fileUpChordIndexList = new List<int>();
                    List<int> fileDownChordIndexList = new List<int>();
                    // A file that yields no upstream index leaves both bank arrays as passed, so
                    // the empty upstream array adds nothing when merged.
                    if (ReadChordsFromTxtFile(fileUpChordIndexList, fileDownChordIndexList))
                    {
                        upSectionBankIndexes = fileUpChordIndexList.ToArray();
                        downSectionBankIndexes = fileDownChordIndexList.ToArray();
                    }
                    
                }

                // A null bank array for only one of the two sections is merged as an empty
                // array.
                upChordIndexes = MergeChordIndexArrays(upChordIndexes, upSectionBankIndexes ?? new int[0]);
                downChordIndexes = MergeChordIndexArrays(downChordIndexes, downSectionBankIndexes ?? new int[0]);

            }
            
            //*** SPLIT UP & DOWN RIVER SECTIONS AT THE MERGED & SORTED CHORD INDEX ARRAYS ***
            RiverSection[] upSubSections = upSection.SplitSectionAtIndexes(upChordIndexes);
            RiverSection[] downSubSections = downSection.SplitSectionAtIndexes(downChordIndexes);

            //*** For each set of up/down subsections, compute interpolated river subsections 
            RiverSection[] interpolatedSubSectionArr = new RiverSection[upSubSections.Length];
            for (int i = 0; i < upSubSections.Length; i++)
            {
                interpolatedSubSectionArr[i] = ComputeInterpolatedSectionImpl(upSubSections[i], downSubSections[i], relDistFromUpSection);
            }

            // Concat joins the interpolated pieces in order, and the label is then set in the same
            // up/relDist/down form used for each piece.
            RiverSection resultSection = RiverSection.Concat(interpolatedSubSectionArr);
            resultSection.Label = upSection.Label + " " + relDistFromUpSection.ToString() + " " + downSection.Label;

            return resultSection;
        }

        /// <summary>
        /// Combines the scalar blend with the merged station/elevation profile for one pair of
        /// matching subsections.
        /// </summary>
        private static RiverSection ComputeInterpolatedSectionImpl(RiverSection upSubSection, RiverSection downSubSection, double relDistFromUpSection)
        {
            RiverSection resultSection = CreateInitializedIntRiverSection(upSubSection, downSubSection, relDistFromUpSection);
            double[][] crossSectionData = GenerateIntCrossSectionData(upSubSection, downSubSection, relDistFromUpSection);
            resultSection.Stations_Meters = crossSectionData[0];
            resultSection.RelElevs_Meters = crossSectionData[1];
            return resultSection;
        }
    }
}
