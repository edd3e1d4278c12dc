/*
 * Manages an ordered curve of station, elevation and depth points in two parallel lists: the base
 * class's list from Elements() and the typed StationElevationDepths list. Add(object[]) and Insert
 * put each new element in both, and Read, CopyFrom and non-append imports clear both before
 * refilling through Add, so a row index means the same point in each. Row accessors read the typed
 * list while Write and Clone take counts from the base side. Three unitized fields are built once
 * for presentation. Points come from XML storage, another manager, or a tab or comma delimited
 * file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.FileParser;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using StandardNumericFormatters = Syrofen.Framework.Support.StandardNumericFormatters;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    public class StationElevationDepthElementManager :SelectableObjectListManagerBase, IStationElevationDepthCurve
    {
        #region Class Data
        FieldCollection m_fields;
        /// <summary>
        /// Same three fields as m_fields, keyed by field name for lookup by Field.
        /// </summary>
        IDictionary<string, IField> m_fieldMap;
        /// <summary>
        /// Typed copy of the points, kept in step with the base element list; created on first
        /// access.
        /// </summary>
        IList<IStationElevationDepth> m_listStationElevationDepths;

        #endregion
        
        /// <summary>
        /// Fields are built here so Field and SupportedFields work before any rows exist.
        /// </summary>
        public StationElevationDepthElementManager()
        {
            InitializeFields();
        }

        /// <summary>
        /// The element from the base Add is appended to the typed list as well, which keeps both
        /// lists the same length.
        /// </summary>
        public override object Add(object[] aarrayArgs)
        {
            IStationElevationDepth stationElevationDepth = ((IStationElevationDepth)base.Add(aarrayArgs));
            StationElevationDepths.Add(stationElevationDepth);

            return stationElevationDepth;
        }

        public override int Add()
        {
            return base.Add();
        }

        /// <summary>
        /// Inserts at the same position in the typed list; a position past its end makes
        /// List.Insert throw ArgumentOutOfRangeException.
        /// </summary>
        public override object Insert(int position, object[] aarrayArgs)
        {
            IStationElevationDepth stationElevationDepth = ((IStationElevationDepth)base.Insert(position, aarrayArgs));
            StationElevationDepths.Insert(position, stationElevationDepth);

            return stationElevationDepth;
        }

        /// <summary>
        /// InitializeFields returns at once after its first run, so repeated calls return the same
        /// collection.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            InitializeFields();
            return Fields;
        }

        /// <summary>
        /// Returns null for a name that is not one of Station, Elevation or Depth instead of
        /// throwing.
        /// </summary>
        public IField Field(string name)
        {
            if (FieldMap.ContainsKey(name))
            {
                return FieldMap[name];
            }
            return null;
        }
        
        /// <summary>
        /// Row indexes the typed list, so a row outside 0 to Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public double StationAt(int row)
        {
            return StationElevationDepths[row].Station;
        }

        public double ElevationAt(int row)
        {
            return StationElevationDepths[row].Elevation;
        }

        public double DepthAt(int row)
        {
            return StationElevationDepths[row].Depth;
        }

        /// <summary>
        /// Path.GetExtension keeps the dot, so "ground.csv" gives ".csv" and goes to the comma
        /// parser; the match is case-sensitive, so ".CSV" falls to the warning and nothing is
        /// imported.
        /// </summary>
        public void Import(string filename, bool append)
        {
            switch (Path.GetExtension(filename))
            {
                case "txt":
                case ".txt":
                    ImportTabDelimitedFile(filename, append);
                    break;
                case "csv":
                case ".csv":
                    ImportCommaDelimitedFile(filename, append);
                    break;
                default:
                    MessageBoxLibrary.ShowWarning(TextManager.Current["ImportFileTypeNotSupported"], TextManager.Current["GroundProfileImport"]);
                    break;
            }
        }

        #region IStorageElement Members

        public int Id
        {
            get { return 1; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        /// <summary>
        /// Writes the row count, then one child element per row named i plus the index; for example
        /// two rows give Count="2" and children i0 and i1, each with Station, Elevation and Depth
        /// attributes.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream writeStream = (IStorageXmlWriteStream)astream;
            writeStream.WriteAttribute("Count", Count);
            for (int row = 0; row < Count; row++)
            {
                writeStream.WriteStartElement("i" + row.ToString());
                writeStream.WriteAttribute("Station", StationAt(row));
                writeStream.WriteAttribute("Elevation", ElevationAt(row));
                writeStream.WriteAttribute("Depth", DepthAt(row));
                writeStream.WriteEndElement();
            }
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream readStream = (IStorageXmlReadStream)astream;

            // Both lists are cleared so reading replaces the curve rather than appending to it.
            Elements().Clear();
            StationElevationDepths.Clear();

            int count = readStream.ReadIntAttribute("Count", 0);
            for (int row = 0; row < count; row++)
            {
                // Moves to the next row element; its name is not checked, so rows are taken in
                // document order. Missing attributes read as 0.
                readStream.NextContentNode();
                double station = readStream.ReadDoubleAttribute("Station", 0);
                double elevation = readStream.ReadDoubleAttribute("Elevation", 0);
                double depth = readStream.ReadDoubleAttribute("Depth", 0);

                // Goes through Add so the point lands in both lists; the boxed doubles match the
                // three-argument case in NewElement.
                this.Add(new object[] {station, elevation, depth});
            }
        }

        public int Version
        {
            get { return 1; }
        }

        #endregion

        #region IPostReadProcess Members

        public void PostRead()
        {
            ;
        }

        #endregion

        #region INamable and ICloneable Members

        public string Name
        {
            get
            {
                return "StationElevationDepthCurve";
            }
        }

        /// <summary>
        /// Builds new elements from the values through Add, so the clone shares no point objects
        /// and fills both of its lists. Every element is cast to StationElevationDepthElement, so
        /// any other element type throws.
        /// </summary>
        public object Clone()
        {
            StationElevationDepthElementManager stationElevationDepthElementManager = new StationElevationDepthElementManager();
            for (int count = 0; count < Elements().Count; count++)
            {
                StationElevationDepthElement stationElevationDepthElement = (StationElevationDepthElement)Elements()[count];
                stationElevationDepthElementManager.Add(new object[] { stationElevationDepthElement.Station, stationElevationDepthElement.Elevation, stationElevationDepthElement.Depth });
            }

            return stationElevationDepthElementManager;
        }

        /// <summary>
        /// Arguments of any other type are ignored. Passing this instance empties it, because its
        /// lists are cleared before the loop reads its own count.
        /// </summary>
        public void CopyFrom(object stationElevationDepthCurve)
        {
            StationElevationDepthElementManager copyFrom = stationElevationDepthCurve as StationElevationDepthElementManager;
            if (copyFrom != null)
            {
                this.Elements().Clear();
                this.StationElevationDepths.Clear();
                for (int count = 0; count < copyFrom.Elements().Count; count++)
                {
                    StationElevationDepthElement stationElevationDepthElement = (StationElevationDepthElement)copyFrom.Elements()[count];
                    this.Add(new object[] { stationElevationDepthElement.Station, stationElevationDepthElement.Elevation, stationElevationDepthElement.Depth });
                }
            }
        }
        #endregion

        #region Properties
        
        public override Type ElementType
        {
            get { return typeof(StationElevationDepthElement); }
        }
        
        public IList<IStationElevationDepth> StationElevationDepths
        {
            get
            {
                if (m_listStationElevationDepths == null)
                {
                    m_listStationElevationDepths = new List<IStationElevationDepth>();
                }

                return m_listStationElevationDepths;
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Exactly three arguments give a point from them; each must be a boxed double, since
        /// unboxing an int or a string throws InvalidCastException. Any other length gives a 0, 0,
        /// 0 point.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            if (aarrayArgs.Length == 3)  //3 == station/elevation/depth
            {
                return new StationElevationDepthElement((double)aarrayArgs[0], (double)aarrayArgs[1], (double)aarrayArgs[2]);
            }

            return new StationElevationDepthElement();
        }

        /// <summary>
        /// Overridden as a no-op, so no defaults are applied to the new row at aiPosition.
        /// </summary>
        protected override void SetDefaultValues(int aiPosition)
        {
            ;// do not set any values
        }
        #endregion

        #region Private Methods
        
        /// <summary>
        /// With append false both lists are cleared first; with append true the file's rows follow
        /// the existing ones.
        /// </summary>
        private void ImportTabDelimitedFile(string filename, bool append)
        {
            if (!append)
            {
                Elements().Clear();
                StationElevationDepths.Clear();
            }
            Parse('\t', filename);
        }

        private void ImportCommaDelimitedFile(string filename, bool append)
        {
            if (!append)
            {
                Elements().Clear();
                StationElevationDepths.Clear();
            }
            Parse(',', filename);
        }
        
        /// <summary>
        /// Reads two Double columns, Station then Elevation, from each line; depth is not in the
        /// file and is set to 0 in Import_RecordFound. Each record is added as it is found, so rows
        /// added before a failing line stay in the curve; a failure shows the parser's message and
        /// sets Continue to false.
        /// </summary>
        private void Parse(char delimiter, string filename)
        {
            TextFieldCollection textFieldCollection = new TextFieldCollection();
            textFieldCollection.Add(new TextField("Station", TypeCode.Double));
            textFieldCollection.Add(new TextField("Elevation", TypeCode.Double));
 
            TextFieldParser textFieldParser = new TextFieldParser(filename);
            textFieldParser.Delimeter = delimiter;
            textFieldParser.RemoveBlanks = true;
            textFieldParser.TextFields = textFieldCollection;
            textFieldParser.RecordFound += Import_RecordFound;
            textFieldParser.RecordFailed += delegate(ref int CurrentLineNumber, string LineText, string ErrorMessage, ref bool Continue)
            {
                MessageBoxLibrary.ShowWarning(ErrorMessage, TextManager.Current["GroundProfileImport"]);
                Continue = false;
            };
            textFieldParser.ParseFile();
        }

        /// <summary>
        /// Runs only while both field holders are null, so the fields are built once. All three
        /// fields use feet and a default of 0.0; Station and Depth share the DistanceVertical
        /// formatter name, Elevation uses ElevationVertical, each lower-cased.
        /// </summary>
        private void InitializeFields()
        {
            if (m_fields == null && m_fieldMap == null)
            {
                m_fields = new FieldCollection(3);
                m_fieldMap = new Dictionary<string, IField>(3);

                IAttributeDefinition attributeDefinition = null;
                IField field = null;
                
                //Station Field
                attributeDefinition = new DisconnectedAttributeDefinition("Station", typeof(double),
                    StandardNumericFormatters.DistanceVertical.ToString().ToLowerInvariant(),
                    Unit.Feet, 
                    ChoiceValidaterFactory.Current.None(),
                    "StationElevationDepth_Station",
                    string.Empty,
                    string.Empty, 0.0);

                field = new UnitizedObjectListAttributeModel(attributeDefinition, this, attributeDefinition.Name);
                Fields.Add(field);
                // FieldMap keys come from field.Name, which is what Field looks up.
                FieldMap.Add(field.Name, field);

                //Elevation Field
                attributeDefinition = new DisconnectedAttributeDefinition("Elevation", typeof(double),
                    StandardNumericFormatters.ElevationVertical.ToString().ToLowerInvariant(),
                    Unit.Feet,
                    ChoiceValidaterFactory.Current.None(),
                    "StationElevationDepth_Elevation",
                    string.Empty,
                    string.Empty, 0.0);

                field = new UnitizedObjectListAttributeModel(attributeDefinition, this, "Elevation");
                Fields.Add(field);
                FieldMap.Add(field.Name, field);

                //Depth Field
                attributeDefinition = new DisconnectedAttributeDefinition("Depth", typeof(double),
                   StandardNumericFormatters.DistanceVertical.ToString().ToLowerInvariant(),
                   Unit.Feet, 
                   ChoiceValidaterFactory.Current.None(),
                    "StationElevationDepth_Depth",
                    string.Empty,
                    string.Empty, 0.0);

                field = new UnitizedObjectListAttributeModel(attributeDefinition, this, "Depth");
                Fields.Add(field);
                FieldMap.Add(field.Name, field);
            }
            
        }
        #endregion

        #region Private Properties
        
        private FieldCollection Fields
        {
            get { return m_fields; }
        }
        
        private IDictionary<string, IField> FieldMap
        {
            get { return m_fieldMap; }
        }
        
        #endregion

        #region Event Handles
        
        /// <summary>
        /// The (double) casts rely on the Double type codes set in Parse; column 0 becomes station
        /// and column 1 elevation, and depth is always 0.
        /// </summary>
        private void Import_RecordFound(ref int CurrentLineNumber, TextFieldCollection TextFields)
        {
            Add(new object[] { (double)TextFields[0].Value, (double)TextFields[1].Value, 0.00 });
        }

        #endregion
    }
}
