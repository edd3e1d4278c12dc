using System;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Support
{
    /// <summary>
    /// COMPUTATION TABLES  - table structure
    /// </summary>
    public struct CalcTableType : IWriteable, IReadable
    {
        /// <summary>
        /// Field order here is not the stored order; Write and Read define the binary layout, and
        /// the two must stay in step field by field.
        /// </summary>
        public int nArrayElements;         //  Table only - total size of Array
        public int ArrayN;                 //  array number of this table
        public long Offset;                 //  Table only - location of start of data in Array
        public long Size;                   //  Table only - size of table in bytes
        public int OwnerID;                //  ID of ComputePt, Structure, Branch, etc. that created table
        public int ID;                     //  used to uniquely identify the table

        //PROFILE TABLE ONLY
        public DataType OwnerType;          // Owner DataType
        public string OwnerLabel;          // ID of object that created table
        public string OwnerTag;
        public GraphOutputType GraphOutput; // For outfall tailwater - is the htgr/tmgr table for graphical output only
        //COMMON STRUCTURE (Compute,Tailwater)
        public DataType Type;               // Owner DataType
        public string Label;               // Label of object that created table
        public string Tag;                 // Tags for the object that created the table
        public TWOutfallType TWoutfallType; // Special condition where this tailwater table doesn't evaluate times as are
        //GROUP
        public int nGroups;           //  Number of groups (blank if 0)
        public FieldType GroupType;        //  Description of group parameter
        public string GroupLabel;          //  short description of group parameter
        public double GroupConvert;        //  conversion constant: user units = computations units * convert

        //ROW
        public int nRows;             //  Number of rows (blank if 0)
        public FieldType RowType;          //  Description of row parameter
        public string RowLabel;            //  short description of row parameter
        public double RowConvert;          //  conversion constant: user units = computations units * convert
        public double RowStart;            //  starting value of row parameter
        public double RowEnd;              //  ending value of row parameter
        public double RowStep;             //  row increment

        //COLUMN
        public int nCols;             // Number of columns
        public FieldType[] ColType;        // Description of column parameter
        public string[] ColLabel;          // short description of column parameter
        public double[] ColConvert;        // conversion constant: user units = computations units * convert
        public double[] ColMin;            // Min precalculated column parameter
        public double[] ColMax;            // Max precalculated column parameter
        public double Tstep;               // profile table only - computation timestep in seconds - zero means use computation timestep
        public bool SaveIt;                //  save table to output file?
        public bool PlotIt;                //  plot tables to FPT file for graphics file?
        public bool PrintIt;               //  print tables to output or summary report file

        /// <summary>
        /// Use this instead of the default constructor, because default(CalcTableType) leaves the
        /// column arrays null and the labels null.
        /// </summary>
        public static CalcTableType New()
        {
            CalcTableType obj = new CalcTableType();
            obj.Initialize();

            return obj;
        }

        /// <summary>
        /// Only Initialize assigns OwnerLabel a non-null value, so a default-constructed struct
        /// reports invalid until it is initialized or read.
        /// </summary>
        public bool IsValid()
        {
            return OwnerLabel != null;
        }

        /// <summary>
        /// Copies the identity, row and column descriptions of another table into freshly allocated
        /// arrays, so the two structs never share column arrays. Group and row conversions are
        /// reset to 1 rather than copied.
        /// </summary>
        public void InitializeFrom(CalcTableType CalcTable, bool saveIt, bool plotIt, bool printIt)
        {
            Initialize();
            OwnerType = CalcTable.OwnerType;
            OwnerLabel = CalcTable.OwnerLabel;
            OwnerTag = CalcTable.OwnerTag;
            Type = CalcTable.Type;
            Label = CalcTable.Label;
            Tag = CalcTable.Tag;
            GraphOutput = CalcTable.GraphOutput;
            TWoutfallType = CalcTable.TWoutfallType;
            // group
            GroupType = CalcTable.GroupType;

            OwnerID = CalcTable.OwnerID;
            ID = CalcTable.ID;
            // When the source has no owner but does have a positive ID, the table is treated as
            // its own owner.
            if (OwnerID == 0 & ID > 0)
            {
                OwnerID = ID;
            }

            if (GroupType > 0)
            {
                GroupLabel = string.Empty;
                GroupConvert = 1;
            }
            else
            {
                GroupLabel = string.Empty;
                GroupConvert = 1;
            }

            // row
            nRows = CalcTable.nRows;
            RowStart = CalcTable.RowStart;
            RowStep = CalcTable.RowStep;
            RowEnd = CalcTable.RowEnd;
            RowType = CalcTable.RowType;
            RowLabel = CalcTable.RowLabel;
            RowConvert = 1;
            Tstep = CalcTable.Tstep;

            // cols
            nCols = CalcTable.nCols;
            // Columns are 1-based and slot 0 is not copied. Since the arrays hold 8 slots, nCols
            // must not exceed 7.
            for (int c = 1; c <= CalcTable.nCols; c++)
            {
                ColType[c] = CalcTable.ColType[c];
                ColLabel[c] = CalcTable.ColLabel[c];
                ColConvert[c] = CalcTable.ColConvert[c];
            }

            SaveIt = saveIt;
            PrintIt = printIt;
            PlotIt = plotIt;
        }

        public void Initialize()
        {
            OwnerLabel = string.Empty;
            OwnerTag = string.Empty;
            Label = string.Empty;
            Tag = string.Empty;
            GroupLabel = string.Empty;
            RowLabel = string.Empty;
            // Eight slots give 1-based column indices 1 to 7, with slot 0 spare.
            ColType = new FieldType[8];
            ColLabel = new string[8];
            ColConvert = new double[8];
            ColMin = new double[8];
            ColMax = new double[8];
            for (int c = 0; c < ColLabel.Length; c++)
            {
                // -1 marks a column whose type has not been set.
                ColType[c] = (FieldType)(-1);
                ColLabel[c] = string.Empty;
                ColConvert[c] = 0;
                // Min starts at MaxValue and Max at MinValue, so the first value compared against
                // them replaces both.
                ColMax[c] = double.MinValue;
                ColMin[c] = double.MaxValue;
            }
        }

        public override string ToString()
        {
            // Concatenated with no separators; used as a text key for the table.
            return Type.ToString().Trim() + Label.Trim() + Tag.Trim() + OwnerID.ToString() + ID.ToString();
        }
        #region IWriteable Members

        /// <summary>
        /// Writes a record at absolute position Loc. BinaryWriter length-prefixes strings, so
        /// records are not fixed size, and a reader must start at the same Loc.
        /// </summary>
        public void Write(BinaryWriter writer, long Loc)
        {
            if (!IsValid())
            {
                Initialize();
            }

            writer.BaseStream.Seek(Loc, SeekOrigin.Begin);

            writer.Write(nArrayElements);
            writer.Write(ArrayN);
            writer.Write(Offset);
            writer.Write(Size);
            writer.Write((int)OwnerType);
            writer.Write(OwnerLabel);
            writer.Write(OwnerTag);
            writer.Write((int)GraphOutput);
            writer.Write((int)Type);
            writer.Write(Label);
            writer.Write(Tag);
            writer.Write((int)TWoutfallType);
            writer.Write(nGroups);
            writer.Write((int)GroupType);
            writer.Write(GroupLabel);
            writer.Write(GroupConvert);

            writer.Write(nRows);
            writer.Write((int)RowType);
            writer.Write(RowConvert);
            writer.Write(RowLabel);
            writer.Write(RowStart);
            writer.Write(RowEnd);
            writer.Write(RowStep);

            writer.Write(nCols);
            // Always writes seven column records whatever nCols is, so the column block has a
            // constant shape.
            for (int c = 1; c <= 7; c++)
            {
                writer.Write((int)ColType[c]);
                writer.Write(ColLabel[c]);
                writer.Write(ColConvert[c]);
                writer.Write(ColMin[c]);
                writer.Write(ColMax[c]);

            }

            writer.Write(Tstep);
            writer.Write(SaveIt);
            writer.Write(PlotIt);
            writer.Write(PrintIt);
            writer.Write(ID);
            writer.Write(OwnerID);
        }

        #endregion IWriteable Members

        #region IReadable Members

        /// <summary>
        /// The column arrays must already be allocated (via New or Initialize) before calling,
        /// because the loop below indexes them directly.
        /// </summary>
        public void Read(BinaryReader reader, long Loc)
        {
            reader.BaseStream.Seek(Loc, SeekOrigin.Begin);

            nArrayElements = reader.ReadInt32();
            ArrayN = reader.ReadInt32();
            Offset = reader.ReadInt64();
            Size = reader.ReadInt64();
            OwnerType = (DataType)reader.ReadInt32();
            OwnerLabel = reader.ReadString();
            OwnerTag = reader.ReadString();
            GraphOutput = (GraphOutputType)reader.ReadInt32();
            Type = (DataType)reader.ReadInt32();
            Label = reader.ReadString();
            Tag = reader.ReadString();
            TWoutfallType = (TWOutfallType)reader.ReadInt32();
            nGroups = reader.ReadInt32();
            GroupType = (FieldType)reader.ReadInt32();
            GroupLabel = reader.ReadString();
            GroupConvert = reader.ReadDouble();

            nRows = reader.ReadInt32();
            RowType = (FieldType)reader.ReadInt32();
            RowConvert = reader.ReadDouble();
            RowLabel = reader.ReadString();
            RowStart = reader.ReadDouble();
            RowEnd = reader.ReadDouble();
            RowStep = reader.ReadDouble();

            nCols = reader.ReadInt32();
            // Reads seven column records, matching the fixed count the writer emits.
            for (int c = 1; c <= 7; c++)
            {
                ColType[c] = (FieldType)reader.ReadInt32();
                ColLabel[c] = reader.ReadString();
                ColConvert[c] = reader.ReadDouble();
                ColMin[c] = reader.ReadDouble();
                ColMax[c] = reader.ReadDouble();
            }

            Tstep = reader.ReadDouble();
            SaveIt = reader.ReadBoolean();
            PlotIt = reader.ReadBoolean();
            PrintIt = reader.ReadBoolean();
            ID = reader.ReadInt32();
            OwnerID = reader.ReadInt32();
        }

        #endregion IReadable Members
    }
}
