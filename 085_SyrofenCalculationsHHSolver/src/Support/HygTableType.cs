using System;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Support
{
    /// <summary>
    /// Directory entry for one stored hydrograph. In the pointer array, index 0 is a header:
    /// nArrayElements is the table count and fOffset is the next free byte.
    /// </summary>
    public struct HygTableType
    {
        #region Fields

        public int nArrayElements;       // Hyg Structure only - total number of hyg tables saved
        public int ArrayN;               // array number of this hydrograph
        public long fOffset;             // the location of the beginning of the table
        public long fSize;               // how long is the block of memory for this hydrograph

        public DataType OwnerFormType;  // Control (Storage, Structure, Pipe), hydrograph
        public int ID;                   // Object ID that created the hydrograph
        public int OwnerID;              // Computation point ID, storage ID, Structure ID, or Pipe ID

        public int ModelingElementType;
        public int ElementTypeID;

        public int InflowHYG;            // if hyg.pt or complex.struct, which hyg.struct is inflow for runoff.sim?
        public DataType cType;           // hyg. owner type string(structure, computtion point, pipe)
        public string cID;               // immediate owner ID string
        public string cTag;              // Further describes the type of hyg. Summary,Q,Ktotal, etc
        public SuffixType Suffix;        // Suffix type string
        public double tStart;            // inflow starting time
        public double tStep;             // inflow hydrograph time step
        public double tEnd;              // inflow ending time

        /// <summary>
        /// For example, start 0, end 10, step 2 gives nPts = 6.
        /// </summary>
        public int nPts;                 // inflow points =(end-start)/step +1 (+1 allows for a zero flow boundary case).

        //  INFLOW HYDROGRAPH - statistics of table
        public double QbaseFlow;         // BASE FLOW OR IF? Qmin= Hydrograph minimum
        public double Qstart;            // start flow rate
        public double Qend;              // end flow rate
        public TruncationType Htrunc;    // truncation type for hyg (data or graphics)

        public double TpH;               // Time in hours to peak desired
        public double QpH;               // Flow at time of peak desired
        public double Vh;                // Volume in acre feet - excluding sstart and end zero padding
        public double TpHn;              // Time in hours to peak found by compute timesteps
        public double QpHn;              // Flow at time of peak found by compute timesteps
        public double Vhn;               // Volume in acre-feet at compute peak - excluding pad at start and end

        // Where HYG needs to know about pond output compared to other inflows
        public double EmaxT;             // time of max pond outflow used to compute Rt = time from max in least time to max in storround
        public double EmaxE;             // max outflow elev, Rd = E - EmaxE
        public double EmaxV;             // Vol at max elev, RV = V-EmaxV

        public double VendT;             // IF storround END IN RISE TIME (WHICH IS USER ERROR), O.W. SAME AS EMAXT
        public double VendE;             // IF storround END IN RISE TIME (WHICH IS USER ERROR), O.W. SAME AS EMAXE
        public double VendV;             // IF storround END IN RISE TIME (WHICH IS USER ERROR), O.W. SAME AS EMAXV

        public bool SaveIt;              // save hydrograph to output file
        public bool PlotIt;              // plot hydrograph to FPT file for graphics file
        public bool PrintIt;             // save hygfile to output
        #endregion Fields

        #region Methods

        /// <summary>
        /// The type is always set to Hydrograph, regardless of the header's form type, which goes
        /// to OwnerFormType. A null tag becomes empty.
        /// </summary>
        public void CopyFrom(IDataHeader header)
        {
            cType = DataType.Hydrograph;
            OwnerFormType = header.FormType;
            cID = header.Label;
            cTag = header.Sublabel;
            if (string.IsNullOrEmpty(cTag))
            {
                cTag = string.Empty;
            }
            Suffix = header.Suffix;
            OwnerID = header.OwnerID;
            ID = header.ID;
            ModelingElementType = header.ModelingElementType;
            ElementTypeID = header.ElementTypeID;
        }

        /// <summary>
        /// A null header is replaced with a new DataHeader. A non-null one must actually be a
        /// DataHeader, or the casts below throw InvalidCastException.
        /// </summary>
        public void CopyTo(ref IDataHeader header)
        {
            if (header == null)
            {
                header = new DataHeader(OwnerFormType, ModelingElementType, ElementTypeID, OwnerID, ID, cID, cTag);
            }
            else
            {
                header.Label = cID;
                header.Sublabel = cTag;
                ((DataHeader)header).SetOwnerId(OwnerID);
                ((DataHeader)header).SetId(ID);
                ((DataHeader)header).SetModelingElementType(ModelingElementType);
                ((DataHeader)header).SetElementTypeID(ElementTypeID);
            }
            header.Suffix = Suffix;
        }

        public override string ToString()
        {
            // Concatenated with no separators to form a text key.
            return cType.ToString() + cID + cTag + OwnerFormType.ToString() + OwnerID.ToString() + ID.ToString();
        }

        #endregion Methods
    }
}
