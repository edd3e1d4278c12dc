/*
 * Keeps one tooltip template per domain element type in a lazily created map keyed by element type
 * ID. It turns a template into tooltip text either with live field values for one element in one
 * scenario, or with placeholder values for a preview. Asking for a type that has no template
 * quietly adds a default "<Label>" template, so lookups, enumeration and saving see an entry for
 * every type ID that the workspace tooltips manager lists. Saving writes that ID count and one
 * node per definition, and loading reads the count back and adds each stored definition. Also here
 * are a unit-adjustable attribute definition, a per-field value store used by the live tooltip
 * path, and a small view/scenario/symbology record.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// The set of type IDs comes from the workspace tooltips manager, while the definitions
	/// themselves live in CustomizationMap; the two can differ until Element fills a gap.
	/// </summary>
	public class TooltipsDefinitionManager : SelectableObjectListManagerBase, IWorkspaceTooltipsDefinitionManager
	{
		#region Protected Fields

		private ArrayList m_IndexToElementTypeIDsMap = new System.Collections.ArrayList();
		private FieldCollection m_fieldCollection;
		private IHmIDToObjectDictionary m_customizationMap;

		#endregion

		#region Constructors

		/// <summary>
		/// The workspace tooltips manager supplies DomainElementTypeIDs, which drives Count,
		/// ElementIDs, Elements, Clear and Write.
		/// </summary>
		public TooltipsDefinitionManager(IWorkspaceTooltipsManager workspaceTooltipsManager)
		{
			WorkspaceTooltipsManager = workspaceTooltipsManager;
		}

		#endregion

		#region Public Methods


		/// <summary>
		/// Builds the formatter for the type's template, asks it which fields the template uses,
		/// fetches each field's value for the single element in the single scenario, and lets the
		/// formatter render the text for that element. The formatter is given the growing
		/// ValuesForFields after every field, so it holds all of them before GetFullDisplayValue
		/// runs. Because Element adds a default template when none exists, a type with no stored
		/// template still renders with the default one.
		/// </summary>
		public string  LoadTooltipValues(int domainElementId, int domainElementTypeId, int scenarioId, IDomainProject domainProject)
		{
			ValuesForFields valuesForFields = new ValuesForFields();
			IDomainElementManager manager = domainProject.DomainDataSet.DomainElementManager(domainElementTypeId);
			TooltipsDefinition tooltipDef = (TooltipsDefinition)Element(domainElementTypeId);
			if (tooltipDef == null)
			{
				return string.Empty;
			}

			TooltipDefinitionFieldFormatter formatter = (TooltipDefinitionFieldFormatter)FieldFormatter.New(null, null, domainProject.NumericPresentationManager, tooltipDef, manager);			
			IField[] fieldsBeingUsed = formatter.GetFieldsBeingUsed();
			HmIDCollection elements = new HmIDCollection(new int[] { domainElementId });
			int[] scenarioIds = new int[] { scenarioId };
			for (int i = 0; i < fieldsBeingUsed.Length; i++)
			{
				// GetValues returns one dictionary per scenario; with only one scenario passed,
				// values[scenarioId] is that scenario's element-to-value map.
				Dictionary<int, IDictionary> values = GetValues(ref elements, fieldsBeingUsed[i], manager, tooltipDef, scenarioIds);
				valuesForFields.AddValues(fieldsBeingUsed[i].Name, values[scenarioId]);
				formatter.ValuesForFields = valuesForFields;
			}
			return formatter.GetFullDisplayValue(domainElementId);
		}

		/// <summary>
		/// Produces sample text without reading model data: every field token in the template is
		/// swapped for a typed placeholder from GetDefaultPreviewValue, and unit tokens for a
		/// localized unit word. npm is passed to the formatter only so it can report which fields
		/// the template uses.
		/// </summary>
		public string LoadTooltipsValuesForPreView(int domainElementTypeId, NumericPresentationManager npm, IDomainProject domainProject)
		{
			IDomainElementManager manager = domainProject.DomainDataSet.DomainElementManager(domainElementTypeId);
			TooltipsDefinition tooltipsDefinition = (TooltipsDefinition)Element(domainElementTypeId);
			if (tooltipsDefinition == null)
			{
				return string.Empty;
			}

			string previewText;
			TooltipDefinitionFieldFormatter formatter = (TooltipDefinitionFieldFormatter)FieldFormatter.New(null, null, npm, tooltipsDefinition, manager);
			IField[] fieldsBeingUsed = formatter.GetFieldsBeingUsed();
			string emptyStringHolder = TextManager.Current["hms.AnnotationPropertiesFormatterDisplayUnitLabelSpecialReplacementCharacter"];
			string templateText = tooltipsDefinition.TemplateText;
			// Matches a field token such as "<Length>", optionally followed by whitespace and a
			// second token made of non-word characters then word characters, such as "<%u>"; so
			// "<Length> <%u>" is a single match.
			string matchPattern = @"<\w+>(\s*<\W+\w+>)?";
			ArrayList matchList = new System.Collections.ArrayList();
			foreach (Match match in Regex.Matches(templateText, matchPattern))
			{
				matchList.Add(match);
			}
			previewText = ProcessMatches(matchList, templateText, fieldsBeingUsed);
			return previewText;
		}

		/// <summary>
		/// Placeholder per data type: Real gives 0.0 with two decimals in the current culture
		/// ("0.00" where the decimal mark is a point), Integer gives "0", Text gives the current
		/// date and time, StringCollection gives "{Label...}", TrueFalse gives the localized True
		/// word in braces, and every other type gives the field label in braces, e.g. "{Diameter}".
		/// </summary>
		private string GetDefaultPreviewValue(IField field)
		{
			string returnValue;
			string defaultRepresentationValue;
			defaultRepresentationValue = "{" + field.Label + "}";
			
			switch (field.FieldDataType)
			{
				case FieldDataType.Boolean:
					returnValue = defaultRepresentationValue; 
					break;
				case FieldDataType.DateTime:
					returnValue = defaultRepresentationValue;
					break;
				case FieldDataType.Real:
					returnValue = 0.0d.ToString("f2");
					break;
				case FieldDataType.Elevation:
					returnValue = defaultRepresentationValue;
					break;
				case FieldDataType.Frequency:
					returnValue = defaultRepresentationValue;
					break;
				case FieldDataType.Integer:
					returnValue = 0.ToString();
					break;
				case FieldDataType.Percentage:
					returnValue = defaultRepresentationValue;
					break;
				case FieldDataType.Text:
					returnValue = System.DateTime.Now.ToString();
					break;
				case FieldDataType.StringCollection:
					returnValue = "{" + field.Label + "...}"; ;
					break;
				case FieldDataType.TrueFalse:
					returnValue = "{" + TextManager.Current["True"] + "}";
					break;
				default:
					returnValue = defaultRepresentationValue;
					break;
			}
			return returnValue;
		}

		/// <summary>
		/// Rewrites the template match by match. String.Replace changes every occurrence, so a
		/// field used twice is replaced in both places at once. A match that contains "&lt;%u&gt;"
		/// replaces only its field token and leaves the unit token for the final step; if that
		/// field is unknown, the whole match stays in the text. A plain match is replaced by its
		/// placeholder, or removed when it names a field the formatter does not use.
		/// </summary>
		private string ProcessMatches(ArrayList matches, string templateText, IField[] fieldsBeingUsed)
		{
			string[] matchText = new string[matches.Count];
			for (int i = 0; i < matches.Count; i++)
			{
				Match m = (Match)matches[i];
				matchText[i] = m.ToString();
				if (matchText[i].Contains("<%u>"))
				{
					// For "<Length> <%u>" the split yields "Length", " " and "%u"; since a match
					// always starts with the field token, the first entry is the field name.
					string[] fieldName = matchText[i].Split(new char[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
					IField fieldIfExists = GetFieldIfExists("<" + fieldName[0] + ">", fieldsBeingUsed);
					if (fieldIfExists != null)
					{
						templateText = templateText.Replace("<" + fieldName[0] + ">", GetDefaultPreviewValue(fieldIfExists));
					}
					continue;
				}
				IField fieldIfExists2 = GetFieldIfExists(matchText[i], fieldsBeingUsed);
				if (fieldIfExists2 != null)
				{
					templateText = templateText.Replace(matchText[i], GetDefaultPreviewValue(fieldIfExists2));
				}
				else
				{
					templateText = templateText.Replace(matchText[i], string.Empty);
				}
			}
			// Any "<%u>" still present, including those beside unknown fields, becomes the
			// localized unit text.
			return templateText.Replace("<%u>", TextManager.Current["TextForUnit"]);
		}

		/// <summary>
		/// Strips leading and trailing angle brackets, so "&lt;Length&gt;" compares as "Length",
		/// and returns the first field with an exactly equal Name, or null. The enumerator advances
		/// in step with the index, so it never reads past the array; an empty array returns null
		/// without touching Current.
		/// </summary>
		private IField GetFieldIfExists(string fieldName, IField[] fieldsList)
		{
			IField fieldAssociatedToFieldName = null;
			System.Collections.IEnumerator enumerator = fieldsList.GetEnumerator();
			enumerator.MoveNext();
			string modifiedFieldName = fieldName.Trim(new char[] { '<', '>' });
			for (int i = 0; i < fieldsList.Length; i++)
			{
				if (((IField)enumerator.Current).Name == modifiedFieldName)
				{
					return (IField)enumerator.Current;
				}
				enumerator.MoveNext();
			}
			return fieldAssociatedToFieldName;
		}

		#endregion

		#region IObjectListManager Members

		/// <summary>
		/// Built once on the first call and reused afterwards; exposes the Label and TemplateText
		/// columns.
		/// </summary>
		public override FieldCollection SupportedFields()
		{
			if (m_fieldCollection == null)
			{
				m_fieldCollection = new FieldCollection(2);
				m_fieldCollection.Add(new ObjectListAttributeModel(NewLabelAttributeDefinition(), this, "Label"));
				m_fieldCollection.Add(new ObjectListAttributeModel(NewTemplateTextAttributeDefinition(), this, "TemplateText"));
			}
			return m_fieldCollection;
		}

		/// <summary>
		/// Removes only from CustomizationMap, and an unknown ID is ignored. A later Element call
		/// for the same ID creates a fresh default template.
		/// </summary>
		public override void Delete(int id)
		{
			if (Exists(id))
			{
				CustomizationMap.Remove(id);
			}
		}


		/// <summary>
		/// Plain Add is blocked because a definition needs an element type ID, a template and an
		/// active flag.
		/// </summary>
		public override int Add()
		{
			throw new System.InvalidOperationException("Must use AddTooltipsDefinition method");
		}

		/// <summary>
		/// Returns elementTypeID whether or not anything was added; if a definition already exists,
		/// its template and active flag are kept and the new arguments are ignored.
		/// </summary>
		public int AddTooltipsDefinition(int elementTypeID, string templateText, bool isActive)
		{
			if (!Exists(elementTypeID))
			{
				TooltipsDefinition ttd = new TooltipsDefinition(elementTypeID, templateText, isActive, this);
				AddTooltipsDefinition(ttd);
			}
			return elementTypeID;
		}

		/// <summary>
		/// Registers the definition both in the list manager and in the ID map, and points
		/// UnalteredListManager at the same list manager. Of its callers, only Read skips the
		/// Exists check.
		/// </summary>
		private void AddTooltipsDefinition(TooltipsDefinition ttd)
		{
			ListManager.Add(ttd);
			UnalteredListManager = ListManager;
			CustomizationMap.Add(ttd.ElementTypeID, ttd);
		}

		public IWorkspaceTooltipsDefinition CustomizationFor(int elementTypeID)
		{
			return (IWorkspaceTooltipsDefinition)Element(elementTypeID);
		}

		public bool Exists(int id)
		{
			return CustomizationMap.Contains(id);
		}

		/// <summary>
		/// These are the workspace's type IDs, not the keys of CustomizationMap.
		/// </summary>
		public HmIDCollection ElementIDs()
		{
			return DomainElementTypeIDs;
		}

		/// <summary>
		/// Calling Element for each ID creates a default definition for any type not yet
		/// customized, so the result has one entry per type ID.
		/// </summary>
		public ModelingElementCollection Elements()
		{
			ModelingElementCollection elementColl = new ModelingElementCollection(Count);
			HmIDCollection ids = ElementIDs();
			if (ids != null)
			{
				for (int i = 0; i < ids.Count; i++)
				{
					elementColl.Add(Element(ids[i]));
				}
			}
			return elementColl;
		}

		/// <summary>
		/// Never leaves an ID unmapped: a missing entry first gets the "&lt;Label&gt;" template,
		/// marked active, and then the lookup runs.
		/// </summary>
		public IModelingElement Element(int elementTypeID)
		{
			if (!CustomizationMap.Contains(elementTypeID))
			{
				AddDefaultTooltipsDefinition(elementTypeID);
			}
			return (IModelingElement)CustomizationMap[elementTypeID];
		}


		public int Copy(int id)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Walks the workspace type IDs, so map entries for IDs outside that set stay.
		/// </summary>
		public void Clear()
		{
			HmIDCollection ids = ElementIDs();
			for (int i = 0; i < ids.Count; i++)
			{
				Delete(ids[i]);
			}
		}

		public void Restore(int id)
		{
			throw new System.NotSupportedException();
		}

		public IField ModelingElementField(string fieldName)
		{
			throw new System.NotSupportedException();
		}

		#endregion

		#region IStorageAtom Members

		/// <summary>
		/// Expects the XML layout that Write produces: a count attribute (0 when absent), then that
		/// many child nodes, each read into a new definition and added without an existence check.
		/// </summary>
		public void Read(IStorageReadStream astream, int version)
		{
			IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;
			int count = xmlStream.ReadIntAttribute("TooltipsCustomizationCount", 0);
			for (int i = 0; i < count; i++)
			{
				xmlStream.NextContentNode();
				TooltipsDefinition ttd = new TooltipsDefinition(this);
				ttd.Read(astream, version);
				AddTooltipsDefinition(ttd);
			}
		}

		/// <summary>
		/// The count written is Count, and Elements covers the same IDs, so the count attribute and
		/// the number of TooltipCustomization nodes agree.
		/// </summary>
		public void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;
			xmlStream.WriteAttribute("TooltipsCustomizationCount", Count);
			foreach (IModelingElement ttd in Elements())
			{
				IWorkspaceTooltipsDefinition ttdEx = (IWorkspaceTooltipsDefinition)ttd;
				xmlStream.WriteStartElement("TooltipCustomization");
				ttdEx.Write(xmlStream);
				xmlStream.WriteEndElement();
			}
		}

		#endregion
		#region IListManager Members

		/// <summary>
		/// Zero when the workspace has no ID collection.
		/// </summary>
		public int Count
		{
			get
			{
				if (DomainElementTypeIDs != null)
					return DomainElementTypeIDs.Count;
				else
					return 0;
			}
		}

		#endregion

		#region INamable Members

		public string Name
		{
			get
			{
				return "TooltipDefinitionManager";
			}
		}

		#endregion

		#region IManager Members

		public IDomainDataSet DomainDataSet
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region Public Properties
		public readonly string TooltipDefinitionFileExtension = "ttd";
		public HmIDCollection DomainElementTypeIDs
		{
			get
			{
				return WorkspaceTooltipsManager.DomainElementTypeIDs;
			}
		}
		#endregion

		#region Protected Properties

		private IWorkspaceTooltipsManager WorkspaceTooltipsManager { get; set; }

		public override Type ElementType
		{
			get { return typeof(TooltipsDefinition); }
		}

		/// <summary>
		/// Takes element type ID, template text and active flag in that order and returns the
		/// element type ID; any other argument count yields null.
		/// </summary>
		protected override object NewElement(object[] aarrayArgs)
		{
			if (aarrayArgs.Length == 3)
			{
				return AddTooltipsDefinition((int)aarrayArgs[0], (string)aarrayArgs[1], (bool)aarrayArgs[2]);
			}
			else
			{
				return null;
			}
		}

		#endregion

		#region Private Methods
		private void AddDefaultTooltipsDefinition(int elementTypeID)
		{
			AddTooltipsDefinition(elementTypeID, "<Label>", true);
		}



		/// <summary>
		/// Returns a map from scenario ID to that scenario's element-to-value dictionary.
		/// elementIds is passed on by reference, so the library call may replace the collection the
		/// caller holds. A scenario ID repeated in scenarioIds makes Dictionary.Add throw.
		/// </summary>
		private Dictionary<int, IDictionary> GetValues(ref HmIDCollection elementIds, IField afield, IDomainElementManager manager,
			TooltipsDefinition ttDefinition, int[] scenarioIds)
		{
			Dictionary<int, IDictionary> fieldforScenarios = new Dictionary<int, IDictionary>(scenarioIds.Length);
			for (int i = 0; i < scenarioIds.Length; i++)
			{
				int scenarioId = scenarioIds[i];
				IDictionary fieldValues = MappingDomainLibrary.GetValuesForElementList(afield, manager, ref elementIds, scenarioId);
				fieldforScenarios.Add(scenarioId, fieldValues);
			}
			return fieldforScenarios;
		}

		/// <summary>
		/// Applies only to enumerated or shared enumerated member fields: every element lacking a
		/// value gets the field type's default. A null or empty ID list means all elements of the
		/// manager.
		/// </summary>
		private void FillInMissingFieldValuesForEnumeratedMemberFieldsIfApplicable(IField field, IDomainElementManager manager,
																				HmIDCollection elementIds, IDictionary fieldValues)
		{
			IDomainField domainField = field as IDomainField;
			if (domainField != null)
			{
				IFieldType fieldType = domainField.FieldType;
				if (fieldType.IsEnumeratedMemberField || fieldType.IsSharedEnumeratedMemberField)
				{
					if (elementIds == null || elementIds.Count == 0)
					{
						elementIds = manager.ElementIDs();
					}
					object defaultValue = fieldType.DefaultValue();
					for (int j = 0; j < elementIds.Count; j++)
					{
						int elementId = elementIds[j];
						if (!fieldValues.Contains(elementId))
						{
							fieldValues.Add(elementId, defaultValue);
						}
					}
				}
			}
		}

		/// <summary>
		/// Both column definitions are string-typed, unitless and unvalidated, and use their own
		/// name as label key.
		/// </summary>
		private IAttributeDefinition NewTemplateTextAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("TemplateText", typeof(string),
								NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.None),
								Unit.None,
								ChoiceValidaterFactory.Current.None(), "TemplateText", "", null, 0.0d);
		}

		private IAttributeDefinition NewLabelAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("Label", typeof(string),
							NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.None),
							Unit.None,
							ChoiceValidaterFactory.Current.None(), "Label", "", null, 0.0d);

		}
		#endregion

		#region Private properties

		/// <summary>
		/// Created on first access with an initial capacity of 15, so members never see a null map.
		/// </summary>
		private IHmIDToObjectDictionary CustomizationMap
		{
			get
			{
				if (m_customizationMap == null)
				{
					m_customizationMap = new HmIDToObjectHashtable(15);
				}
				return m_customizationMap;
			}
		}


		#endregion
	}

	/// <summary>
	/// Keeps its own copies of the type category and storage unit so the setters can change them
	/// after construction; the overriding properties return those copies instead of the base
	/// values.
	/// </summary>
	public class UnitChangingDisconnectedAttributeDefinition : DisconnectedAttributeDefinition
	{
		string m_typeCategory;
		Unit m_storageUnit;

		public UnitChangingDisconnectedAttributeDefinition(string astringName, Type atype, string astringTypeCategory, 
			Unit aunitStorage, IChoiceValidater avalidater, string astringLabelKey, string astringCategory, 
			string astringNotesKey,	object aobjectDefaultValue) : base(astringName, atype, astringTypeCategory,
			aunitStorage, avalidater, astringLabelKey, astringCategory, astringNotesKey, aobjectDefaultValue)
		{
			m_typeCategory = astringTypeCategory;
			// A null storage unit is stored as Unit.None.
			m_storageUnit = aunitStorage == null ? Unit.None : aunitStorage;
		}

		public override Unit StorageUnit
		{
			get
			{
				return m_storageUnit;
			}
		}

		public override string TypeCategory
		{
			get
			{
				return m_typeCategory;
			}
		}

		public void SetStorageUnit(Unit storageUnit)
		{
			this.m_storageUnit = storageUnit;
		}
		public void SetTypeCategory(string typeCategory)
		{
			m_typeCategory = typeCategory;
		}
	}

	/// <summary>
	/// Holds, per field name, a dictionary from element ID to value, plus the set of element IDs
	/// those values cover.
	/// </summary>
	public class ValuesForFields
	{
		private HmIDCollection m_ElementIds;
		private IDictionary m_ValuesForFieldsMap = new Hashtable();

		public ValuesForFields() { }

		public ValuesForFields(IField field, IDictionary fieldValues)
		{
			AddValues(field.Name, fieldValues);
		}

		public void SetElementIds(HmIDCollection elementIds)
		{
			m_ElementIds = elementIds;
		}

		/// <summary>
		/// The element ID set is taken from the keys of the first dictionary added, unless
		/// SetElementIds ran first; later calls leave it unchanged. Adding the same field name
		/// again replaces its dictionary.
		/// </summary>
		public void AddValues(string fieldName, IDictionary fieldValues)
		{
			if (m_ElementIds == null)
			{
				m_ElementIds = new HmIDCollection(fieldValues.Count);
				IDictionaryEnumerator iterator = fieldValues.GetEnumerator();
				while (iterator.MoveNext())
				{
					m_ElementIds.Add((int)iterator.Key);
				}
			}

			m_ValuesForFieldsMap[fieldName] = fieldValues;
		}

		/// <summary>
		/// Returns null when no values were added for the field.
		/// </summary>
		public object GetFieldValue(string fieldName, int elementID)
		{
			object returnObject = null;
			IDictionary idic = (IDictionary)m_ValuesForFieldsMap[fieldName];
			if (idic != null)
			{
				returnObject = idic[elementID];
			}
			return returnObject;
		}

		public IDictionary ValuesForField(string fieldName)
		{
			return (IDictionary)m_ValuesForFieldsMap[fieldName];
		}

		/// <summary>
		/// Needs the element ID set to exist, from SetElementIds or a first AddValues.
		/// </summary>
		public int Count
		{
			get
			{
				return m_ElementIds.Count;
			}
		}

		public HmIDCollection ElementIds
		{
			get
			{
				return m_ElementIds;
			}
		}
	}

	/// <summary>
	/// Plain record tying a view index to a scenario ID and a symbology definition ID.
	/// </summary>
	public class ViewAssociation
	{
		private int m_viewIndex;
		private int m_scenarioId;
		private int m_symbologyDefinitionId;

		public ViewAssociation() { }

		public ViewAssociation(int viewIndex, int scenarioId, int symbologyDefinitionId)
		{
			m_viewIndex = viewIndex;
			m_scenarioId = scenarioId;
			m_symbologyDefinitionId = symbologyDefinitionId;
		}

		public int ViewIndex
		{
			get
			{
				return m_viewIndex;
			}
			set
			{
				m_viewIndex = value;
			}
		}

		public int ScenarioID
		{
			get
			{
				return m_scenarioId;
			}
			set
			{
				m_scenarioId = value;
			}
		}

		public int SymbologyDefinitionID
		{
			get
			{
				return m_symbologyDefinitionId;
			}
			set
			{
				m_symbologyDefinitionId = value;
			}
		}
	}
}
