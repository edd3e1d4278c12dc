/*
 * Static helpers that read a domain data set's element types and fields.
 * GetElementTypesForShapeType collects the ids of element types with a given shape type. The
 * endpoint, reference-node and node/link/polygon checks are built on those ids or on GetShapeType.
 * Other helpers list unit choices for a field and look up type names. GetField and
 * NewFieldPropertiesObject work in opposite directions: NewFieldPropertiesObject builds a
 * FieldNameProperties descriptor from a field, and GetField resolves a descriptor back to a field
 * through an element manager. WriteFieldProperty and ReadFieldProperty persist descriptors to XML
 * storage streams. The project overloads pass the project's DomainDataSet, or null when the
 * project is null.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.ModelBuilder.Domain
{
	#region HmModelBuilderDomainLibrary
	
	public class HmModelBuilderDomainLibrary
	{
		#region Constructors

		/// <summary>
		/// The private constructor blocks instances, so the class is used only through its static
		/// members.
		/// </summary>
		private HmModelBuilderDomainLibrary()
		{ }

		#endregion

		public static ArrayList GetElementTypesForShapeType(DomainElementShapeType shapeType, IDomainDataSet dataSet)
		{
			return GetElementTypesForShapeType(shapeType, dataSet, false);
		}

		public static ArrayList GetElementTypesForShapeType(DomainElementShapeType shapeType,
			IDomainProject project)
		{
			return GetElementTypesForShapeType(shapeType, project == null? null : project.DomainDataSet, false);
		}
		
		public static ArrayList GetOrderedElementTypesForShapeType(DomainElementShapeType shapeType, IDomainDataSet dataSet)
		{
			return GetElementTypesForShapeType(shapeType,dataSet,true);
		}

		public static ArrayList GetOrderedElementTypesForShapeType(DomainElementShapeType shapeType, IDomainProject project)
		{
			return GetElementTypesForShapeType(shapeType, project == null? null : project.DomainDataSet, true);
		}

		/// <summary>
		/// The ordered path asks DomainElementTypeLibrary for the type order, and the unordered
		/// path takes the data set type's own collection. Either way, ids are added in the order
		/// the collection enumerates them, and an empty list means no type has that shape.
		/// </summary>
		private static ArrayList GetElementTypesForShapeType(DomainElementShapeType shapeType, IDomainDataSet dataSet, bool ordered)
		{
			ArrayList typeIDs = new ArrayList();
			DomainElementTypeCollection types;

			if (ordered)
				types = DomainElementTypeLibrary.GetOrderedDomainElementTypes(dataSet);
			else
				types = dataSet.DomainDataSetType().DomainElementTypes(false);

			foreach (IDomainElementType type in types)
				if (type.DomainElementShapeType() == shapeType)
					typeIDs.Add(type.Id);

			return typeIDs;
		}

		private static ArrayList GetElementTypesForShapeType(DomainElementShapeType shapeType, IDomainProject project, bool ordered)
		{
			ArrayList typeIDs = new ArrayList();
			DomainElementTypeCollection types;

			if (ordered)
				types = DomainElementTypeLibrary.GetOrderedDomainElementTypes(project == null ? null : project.DomainDataSet);
			else
				types = project == null ? null : project.DomainDataSet.DomainDataSetType().DomainElementTypes(false);

			foreach (IDomainElementType type in types)
				if (type.DomainElementShapeType() == shapeType)
					typeIDs.Add(type.Id);

			return typeIDs;
		}

		public static ArrayList GetValidEndpointNodeTypes(IDomainProject project)
		{
			return GetValidEndpointNodeTypes(project == null? null : project.DomainDataSet);
		}

		public static ArrayList GetValidEndpointNodeTypes(IDomainDataSet dataSet)
		{
			// The list concatenates the ids of shape types 0, 3 and 4 in that order, and then
			// drops the ids that IsValidEndpointNodeType rejects.
			ArrayList validEndNodeTypes = GetElementTypesForShapeType(0, dataSet);
			validEndNodeTypes.AddRange(GetElementTypesForShapeType((DomainElementShapeType)3, dataSet));
			validEndNodeTypes.AddRange(GetElementTypesForShapeType((DomainElementShapeType)4, dataSet));

			for (int i = 0; i < validEndNodeTypes.Count; i++)
				if (!IsValidEndpointNodeType((int)validEndNodeTypes[i]))
				{
					validEndNodeTypes.RemoveAt(i);
					// RemoveAt shifts later items down one slot, so i is stepped back to recheck
					// the same index. For example, [70, 5]: at i=0, 70 is removed, i becomes -1,
					// and the loop's increment brings it back to 0 to test 5.
					i--;
				}

			return validEndNodeTypes;
		}

		/// <summary>
		/// The node argument is not read; the answer depends only on domainType.
		/// </summary>
		public static bool IsValidEndpointNodeType(IDomainElement node, int domainType)
		{
			return IsValidEndpointNodeType(domainType);
		}

		/// <summary>
		/// Returns an empty list when the field is null, has Id 0, is not an IUnitizedField, or has
		/// a unitless working dimension. Otherwise the working unit comes first, followed by the
		/// dimension's sorted available units. Any unit with the same EnumValue as the working unit
		/// is skipped, so it appears once.
		/// </summary>
		public static ArrayList GetAvailableUnits(IField field)
		{
			ArrayList availableUnitsAL = new ArrayList();

			if (field != null && field.Id != 0)
			{
				if (field is IUnitizedField)
				{
					IUnitizedField unitizedField = (IUnitizedField)field;

					Unit workingUnit = UnitConversionManager.Current.UnitAt(unitizedField.WorkingUnitIndex);
					Dimension dimension = workingUnit.Dimension;

					if (dimension != Dimension.Unitless)
					{
						availableUnitsAL.Add(new HmArrayListRow(workingUnit, workingUnit.Label));

						Unit availableUnit = null;

						IList availableUnits = dimension.AvailableUnitsSorted;
						for (int i = 0; i < availableUnits.Count; i++)
						{
							availableUnit = (Unit)availableUnits[i];
							if (availableUnit.EnumValue != workingUnit.EnumValue)
								availableUnitsAL.Add(new HmArrayListRow(availableUnit, availableUnit.Label));
						}
					}
				}
			}

			return availableUnitsAL;
		}

		/// <summary>
		/// This check reads the storage unit, while GetAvailableUnits uses the working unit. It is
		/// true only for an IUnitizedField whose storage dimension is not Unitless.
		/// </summary>
		public static bool FieldHasRealUnit(IField field)
		{
			if (field != null && field is IUnitizedField)
			{
				IUnitizedField uField = (IUnitizedField)field;
				Unit storageUnit = UnitConversionManager.Current.UnitAt(uField.StorageUnitIndex);
				Dimension d = storageUnit.Dimension;

				if (d != Dimension.Unitless)
					return true;
			}

			return false;
		}

		/// <summary>
		/// This is a linear scan of the shape-type 4 ids from GetElementTypesForShapeType; the
		/// element type is compared as an int.
		/// </summary>
		public static bool IsReferenceNode(DomainElementType domainType, IDomainDataSet dataSet)
		{
			ArrayList referenceElementTypes = GetElementTypesForShapeType((DomainElementShapeType)4, dataSet);

			int type = (int)domainType;
			for (int i = 0; i < referenceElementTypes.Count; i++)
				if (type == (int)referenceElementTypes[i])
					return true;

			return false;
		}

		public static bool IsReferenceNode(DomainElementType domainType, IDomainProject project)
		{
			return IsReferenceNode(domainType, project == null? null : project.DomainDataSet);
		}

		public static string GetElementTypeName(IDomainDataSet dataSet,
			object elementType)
		{
			// Any value that is not a DomainElementType is unboxed as a SupportElementType and
			// looked up in the data set.
			if (elementType is DomainElementType)
				return GetDomainTypeName((DomainElementType)elementType);
			return GetSupportTypeName(dataSet, (SupportElementType)elementType);
		}

		public static string GetElementTypeName(IDomainDataSet dataSet,
			IElementType type)
		{
			// The domain interface is tested before the support interface. Any other non-null type
			// falls back to its Label, and a null type gives String.Empty.
			if (type is IDomainElementType)
				return GetDomainTypeName((DomainElementType)type.Id);
			if (type is ISupportElementType)
				return GetSupportTypeName(dataSet, (SupportElementType)type.Id);
			if (type != null)
				return type.Label;

			return String.Empty;
		}

		public static string GetDomainTypeName(DomainElementType domainType)
		{
			// The standard name key for the int type id is turned into display text through
			// TextManager.Current.
			return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)domainType)];
		}

		public static string GetSupportTypeName(IDomainDataSet dataSet,
			SupportElementType elementType)
		{
			ISupportElementType type = dataSet.DomainDataSetType().SupportElementType((int)elementType);

			return type.Label;
		}

		/// <summary>
		/// The field argument is not read; the label comes from the member alone.
		/// </summary>
		public static string GetEnumeratedFieldName(IEnumeratedField field,
			IEnumeratedMember enumMember)
		{
			return enumMember.Label;
		}

		public static bool IsDirectedNode(IDomainDataSet dataSet,
			int domainType)
		{
			// An id missing from the data set gets shape -1 from GetShapeType, so this check and
			// the three that follow return false for it.
			DomainElementShapeType shapeType = GetShapeType(dataSet, domainType);
			return shapeType == (DomainElementShapeType)3;
		}

		public static bool IsNodeDomainType(IDomainDataSet dataSet,
			int domainType)
		{
			DomainElementShapeType shapeType = GetShapeType(dataSet, domainType);
			return shapeType == 0 ||
				shapeType == (DomainElementShapeType)3 ||
				shapeType == (DomainElementShapeType)4;
		}

		public static bool IsLinkDomainType(IDomainDataSet dataSet,
			int domainType)
		{
			DomainElementShapeType shapeType = GetShapeType(dataSet, domainType);
			return shapeType == (DomainElementShapeType)1;
		}

		public static bool IsPolygonDomainType(IDomainDataSet dataSet,
			int domainType)
		{
			DomainElementShapeType shapeType = GetShapeType(dataSet, domainType);
			return shapeType == (DomainElementShapeType)2;
		}

		public static IField GetField(IModelingElementManager manager,
			FieldNameProperties fieldNameProperties)
		{
			// Dispatches on the runtime subtype of fieldNameProperties. A subtype matching no
			// branch leaves field null.
			IField field = null;

			// This is a little brute force but oh well!
			IDomainElementManager domainManager = manager as IDomainElementManager;
			try
			{
				if (fieldNameProperties is ModelingElementFieldNameProperties)
					field = manager.ModelingElementField(((ModelingElementFieldNameProperties)fieldNameProperties).Name);
								
				else if (fieldNameProperties is DomainElementFieldNameProperties)
				{
					string alternativeTypeName = ((DomainElementFieldNameProperties)fieldNameProperties).AlternativeTypeName;
					int alternativeId = domainManager.DomainDataSet.ScenarioManager.ActiveScenarioID;	// alternative ids are relative to a scenario
					IScenario scenario = (IScenario)domainManager.DomainDataSet.ScenarioManager.Element(alternativeId);

					// alternativeId is replaced here: the active scenario id is used only to fetch
					// the scenario, which maps the alternative type name to the id passed to
					// AlternativeField.
					alternativeId = scenario.AlternativeID(alternativeTypeName);
					field = domainManager.DomainDataSet.FieldManager.AlternativeField(((DomainElementFieldNameProperties)fieldNameProperties).Name, alternativeTypeName, domainManager.DomainElementType().Name, alternativeId);
				}

				else if (fieldNameProperties is ResultFieldNameProperties)
					field = domainManager.ResultField(((ResultFieldNameProperties)fieldNameProperties).Name, ((ResultFieldNameProperties)fieldNameProperties).RecordTypeName);

				else if (fieldNameProperties is CollectionFieldNameProperties)
				{
					// The parent collection field is resolved first by recursing on the parent
					// descriptor. The child is then found by name in the parent's empty list
					// manager and returned directly. Failures here still reach the catch.
					ICollectionField parentField = (ICollectionField)GetField(manager, ((CollectionFieldNameProperties)fieldNameProperties).ParentCollectionField);
					return parentField.GetEmptyCollectionFieldListManager().Field(fieldNameProperties.Name);
				}

				else if (fieldNameProperties is SupportFieldNameProperties)
				{
					ISupportElementManager supportMgr = (ISupportElementManager)manager;
					field = supportMgr.SupportElementField(((SupportFieldNameProperties)fieldNameProperties).Name);
				}
			}
			catch (Exception exc)
			{
				// Any exception is traced and ends as a null result, so callers must handle null
				// rather than catch exceptions.
				TraceLibrary.WriteLine((HmTraceLevel)1, typeof(HmModelBuilderDomainLibrary), "GetEcPropForField", exc);
				field = null;
			}

			return field;
		}

		public static FieldNameProperties NewFieldPropertiesObject(IField field)
		{
			return NewFieldPropertiesObject(field, null);
		}

		public static FieldNameProperties NewFieldPropertiesObject(IField field, FieldNameProperties parentFieldProperties)
		{
			// These are separate ifs, not else-ifs, so when a field matches several interfaces the
			// last match wins. The precedence is support, then collection, result, domain and
			// modeling field. A null field, or one matching none of them, gives null.
			FieldNameProperties fieldProperties = null;

			if (field is IModelingElementField)
				fieldProperties = new ModelingElementFieldNameProperties(field);

			if (field is IDomainElementField)
				fieldProperties = new DomainElementFieldNameProperties((IDomainElementField)field);

			if (field is IResultField)
				fieldProperties = new ResultFieldNameProperties((IResultField)field);

			if (field is Syrofen.Domain.ModelingObjects.CollectionFieldBase)
				fieldProperties = new CollectionFieldNameProperties(parentFieldProperties, (Syrofen.Domain.ModelingObjects.CollectionFieldBase)field);

			if (field is ISupportElementField)
				fieldProperties = new SupportFieldNameProperties((ISupportElementField)field);

			return fieldProperties;
		}

		public static void WriteFieldProperty(IStorageXmlWriteStream aisxws, FieldNameProperties fieldNameProperties)
		{
			if (fieldNameProperties == null)
			{
				// When there is no descriptor, zero and empty-string values are still written
				// under the same attribute names, so every record carries the full attribute set.
				aisxws.WriteAttribute("FieldNameDataType", 0);
				aisxws.WriteAttribute("FieldNameLabel", string.Empty);
				aisxws.WriteAttribute("FieldName", string.Empty);
				aisxws.WriteAttribute("FieldType", 0);
				aisxws.WriteAttribute("FieldNameAlternativeTypeName", string.Empty);
				aisxws.WriteAttribute("FieldNameRecordTypeName", string.Empty);
			}
			else
				fieldNameProperties.Write(aisxws);
				
		}

		public static FieldNameProperties ReadFieldProperty(IStorageXmlReadStream aisxws, int aiVersion)
		{
			// aiVersion is passed through so FieldNameProperties can read each stored format
			// version.
			return FieldNameProperties.ReadFieldNameProperties(aisxws, aiVersion);
		}

		#region Methods

		public static bool IsValidEndpointNodeType(int domainType)
		{
			// Only the ids 70 and 71 are rejected; every other id counts as valid.
			bool invalid = domainType == 71 ||
				domainType == 70;
			return !invalid;
		}

		public static bool SupportsFeatureDefinition(DomainElementType domainElementType, IDomainProject m_iproject, System.Collections.ArrayList featureDefs)
		{
			// The project is dereferenced without a null check. An id the data set type does not
			// know gives false before the feature definition list is inspected.
			if (m_iproject.DomainDataSet.DomainDataSetType().DomainElementTypeExists((int)domainElementType))
			{
				IDomainElementTypeEx domainClass =
					m_iproject.DomainDataSet.DomainDataSetType().DomainElementType((int)domainElementType) as IDomainElementTypeEx;

				// All four conditions must hold: the list is non-null and non-empty, the element
				// type implements IDomainElementTypeEx, and it has a FeatureDefinition field type.
				return featureDefs != null && featureDefs.Count > 0 &&
					domainClass != null &&	domainClass.FieldTypeExists("FeatureDefinition", true);
			}

			return false;
		}

		/// <summary>
		/// Determines if the project has *any* feature definitions of any geometry type.
		/// </summary>
		public static bool SupportsFeatureDefinition(IDomainProject project, System.Collections.ArrayList nodeFds,
			System.Collections.ArrayList conduitFds, System.Collections.ArrayList polygonFds)
		{
			// Element types 20, 21 and 22 are paired in order with the node, conduit and polygon
			// lists. Evaluation short-circuits at the first true result.
			return SupportsFeatureDefinition((DomainElementType)20, project, nodeFds) ||
				SupportsFeatureDefinition((DomainElementType)21, project, conduitFds) ||
				SupportsFeatureDefinition((DomainElementType)22, project, polygonFds);
		}

		private static DomainElementShapeType GetShapeType(IDomainDataSet dataSet, int domainType)
		{
			// Returns -1 as the shape for an id the data set type does not contain, so callers can
			// compare without handling a missing type.
			if (!dataSet.DomainDataSetType().DomainElementTypeExists(domainType))
				return ((DomainElementShapeType)(-1));
			return dataSet.DomainDataSetType().DomainElementType(domainType).DomainElementShapeType();
		}

		#endregion
	}
	
	#endregion
}
