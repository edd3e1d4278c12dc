/*
 * Holds plain value-type records for rational-method peak flow settings, outlet calculation state,
 * report and plot layout, print setup, program setup and directory entries. The report and plot
 * records read and write themselves with BinaryReader and BinaryWriter at a given stream offset,
 * field by field, so each Read must consume exactly the sequence its Write produced. Before
 * writing, their Initialize methods right-pad string fields with spaces to set widths, which keeps
 * each length-prefixed string at a known size as long as the text fits its width. ReportHeadType
 * nests a ReportAcadType and two ReportAxisType values and serializes them inline at the current
 * stream position. RationalType, ReportSetupType and ReadOnlyType have Clone methods that copy
 * each field.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.HHSolver.Support.Worksheets;
using System.IO;

namespace Syrofen.Calculations.HHSolver.Support
{
    #region OUTGLOBAL Structs
    /// <summary>
    /// The output block for peak flows in the table.
    /// </summary>
    public struct RationalType : Syrofen.Support.Support.ICloneable<RationalType>
        {

            /// <summary>
            /// The Area Time and runoff coefficient
            /// </summary>
            public double C,Ap, Tc;

            /// <summary>
            /// The time step for the hydrograph
            /// </summary>
            public double tHYGstep, td;

            /// <summary>
            /// The Peak Flow
            /// </summary>
            public double Qp;

            public int HYGoutputType;

            public int MethodTI;

            public int CriticalStorm;

            public int ConvertType;

            /// <summary>
            /// Both are static and shared by every instance; New divides the first by the second.
            /// </summary>
            private static double CUBICFEET = 43560d;
            private static double SECONDS = 43200d;
            /// <summary>
            /// Zero in a value made with new RationalType() or default, because only New sets it,
            /// so instances meant for calculation should come from New or Clone.
            /// </summary>
            public double Convert;
            public int nHYGpts;

            public double tHYGstart, tHYGend;

            /// <summary>
            /// Returns a zeroed record except for Convert, which becomes 43560 / 43200, about
            /// 1.00833.
            /// </summary>
            public static RationalType New()
            {
                RationalType result = new RationalType();
                result.Convert = CUBICFEET / SECONDS;
                return result;
            }


            /// <summary>
            /// Starts from New and then copies all fourteen fields, Convert included, so a clone
            /// keeps the source's Convert even if it was reassigned after creation.
            /// </summary>
            public RationalType Clone()
            {
                RationalType result = New();

                result.C = C;
                result.Ap = Ap;
                result.Tc = Tc;
                result.tHYGstep = tHYGstep;
                result.td = td;
                result.Qp = Qp;

                result.HYGoutputType = HYGoutputType;
                result.MethodTI = MethodTI;
                result.CriticalStorm = CriticalStorm;
                result.ConvertType = ConvertType;
                result.Convert = Convert;
                result.nHYGpts = nHYGpts;
                result.tHYGstart = tHYGstart;
                result.tHYGend = tHYGend;

                return result;
            }


        }

    /// <summary>
    /// The structure used to manage output and store certain variables
    /// </summary>
    public struct OutletCalcType
    {
        public int TwHw;
        public double Emin;
        public double Emax;
        public double Eincr;
        public double ElMin;
        public double TWepsMax;
        public double HWepsMax;
        public double qEpsMax;
        public int nEndMsg;
        public int nOutlets;
        public bool ExitRead;
        public int Etotal;
        public int PndElev;
        public int MaxElevs;
        public int MaxPairs;
        public int TblCount;
        public int OutOfRange;
        public int WeirAdjust;
        public string WeirAdjustWarning;
        public double Qtolerance;
        public int EpsIter;
        public bool HasRiser;
        public bool ConvergenceWarning, RiserWarning, FlagLeftWarning, FlagRightWarning, FlagPeakWarning, NotFlowPrecedence;

        /// <summary>
        /// Leaves every numeric field at zero and every bool false, and sets WeirAdjustWarning, the
        /// only string field, to 255 spaces.
        /// </summary>
        public static OutletCalcType New()
        {
            OutletCalcType result = new OutletCalcType();

            result.WeirAdjustWarning = string.Empty.PadRight(255);

            return result;
        }
    }

    #endregion

    #region Output Structs


    /// <summary>
    /// A core struct used in the ReportSetupType struct. Used extensively throughout the reporting code.
    /// </summary>
    public struct ReportAxisType : Domain.IWriteable, Domain.IReadable
    {
        public short Grid;
        public short AxisColor;
        public short Labeled;
        public short AutoScale;
        public float ScaleMin;
        public float ScaleMax;
        public float TicInterval;
        public float TicIntervalTiny;
        public short TicDecimals;

        /// <summary>
        /// Writes the nine fields in declaration order, four Int16 values, four Single values and
        /// then TicDecimals as Int16, for 26 bytes in all; Read must use the same order and types.
        /// </summary>
        public void Write(System.IO.BinaryWriter writer, Int64 location)
        {
            // Seeking to an absolute offset lets a caller place the record anywhere, while nested
            // callers pass the current Position, so there the seek does not move the stream.
            writer.BaseStream.Seek(location, System.IO.SeekOrigin.Begin);
            writer.Write(this.Grid);
            writer.Write(this.AxisColor);
            writer.Write(this.Labeled);
            writer.Write(this.AutoScale);
            writer.Write(this.ScaleMin);
            writer.Write(this.ScaleMax);
            writer.Write(this.TicInterval);
            writer.Write(this.TicIntervalTiny);
            writer.Write(this.TicDecimals);
        }

        /// <summary>
        /// Mirrors Write field for field, so a change to one needs the same change to the other; it
        /// advances the stream by the same 26 bytes, and ReportHeadType's Read continues from that
        /// position.
        /// </summary>
        public void Read(System.IO.BinaryReader reader, Int64 location)
        {
            reader.BaseStream.Seek(location, System.IO.SeekOrigin.Begin);
            this.Grid = reader.ReadInt16();
            this.AxisColor = reader.ReadInt16();
            this.Labeled = reader.ReadInt16();
            this.AutoScale = reader.ReadInt16();
            this.ScaleMin = reader.ReadSingle();
            this.ScaleMax = reader.ReadSingle();
            this.TicInterval = reader.ReadSingle();
            this.TicIntervalTiny = reader.ReadSingle();
            this.TicDecimals = reader.ReadInt16();
        }

    }
    /// <summary>
    /// Core structs used in the ReportSetupType struct. Used extensively throughout the reporting code.
    /// </summary>
    public struct ReportAcadType : Domain.IWriteable, Domain.IReadable
    {
        public short UseGlobalSetup;
        public short AutoStagger;
        public double WindowXmin;
        public double WindowYmin;
        public double WindowXmax;
        public double WindowYmax;
        public short TrimGraphs;
        public short Border;
        public short Axeslayer;
        public short DefaultLines;
        public float AxesWidth;
        public short AxesLtype;
        public float CurveWidth;
        public short CurveLtype;
        public float TextHght;
        public short TextDefault;
        public short TextStyleList;
        public string TextStyle;
        public string TextShapeFile;
        public float SymbolSize;
        public short ReadBlocks;
        public short Xfill;

        /// <summary>
        /// Initialize runs first and pads TextStyle and TextShapeFile in this instance too, not
        /// only in the output. With a UTF-8 writer and ASCII text that fits its width, TextStyle
        /// takes 1 length byte plus 24 and TextShapeFile 1 plus 12, making the record 110 bytes.
        /// </summary>
        public void Write(System.IO.BinaryWriter writer, Int64 location)
        {
            writer.BaseStream.Seek(location, System.IO.SeekOrigin.Begin);
            this.Initialize();
            writer.Write(this.UseGlobalSetup);
            writer.Write(this.AutoStagger);
            writer.Write(this.WindowXmin);
            writer.Write(this.WindowYmin);
            writer.Write(this.WindowXmax);

            writer.Write(this.WindowYmax);
            writer.Write(this.TrimGraphs);
            writer.Write(this.Border);
            writer.Write(this.Axeslayer);
            writer.Write(this.DefaultLines);

            writer.Write(this.AxesWidth);
            writer.Write(this.AxesLtype);
            writer.Write(this.CurveWidth);
            writer.Write(this.CurveLtype);
            writer.Write(this.TextHght);

            writer.Write(this.TextDefault);
            writer.Write(this.TextStyleList);
            // BinaryWriter writes a string as a 7-bit encoded byte length followed by the encoded
            // characters, so the string's size in the stream follows its padded length.
            writer.Write(this.TextStyle);
            writer.Write(this.TextShapeFile);
            writer.Write(this.SymbolSize);

            writer.Write(this.ReadBlocks);
            writer.Write(this.Xfill);
        }

        /// <summary>
        /// Initialize here only gives the two string fields padded values before ReadString
        /// replaces them, and the strings read back carry whatever trailing spaces were written.
        /// </summary>
        public void Read(System.IO.BinaryReader reader, Int64 location)
        {
            reader.BaseStream.Seek(location, System.IO.SeekOrigin.Begin);
            this.Initialize();
            this.UseGlobalSetup = reader.ReadInt16();
            this.AutoStagger = reader.ReadInt16();
            this.WindowXmin = reader.ReadDouble();
            this.WindowYmin = reader.ReadDouble();
            this.WindowXmax = reader.ReadDouble();

            this.WindowYmax = reader.ReadDouble();
            this.TrimGraphs = reader.ReadInt16();
            this.Border = reader.ReadInt16();
            this.Axeslayer = reader.ReadInt16();
            this.DefaultLines = reader.ReadInt16();

            this.AxesWidth = reader.ReadSingle();
            this.AxesLtype = reader.ReadInt16();
            this.CurveWidth = reader.ReadSingle();
            this.CurveLtype = reader.ReadInt16();
            this.TextHght = reader.ReadSingle();

            this.TextDefault = reader.ReadInt16();
            this.TextStyleList = reader.ReadInt16();
            this.TextStyle = reader.ReadString();
            this.TextShapeFile = reader.ReadString();
            this.SymbolSize = reader.ReadSingle();

            this.ReadBlocks = reader.ReadInt16();
            this.Xfill = reader.ReadInt16();
        }

        /// <summary>
        /// Right-pads TextStyle to at least 24 characters and TextShapeFile to at least 12, with
        /// null or empty becoming all spaces. PadRight never shortens, so a 30-character TextStyle
        /// stays 30 and lengthens the record.
        /// </summary>
        public void Initialize()
        {
            if (string.IsNullOrEmpty(this.TextStyle))
            {
                this.TextStyle = string.Empty.PadRight(24);
            }
            else
            {
                this.TextStyle = this.TextStyle.PadRight(24);
            }

            if (string.IsNullOrEmpty(this.TextShapeFile))
            {
                this.TextShapeFile = string.Empty.PadRight(12);
            }
            else
            {
                this.TextShapeFile = this.TextShapeFile.PadRight(12);
            }
        }

        /// <summary>
        /// Returns a zeroed record whose two strings are already padded to 24 and 12 spaces, where
        /// new ReportAcadType() would leave them null.
        /// </summary>
        public static ReportAcadType New()
        {
            ReportAcadType result = new ReportAcadType();
            result.Initialize();
            return result;
        }
    }


    /// <summary>
    /// The structure of the report heading. 
    /// </summary>
    public struct ReportHeadType : Domain.IWriteable, Domain.IReadable
    {
        public short PagePrint;
        public short OutputType;
        public short PageDir;
        public string PageFile;
        public string GraphLabel;
        public string LayerID;
        public short TitleType;
        public string MainTitle;
        public string SubTitle;
        public short TitleColor;
        public short ShowPoints;
        public short Legend;
        public short WindowBorder;
        /// <summary>
        /// The three nested records are value types, so each ReportHeadType holds its own copies
        /// and writes and reads them in place.
        /// </summary>
        public ReportAcadType AcadPrep;
        public ReportAxisType xAxis;
        public string xLabel;
        public Syrofen.Calculations.HHSolver.Domain.FieldType xLabelType;
        public string xLabelUnits;
        public ReportAxisType yAxis;
        public string yLabel;
        public Syrofen.Calculations.HHSolver.Domain.FieldType yLabelType;
        public string yLabelUnits;
        public int CalcCol;
        public short SectionNum;
        public short SectionSub1;
        public string PageLabel;
        public Syrofen.Calculations.HHSolver.Domain.DataType PageType;
        public string PageID;
        public string PageTag;
        public string PageNum;
        public string Date_Renamed;
        public string Time;
        public int PageCount;
        public int PageTypeCount;
        public int OffsetStart;
        public int OffsetEnd;
        public int ArrayElement;
        public int PreviousStorms;

        /// <summary>
        /// Initialize(false) keeps existing text and pads each string field to its width before
        /// anything is written. Enum fields are stored as Int32, and the nested records are written
        /// at the current position so they sit inline between the surrounding fields.
        /// </summary>
        public void Write(System.IO.BinaryWriter writer, Int64 Loc)
        {
            writer.BaseStream.Seek(Loc, System.IO.SeekOrigin.Begin);
            this.Initialize(false);

            writer.Write(this.PagePrint);
            writer.Write(this.OutputType);
            writer.Write(this.PageDir);
            writer.Write(this.PageFile);
            writer.Write(this.GraphLabel);
            writer.Write(this.LayerID);
            writer.Write(this.TitleType);
            writer.Write(this.MainTitle);
            writer.Write(this.SubTitle);
            writer.Write(this.TitleColor);

            writer.Write(this.ShowPoints);
            writer.Write(this.Legend);
            writer.Write(this.WindowBorder);
            // Calling Write on the field itself lets its Initialize pad the stored AcadPrep
            // strings in place.
            this.AcadPrep.Write(writer, writer.BaseStream.Position);
            this.xAxis.Write(writer, writer.BaseStream.Position);

            writer.Write(this.xLabel);
            writer.Write((int)this.xLabelType);
            writer.Write(this.xLabelUnits);
            this.yAxis.Write(writer, writer.BaseStream.Position);
            writer.Write(this.yLabel);

            writer.Write((int)this.yLabelType);
            writer.Write(this.yLabelUnits);
            writer.Write(this.CalcCol);
            writer.Write(this.SectionNum);
            writer.Write(this.SectionSub1);

            writer.Write(this.PageLabel);
            writer.Write((int)this.PageType);
            writer.Write(this.PageID);
            writer.Write(this.PageTag);
            writer.Write(this.PageNum);

            writer.Write(this.Date_Renamed);
            writer.Write(this.Time);
            writer.Write(this.PageCount);
            writer.Write(this.PageTypeCount);
            writer.Write(this.OffsetStart);

            writer.Write(this.OffsetEnd);
            writer.Write(this.ArrayElement);
            writer.Write(this.PreviousStorms);

        }
        /// <summary>
        /// Initialize(true) first blanks every string to spaces of its width; each is then replaced
        /// by ReadString, so a completed Read leaves only values from the stream.
        /// </summary>
        public void Read(System.IO.BinaryReader reader, Int64 Loc)
        {
            reader.BaseStream.Seek(Loc, System.IO.SeekOrigin.Begin);
            this.Initialize(true);

            this.PagePrint = reader.ReadInt16();
            this.OutputType = reader.ReadInt16();
            this.PageDir = reader.ReadInt16();
            this.PageFile = reader.ReadString();
            this.GraphLabel = reader.ReadString();
            this.LayerID = reader.ReadString();
            this.TitleType = reader.ReadInt16();
            this.MainTitle = reader.ReadString();
            this.SubTitle = reader.ReadString();
            this.TitleColor = reader.ReadInt16();

            this.ShowPoints = reader.ReadInt16();
            this.Legend = reader.ReadInt16();
            this.WindowBorder = reader.ReadInt16();
            // Passing the current Position keeps the nested records in the same sequence Write
            // used, with no gap or overlap.
            this.AcadPrep.Read(reader, reader.BaseStream.Position);
            this.xAxis.Read(reader, reader.BaseStream.Position);

            this.xLabel = reader.ReadString();
            // Casting the Int32 back to FieldType accepts any integer, including one with no named
            // member.
            this.xLabelType = (Syrofen.Calculations.HHSolver.Domain.FieldType)reader.ReadInt32();
            this.xLabelUnits = reader.ReadString();
            this.yAxis.Read(reader, reader.BaseStream.Position);
            this.yLabel = reader.ReadString();

            this.yLabelType = (Syrofen.Calculations.HHSolver.Domain.FieldType)reader.ReadInt32();
            this.yLabelUnits = reader.ReadString();
            this.CalcCol = reader.ReadInt32();
            this.SectionNum = reader.ReadInt16();
            this.SectionSub1 = reader.ReadInt16();

            this.PageLabel = reader.ReadString();
            this.PageType = (Syrofen.Calculations.HHSolver.Domain.DataType)reader.ReadInt32();
            this.PageID = reader.ReadString();
            this.PageTag = reader.ReadString();
            this.PageNum = reader.ReadString();

            this.Date_Renamed = reader.ReadString();
            this.Time = reader.ReadString();
            this.PageCount = reader.ReadInt32();
            this.PageTypeCount = reader.ReadInt32();
            this.OffsetStart = reader.ReadInt32();

            this.OffsetEnd = reader.ReadInt32();
            this.ArrayElement = reader.ReadInt32();
            this.PreviousStorms = reader.ReadInt32();
        }

        /// <summary>
        /// Returns a record with all fifteen strings blanked to their widths and the nested records
        /// zeroed; AcadPrep's strings stay null until its own Initialize runs during Write.
        /// </summary>
        public static ReportHeadType New()
        {
            ReportHeadType result = new ReportHeadType();
            result.Initialize(true);
            return result;
        }

        /// <summary>
        /// With blank true every string is reset to spaces of its width, and with blank false a
        /// null string becomes spaces and any other is right-padded. For example PageTag "AB"
        /// becomes "AB" plus four spaces at width 6, while with blank true it becomes six spaces.
        /// The | operator evaluates both operands, which here have no side effects.
        /// </summary>
        public void Initialize(bool blank)
        {
            if (this.PageFile == null | blank)
            {
                this.PageFile = string.Empty.PadRight(12);
            }
            else
            {
                this.PageFile = this.PageFile.PadRight(12);
            }
            if (this.GraphLabel == null | blank)
            {
                this.GraphLabel = string.Empty.PadRight(32);
            }
            else
            {
                this.GraphLabel = this.GraphLabel.PadRight(32);
            }
            if (this.LayerID == null | blank)
            {
                this.LayerID = string.Empty.PadRight(4);
            }
            else
            {
                this.LayerID = this.LayerID.PadRight(4);
            }
            if (this.MainTitle == null | blank)
            {
                this.MainTitle = string.Empty.PadRight(36);
            }
            else
            {
                this.MainTitle = this.MainTitle.PadRight(36);
            }
            if (this.SubTitle == null | blank)
            {
                this.SubTitle = string.Empty.PadRight(36);
            }
            else
            {
                this.SubTitle = this.SubTitle.PadRight(36);
            }
            if (this.xLabel == null | blank)
            {
                this.xLabel = string.Empty.PadRight(25);
            }
            else
            {
                this.xLabel = this.xLabel.PadRight(25);
            }
            if (this.xLabelUnits == null | blank)
            {
                this.xLabelUnits = string.Empty.PadRight(8);
            }
            else
            {
                this.xLabelUnits = this.xLabelUnits.PadRight(8);
            }
            if (this.yLabel == null | blank)
            {
                this.yLabel = string.Empty.PadRight(25);
            }
            else
            {
                this.yLabel = this.yLabel.PadRight(25);
            }
            if (this.yLabelUnits == null | blank)
            {
                this.yLabelUnits = string.Empty.PadRight(8);
            }
            else
            {
                this.yLabelUnits = this.yLabelUnits.PadRight(8);
            }
            if (this.PageLabel == null | blank)
            {
                this.PageLabel = string.Empty.PadRight(32);
            }
            else
            {
                this.PageLabel = this.PageLabel.PadRight(32);
            }
            // PageID is the widest field at 255 characters, so with a UTF-8 writer and ASCII text
            // its length prefix takes two bytes, because 255 is above 127.
            if (this.PageID == null | blank)
            {
                this.PageID = string.Empty.PadRight(255);
            }
            else
            {
                this.PageID = this.PageID.PadRight(255);
            }
            if (this.PageTag == null | blank)
            {
                this.PageTag = string.Empty.PadRight(6);
            }
            else
            {
                this.PageTag = this.PageTag.PadRight(6);
            }
            if (this.PageNum == null | blank)
            {
                this.PageNum = string.Empty.PadRight(12);
            }
            else
            {
                this.PageNum = this.PageNum.PadRight(12);
            }
            if (this.Date_Renamed == null | blank)
            {
                this.Date_Renamed = string.Empty.PadRight(10);
            }
            else
            {
                this.Date_Renamed = this.Date_Renamed.PadRight(10);
            }
            if (this.Time == null | blank)
            {
                this.Time = string.Empty.PadRight(8);
            }
            else
            {
                this.Time = this.Time.PadRight(8);
            }
        }
    }
    #endregion

    #region Plot Setup Structs

    /// <summary>
    /// Serializes one ReportAcadType followed by the plot settings, with FileBlockList and FileDXF
    /// padded to 128 characters and UserLayer to 30 before writing.
    /// </summary>
    public struct PlotSetupFileType
    {
        public ReportAcadType GlobalDXF;
        public int AutoSettings;
        public int OutputPort;
        public int OutputType;
        public int AcadVer;
        public string FileBlockList;
        public string FileDXF;
        public int AutoLayer;
        public string UserLayer;
        public int Staggered;
        public int nColumns;

        public static PlotSetupFileType New()
        {
            PlotSetupFileType result = new PlotSetupFileType();
            result.Initialize();
            return result;
        }

        /// <summary>
        /// Write calls Initialize, which resets GlobalDXF to a fresh value, so the caller's
        /// GlobalDXF is kept aside and put back before it is written.
        /// </summary>
        public void Write(System.IO.BinaryWriter writer, Int64 Loc)
        {
            writer.BaseStream.Seek(Loc, System.IO.SeekOrigin.Begin);
            ReportAcadType globalDXF = GlobalDXF;
            Initialize();
            GlobalDXF = globalDXF;
            // GlobalDXF.Write pads the restored value's strings itself, so the Initialize above
            // only shapes the three string fields of this record.
            GlobalDXF.Write(writer, writer.BaseStream.Position);
            writer.Write(AutoSettings);
            writer.Write(OutputPort);
            writer.Write(OutputType);
            writer.Write(AcadVer);
            writer.Write(FileBlockList);
            writer.Write(FileDXF);
            writer.Write(AutoLayer);
            writer.Write(UserLayer);
            writer.Write(Staggered);
            writer.Write(nColumns);
        }
        /// <summary>
        /// Unlike the other Read methods, Initialize runs before the Seek; it resets GlobalDXF and
        /// pads the strings, and the reads that follow overwrite all of them.
        /// </summary>
        public void Read(System.IO.BinaryReader reader, Int64 Loc)
        {
            this.Initialize();
            reader.BaseStream.Seek(Loc, System.IO.SeekOrigin.Begin);
            this.GlobalDXF.Read(reader, reader.BaseStream.Position);
            this.AutoSettings = reader.ReadInt32();
            this.OutputPort = reader.ReadInt32();
            this.OutputType = reader.ReadInt32();
            this.AcadVer = reader.ReadInt32();
            this.FileBlockList = reader.ReadString();
            this.FileDXF = reader.ReadString();
            this.AutoLayer = reader.ReadInt32();
            this.UserLayer = reader.ReadString();
            this.Staggered = reader.ReadInt32();
            this.nColumns = reader.ReadInt32();
        }

        /// <summary>
        /// Replaces GlobalDXF with ReportAcadType.New() on every call, whatever it held before. A
        /// null string becomes spaces and any other is right-padded but never cut.
        /// </summary>
        public void Initialize()
        {
            GlobalDXF = ReportAcadType.New();
            if (this.FileBlockList == null)
            {
                this.FileBlockList = string.Empty.PadRight(128);
            }
            else
            {
                this.FileBlockList = this.FileBlockList.PadRight(128);
            }
            if (this.FileDXF == null)
            {
                this.FileDXF = string.Empty.PadRight(128);
            }
            else
            {
                this.FileDXF = this.FileDXF.PadRight(128);
            }
            if (this.UserLayer == null)
            {
                this.UserLayer = string.Empty.PadRight(30);
            }
            else
            {
                this.UserLayer = this.UserLayer.PadRight(30);
            }
        }
    }

    #endregion

    #region Print structs



    /// <summary>
    /// For output of the report
    /// </summary>
    public struct ReportSetupType : Syrofen.Support.Support.ICloneable<ReportSetupType>
        {
            public int TOC;
            public int SortStyle;
            public int Section;
            public int StartSection;
            public int StartPage;
            public int Index;
            public int CalcBuilder;

            /// <summary>
            /// Copies all seven fields one by one, giving the same result as plain struct
            /// assignment.
            /// </summary>
            public ReportSetupType Clone()
            {
                ReportSetupType result = new ReportSetupType();
                result.CalcBuilder = CalcBuilder;
                result.Index = Index;
                result.Section = Section;
                result.SortStyle = SortStyle;
                result.StartPage = StartPage;
                result.StartSection = StartSection;
                result.TOC = TOC;

                return result;
            }
        }

    #endregion

    #region ppkSetupType

    /// <summary>
    /// The setup structure
    /// </summary>
    public struct ppkSetupType
        {
            public int VersionFlag;
            public bool ShowStatusForm;
            public bool TableOutput;
            public int Calculating;
            public string UserExt;
            public string LastExt;
            public string SerNum;
            public string VerNum;
            public int TXL;
            public int pFont;
            public int pMouseCursor;
            public string Dates;
            public string Time;
            public int OptNum;
            public int OptNum2;
            public int BufferFileN;
            public string ChainFile;
            public int ChainFileN;
            public string NodeLinkFile;
            public int NodeLinkFileN;
            public int ReadOnlyN;
            public string FormQue;
            public int FormQueN;
            public string StormQueGlobal;
            public int StormQueGlobalN;
            public string StormQueLocal;
            public int StormQueLocalN;
            public string DeviceSetup;
            public int DeviceSetupN;
            public string UnitSetup;
            public int UnitSetupN;
            public int FatalError;
            public int EditFlag;
            public int OutBackColor;
            public int OutForeColor;
            public int QuickPlot;
            public int PlotDefault;
            public string NetSetup;
            public string GraphASCII;
            public int GraphASCIIN;
            public string GraphData;
            public int GraphDataN;
            public string MessageData;
            public int MessageDataN;
            public string HelpData;
            public int HelpDataN;
            public string OutputHeader;
            public int OutputHeaderN;
            public string CalcList;
            public int CalcListN;
            public int EnvFileN;
            public string GraphList;
            public int GraphListN;
            public int CurveSetupN;
            public string CurveSetup;
            public int PlotSetupN;
            public string PlotSetup;
            public string CurveList;
            public int CurveListN;
            public string HYGpoint;
            public int HYGpointN;
            public string CALCpoint;
            public int CALCpointN;
            public string CalcTable;
            public int CalcTableN;
            public string CalcTableHYG;
            public int CalcTableHYGN;
            public string ICPRhyg;
            public int ICPRhygN;
            public int DXFoutN;
            public int CalcTableStore;
            public int CalcTableStoreType;
            public int CalcTableSameFile;
            public string QueFile;
            public string QueID;
            public int RainfallID;
            public string ErrorLogName;
            public int ErrorLogN;
            public string OutletFile;
            public int OutletFileN;
            public string TmpOutlet;
            public int TmpOutletN;
            public int ComputeNet;
            public int CalcPartial;
            public double tStepOutput;
            public string StormFreq;
            public string StormID;
            public string StormTag;
            public int StormLabel;
            public int StormTotal;
            public int StormNumber;
            public int OverwriteNotify;
            public int OverwriteHYG;
            public int OverwriteOUT;
            public string OutputHYG;
            public string OutputFile;
            public int OutputFileN;
            public string Warning;
            public int WarningN;
            public string OutputReport;
            public int OutputReportN;
            public string OutputHeaderOld;
            public int OutputHeaderOldN;
            public string FormToLoad;
            public string MenuProg;
            public int MemLoad;
            public int LineNum;
            public double PageNum;
            public int PageLength;
            public int StatusUpdate;
            public int StartNewFile;
            public int LoadForm;
            public string WildCard;
            public string DirStrng;
            public int Pick;
            public string PickFile;

            public int DirFlag;
            public string FileName;
            public int SaveAS;
            public int nWarnings;
            public int WarningLine;
            public int AutoLoad;
            public int HotLoad;
            public int HotLoadOrg;
            public string LastMaster;
            public int WorkCount;
            public int WorkFileCountMax;
            public int MaxFormCount;
            public int Exits;
            public string ext;
            public string Network;
            public int NetworkID;
            public string JobFile;
            public string WorkDir;
            public string DataDir;
            public string RainDir;
            public int Sort;
            public int Video;
            public string Port;
            public int GraphicsDevice;
            public int UHfileN;
            public double TcMin;
            public int ImportFileN;
            public int ExportFileN;
            public int ByteForm1;
            public int ByteFormLen;
            public int SCSuhFlag;
            public double PEAKDIFF;
            public double HYGprintIncr;
            public double HYGprintIncrSetup;
            public int MSGFLAG1;
            public double TruncationThreshold;
            public bool TruncationFlag;
            public int MainFormLeft;
            public int MainFormTop;
            public int MainFormWidth;
            public int MainFormHeight;
            public string PPKWFilename;
            public bool OSTC;
            public int OSTC_Length;
            public int hWnd;
            public int LogFileN;
            public string LogFile;
            public String MasterNodeFile;
            public int MasterNodeFileN;
            public String MasterLinkFile;
            public int MasterLinkFileN;
            public int CalculationType;
            public int HYGNodeCount;
            public int MaxPondDepth;
            public double EstPondDepthIncr;
            public bool Win9x;
            public int RunoffType;
            public int nPlotTypes;

            public int DirLength;

            /// <summary>
            /// Returns the default value, with every string null, every number zero and every bool
            /// false; no field gets a starting value here.
            /// </summary>
            public static ppkSetupType New()
            {
                ppkSetupType result = new ppkSetupType();
                return result;
            }
        }

    #endregion
    public struct ReadOnlyType : Syrofen.Support.Support.ICloneable<ReadOnlyType>
    {
        public int DirNum;
        public string fFile;
        public Syrofen.Calculations.HHSolver.Domain.DataType fType;
        public string fID;
        public string fTag;
        public int nForms;
        public int HeadFirst;
        public int Headlast;
        public int HeadOffset;
        public int TblByte1;
        public bool HasData;
        public int nTblItems;
        public int nColData;
        public int fOffset;
        public int OwnerID;
        public int ID;
        public int ModelingElementType;
        public int ElementTypeID;

        public Guid StormEventGuid;
        public Syrofen.Calculations.HHSolver.Domain.SuffixType Suffix;
        /// <summary>
        /// Tag is an object reference, so Clone and ToHeader pass on the same object rather than a
        /// copy of it.
        /// </summary>
        public object Tag;


        /// <summary>
        /// Sets the three strings to empty, fType and Suffix to their Empty members and
        /// StormEventGuid to Guid.Empty, while numeric and bool fields stay zero or false.
        /// </summary>
        public static ReadOnlyType New()
        {
            ReadOnlyType result = new ReadOnlyType();

            result.fType = Syrofen.Calculations.HHSolver.Domain.DataType.Empty;
            result.fFile = string.Empty;
            result.fID = string.Empty;
            result.fTag = string.Empty;
            result.StormEventGuid = Guid.Empty;
            result.Suffix = Domain.SuffixType.Empty;
            return result;
        }


       
        /// <summary>
        /// Passes fType, the element type ids, OwnerID, ID, fID and fTag to the DataHeader
        /// constructor and then sets Tag. fFile, the offsets and counts, StormEventGuid and Suffix
        /// are not carried into the header.
        /// </summary>
        public  Syrofen.Calculations.HHSolver.Domain.IDataHeader ToHeader()
        {
            Syrofen.Calculations.HHSolver.Domain.IDataHeader header =
                new Syrofen.Calculations.HHSolver.Domain.DataHeader(fType, ModelingElementType, ElementTypeID, OwnerID, ID, fID, fTag);
               
            header.Tag = this.Tag;
            return header;
        }

    #region ICloneable Members

        /// <summary>
        /// Starts from New and then assigns all 21 fields, so none of New's defaults survive in the
        /// result.
        /// </summary>
        public  ReadOnlyType Clone()
        {
            ReadOnlyType result = New();
            result.DirNum = DirNum;
            result.fFile = fFile;
            result.fType = fType;
            result.fID = fID;
            result.fTag = fTag;
            result.nForms = nForms;
            result.HeadFirst = HeadFirst;
            result.Headlast = Headlast;
            result.HeadOffset = HeadOffset;
            result.TblByte1 = TblByte1;
            result.HasData = HasData;
            result.nTblItems = nTblItems;
            result.nColData = nColData;
            result.fOffset = fOffset;
            result.OwnerID = OwnerID;
            result.ID = ID;
            result.ModelingElementType = ModelingElementType;
            result.ElementTypeID = ElementTypeID;
            result.StormEventGuid = StormEventGuid;
            result.Suffix = Suffix;
            result.Tag = Tag;
            return result;
        }

    #endregion
    }

}
