using System;
using System.IO;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;

namespace Syrofen.Calculations.HHSolver.Support
{
    /// <summary>
    /// Represents a complete list of mutible hydrograph tables
    /// </summary>
    public class HygTableData : IDisposable
    {
        /// <summary>
        /// Gets or sets a flag which indicates hyg warning thrown
        /// </summary>
        /// <remarks></remarks>
        private bool IsWarningFirstTimeStep = true;
        #region Fields
        /// <summary>
        /// Keyed by OwnerID, so the too-few-points warning is raised at most once per owner for the
        /// life of this object.
        /// </summary>
        private IDictionary<int, HygTableType> FatalErrorMessageCache = new Dictionary<int, HygTableType>();

        private IWorkingFileStream HYGPointerFile { get; set; }
        private IWorkingFileStream HYGTableFile { get; set; }

        #endregion Fields


        #region Constructors

        /// <summary>
        /// Backs the tables either with temp files in workDir or with memory streams. Both are
        /// opened in Create mode, so any earlier content is discarded.
        /// </summary>
        public HygTableData(bool usePhysicalWorkingFiles, string workDir)
        {
            if (usePhysicalWorkingFiles)
            {
                string filename;
                string filepath;
                filename = TempFilenameLibrary.GetTempFilename("HYGpt", "wor");
                filepath = workDir;
                HYGPointerFile = new WorkingFileStream(Path.Combine(filepath, filename));

                filename = TempFilenameLibrary.GetTempFilename("HYGtbl", "wor");
                HYGTableFile = new WorkingFileStream(Path.Combine(filepath, filename));
            }
            else
            {
                HYGPointerFile = new WorkingFileMemoryStream();
                HYGTableFile = new WorkingFileMemoryStream();
            }
            HYGPointerFile.Open(WorkingFileMode.Create);
            HYGTableFile.Open(WorkingFileMode.Create);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// HYGpointer[0] is a header: its fOffset is the next free byte in the table file. Q is
        /// 1-based, and points 1..nPts are written as 8-byte doubles.
        /// </summary>
        public void AddArraytoTable(int HYGnum, CalcDataType h, double[] Q)
        {
            HygTableType[] HYGpointer = Engine.Current.HYGpointer;

            try
            {
                // Write data
                if (HYGpointer[HYGnum].fOffset <= 0)
                {
                    // A table with no offset yet is placed at the current end of data.
                    HYGpointer[HYGnum].fOffset = HYGpointer[0].fOffset;
                }
                long Loc = HYGpointer[HYGnum].fOffset;
                HYGTableFile.Seek(Loc, SeekOrigin.Begin);
                for (int i = 1; i <= HYGpointer[HYGnum].nPts; i++)
                {
                    HYGTableFile.Writer.Write(Q[i]);
                    // fSize keeps whatever AddHYGpointer set (439) and grows 8 per point. For
                    // example, 10 points take it to 519, and the next free offset advances by 519.
                    HYGpointer[HYGnum].fSize = HYGpointer[HYGnum].fSize + 8;
                }

                // Individual Hydrograph Statistics
                HYGpointer[HYGnum].Qstart = Q[1];
                HYGpointer[HYGnum].Qend = Q[HYGpointer[HYGnum].nPts];

                // save offset pointer for next table
                HYGpointer[0].fOffset = HYGpointer[0].fOffset + HYGpointer[HYGnum].fSize;
            }
            finally
            {
                // Written back in finally because the local reference may be all that holds the
                // updated array.
                Engine.Current.HYGpointer = HYGpointer;
            }

        }
        /// <summary>
        /// Rewrites an existing table in place. Neither fSize nor the next free offset changes, so
        /// nPts must not exceed what was first written.
        /// </summary>
        public void UpdateArraytoTable(int HYGnum, double[] Q)
        {
            HygTableType[] HYGpointer = Engine.Current.HYGpointer;

            try
            {
                // Write data
                if (HYGnum > 1 && HYGpointer[HYGnum].fOffset <= 0)
                {
                    HYGpointer[HYGnum].fOffset = HYGpointer[0].fOffset;
                }
                long Loc = HYGpointer[HYGnum].fOffset;
                HYGTableFile.Seek(Loc, SeekOrigin.Begin);
                for (int i = 1; i <= HYGpointer[HYGnum].nPts; i++)
                {
                    HYGTableFile.Writer.Write(Q[i]);
                }
                // Individual Hydrograph Statistics
                HYGpointer[HYGnum].Qstart = Q[1];
                HYGpointer[HYGnum].Qend = Q[HYGpointer[HYGnum].nPts];
            }
            finally
            {
                Engine.Current.HYGpointer = HYGpointer;
            }
        }

        /// <summary>
        /// Fills the pointer entry for HYGnum. Identity fields come from
        /// Engine.Current.CurrentHeader, not from h, so the matching header must be current when
        /// this is called.
        /// </summary>
        public void AddHYGpointer(int HYGnum, bool SaveIt, bool PlotIt, bool PrintIt, CalcDataType h)
        {
            // ctable, cid,ctag: ADD HYGpointer info
            HygTableType[] HYGpointer = Engine.Current.HYGpointer;
            try
            {
                // Grows the array to HYGnum + 2 entries and records HYGnum as the new count in the
                // header slot.
                if (HYGnum >= HYGpointer[0].nArrayElements)
                {
                    HYGpointer[0].nArrayElements = HYGnum;
                    Array.Resize(ref HYGpointer, HYGnum + 1 + 1);
                }

                HYGpointer[HYGnum].ArrayN = HYGnum;
                // The offset is set to the current end of data; AddArraytoTable then writes the
                // points there.
                HYGpointer[HYGnum].fOffset = HYGpointer[0].fOffset;
                HYGpointer[HYGnum].fSize = 439; // record size of hygpointer array
                HYGpointer[HYGnum].cType = h.FormHYGout.FormType;
                HYGpointer[HYGnum].cID = h.FormHYGout.Label;
                HYGpointer[HYGnum].cTag = h.FormHYGout.Sublabel;
                HYGpointer[HYGnum].tStart = h.tHYGstart;
                HYGpointer[HYGnum].tStep = h.tHYGstep;
                HYGpointer[HYGnum].tEnd = h.tHYGend;
                HYGpointer[HYGnum].nPts = h.nHYGpts;
                HYGpointer[HYGnum].TpH = h.HYGpeaktime;
                HYGpointer[HYGnum].QpH = h.HYGpeak;
                HYGpointer[HYGnum].Vh = h.Vh;
                HYGpointer[HYGnum].TpHn = h.HYGpeaktimeN;
                HYGpointer[HYGnum].QpHn = h.HYGpeakN;
                HYGpointer[HYGnum].Vhn = h.Vhn;
                HYGpointer[HYGnum].Htrunc = h.HYGtrunc;

                HYGpointer[HYGnum].SaveIt = SaveIt;
                HYGpointer[HYGnum].PlotIt = PlotIt;
                HYGpointer[HYGnum].PrintIt = PrintIt;
                HYGpointer[HYGnum].ID = Engine.Current.CurrentHeader.ID;
                HYGpointer[HYGnum].OwnerID = Engine.Current.CurrentHeader.OwnerID;
                HYGpointer[HYGnum].OwnerFormType = Engine.Current.CurrentHeader.FormType;
                HYGpointer[HYGnum].ModelingElementType = Engine.Current.CurrentHeader.ModelingElementType;
                HYGpointer[HYGnum].ElementTypeID = Engine.Current.CurrentHeader.ElementTypeID;
                HYGpointer[HYGnum].Suffix = h.FormHYGout.Suffix;
            }
            finally
            {
                Engine.Current.HYGpointer = HYGpointer;
            }
        }
        public void AddtoHYGtable(bool SaveIt, bool PlotIt, bool PrintIt, CalcDataType h, double[] Q)
        {
            HygTableType[] HYGpointer = Engine.Current.HYGpointer;

            // New tables are numbered one past the current count, starting at 1 because slot 0 is
            // the header.
            int HYGnum = HYGpointer[0].nArrayElements + 1;

            AddHYGpointer(HYGnum, SaveIt, PlotIt, PrintIt, h);

            AddArraytoTable(HYGnum, h, Q);
        }

        /// <summary>
        /// Returns a 1-based array: slot 0 is 0, and slots 1..nPts hold the stored flows.
        /// </summary>
        public void ReadHYGfromHYGpointer(int HYGnum, ref double[] Qread)
        {
            HygTableType[] HYGpointer = Engine.Current.HYGpointer;
            try
            {

                // Blank tags are normalized to empty in the shared pointer array as a side effect.
                List<double> table = new List<double>(HYGpointer[HYGnum].nPts + 1);
                if (string.IsNullOrEmpty(HYGpointer[HYGnum].cTag))
                {
                    HYGpointer[HYGnum].cTag = string.Empty;
                }

                HYGTableFile.Seek(HYGpointer[HYGnum].fOffset, SeekOrigin.Begin);

                table.Add(0);
                for (int i = 1; i <= HYGpointer[HYGnum].nPts; i++)
                {
                    table.Add(HYGTableFile.Reader.ReadDouble());
                }
                Qread = table.ToArray();
            }
            finally
            {
                Engine.Current.HYGpointer = HYGpointer;
            }
        }

        /// <summary>
        /// Linear interpolation of flow at ICPRtime. Point i lies at tStart + (i-1)*tStep. Outside
        /// [tStart, tEnd] the result is 0.
        /// </summary>
        public void ICPR_InterpolateFromHYG(double ICPRtime, int HYGnum, out double Qinterp)
        {
            Qinterp = 0;

            double Q1 = 0;
            double Q2 = 0.0;

            long Loc = 0;
            double HYGtime2 = 0.0;
            double HYGtime1 = 0.0;
            int lo = 0;
            int hi = 0;

            double HYGtime = 0.0;
            int hyn = 0;

            //   look for 2adjacent table values so we can lineraly interpolate between them
            //   ASCSWMM apparently goes through the table in order going backwards until
            //   it finds a time < the computation time (ICPR time)

            if (HYGnum <= 0)
            {

                // A non-positive table number is fatal: DataOK is set to -1 and Qinterp stays 0.
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.HygTableNotFound);
                Engine.Current.DataOK = -1;
                return;
            }
            // Interpolation needs at least two points, so fewer yields zero flow.
            if (Engine.Current.HYGpointer[HYGnum].nPts < 2)
            {

                if (FatalErrorMessageCache.ContainsKey(Engine.Current.HYGpointer[HYGnum].OwnerID) == false)
                {
                    //Add the message and the cacheID to the cache list
                    Engine.Current.AddWarningMessage(WarningMessageKeys.HydBadData, Engine.Current.HYGpointer[HYGnum].ID, Engine.Current.HYGpointer[HYGnum].cID, Engine.Current.ppk.StormTag);
                    FatalErrorMessageCache.Add(Engine.Current.HYGpointer[HYGnum].OwnerID, Engine.Current.HYGpointer[HYGnum]);
                }
                Qinterp = 0;
                return;
            }

            // A non-positive step would break the index estimate, so the run is flagged as failed.
            if (Engine.Current.HYGpointer[HYGnum].tStep <= 0)
            {
                Engine.Current.DataOK = -1;
                return;
            }

            if (ICPRtime < Engine.Current.HYGpointer[HYGnum].tStart)
            {
                Qinterp = 0;
                // This one warning flag is shared by all tables, so it fires only once per
                // instance. It fires only when boundary flow exceeds base flow by more than 0.004.
                if (Engine.Current.HYGpointer[HYGnum].Qstart > (Engine.Current.HYGpointer[HYGnum].QbaseFlow + 0.004) && IsWarningFirstTimeStep == true)
                {
                    IsWarningFirstTimeStep = false;
                    Engine.Current.AddWarningMessage(WarningMessageKeys.HydExceedsTableLimits, ICPRtime, Engine.Current.HYGpointer[HYGnum]);
                }
                return;
            }

            if (ICPRtime > Engine.Current.HYGpointer[HYGnum].tEnd)
            {
                Qinterp = 0;
                if (Engine.Current.HYGpointer[HYGnum].Qend > (Engine.Current.HYGpointer[HYGnum].QbaseFlow + 0.004) && IsWarningFirstTimeStep == true)
                {
                    IsWarningFirstTimeStep = false;
                    Engine.Current.AddWarningMessage(WarningMessageKeys.HydExceedsTableLimits, ICPRtime, Engine.Current.HYGpointer[HYGnum]);
                }
                return;
            }

            //start in the middle of table is faster
            hyn = Convert.ToInt32((ICPRtime - Engine.Current.HYGpointer[HYGnum].tStart) / Engine.Current.HYGpointer[HYGnum].tStep) - 1;
            if (hyn > Engine.Current.HYGpointer[HYGnum].nPts)
            {
                hyn = Engine.Current.HYGpointer[HYGnum].nPts;
            }

            // A negative guess is clamped to 1.
            if (hyn < 0)
            {
                hyn = 1;
            }

            int j;
            j = hyn - 1;
            // Scans forward to the first point whose time is at or after ICPRtime. In the example,
            // j=4 (time 15) gives lo=3 (time 10), hi=4.
            while (j < Engine.Current.HYGpointer[HYGnum].nPts)
            {
                j = j + 1;
                HYGtime = Engine.Current.HYGpointer[HYGnum].tStart + (j - 1) * Engine.Current.HYGpointer[HYGnum].tStep;
                if (ICPRtime <= HYGtime)
                {
                    lo = j - 1;
                    hi = j;
                    // A match on the first point still uses segment 1-2.
                    if (lo < 1)
                    {
                        lo = 1;
                        hi = 2;
                    }
                    // Pushing j past nPts ends the scan.
                    j = Engine.Current.HYGpointer[HYGnum].nPts + 1; //increment goes to table #
                }
            }

            //   Now we have a line segment and can interpolate
            if ((lo > 0) & (hi > 0))
            {
                HYGtime1 = Engine.Current.HYGpointer[HYGnum].tStart + (lo - 1) * Engine.Current.HYGpointer[HYGnum].tStep;
                HYGtime2 = Engine.Current.HYGpointer[HYGnum].tStart + (hi - 1) * Engine.Current.HYGpointer[HYGnum].tStep;
                // Each point is 8 bytes, so point lo starts at fOffset + (lo-1)*8.
                Loc = Engine.Current.HYGpointer[HYGnum].fOffset + ((lo - 1) * 8);
                HYGTableFile.Reader.BaseStream.Seek(Loc, SeekOrigin.Begin);
                Q1 = HYGTableFile.Reader.ReadDouble();
                Loc = Engine.Current.HYGpointer[HYGnum].fOffset + ((hi - 1) * 8);
                HYGTableFile.Reader.BaseStream.Seek(Loc, SeekOrigin.Begin);
                Q2 = HYGTableFile.Reader.ReadDouble();

                // With a zero time span or equal flows, Q1 is returned, which avoids a divide by
                // zero.
                if ((Math.Abs(HYGtime2 - HYGtime1) > 0) && Math.Abs(Q2 - Q1) > 0)
                {
                    // This is the 1990 ICPR Program interpolation:
                    Qinterp = Q1 + ((ICPRtime - HYGtime1) / (HYGtime2 - HYGtime1)) * (Q2 - Q1);
                }
                else
                {
                    //   Same time value twice? Then we're at a jump in the flow vs time
                    Qinterp = Q1;
                }
            }
        }

