/*
 * Builds an EPANET file in memory from field values pushed by the exporter and writes it out on
 * Close. Open creates the file, and SetExporter picks SI or US target units from the coordinate
 * display unit. Each Add or Set*FieldValue call goes through SetFieldValueBasic, which keeps a
 * cursor of current section, item, element ID and field, and writes the value into a public field
 * of the section's item object by reflection. AddBasic creates items and remembers them per
 * section by element ID, so later values for the same element find the newest item again. Close
 * writes the file and resets working units on three control managers.
 */
#region Using directives

using System;
using System.Reflection;
using System.Collections;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Idaho.Importer.Epanet;

#endregion

namespace Syrofen.Idaho.Exporter.Epanet
    {
    public sealed class EpanetExporterDataTarget : ExporterDataTargetBase
        {
        private string m_fileName;
        private EpanetFile m_epanetFile;
        /// <summary>
        /// Element ID of the item the cursor points at. SetFieldValueBasic compares it with each
        /// incoming ID to decide whether to look the item up again.
        /// </summary>
        private int m_currentItemID;
        private object m_currentItem;
        /// <summary>
        /// Section whose reflected field map is held in m_currentFieldInfoDic; null until the first
        /// Add or set call.
        /// </summary>
        private string m_currentSectionName;
        private string m_currentFieldName;
        /// <summary>
        /// Maps field name to FieldInfo for the public fields of the current section's item type;
        /// rebuilt by UpdateCurrentCaches.
        /// </summary>
        private IDictionary m_currentFieldInfoDic;
        /// <summary>
        /// Holds two kinds of entries. AddBasic stores per-section tables mapping element ID to
        /// item under the section name, and SetStartStopNodesForDirectedNode stores start/stop node
        /// Pairs under a directed node ID.
        /// </summary>
        private IDictionary m_startStopNodesForDirectedNodeDic;
        private IDictionary m_sectionToIDItemMapDic;
        private EpanetExporterDataSource m_dataSource;
        /// <summary>
        /// Set by SetExporter together with m_unitsAreSI, and read by GetTargetUnit.
        /// </summary>
        private Unit m_flowUnit;
        private bool m_unitsAreSI;

        public EpanetExporterDataTarget()
            {
            m_startStopNodesForDirectedNodeDic = new Hashtable();
            m_sectionToIDItemMapDic = new Hashtable();
            }

        #region ExporterDataTargetBase methods
        /// <summary>
        /// managerAttributes is not read. The new item is registered under suggestedID in its
        /// section and becomes the cursor, and the suggested ID is returned unchanged as the target
        /// ID.
        /// </summary>
        public sealed override int Add(IDictionary managerAttributes, IDictionary fieldAttributes, int suggestedID)
            {
            string sectionName = (string)fieldAttributes["sourcesection"];
            m_currentItem = AddBasic(sectionName, suggestedID);
            UpdateCurrentCaches(sectionName);
            m_currentItemID = suggestedID;
            return suggestedID;
            }

        public sealed override void SetAlternativeFieldValue(int sourceElement, object value, int sourceAlternativeID, IDictionary fieldAttributes)
            {
            SetFieldValueBasic(sourceElement, fieldAttributes, value);
            }

        public sealed override void SetSupportElementFieldValue(int sourceElementID, object value, IDictionary fieldAttributes)
            {
            SetFieldValueBasic(sourceElementID, fieldAttributes, value);
            }

        public sealed override void SetModelingElementFieldValue(int sourceElementID, object value, IDictionary fieldAttributes)
            {
            SetFieldValueBasic(sourceElementID, fieldAttributes, value);
            }

        /// <summary>
        /// Setting m_currentItemID first means the ID comparison in SetFieldValueBasic cannot move
        /// the cursor here. Only "sourceadditem", a section change or a field change can reposition
        /// it.
        /// </summary>
        public sealed override void SetSystemRecordFieldValue(int sourceAlternativeID, object value, IDictionary fieldAttributes)
            {
            m_currentItemID = sourceAlternativeID;
            SetFieldValueBasic(sourceAlternativeID, fieldAttributes, value);
            }

        /// <summary>
        /// Starts an empty EPANET file that Close writes to fileName.
        /// </summary>
        public sealed override void Open(string fileName)
            {
            m_fileName = fileName;
            // Add, every set call and Close all use m_epanetFile, so Open must run before any of
            // them.
            m_epanetFile = new EpanetFile();
            }

        public sealed override void Close()
            {
            // The file is written before the control managers are touched, so an exception from
            // Write leaves their working units as they were.
            m_epanetFile.Write(m_fileName);

            IControlManager cmf = base.Exporter.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager) as IControlManager;
            IControlManager ct = base.Exporter.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager) as IControlManager;
            IControlManager ctd = base.Exporter.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager) as IControlManager;

            // Working units are reset only when all three managers are found and implement
            // IControlManager; otherwise none is reset.
            if (cmf != null && ct != null && ctd != null)
                {
                cmf.ResetWorkingUnits();
                ct.ResetWorkingUnits();
                ctd.ResetWorkingUnits();
                }
            }

        /// <summary>
        /// Before SetExporter runs, m_flowUnit and m_unitsAreSI hold their default values.
        /// SI-dependent dimensions pick the metric unit when m_unitsAreSI is true; for example,
        /// Pressure gives MetersOfH2O in SI and PSI otherwise. A dimension not listed throws
        /// IndexOutOfRangeException with a localized message.
        /// </summary>
        public Unit GetTargetUnit(Dimension dimension)
            {
            if (dimension == Dimension.Flow) return m_flowUnit;
            if (dimension == Dimension.Length) return m_unitsAreSI ? Unit.Meters : Unit.Feet;
            if (dimension == Dimension.Unitless) return Unit.UnitlessUnit;
            if (dimension == Dimension.Time) return Unit.Hours;
            if (dimension == Dimension.Percent) return Unit.PercentPercent;
            if (dimension == Dimension.Volume) return m_unitsAreSI ? Unit.CubicMeters : Unit.CubicFeet;
            if (dimension == Dimension.Velocity) return m_unitsAreSI ? Unit.MetersPerSecond : Unit.VelocityFeetPerSecond;
            if (dimension == Dimension.Power) return m_unitsAreSI ? Unit.Kilowatts : Unit.Horsepower;
            if (dimension == Dimension.Pressure) return m_unitsAreSI ? Unit.MetersOfH2O : Unit.PSI;
            if (dimension == Dimension.Concentration) return Unit.MilligramsPerLiter;
            if (dimension == Dimension.Diffusivity) return m_unitsAreSI ? Unit.SquareMetersPerSecond : Unit.SquareFeetPerSecond;
            if (dimension == Dimension.NthOrderBulkReactionRate) return Unit.MilligramsPerLiterNPerDay;
            if (dimension == Dimension.ZeroOrderSurfaceReactionRate) return m_unitsAreSI ? Unit.MilliGramsPerSquareMeterPerDay : Unit.MilliGramsPerSquareFeetPerDay;
            if (dimension == Dimension.SurfaceReactionRate) return m_unitsAreSI ? Unit.MetersPerDay : Unit.FeetPerDay;
            // Pairs the flow unit with the pressure unit. LitersPerSecond gives
            // LitersPerSecondPerMetersOfH2O and GPM gives GPMPerPSI; a flow unit not listed falls
            // back to CFSPerPSI.
            if (dimension == Dimension.EmitterCoefficient)
                {
                if (m_flowUnit == Unit.GPM) return Unit.GPMPerPSI;
                if (m_flowUnit == Unit.CFS) return Unit.CFSPerPSI;
                if (m_flowUnit == Unit.MGD) return Unit.MGDPerPSI;
                if (m_flowUnit == Unit.LitersPerSecond) return Unit.LitersPerSecondPerMetersOfH2O;
                if (m_flowUnit == Unit.LitersPerMinute) return Unit.LitersPerMinutePerMetersOfH2O;
                if (m_flowUnit == Unit.CubicMetersPerHour) return Unit.CubicMetersPerHourPerMetersOfH2O;
                if (m_flowUnit == Unit.CubicMetersPerDay) return Unit.CubicMetersPerDayPerMetersOfH2O;
                else return Unit.CFSPerPSI;
                }
            if (dimension == Dimension.Area) return m_unitsAreSI ? Unit.SquareMeters : Unit.SquareFeet;
            if (dimension == Dimension.MassRate) return Unit.MilliGramsPerMinute;
            throw new IndexOutOfRangeException(TextManager.Current["hwd.error.UnrecognizedDimension", new string[] { dimension.Label }]);
            }

        public sealed override void SetExporter(object exporter)
            {
            base.SetExporter(exporter);

            Domain.DataExchange.Exporter exporterDomain =  (Domain.DataExchange.Exporter)exporter;
            // The cast throws unless the exporter's data source is an EpanetExporterDataSource.
            // SetFieldValueBasic later uses it to fetch element labels.
            m_dataSource = (EpanetExporterDataSource)exporterDomain.ImporterDataSource;
            LengthUnit coordinateDisplayUnitLU;

            // Any exception while reading the coordinate display unit falls back to feet, which
            // selects US units.
            try
                {
                coordinateDisplayUnitLU = (LengthUnit)base.Exporter.NumericPresentationManager["coordinate"].DisplayUnit.EnumValue;
                }
            catch (Exception)
                {
                coordinateDisplayUnitLU = LengthUnit.Feet;
                }
            // Meters, miles, kilometers and millimeters select liters per second and SI. Every
            // other length unit selects gallons per minute and US units.
            switch (coordinateDisplayUnitLU)
                {
                case LengthUnit.Meters:
                case LengthUnit.Miles:
                case LengthUnit.Kilometers:
                case LengthUnit.Millimeters:
                    {
                    m_flowUnit = Unit.LitersPerSecond;
                    m_unitsAreSI = true;
                    break;
                    }
                default:
                    {
                    m_flowUnit = Unit.GPM;
                    m_unitsAreSI = false;
                    break;
                    }
                }
            }


        #endregion

        #region Epanet importer specific helper methods
        public Pair GetStartStopNodesForDirectedNode(string directedNodeID)
            {
            // An ID never passed to SetStartStopNodesForDirectedNode finds no entry, and the
            // Hashtable lookup yields null.
            return (Pair) m_startStopNodesForDirectedNodeDic[directedNodeID];
            }

        public void SetStartStopNodesForDirectedNode(string directedNodeID, string startNode, string stopNode)
            {
            // Stored in the same table as AddBasic's per-section maps, keyed by the directed node
            // ID. A second call for the same ID replaces the pair.
            m_startStopNodesForDirectedNodeDic[directedNodeID] = new Pair(startNode, stopNode);
            }
        #endregion

        #region EpanetExporterDataTarget methods

        public object AddNewItem(string sectionName)
            {
            // Adds to the file without registering the item in the per-section ID map or moving
            // the cursor, so GetCachedItem cannot find it.
            return m_epanetFile.AddNewItem(sectionName);
            }


        /// <summary>
        /// Moves the current element to another section. The old section's last item and its ID
        /// mapping are removed, then a new item with the same ID is added to newSectionName and
        /// becomes the cursor. Values already written to the removed item are not copied to the new
        /// one.
        /// </summary>
        public void ChangeLastItemSection(int sourceElementID, string oldSectionName, string newSectionName)
            {
            // oldSectionName must already have had an item added through AddBasic; otherwise this
            // lookup is null and the Remove call below throws.
            IDictionary startStopNodesForDirectedNodeDic = (IDictionary) m_startStopNodesForDirectedNodeDic[oldSectionName];

            m_epanetFile.RemoveLastItem(oldSectionName);
            startStopNodesForDirectedNodeDic.Remove(sourceElementID);

            m_currentItem = AddBasic(newSectionName, sourceElementID);
            UpdateCurrentCaches(newSectionName);
            m_currentItemID = sourceElementID;
            }

        public IList GetValuesForSection(string sectionName)
            {
            return m_epanetFile.GetValuesForSection(sectionName);
            }

        public bool AreUnitsSI
            {
            get { return m_unitsAreSI; }
            }
        #endregion

        #region Protected properties
        protected sealed override string MapDriverResourceName
            {
            get { return "Syrofen.Water.DataExchange.EpanetExporter.MapDriver.xml"; }
            }
        #endregion

        #region Private helper methods
        /// <summary>
        /// Picks the item to write into, then writes value into the item field named by
        /// "sourcefield". With "sourceadditem" a new item is always created. Otherwise the cursor
        /// moves to the cached item only when the element ID, section or field name differs from
        /// the last call, and the field check is skipped when "sourcedonotmovecursor" is set.
        /// </summary>
        private void SetFieldValueBasic(int sourceElementID, IDictionary fieldAttributes, object value)
            {
            string sectionName = (string)fieldAttributes["sourcesection"];
            string fieldName = (string)fieldAttributes["sourcefield"];
            // A non-null "sourcearrayindex" writes into one slot of an array-valued field instead
            // of replacing the whole field.
            string pair1Str = (string)fieldAttributes["sourcearrayindex"];
            string doNotMoveCursorStr = (string)fieldAttributes["sourcedonotmovecursor"];

            if (fieldAttributes["sourceadditem"] != null)
                {
                m_currentItem = AddBasic(sectionName, sourceElementID);
                UpdateCurrentCaches(sectionName);
                // When "sourceadditemidfield" names a field, the new item's ID field is filled
                // from the element label, optionally passed through "sourceadditemidformat".
                string sourceAddItemIDField = (string)fieldAttributes["sourceadditemidfield"];
                if (sourceAddItemIDField != null)
                    {
                    FieldInfo currentFieldInfo = (FieldInfo)m_currentFieldInfoDic[sourceAddItemIDField];
                    string sourceElementIDStr = m_dataSource.GetElementLabel(sourceElementID);
                    string sourceAddItemIDFormat = (string)fieldAttributes["sourceadditemidformat"];
                    if (sourceAddItemIDFormat != null)
                        {
                        // Example: format "J-[id]" becomes "J-{0}", and label "12" then yields
                        // "J-12". Invariant culture keeps the result the same on every locale.
                        sourceAddItemIDFormat = sourceAddItemIDFormat.Replace("[id]", "{0}");
                        sourceElementIDStr = string.Format(CultureInfo.InvariantCulture, sourceAddItemIDFormat, sourceElementIDStr);
                        }
                    currentFieldInfo.SetValue(m_currentItem, sourceElementIDStr);
                    }
                }
            else if (sourceElementID != m_currentItemID ||
                     !sectionName.Equals(m_currentSectionName) ||
                     (doNotMoveCursorStr == null && !fieldName.Equals(m_currentFieldName)))
                {
                UpdateCurrentCaches(sectionName);
                // GetCachedItem returns the item most recently added for this ID in the section,
                // since AddBasic overwrites earlier entries.
                m_currentItem = GetCachedItem(sectionName, sourceElementID);
                }

            // The cursor records this call even when the keyword branch below returns without
            // writing.
            m_currentItemID = sourceElementID;
            m_currentFieldName = fieldName;

            string keyword = (string)fieldAttributes["sourcekeyword"];
            // For a keyword field, a non-null value also stores the upper-cased keyword in the
            // item's "Keyword" field. A null value removes the section's last item, unless
            // "sourcedonotmovecursor" is set, and writes nothing.
            if (keyword != null)
                {
                if (value == null)
                    {
                    if (doNotMoveCursorStr == null) m_epanetFile.RemoveLastItem(sectionName);
                    return;
                    }
                else
                    {
                    FieldInfo currentKeywordFieldInfo = (FieldInfo)m_currentFieldInfoDic["Keyword"];
                    currentKeywordFieldInfo.SetValue(m_currentItem, keyword.ToUpper());
                    }
                }

            FieldInfo currentFieldInfo2 = (FieldInfo)m_currentFieldInfoDic[fieldName];
            if (pair1Str == null)
                {
                currentFieldInfo2.SetValue(m_currentItem, value);
                }
            else
                {
                // The array is created on first use with four string slots. int.Parse throws on a
                // non-numeric index, and SetValue throws for an index outside 0 to 3 on a newly
                // created array.
                Array currentAsArray = (Array)currentFieldInfo2.GetValue(m_currentItem);
                if (currentAsArray == null)
                    {
                    currentAsArray = new string[4];
                    currentFieldInfo2.SetValue(m_currentItem, currentAsArray);
                    }
                currentAsArray.SetValue(value, int.Parse(pair1Str));
                }
            }

        /// <summary>
        /// Field lookups are rebuilt only when the section changes. The section name must match a
        /// type named "Syrofen.Idaho.Importer.Epanet.&lt;section&gt;Item" in the executing
        /// assembly.
        /// </summary>
        private void UpdateCurrentCaches(string sectionName)
            {
            if (!sectionName.Equals(m_currentSectionName))
                {
                m_currentSectionName = sectionName;

                // Type.GetType returns null when the assembly has no such type, and the GetFields
                // call then throws. GetFields lists only public fields, so only those can be
                // written.
                FieldInfo[] fieldInfos = (Assembly.GetExecutingAssembly().GetType("Syrofen.Idaho.Importer.Epanet." + sectionName + "Item").GetFields());
                m_currentFieldInfoDic = new Hashtable(fieldInfos.Length);
                for (int i = 0; i < fieldInfos.Length; i++)
                    {
                    FieldInfo aFieldInfo = fieldInfos[i];
                    m_currentFieldInfoDic[aFieldInfo.Name] = aFieldInfo;
                    }
                }
            }

        /// <summary>
        /// The section's ID table is created on first use. Adding a second item with the same ID
        /// replaces the mapping, so GetCachedItem afterwards returns the newer item; the older one
        /// stays in the file.
        /// </summary>
        private object AddBasic(string sectionName, int id)
            {
            IDictionary startStopNodesForDirectedNodeDic = (IDictionary) m_startStopNodesForDirectedNodeDic[sectionName];
            if (startStopNodesForDirectedNodeDic == null)
                {
                startStopNodesForDirectedNodeDic = new Hashtable();
                m_startStopNodesForDirectedNodeDic[sectionName] = startStopNodesForDirectedNodeDic;
                }

            object epanetItem = m_epanetFile.AddNewItem(sectionName);
            startStopNodesForDirectedNodeDic[id] = epanetItem;
            return epanetItem;
            }

        private object GetCachedItem(string sectionName, int id)
            {
            // The section must already have had an item added through AddBasic; otherwise this
            // table is null and the indexer call throws.
            IDictionary startStopNodesForDirectedNodeDic = (IDictionary) m_startStopNodesForDirectedNodeDic[sectionName];
            return startStopNodesForDirectedNodeDic[id];
            }

        /// <summary>
        /// The three overloads chain from dimension to target unit to unit index, so a field can be
        /// switched to the export's unit for its dimension. The field must implement
        /// IUnitizedField, or the cast throws.
        /// </summary>
        private void SetWorkingUnitIndex(IField unitizedField, UnitConversionManager.UnitIndex unitIndex)
            {
            ((IUnitizedField)unitizedField).WorkingUnitIndex = unitIndex;
            }

        private void SetWorkingUnitIndex(IField unitizedField, Unit unit)
            {
            SetWorkingUnitIndex(unitizedField, UnitConversionManager.Current.UnitIndexFor(unit));
            }

        private void SetWorkingUnitIndex(IField unitizedField, Dimension dimension)
            {
            SetWorkingUnitIndex(unitizedField, GetTargetUnit(dimension));
            }
        #endregion
        }
    }
