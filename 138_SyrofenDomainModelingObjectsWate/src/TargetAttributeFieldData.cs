/*
 * Parses an XML description of target fields into lookups keyed by element type id: result fields,
 * initial condition fields and, when the data set type has a calibrator sub type, calibrator
 * collection fields. Each field is rebuilt from its descriptor attributes through FieldLibrary.
 * The constructor stores the XML and runs one parse, and the query methods then only read the
 * dictionaries. If the calibrator sub type is absent at construction, the calibrator lookup stays
 * null, and CalibratorAttributeFieldDataFor later re-checks and parses just the calibrator
 * section.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class TargetAttributeFieldData : ITargetAttributeFieldData
	{
		#region Constants
		/// <summary>
		/// Names of the three sections under the FieldData root, matched exactly; any other child
		/// element is skipped.
		/// </summary>
		private const string RESULTFIELD = "ResultFields";
		private const string INITIALCONDITIONFIELD = "InitialConditionFields";
		private const string CALIBRATORFIELD = "CalibratorFields";
		#endregion 

		#region constructors

		/// <summary>
		/// Empty XML still yields empty, non-null result and initial condition lookups, so the
		/// queries return false, null or the default unit index.
		/// </summary>
		public TargetAttributeFieldData(IDomainDataSet domainDataSet) : this(domainDataSet, string.Empty)
		{
		}

		public TargetAttributeFieldData(IDomainDataSet domainDataSet, string xml)
		{
			DomainDataSet = domainDataSet;
			XML = xml;
			// DomainDataSet must be set before this call, because the check reads the data set's
			// type and manager.
			bool hasCalibratorSubSchema = GetHasCalibratorSubSchema();

			InitializeAttributeFieldData(hasCalibratorSubSchema, false);
		}
		#endregion

		#region Public methods
		public bool SupportsResultField(int elementTypeId)
		{		
			return ResultFields.ContainsKey(elementTypeId);
		}

		public bool SupportsInitialConditionField(int elementTypeId)
		{			
			return InitialConditionFields.ContainsKey(elementTypeId);
		}

		public IResultField ResultFieldFor(int elementTypeId)
		{
			IResultField resultField = null;
			ResultFields.TryGetValue(elementTypeId, out resultField);
			return resultField;		
		}

		public IEditField InitialConditionFieldFor(int elementTypeId)
		{
			IEditField initialConditionField = null;
			InitialConditionFields.TryGetValue(elementTypeId, out initialConditionField);
			return initialConditionField;
		}

		public bool SupportsAttribute(int elementTypeId)
		{
			return SupportsResultField(elementTypeId) || SupportsInitialConditionField(elementTypeId);
		}

		/// <summary>
		/// A missing id and a field without units both give the default UnitIndex value.
		/// </summary>
		public UnitConversionManager.UnitIndex ResultFieldStorageUnitIndexFor(int elementTypeId)
		{
			IResultField resultField = ResultFieldFor(elementTypeId);
			if (resultField is IUnitizedField) {
				return ((IUnitizedField)resultField).StorageUnitIndex;
			}
			return default(UnitConversionManager.UnitIndex);
		}

		public UnitConversionManager.UnitIndex InitialConditionStorageUnitIndexFor(int elementTypeId)
		{
			IEditField initialConditionField = InitialConditionFieldFor(elementTypeId);
			if (initialConditionField is IUnitizedField) {
				return ((IUnitizedField)initialConditionField).StorageUnitIndex;
			}
			return default(UnitConversionManager.UnitIndex);
		}

		/// <summary>
		/// Fills the calibrator lookup on demand when construction found no calibrator sub type,
		/// parsing only the calibrator section. While the sub type is still absent, the lookup
		/// stays null, so each call repeats the check and returns null.
		/// </summary>
		public ICalibratorAttributeFieldData CalibratorAttributeFieldDataFor(int elementTypeId)
		{
			if (CalibratorCollectionFields == null) {
				bool hasCalibratorSubSchema = GetHasCalibratorSubSchema();
				InitializeAttributeFieldData(hasCalibratorSubSchema, true);
			}

			ICalibratorAttributeFieldData calibratorAttributeFieldData = null;
			if (CalibratorCollectionFields != null) {
				CalibratorCollectionFields.TryGetValue(elementTypeId, out calibratorAttributeFieldData);
			}

			return calibratorAttributeFieldData;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Set from the root's StorageUnitFieldName attribute only when it is the root's sole
		/// attribute, and empty otherwise. It is reset on every parse that reaches the root.
		/// </summary>
		public string StorageUnitFieldName { get; private set; }
		#endregion

		#region private methods

		private bool GetHasCalibratorSubSchema()
		{
			int domainDataSetTypeID = DomainDataSet.DomainDataSetType().Id;
			// The calibrator section is read only when this data set's type has a sub type named
			// CalibratorDataSetType.
			return DomainDataSet.DomainDataSetManager.DataSource.SubDomainDataSetTypeExists(domainDataSetTypeID, "CalibratorDataSetType");
		}

		private void InitializeAttributeFieldData(bool initialzeCalibrator, bool initializeOnlyCalibrator)
		{
			// A calibrator-only pass leaves the result and initial condition lookups as they are.
			if (!initializeOnlyCalibrator) {
				ResultFields = new Dictionary<int, IResultField>();
				InitialConditionFields = new Dictionary<int, IEditField>();
			}
			if (initialzeCalibrator) {
				CalibratorCollectionFields = new Dictionary<int, ICalibratorAttributeFieldData>();
			}

			// The lookups are created before this return, so empty XML leaves them empty rather
			// than null.
			if (string.IsNullOrEmpty(XML)) {
				return;
			}

			// Any failure ends the parse silently and keeps the entries added so far. Causes
			// include malformed XML, a missing attribute, an unknown DomainFieldType, a field of
			// the wrong interface, or an element type id listed twice.
			try{
				XmlDocument doc = new XmlDocument();
				// With no resolver, external resources referenced by the XML are not fetched.
				doc.XmlResolver = null;
				doc.LoadXml(XML);
				// Only the first node is examined. A first node that is not an element named
				// FieldData contributes nothing.
				XmlElement fieldData = doc.FirstChild as XmlElement;

				if (fieldData.Name == "FieldData") {
					StorageUnitFieldName = string.Empty;

					if (fieldData.Attributes.Count == 1) {
						XmlAttribute storageUnitFieldName = fieldData.Attributes["StorageUnitFieldName"];
						if (storageUnitFieldName != null) {
							StorageUnitFieldName = storageUnitFieldName.Value;
						}
					}

					for (int i = 0; i < fieldData.ChildNodes.Count; i++) {
						XmlElement child = fieldData.ChildNodes[i] as XmlElement;

						switch (child.Name) {
							case RESULTFIELD:
								// Skipped on the calibrator-only pass, because re-adding existing
								// ids would throw on duplicate keys.
								if (initializeOnlyCalibrator)
								{
									break;
								}
								ReadResultFields(child);
								break;
							case INITIALCONDITIONFIELD:
								if (initializeOnlyCalibrator)
								{
									break;
								}
								ReadInitialConditionFields(child);
								break;
							case CALIBRATORFIELD:
								// Read only when a calibrator lookup was created for this pass.
								if (initialzeCalibrator) {
									ReadCalibratorFields(child);
								}
								break;
							default:
								break;
						}
					}
				}
			} catch {
			}
		}

		private void ReadResultFields(XmlElement child)
		{
			for (int childIndex = 0; childIndex < child.ChildNodes.Count; childIndex++) 
			{
				XmlElement resultFieldChild = child.ChildNodes[childIndex] as XmlElement;
				ReadResultField(resultFieldChild);			
			}
		}

		private void ReadResultField(XmlElement child)
		{
			// The cast throws when the rebuilt field is not an IResultField, which ends the whole
			// parse.
			IResultField resultField = (IResultField)GetFieldFromXmlElement(child);
				
			// One field instance is registered under every listed id. For example, "4,abc,0,9"
			// registers ids 4 and 9, because tokens that fail to parse or are not positive are
			// skipped.
			string[] elementTypeIds = StringLibrary.GetTokens(child.Attributes["ElementTypeIDs"].Value, new char[] {','});

			for (int elementTypeIndex = 0; elementTypeIndex < elementTypeIds.Length; elementTypeIndex++) {

				int elementTypeId = 0;
				int.TryParse(elementTypeIds[elementTypeIndex], out elementTypeId);

				if (elementTypeId > 0) {					
					// Add throws when an id is already present from this or an earlier result
					// field.
					ResultFields.Add(elementTypeId, resultField);
				}
			}
		}

		private void ReadInitialConditionFields(XmlElement child)
		{
			for (int childIndex = 0; childIndex < child.ChildNodes.Count; childIndex++) {

				XmlElement initialConditionFieldChild = child.ChildNodes[childIndex] as XmlElement;
				ReadInitialConditionField(initialConditionFieldChild);	
			}			
		}

		private void ReadInitialConditionField(XmlElement child)
		{
			// Uses the same id handling as ReadResultField, but the field must be an IEditField.
			IEditField initialConditionField = (IEditField)GetFieldFromXmlElement(child);
				
			string[] elementTypeIds = StringLibrary.GetTokens(child.Attributes["ElementTypeIDs"].Value, new char[] {','});

			for (int elementTypeIndex = 0; elementTypeIndex < elementTypeIds.Length; elementTypeIndex++) {

				int elementTypeId = 0;
				int.TryParse(elementTypeIds[elementTypeIndex], out elementTypeId);

				if (elementTypeId > 0) {					
					InitialConditionFields.Add(elementTypeId, initialConditionField);
				}
			}
		}

		private void ReadCalibratorFields(XmlElement child)
		{
			for (int childIndex = 0; childIndex < child.ChildNodes.Count; childIndex++) 
			{				
				XmlElement calibratorFieldChild = child.ChildNodes[childIndex] as XmlElement;
				ReadCalibratorCollectionField(calibratorFieldChild);
			}	
		}

		private void ReadCalibratorCollectionField(XmlElement child)
		{			
			// Fields that are not collection fields are ignored without error.
			ICollectionField collectionField = GetFieldFromXmlElement(child) as ICollectionField;

			if (collectionField != null) {
				// CalibratorTargetField and both EnumerationName attributes are required. An
				// EnumerationValue attribute is read only when its name is non-blank; otherwise
				// the value is 0.
				string calibratorTargetField = child.Attributes["CalibratorTargetField"].Value;

				string enumName1 = child.Attributes["EnumerationName_1"].Value;
				int enumValue1 = 0;
				if(!enumName1.IsBlank())
				{
					enumValue1 = Convert.ToInt32(child.Attributes["EnumerationValue_1"].Value);
				}

				string enumName2 = child.Attributes["EnumerationName_2"].Value;
				int enumValue2 = 0;
				if(!enumName2.IsBlank())
				{
					enumValue2 = Convert.ToInt32(child.Attributes["EnumerationValue_2"].Value);
				}

				string[] elementTypeIds = StringLibrary.GetTokens(child.Attributes["ElementTypeIDs"].Value, new char[] {','});

				for (int elementTypeIndex = 0; elementTypeIndex < elementTypeIds.Length; elementTypeIndex++) {

					int elementTypeId = 0;
					int.TryParse(elementTypeIds[elementTypeIndex], out elementTypeId);

					if (elementTypeId > 0) {

						// Each id gets its own wrapper, and all of them share the same collection
						// field and settings.
						CalibratorCollectionFields.Add(elementTypeId, new CalibratorTargetAttributeFieldData(collectionField, calibratorTargetField, enumName1, enumValue1, enumName2, enumValue2));
					}
				}
			}
		}

		private IField GetFieldFromXmlElement(XmlElement child)
		{
			// DomainFieldType is matched to the enum ignoring case. FieldName, Descriptor1 and
			// Descriptor2 must also be present on every field element.
			DomainFieldType domainFieldType = (DomainFieldType)Enum.Parse(typeof(DomainFieldType), child.Attributes["DomainFieldType"].Value, true);
			string fieldName = child.Attributes["FieldName"].Value;
			string descriptor1 = child.Attributes["Descriptor1"].Value;
			string descriptor2 = child.Attributes["Descriptor2"].Value;
				
			FieldDescriptor descriptor = new FieldDescriptor(domainFieldType, fieldName, descriptor1, descriptor2);
			
			return FieldLibrary.GetFieldFromPersistantData(DomainDataSet, descriptor);
		}
		#endregion

		#region properties
		private IDomainDataSet DomainDataSet { get; set; }
		/// <summary>
		/// Kept after construction so the calibrator section can be parsed later.
		/// </summary>
		private string XML { get; set; }
		private IDictionary<int, IResultField> ResultFields { get; set; }
		private IDictionary<int, IEditField> InitialConditionFields { get; set; }
		private IDictionary<int, ICalibratorAttributeFieldData> CalibratorCollectionFields { get; set; }
		#endregion
	}
}