        /// <summary>
        /// Stores a cluster outfall hydrograph under the slot ClusterOutfallHYG. Trailing near-zero
        /// flows are trimmed first, then the table is recorded with SaveIt only.
        /// </summary>
        public void StoreClusterOutfallHYG(NodeType NodeType, int OutfallNode, int ClusterOutfallHYG, double[] Qoutfall, double t2Start, double t2Step, int t2Pts, INetwork ComputeNet, IDataHeader NodeLink, CalcDataType HYGdata)
        {
            // store outflow hyg
            HYGdata.FormHYGout = ComputeNet.FormHYGout.Clone();
            HYGdata.FormHYGout.Label = NodeLink.Label;

            // Suffix: when adding summary hydrographs to the hygpointer, set the display suffix
            // Cluster insert and cluster get will write over the rest of the label. 
            // So we only need to set this once when the table is added outside of cluster get\insert.
            if (NodeType == NodeType.Compute)
            {
                HYGdata.FormHYGout.Suffix = SuffixType.Total;
            }

            HYGdata.nHYGpts = t2Pts;
            HYGdata.tHYGstart = t2Start;
            HYGdata.tHYGstep = t2Step;

            // Trim double dummy trailing zeros in Qoutfall (for cluster outfall)
            HydrographLibrary.TrimOffEndZeros(ref HYGdata.nHYGpts, ref Qoutfall, 0.001, ref HYGdata.tHYGstart, ref HYGdata.tHYGstep, ref HYGdata.tHYGend, HYGdata.ReachBaseFlow);
            // end time may have changed - compute it again:
            HYGdata.tHYGend = HYGdata.tHYGstart + (HYGdata.nHYGpts - 1) * HYGdata.tHYGstep;

            HydrographLibrary.GetHYGvolume(Qoutfall, HYGdata);
            try
            {
                // Paired with RemoveLoadedForm in finally, so the form is removed even if storing
                // throws.
                Engine.Current.AddLoadedForm(NodeLink);
                bool SaveIt = true;
                bool PlotIt = false;
                bool PrintIt = false;

                Engine.Current.HygTableData.AddHYGpointer(ClusterOutfallHYG, SaveIt, PlotIt, PrintIt, HYGdata);
                Engine.Current.HygTableData.AddArraytoTable(ClusterOutfallHYG, HYGdata, Qoutfall);
            }
            finally
            {
                Engine.Current.RemoveLoadedForm();
            }

        }
        #endregion Methods

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (HYGPointerFile != null)
                {
                    HYGPointerFile.Close();
                }

                if (HYGTableFile != null)
                {
                    HYGTableFile.Close();
                }

                // Disposal also calls TempFilenameLibrary.Dispose.
                TempFilenameLibrary.Dispose();

                HYGPointerFile = null;
                HYGTableFile = null;
            }
        }
        #endregion
    }
}
