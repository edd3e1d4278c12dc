/*
 * Models one conduit cross-section as a fixed-width text record 403 columns wide. Each field is a
 * FenleLixSECFieldData that pairs a typed value object with 1-based, inclusive start and stop
 * columns, and InitializeFields places all 65 of them in slot (int)SECRowField - 1. The string
 * constructor then parses every field from its column range, and ToString writes them back into a
 * space-filled line. Coordinate and area-perimeter fields are listed as X/Y pairs in three lookup
 * arrays, so points can be read and written in bulk.
 */
using System;
using System.Linq;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.FenleLix.Domain.SEC
{
    public class FenleLixSECConduitDef
    {
        #region Fields
        /// <summary>
        /// Read by PopulateFields once InitializeFields has filled every slot; it stays null when
        /// the definition is built from an ID.
        /// </summary>
        private string _SourceLine;
        /// <summary>
        /// Sized to the 65 fields InitializeFields adds: 7 leading, 12 area-perimeter, 22 base, 22
        /// cover and 2 trailing.
        /// </summary>
        private FenleLixSECFieldData[] _Fields = new FenleLixSECFieldData[65];
        /// <summary>
        /// Ordered as pairs: even positions are areas, which become a point's X, and odd positions
        /// are perimeters, which become its Y. That gives six points, and Area_50/Perim_50 becomes
        /// point 2.
        /// </summary>
        private readonly SECRowField[] AreaPerimeterFields = new SECRowField[]
        { SECRowField.Area_10 , SECRowField.Perim_10 ,
          SECRowField.Area_30 , SECRowField.Perim_30 ,
          SECRowField.Area_50 , SECRowField.Perim_50 ,
          SECRowField.Area_70 , SECRowField.Perim_70 ,
          SECRowField.Area_90 , SECRowField.Perim_90 ,
          SECRowField.Area_100, SECRowField.Perim_100 };

        /// <summary>
        /// Eleven X/Y pairs in order, so BaseX_3 and BaseY_3 become point 2.
        /// </summary>
        private readonly SECRowField[] BaseCoordinateFields = new SECRowField[]
        { SECRowField.BaseX_1 , SECRowField.BaseY_1 ,
          SECRowField.BaseX_2 , SECRowField.BaseY_2 ,
          SECRowField.BaseX_3 , SECRowField.BaseY_3 ,
          SECRowField.BaseX_4 , SECRowField.BaseY_4 ,
          SECRowField.BaseX_5 , SECRowField.BaseY_5 ,
          SECRowField.BaseX_6 , SECRowField.BaseY_6 ,
          SECRowField.BaseX_7 , SECRowField.BaseY_7 ,
          SECRowField.BaseX_8 , SECRowField.BaseY_8 ,
          SECRowField.BaseX_9 , SECRowField.BaseY_9 ,
          SECRowField.BaseX_10, SECRowField.BaseY_10,
          SECRowField.BaseX_11, SECRowField.BaseY_11 };

        /// <summary>
        /// Same eleven-pair layout as the base fields, for cover coordinates.
        /// </summary>
        private readonly SECRowField[] CoverCoordinateFields = new SECRowField[]
        { SECRowField.CoverX_1 , SECRowField.CoverY_1 ,
          SECRowField.CoverX_2 , SECRowField.CoverY_2 ,
          SECRowField.CoverX_3 , SECRowField.CoverY_3 ,
          SECRowField.CoverX_4 , SECRowField.CoverY_4 ,
          SECRowField.CoverX_5 , SECRowField.CoverY_5 ,
          SECRowField.CoverX_6 , SECRowField.CoverY_6 ,
          SECRowField.CoverX_7 , SECRowField.CoverY_7 ,
          SECRowField.CoverX_8 , SECRowField.CoverY_8 ,
          SECRowField.CoverX_9 , SECRowField.CoverY_9 ,
          SECRowField.CoverX_10, SECRowField.CoverY_10,
          SECRowField.CoverX_11, SECRowField.CoverY_11 };

        #endregion

        /// <summary>
        /// Fields must exist before PopulateFields runs, or it would hit empty slots. The line must
        /// reach column 403, because every field takes a Substring of its range and Substring
        /// throws when that range passes the end of the line.
        /// </summary>
        public FenleLixSECConduitDef(string source)
        {
            InitializeFields();
            _SourceLine = source;
            PopulateFields();
        }

        /// <summary>
        /// Only the number is set, so the result is an open section (flag -1) whose dimensions stay
        /// at zero until the caller sets them.
        /// </summary>
        public FenleLixSECConduitDef(int id)
        {
            InitializeFields();
            SetFieldValue(SECRowField.ConduitNumber, id);
        }

        /// <summary>
        /// Unboxes the ConduitNumber value as int, so the cast throws if the field returns any
        /// other type.
        /// </summary>
        public int ID
        {
            get
            {
                return (int)GetFieldValue(SECRowField.ConduitNumber);
            }
        }

        public object GetFieldValue(SECRowField field)
        {
            return GetField(field).GetValue();
        }

        public void SetFieldValue(SECRowField field, object val)
        {
            GetField(field).SetValue(val);
        }

        /// <summary>
        /// Starts from 403 spaces and lets each field overwrite its own columns. Columns that no
        /// field covers, such as 7, 13-14, 40-41 and 396-399, stay blank, and every line comes out
        /// exactly 403 characters long.
        /// </summary>
        public override string ToString()
        {
            char[] untilizedChars = "".PadLeft(403, ' ').ToCharArray();

            foreach (var field in _Fields)
            {
                field.ApplyToCharArray(untilizedChars);
            }

            return new string(untilizedChars);
        }

        /// <summary>
        /// Enum value n lives in slot n - 1, the same mapping AddSecFieldData uses; a value outside
        /// 1..65 throws IndexOutOfRangeException.
        /// </summary>
        private FenleLixSECFieldData GetField(SECRowField field)
        {
            return _Fields[(int)field - 1];
        }

        /// <summary>
        /// Column ranges are 1-based and inclusive, so Width at 8-12 is five characters. Unitized
        /// fields have precision 0 for the leading dimensions and the angle, and 3 for every area,
        /// perimeter and coordinate field. OpenSectionFlag defaults to -1, so IsOpenSection stays
        /// true until the flag is set.
        /// </summary>
        private void InitializeFields()
        {
            AddIntField(SECRowField.ConduitNumber    , 1, 3, 0);
            AddTextField(SECRowField.Symbol          , 4, 6, "[ ]");
            AddUnitizedField(SECRowField.Width       , 8, 12 , DimensionType.Length, 0);
            AddUnitizedField(SECRowField.Height      , 15, 19, DimensionType.Length, 0);
            AddUnitizedField(SECRowField.ConnectionHeight, 21, 25, DimensionType.Length, 0);
            AddUnitizedField(SECRowField.SideAngle   , 27, 29, DimensionType.Angle, 0);
            // The default text is handed to the field object unchanged; whatever that object
            // prints is right-aligned in the nine columns 31-39.
            AddNullField(SECRowField.CornderSplay    , 31, 39, "0*0");

            ApplyWettedPerimeterAreaFields();
            ApplyBaseChannelFields();
            ApplyCoverFields();          

            AddIntField(SECRowField.UserProgramDef    , 400 , 401, 0);
            AddIntField(SECRowField.OpenSectionFlag   , 402 , 403, -1);
        }

        /// <summary>
        /// Each pair is a six-column area followed by a six-column perimeter, with gaps between
        /// them: Area_10 sits at 42-47, column 48 is blank, Perim_10 sits at 49-54, and 55-56 are
        /// blank before Area_30 starts at 57.
        /// </summary>
        private void ApplyWettedPerimeterAreaFields()
        {
            AddUnitizedField(SECRowField.Area_10    , 42 , 47 , DimensionType.Area, 3);
            AddUnitizedField(SECRowField.Perim_10   , 49 , 54 , DimensionType.Length, 3);
            AddUnitizedField(SECRowField.Area_30    , 57 , 62 , DimensionType.Area, 3);
            AddUnitizedField(SECRowField.Perim_30   , 64 , 69 , DimensionType.Length, 3);
            AddUnitizedField(SECRowField.Area_50    , 72 , 77 , DimensionType.Area, 3);
            AddUnitizedField(SECRowField.Perim_50   , 79 , 84 , DimensionType.Length, 3);
            AddUnitizedField(SECRowField.Area_70    , 87 , 92 , DimensionType.Area, 3);
            AddUnitizedField(SECRowField.Perim_70   , 94 , 99 , DimensionType.Length, 3);
            AddUnitizedField(SECRowField.Area_90    , 102, 107, DimensionType.Area, 3);
            AddUnitizedField(SECRowField.Perim_90   , 109, 114, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.Area_100   , 117, 122, DimensionType.Area, 3);
            AddUnitizedField(SECRowField.Perim_100  , 124, 129, DimensionType.Length, 3);
        }

        /// <summary>
        /// Unlike the area-perimeter block, coordinates are packed with no gaps, six columns each,
        /// from column 132 up to 263.
        /// </summary>
        private void ApplyBaseChannelFields()
        {
            AddUnitizedField(SECRowField.BaseX_1  , 132, 137, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseY_1  , 138, 143, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseX_2  , 144, 149, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseY_2  , 150, 155, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseX_3  , 156, 161, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseY_3  , 162, 167, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseX_4  , 168, 173, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseY_4  , 174, 179, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseX_5  , 180, 185, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseY_5  , 186, 191, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseX_6  , 192, 197, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseY_6  , 198, 203, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseX_7  , 204, 209, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseY_7  , 210, 215, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseX_8  , 216, 221, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseY_8  , 222, 227, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseX_9  , 228, 233, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseY_9  , 234, 239, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseX_10 , 240, 245, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseY_10 , 246, 251, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseX_11 , 252, 257, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.BaseY_11 , 258, 263, DimensionType.Length, 3);
        }

        /// <summary>
        /// Follows the base block directly, running from column 264 to 395.
        /// </summary>
        private void ApplyCoverFields()
        {
            AddUnitizedField(SECRowField.CoverX_1 , 264, 269, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverY_1 , 270, 275, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverX_2 , 276, 281, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverY_2 , 282, 287, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverX_3 , 288, 293, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverY_3 , 294, 299, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverX_4 , 300, 305, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverY_4 , 306, 311, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverX_5 , 312, 317, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverY_5 , 318, 323, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverX_6 , 324, 329, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverY_6 , 330, 335, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverX_7 , 336, 341, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverY_7 , 342, 347, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverX_8 , 348, 353, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverY_8 , 354, 359, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverX_9 , 360, 365, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverY_9 , 366, 371, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverX_10, 372, 377, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverY_10, 378, 383, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverX_11, 384, 389, DimensionType.Length, 3);
            AddUnitizedField(SECRowField.CoverY_11, 390, 395, DimensionType.Length, 3);           
        }

        /// <summary>
        /// True only when the flag reads exactly -1; AddNewSection writes 0 for closed sections.
        /// </summary>
        public bool IsOpenSection
        {
            get
            {
                return (int)this.GetFieldValue(SECRowField.OpenSectionFlag) == -1;
            }
        }

        public GeometryPoint[] GetBasePoints()
        {
            return GetPointsForFields(BaseCoordinateFields);
        }

        /// <summary>
        /// At most eleven points are written. Extra points are dropped, and coordinate slots beyond
        /// the given points keep their current values.
        /// </summary>
        public void SetBasePoints(GeometryPoint[] points)
        {
            this.SetPointsForFields(BaseCoordinateFields, points);
        }

        public GeometryPoint[] GetCoverPoints()
        {
            return GetPointsForFields(CoverCoordinateFields);
        }

        public void SetCoverPoints(GeometryPoint[] points)
        {
            SetPointsForFields(CoverCoordinateFields, points);
        }

        public GeometryPoint[] GetPerimeterAreaPoints()
        {
            return GetPointsForFields(AreaPerimeterFields);
        }

        /// <summary>
        /// Writes exactly six points, X to the area field and Y to the perimeter field, so the
        /// array must hold at least six entries; any extra entries are ignored.
        /// </summary>
        public void SetPerimeterAreaPoints(GeometryPoint[] points)
        {
            for (int i = 0; i < AreaPerimeterFields.Length / 2; i++)
            {
                this.SetFieldValue(AreaPerimeterFields[2 * i], points[i].X);
                this.SetFieldValue(AreaPerimeterFields[2 * i + 1], points[i].Y);
            }
        }

        /// <summary>
        /// Walks the fields two at a time and unboxes each value as double, so 22 fields yield 11
        /// points, with fields i and i+1 becoming point i/2.
        /// </summary>
        private GeometryPoint[] GetPointsForFields(SECRowField[] fields)
        {
            GeometryPoint[] points = new GeometryPoint[fields.Length / 2];
            for (int i = 0; i < fields.Length; i += 2)
            {
                var point = default(GeometryPoint);

                point.X = (double)GetFieldValue(fields[i]);
                point.Y = (double)GetFieldValue(fields[i+1]);

                points[i / 2] = point;
            }

            return points;
        }

        private void SetPointsForFields(SECRowField[] fields, GeometryPoint[] points)
        {
            // Eleven is the pair count of both the base and cover arrays; a shorter point array
            // leaves the remaining coordinate fields unchanged.
            int count = Math.Min(points.Length, 11);

            for (int i = 0; i < count; i++)
            {
                this.SetFieldValue(fields[i * 2], points[i].X);
                this.SetFieldValue(fields[1 + i * 2], points[i].Y);
            }
        }

        private void ApplyCoordinateFields(SECRowField[] fields, int startIndex)
        {           
            int i = startIndex;
            for (int j = 0; j < fields.Length; j++)
            {               
                AddUnitizedField(fields[j], i, 6, DimensionType.Length, 3);

                i += 6;
            }
        }

        private void AddNullField(SECRowField rowField, int startIndex, int stopIndex, string defaultValue)
        {
            var nullField = new Domain.SWS.FenleLixNullField(defaultValue);
            AddSecFieldData(rowField, startIndex, stopIndex, nullField);
        }

        private void AddIntField(SECRowField rowField, int startIndex, int stopIndex, int defaultValue)
        {
            var intField = new Domain.SWS.FenleLixEnumeratedField();
            intField.SetValue(defaultValue);
            AddSecFieldData(rowField, startIndex, stopIndex, intField);
        }

        private void AddTextField(SECRowField rowField, int startIndex, int stopIndex, string defaultValue)
        {
            var textField = new Domain.SWS.FenleLixTextField();
            textField.SetValue(defaultValue);
            AddSecFieldData(rowField, startIndex, stopIndex, textField);
        }

        /// <summary>
        /// No caller passes defaultVal, so every unitized field starts at zero.
        /// </summary>
        private void AddUnitizedField(SECRowField rowField, int startIndex, int stopIndex, DimensionType unit, int precision, double defaultVal = 0)
        {
            var unititzedField = new Domain.SWS.FenleLixUnitizedField(unit, precision);
            unititzedField.SetValue(defaultVal);
            AddSecFieldData(rowField, startIndex, stopIndex, unititzedField);
        }

        /// <summary>
        /// Stores the field in the slot GetField reads, its enum value minus one; a later call for
        /// the same enum value replaces the earlier entry.
        /// </summary>
        private void AddSecFieldData(SECRowField rowField, int startIndex, int length, IFenleLixField dataField)
        {
            _Fields[(int)rowField-1] = new FenleLixSECFieldData(rowField, startIndex, length, dataField);
        }

        /// <summary>
        /// Each field takes its own substring of the source line and sets its value from that text,
        /// so every slot must be filled first.
        /// </summary>
        private void PopulateFields()
        {
            Array.ForEach(_Fields, fld => fld.ReadValFromSource(_SourceLine));
        }
    }
}
