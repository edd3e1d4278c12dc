/*
 * Presents the contents of an EPANET input file to the importer base as integer-keyed elements,
 * alternatives, scenarios and field values. Open resets the static label-to-ID counter and reads
 * the file through EpanetFile. Close resets the control managers' working units and clears that
 * counter. Sections are indexed on demand: GetSectionByIDDic and GetSectionIDs hand a section's
 * items to an EpanetIDGenerator together with a label-to-ID map, which is shared by the node
 * sections, shared by the link sections, or kept per section. GetFieldValueForBasic reads one
 * value as the mapper's field attributes describe, falls back to sourcedefault, and turns label
 * references into IDs through whatever those maps hold at that moment.
 */
using Syrofen.Domain.DataExchange;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;

namespace Syrofen.Idaho.Importer.Epanet
{
	public sealed class EpanetImporterDataSource : ImporterDataSourceBase
	{
		/// <summary>
		/// The per-instance caches start empty here, but StringToInt32Map and NextID are static and
		/// are only set up by Open, so GetID must not run before Open.
		/// </summary>
		public EpanetImporterDataSource()
		{
			m_alternativeIDsCache           = new Hashtable();
			m_sectionsByIDDic               = new Hashtable();
			m_sectionsByIDList              = new Hashtable();
			m_sectionByCollectionDic        = new Hashtable();
			m_nodeStrToInt32IDMap           = new Hashtable();
			m_linkStrToInt32IDMap           = new Hashtable();
			m_sectionsStrToInt32IDMaps      = new Hashtable();
			m_typeFieldsCache               = new Hashtable();
			m_file							= new EpanetFile();
			m_fileName						= null;
		}

