/*
 * Holds a river cross-section as parallel arrays of station and relative elevation, along with
 * metre extents and a normalized copy derived from them. DeriveNormalizedValues must run after the
 * raw arrays change, because the normalized arrays, offsets and max extents depend on them; Concat
 * and SplitSectionAtIndexes call it themselves. getInferredChordIndexes and SplitSectionAtIndexes
 * work as a pair to break a section at runs of zero elevation, and Concat joins pieces back
 * together. CrossSectionalArea passes the points to IrregularSection for the area at a depth.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
    #region Using Directives

    using System.IO;
    #endregion

    public class RiverSection
    {
        #region Properties (10)

        public int ID { get; set; }

        /// <summary>
        /// Set by ReplaceSectionCrossSection to the ID of the section whose geometry was taken
        /// over.
        /// </summary>
        public int ReplacedBy_ID { get; set; }

        public string Label { get; set; }

        /// <summary>
        /// CrossSectionalArea applies this to every segment.
        /// </summary>
        public double ManningsN { get; set; }
        public double Invert_Meters { get; set; }
        public double Ground_Meters { get; set; }
        /// <summary>
        /// Set by DeriveNormalizedValues from the elevation span, or to 2.0 for a section with more
        /// than two points whose ends have equal elevation.
        /// </summary>
        public double MaxDepth_Meters { get; set; }

        public double ElevationOffset_Meters { get; set; }
        public double MaxWidth_Meters { get; set; }
        public double StationOffset_Meters { get; set; }
        public double RelWidthOfWhole { get; set; }
        /// <summary>
        /// Stations and relative elevations are parallel arrays; the methods here index both with
        /// the same index and expect equal length.
        /// </summary>
        public double[] Stations_Meters { get; set; }
        public double[] RelElevs_Meters { get; set; }

        /// <summary>
        /// Each value is the station or elevation minus the first one, divided by MaxWidth or
        /// MaxDepth, and 0 where that divisor is 0.
        /// </summary>
        public double[] Stations_Normalized { get; set; }
        public double[] RelElevs_Normalized { get; set; }

        #endregion Properties 

        #region Methods (9) 

        #region public

        // Public Methods (8) 

        public RiverSection Copy()
        {
            // Copies the identity, extents and all four arrays; ManningsN, ReplacedBy_ID, the
            // offsets and RelWidthOfWhole stay at their defaults. Arrays are assigned by
            // reference, so an element edited in one section shows in the other.
            RiverSection Result = new RiverSection();
            Result.ID = this.ID;
            Result.Label = this.Label;

            Result.Invert_Meters = this.Invert_Meters;
            Result.Ground_Meters = this.Ground_Meters;
            Result.MaxDepth_Meters = this.MaxDepth_Meters;
            Result.MaxWidth_Meters = this.MaxWidth_Meters;

            Result.RelElevs_Meters = this.RelElevs_Meters;
            Result.RelElevs_Normalized = this.RelElevs_Normalized;

            Result.Stations_Meters = this.Stations_Meters;
            Result.Stations_Normalized = this.Stations_Normalized;
            
            return Result;
        }

        public static RiverSection Concat(RiverSection[] sections)
        {
            RiverSection Result = new RiverSection();

            System.Collections.Generic.IList<double> XS_STA = new System.Collections.Generic.List<double>();
            System.Collections.Generic.IList<double> XS_YSTA = new System.Collections.Generic.List<double>();

            // Each section contributes all its points but the last, and the last section's final
            // point closes the list, so neighbours are expected to share their boundary point:
            // [0,1,2] and [2,3] join as [0,1,2,3]. An empty sections array throws on the
            // final-point lookup.
            foreach (RiverSection s in sections)
            {
                for (int i = 0; i < s.RelElevs_Meters.Length - 1; i++)
                {
                    XS_YSTA.Add(s.RelElevs_Meters[i]);
                    XS_STA.Add(s.Stations_Meters[i]);
                }
            }

            RiverSection last = sections[sections.Length - 1];
            XS_YSTA.Add(last.RelElevs_Meters[last.RelElevs_Meters.Length - 1]);
            XS_STA.Add(last.Stations_Meters[last.Stations_Meters.Length - 1]);

            Result.RelElevs_Meters = new double[XS_YSTA.Count];
            Result.Stations_Meters = new double[XS_STA.Count];

            XS_YSTA.CopyTo(Result.RelElevs_Meters, 0);
            XS_STA.CopyTo(Result.Stations_Meters, 0);

            // The result's extents and normalized arrays come from the joined points; its other
            // fields stay at defaults.
            Result.DeriveNormalizedValues();

            // Side output only; the success flag it returns is discarded.
            Result.WriteToPointsToCSVFile();

            return Result;
        }

        /// <summary>
        /// Overwrites an existing file at a fixed path with one station,elevation line per point.
        /// It returns false when the file is absent or a write fails, and closes the stream either
        /// way.
        /// </summary>
        private bool WriteToPointsToCSVFile()
        {
            bool Result = false;

            bool FileExists = File.Exists("c:\\temp\\cx_results.csv");

            if (FileExists)
            {
                StreamWriter OurStream = new StreamWriter("c:\\temp\\cx_results.csv");

                string Line = "";
                try
                {
                    for (int i = 0; i < this.Stations_Meters.Length; i++)
                    {
                        Line = this.Stations_Meters[i].ToString() +
                            "," +
                            this.RelElevs_Meters[i].ToString();
                        OurStream.WriteLine(Line);
                    }
                    Result = true;
                }
                catch (System.Exception )
                {
                    Result = false;
                }
                finally
                {
                    OurStream.Close();
                }
            }
            return Result;
        }

        /// <summary>
        /// Derives the normalized values.
        /// This prevents saving excess data and allows reloading data
        /// from files so created.
        /// </summary>
        public void DeriveNormalizedValues()
        {

            // A null elevation array leaves every derived field as it was.
            if (RelElevs_Meters == null)
            {
                return;
            }

            // Example: stations 10,15,20 with elevations 3,1,3 have equal ends and three points,
            // so MaxDepth is 2.0. They normalize to stations 0,0.5,1 and elevations 0,−1,0. With
            // exactly two equal points, MaxDepth is 0 instead.
            if ((RelElevs_Meters[RelElevs_Meters.Length - 1] - RelElevs_Meters[0]) == 0 &&
                RelElevs_Meters.Length > 2)
            {
                this.MaxDepth_Meters = 2.0;
            }
            else
            {
                this.MaxDepth_Meters = RelElevs_Meters[RelElevs_Meters.Length - 1] - RelElevs_Meters[0];
            }


            this.MaxWidth_Meters = Stations_Meters[Stations_Meters.Length - 1] - Stations_Meters[0];

            this.ElevationOffset_Meters = RelElevs_Meters[0];
            this.StationOffset_Meters = Stations_Meters[0];
                                  

            this.Stations_Normalized = new double[RelElevs_Meters.Length];
            this.RelElevs_Normalized = new double[RelElevs_Meters.Length];

            for (int i = 0; i < RelElevs_Meters.Length; i++)
            {
                double newx = Stations_Meters[i] - this.StationOffset_Meters;
                double newy = RelElevs_Meters[i] - this.ElevationOffset_Meters;

                // A zero width or depth maps every point to 0 on that axis rather than dividing.
                if (this.MaxWidth_Meters == 0.0)
                {
                    this.Stations_Normalized[i] = 0.0;
                }
                else
                {
                    this.Stations_Normalized[i] = newx / this.MaxWidth_Meters;
                }

                if (this.MaxDepth_Meters == 0.0)
                {
                    this.RelElevs_Normalized[i] = 0.0;
                }
                else
                {
                    this.RelElevs_Normalized[i] = newy / this.MaxDepth_Meters;
                }
            }

        }
        
        /// <summary>
        /// Returns split indexes: 0, then for each zero elevation a pair (start, end) where the end
        /// index moves forward while zeros keep appearing, then the last index. A nonzero
        /// elevation ends the current pair, so a later run of zeros starts a new pair. Example:
        /// elevations 5,0,0,3 give 0,1,2,3.
        /// </summary>
        public int[] getInferredChordIndexes()
        {
            System.Collections.Generic.List<int> Result = new System.Collections.Generic.List<int>();

            // i holds the position in Result of the current pair's end entry, so a further zero
            // replaces that entry. Index 0 is never tested for zero. A zero at the last position
            // leaves that index twice at the end, so 5,0 gives 0,1,1,1.
            bool is_inChord = false;
            int i = 0;
            
            Result.Add(0);
          
            
            for (int s_index = 1; s_index < RelElevs_Meters.Length; s_index++)
            {
                if (RelElevs_Meters[s_index] == 0.0)
                {
                    if (is_inChord)
                    {
                        Result.RemoveAt(i);
                        Result.Add(s_index);
                    }
                    else
                    {
                        Result.Add(s_index);
                        Result.Add(s_index);
                        i += 2;
                        is_inChord = true;
                    }
                }
                else
                {
                    is_inChord = false;
                }
            }
            Result.Add(Stations_Meters.Length - 1);
            return Result.ToArray();
        }

        public RiverSection[] SplitSectionAtIndexes(int[] indexes)
        {
            // Produces one section for each consecutive pair of indexes, covering both ends
            // inclusively, so neighbours share a point; 0,1,2,3 gives pieces over points 0–1, 1–2
            // and 2–3. Equal consecutive indexes give a one-point section.
            RiverSection[] Result = new RiverSection[indexes.Length - 1];

            for (int section = 1; section < indexes.Length; section++)
            {
                RiverSection tmpSection = new RiverSection();

                double[] relElevs = new 
                    double[indexes[section] -
                    indexes[section - 1] + 1];

                double[] stations = new 
                    double[indexes[section] -
                    indexes[section - 1] + 1];
                
                int innerSection = 0;
                
                for (int i = indexes[section - 1]; i <= indexes[section]; i++)
                {
                    relElevs[innerSection] = RelElevs_Meters[i];
                    stations[innerSection] = Stations_Meters[i];

                    innerSection++;
                }

                tmpSection.Stations_Meters = stations;
                tmpSection.RelElevs_Meters = relElevs;
                // Only stations and elevations are set on each piece; ID, label and ManningsN stay
                // at defaults.
                tmpSection.DeriveNormalizedValues();

                Result[section - 1] = tmpSection;
            }

            return Result;
        }

        public double CrossSectionalArea(double depth)
        {
            // With no station array, or an empty one, the result is 0 before any geometry is
            // built.
            if (this.Stations_Meters == null || 
                this.Stations_Meters.Length == 0)
            {
                return 0.0;
            }

            UniformFlowSections.IrregularSection x = new IrregularSection();
            
            double[] nlist = new double[this.RelElevs_Meters.Length];
            double[] sec_list = new double[this.RelElevs_Meters.Length - 1];
            double[] sec_list2 = new double[this.RelElevs_Meters.Length - 1];

            // Builds one entry per segment between neighbouring points, holding the n value and
            // the start and end point indexes. For 4 points the segments run 0–1, 1–2 and 2–3, and
            // the n array keeps a fourth element left at 0.
            for (int i = 1; i < nlist.Length; i++)
            {
                nlist[i-1] = this.ManningsN;
                sec_list[i-1] = i - 1;
                sec_list2[i-1] = i;
            }

            Syrofen.Support.Support.DoubleCollection stations =
                new Syrofen.Support.Support.DoubleCollection(this.Stations_Meters);
            
            Syrofen.Support.Support.DoubleCollection relElevs =
                new Syrofen.Support.Support.DoubleCollection(this.RelElevs_Meters);
            
            Syrofen.Support.Support.DoubleCollection nArray =
                new Syrofen.Support.Support.DoubleCollection(nlist);
            
            Syrofen.Support.Support.DoubleCollection SecIndexList =
                new Syrofen.Support.Support.DoubleCollection(sec_list);
            
            Syrofen.Support.Support.DoubleCollection SecindexList2 =
                new Syrofen.Support.Support.DoubleCollection(sec_list2);
            
            double depthy = System.Math.Max(this.RelElevs_Meters[0],
                this.RelElevs_Meters[RelElevs_Meters.Length - 1]);
            
            double results = 0; 

            // The area at the given depth comes from IrregularSection.CalculateFlowArea, using the
            // per-segment n values and index lists.
            results = x.CalculateFlowArea(
                depth,
                nArray, 
                stations, 
                relElevs, 
                SecIndexList, 
                SecindexList2);
            return results;
        }

        /// <summary>
        /// Takes over the larger section's ground and point arrays by reference and records its ID;
        /// offsets, extents and normalized arrays are not recomputed here.
        /// </summary>
        public void ReplaceSectionCrossSection(RiverSection largerSection)
        {
            this.ReplacedBy_ID = largerSection.ID;
            
            this.Ground_Meters = largerSection.Ground_Meters;
            
            this.Stations_Meters = largerSection.Stations_Meters;
            
            this.RelElevs_Meters = largerSection.RelElevs_Meters;

        }

        #endregion

        #region static
        // Static Methods (1)

        public static void GetIndicesAroundNValue(
            double[] normalizedValues,
            double nValue, ref int i1, ref int i2)
        {
            // Finds the indexes around nValue in an ascending or descending array. An exact match
            // sets both to that index, a value strictly between neighbours sets the pair, and no
            // match leaves both at −1; the loop stops once i2 is set. Example: [0, 0.5, 1] with
            // 0.25 gives (0, 1), and [1, 0.5, 0] with 0.75 gives (0, 1).
            i1 = -1;
            i2 = -1;

            for (int index = 0; i2 < 0 && index < normalizedValues.Length; index++)
            {
                if (index > 0)
                {
                    if (normalizedValues[index - 1] == nValue)
                    {
                        i1 = index - 1;
                        i2 = index - 1;
                    }
                    else if (normalizedValues[index - 1] < nValue && 
                        nValue < normalizedValues[index])
                    {
                            i2 = index;
                            i1 = index - 1;
                    }
                }
                // This look-ahead check runs after the look-back check in the same pass, so its
                // result overrides the earlier one.
                if (index < normalizedValues.Length - 1)
                {
                    if (normalizedValues[index + 1] == nValue)
                    {
                        i1 = index + 1;
                        i2 = index + 1;
                    }
                    else if (normalizedValues[index] == nValue)
                    {
                        i1 = index;
                        i2 = index;
                    }
                    else if (normalizedValues[index] > nValue &&
                        nValue > normalizedValues[index + 1])
                    {
                        i1 = index;
                        i2 = index + 1;
                    }
                }
            }
        }

        #endregion

        #endregion Methods 

    }
}
