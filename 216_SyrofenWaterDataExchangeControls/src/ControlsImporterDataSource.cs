/*
 * Imports a controls file into a project, acting as an importer data source. Open parses the file
 * in the chosen FileFormat. The overridden query methods answer the importer's requests for IDs
 * and field values by reading section rows, which are turned into integer IDs through
 * string-to-integer maps and per-section caches. BeforeImport, AddUnits, AddLogicalControls,
 * AddControlsets and AfterImport write control, condition, action and control set support elements
 * directly. Rule lines are grouped per SIMPLE or LOGICAL header and split into IF, THEN, ELSE and
 * PRIORITY parts, with braced groups parsed recursively. Reference tokens are registered in a
 * cache so later lines can point at earlier conditions, actions and controls, and Close restores
 * field units and clears the static ID state.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
#endregion

namespace Syrofen.Water.DataExchange.Controls
{
    /// <summary>
    /// <see cref="IImporterDataSource"/> implementation that extracts data from
    /// a controls file.
    /// </summary>
    public class ControlsImporterDataSource : ImporterDataSourceBase
    {
        #region Static Fields

        /// <summary>
        /// Static mapping between unique Controls file labels and Int32 IDs.
        /// </summary>
        private static Dictionary<string, Int32> StringToInt32Map;

        /// <summary>
        /// ID to assign to next new object.
        /// </summary>
        private static Int32 NextID;

        #endregion



        #region Fields

        /// <summary>
        /// Cache of object IDs assigned to ReferenceIDs.
        /// </summary>
        private IDictionary<string, ReferenceInfo> m_sourceIDToAssignedIdCache;

        /// <summary>
        /// Cache linking unitized fields to the current working units prior to
        /// data import.
        /// </summary>
        private IDictionary<IEditField, UnitConversionManager.UnitIndex> m_unitizedFieldToToWorkingUnitIndex = new Dictionary<IEditField, UnitConversionManager.UnitIndex>(19);

        /// <summary>
        /// Holds the single-ID collection built per alternative type, so repeated
        /// BaseAlternativeIDs calls for one type return the same collection object instead of
        /// building a new one each time.
        /// </summary>
        private IDictionary<string, HmIDCollection> m_alternativeIDsCache = new Dictionary<string, HmIDCollection>();

        /// <summary>
        /// Maps formatter names to unit indexes.
        /// </summary>
        private IDictionary<string, UnitConversionManager.UnitIndex> m_numericFormatterToWorkingUnitIndex;

        /// <summary>
        /// Maps an uppercased section name to a dictionary from integer element ID to that
        /// section's row object. GetSectionByIDDic fills it, and GetSectionItem and
        /// GetFieldValueForBasic read rows through it.
        /// </summary>
        private IDictionary m_sectionsByIDDic = new Hashtable();

        /// <summary>
        /// Maps an uppercased section name to the HmIDCollection built by GetSectionIDs. It is the
        /// list side of the same ID generation whose dictionary side lives in m_sectionsByIDDic.
        /// </summary>
        private IDictionary m_sectionsByIDList = new Hashtable();

        /// <summary>
        /// Maps a section name, used exactly as passed in and not uppercased, to a dictionary from
        /// integer ID to an ArrayList of every row that shares that ID. Used when a field attribute
        /// names a source collection.
        /// </summary>
        private IDictionary m_sectionByCollectionDic = new Hashtable();

        /// <summary>
        /// Created lazily by the CompositeConditionIDs property; both its keys and its values are
        /// integer IDs.
        /// </summary>
        private IDictionary<Int32, Int32> m_compositeConditionIDs;

        /// <summary>
        /// Maps string IDs to integer IDs for JUNCTION, RESERVOIR and TANK rows together, so the
        /// three node sections share one lookup. ReadKeyword and GetFieldValueForBasic use it when
        /// the referenced section is "Nodes".
        /// </summary>
        private IDictionary m_nodeStrToInt32IDMap = new Hashtable();

        /// <summary>
        /// Works like the node map but is shared by PIPE, VALVE, PUMP and STATUS rows. It is
        /// consulted when the referenced section is "Links".
        /// </summary>
        private IDictionary m_linkStrToInt32IDMap = new Hashtable();

        /// <summary>
        /// Maps an uppercased section name to that section's own string-to-integer map, for every
        /// section not covered by the node and link maps. An entry appears the first time
        /// GetSectionStringToInt32Dic sees rows in that section.
        /// </summary>
        private IDictionary m_sectionsStrToInt32IDMaps = new Hashtable();

        /// <summary>
        /// Read by GetFieldInfoDic as a per-section lookup from field name to FieldInfo.
        /// </summary>
        private IDictionary m_typeFieldsCache = new Hashtable();

        /// <summary>
        /// Holds the parsed controls file. Open loads it, and every section query reads its rows
        /// through GetValuesForSection.
        /// </summary>
        private ControlsFile m_file = new ControlsFile();

        /// <summary>
        /// Created on first use by the ElementLabelResolver property, because it needs the
        /// importer's domain data set.
        /// </summary>
        private ElementLabelResolver m_elementLabelResolver;

        /// <summary>
        /// Holds the path passed to the last successful Open; Close sets it back to null.
        /// </summary>
        private string m_fileName;

        /// <summary>
        /// Set through the FileFormat property before Open, which hands it to the file loader.
        /// AddControlsets also checks it to handle the tab-delimited layout.
        /// </summary>
        private FileFormat m_fileFormat;

        /// <summary>
        /// The prefix for alternative IDs.
        /// </summary>
        private const string AlternativePrefix = "A~";

        /// <summary>
        /// The prefix for calculationOptions IDs.
        /// </summary>
        private const string CalculationOptionsPrefix = "C~";

        /// <summary>
        /// The prefix for scenario IDs.
        /// </summary>
        private const string ScenarioPrefix = "S~";

        /// <summary>
        /// The prefix for LogicalControl label and IDs.
        /// </summary>
        private const string LogicalControlPrefix = "LC";

        /// <summary>
        /// The prefix for condition label and IDs.
        /// </summary>
        private const string ControlConditionPrefix = "C";

        /// <summary>
        /// The prefix for action label and IDs.
        /// </summary>
        private const string ControlActionPrefix = "A";

        /// <summary>
        /// The prefix for composite condition label and IDs.  Doesn't
        /// conflict with ControlConditionPrefix and ControlActionPrefix
        /// because CompositePrefixs are two characters and ControlPrefixs are
        /// one character.
        /// </summary>
        private const string CompositeConditionPrefix = "CC";

        /// <summary>
        /// The prefix for composite action label and IDs.
        /// </summary>
        private const string CompositeActionPrefix = "AA";

        /// <summary>
        /// The EpaNet2Engine implementation ID.
        /// </summary>
        private const int EpanetEngineTypeID = -1304441024;

        /// <summary>
        /// The pattern is not anchored, so IsMatch succeeds for any token containing one or two of
        /// the letters A, C or L directly followed by digits, such as "C12", "AA3" or "LC7", even
        /// when other text surrounds that run.
        /// </summary>
        private Regex m_referenceRegex = new Regex(@"(?<prefix>[ACL]{1,2})(?<id>\d+)"); //C|A|CC|AA|LC then immediatly followed by one or more digits.


        #endregion



        #region Pubic Methods

        /// <summary>
        /// Does no work. The file, the caches and the static ID state are set up later by Open and
        /// BeforeImport.
        /// </summary>
        public ControlsImporterDataSource()
        { }

        /// <summary>
        /// Restores current working units.
        /// </summary>
        public override void Close()
        {
            // The reference cache is created in BeforeImport, so it is released here and built
            // again on the next import.
            DisposeLibrary.SafeDispose(ref m_sourceIDToAssignedIdCache);

            // Puts back every working unit that SetUnitizedFieldValue switched to the file's
            // units, so project fields show values in their own units again.
            RestoreUnitizedFieldsWorkinUnitIndex();
            m_fileName = null;
            // The ID map and counter are static and shared by all instances. After this, GetID
            // cannot be used until Open creates a new map.
            StringToInt32Map = null;
            NextID = 0;
        }

        /// <summary>
        /// No alternative has children here, so each call returns a new empty collection.
        /// </summary>
        public override HmIDCollection GetAlternativeChildrenIDs(int baseID)
        {
            return new HmIDCollection();
        }

        /// <summary>
        /// No scenario has children, so each call returns a new empty collection.
        /// </summary>
        public override HmIDCollection GetScenarioChildrenIDs(int baseID)
        {
            return new HmIDCollection();
        }

        /// <summary>
        /// The scenario ID is ignored. The ID is the string hash of "A~" plus the type name, so one
        /// type name always gives the same ID within a process. BaseAlternativeIDs relies on this
        /// to produce matching IDs.
        /// </summary>
        public override int GetAlternativeID(int sourceScenarioID, string alternativeType)
        {
            return (AlternativePrefix + alternativeType).GetHashCode();
        }

        /// <summary>
        /// Only the engine name "EpaNetEngine" yields an ID, the hash of "C~1". Any other engine
        /// gets 0, and the scenario ID is ignored. ModelingElementIDs obtains the same value by
        /// calling this method.
        /// </summary>
        public override int GetCalculationOptionsID(int sourceScenarioID, string engineTypeName)
        {
            if (engineTypeName == "EpaNetEngine")
                return (CalculationOptionsPrefix + "1").GetHashCode();

            return 0;
        }

        /// <summary>
        /// Every alternative type is accepted, and each one gets exactly one base alternative from
        /// BaseAlternativeIDs.
        /// </summary>
        public override bool SupportsAlternativeType(string alternativeType)
        {
            return true;
        }

        /// <summary>
        /// There are no derived alternatives, so the full list equals the base list.
        /// </summary>
        public override HmIDCollection AlternativeIDs(string alternativeType)
        {
            return BaseAlternativeIDs(alternativeType);
        }

        /// <summary>
        /// On the first request for a type, builds a collection holding the single hashed
        /// alternative ID and caches it. Later calls for that type return the cached collection.
        /// </summary>
        public override HmIDCollection BaseAlternativeIDs(string alternativeType)
        {
            HmIDCollection ids;
            if (m_alternativeIDsCache.TryGetValue(alternativeType, out ids) == false)
            {
                int baseID = GetAlternativeID(1, alternativeType);
                ids = new HmIDCollection();

                ids.Add(baseID);
                m_alternativeIDsCache.Add(alternativeType, ids);
            }

            return ids;
        }

        public override HmIDCollection DomainElementIDs(DomainElementType domainElementType)
        {
            // Note this is used for, and only for, making backing field IDs.
            return new HmIDCollection();
        }

        /// <summary>
        /// Returns a collection with the ID for the base scenario.
        /// </summary>
        public override HmIDCollection BaseScenarioIDs()
        {
            // Hashing "S~1" gives one fixed base scenario ID. The collection is rebuilt on each
            // call but always holds that same single value.
            int baseID = (ScenarioPrefix + "1").GetHashCode();
            HmIDCollection ids = new HmIDCollection();
            ids.Add(baseID);

            return ids;
        }

        /// <summary>
        /// Only the calculation options subtype that matches EpanetEngineTypeID produces an ID, the
        /// same one GetCalculationOptionsID returns. Every other type or subtype gets an empty
        /// collection.
        /// </summary>
        public override HmIDCollection  ModelingElementIDs(ModelingElementType type, int subTypeID)
        {
 	         HmIDCollection ids = new HmIDCollection();

            if (type == ModelingElementType.CalculationOptions && subTypeID == EpanetEngineTypeID)
                ids.Add(GetCalculationOptionsID(1, "EpaNetEngine"));

            return ids;
        }
        #region SuppportElementIDs

        /// <summary>
        /// Creates section ID cache as side effect.
        /// </summary>
        public override HmIDCollection SupportElementIDs(IDictionary managerAttributes)
        {
            // The "type" attribute names the support element type, and "sourcetype" decides which
            // ID generator is used.
            string sourceType = (string)managerAttributes["sourcetype"];
            string type = (string)managerAttributes["type"];
            // Maps the support element type and the source type to the file section that holds the
            // rows for that type.
            string sectionName = ControlsLibrary.GetSectionNameForSupportElementType((SupportElementType)m_importer.DomainDataSet.DomainDataSetType().SupportElementType(type).Id, sourceType);

            // With no source type the generic generator is used; otherwise a ControlsIDGenerator
            // is built for the type. If that generator reports itself as not cacheable, both
            // section caches are rebuilt on each call.
            GenericIDGenerator idGenerator = (sourceType == null) ? new GenericIDGenerator() : new ControlsIDGenerator(type);
            // Called only for its effect of filling m_sectionsByIDDic for this section, so later
            // field lookups by element ID find rows keyed by the IDs returned here.
            GetSectionByIDDic(sectionName, idGenerator); // creates cache as side effect.
            return GetSectionIDs(sectionName, idGenerator);
        }

        #endregion

        public override bool IsAlternativeValueLocal(int sourceElementID, int sourceAlternativeID, IDictionary fieldAttributes)
        {
            // All values are local in this plugin.
            return true;
        }

        /// <summary>
        /// The alternative ID is ignored because there is only the base alternative. The value
        /// comes straight from the file row for the element.
        /// </summary>
        public override object GetAlternativeFieldValueFor(int sourceElementID, int sourceAlternativeID, IDictionary fieldAttributes)
        {
            return GetFieldValueForBasic(sourceElementID, fieldAttributes);
        }

        /// <summary>
        /// Support element values use the same section lookup as alternative values, keyed by the
        /// element IDs that SupportElementIDs produced.
        /// </summary>
        public override object GetSupportElementFieldValueFor(int sourceElementID, IDictionary fieldAttributes)
        {
            return GetFieldValueForBasic(sourceElementID, fieldAttributes);
        }

        /// <summary>
        /// Modeling element values, such as calculation options, also go through the shared section
        /// lookup.
        /// </summary>
        public override object GetModelingElementFieldValueFor(int sourceElementID, IDictionary fieldAttributes)
        {
            return GetFieldValueForBasic(sourceElementID, fieldAttributes);
        }

        public override bool IsSystemRecordValueLocal(int sourceAlternativeID, IDictionary fieldAttributes)
        {
            // All values should be local in this plugin.
            return true;
        }

        /// <summary>
        /// The alternative ID is passed on as the element ID, so system record fields resolve rows
        /// or keywords keyed by that ID.
        /// </summary>
        public override object GetSystemRecordFieldValueFor(int sourceAlternativeID, IDictionary fieldAttributes)
        {
            return GetFieldValueForBasic(sourceAlternativeID, fieldAttributes);
        }

        /// <summary>
        /// Parses file and loads instance fields.
        /// </summary>
        /// <param name="fileName"></param> 
        public override void Open(string fileName)
        { 
            // Use this for loading sequential IDs
            NextID = 1;
            // Cleared here and set only by AddControlsets and AddLogicalControls when their
            // sections have rows. It therefore reports whether this Open led to new control data.
            WasDataImported = false;

            // A fresh map makes GetID start again at 1 for each opened file. Because the field is
            // static, every instance sees the new map.
            StringToInt32Map = new Dictionary<string, Int32>();

            // One task with a single step covers the whole parse, so the progress display moves
            // once, after the file is loaded.
            m_importer.ProgressIndicator.AddTask(SyrofenStrings.ReadingFileInfo);
            m_importer.ProgressIndicator.IncrementTask();
            m_importer.ProgressIndicator.BeginTask(1);

            // FileFormat must already be set. The loader parses the file before any query, and
            // later queries only read the parsed rows.
            m_file.LoadFrom(FileFormat, fileName);
            // The name is recorded only after LoadFrom returns without throwing.
            m_fileName = fileName;
            m_importer.ProgressIndicator.IncrementStep();

            m_importer.ProgressIndicator.EndTask();
        }

        /// <summary>
        /// Groups a section's rows by the integer ID of their first public field, so several rows
        /// sharing a key become one collection entry. GetFieldValueForBasic uses this for
        /// collection-valued fields, and the result is cached per section name.
        /// </summary>
        public IDictionary GetSectionByCollectionDic(string sectionName)
        {
            System.Collections.IDictionary idDic = (IDictionary)m_sectionByCollectionDic[sectionName];

            if (idDic == null)
            {
                System.Collections.IList values = m_file.GetValuesForSection(sectionName);
                idDic = new Hashtable(values.Count);

                if (values.Count > 0)
                {
                    // The first public field of the row type is used as the grouping key. Its name
                    // also prefixes the string passed to GetID, so equal strings in different
                    // fields get different IDs.
                    FieldInfo idField = values[0].GetType().GetFields()[0];
                    string uniqueFieldName = idField.Name;

                    for (int i = 0; i < values.Count; i++)
                    {
                        string strId = (string) idField.GetValue(values[i]);
                        // For example, rows keyed "P1", "P1", "P2" give two entries: one ID
                        // holding a list of two rows and another holding one row. Each ID is
                        // whatever GetID returns, a new sequential number for a key not seen
                        // before.
                        int id = GetID(uniqueFieldName, strId);

                        System.Collections.IList fields = (System.Collections.IList)idDic[id];
                        if (fields == null)
                        {
                            fields = new System.Collections.ArrayList();
                            idDic[id] = fields;
                        }
                        fields.Add(values[i]);
                    }
                }

                // The dictionary is cached even when empty, so a section with no rows is not read
                // again.
                m_sectionByCollectionDic[sectionName] = idDic;
            }
            return idDic;
        }

        /// <summary>
        /// Passes straight through to the parsed file. Callers only check Count, so they expect a
        /// list, possibly empty, rather than null.
        /// </summary>
        public IList GetValuesForSection(string sectionName)
        {
            return m_file.GetValuesForSection(sectionName);
        }

        /// <summary>
        /// Reads a keyword (perhaps with more than specified in <paramref name="sourceKeyword"/>) and returns the corresponding value; null if not found.
        /// </summary>
        public object ReadKeyword(string sourceKeyword, int sourceElementID, IList sectionValues, IDictionary fieldAttributes)
        {
            // With no rows there is no row type to inspect, so the method returns before any
            // reflection.
            if (sectionValues.Count == 0)
                return null;

            // The first row only supplies the item type for reflection; the result variable is
            // reset to null below.
            object retval = sectionValues[0];
            System.Type type = retval.GetType();

            char[] delim = new char[] { ' ' };
            // The keyword is split on spaces. Token 0 is compared with each row's Keyword, and
            // each later token is either a literal parameter value or "[id]", a reference to the
            // element being read.
            string[] keyTokens = StringLibrary.GetTokens(sourceKeyword, delim);
            FieldInfo idField = type.GetField("Keyword");
            // The referenced section decides which string-to-integer map turns an "[id]" parameter
            // into an element ID.
            string referencedSection = (fieldAttributes != null) ? (string)fieldAttributes["sourcereferencedsection"] : null;

            retval = null;
            FieldInfo paramsField = null;
            if (keyTokens.Length > 1)
            {
                paramsField = type.GetField("Parameters");
            }
            for (int i = 0; i < sectionValues.Count; i++)
            {
                // Only the row's keyword is lowercased, so the requested keyword must already be
                // lowercase to match.
                if (((string)idField.GetValue(sectionValues[i])).ToLower().Equals(keyTokens[0]))
                {
                    // A row whose keyword matches must also satisfy at least one of the further
                    // tokens; one matching literal or "[id]" parameter is enough.
                    if (keyTokens.Length > 1)
                    {
                        string[] paramsTokens = (string[])paramsField.GetValue(sectionValues[i]);
                        bool parametersMatched = false;
                        for (int j = 1; j < keyTokens.Length; j++) // Token 0 is the Keyword which we already know matched.
                        {
                            if (keyTokens[j].Equals("[id]")) // This parameter must be a reference to an element of the referenced section.
                            {
                                // Token j lines up with parameter j-1, because token 0 is the
                                // keyword and has no entry in Parameters.
                                string strId = paramsTokens[j - 1];
                                int id = 0;
                                // Without a referenced section the ID stays 0, so an "[id]" token
                                // matches only a request for element 0.
                                if (referencedSection != null)
                                {
                                    // Nodes and links use the shared maps; any other section uses
                                    // its own map, looked up by uppercased name. An unknown string
                                    // or a missing map leaves the ID at 0.
                                    if (referencedSection.Equals("Nodes"))
                                    {
                                        object idObj = m_nodeStrToInt32IDMap[strId];
                                        if (idObj != null)
                                            id = (int)idObj;
                                    }
                                    else if (referencedSection.Equals("Links"))
                                    {
                                        object idObj = m_linkStrToInt32IDMap[strId];
                                        if (idObj != null)
                                            id = (int)idObj;
                                    }
                                    else
                                    {
                                        IDictionary sectionMap = (IDictionary)m_sectionsStrToInt32IDMaps[referencedSection.ToUpper()];
                                        object idObj = (sectionMap != null) ? sectionMap[strId] : null;
                                        if (idObj != null)
                                            id = (int)idObj;
                                    }
                                }

                                // For example, with tokens "k [id]" and referenced section
                                // "Nodes", a row with keyword "K" and first parameter "N5" matches
                                // element 12 only if the node map gives "N5" -> 12. Otherwise that
                                // row is skipped.
                                if (sourceElementID != id) // If it is not the item they are looking for, go on with the next parameter.
                                    continue;

                                parametersMatched = true;
                                break;
                            }

                            // Literal tokens follow the same rule as the keyword: only the file
                            // side is lowercased before comparing.
                            if (keyTokens[j].Equals(paramsTokens[j - 1].ToLower()))
                            {
                                parametersMatched = true;
                                break;
                            }
                        }
                        // A keyword match with no matching parameter does not count, and the
                        // search moves on to later rows.
                        if (!parametersMatched)
                            continue;
                    }

                    // The first matching row wins, so duplicate keyword lines further down the
                    // section are ignored.
                    retval = sectionValues[i];
                    break;
                }
            }

            return retval;
        }

        /// <summary>
        /// Looks up a row by integer ID through the section's ID dictionary, which the generic
        /// generator builds and caches.
        /// </summary>
        public object GetSectionItem(string sectionName, int elementID)
        {
            return GetSectionByIDDic(sectionName)[elementID];
        }

        /// <summary>
        /// Reads the UNITS section into a map from lowercase formatter name to unit index.
        /// SetUnitizedFieldValue depends on this map, so this must run before any rule with numeric
        /// values is parsed.
        /// </summary>
        public void AddUnits()
        {
            // With no UNITS rows the map is not created. The first unitized value written later
            // then throws NumericFormatterNotSpecified.
            IList values = m_file.GetValuesForSection("UNITS"); 
            if (values.Count == 0)
                return;

            NumericPresentationManager groups = m_importer.Project.NumericPresentationManager;

            m_numericFormatterToWorkingUnitIndex = new Dictionary<string, UnitConversionManager.UnitIndex>(values.Count);

            for (int i = 0; i < values.Count; i++)
            {
                UnitsItem units = (UnitsItem)values[i];

                // Formatter names are compared in lowercase. Warnings and errors show them in
                // uppercase.
                string formatterName = units.FormatterName.ToLower();
                NumericFormatter formatter = groups[formatterName];
                // An unknown formatter only produces a warning and the row is skipped. A later
                // value that uses that formatter then fails in SetUnitizedFieldValue.
                if (formatter == null)
                {
                    m_importer.AddWarningUserNotification(0, "hwdec_NumericFormatterNotFound", new string[] { formatterName.ToUpper() }, "hwdec_SourceKeyInfo");
                    continue;
                }
                // The unit name must belong to the formatter's dimension. A name that fails here
                // stops the import, and the message includes the row's LineNumber.
                Unit unit = Unit.FromDimensionName(formatter.Dimension, units.UnitName);
                if (unit == null)
                    throw new ControlsDataExchangeException(String.Format(SyrofenStrings.UnknownOrIncompatibleUnit, units.LineNumber, units.UnitName, formatterName.ToUpper()));

                // The unit index, not the unit itself, is stored, because that is what a field's
                // WorkingUnitIndex takes.
                UnitConversionManager.UnitIndex ui = UnitConversionManager.Current.UnitIndexFor(unit);
                UnitConversionManager.UnitIndex oldUI;
                
                // The first row for a formatter wins. A later row naming the same unit is ignored
                // silently, and one naming a different unit only produces a warning.
                if (m_numericFormatterToWorkingUnitIndex.TryGetValue(formatterName, out oldUI))
                {
                    // Only log to the user if there is a conflict in the source.
                    if (oldUI != ui)
                        m_importer.AddWarningUserNotification(0, "hwdec_NumericFormatterSkipped", new string[] { formatterName.ToUpper() }, "hwdec_SourceKeyInfo");
                }
                else
                {
                    m_numericFormatterToWorkingUnitIndex.Add(formatterName, ui);
                }
            }
        }

        /// <summary>
        /// Builds or updates control sets from CONTROLSETS rows and fills each set's collection
        /// with the IDs of controls that AddLogicalControls registered. It needs BeforeImport's
        /// reference cache and should follow AddLogicalControls, because an unresolved control
        /// reference only produces a warning.
        /// </summary>
        public void AddControlsets()
        {
            IList values = m_file.GetValuesForSection("CONTROLSETS");
            if (values.Count == 0)
                return;

            m_importer.ProgressIndicator.AddTask(SyrofenStrings.LogicalControlSetsInfo);
            m_importer.ProgressIndicator.IncrementTask();
            m_importer.ProgressIndicator.BeginTask(values.Count);

            // Set before any element is added, so the flag is already true if the run is later
            // aborted.
            WasDataImported = true;

            // Control sets live in their own support element manager, and their member controls
            // are held in the "LogicalControlCollection" collection field.
            ISupportElementManager controlSetManager = m_importer.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager);
            IEditField identifierCollectionField = (IEditField)controlSetManager.SupportElementField("LogicalControlCollection");

            // Create dictionary of ControlSet Label to existing control set ID.
            IDictionary<string, HmIDCollection> existingControlSetDic = DictionaryLibrary.NewDictionary<string, HmIDCollection>(values.Count);
            // Groups existing control sets by label, in the order the manager returns them, so
            // file rows can reuse those sets instead of creating duplicates.
            foreach (int id in controlSetManager.ElementIDs())
            {
                string label = controlSetManager.Element(id).Label;
                HmIDCollection modelingElementIDs;

                if (existingControlSetDic.TryGetValue(label, out modelingElementIDs) == false)
                {
                    modelingElementIDs = new HmIDCollection();
                    existingControlSetDic[label] = modelingElementIDs;
                }

                modelingElementIDs.Add(id);
            }

            // Counts how many file rows with each label have been seen so far; that count picks
            // the matching existing set by position.
            IDictionary<string, int> controlSetCountDic = DictionaryLibrary.NewDictionary<string, int>(values.Count);

            foreach (ControlsetsItem controlSetItem in values)
            {
                ICollectionFieldListManager controlSetCollectionFieldListManager = null;
                // Labels in the file may be escaped, so they are unescaped before being compared
                // with existing labels.
                string label = ControlsLibrary.GetUnescapedString(controlSetItem.Label);
                int id = 0;

                HmIDCollection modelingElementIDs;
                if (existingControlSetDic.TryGetValue(label, out modelingElementIDs))
                {
                    // countToLookFor is the count before this row, so the nth row with a label
                    // takes the nth existing set. With existing sets 5 and 9 labelled "X", three
                    // "X" rows use 5, then 9, then a new set, because 2 is not below the count of
                    // 2.
                    int countToLookFor = 0;
                    if (controlSetCountDic.TryGetValue(label, out countToLookFor))
                        controlSetCountDic[label]++;
                    else
                        controlSetCountDic.Add(label, 1);

                    if (countToLookFor < modelingElementIDs.Count)
                    {
                        id = modelingElementIDs[countToLookFor];
                        // A reused set keeps its current collection, so the controls below are
                        // appended to what it already holds.
                        controlSetCollectionFieldListManager = (ICollectionFieldListManager)identifierCollectionField.GetValue(id);
                    }
                }

                // A zero ID means no existing set was free for this label, so a new element is
                // added with the file label and an empty collection.
                if (id == 0)
                {
                    id = controlSetManager.Add();
                    controlSetManager.Element(id).Label = label;
                    controlSetCollectionFieldListManager = ((ICollectionField)identifierCollectionField).GetEmptyCollectionFieldListManager();
                }

                // For rows without controls, the collection is not written back, the progress step
                // is skipped, and so is the abort check.
                if (controlSetItem.Controls != null)
                {
                    string[] controls = controlSetItem.Controls;

                    if (FileFormat == FileFormat.TabDelimited)
                    {
                        // When reading in Tab Delimited file, the Control[0] string has all of the control sets in it.
                        // split into smaller pieces using spaces
                        char[] delim = new char[] { ' ' };
                        // For example, a first entry "LC1 LC2  LC3" becomes three references;
                        // RemoveEmptyEntries drops the empty token left by the double space.
                        controls = controlSetItem.Controls[0].Split(delim, StringSplitOptions.RemoveEmptyEntries);
                    }
                    // The member field is looked up on the collection manager being filled,
                    // whether that manager belongs to a reused set or a new one.
                    IEditField IdahoLogicalControlIDField = (IEditField)controlSetCollectionFieldListManager.Field("LogicalControlCollection_IdahoLogicalControlID");

                    int numLogicalControls = controls.Length;
                    int lineNumber = controlSetItem.LineNumber;

                    for (int i = 0; i < numLogicalControls; i++)
                    {
                        // Controls are matched by the source ID on their SIMPLE or LOGICAL line. A
                        // reference registered as another type throws ReferenceTypeMismatch, while
                        // an unknown reference returns 0.
                        int logicalControlID = GetAssignedIDForSourceID(controls[i], ReferenceType.Control, lineNumber);
                        if (logicalControlID != 0)
                        {
                            int index = controlSetCollectionFieldListManager.Add();
                            IdahoLogicalControlIDField.SetValue(index, logicalControlID);
                        }
                        else
                        {
                            // ControlID specified and not found.
                            string[] substitutionStrings_Warning = new string[3];

                            // The warning names the row's LineNumber, the unresolved reference and
                            // the set label.
                            substitutionStrings_Warning[0] = controlSetItem.LineNumber.ToString();
                            substitutionStrings_Warning[1] = controls[i].ToString();
                            substitutionStrings_Warning[2] = label;

                            m_importer.AddWarningUserNotification(0, "hwdec_ControlReferencedInControlSetDoesNotExist", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
                        }
                    }

                    // DataExchange.XmlModelingElementManager.SetValue does not update already assigned managers.
                    identifierCollectionField.SetValue(id, controlSetCollectionFieldListManager);

                    // Aborting stops after the current set has been written back, leaving the rows
                    // after it unimported.
                    if (m_importer.ProgressIndicator.IsAborted)
                        break;
                    m_importer.ProgressIndicator.IncrementStep();
                }
            }
            m_importer.ProgressIndicator.EndTask();
        }

        /// <summary>
        /// Splits LOGICALCONTROLS lines into rules and parses each rule through ProcessRule, taking
        /// one progress step per rule. BeforeImport must already have created the fields and the
        /// reference cache.
        /// </summary>
        public void AddLogicalControls()
        {
            // Rules are parsed in file order, so a reference token can point only at a condition,
            // action or control defined on an earlier line.
            IList statements = m_file.GetValuesForSection("LOGICALCONTROLS");
            int count = statements.Count;
            if (count == 0)
                return;

            WasDataImported = true;

            // Progress is sized by the number of SIMPLE and LOGICAL headers, which matches the
            // steps taken below when the section starts with a header.
            int numRules = GetRuleCount(statements);

            m_importer.ProgressIndicator.AddTask(SyrofenStrings.LogicalControlsInfo);
            m_importer.ProgressIndicator.IncrementTask();
            m_importer.ProgressIndicator.BeginTask(numRules);

            // The list is reused for every rule and cleared after each one. ProcessRule and the
            // methods it calls copy what they need into arrays.
            List<LogicalcontrolsItem> ruleLines = new List<LogicalcontrolsItem>(10);

            for (int i = 0; i < count; i++)
            {
                // The current line opens a rule whatever its keyword, so any lines before the
                // first header form a rule of their own.
                ruleLines.Add((LogicalcontrolsItem)statements[i]);

                // Need to split off the subsequent lines into rules, then call the method to process rules.
                int j = i + 1;
                for (; j < count; j++)
                {
                    LogicalcontrolsItem item = (LogicalcontrolsItem)statements[j];
                    string keyword = item.Keyword;

                    // Keywords are compared case-sensitively, so only uppercase SIMPLE and LOGICAL
                    // start a new rule.
                    if (keyword == "SIMPLE" || keyword == "LOGICAL")
                    {
                        break;
                    }
                    else
                    {
                        ruleLines.Add(item);
                    }
                }
                // Setting i to j-1 lets the loop's increment land on the next header.
                i = j - 1;
                try
                {
                    ProcessRule(ruleLines);
                }
                catch (ControlsDataExchangeException ce)
                {
                    // Import exceptions keep their own message. Anything else, such as a failed
                    // Enum.Parse or int.Parse, is reported as a syntax error at the rule's first
                    // line, with the original exception as the inner exception.
                    throw ce;
                }
                catch(System.Exception e)
                {
                    throw new ControlsDataExchangeException(string.Format(SyrofenStrings.SyntaxErrorException, new object[] { ruleLines[0].LineNumber }), e);
                }

                ruleLines.Clear();
                m_importer.ProgressIndicator.IncrementStep();
            }

            m_importer.ProgressIndicator.EndTask();
        }

        /// <summary>
        /// Dispatches each line of one rule by its keyword to build the condition, the THEN action,
        /// the optional ELSE action and the priority. It then creates the control and registers the
        /// control's source ID.
        /// </summary>
        private void ProcessRule(IList<LogicalcontrolsItem> ruleLines)
        {
            int numlines = ruleLines.Count;
            // A rule counts as simple only if a SIMPLE header is seen; a LOGICAL header or no
            // header leaves it logical.
            bool simple = false;
            int conditionID = 0;
            int actionID = 0;
            int elseActionID = 0;
            Priority priority = Priority.Default;

            // Figure out what lines deal with what

            for (int i = 0; i < numlines; i++)
            {
                LogicalcontrolsItem item = ruleLines[i];
                // Enum.Parse is case-sensitive here. A keyword reaching this point that is not an
                // exact ControlPart name throws, and the whole rule fails as a syntax error.
                object keyword = Enum.Parse(typeof(ControlPart), item.Keyword);

                switch ((ControlPart)keyword)
                {
                    case ControlPart.LOGICAL:
                    case ControlPart.SIMPLE:
                        simple = (ControlPart)keyword == ControlPart.SIMPLE;
                        continue;
                    case ControlPart.IF:
                        // The condition block runs from the IF line up to THEN. Advancing i by its
                        // length minus one makes the loop's increment land on the THEN line.
                        LogicalcontrolsItem[] conditions = GetLinesForCondition(ruleLines, i);
                        conditionID = LoadRuleConditions(conditions);
                        i += conditions.Length - 1;
                        continue;
                    case ControlPart.THEN:
                        // The action block starts with its THEN line and stops before ELSE or
                        // PRIORITY, which are then handled by their own cases.
                        LogicalcontrolsItem[] actions1 = GetLinesForAction(ruleLines, i);
                        actionID = LoadRuleActions(actions1);
                        i += actions1.Length - 1;
                        continue;
                    case ControlPart.ELSE:
                        LogicalcontrolsItem[] actions2 = GetLinesForAction(ruleLines, i);
                        elseActionID = LoadRuleActions(actions2);
                        i += actions2.Length - 1;
                        continue;
                    case ControlPart.PRIORITY:
                        // A priority line is parsed in place and does not advance i past any other
                        // lines.
                        priority = GetPriority(item);
                        continue;

                    default:
                        continue;
                }
            }

            // Missing parts stay 0: a rule without IF gets condition 0, and LoadRule leaves the
            // action and the else action unset when they are 0.
            int ruleID = LoadRule(simple, conditionID, actionID, elseActionID, priority);

            string[] parameters = ruleLines[0].Parameters;
            // Parameters[1] of the header line is taken as the control's source ID, which control
            // sets refer to. A header with fewer than two parameters throws, and this becomes a
            // syntax error.
            string sourceID = parameters[1];
            // The control is registered only after its condition and actions exist, so a rule
            // cannot refer to its own control ID.
            SetAssignedIDForSourceID(sourceID, ruleID, ReferenceType.Control, ruleLines[0].LineNumber);

            // A trailing "# text" on the header becomes the control's description. A "#" with
            // nothing after it is ignored.
            if (parameters.Length > 3 && parameters[2] == "#")
            {
                string description = parameters[3];
                ControlDefineDescriptionField.SetValue(ruleID, true);
                ControlDescriptionField.SetValue(ruleID, description);
            }
        }

        /// <summary>
        /// Counts rule headers, and is used only to size the progress task.
        /// </summary>
        private int GetRuleCount(IList items)
        {
            int retval = 0;

            foreach (LogicalcontrolsItem item in items)
            {
                string key = item.Keyword;
                if (key == "SIMPLE" || key == "LOGICAL")
                    retval++;
            }

            return retval;
        }

        private LogicalcontrolsItem[] GetLinesForAction(IList<LogicalcontrolsItem> ruleLines, int startIndex)
        {
            //Action could be THEN, ELSE, PRIORITY (if priority exists on one line)
            string[] actionLineDivisionKeywords = { "ELSE", "PRIORITY" };
            int j = startIndex + 1;
            for (; j < ruleLines.Count; j++)
            {
                if (actionLineDivisionKeywords.Contains(ruleLines[j].Keyword))
                    break;
            }

            int count = j - startIndex;
            LogicalcontrolsItem[] retval = new LogicalcontrolsItem[count];
            // The list is copied to an array on each call, and the returned block begins with the
            // THEN or ELSE line itself.
            Array.Copy(ruleLines.ToArray(), startIndex, retval, 0, count);

            return retval;
        }

        private LogicalcontrolsItem[] GetLinesForCondition(IList<LogicalcontrolsItem> ruleLines, int startIndex)
        {
            // Scanning starts at the IF line itself. Without a THEN line the block runs to the end
            // of the rule.
            int j = startIndex;
            for (; j < ruleLines.Count; j++)
            {
                if (ruleLines[j].Keyword == "THEN")
                    break;
            }

            int count = j - startIndex;
            LogicalcontrolsItem[] retval = new LogicalcontrolsItem[count];
            Array.Copy(ruleLines.ToArray(), startIndex, retval, 0, count);

            return retval;
        }

        private Priority GetPriority(LogicalcontrolsItem item)
        {
            // Parameters[1] is read in the invariant culture. A non-numeric value throws, and the
            // rule fails.
            int priority = int.Parse(item.Parameters[1], NumberStyles.Any, NumberFormatInfo.InvariantInfo);
            // Values outside 1 to 5 produce a warning and become -1, which is then cast to
            // Priority like any other number.
            if (priority < 1 || priority > 5)
            {
                string[] substitutionStrings_Warning = new string[1];
                substitutionStrings_Warning[0] = item.LineNumber.ToString();
                m_importer.AddWarningUserNotification(0, "hwdec_PriorityOfOfRange", substitutionStrings_Warning, "hwdec_SourceKeyInfo");

                priority = -1;
            }
            return (Priority)priority;
        }

        /// <summary>
        /// Maps a line's keyword to a RuleKeyword, with the two brace lines as BEGIN and END.
        /// Anything else, including a line with no keyword, gives NONE.
        /// </summary>
        private RuleKeyword GetRuleKeyword(LogicalcontrolsItem item)
        {
            switch (item.Keyword)
            {
                case "IF":
                    return RuleKeyword.IF;
                case "AND":
                    return RuleKeyword.AND;
                case "OR":
                    return RuleKeyword.OR;
                case "THEN":
                    return RuleKeyword.THEN;
                case "ELSE":
                    return RuleKeyword.ELSE;
                case "{":
                    return RuleKeyword.BEGIN;
                case "}":
                    return RuleKeyword.END;
                default:
                    return RuleKeyword.NONE;
            }
        }

        /// <summary>
        /// Accepts the word or symbol form of an operator in any case. An unrecognized operator
        /// falls back to BelowOrEqual, and the warning quotes both the source text and the
        /// substituted operator.
        /// </summary>
        private CompareOperator GetCompareOperator(string operatorString, int lineNumber)
        {
            CompareOperator compareOperator = ParseCompareOperator(operatorString.ToUpper());
            if (compareOperator == CompareOperator.Invalid)
            {
                compareOperator = CompareOperator.BelowOrEqual;
                string[] substitutionStrings_Warning = new string[3];

                substitutionStrings_Warning[0] = lineNumber.ToString();
                substitutionStrings_Warning[1] = operatorString;
                substitutionStrings_Warning[2] = ControlsLibrary.GetLogicalConditionComparisonOperator((int)compareOperator);

                m_importer.AddWarningUserNotification(0, "hwdec_UsingDefaultComparisonOperator", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
            }

            return compareOperator;
        }

        /// <summary>
        /// Applies the same fallback as the string overload, reading the operator from a given
        /// parameter index of a line.
        /// </summary>
        private CompareOperator GetCompareOperator(LogicalcontrolsItem item, int parameterIndex)
        {
            CompareOperator compareOperator = ParseCompareOperator(item.Parameters[parameterIndex].ToUpper());
            if (compareOperator == CompareOperator.Invalid)
            {
                compareOperator = CompareOperator.BelowOrEqual;
                string[] substitutionStrings_Warning = new string[3];

                substitutionStrings_Warning[0] = item.LineNumber.ToString();
                substitutionStrings_Warning[1] = item.Parameters[parameterIndex];
                substitutionStrings_Warning[2] = ControlsLibrary.GetLogicalConditionComparisonOperator((int)compareOperator);

                m_importer.AddWarningUserNotification(0, "hwdec_UsingDefaultComparisonOperator", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
            }

            return compareOperator;
        }

        /// <summary>
        /// Names are matched ignoring case. A string that is neither a member name nor a number
        /// makes Enum.Parse throw, and this surfaces as a syntax error for the rule.
        /// </summary>
        private ElementSetting GetElementSetting(string settingString)
        {
            object retval = Enum.Parse(typeof(ElementSetting), settingString, true);
            if (retval == null || (int)retval == (int)ElementSetting.Invalid)
                return ElementSetting.Invalid;

            return (ElementSetting)retval;
        }

        /// <summary>
        /// Creates the control, labelled "LC" followed by its new ID (for example "LC42"), and
        /// writes its type, condition, optional actions and priority.
        /// </summary>
        private int LoadRule(bool isSimpleControl, int conditionID, int actionID, int elseActionID, Priority priority)
        {
            int id = NewLabledListItem(ControlManager, LogicalControlPrefix);

            // SIMPLE headers give the simple control type, and LOGICAL headers give the logical
            // type.
            ControlTypeField.SetValue(id, isSimpleControl ? (int)ControlTypeEnum.SimpleType : (int)ControlTypeEnum.LogicalType);
            ControlConditionField.SetValue(id, conditionID);

            // An action ID of 0 means no THEN block was parsed, so the action field keeps its
            // default.
            if (actionID != 0)
                ControlActionField.SetValue(id, actionID);

            // The has-else flag is written every time, so a rule without ELSE is explicitly marked
            // as having none.
            HasElseActionField.SetValue(id, elseActionID != 0);
            if (elseActionID != 0)
                ControlElseActionField.SetValue(id, elseActionID);

            // The has-priority flag is set only when the value differs from Priority.Default, but
            // the priority value itself is written either way.
            HasPriorityField.SetValue(id, priority != Priority.Default);
            PriorityField.SetValue(id, priority);

            return id;
        }

        /// <summary>
        /// Handles simple and composite conditions.
        /// </summary>
        private int LoadRuleConditions(LogicalcontrolsItem[] conditions)
        {
            int parsedConditionID;
            // A single line is an inline IF condition read from parameter 1. Several lines form a
            // composite, even when the extra lines are only braces.
            if (conditions.Count() == 1)
            {
                // Simple conditions
                parsedConditionID = LoadRuleSimpleCondition(conditions[0], false, 1);
            }
            else
            {
                // Composite conditions
                parsedConditionID = LoadRuleCompositeCondition(conditions);
            }

            return parsedConditionID;
        }

        /// <summary>
        /// Builds a composite condition from an IF block. Each condition line becomes a collection
        /// row holding the child condition ID and its logical keyword, and the closing brace line
        /// may carry a reference ID and a description for the composite itself.
        /// </summary>
        private int LoadRuleCompositeCondition(IEnumerable<LogicalcontrolsItem> conditions)
        {
            // Get Condition Collection
            ICollectionFieldListManager conditionCollectionFLM = ((ICollectionField)CompositeConditionCollField).GetEmptyCollectionFieldListManager();
            IEditField controlForCollectionField = (IEditField)conditionCollectionFLM.Field("ControlConditionCollection_ControlCondition");
            IEditField logicOperatorField = (IEditField)conditionCollectionFLM.Field("LogicalOperator");

            LogicalcontrolsItem endItem = null;
            // Every child condition is created before the composite element is added.
            foreach (LogicalcontrolsItem curLine in conditions)
            {
                RuleKeyword keyword = GetRuleKeyword(curLine);
                int conditionID = 0;

                switch (keyword)
                {
                    case RuleKeyword.END:
                        endItem = curLine;
                        continue;
                    case RuleKeyword.IF:
                        // A bare IF line only opens the block and adds no row; an IF line with
                        // parameters is an inline first condition.
                        if (curLine.Parameters.Length > 1)
                            conditionID = LoadRuleSimpleCondition(curLine, true, 1);
                        else
                            continue;

                        break;
                    case RuleKeyword.AND:
                    case RuleKeyword.OR:
                        conditionID = LoadRuleSimpleCondition(curLine, true, 1);
                        break;
                    // Lines with no recognized keyword, such as those between braces, are read
                    // from parameter 0 and stored with the IF operator as the row's logical
                    // operator.
                    default:
                        conditionID = LoadRuleSimpleCondition(curLine, true, 0);
                        keyword = RuleKeyword.IF;
                        break;
                    // Opening braces only mark the block and add no row. Nested braces are not
                    // tracked, so every line up to THEN forms one flat composite.
                    case RuleKeyword.BEGIN:
                        continue;
                }

                int index = conditionCollectionFLM.Add();
                controlForCollectionField.SetValue(index, conditionID);
                // The RuleKeyword is stored by its integer value as the row's logical operator.
                logicOperatorField.SetValue(index, (int)keyword);
            }

            // The composite is labelled "CC" followed by its ID, which keeps it apart from simple
            // conditions labelled "C".
            int retval = NewLabledListItem(ConditionManager, CompositeConditionPrefix);

            ConditionTypeField.SetValue(retval, (int)ConditionTypeEnum.CompositeConditionType);
            CompositeConditionCollField.SetValue(retval, conditionCollectionFLM);

            // Only the last closing brace seen is used, and only if it has more than one
            // parameter.
            int count = endItem == null ? 0 : endItem.Parameters.Length;
            if (count > 1)
            {
                int index = 1;
                string[] Parameters = endItem.Parameters;
                string id = Parameters[index];
                // For example, a brace line with parameters x, "CC4", "#", "Morning" registers CC4
                // for this composite and sets the description "Morning". Without a reference, the
                // "#" and the text are read from indexes 1 and 2.
                if (ReferenceRegex.IsMatch(id))
                {
                    SetAssignedIDForSourceID(id, retval, ReferenceType.CompositeCondition, endItem.LineNumber);
                    index++;
                }

                if (count > index + 1 && Parameters[index] == "#")
                {
                    string description = Parameters[index + 1];
                    ConditionDefineDescriptionField.SetValue(retval, true);
                    ConditionDescriptionField.SetValue(retval, description);
                }
            }

            return retval;
        }

        /// <summary>
        /// Parses one condition line from the given parameter index. A reference token reuses an
        /// earlier condition, SYSTEM builds a demand, time or clock-time condition, and anything
        /// else names an element. Trailing tokens may register a reference and give a description.
        /// </summary>
        private int LoadRuleSimpleCondition(LogicalcontrolsItem condition, bool isForComposite, int firstParameterIndex)
        {
            int parsedConditionID;

            // Check to see if this is a referenced condition
            string conditionRef = condition.Parameters[firstParameterIndex];
            // When the token is a reference, the parse ends there and the line's other tokens,
            // including any description, are ignored.
            if (ReferenceRegex.IsMatch(conditionRef))
            {
                // This is the reference to a condition that has already be parsed.
                return LoadRuleReferencedCondition(conditionRef, isForComposite, condition.LineNumber);
            }

            string[] Parameters = condition.Parameters;
            int paramsLength = Parameters.Length;
            int consumedParametersCount; // Zero indexed so it is a count.

            if (string.Compare(conditionRef, "SYSTEM", true) == 0)
            {
                string systemConditionType = Parameters[firstParameterIndex + 1];
                string compareOperator = Parameters[firstParameterIndex + 2];
                string value = Parameters[firstParameterIndex + 3];
                // The period token is optional and may be in any case. A fifth token other than AM
                // or PM is not consumed and may instead be a reference or "#".
                string amPm = (paramsLength > firstParameterIndex + 4) ? Parameters[firstParameterIndex + 4].ToUpper() : null;

                if (amPm != "AM" && amPm != "PM")
                    amPm = null;

                consumedParametersCount = (amPm == null) ? 4 : 5;

                // Condition type names are matched ignoring case. An unknown name throws, and the
                // rule fails.
                SimpleConditionType simpleConditionType = (SimpleConditionType)Enum.Parse(typeof(SimpleConditionType), systemConditionType, true);
                parsedConditionID = LoadRuleSystemCondition(simpleConditionType, compareOperator, value, amPm, condition.LineNumber);
            }
            else
            {
                string elementTypeString = Parameters[firstParameterIndex];
                string labelContainingTurds = Parameters[firstParameterIndex + 1];
                // Element labels may be escaped in the file and are unescaped before the element
                // is looked up.
                string elementLabel = ControlsLibrary.GetUnescapedString(labelContainingTurds);
                string elementSetting = Parameters[firstParameterIndex + 2];
                string compareOperator = Parameters[firstParameterIndex + 3];
                string value = Parameters[firstParameterIndex + 4];

                // An element condition always uses five tokens: type, label, setting, operator and
                // value.
                consumedParametersCount = 5;

                parsedConditionID = LoadRuleElementCondition(elementTypeString, elementLabel, elementSetting, compareOperator, value, condition.LineNumber);
            }
            // For example, SYSTEM at index 1 with no period consumes 4 tokens, so a reference is
            // looked for at index 5. The "#" and description then sit at 6 and 7, or at 5 and 6
            // when there is no reference.
            int idRefIndex = firstParameterIndex + consumedParametersCount;     // Compute the index as if the value on this line had a reference string.
            string idRef = paramsLength > idRefIndex ? Parameters[idRefIndex] : string.Empty;
            if (ReferenceRegex.IsMatch(idRef))
            {
                // This condition is referenced by other (composite) conditions, so save its new ID for later access.
                SetAssignedIDForSourceID(idRef, parsedConditionID, ReferenceType.SimpleCondition, condition.LineNumber);

                // Moving the index past the reference puts any "#" right after it.
                idRefIndex++; // For a refernced condition (that is referenced rather than a composite's referee) we consume this last parameter as well
            }

            if (paramsLength > idRefIndex + 1 && Parameters[idRefIndex] == "#")
            {
                string description = Parameters[idRefIndex + 1];
                ConditionDefineDescriptionField.SetValue(parsedConditionID, true);
                ConditionDescriptionField.SetValue(parsedConditionID, description);
            }

            return parsedConditionID;
        }

        /// <summary>
        /// A composite being built expects ReferenceType.Composite, and an inline condition expects
        /// ReferenceType.Simple. GetAssignedIDForSourceID checks the stored type against that, and
        /// an unknown reference throws with the line's LineNumber.
        /// </summary>
        private int LoadRuleReferencedCondition(string referenceLabel, bool isForComposite, int lineNumber)
        {
            ReferenceType type = (isForComposite ? ReferenceType.Composite : ReferenceType.Simple);
            int referencedConditionID = GetAssignedIDForSourceID(referenceLabel, type, lineNumber);
            if (referencedConditionID == 0)
                throw new ControlsDataExchangeException(string.Format(SyrofenStrings.ResolvingConditionReferenceError, lineNumber, referenceLabel));

            return referencedConditionID;
        }

        private int LoadRuleSystemCondition(SimpleConditionType parsedConditionType, string operatorString, string valueString, string periodString, int lineNumber)
        {
            // System conditions use the prefix "C" followed by the ID, the same prefix as element
            // conditions.
            int ddID = NewLabledListItem(ConditionManager, ControlConditionPrefix);

            ConditionTypeField.SetValue(ddID, (int)ConditionTypeEnum.SimpleConditionType);

            CompareOperator compareOperator = GetCompareOperator(operatorString, lineNumber);

            // Condition types other than Demand, ClockTime and Time store only their type and
            // operator.
            switch (parsedConditionType)
            {
                case SimpleConditionType.Demand:
                    SetUnitizedFieldValue(SystemDemandField, ddID, valueString, lineNumber);
                    break;
                case SimpleConditionType.ClockTime:
                    // The clock time is stored as a DateTime on today's date, built by
                    // GetClockTime.
                    DateTime val = GetClockTime(valueString, periodString, lineNumber);
                    ClockTimeTypeField.SetValue(ddID, val);
                    break;
                case SimpleConditionType.Time:
                    // Time values are read as hours and stored in seconds; for example, if
                    // GetTimeInHours yields 2.5, the field receives 9000.
                    double timeInUTSl = Unit.Seconds.ConvertFrom(ControlsLibrary.GetTimeInHours(valueString), Unit.Hours);
                    TimeFromStartTypeField.SetValue(ddID, timeInUTSl);
                    break;
            }

            SimpleConditionTypeField.SetValue(ddID, (int)parsedConditionType);
            CompareOperatorField.SetValue(ddID, (int)compareOperator);

            return ddID;
        }

        /// <summary>
        /// Creates an element condition, resolves the element by its label within the requested
        /// type, and sets the attribute and value fields chosen by the resolved element type and
        /// the setting.
        /// </summary>
        private int LoadRuleElementCondition(string elementTypeString, string elementLabel, string settingString, string operatorString, string valueString, int lineNumber)
        {
            int ddID = NewLabledListItem(ConditionManager, ControlConditionPrefix);

            ConditionTypeField.SetValue(ddID, (int)ConditionTypeEnum.SimpleConditionType);
            SimpleConditionTypeField.SetValue(ddID, (int)SimpleConditionTypeEnum.ElementType);

            int lookupElementTypeId;

            int elementId;

            // Get the type of converntionalElementType.
            DomainElementType domainElementTypeRequested = ControlsLibrary.GetConditionDomainElementType(elementTypeString);

            // Now find the id of the element of that type.. 
            int retVal = ElementLabelResolver.GetElementTypeAndID(domainElementTypeRequested, elementLabel, out lookupElementTypeId, out elementId);

            // Any result other than a unique match produces a warning, but only NoMatch stops
            // here. An ambiguous label carries on with the type and ID the resolver returned.
            if (retVal != ElementLabelResolver.UniqueMatch)
            {
                AddResolveElementLabelError(lineNumber, elementLabel, retVal, lookupElementTypeId, elementId);
            }
            // With no match, the condition keeps only its condition type and simple type, with no
            // element attached.
            if (retVal == ElementLabelResolver.NoMatch)
                return ddID;

            // The switch below uses the type the resolver found, not the type that was requested.
            DomainElementType resolvedDomainElementType = (DomainElementType)lookupElementTypeId;

            // The file had the label for the SPECIFIED converntionalElementType, but we need the mapped type for the field lookups below.
            ElementTypeField.SetValue(ddID, (int)ControlsLibrary.GetConditionElementType(lookupElementTypeId));
            // The condition stores the resolved element's ID, so later edits to the element's
            // label do not affect it.
            ConditionElementField.SetValue(ddID, elementId);

            CompareOperator compareOperator = GetCompareOperator(operatorString, lineNumber);

            CompareOperatorField.SetValue(ddID, (int)compareOperator);

            // An unrecognized setting makes Enum.Parse throw before any attribute is written.
            ElementSetting elementSetting = GetElementSetting(settingString);

            // Element types not listed here leave the condition with its element, element type and
            // operator, but no attribute.
            switch (resolvedDomainElementType)
            {
                case DomainElementType.HydropneumaticTankElementManager:
                case DomainElementType.SurgeTank:
                case DomainElementType.IdahoJunctionElementManager:
                case DomainElementType.IdahoReservoirElementManager:
                case DomainElementType.HydroSystemElementGroup:
                    IEditField controlNodeAtributeField;//HydroSystemElementGroup lumped here rather than seperate AttributeField

                    // Hydropneumatic tanks and surge tanks use their own attribute fields;
                    // junctions, reservoirs and element groups share NodeAttributeField.
                    switch (lookupElementTypeId)
                    {
                        case (int)DomainElementType.HydropneumaticTankElementManager:
                            controlNodeAtributeField = HydroTankAttributeField;
                            break;
                        case (int)DomainElementType.SurgeTank:
                            controlNodeAtributeField = SurgeTankAttributeField;
                            break;
                        default:
                            controlNodeAtributeField = NodeAttributeField;
                            break;
                    }
                    // NODES - condition
                    switch (elementSetting)
                    {
                        // Demand on a hydropneumatic tank is rejected with a warning, while surge
                        // tanks and other nodes accept it.
                        case ElementSetting.Demand:
                            // Demand not applicable to HydroTank.
                            if (resolvedDomainElementType == DomainElementType.HydropneumaticTankElementManager)
                                AddUnsupportedAttributeInConditionWarning(lineNumber, settingString);
                            else
                            {
                                controlNodeAtributeField.SetValue(ddID, (int)NodeAttributeEnum.NodeDemandType); // Constant ID is 0
                                SetUnitizedFieldValue(DemandElementField, ddID, valueString, lineNumber);
                            }
                            break;
                        case ElementSetting.Head:
                            controlNodeAtributeField.SetValue(ddID, (int)NodeAttributeEnum.NodeHydraulicGradeType); // Constant ID is 1
                            SetUnitizedFieldValue(HydraulicGradeField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.Pressure:
                            controlNodeAtributeField.SetValue(ddID, (int)NodeAttributeEnum.NodePressureType); // Constant ID is 2
                            SetUnitizedFieldValue(PressureElementField, ddID, valueString, lineNumber);
                            break;

                        default:
                            AddUnsupportedAttributeInConditionWarning(lineNumber, settingString);
                            break;
                    }
                    break;

                case DomainElementType.IdahoTankElementManager:
                    // TANKS - condition
                    switch (elementSetting)
                    {
                        case ElementSetting.Demand:
                            // Tanks have their own attribute field, and beyond demand, head and
                            // pressure they also accept level, drain time, fill time and percent
                            // full.
                            TankAttributeField.SetValue(ddID, (int)TankAttributeEnum.TankDemandType); // Constant ID is 0
                            SetUnitizedFieldValue(DemandElementField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.Head:
                            TankAttributeField.SetValue(ddID, (int)TankAttributeEnum.TankHydraulicGradeType); // Constant ID is 1
                            SetUnitizedFieldValue(HydraulicGradeField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.Pressure:
                            TankAttributeField.SetValue(ddID, (int)TankAttributeEnum.TankPressureType); // Constant ID is 2
                            SetUnitizedFieldValue(PressureElementField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.Level:
                            TankAttributeField.SetValue(ddID, (int)TankAttributeEnum.TankLevelType); // Constant ID is 3
                            SetUnitizedFieldValue(TankLevelElementField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.DrainTime:
                            TankAttributeField.SetValue(ddID, (int)TankAttributeEnum.TankTimeToDrainType); // Constant ID is 4
                            SetUnitizedFieldValue(TankTimeToDrainElementField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.FillTime:
                            TankAttributeField.SetValue(ddID, (int)TankAttributeEnum.TankTimeToFillType); // Constant ID is 5
                            SetUnitizedFieldValue(TankTimeToFillElementField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.PercentFull:
                            TankAttributeField.SetValue(ddID, (int)TankAttributeEnum.TankPercentFullType); // Constant ID is 6
                            SetUnitizedFieldValue(TankPercentFullElementField, ddID, valueString, lineNumber);
                            break;

                        default:
                            AddUnsupportedAttributeInConditionWarning(lineNumber, settingString);
                            break;
                    }
                    break;

                case DomainElementType.IdahoPipeElementManager:
                    // PIPES - condition
                    switch (elementSetting)
                    {
                        case ElementSetting.Flow:
                            // Flow conditions on every link type write to the one shared discharge
                            // field, while the attribute field differs per type.
                            ConditionPipeAttributeField.SetValue(ddID, (int)ConditionPipeAttributeEnum.PipeDischargeType);
                            SetUnitizedFieldValue(ConditionDischargeField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.Status:
                            ConditionPipeAttributeField.SetValue(ddID, (int)ConditionPipeAttributeEnum.ConditionPipeStatusType);
                            // Status values are uppercased and mapped by GetStatusValue, which
                            // throws for words it does not recognize.
                            ConditionPipeStatusField.SetValue(ddID, GetStatusValue(resolvedDomainElementType, valueString.ToUpper()));
                            break;
                        default:
                            AddUnsupportedAttributeInConditionWarning(lineNumber, settingString);
                            break;
                    }
                    break;
                case DomainElementType.FCVElementManager:
                    // FCV - condition
                    switch (elementSetting)
                    {
                        case ElementSetting.Flow:
                            // FCVs accept flow, setting and status. Their setting value goes into
                            // the headloss coefficient field, like a TCV setting.
                            ConditionFCVAttributeField.SetValue(ddID, (int)ControlConditionFCVAttributeEnum.FCVDischargeType);
                            SetUnitizedFieldValue(ConditionDischargeField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.Setting:
                            ConditionFCVAttributeField.SetValue(ddID, (int)ControlConditionFCVAttributeEnum.FCVSettingType);
                            SetUnitizedFieldValue(HeadlossCoefficientField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.Status:
                            ConditionFCVAttributeField.SetValue(ddID, (int)ControlConditionFCVAttributeEnum.FCVStatusType);
                            ConditionValveStatusField.SetValue(ddID, GetStatusValue(resolvedDomainElementType, valueString.ToUpper()));
                            break;
                        default:
                            AddUnsupportedAttributeInConditionWarning(lineNumber, settingString);
                            break;
                    }
                    break;
                case DomainElementType.GPVElementManager:
                    // GPV - condition
                    switch (elementSetting)
                    {
                        case ElementSetting.Flow:
                            // GPVs accept only flow and status; any other setting produces the
                            // unsupported-attribute warning.
                            ConditionGPVAttributeField.SetValue(ddID, (int)ControlConditionGPVAttributeEnum.GPVDischargeType);
                            SetUnitizedFieldValue(ConditionDischargeField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.Status:
                            ConditionGPVAttributeField.SetValue(ddID, (int)ControlConditionGPVAttributeEnum.GPVStatusType);
                            ConditionGPVStatusField.SetValue(ddID, GetStatusValue(resolvedDomainElementType, valueString.ToUpper()));
                            break;
                        default:
                            AddUnsupportedAttributeInConditionWarning(lineNumber, settingString);
                            break;
                    }
                    break;
                case DomainElementType.TCVElementManager:
                    // TCV	- condition 
                    switch (elementSetting)
                    {
                        case ElementSetting.Flow:
                            ConditionTCVAttributeField.SetValue(ddID, (int)ControlConditionTCVAttributeEnum.TCVDischargeType);
                            SetUnitizedFieldValue(ConditionDischargeField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.Status:
                            ConditionTCVAttributeField.SetValue(ddID, (int)ControlConditionTCVAttributeEnum.TCVStatusType);
                            ConditionValveStatusField.SetValue(ddID, GetStatusValue(resolvedDomainElementType, valueString.ToUpper()));
                            break;
                        case ElementSetting.Setting:
                            ConditionTCVAttributeField.SetValue(ddID, (int)ControlConditionTCVAttributeEnum.TCVSettingType);
                            SetUnitizedFieldValue(HeadlossCoefficientField, ddID, valueString, lineNumber);
                            break;
                        default:
                            AddUnsupportedAttributeInConditionWarning(lineNumber, settingString);
                            break;
                    }
                    break;
                case DomainElementType.StandardPumpElementManager:
                case DomainElementType.VariableSpeedPumpBatteryElementManager:
                    // PUMPS - condition
                    switch (elementSetting)
                    {
                        case ElementSetting.Flow:
                            ConditionPumpAttributeField.SetValue(ddID, (int)ControlConditionPumpAttributeEnum.PumpDischargeType);
                            SetUnitizedFieldValue(ConditionDischargeField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.Setting:
                            ConditionPumpAttributeField.SetValue(ddID, (int)ControlConditionPumpAttributeEnum.ConditionPumpSettingType);
                            // Pump settings are read as relative speed factors, in the unit that
                            // the UNITS section assigns to this field's formatter.
                            SetUnitizedFieldValue(RelativeSpeedFactorField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.Status:
                            ConditionPumpAttributeField.SetValue(ddID, (int)ControlConditionPumpAttributeEnum.ConditionPumpStatusType);
                            ConditionPumpStatusField.SetValue(ddID, GetStatusValue(resolvedDomainElementType, valueString.ToUpper()));
                            break;
                        default:
                            AddUnsupportedAttributeInConditionWarning(lineNumber, settingString);
                            break;
                    }
                    break;
                //			- BPrelief
                //			- PRV
                //			- PSV
                case DomainElementType.PRVElementManager:
                case DomainElementType.PSVElementManager:
                case DomainElementType.PBVElementManager:
                    // PRVs	- condition
                    switch (elementSetting)
                    {
                        // The three pressure valve types share one attribute field and one set of
                        // values.
                        case ElementSetting.Flow:
                            ConditionPressureValveAttributeField.SetValue(ddID, (int)ControlConditionPressureValveAttributeEnum.PressureValveDischargeType);
                            SetUnitizedFieldValue(ConditionDischargeField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.Setting:
                            ConditionPressureValveAttributeField.SetValue(ddID, (int)ControlConditionPressureValveAttributeEnum.PressureValveSettingType);
                            // Pressure valve settings are written to the hydraulic grade field.
                            SetUnitizedFieldValue(HydraulicGradeField, ddID, valueString, lineNumber);
                            break;
                        case ElementSetting.Status:
                            ConditionPressureValveAttributeField.SetValue(ddID, (int)ControlConditionPressureValveAttributeEnum.PressureValveStatusType);
                            ConditionValveStatusField.SetValue(ddID, GetStatusValue(resolvedDomainElementType, valueString.ToUpper()));
                            break;
                        default:
                            AddUnsupportedAttributeInConditionWarning(lineNumber, settingString);
                            break;
                    }
                    break;
            }
            return ddID;
        }

        /// <summary>
        /// Parses a THEN or ELSE block. A single line is an inline action, a block whose second
        /// line is AND is a flat composite, and otherwise the lines after THEN must form exactly
        /// one braced group.
        /// </summary>
        private int LoadRuleActions(LogicalcontrolsItem[] actions)
        {
            int parsedActionID;
            // Warn about instructions following THEN that are skipped when a brace opens the next line.
            if (actions.Length > 1 && (actions[1].Keyword == "{") && actions[0].Parameters.Length > 1)
            {
                string[] substitutionStrings_Warning = new string[1];
                substitutionStrings_Warning[0] = actions[0].LineNumber.ToString();

                m_importer.AddWarningUserNotification(-1, "hwdec_instructionsFollowingThenSkippedWarning", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
            }

            // A one-line block is an inline action, read starting at parameter 1.
            if (actions.Length == 1)
            {
                LogicalcontrolsItem action = actions.First();

                // Simple action
                parsedActionID = LoadRuleSimpleAction(action, 1);
            }
            else
            {
                // For all other items with braces (Composites with Nested Composites,
                // nested composites sometimes indicated by use of AND:)
                if (GetRuleKeyword(actions[1]) == RuleKeyword.AND)
                {
                    // Composite action
                    parsedActionID = LoadRuleCompositeAction(actions);
                }
                else
                {
                    int unprocessedActionCount;
                    // For example, THEN, {, X, }, Z gives a nested block of X and the brace, so 2
                    // lines are consumed against 3 expected and the trailing Z raises
                    // UnprocessedActionStatementsError.
                    parsedActionID = LoadRuleActions(actions.Skip(1).ToArray(), out unprocessedActionCount);

                    // With THEN, {, X, Y, } the nested count is 3 and the total is 5 - 2 = 3, so
                    // no lines are left over.
                    int totalActions = actions.Length - 1 - 1; // -1 for the THEN or ELSE and -1 for the first one being processed.
                    if (unprocessedActionCount < totalActions)
                    {
                        throw new ControlsDataExchangeException(string.Format(SyrofenStrings.UnprocessedActionStatementsError, actions[1].LineNumber));
                    }
                }
            }

            return parsedActionID;
        }

        /// <summary>
        /// Parses one braced group beginning at actions[0] as a composite action. nestedLineCount
        /// reports how many lines after the opening brace were used, closing brace included, so
        /// callers can skip past them.
        /// </summary>
        private int LoadRuleActions(LogicalcontrolsItem[] actions, out int nestedLineCount)
        {
            // The group is cut out first, so the composite parser sees only its own lines and none
            // that follow the group.
            LogicalcontrolsItem[] nestedActions = GetNestedActions(actions);
            nestedLineCount = nestedActions.Count();
            int id = LoadRuleCompositeAction(nestedActions);

            //Nested or otherwise, once returned the next line should be this closing brace.
            LogicalcontrolsItem last = nestedActions.Last();
            // A closing brace with extra tokens may name the composite, which is registered as
            // CompositeAction, and may give a description after "#".
            if (last.Keyword == "}" && last.Parameters.Length > 1)
            {
                string[] Parameters = last.Parameters;
                int length = Parameters.Length;
                int index = 1;
                string refIDString = Parameters[index];
                if (ReferenceRegex.IsMatch(refIDString))
                {
                    SetAssignedIDForSourceID(refIDString, id, ReferenceType.CompositeAction, last.LineNumber);
                    index++;
                }

                if (length > index + 1 && Parameters[index] == "#")
                {
                    string description = Parameters[index + 1];
                    ActionDefineDescriptionField.SetValue(id, true);
                    ActionDescriptionField.SetValue(id, description);
                }
            }

            return id;
        }

        /// <summary>
        /// Reads one action line from the given parameter index. A reference token returns the
        /// earlier action; otherwise five tokens are read, and the element type, label, action
        /// keyword at +2 and value at +4 are passed on.
        /// </summary>
        private int LoadRuleSimpleAction(LogicalcontrolsItem action, int firstParameterIndex)
        {
            int parsedActionID;
            // A reference line ignores all of its other tokens.
            string refID = action.Parameters[firstParameterIndex];
            if (ReferenceRegex.IsMatch(refID))
                // Return the parsed value from a preceeding action.
                return LoadRuleReferencedAction(refID, action.LineNumber);
            
            // Everything but the label is uppercased, so the keyword and value comparisons that
            // follow are in uppercase.
            string elementTypeString = action.Parameters[firstParameterIndex].ToUpper();
            string elementLabel = ControlsLibrary.GetUnescapedString(action.Parameters[firstParameterIndex + 1]);
            string actionKeyWord = action.Parameters[firstParameterIndex + 2].ToUpper();
            string elementSetting = action.Parameters[firstParameterIndex + 3].ToUpper();
            string settingString = action.Parameters[firstParameterIndex + 4].ToUpper();

            parsedActionID = LoadRuleSimpleAction(elementTypeString, elementLabel, actionKeyWord, settingString, action.LineNumber);


            string[] Parameters = action.Parameters;
            int paramsLength = Parameters.Length;
            // From index 1, a reference sits at 6, with "#" and the text at 7 and 8; without a
            // reference they move to 6 and 7.
            int idRefIndex = firstParameterIndex + 5; // relative to 1.
            string idRef = paramsLength > idRefIndex ? Parameters[idRefIndex] : string.Empty;
            if (ReferenceRegex.IsMatch(idRef))
            {
                // This action is referenced by other (composite) actions, so save its new ID for later access.
                SetAssignedIDForSourceID(idRef, parsedActionID, ReferenceType.SimpleAction, action.LineNumber);

                idRefIndex++;
            }

            if (paramsLength > idRefIndex + 1 && Parameters[idRefIndex] == "#")
            {
                string description = Parameters[idRefIndex + 1];
                ActionDefineDescriptionField.SetValue(parsedActionID, true);
                ActionDescriptionField.SetValue(parsedActionID, description);
            }

            return parsedActionID;
        }

        /// <summary>
        /// Creates the action, labelled "A" followed by its ID, binds it to the element found by
        /// label, and sets the attribute and value for the element type and keyword.
        /// </summary>
        private int LoadRuleSimpleAction(string elementTypeString, string elementLabel, string actionKeyWord, string settingString, int lineNumber)
        {
            int ddID = NewLabledListItem(ActionManager, ControlActionPrefix);

            ActionTypeField.SetValue(ddID, (int)ControlActionTypeEnum.SimpleActionType);

            IEditField actionElementField = (IEditField)ActionManager.SupportElementField("SimpleActionType_Element");
            IEditField elementTypeField = (IEditField)ActionManager.SupportElementField("ElementType");

            DomainElementType domainElementType = ControlsLibrary.GetActionDomainElementType(elementTypeString.ToUpper());

            int lookupElementTypeId, element;
            int retVal = ElementLabelResolver.GetElementTypeAndID(domainElementType, elementLabel, out lookupElementTypeId, out element);

            // Unlike conditions, any non-unique result, ambiguous ones included, returns an action
            // that has no element.
            if (retVal != ElementLabelResolver.UniqueMatch)
            {
                AddResolveElementLabelError(lineNumber, elementLabel, retVal, lookupElementTypeId, element);
                return ddID;
            }

            actionElementField.SetValue(ddID, element);
            elementTypeField.SetValue(ddID, (int)ControlsLibrary.GetActionElementType(lookupElementTypeId));

            // Element types without a case here keep only their element and element type.
            switch (lookupElementTypeId)
            {
                case (int)DomainElementType.IdahoPipeElementManager:
                    // PIPES - action
                    if (actionKeyWord == "STATUS")
                    {
                        IEditField actionPipeAttributeField = (IEditField)ActionManager.SupportElementField("PipeAttribute");
                        actionPipeAttributeField.SetValue(ddID, (int)PipeAttributeEnum.ActionPipeStatusType);

                        IEditField actionPipeStatusField = (IEditField)ActionManager.SupportElementField("ActionPipeStatus");
                        // Only OPEN and CLOSED are accepted. Anything else leaves the status unset
                        // and produces a warning tied to the action ID.
                        if (settingString == "OPEN")
                            actionPipeStatusField.SetValue(ddID, (int)ActionPipeStatusEnum.OpenType);
                        else if (settingString == "CLOSED")
                            actionPipeStatusField.SetValue(ddID, (int)ActionPipeStatusEnum.OffType);
                        else
                        {
                            string[] substitutionStrings_Warning = new string[1];
                            substitutionStrings_Warning[0] = settingString;

                            m_importer.AddWarningUserNotification(ddID, "hwdec_UnrecognizedActionStatusError", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
                        }
                    }
                    else
                    {
                        AddUnsupportedAttributeInActionWarning(lineNumber, actionKeyWord);
                    }
                    break;
                case (int)DomainElementType.StandardPumpElementManager:
                case (int)DomainElementType.VariableSpeedPumpBatteryElementManager:
                    // PUMPS - action
                    {
                        IEditField actionPumpAttributeField = (IEditField)ActionManager.SupportElementField("PumpAttribute");

                        if (actionKeyWord == "STATUS")
                        {
                            actionPumpAttributeField.SetValue(ddID, (int)PumpAttributeEnum.ActionPumpStatusType);

                            IEditField actionPumpStatusField = (IEditField)ActionManager.SupportElementField("ActionPumpStatus");
                            // For pumps, OPEN is stored as the On status.
                            if (settingString == "OPEN")
                                actionPumpStatusField.SetValue(ddID, (int)ActionPumpStatusEnum.OnType);
                            else if (settingString == "CLOSED")
                                actionPumpStatusField.SetValue(ddID, (int)ActionPumpStatusEnum.OffType);
                            else
                            {
                                string[] substitutionStrings_Warning = new string[1];
                                substitutionStrings_Warning[0] = settingString;

                                m_importer.AddWarningUserNotification(ddID, "hwdec_UnrecognizedActionStatusError", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
                            }
                        }
                        else if (actionKeyWord == "SETTING")
                        {
                            actionPumpAttributeField.SetValue(ddID, (int)PumpAttributeEnum.ActionPumpSettingType);

                            // A pump SETTING is a relative speed factor, while PRESSURE and
                            // HYDRAULICGRADE set target values, each in its own unitized field.
                            IEditField actionField = (IEditField)ActionManager.SupportElementField("ActionPumpSettingType_RelativeSpeedFactor");
                            SetUnitizedFieldValue(actionField, ddID, settingString, lineNumber);
                        }
                        else if (actionKeyWord == "PRESSURE")
                        {
                            actionPumpAttributeField.SetValue(ddID, (int)PumpAttributeEnum.ActionPumpPressureSetting);
                            IEditField actionField = (IEditField)ActionManager.SupportElementField("ActionPumpPressureSettingType_TargetPressure");
                            SetUnitizedFieldValue(actionField, ddID, settingString, lineNumber);
                        }
                        else if (actionKeyWord == "HYDRAULICGRADE")
                        {
                            actionPumpAttributeField.SetValue(ddID, (int)PumpAttributeEnum.ActionPumpHeadSetting);
                            IEditField actionField = (IEditField)ActionManager.SupportElementField("ActionPumpHeadSettingType_TargetHead");
                            SetUnitizedFieldValue(actionField, ddID, settingString, lineNumber);
                        }
                        else
                        {
                            AddUnsupportedAttributeInActionWarning(lineNumber, actionKeyWord);
                        }
                    }
                    break;
                //	- BPrelief
                //	- PRV
                //	- PSV
                //
                //  Use: (PRV or PSV)	OPEN | CLOSED | ACTIVE | [*] SETTING number
                //
                //
                case (int)DomainElementType.PRVElementManager:
                case (int)DomainElementType.PSVElementManager:
                case (int)DomainElementType.PBVElementManager:
                    // PRVs - action
                    {
                        IEditField actionPRVAttributeField = (IEditField)ActionManager.SupportElementField("PRVAttribute");

                        if (actionKeyWord == "STATUS")
                        {
                            actionPRVAttributeField.SetValue(ddID, (int)PRVAttributeEnum.ActionPressureValveStatusType);

                            IEditField actionPressureValveStatusField = (IEditField)ActionManager.SupportElementField("ActionPressureValveStatus");
                            // For pressure valves, OPEN is stored as Inactive (open, not
                            // regulating) and CLOSED as Closed. The pipe and pump cases instead
                            // store Open and Off.
                            if (settingString == "OPEN")
                                // This should ENABLE the PRV
                                actionPressureValveStatusField.SetValue(ddID, (int)ActionPressureValveStatusEnum.InactiveType);
                            else if (settingString == "CLOSED")
                                // This should DISABLE the PRV
                                actionPressureValveStatusField.SetValue(ddID, (int)ActionPressureValveStatusEnum.ClosedType);
                            else
                            {
                                string[] substitutionStrings_Warning = new string[1];
                                substitutionStrings_Warning[0] = settingString;

                                m_importer.AddWarningUserNotification(ddID, "hwdec_UnrecognizedActionStatusError", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
                            }
                        }
                        else if (actionKeyWord == "SETTING")
                        {
                            // A pressure valve SETTING is stored as hydraulic grade, and PRESSURE
                            // goes into a separate pressure field.
                            actionPRVAttributeField.SetValue(ddID, (int)PRVAttributeEnum.ActionPressureValveSettingType);

                            IEditField actionField = (IEditField)ActionManager.SupportElementField("ActionPressureValveSettingType_HydraulicGrade");
                            SetUnitizedFieldValue(actionField, ddID, settingString, lineNumber);
                        }
                        else if (actionKeyWord == "PRESSURE")
                        {
                            actionPRVAttributeField.SetValue(ddID, (int)PRVAttributeEnum.ActionPressureValveSettingPressure);
                            IEditField actionField = (IEditField)ActionManager.SupportElementField("ActionPressureValveSettingType_Pressure");
                            SetUnitizedFieldValue(actionField, ddID, settingString, lineNumber);
                        }
                        else
                        {
                            AddUnsupportedAttributeInActionWarning(lineNumber, actionKeyWord);
                        }
                    }
                    break;
                case (int)DomainElementType.FCVElementManager:
                    // FCV - action
                    {
                        IEditField actionFCVAttributeField = (IEditField)ActionManager.SupportElementField("FCVAttribute");

                        //	OPEN | CLOSED | ACTIVE |	[*] SETTING number
                        if (actionKeyWord == "STATUS")
                        {
                            actionFCVAttributeField.SetValue(ddID, (int)FCVAttributeEnum.ActionFCVStatusType);

                            IEditField actionFCVStatusField = (IEditField)ActionManager.SupportElementField("FCVStatus");
                            if (settingString == "OPEN")
                                actionFCVStatusField.SetValue(ddID, (int)FCVStatusEnum.InactiveType);
                            else if (settingString == "CLOSED")
                                actionFCVStatusField.SetValue(ddID, (int)FCVStatusEnum.ClosedType);
                            else
                            {
                                string[] substitutionStrings_Warning = new string[1];
                                substitutionStrings_Warning[0] = settingString;

                                m_importer.AddWarningUserNotification(ddID, "hwdec_UnrecognizedActionStatusError", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
                            }
                        }
                        else if (actionKeyWord == "SETTING")
                        {
                            // An FCV setting is stored as a discharge.
                            actionFCVAttributeField.SetValue(ddID, (int)FCVAttributeEnum.ActionFCVSettingType);
                            IEditField fcvSettingField = (IEditField)ActionManager.SupportElementField("ActionFCVSettingType_Discharge");
                            SetUnitizedFieldValue(fcvSettingField, ddID, settingString, lineNumber);
                        }
                        else
                        {
                            AddUnsupportedAttributeInActionWarning(lineNumber, actionKeyWord);
                        }
                    }
                    break;
                case (int)DomainElementType.GPVElementManager:
                    // GPV - action
                    {
                        IEditField actionGPVAttributeField = (IEditField)ActionManager.SupportElementField("GPVAttribute");

                        if (actionKeyWord == "STATUS")
                        {
                            actionGPVAttributeField.SetValue(ddID, (int)GPVAttributeEnum.ActionGPVStatusType);
                            IEditField valveStatusField = (IEditField)ActionManager.SupportElementField("GPVStatus");
                            // For GPVs, OPEN is stored as Active rather than Inactive as for the
                            // other valves.
                            if (settingString == "OPEN")
                                valveStatusField.SetValue(ddID, (int)GPVStatusEnum.ActiveType);
                            else if (settingString == "CLOSED")
                                valveStatusField.SetValue(ddID, (int)GPVStatusEnum.ClosedType);
                            else
                            {
                                string[] substitutionStrings_Warning = new string[1];
                                substitutionStrings_Warning[0] = settingString;

                                m_importer.AddWarningUserNotification(ddID, "hwdec_UnrecognizedActionStatusError", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
                            }
                        }
                        else
                        {
                            AddUnsupportedAttributeInActionWarning(lineNumber, actionKeyWord);
                        }
                    }
                    break;
                case (int)DomainElementType.TCVElementManager:
                    // TCV - action
                    {
                        IEditField actionTCVAttributeField = (IEditField)ActionManager.SupportElementField("TCVAttribute");
                        if (actionKeyWord == "STATUS")
                        {
                            actionTCVAttributeField.SetValue(ddID, (int)TCVAttributeEnum.ActionTCVStatusType);
                            IEditField valveStatusField = (IEditField)ActionManager.SupportElementField("TCVStatus");
                            if (settingString == "OPEN")
                                valveStatusField.SetValue(ddID, (int)TCVStatusEnum.InactiveType);
                            else if (settingString == "CLOSED")
                                valveStatusField.SetValue(ddID, (int)TCVStatusEnum.ClosedType);
                            else
                            {
                                string[] substitutionStrings_Warning = new string[1];
                                substitutionStrings_Warning[0] = settingString;

                                m_importer.AddWarningUserNotification(ddID, "hwdec_UnrecognizedActionStatusError", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
                            }
                        }
                        else if (actionKeyWord == "SETTING")
                        {
                            actionTCVAttributeField.SetValue(ddID, (int)TCVAttributeEnum.ActionTCVSettingType);
                            // A TCV setting is stored as a headloss coefficient.
                            IEditField tcvSettingField = (IEditField)ActionManager.SupportElementField("ActionTCVSettingType_HeadlossCoefficient");
                            SetUnitizedFieldValue(tcvSettingField, ddID, settingString, lineNumber);
                        }
                        else
                        {
                            AddUnsupportedAttributeInActionWarning(lineNumber, actionKeyWord);
                        }
                    }
                    break;
            }
            return ddID;
        }

        /// <summary>
        /// Nested Action (sometimes subcompound action):  Walks the lines starting at the opening brace, counting nested braces, until the matching closing brace is found.
        /// </summary>
        private LogicalcontrolsItem[] GetNestedActions(LogicalcontrolsItem[] actions)
        {
            int count = actions.Length;//starting with an opening brace.
            int nestedBraceCount = 0;
            int endOfNestedAction = -1;

            // For example, {, X, {, Y, }, }, Z gives depths 1, 1, 2, 2, 1, 0, so the group ends at
            // index 5.
            for (int i = 0; i < count; i++)
            {
                LogicalcontrolsItem curLine = actions[i];
                switch (GetRuleKeyword(curLine))
                {
                    case RuleKeyword.BEGIN:
                        nestedBraceCount++;
                        break;
                    case RuleKeyword.END:
                        nestedBraceCount--;
                        break;
                }

                // If actions[0] is not an opening brace, the depth is already 0 after it and the
                // group ends at index 0, giving an empty result.
                if (nestedBraceCount == 0)
                {
                    endOfNestedAction = i;
                    break;
                }
            }

            // Running out of lines while braces are still open throws, quoting the first line's
            // LineNumber.
            if (endOfNestedAction == -1)
                throw new ControlsDataExchangeException(string.Format(SyrofenStrings.ClosingBraceMissingError, actions[0].LineNumber));

            // Transfer the subaction (without its opening brace line) to a new array.
            int nestedBodyCount = endOfNestedAction;
            LogicalcontrolsItem[] retval = new LogicalcontrolsItem[nestedBodyCount];
            Array.Copy(actions, 1, retval, 0, nestedBodyCount);

            return retval;
        }

        /// <summary>
        /// Builds a composite action from a flat list of lines, recursing into each braced group,
        /// and adds one collection row for each child action.
        /// </summary>
        private int LoadRuleCompositeAction(LogicalcontrolsItem[] actions)
        {
            // Get Action Collection
            ICollectionFieldListManager ActionCollectionFLM = ((ICollectionField)CompositeActionCollField).GetEmptyCollectionFieldListManager() ;
            IEditField controlActionField = (IEditField)ActionCollectionFLM.Field("ActionCollection_ControlAction");
            int count = actions.Length;

            for (int i = 0; i < count; i++)
            {
                LogicalcontrolsItem curLine = actions[i];

                RuleKeyword keyword = GetRuleKeyword(curLine);

                int parsedActionID = 0;
                int nestedLineCount;

                switch (keyword)
                {
                    case RuleKeyword.END:
                        continue;

                    case RuleKeyword.BEGIN:
                        // The nested count includes the closing brace, so i lands on it and the
                        // loop's increment moves past it. For {, X, }, Y at i = 0 the count is 2,
                        // and the next line handled is Y.
                        parsedActionID = LoadRuleActions(actions.Skip(i).ToArray(), out nestedLineCount);
                        i += nestedLineCount; // SKIP LINES upon recursion - Increment for loop variable
                        break;

                    case RuleKeyword.THEN:
                    case RuleKeyword.ELSE:
                        // A bare THEN or ELSE only opens the block and adds no row.
                        if (curLine.Parameters.Length > 1)
                            parsedActionID = LoadRuleSimpleAction(curLine, 1);
                        else
                            continue;
                        break;

                    case RuleKeyword.AND:
                        if (curLine.Parameters.Length > 1)
                        {
                            parsedActionID = LoadRuleSimpleAction(curLine, 1);
                        }
                        else
                        {
                            // And stands alone, and next line is an opening brace.
                            // Apply the composite action parser to the next nested { } 
                            i++; //SKIP AND

                            // i now points at the opening brace, which LoadRuleActions expects as
                            // its first line.
                            parsedActionID = LoadRuleActions(actions.Skip(i).ToArray(), out nestedLineCount);
                            i += nestedLineCount; // Increment for loop variable
                        }

                        break;

                    default:
                        // Lines with no keyword are inline actions whose tokens start at parameter
                        // 0.
                        parsedActionID = LoadRuleSimpleAction(curLine, 0);
                        break;
                }

                // One row is added for every child, in file order.
                int index = ActionCollectionFLM.Add();
                controlActionField.SetValue(index, parsedActionID);
            }

            // The composite is added after its children and labelled "AA" followed by its ID.
            int id = NewLabledListItem(ActionManager, CompositeActionPrefix);

            ActionTypeField.SetValue(id, (int)ControlActionTypeEnum.CompositeActionType);
            CompositeActionCollField.SetValue(id, ActionCollectionFLM);

            return id;
        }

        /// <summary>
        /// Accepts any registered reference whose type includes every bit of ReferenceType.Action.
        /// An unknown reference throws with the line's LineNumber.
        /// </summary>
        private int LoadRuleReferencedAction(string referenceLabel, int lineNumber)
        {
            int referencedActionID = GetAssignedIDForSourceID(referenceLabel, ReferenceType.Action, lineNumber);
            if (referencedActionID == 0)
                throw new ControlsDataExchangeException(string.Format(SyrofenStrings.ResolvingActionReferenceError, lineNumber, referenceLabel));

            return referencedActionID;
        }

        /// <summary>
        /// Resets the working units of the action, condition and control managers once the import
        /// is over.
        /// </summary>
        internal void AfterImport()
        {
            ((IControlManager)ActionManager).ResetWorkingUnits();
            ((IControlManager)ConditionManager).ResetWorkingUnits();
            ((IControlManager)ControlManager).ResetWorkingUnits();
        }

        /// <summary>
        /// Must run before AddLogicalControls and AddControlsets, because it creates the reference
        /// cache and fetches every manager and field they write to.
        /// </summary>
        internal void BeforeImport()
        {
            IDomainDataSet domainDataSet = m_importer.DomainDataSet;

            int conditionCount = m_file.GetValuesForSection("LOGICALCONTROLS").Count;
            // The LOGICALCONTROLS line count is only a capacity hint; the dictionary grows as
            // references are added.
            m_sourceIDToAssignedIdCache = DictionaryLibrary.NewDictionary<string, ReferenceInfo>(conditionCount);

            ControlManager = domainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager);
            ConditionManager = domainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager);
            ActionManager = domainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager);

            // Control fields hold the control's type, its condition and actions, the else and
            // priority flags, and the priority value.
            ControlTypeField = (IEditField)ControlManager.SupportElementField("ControlType");
            ControlConditionField = (IEditField)ControlManager.SupportElementField("IdahoControl_ControlCondition");
            ControlActionField = (IEditField)ControlManager.SupportElementField("IdahoControl_ControlAction");
            HasElseActionField = (IEditField)ControlManager.SupportElementField("LogicalType_HasElse");
            ControlElseActionField = (IEditField)ControlManager.SupportElementField("LogicalType_ElseAction");
            HasPriorityField = (IEditField)ControlManager.SupportElementField("LogicalType_HasPriority");
            PriorityField = (IEditField)ControlManager.SupportElementField("ControlPriority");

            ActionTypeField = (IEditField)ActionManager.SupportElementField("ControlActionType");
            CompositeActionCollField = (IEditField)ActionManager.SupportElementField("ActionCollection");

            ConditionTypeField = (IEditField)ConditionManager.SupportElementField("ConditionType");
            CompositeConditionCollField = (IEditField)ConditionManager.SupportElementField("ControlConditionCollection");
            SimpleConditionTypeField = (IEditField)ConditionManager.SupportElementField("SimpleConditionType");
            CompareOperatorField = (IEditField)ConditionManager.SupportElementField("CompareOperator");
            SystemDemandField = (IEditField)ConditionManager.SupportElementField("SystemDemandType_SystemDemand");
            TimeFromStartTypeField = (IEditField)ConditionManager.SupportElementField("TimeFromStartType_TimeFromStart");
            ClockTimeTypeField = (IEditField)ConditionManager.SupportElementField("ClockTimeType_ClockTime");

            // Element condition fields: the element, its type, an attribute field per element
            // family, and one value field per attribute.
            ElementTypeField = (IEditField)ConditionManager.SupportElementField("ControlConditionElementType");
            ConditionElementField = (IEditField)ConditionManager.SupportElementField("ElementType_Element");
            HydroTankAttributeField = (IEditField)ConditionManager.SupportElementField("HydroTankAttribute");
            SurgeTankAttributeField = (IEditField)ConditionManager.SupportElementField("SurgeTankAttribute");
            NodeAttributeField = (IEditField)ConditionManager.SupportElementField("NodeAttribute");
            DemandElementField = (IEditField)ConditionManager.SupportElementField("ElementType_Demand");
            HydraulicGradeField = (IEditField)ConditionManager.SupportElementField("ElementType_HydraulicGrade");
            PressureElementField = (IEditField)ConditionManager.SupportElementField("ElementType_Pressure");
            TankAttributeField = (IEditField)ConditionManager.SupportElementField("TankAttribute");
            TankLevelElementField = (IEditField)ConditionManager.SupportElementField("ElementType_TankLevel");
            TankTimeToDrainElementField = (IEditField)ConditionManager.SupportElementField("ElementType_TankTimeToDrain");
            TankTimeToFillElementField = (IEditField)ConditionManager.SupportElementField("ElementType_TankTimeToFill");
            TankPercentFullElementField = (IEditField)ConditionManager.SupportElementField("ElementType_TankPercentFull");
            RelativeSpeedFactorField = (IEditField)ConditionManager.SupportElementField("ElementType_RelativeSpeedFactor");
            ConditionDischargeField = (IEditField)ConditionManager.SupportElementField("ElementType_Discharge");
            HeadlossCoefficientField = (IEditField)ConditionManager.SupportElementField("ElementType_HeadlossCoefficient");
            ConditionPipeAttributeField = (IEditField)ConditionManager.SupportElementField("ConditionPipeAttribute");
            ConditionPipeStatusField = (IEditField)ConditionManager.SupportElementField("ControlConditionPipeStatus");
            ConditionFCVAttributeField = (IEditField)ConditionManager.SupportElementField("ControlConditionFCVAttribute");
            ConditionValveStatusField = (IEditField)ConditionManager.SupportElementField("ControlConditionValveStatus");
            ConditionGPVAttributeField = (IEditField)ConditionManager.SupportElementField("ControlConditionGPVAttribute");
            ConditionGPVStatusField = (IEditField)ConditionManager.SupportElementField("ControlConditionGPVStatus");
            ConditionTCVAttributeField = (IEditField)ConditionManager.SupportElementField("ControlConditionTCVAttribute");
            ConditionPumpAttributeField = (IEditField)ConditionManager.SupportElementField("ControlConditionPumpAttribute");
            ConditionPumpStatusField = (IEditField)ConditionManager.SupportElementField("ControlConditionPumpStatus");
            ConditionPressureValveAttributeField = (IEditField)ConditionManager.SupportElementField("ControlConditionPressureValveAttribute");

            // The define-description flag and the description text are written together whenever a
            // "# text" is found.
            ControlDefineDescriptionField = (IEditField)ControlManager.SupportElementField("IdahoControl_DefineDescription");
            ControlDescriptionField = (IEditField)ControlManager.SupportElementField("IdahoControl_Description");
            ActionDefineDescriptionField = (IEditField)ActionManager.SupportElementField("IdahoControlAction_DefineDescription");
            ActionDescriptionField = (IEditField)ActionManager.SupportElementField("IdahoControlAction_Description");
            ConditionDefineDescriptionField = (IEditField)ConditionManager.SupportElementField("IdahoControlCondition_DefineDescription");
            ConditionDescriptionField = (IEditField)ConditionManager.SupportElementField("IdahoControlCondition_Description");

        }

        #endregion


        #region Static Methods

        /// <summary>
        /// Returns a fixed integer for a prefix plus string: the first request takes NextID and
        /// increments it, and later requests return the stored value. For example, after Open,
        /// GetID("Id","P1") gives 1, GetID("Id","P2") gives 2, and "P1" again gives 1. Requires the
        /// static map created by Open.
        /// </summary>
        public static int GetID(string prefix, string strId)
        {
            string id = prefix + strId;
            int val;

            if (StringToInt32Map.TryGetValue(id, out val) == false)
            {
                val = NextID++;
                StringToInt32Map.Add(id, val);
            }

            return val;
        }

        #endregion


        #region Public Properties

        public string FileName
        {
            get
            {
                return m_fileName;
            }
        }

        /// <summary>
        /// Must be set before Open, which passes it to the file loader.
        /// </summary>
        public FileFormat FileFormat
        {
            get
            {
                return m_fileFormat;
            }
            set
            {
                m_fileFormat = value;
            }
        }

        /// <summary>
        /// Determines Autoundo stop setting.
        /// </summary>
        public bool WasDataImported { get; private set; }

        #endregion


        #region Protected Properties

        /// <summary>
        /// Names the embedded resource that holds this importer's map driver XML.
        /// </summary>
        protected override string MapDriverResourceName
        {
            get
            {
                return "Syrofen.Water.DataExchange.Controls.Resources.ControlsImporter.MapDriver.xml";
            }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Reads one field value for an element from the file, as directed by the map driver
        /// attributes. It finds the row by keyword, ID or collection, extracts the named field or
        /// fields by reflection, optionally indexes into an array, and maps string references to
        /// integer IDs.
        /// </summary>
        private object GetFieldValueForBasic(int sourceElementID, IDictionary fieldAttributes)
        {
            string sectionName = (string)fieldAttributes["sourcesection"];
            string keyword = (string)fieldAttributes["sourcekeyword"];
            string fieldNames = (string)fieldAttributes["sourcefield"];
            string defaultValue = (string)fieldAttributes["sourcedefault"];
            string collectionName = (string)fieldAttributes["sourcecollection"];
            string referencedSection = (string)fieldAttributes["sourcereferencedsection"];
            string returnIfExists = (string)fieldAttributes["sourcereturnifexists"];

            // The literal text \null in the default attribute means the default is null.
            if (defaultValue != null && defaultValue.Equals("\\null"))
                defaultValue = null;

            IList sectionValues = m_file.GetValuesForSection(sectionName);
            if (sectionValues.Count == 0)
                return defaultValue;

            object sectionValue;
            // Keyed sections are searched by keyword, plain sections by element ID, and sections
            // with a collection attribute by grouped ID.
            if (keyword != null)
            {
                sectionValue = ReadKeyword(keyword, sourceElementID, sectionValues, fieldAttributes);
            }
            else if (collectionName == null)
            {
                IDictionary sectionByIDDic = GetSectionByIDDic(sectionName);
                sectionValue = sectionByIDDic[sourceElementID];
            }
            else
            {
                sectionValue = GetSectionByCollectionDic(sectionName)[sourceElementID];
            }

            if (sectionValue == null)
                return defaultValue;

            // An existence check returns the string "True", not a bool, once a row is found.
            if (returnIfExists != null)
                return "True";

            object retval;
            if (collectionName == null)
            {
                // A null field value falls back to the default, just as a missing row does.
                retval = ((FieldInfo)GetFieldInfoDic(sectionName)[fieldNames]).GetValue(sectionValue);
                if (retval == null)
                    return defaultValue;
            }
            else
            {
                // Find field values - may take multiple fields per return value.
                char[] delims = { ',' };
                // For example, field names "A,B" over three grouped rows return a list of three
                // two-element object arrays.
                string[] fields = StringLibrary.GetTokens(fieldNames, delims);
                FieldInfo[] fieldInfos = new FieldInfo[fields.Length];

                IDictionary fieldDic = GetFieldInfoDic(sectionName);

                for (int i = 0; i < fields.Length; i++)
                {
                    fieldInfos[i] = (FieldInfo)fieldDic[fields[i]];
                }

                IList collections = (IList)sectionValue;
                IList list = new System.Collections.ArrayList(collections.Count);
                for (int i = 0; i < collections.Count; i++)
                {
                    object[] row = new object[fieldInfos.Length];
                    for (int j = 0; j < fieldInfos.Length; j++)
                        row[j] = fieldInfos[j].GetValue(collections[i]);

                    list.Add(row);
                }
                retval = list;
            }

            // Look for a single index into a return value that is an array.
            string sourceIndex = (string)fieldAttributes["sourcearrayindex"];
            if (sourceIndex != null)
            {
                // The index is parsed with the current culture and applied to whatever array the
                // value holds.
                int index = int.Parse(sourceIndex);
                retval = ((System.Array)retval).GetValue(index);
            }

            // Use ReferencedSection values to map number to ID on a referenced class.
            if (referencedSection != null && (keyword == null || (keyword != null && keyword.IndexOf("[id]") < 0 && fieldNames != null)))
            {
                // Reference mapping applies when there is no keyword, or when the keyword has no
                // "[id]" token and a field was named; a keyword containing "[id]" skips it.
                if (retval != null)
                {
                    // Hashtable lookups return null for unknown strings, so an unmatched reference
                    // yields null. Only a section with no map at all throws.
                    if (referencedSection.Equals("Nodes"))
                    {
                        retval = m_nodeStrToInt32IDMap[retval];
                    }
                    else if (referencedSection.Equals("Links"))
                    {
                        retval = m_linkStrToInt32IDMap[retval];
                    }
                    else
                    {
                        IDictionary dic = (IDictionary)m_sectionsStrToInt32IDMaps[referencedSection.ToUpper()];
                        if (dic != null)
                            retval = dic[retval];
                        else
                        {
                            throw new ControlsDataExchangeException(String.Format(SyrofenStrings.NotRecognizedReferenceIDError, new object[] { sectionName, fieldNames, referencedSection, retval }));
                        }
                    }
                }
            }

            return retval;
        }

        private IDictionary GetSectionByIDDic(string sectionName)
        {
            return GetSectionByIDDic(sectionName, new GenericIDGenerator());
        }

        /// <summary>
        /// Returns the section's ID-to-row dictionary. It is rebuilt whenever the generator is not
        /// cacheable, and the result is stored either way.
        /// </summary>
        private IDictionary GetSectionByIDDic(string sectionName, GenericIDGenerator idGenerator)
        {
            sectionName = sectionName.ToUpper();
            IDictionary idDic = (idGenerator.Cacheable) ? (IDictionary)m_sectionsByIDDic[sectionName] : null;

            if (idDic == null)
            {
                IList values = m_file.GetValuesForSection(sectionName);
                if (values.Count > 0)
                {
                    // The generator works against the node or link map shared with related
                    // sections, or against the section's own map.
                    IDictionary stringToInt32IDMap = GetSectionStringToInt32Dic(sectionName, values);
                    idDic = idGenerator.GetIDDic(values, stringToInt32IDMap);
                }
                else
                {
                    idDic = new Hashtable(0);
                }

                m_sectionsByIDDic[sectionName] = idDic;
            }

            return idDic;
        }

        /// <summary>
        /// Applies the same caching as GetSectionByIDDic, but to the ID list. The PATTERN section
        /// is flagged to the generator.
        /// </summary>
        private HmIDCollection GetSectionIDs(string sectionName, GenericIDGenerator idGenerator)
        {
            sectionName = sectionName.ToUpper();
            HmIDCollection idList = (idGenerator.Cacheable) ? (HmIDCollection)m_sectionsByIDList[sectionName] : null;

            if( idList == null)
            {
                IList values = m_file.GetValuesForSection(sectionName);
                if (values.Count > 0)
                {
                    IDictionary stringToInt32IDMap = GetSectionStringToInt32Dic(sectionName, values);
                    idList = idGenerator.GetIDList(values, stringToInt32IDMap, sectionName.Equals("PATTERN"));
                }
                else
                {
                    idList = new HmIDCollection(0);
                }

                m_sectionsByIDList[sectionName] = idList;
            }

            return idList;
        }

        /// <summary>
        /// Builds a table from field name to FieldInfo for the section's row type.
        /// </summary>
        private IDictionary GetFieldInfoDic(string sectionName)
        {
            IDictionary idDic = (IDictionary)m_typeFieldsCache[sectionName];
            if (idDic == null)
            {
                Type type = ControlsFile.GetSectionItemType(sectionName);
                FieldInfo[] fields = type.GetFields();
                idDic = new Hashtable(fields.Length);

                for (int i = 0; i < fields.Length; i++)
                {
                    idDic[fields[i].Name] = fields[i];
                }
            }

            return idDic;
        }

        /// <summary>
        /// Chooses which string-to-integer map a section uses: junctions, reservoirs and tanks
        /// share the node map; pipes, valves, pumps and status rows share the link map; every other
        /// section gets its own map, created on first use.
        /// </summary>
        private IDictionary GetSectionStringToInt32Dic(string sectionName, IList values)
        {
            if (values.Count > 0)
            {
                IDictionary retval;

                if (sectionName.Equals("JUNCTION")
                 || sectionName.Equals("RESERVOIR")
                 || sectionName.Equals("TANK"))
                {
                    retval = m_nodeStrToInt32IDMap;
                }
                else if (sectionName.Equals("PIPE")
                 || sectionName.Equals("VALVE")
                 || sectionName.Equals("PUMP")
                 || sectionName.Equals("STATUS"))
                {
                    retval = m_linkStrToInt32IDMap;
                }
                else
                {
                    retval = (IDictionary)m_sectionsStrToInt32IDMaps[sectionName];
                    if (retval == null)
                    {
                        retval = new Hashtable();
                        m_sectionsStrToInt32IDMaps[sectionName] = retval;
                    }
                }

                return retval;
            }
            else
            {
                // With no rows, a throwaway map is returned and nothing is stored.
                return new Hashtable();
            }
        }

        /// <summary>
        /// The count argument is the resolver's result code, and each code gets its own message.
        /// For any other code, the warning is attached to the element ID the resolver returned and
        /// names the element type in plural.
        /// </summary>
        private void AddResolveElementLabelError(int lineNumber, string elementLabel, int count, int elementTypeId, int elementId)
        {
            switch (count)
            {
                case ElementLabelResolver.NoElementWithLabelFound:
                    {
                        string[] substitutionStrings_Warning = new string[2];

                        substitutionStrings_Warning[0] = lineNumber.ToString();
                        substitutionStrings_Warning[1] = elementLabel;

                        m_importer.AddWarningUserNotification(0, "hwdec_ElementLabelFoundButInvalidInThisContext", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
                    }
                    return;
                case ElementLabelResolver.NoMatch:
                    {
                        string[] substitutionStrings_Warning = new string[2];

                        substitutionStrings_Warning[0] = lineNumber.ToString();
                        substitutionStrings_Warning[1] = elementLabel;

                        m_importer.AddWarningUserNotification(0, "hwdec_ElementLabelNotFound", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
                    }
                    return;
                default:
                    {
                        string conventionalElementTypeString = ControlsLibrary.GetDomainElementTypeNamePlural(elementTypeId);
                        
                        string[] substitutionStrings_Warning = new string[3];

                        substitutionStrings_Warning[0] = lineNumber.ToString();
                        substitutionStrings_Warning[1] = conventionalElementTypeString;
                        substitutionStrings_Warning[2] = elementLabel;

                        m_importer.AddWarningUserNotification(elementId, "hwdec_ElementLabelNotUniqueWithinDomainElementType", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
                    }
                    return;
            }
        }

        /// <summary>
        /// Warns that a condition setting does not apply to the element's type; the condition is
        /// kept without that attribute.
        /// </summary>
        private void AddUnsupportedAttributeInConditionWarning(int lineNumber, string attribute)
        {
            string[] substitutionStrings_Warning = new string[2];

            substitutionStrings_Warning[0] = lineNumber.ToString();
            substitutionStrings_Warning[1] = attribute;

            m_importer.AddWarningUserNotification(0, "hwdec_UnsupportedAttributeForCondition", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
        }

        /// <summary>
        /// Warns that an action keyword does not apply to the element's type; the action is kept
        /// without that attribute.
        /// </summary>
        private void AddUnsupportedAttributeInActionWarning(int lineNumber, string attribute)
        {
            string[] substitutionStrings_Warning = new string[2];

            substitutionStrings_Warning[0] = lineNumber.ToString();
            substitutionStrings_Warning[1] = attribute;

            m_importer.AddWarningUserNotification(0, "hwdec_UnsupportedAttributeForAction", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
        }

        /// <summary>
        /// Called by Close. Each field gets back the working unit that was saved the first time
        /// SetUnitizedFieldValue touched it.
        /// </summary>
        private void RestoreUnitizedFieldsWorkinUnitIndex()
        {
            foreach(KeyValuePair<IEditField, UnitConversionManager.UnitIndex> kvp in m_unitizedFieldToToWorkingUnitIndex)
            {
                IUnitizedField uf = (IUnitizedField)kvp.Key;
                
                uf.WorkingUnitIndex = kvp.Value;
            }
        }

        /// <summary>
        /// Reads the value from a parameter of a line, where a missing parameter reads as empty and
        /// so fails to parse. It otherwise works like the string overload.
        /// </summary>
        private void SetUnitizedFieldValue(IEditField field, int id, LogicalcontrolsItem item, int parameterIndex)
        {
            string content = (parameterIndex < item.Parameters.Length) ? item.Parameters[parameterIndex] : string.Empty;

            double value;
            // Parsing uses the current culture's number format, so decimal separators follow the
            // machine settings. A failed parse stores 0 and produces a warning.
            if (double.TryParse(content, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.CurrentInfo, out value) == false)
            {
                value = 0;
                string[] substitutionStrings_Warning = new string[3];

                substitutionStrings_Warning[0] = item.LineNumber.ToString();
                substitutionStrings_Warning[1] = content;
                substitutionStrings_Warning[2] = value.ToString();

                m_importer.AddWarningUserNotification(0, "hwdec_InvalidNumericValue", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
            }
            
            // The first value written to a field saves its working unit and switches it to the
            // UNITS unit for the field's formatter, so numbers from the file are taken in the
            // file's units.
            if (m_unitizedFieldToToWorkingUnitIndex.ContainsKey(field) == false)
            {
                string formatterName = ((IDomainField)field).FieldType.NumericFormatterName;
                UnitConversionManager.UnitIndex newIndex;

                // A formatter missing from UNITS, or no UNITS section at all, stops the import.
                if (m_numericFormatterToWorkingUnitIndex == null || m_numericFormatterToWorkingUnitIndex.TryGetValue(formatterName, out newIndex) == false)
                    throw new ControlsDataExchangeException(string.Format(SyrofenStrings.NumericFormatterNotSpecified, formatterName.ToUpper()));
                
                IUnitizedField uf = (IUnitizedField)field;

                m_unitizedFieldToToWorkingUnitIndex.Add(field, uf.WorkingUnitIndex);

                uf.WorkingUnitIndex = newIndex;
            }
            
            field.SetValue(id, value);
        }

        /// <summary>
        /// For example, if UNITS maps this field's formatter to some unit, "12" is written as 12
        /// while the field's working unit is that unit.
        /// </summary>
        private void SetUnitizedFieldValue(IEditField field, int id, string valueString, int lineNumber)
        {
            double value;
            
            if (double.TryParse(valueString, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.CurrentInfo, out value) == false)
            {
                value = 0;
                string[] substitutionStrings_Warning = new string[3];

                substitutionStrings_Warning[0] = lineNumber.ToString();
                substitutionStrings_Warning[1] = valueString;
                substitutionStrings_Warning[2] = value.ToString();

                m_importer.AddWarningUserNotification(0, "hwdec_InvalidNumericValue", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
            }

            if (m_unitizedFieldToToWorkingUnitIndex.ContainsKey(field) == false)
            {
                string formatterName = ((IDomainField)field).FieldType.NumericFormatterName;
                UnitConversionManager.UnitIndex newIndex;

                if (m_numericFormatterToWorkingUnitIndex == null || m_numericFormatterToWorkingUnitIndex.TryGetValue(formatterName, out newIndex) == false)
                    throw new ControlsDataExchangeException(string.Format(SyrofenStrings.NumericFormatterNotSpecified, formatterName.ToUpper()));

                IUnitizedField uf = (IUnitizedField)field;

                m_unitizedFieldToToWorkingUnitIndex.Add(field, uf.WorkingUnitIndex);

                uf.WorkingUnitIndex = newIndex;
            }

            field.SetValue(id, value);
        }

        /// <summary>
        /// Maps a status word to the integer stored in a condition's status field. Valves use
        /// CLOSED 0 and INACTIVE 1, GPVs use CLOSED 0 and ACTIVE 1, and pipes and pumps use OPEN 0
        /// and CLOSED 1.
        /// </summary>
        private int GetStatusValue(DomainElementType domainElementType, string statusString)
        {
            int? retval = null;

            switch (domainElementType)
            {
                case DomainElementType.FCVElementManager:
                case DomainElementType.TCVElementManager:
                case DomainElementType.PRVElementManager:
                case DomainElementType.PSVElementManager:
                case DomainElementType.PBVElementManager:
                    // CLOSED	INACTIVE
                    if (statusString == "CLOSED")
                        retval = 0;
                    else if (statusString == "INACTIVE")
                        retval = 1;
                    break;
                case DomainElementType.GPVElementManager:
                    // CLOSED	ACTIVE
                    if (statusString == "CLOSED")
                        retval = 0;
                    else if (statusString == "ACTIVE")
                        retval = 1;
                    break;
                case DomainElementType.IdahoPipeElementManager:
                case DomainElementType.StandardPumpElementManager:
                case DomainElementType.VariableSpeedPumpBatteryElementManager:
                    // OPEN	CLOSED
                    if (statusString == "OPEN")
                        retval = 0;
                    else if (statusString == "CLOSED")
                        retval = 1;
                    break;
            }

            // Any other word or element type leaves the value null, so reading Value throws
            // InvalidOperationException, which AddLogicalControls reports as a syntax error for
            // the rule.
            return retval.Value;
        }

        /// <summary>
        /// Returns the ID registered for a source reference, or 0 if there is none. The stored type
        /// must contain every bit of the expected type; otherwise ReferenceTypeMismatch is thrown
        /// with both type names.
        /// </summary>
        private int GetAssignedIDForSourceID(string sourceID, ReferenceType expectedReferenceType, int lineNumber)
        {

            ReferenceInfo refInfo;

            if (m_sourceIDToAssignedIdCache.TryGetValue(sourceID, out refInfo) == false)
                return 0;

            if ((refInfo.ReferenceType & expectedReferenceType) != expectedReferenceType)
            {
                string expected = GetTargetName(expectedReferenceType);
                string actual = GetTargetName(refInfo.ReferenceType);

                throw new ControlsDataExchangeException(String.Format(SyrofenStrings.ReferenceTypeMismatch, new object[] { lineNumber, sourceID, expected, actual }));
            }
            return refInfo.Id;
        }

        /// <summary>
        /// Turns a reference type into a display name for the mismatch message. Combined or
        /// unlisted values give an empty string.
        /// </summary>
        private string GetTargetName(ReferenceType referenceType)
        {
            switch (referenceType)
            {
                case ReferenceType.Control:
                    return SyrofenStrings.Control;
                case ReferenceType.Condition:
                    return SyrofenStrings.Condition;
                case ReferenceType.SimpleCondition:
                    return SyrofenStrings.SimpleCondition;
                case ReferenceType.CompositeCondition:
                    return SyrofenStrings.CompositeCondition;
                case ReferenceType.Action:
                    return SyrofenStrings.Action;
                case ReferenceType.CompositeAction:
                    return SyrofenStrings.CompositeAction;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Registers the element ID created for a source reference, together with its type. A
        /// source ID already mapped to a different element throws ReferenceIdAlreadyInUseException.
        /// </summary>
        private void SetAssignedIDForSourceID(string sourceID, int assignedID, ReferenceType referenceType, int lineNumber)
        {
            ReferenceInfo retval;
            if (m_sourceIDToAssignedIdCache.TryGetValue(sourceID, out retval))
            {
                if (retval.Id != assignedID)
                {
                    throw new ReferenceIdAlreadyInUseException(String.Format(SyrofenStrings.ReferenceIdAlreadyInUseException, lineNumber, sourceID), sourceID, retval.Id);
                }
            }

            m_sourceIDToAssignedIdCache.Add(sourceID, new ReferenceInfo(assignedID, referenceType));
        }

        /// <summary>
        /// Turns a clock time into today's date plus that time. A plain number is taken as hours,
        /// "hh:mm" is read by hand, and AM or PM adjusts the hour. Text that DateTime can parse is
        /// used directly when no period is given.
        /// </summary>
        private DateTime GetClockTime(string clockTimeString, string period, int lineNumber)
        {
            DateTime retval;

            // A period forces the manual parse, because DateTime.TryParse is skipped whenever AM
            // or PM came as a separate token.
            if (period != null || DateTime.TryParse(clockTimeString, NumberFormatInfo.InvariantInfo, DateTimeStyles.None, out retval) == false)
            {
                double time;
                // try to parse time as a number
                if (double.TryParse(clockTimeString, NumberStyles.Any, CultureInfo.InvariantCulture, out time) == true)
                {
                    string tempString = clockTimeString;

                    // For example, "6.5" gives today at 06:30 when GetTimeInHours returns 6.5.
                    retval = DateTime.Today.AddHours(ControlsLibrary.GetTimeInHours(tempString)); // If the string has only a number in it, then it is in units of decimal hours.
                }
                // try to parse time as a string: hh:mm PERIOD
                else
                {
                    int colonIndex = clockTimeString.IndexOf(':');
                    if (colonIndex == -1)
                    {
                        throw new ControlsDataExchangeException(string.Format(SyrofenStrings.hwdec_InvalidDateTimeValueError, "LOGICALCONTROLS", lineNumber, clockTimeString));
                    }
                    else // If the colon is in the expected place, then convert the minute and hour integers.
                    {
                        int hour;
                        if (int.TryParse(clockTimeString.Substring(0, colonIndex), out hour))
                        {
                            if (period != null)
                            {
                                // For example, "12:15" AM gives 00:15, "3:40" PM gives 15:40, and
                                // "12:05" PM stays 12:05.
                                if (hour == 12 && String.Compare(period, "AM", true) == 0)
                                {
                                    hour = 0;
                                }
                                else if (hour != 12 && String.Compare(period, "PM", true) == 0)
                                {
                                    hour = hour + 12;
                                }
                            }

                            retval = DateTime.Today.AddHours(hour);

                            int minute;
                            // Minutes that fail to parse are ignored, leaving only the hour.
                            if (int.TryParse(clockTimeString.Substring(colonIndex + 1), out minute))
                                retval = retval.AddMinutes(minute);
                        }
                        else
                        {
                            // A bad hour only produces a warning and uses midnight today, whereas
                            // a missing colon throws.
                            retval = DateTime.Today;

                            string[] substitutionStrings_Warning = new string[3];
                            substitutionStrings_Warning[0] = lineNumber.ToString();
                            substitutionStrings_Warning[1] = "LOGICALCONTROLS";
                            substitutionStrings_Warning[2] = clockTimeString;

                            m_importer.AddWarningUserNotification(0, "hwdec_InvalidDateTimeValueError", substitutionStrings_Warning, "hwdec_SourceKeyInfo");
                        }
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Expects uppercase input. Each comparison accepts a word or a symbol, except &gt;= and
        /// &lt;=, which have only the symbol form.
        /// </summary>
        private CompareOperator ParseCompareOperator(string compareOperator)
        {
            switch (compareOperator)
            {
                // String is in upper case at this point.
                case "ABOVE":
                case ">":
                    {
                        return CompareOperator.Above;
                    }
                case "BELOW":
                case "<":
                    {
                        return CompareOperator.Below;
                    }
                case "IS":
                case "=":
                    {
                        return CompareOperator.Equals;
                    }
                case "NOT":
                case "<>":
                    {
                        return CompareOperator.Not;
                    }
                case ">=":
                    {
                        return CompareOperator.AboveOrEqual;
                    }
                case "<=":
                    {
                        return CompareOperator.BelowOrEqual;
                    }
                default:
                    {
                        return CompareOperator.Invalid;
                    }
            }

        }


        /// <summary>
        /// Adds an element and labels it with the prefix and its new ID in invariant digits; for
        /// example, prefix "CC" and ID 7 give "CC7".
        /// </summary>
        private int NewLabledListItem(ISupportElementManager supportElementManager, string labelPrefix)
        {
            int retval = supportElementManager.Add();
            supportElementManager.Element(retval).Label = labelPrefix + retval.ToString(CultureInfo.InvariantCulture);
            return retval;
        }

        #endregion



        #region Private Properties

        private ElementLabelResolver ElementLabelResolver
        {
            get
            {
                // Created on first use, because it needs the importer's domain data set.
                if (m_elementLabelResolver == null)
                {
                    m_elementLabelResolver = new ElementLabelResolver(this.m_importer.DomainDataSet);
                }
                return m_elementLabelResolver;
            }
        }

        private IDictionary<Int32, Int32> CompositeConditionIDs
        {
            get
            {
                // Created on first use with an initial capacity of 1009.
                if (m_compositeConditionIDs == null)
                {
                    m_compositeConditionIDs = DictionaryLibrary.NewDictionary<int, int>(1009);
                }
                return m_compositeConditionIDs;
            }
        }

        /// <summary>
        /// One shared pattern detects reference tokens for conditions, actions and controls.
        /// </summary>
        private Regex ReferenceRegex
        {
            get
            {
                return m_referenceRegex;
            }
        }

        /// <summary>
        /// Set in BeforeImport, together with every field property below; all of them are null
        /// until then.
        /// </summary>
        private ISupportElementManager ControlManager { get; set; }

        private ISupportElementManager ConditionManager { get; set; }

        private ISupportElementManager ActionManager { get; set; }

        private IEditField CompositeConditionCollField { get; set; }

        private IEditField CompositeActionCollField { get; set; }

        private IEditField ControlTypeField { get; set; }

        private IEditField ControlConditionField { get; set; }

        private IEditField ControlActionField { get; set; }

        private IEditField ControlElseActionField { get; set; }

        private IEditField HasElseActionField { get; set; }

        private IEditField HasPriorityField { get; set; }
        
        private IEditField PriorityField { get; set; }

        private IEditField SystemDemandField { get; set; }

        private IEditField TimeFromStartTypeField { get; set; }
        
        private IEditField ClockTimeTypeField { get; set; }

        private IEditField ActionTypeField { get; set; }
        
        private IEditField ConditionTypeField { get; set; }
        
        private IEditField SimpleConditionTypeField { get; set; }
        
        private IEditField CompareOperatorField { get; set; }
        
        private IEditField ElementTypeField { get; set; }

        private IEditField ConditionElementField { get; set; }
        
        private IEditField HydroTankAttributeField { get; set; }
        
        private IEditField SurgeTankAttributeField { get; set; }
        
        private IEditField NodeAttributeField { get; set; }
        
        private IEditField DemandElementField { get; set; }
        
        private IEditField HydraulicGradeField { get; set; }
        
        private IEditField PressureElementField { get; set; }
        
        private IEditField TankAttributeField { get; set; }
        
        private IEditField TankLevelElementField { get; set; }
        
        private IEditField TankTimeToDrainElementField { get; set; }
        
        private IEditField TankTimeToFillElementField { get; set; }
        
        private IEditField TankPercentFullElementField { get; set; }
        
        private IEditField RelativeSpeedFactorField { get; set; }
        
        private IEditField ConditionDischargeField { get; set; }
        
        private IEditField HeadlossCoefficientField { get; set; }
        
        private IEditField ConditionPipeAttributeField { get; set; }
        
        private IEditField ConditionPipeStatusField { get; set; }
        
        private IEditField ConditionFCVAttributeField { get; set; }
        
        private IEditField ConditionValveStatusField { get; set; }
        
        private IEditField ConditionGPVAttributeField { get; set; }

        private IEditField ConditionGPVStatusField { get; set; }

        private IEditField ConditionTCVAttributeField {get;set;}

        private IEditField ConditionPumpAttributeField { get; set; }
        
        private IEditField ConditionPumpStatusField { get; set; }
        
        private IEditField ConditionPressureValveAttributeField { get; set; }
        
        private IEditField ControlDefineDescriptionField { get; set; }
        
        private IEditField ControlDescriptionField { get; set; }
        
        private IEditField ActionDefineDescriptionField { get; set; }
        
        private IEditField ActionDescriptionField { get; set; }

        private IEditField ConditionDefineDescriptionField { get; set; }
        
        private IEditField ConditionDescriptionField { get; set; }
        
        #endregion


        #region Private Classes

        /// <summary>
        /// Pairs the element ID created for a source reference with the reference type it was
        /// registered as, so later lookups can check the type. Both values are fixed at
        /// construction.
        /// </summary>
        private class ReferenceInfo
        {
            #region Fields

            private readonly int m_id;
            private readonly ReferenceType m_referenceType;

            #endregion


            #region Constructors

            public ReferenceInfo(int id, ReferenceType referenceType)
            {
                m_id = id;
                m_referenceType = referenceType;
            }

            #endregion


            #region Properties

            public int Id
            {
                get
                {
                    return m_id;
                }
            }

            public ReferenceType ReferenceType
            {
                get
                {
                    return m_referenceType;
                }
            }

            #endregion
        }
        #endregion
    }
}