		/// <summary>
		/// The three control managers are reset only when all of them exist; if any one is missing,
		/// none of them is touched.
		/// </summary>
		public sealed override void Close()
		{
			IControlManager cpm = m_importer.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager) as IControlManager;
			IControlManager crm = m_importer.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager) as IControlManager;
			IControlManager cvm = m_importer.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager) as IControlManager;
			
			if(cpm != null && crm != null && cvm != null)
			{
				cpm.ResetWorkingUnits();
				crm.ResetWorkingUnits();
				cvm.ResetWorkingUnits();
			}

			m_fileName = null;

			// With the static map set to null, GetID throws until the next Open rebuilds it. The
			// per-instance section caches and the file are kept.
			StringToInt32Map = null;
			NextID = 0;
		}
		
		/// <summary>
		/// The file has no alternative hierarchy, so no base ID has children.
		/// </summary>
		public sealed override HmIDCollection GetAlternativeChildrenIDs(int baseID)
		{
			return new HmIDCollection();
		}

		public sealed override HmIDCollection GetScenarioChildrenIDs(int baseID)
		{
			return new HmIDCollection();
		}

		
		/// <summary>
		/// The scenario ID is ignored: every alternative of a type gets the hash of "A~" plus the
		/// type name. string.GetHashCode is not guaranteed to be stable across processes, so these
		/// IDs only hold within one run.
		/// </summary>
		public sealed override int GetAlternativeID(int sourceScenarioID, string alternativeType)
		{
			return string.Format("{0}{1}", AlternativePrefix, alternativeType).GetHashCode();
		}

		/// <summary>
		/// The engine name is compared case-sensitively. Only "EpaNetEngine" gets a record ID; any
		/// other engine gets 0.
		/// </summary>
		public sealed override int GetCalculationOptionsID(int sourceScenarioID, string engineTypeName)
		{
			if(engineTypeName.Equals("EpaNetEngine"))
			{
				return string.Format("{0}1", CalculationOptionsPrefix).GetHashCode();
			}
			else
			{
				return 0;
			}
		}
		
		public sealed override bool SupportsAlternativeType(string alternativeType)
		{
			return true;
		}
		
		public sealed override HmIDCollection AlternativeIDs(string alternativeType)
		{
			return BaseAlternativeIDs(alternativeType);
		}
		
		/// <summary>
		/// A one-item collection is built per alternative type and cached. AlternativeIDs and later
		/// calls get the same instance back, so a caller that changes it changes the cache.
		/// </summary>
		public sealed override HmIDCollection BaseAlternativeIDs(string alternativeType)
		{
			HmIDCollection ids = (HmIDCollection)m_alternativeIDsCache[alternativeType];
			
			if(ids == null)
			{
				int id = this.GetAlternativeID(1, alternativeType);
				
				ids = new HmIDCollection();
				ids.Add(id);

				m_alternativeIDsCache[alternativeType] = ids;
			}
		
			return ids;
		}
				
		public sealed override HmIDCollection BaseScenarioIDs()
		{
			// A new collection is built on each call, holding only the hash of "S~1";
			// ActiveScenarioID reads its first element.
			int baseScenarioID = string.Format("{0}1", ScenarioPrefix).GetHashCode();
			HmIDCollection ids = new HmIDCollection();
			ids.Add(baseScenarioID);

			return ids;
		}

		/// <summary>
		/// The file's one scenario is its active one, so a model that has none (a new one) takes
		/// it as its active scenario.
		/// </summary>
		public sealed override int ActiveScenarioID
		{
			get
			{
				return BaseScenarioIDs()[0];
			}
		}

		/// <summary>
		/// Only calculation options of the EPANET engine subtype yield an ID, the same one
		/// GetCalculationOptionsID returns; every other type or subtype gets an empty collection.
		/// </summary>
		public sealed override HmIDCollection ModelingElementIDs(ModelingElementType type, int subTypeID)
		{
			HmIDCollection ids = new HmIDCollection();

			if(type.Equals(ModelingElementType.CalculationOptions) && subTypeID == EpanetEngineTypeID)
			{
				ids.Add(this.GetCalculationOptionsID(1, "EpaNetEngine"));
			}

			return ids;
		}
		
		/// <summary>
		/// The constituent type is handled apart from the others because it has no section of its
		/// own. Every other type is resolved to a section, indexed, and returned as that section's
		/// ID list.
		/// </summary>
		public sealed override HmIDCollection SupportElementIDs(IDictionary managerAttributes)
		{
			string sourceType = (string)managerAttributes["sourcetype"];

			String _type = (String)managerAttributes["type"];
			if (_type == "IdahoConstituent")
			{
				//This case is for the IdahoConstituent. This is a custom element required to 
				//be created when there is a quality specified so that we know what constituent to set our
				//input summary to.

				HmIDCollection results = new HmIDCollection();
				// The first OPTIONS line whose keyword is QUALITY, compared without case, gives
				// the constituent. Without such a line the result is empty.
				IList _valueList = GetValuesForSection("OPTIONS");
				for(int _index=0;_index<_valueList.Count;_index++) {
					OptionsItem _temp = (OptionsItem)_valueList[_index];
					if (_temp.Keyword.ToUpper().Equals("QUALITY")) {
						
						//We're only expecting a single element so we'll just add it to our collection
						//and move on.
						results.Add("IdahoConstituent".GetHashCode());
						// The quality option's value becomes a label in the REACTIONS label-to-ID
						// map, tied to the constituent ID. That lets fields whose
						// sourcereferencedsection is REACTIONS resolve the name to this element.
						string constituentStr = _temp.Value;
						IDictionary stringToIdMap = (IDictionary)m_sectionsStrToInt32IDMaps["REACTIONS"];
						if (stringToIdMap == null) {
							stringToIdMap = new Hashtable();
							m_sectionsStrToInt32IDMaps["REACTIONS"] = stringToIdMap;
						}
						// results[0] is the hash of "IdahoConstituent" added just above.
						stringToIdMap[constituentStr] = results[0];
						break;
					}
				}
				return results;

			}
			String _sectionName = EpanetLibrary.GetSectionNameForSupportElementType((SupportElementType)m_importer.DomainDataSet.DomainDataSetType().SupportElementType(_type).Id,sourceType);
			EpanetIDGenerator _idGenerator = null;
			// A missing sourcetype selects the plain generator; any sourcetype selects the
			// controls generator for this element type.
			if (sourceType == null) {
				_idGenerator = new EpanetIDGenerator();
			}
			else {
				_idGenerator = new ControlsIDGenerator(_type);
			}
			// The returned dictionary is discarded. This call is made for its side effect of
			// storing the section's ID dictionary under its upper-case name, which is where field
			// reads through GetSectionByIDDic find it.
			GetSectionByIDDic(_sectionName,_idGenerator);
			return GetSectionIDs(_sectionName,_idGenerator);
		}
		
		/// <summary>
		/// Every value is local, because the file has a single alternative per type.
		/// </summary>
		public sealed override bool IsAlternativeValueLocal(int sourceElementID, int sourceAlternativeID, IDictionary fieldAttributes)
		{
			return true;
		}
		
		/// <summary>
		/// Alternative, support element and modeling element reads all share one reader; the
		/// alternative ID plays no part.
		/// </summary>
		public sealed override object GetAlternativeFieldValueFor(int sourceElementID, int sourceAlternativeID, IDictionary fieldAttributes)
		{
			return GetFieldValueForBasic(sourceElementID,fieldAttributes);
		}
		
		public sealed override object GetSupportElementFieldValueFor(int sourceElementID, IDictionary fieldAttributes)
		{
			return GetFieldValueForBasic(sourceElementID,fieldAttributes);
		}
		
		public sealed override object GetModelingElementFieldValueFor(int sourceElementID, IDictionary fieldAttributes)
		{
			return GetFieldValueForBasic(sourceElementID,fieldAttributes);
		}
		
		public sealed override bool IsSystemRecordValueLocal(int sourceAlternativeID, IDictionary fieldAttributes)
		{
			return true;
		}
		
		/// <summary>
		/// System records have no element of their own, so the alternative ID is passed where the
		/// element ID would go.
		/// </summary>
		public sealed override object GetSystemRecordFieldValueFor(int sourceAlternativeID, IDictionary fieldAttributes)
		{
			return GetFieldValueForBasic(sourceAlternativeID,fieldAttributes);
		}
		
		/// <summary>
		/// The counter restarts at 1 for each file, so labels get IDs 1, 2, 3 and so on in the
		/// order GetID first sees them.
		/// </summary>
		public sealed override void Open(string fileName)
		{
			NextID = 1;
			StringToInt32Map = new Dictionary<string, int>();

			m_importer.ProgressIndicator.AddTask(TextManager.Current["epanetImporter.info.ReadingINP"]);
			m_importer.ProgressIndicator.IncrementTask();
			m_importer.ProgressIndicator.BeginTask(1);

			m_file.Open(fileName);
			m_fileName = fileName;

			m_importer.ProgressIndicator.IncrementStep();
			m_importer.ProgressIndicator.EndTask();
		}

		private System.Collections.Generic.IDictionary<int, double> m_energyPriceIdToPriceMap;
		private System.Collections.Generic.IDictionary<string, HmIDCollection> m_energyPatternLabelToPriceIdsMap;

		/// <summary>
		/// Groups a section's items by the label in the first public field of the item type, for
		/// sections where one label spans several lines. Each group is a list keyed by GetID(field
		/// name, label). The grouping is cached per section name, and an empty section caches an
		/// empty table.
		/// </summary>
		public IDictionary GetSectionByCollectionDic(string sectionName)
		{
			IDictionary ht = (IDictionary)m_sectionByCollectionDic[sectionName];
			
			if(ht == null)
			{
				IList values = m_file.GetValuesForSection(sectionName);
				ht = new Hashtable(values.Count);

				if(values.Count > 0)
				{
					// The field is taken from the first item's type and read from every item, and
					// its value is cast to string; an item of another type or a non-string field
					// would throw.
					FieldInfo fi = values[0].GetType().GetFields()[0];
					string fieldName = fi.Name;

					for(int index = 0; index < values.Count; index++)
					{
						string strId = (string)fi.GetValue(values[index]);

						// The key is built from the field name, not the section name, so two
						// sections whose first fields share a name give the same ID to the same
						// label.
						int itemId = GetID(fieldName,strId);
                        IList col = (IList)ht[itemId];
						
						if(col == null)
						{
                            col = new ArrayList();
                            ht[itemId] = col;
						}

                        col.Add(values[index]);
					}
				}
				
				m_sectionByCollectionDic[sectionName] = ht;
			}

			return ht;
		}

		public IList GetValuesForSection(string sectionName)
		{
			return m_file.GetValuesForSection(sectionName);
		}

		/// <summary>
		/// Looks the item up in the section's ID dictionary built with the plain generator; an
		/// unknown ID yields null from the Hashtable.
		/// </summary>
		public object GetSectionItem(string sectionName, int elementID)
		{
			return GetSectionByIDDic(sectionName)[elementID];
		}
		
		/// <summary>
		/// Searches the node sections in the order junctions, reservoirs, tanks, and returns the
		/// first hit.
		/// </summary>
		public object GetNodeSectionItem(int elementID)
		{
			object item = GetSectionItem("JUNCTIONS",   elementID);

			if(item == null)
			{
				item = GetSectionItem("RESERVOIRS", elementID);

				if(item == null)
				{
					item = GetSectionItem("TANKS",  elementID);
				}
			}
			
			return item;
		}
		
		/// <summary>
		/// Searches the link sections in the order pipes, valves, pumps, and returns the first hit.
		/// </summary>
		public object GetLinkSectionItem(int elementID)
		{
			object item = GetSectionItem("PIPES",   elementID);

			if(item == null)
			{
				item = GetSectionItem("VALVES", elementID);

				if(item == null)
				{
					item = GetSectionItem("PUMPS",  elementID);
				}
			}
			
			return item;
		}

		/// <summary>
		/// The IDs of the items of the section that holds the domain element type; a valve type
		/// takes only the VALVES items of its own valve type.
		/// </summary>
		public sealed override HmIDCollection DomainElementIDs(DomainElementType domainElementType)
		{
			string sectionName = EpanetLibrary.GetSectionNameForDomainElementType(domainElementType);
			// The ID dictionary is built before the ID list because the valve filter below reads
			// ValvesItem objects out of it by ID.
			IDictionary items = GetSectionByIDDic(sectionName);
			HmIDCollection ids = GetSectionIDs(sectionName, new EpanetIDGenerator());
			if(!sectionName.Equals("VALVES"))
			{
				return ids;
			}

			string valveType = EpanetLibrary.GetValveTypeForDomainElementType(domainElementType);
			HmIDCollection valveIDs = new HmIDCollection();
			for(int index = 0; index < ids.Count; index++)
			{
				if(valveType.Equals(((ValvesItem)items[ids[index]]).ValveType, StringComparison.OrdinalIgnoreCase))
				{
					valveIDs.Add(ids[index]);
				}
			}
			return valveIDs;
		}

		/// <summary>
		/// The ID of the node with the given label, or 0 when no node section holds it.
		/// </summary>
		public int GetNodeID(string nodeLabel)
		{
			// Each node section is indexed first, so that its label map has been passed through
			// the ID generator before the lookup. A null or unknown label gives 0.
			GetSectionByIDDic("JUNCTIONS");
			GetSectionByIDDic("RESERVOIRS");
			GetSectionByIDDic("TANKS");
			object id = nodeLabel == null ? null : m_nodeStrToInt32IDMap[nodeLabel];
			return id == null ? 0 : (int)id;
		}

		/// <summary>
		/// The ID of the link with the given label, or 0 when no link section holds it.
		/// </summary>
		public int GetLinkID(string linkLabel)
		{
			// Each link section is indexed first, so that its label map has been passed through
			// the ID generator before the lookup. A null or unknown label gives 0.
			GetSectionByIDDic("PIPES");
			GetSectionByIDDic("VALVES");
			GetSectionByIDDic("PUMPS");
			object id = linkLabel == null ? null : m_linkStrToInt32IDMap[linkLabel];
			return id == null ? 0 : (int)id;
		}

		/// <summary>
		/// The first item of a keyword section (OPTIONS, TIMES, ENERGY, REACTIONS, ...) whose words
		/// start with the keyword's words, compared without case: "pattern timestep" finds the
		/// line "PATTERN TIMESTEP 1:00". A word "[id]" stands for the label of the element
		/// sourceElementID. Null when no line matches.
		/// </summary>
		public object ReadKeyword(string keyword, int sourceElementID, IList sections, IDictionary fieldAttributes)
		{
			// Example: "[id] pattern" splits into two tokens. An item matches only when its first
			// collected word is the label of sourceElementID and its second word equals "pattern"
			// ignoring case.
			string[] keywordTokens = keyword.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
			for(int index = 0; index < sections.Count; index++)
			{
				IList words = new ArrayList();
				// Words come from the item's public fields in order. String fields add one word
				// each, string arrays add all their elements, and fields of other types or with
				// null values add nothing. Collection stops once there are as many words as
				// tokens.
				foreach(FieldInfo field in sections[index].GetType().GetFields())
				{
					object value = field.GetValue(sections[index]);
					if(value is string)
						words.Add(value);
					else if(value is string[])
						foreach(string word in (string[])value)
							words.Add(word);
					if(words.Count >= keywordTokens.Length)
						break;
				}

				// An item with fewer words than the keyword has tokens can never match.
				bool matches = words.Count >= keywordTokens.Length;
				for(int token = 0; matches && token < keywordTokens.Length; token++)
				{
					string word = (string)words[token];
					if(keywordTokens[token].Equals("[id]"))
					{
						// The link map is checked before the node map, so a label used by both a
						// link and a node resolves to the link's ID.
						object id = word == null ? null : (m_linkStrToInt32IDMap[word] ?? m_nodeStrToInt32IDMap[word]);
						matches = id != null && (int)id == sourceElementID;
					}
					else
					{
						matches = keywordTokens[token].Equals(word, StringComparison.OrdinalIgnoreCase);
					}
				}
				if(matches)
				{
					return sections[index];
				}
			}
			return null;
		}

		/// <summary>
		/// Gives the unit in which the file's raw numbers are stored for a dimension. The SI or US
		/// choice follows the flow unit, while time is always in hours and concentration in mg/L.
		/// Any dimension not listed throws IndexOutOfRangeException.
		/// </summary>
		public Unit GetStorageUnit(Dimension dimension)
		{
			if(dimension.Equals(Dimension.Flow))
			{
				return GetFlowUnit();
			}
            else if(dimension.Equals(Dimension.Time))
			{
				return Unit.Hours;
			}
			else if(dimension.Equals(Dimension.Unitless))
			{
				return Unit.UnitlessUnit;
			}
			else if(dimension.Equals(Dimension.Length))
			{
				if(UnitsAreSI())
					return Unit.Meters;

				return Unit.Feet;                   
			}
			else if(dimension.Equals(Dimension.Percent))
			{
				return Unit.PercentPercent;
			}
			else if(dimension.Equals(Dimension.Volume))
			{
				if(UnitsAreSI())
					return Unit.CubicMeters;

				return Unit.CubicFeet;
			}
			else if(dimension.Equals(Dimension.Velocity))
			{
				if(UnitsAreSI())
					return Unit.MetersPerSecond;

				return Unit.VelocityFeetPerSecond;
			}
			else if(dimension.Equals(Dimension.Power))
			{
				if(UnitsAreSI())
					return Unit.Kilowatts;

				return Unit.Horsepower;
			}
			else if(dimension.Equals(Dimension.Pressure))
			{
				if(UnitsAreSI())
					return Unit.MetersOfH2O;

				return Unit.PSI;
			}
			else if(dimension.Equals(Dimension.Concentration))
			{
				return Unit.MilligramsPerLiter;
			}
			else if(dimension.Equals(Dimension.Diffusivity))
			{
				if(UnitsAreSI())
					return Unit.SquareMetersPerSecond;

				return Unit.SquareFeetPerSecond;
			}
			else if(dimension.Equals(Dimension.NthOrderBulkReactionRate))
			{
				return Unit.MilligramsPerLiterNPerDay;
			}
			else if(dimension.Equals(Dimension.ZeroOrderSurfaceReactionRate))
			{
				if(UnitsAreSI())
					return Unit.MilliGramsPerSquareMeterPerDay;

				return Unit.MilliGramsPerSquareFeetPerDay;
			}
            else if(dimension.Equals(Dimension.SurfaceReactionRate))
			{
				if(UnitsAreSI())
					return Unit.MetersPerDay;

				return Unit.FeetPerDay;
			}
			else if(dimension.Equals(Dimension.MassRate))
			{
				return Unit.MilliGramsPerMinute;
			}
			else if(dimension.Equals(Dimension.EmitterCoefficient))
			{
				return GetEmitterUnit();
			}

			throw new IndexOutOfRangeException(TextManager.Current["hwde.error.UnrecognizedDimension",dimension.Label]);
		}
		
		/// <summary>
		/// The answer is computed once and cached. The five US flow units give false; every other
		/// unit GetFlowUnit can return (LPS, LPM, MLD, CMH, CMD) gives true.
		/// </summary>
		public bool UnitsAreSI()
		{
			if(!m_unitsAreSIInitialized)
			{
				Unit flowUnit = GetFlowUnit();
				bool unitsAreSI;

				if(flowUnit.Equals(Unit.GPM) || 
				   flowUnit.Equals(Unit.CFS) ||
				   flowUnit.Equals(Unit.MGD) ||
				   flowUnit.Equals(Unit.MGDImperial) ||
				   flowUnit.Equals(Unit.AcreFeetPerDay))
				{
					unitsAreSI = false;
				}
				else
				{
					unitsAreSI = true;
				}

				m_unitsAreSIInitialized = true;
				m_unitsAreaSI           = unitsAreSI;
			}

			return m_unitsAreaSI;
		}

		/// <summary>
		/// Adds the Boolean pipe field AddedForINPConversion, defaulting to false, only if it does
		/// not exist yet, so repeated calls change nothing.
		/// </summary>
		public void AddConversionFieldTypes()
		{
			IDomainDataSetType hdt = m_importer.DomainDataSet.DomainDataSetType();
			
			if(!hdt.DomainElementType((int)DomainElementType.IdahoPipeElementManager).FieldTypeExists("AddedForINPConversion"))
			{
				IDataSourceConnection dsc = (IDataSourceConnection)m_importer.DomainDataSet.DomainDataSetManager.DataSource;
				dsc.BeginSchemaEdit();
				try
				{
					hdt = m_importer.DomainDataSet.DomainDataSetType();
					IFieldType ft = hdt.DomainElementType((int)DomainElementType.IdahoPipeElementManager).AddFieldType("AddedForINPConversion", FieldDataType.Boolean);
					ft.DefaultValue(false);
					ft.Label = TextManager.Current["hwdg.info.epanetAddedForINPConversionLabel"];
					ft.Category = TextManager.Current["domainStandardFieldsCategory"];					
				}
				finally
				{
					// EndSchemaEdit sits in finally, so the connection leaves schema-edit mode
					// even when adding the field throws.
					dsc.EndSchemaEdit();
				}
			}
		}

		public void SetUnitConversionManagerEmitterExponent()
		{
			ICalculationOptionsManager com = m_importer.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
			
			IUnitizedField exponentField = (IUnitizedField)com.CalculationOptionsField("EpaNetEngine_EmitterExponent");
			// Setting the working unit to None makes the exponent come back as the raw unitless
			// number.
			exponentField.WorkingUnitIndex  = UnitConversionManager.UnitIndex.None;
			
			double exponent;
			HmIDCollection ids = com.ElementIDs();
			// This reads the first calculation options record, so at least one must exist or the
			// indexer fails.
			exponent = exponentField.GetDoubleValue(ids[0]);
			UnitConversionManager.EmitterExponent = exponent;
		}
		
		/// <summary>
		/// Returns a stable ID for a prefixed label within one open file. Example: right after
		/// Open, GetID("ID","J1") gives 1, GetID("ID","J2") gives 2, and GetID("ID","J1") gives 1
		/// again. The key is plain concatenation, so ("A","BC") and ("AB","C") share the key "ABC"
		/// and so one ID.
		/// </summary>
		public static int GetID(string prefix, string strId)
		{
			int id;
			string key = prefix + strId;
			
			if (!StringToInt32Map.TryGetValue(key,out id))
			{
				id = NextID;
				NextID++;
				StringToInt32Map.Add(key,id);
			}

			return id; 
		}
		
		public string FileName
		{
			get
			{
				return m_fileName; 
			}
		}

		protected sealed override string MapDriverResourceName
		{
			get
			{
				return "Syrofen.Water.DataExchange.Epanet.MapDriver.xml";
			}
		}

		#region private methods
		
		/// <summary>
		/// The attributes name the section (sourcesection) and either a keyword line
		/// (sourcekeyword) or an item field (sourcefield), optionally grouped (sourcecollection).
		/// Optional attributes give a default, an existence test, an array index and a referenced
		/// section for converting labels to IDs. A default of "\NULL" means null.
		/// </summary>
		private object GetFieldValueForBasic(int sourceElementID, IDictionary fieldAttributes)
		{
			object returnValue;
			string sectionName          = (string)fieldAttributes["sourcesection"];
            string valueKeyword         = (string)fieldAttributes["sourcekeyword"];
			string valueField           = (string)fieldAttributes["sourcefield"];
            string strValueDefault      = (string)fieldAttributes["sourcedefault"];
			string collectionField      = (string)fieldAttributes["sourcecollection"];
			string referencedSourceType = (string)fieldAttributes["sourcereferencedsection"];
			
			if(strValueDefault != null && strValueDefault.Equals("\\NULL"))
			{
				strValueDefault = null;
			}

			IList sections = m_file.GetValuesForSection(sectionName);
			
			//if section is not in the file then use the default value.
			if(sections.Count == 0)
			{
				return strValueDefault;
			}

			object objToModify;
			// A keyword takes precedence. Otherwise the element is found in the section's ID
			// dictionary, or in its grouped dictionary when sourcecollection is set.
			if(valueKeyword != null)
			{
				objToModify = ReadKeyword(valueKeyword, sourceElementID, sections, fieldAttributes);
			}
			else if(collectionField == null)
			{
				objToModify = GetSectionByIDDic(sectionName)[sourceElementID];
			}
			else
			{
				objToModify = GetSectionByCollectionDic(sectionName)[sourceElementID];
			}

			//if the item does not exist in the section then use the default value.
			
			if(objToModify == null)
			{
				return strValueDefault;
			}

			// Any non-null sourcereturnifexists turns the read into an existence test, returning
			// the string "True" and never false.
			if(fieldAttributes["sourcereturnifexists"] != null)
			{
				return "True";
			}

			if(collectionField == null)
			{
				returnValue = ((FieldInfo)GetFieldInfoDic(sectionName)[valueField]).GetValue(objToModify);
				
				if(returnValue == null)
				{
					return strValueDefault;
				}
			}
			else
			{
				// In collection mode sourcefield is a comma-separated list of field names. Each
				// grouped item yields an object[] of those fields in list order; for example, two
				// names over three grouped lines give three two-element arrays.
				char[] delimiters = {','};
				string[] tokens = StringLibrary.GetTokens(valueField, delimiters);
				FieldInfo[] infos = new FieldInfo[tokens.Length];

				IDictionary infoDic = GetFieldInfoDic(sectionName);

				for(int index = 0; index < tokens.Length; index++)
				{
					infos[index] = (FieldInfo)infoDic[tokens[index]];
				}

				IList collection = (IList)objToModify;
				IList retVal = new ArrayList(collection.Count);
				for(int index = 0; index < collection.Count; index++)
				{
					int count = infos.Length;
					object[] objects = new object[count];

					for(int infoIndex = 0; infoIndex < infos.Length; infoIndex++)
					{
						objects[infoIndex] = infos[infoIndex].GetValue(collection[index]);
					}

					retVal.Add(objects);
				}

				returnValue = retVal;
			}

			// sourcearrayindex picks one element of an array value; for example, "1" gives the
			// second word of a string[] field.
			string arrayIndex = (string)fieldAttributes["sourcearrayindex"];
			if(arrayIndex != null)
			{
				int index = int.Parse(arrayIndex);
				returnValue = ((Array)returnValue).GetValue(index);
			}
			
			//get the SectionStringToInt32ID of its referenced section if it holds a reference to another section.
			if(referencedSourceType != null && 
			   (valueKeyword == null || (valueKeyword.IndexOf("[id]") < 0 && valueField != null)))
			{
				if(returnValue != null && referencedSourceType.Equals("Nodes"))
				{
					returnValue = m_nodeStrToInt32IDMap[returnValue];
				}
				else if(returnValue != null && referencedSourceType.Equals("Links"))
				{
					returnValue = m_linkStrToInt32IDMap[returnValue];
				}
				else if(returnValue != null)
				{
					IDictionary strToIdDic = (IDictionary)m_sectionsStrToInt32IDMaps[referencedSourceType.ToUpper()];
					if (strToIdDic != null)
					{
						returnValue = strToIdDic[returnValue];
					}
					else
					{
						throw new ApplicationException(TextManager.Current["hwde.error.NotRecognizedReferenceID",
						                                                   sectionName,valueField,referencedSourceType,returnValue.ToString()]);
					}
				}
			}

			return returnValue;
		}
		
		/// <summary>
		/// Section names are upper-cased so cache keys and the label-map checks below see one
		/// spelling. A cacheable generator reuses the stored dictionary. Otherwise the dictionary
		/// is rebuilt on every call, and either way the result is stored.
		/// </summary>
		private IDictionary GetSectionByIDDic(string sectionName, EpanetIDGenerator idGenerator)
		{
			sectionName = sectionName.ToUpper();
			IDictionary dic;

			if(idGenerator.Cacheable)
			{
				dic = (IDictionary)m_sectionsByIDDic[sectionName];
			}
			else
			{
				dic = null;
			}

			if(dic == null)
			{
				IList values = m_file.GetValuesForSection(sectionName);

				if(values.Count > 0)
				{
					IDictionary strToIdDic = GetSectionStringToInt32Dic(sectionName,values);
					dic = idGenerator.GetIDDic(values,strToIdDic);
				}
				else
				{
					// An empty or absent section yields an empty table, which is cached like any
					// other.
					dic = new Hashtable(0);
				}

				m_sectionsByIDDic[sectionName] = dic;
			}

			return dic;
		}

		private IDictionary GetSectionByIDDic(string sectionName)
		{
			return GetSectionByIDDic(sectionName,new EpanetIDGenerator());
		}
		
		/// <summary>
		/// Works like GetSectionByIDDic but for the ordered ID list. The generator is told when the
		/// section is PATTERNS, and the list is stored by upper-case name.
		/// </summary>
		private HmIDCollection GetSectionIDs(string sectionName, EpanetIDGenerator idGenerator)
		{
			sectionName = sectionName.ToUpper();
			HmIDCollection ids;

			if(idGenerator.Cacheable)
			{
				ids = (HmIDCollection)m_sectionsByIDList[sectionName];
			}
			else
			{
				ids = null;
			}
			
			if(ids == null)
			{
				IList values = m_file.GetValuesForSection(sectionName);
				
				if(values.Count > 0)
				{
					IDictionary strToIdDic = GetSectionStringToInt32Dic(sectionName,values);
					ids = idGenerator.GetIDList(values,strToIdDic,sectionName.Equals("PATTERNS"));
				}
				else
				{
					ids = new HmIDCollection(0);
				}

				m_sectionsByIDList[sectionName] = ids;
			}
			
			return ids;
		}

		/// <summary>
		/// Maps each public field name of the item type that EpanetFile declares for the section to
		/// its FieldInfo, so that sourcefield names can be resolved.
		/// </summary>
		private IDictionary GetFieldInfoDic(string sectionName)
		{
			IDictionary ht = (IDictionary)m_typeFieldsCache[sectionName];
			
			if(ht == null)
			{
				FieldInfo[] fields = EpanetFile.GetSectionItemType(sectionName).GetFields();
				ht = new Hashtable(fields.Length);
				
				for(int index = 0; index < fields.Length; index++)
				{
					FieldInfo fi = fields[index];
					ht[fi.Name] = fi;
				}
			}

			return ht;
		}

		/// <summary>
		/// Junctions, reservoirs and tanks share one node map, and pipes, valves, pumps and STATUS
		/// share one link map, so a label means one ID across those sections. Any other section
		/// gets its own map, created on first need and kept. An empty section gets a fresh map that
		/// is not stored.
		/// </summary>
		private IDictionary GetSectionStringToInt32Dic(string sectionName, IList values)
		{
			if(values.Count > 0)
			{
				IDictionary strToIdDic;
				
				if(sectionName.Equals("JUNCTIONS") ||
					sectionName.Equals("RESERVOIRS") ||
					sectionName.Equals("TANKS"))
				{
					strToIdDic = m_nodeStrToInt32IDMap;
				}
				else if(sectionName.Equals("PIPES")    || 
					sectionName.Equals("VALVES")   || 
					sectionName.Equals("PUMPS")    ||
					sectionName.Equals("STATUS"))
				{
					strToIdDic = m_linkStrToInt32IDMap;
				}
				else
				{
					strToIdDic = (IDictionary)m_sectionsStrToInt32IDMaps[sectionName];
					if (strToIdDic == null)
					{
						strToIdDic = new Hashtable();
						m_sectionsStrToInt32IDMaps[sectionName] = strToIdDic;
					}
				}

				return strToIdDic;
			}

			return new Hashtable();
		}
		
		/// <summary>
		/// Resolved once from the UNITS option and cached in m_flowUnit. A file without that option
		/// is read as GPM, "SI" is read as liters per second, and an unknown keyword throws
		/// ApplicationException without caching anything.
		/// </summary>
		private Unit GetFlowUnit()
		{
			if(m_flowUnit == null)
			{
				OptionsItem unitsItem = (OptionsItem)ReadKeyword("units", 0, m_file.GetValuesForSection("Options"), null);
				string unit;
				
				if(unitsItem == null)
				{
					unit = "GPM";
				}
				else
				{
					unit = unitsItem.Value.ToUpper(CultureInfo.InvariantCulture);
				}

				if(unit.Equals("GPM"))
				{
					m_flowUnit = Unit.GPM;
				}
                else if(unit.Equals("CFS"))
				{
					m_flowUnit = Unit.CFS;
				}
				else if(unit.Equals("MGD"))
				{
					m_flowUnit = Unit.MGD;
				}
				else if(unit.Equals("IMGD"))
				{
					m_flowUnit = Unit.MGDImperial;
				}
				else if(unit.Equals("AFD"))
				{
					m_flowUnit = Unit.AcreFeetPerDay;
				}
				else if(unit.Equals("LPS"))
				{
					m_flowUnit = Unit.LitersPerSecond;
				}
				else if(unit.Equals("LPM"))
				{
					m_flowUnit = Unit.LitersPerMinute;
				}
				else if(unit.Equals("MLD"))
				{
					m_flowUnit = Unit.MillionLitersPerDay;
				}
				else if(unit.Equals("CMH"))
				{
					m_flowUnit = Unit.CubicMetersPerHour;
				}
				else if(unit.Equals("CMD"))
				{
					m_flowUnit = Unit.CubicMetersPerDay;
				}
				else if(unit.Equals("SI"))
				{
					m_flowUnit = Unit.LitersPerSecond;
				}
				else
				{
					throw new ApplicationException(TextManager.Current["epanetImporter.error.UnknownFlowUnit",unit]);
				}
			}

			return m_flowUnit;
		}

		/// <summary>
		/// Gives the emitter coefficient unit as flow per pressure unit, matched to the file's flow
		/// unit. An SI flow unit not listed falls back to liters per second per meter of water, and
		/// a US one to GPMPerPSI.
		/// </summary>
		private Unit GetEmitterUnit()
		{
			Unit flowUnit = GetFlowUnit();
			if(UnitsAreSI())
			{
				if(flowUnit == Unit.LitersPerSecond)
				{
					return Unit.LitersPerSecondPerMetersOfH2O;
				}
				else if (flowUnit == Unit.LitersPerMinute)
				{
					return Unit.LitersPerMinutePerMetersOfH2O;
				}
				else if (flowUnit == Unit.MegaLitersPerDay)
				{
					return Unit.MegaLitersPerDayPerMetersOfH2O;
				}
				else if (flowUnit == Unit.CubicMetersPerHour)
				{
					return Unit.CubicMetersPerHourPerMetersOfH2O;
				}
				else if (flowUnit == Unit.CubicMetersPerDay)
				{
					return Unit.CubicMetersPerDayPerMetersOfH2O;
				}
				else
				{
					return Unit.LitersPerSecondPerMetersOfH2O;
				}
			}
			else
			{
				if(flowUnit == Unit.GPM)
				{
					return Unit.GallonsPerMinutePerPSI;
				}
				else if (flowUnit == Unit.CFS)
				{
					return Unit.CubicFeetPerSecondPerPSI;
				}
				else if (flowUnit == Unit.MGDImperial)
				{
					return Unit.MGDImperialPerPSI;
				}
				else if (flowUnit == Unit.MGD)
				{
					return Unit.MGDPerPSI;
				}
				else 
				{
					return Unit.GPMPerPSI;
				}
			}
		}
		
		/// <summary>
		/// Walks backwards so that RemoveAt does not shift entries that are still to be checked.
		/// Only IDs whose domain element type has a polyline shape are kept.
		/// </summary>
		private HmIDCollection FilterPumpIDs(HmIDCollection ids)
		{
			for(int index = ids.Count - 1; index >= 0; index--)
			{
				int domainElementTypeID = m_importer.DomainDataSet.DomainElementTypeID(ids[index]);
				if(m_importer.DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeID).DomainElementShapeType() != DomainElementShapeType.Polyline)
				{
					ids.RemoveAt(index);
				}
			}
			
			return ids;
		}

		#endregion 
		/// <summary>
		/// These prefixes keep the hashed alternative, calculation options and scenario keys apart.
		/// </summary>
		private static string AlternativePrefix = "A~";
		private static string CalculationOptionsPrefix = "C~";
		private static string ScenarioPrefix = "S~";
		/// <summary>
		/// Shared by every instance, since both it and NextID are static; Open and Close replace
		/// them for all instances.
		/// </summary>
		private static Dictionary<string,int> StringToInt32Map = null;

		/// <summary>
		/// Holds the cached one-ID collection for each alternative type.
		/// </summary>
		private IDictionary m_alternativeIDsCache;
		/// <summary>
		/// Holds each section's ID-to-item dictionary, keyed by upper-case section name.
		/// </summary>
		private IDictionary m_sectionsByIDDic;
		/// <summary>
		/// Holds each section's ID list, keyed by upper-case section name.
		/// </summary>
		private IDictionary m_sectionsByIDList;
		private IDictionary m_sectionByCollectionDic;
		/// <summary>
		/// One label space for all node sections and one for all link sections; ReadKeyword and
		/// reference conversion read these two maps directly.
		/// </summary>
		private IDictionary m_nodeStrToInt32IDMap;
		private IDictionary m_linkStrToInt32IDMap;
		/// <summary>
		/// Holds the label-to-ID map of each section that is neither a node nor a link section; the
		/// REACTIONS map may also get the constituent name from SupportElementIDs.
		/// </summary>
		private IDictionary m_sectionsStrToInt32IDMaps;
		private IDictionary m_typeFieldsCache;

		private EpanetFile	m_file;

		/// <summary>
		/// This value only holds once m_unitsAreSIInitialized is true.
		/// </summary>
		private bool       m_unitsAreaSI;
		private bool       m_unitsAreSIInitialized;

		private static int NextID = 0;
		/// <summary>
		/// The calculation options subtype for which ModelingElementIDs returns the EPANET options
		/// record.
		/// </summary>
		private const int EpanetEngineTypeID = -1304441024;
		/// <summary>
		/// Stays null until GetFlowUnit has resolved the UNITS option.
		/// </summary>
		private Unit m_flowUnit = null;
		private string m_fileName;
	}
}
