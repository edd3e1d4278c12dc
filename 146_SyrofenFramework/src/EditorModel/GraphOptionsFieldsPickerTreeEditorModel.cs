/*
 * Presents the graph's fields as a check-box tree with three levels. The roots are one node per
 * element-type key of GraphElement.CheckedFields. Each root expands into category folders. Each
 * folder expands into field leaves. Folder contents are built once per element type and cached in
 * m_DomainElementTypeIdToCategoryStringToFieldCollectionMap until one of the Show*Fields toggles
 * clears the cache. When the CommonGraphFields defaults name fields for a type, a common folder is
 * placed first. Check state is read from and written straight into GraphElement.CheckedFields.
 * SaveDefaults writes the checked names back out in the same two-list shape that the common folder
 * is built from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using SupportElementTypeEnum = Syrofen.Domain.SupportElementType;

namespace Syrofen.Framework.EditorModel
{
	public class GraphOptionsFieldsPickerTreeEditorModel : GraphOptionsTreeEditorModelBase
	{
		/// <summary>
		/// commonGraphFields goes to the base and feeds the common folder. graphDefaultsManager is
		/// the separate target that SaveDefaults writes into.
		/// </summary>
		public GraphOptionsFieldsPickerTreeEditorModel(IMessageHandler aimessagehandler, NumericPresentationManager npm, GraphDefaultsManager commonGraphFields, GraphDefaultsManager graphDefaultsManager)
			: base(aimessagehandler, commonGraphFields)
		{
			m_npm = npm;
			GraphDefaultsManager = graphDefaultsManager;
		}

		/// <summary>
		/// For each element type, this replaces that type's entry with a two-item list of field
		/// names and their record or alternative type names, paired by index. For example, checked
		/// result fields A (record R1) and B (record R2) under type 5 give map[5] = [[A, B], [R1,
		/// R2]].
		/// </summary>
		public void SaveDefaults()
		{
			foreach (DictionaryEntry d in GraphElement.CheckedFields)
			{
				int elementType = (int)d.Key;
				// Enumerable.Cast throws InvalidCastException if the collection holds anything
				// that is not an IField.
				IField[] fields = ((FieldCollection)d.Value).Cast<IField>().ToArray();

				ArrayList elementLabels = new ArrayList();
				ArrayList elementAlternativeTypes = new ArrayList();
				ArrayList fieldNames = new ArrayList();

				for (int j = 0; j < fields.Length; j++)
				{
					// A field that is neither a result field nor a domain element field has no
					// type to save and is skipped, which keeps the two lists in step.
					if (fields[j] is IResultField)
					{
						fieldNames.Add(fields[j].Name);
						elementAlternativeTypes.Add(((IResultField)fields[j]).ResultRecordType.Name);
					}
					else if (fields[j] is IDomainElementField)
					{
						fieldNames.Add(fields[j].Name);
						elementAlternativeTypes.Add(((IDomainElementField)fields[j]).AlternativeType.Name);
					}
				}
				// Names go first and type names second, because
				// BuildCategoryStringToFieldCollectionMap reads index 0 as names and index 1 as
				// types, and it accepts only two-item entries.
				elementLabels.Add(fieldNames);
				elementLabels.Add(elementAlternativeTypes);

				GraphDefaultsManager.ElementTypeToFieldNamesMap[elementType] = elementLabels;
			}
		}

		/// <summary>
		/// This overload keeps time-series data fields in the result.
		/// </summary>
		public virtual string[] GetFieldsList(Int32 elementTypeId)
		{
			return GetFieldsListImpl(elementTypeId, true);
		}

		public virtual string[] GetFieldsList(Int32 elementTypeId, bool includeTimeSeriesFields)
		{
			return GetFieldsListImpl(elementTypeId, includeTimeSeriesFields);
		}

		/// <summary>
		/// Replaces m_fieldsList with a new label-to-field table taken from every root whose
		/// element type matches. It then returns the labels sorted with ArrayList's default
		/// comparer. Labels are the keys, so two fields with the same label collapse to the last
		/// one visited. If no root matches, the result is an empty array. SetAxisFields later looks
		/// names up in this table.
		/// </summary>
		private string[] GetFieldsListImpl(Int32 elementTypeId, bool includeTimeSeriesFields)
		{
			m_fieldsList = new Hashtable();
			ITreeNodeModel[] rootModels = GetRootTreeNodeModels();

			for (int i=0; i < rootModels.Length; i++)
			{
				IModelingElementManager imanager = (IModelingElementManager)rootModels[i].Identifier;
				if (imanager is IDomainElementManager)
				{
					if (((IDomainElementManager)imanager).DomainElementType().Id == elementTypeId)
					{
						FindFieldsRecursive(rootModels[i], m_fieldsList, includeTimeSeriesFields);
					}
				}
				else if (elementTypeId == -1)
				{
					FindFieldsRecursive(rootModels[i], m_fieldsList, includeTimeSeriesFields);
				}
			}
			string[] deviceArray = new string[m_fieldsList.Count];
			IDictionaryEnumerator ienum = m_fieldsList.GetEnumerator();
			ArrayList fieldArrayList = new ArrayList(m_fieldsList.Count);
			while (ienum.MoveNext())
			{
				fieldArrayList.Add((string)ienum.Key);
			}
			fieldArrayList.Sort();

			for (int i = 0; i < fieldArrayList.Count; i++)
			{
				deviceArray[i] = (string)fieldArrayList[i];
			}
			return deviceArray;
		}

		/// <summary>
		/// When the graph asks for a collapsed start, this works out, for each element type, which
		/// categories hold at least one checked field. It then adds the path of every other
		/// category folder to GraphElement.CollapsedNodes before deferring to the base. For
		/// example, if only a "Pressure" field is checked, the "Flow" folder is recorded as
		/// collapsed.
		/// </summary>
		public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
		{
			if (GraphElement.InitialFieldsTreeCollapsedState)
			{
				IDictionary allDisplayedCategoriesDictionary = new Hashtable();
				IDictionaryEnumerator categoryEnumerator = GraphElement.CheckedFields.GetEnumerator();
				while(categoryEnumerator.MoveNext())
				{
					Int32 fieldElementTypeID = (int)categoryEnumerator.Key;
					ArrayList displayedCategoryList = new ArrayList();
					FieldCollection selectedFields = new FieldCollection();
					selectedFields = (FieldCollection)categoryEnumerator.Value;
					FieldCollection.IFieldCollectionEnumerator fieldEnum = selectedFields.GetEnumerator();
					while (fieldEnum.MoveNext())
					{
						// Checked fields must be IDomainField here, or the cast throws.
						IDomainField field = (IDomainField)fieldEnum.Current;
						// The category is translated through TextManager and then trimmed before
						// it is compared with folder labels.
						String fieldCategory = TrimCategoryLabel(TextManager.Current[field.FieldType.Category]);

						if (!displayedCategoryList.Contains(fieldCategory))
						{
							displayedCategoryList.Add(fieldCategory);
						}								
					}
					// m_hasCommonCategory is only ever set to true, by NewFieldsFoldersFor. Once
					// any type has a common folder, only that folder stays expanded for every
					// type.
					if (m_hasCommonCategory)
					{
						displayedCategoryList.Clear();
						displayedCategoryList.Add(COMMONGRAPHFIELDSCATEGORY);
					}
					
					allDisplayedCategoriesDictionary.Add(fieldElementTypeID, displayedCategoryList);
				}

				ITreeNodeModel[] rootModelTreeNodeModels = GetRootTreeNodeModels();
				foreach (ITreeNodeModel rootTreeModel in rootModelTreeNodeModels)
				{
					// Non-domain managers map to -1, which matches the key convention used by
					// GetChecked and FieldSetChecked.
					Int32 elementTypeID = -1;
					IModelingElementManager imodelingManager = (IModelingElementManager)rootTreeModel.Identifier;
					if (imodelingManager is IDomainElementManager)
					{
						elementTypeID = ((IDomainElementManager) imodelingManager).DomainElementType().Id;
					}

					ArrayList fieldCategoryList = new ArrayList();
					fieldCategoryList = (ArrayList)allDisplayedCategoriesDictionary[elementTypeID];

					ITreeNodeModel[] categoryModelTreeNodeModels = GetChildTreeNodeModels(rootTreeModel);
					for (int i=0; i<categoryModelTreeNodeModels.Length; i++)
					{
						ITreeNodeModel categoryModelTreeNodeModel = categoryModelTreeNodeModels[i];

						String categoryLabel = ((GraphOptionsTreeNodeModel)categoryModelTreeNodeModel).Label;
						if (!fieldCategoryList.Contains(categoryLabel))
						{
							String path = GetPathRecursive((GraphOptionsTreeNodeModel)categoryModelTreeNodeModels[i]);
							GraphElement.CollapsedNodes.Add(path);
						}
					}
				}
			}
			return base.GetInitiallyExpanded(anodeModel);
		}

		/// <summary>
		/// A leaf counts as checked when a field with the same Id is in CheckedFields under its
		/// root's element type. A folder or manager counts as checked when any descendant does,
		/// which rebuilds child nodes on each call. A null node or any other type reports true.
		/// </summary>
		public override bool GetChecked(ITreeNodeModel anodeModel)
		{
			if (anodeModel != null)
			{
				switch ((TreeNodeType)anodeModel.Type)
				{
					case TreeNodeType.Field:
						IField field = (IField)anodeModel.Identifier;

						// A leaf's parent is its category folder, and that folder's parent is the
						// root manager node.
						IModelingElementManager imanager = (IModelingElementManager)((GraphOptionsTreeNodeModel)((GraphOptionsTreeNodeModel)anodeModel).ParentTreeNodeModel).ParentTreeNodeModel.Identifier;
						Int32 elementTypeID = -1;
						if (imanager is IDomainElementManager)
						{
							elementTypeID = ((IDomainElementManager) imanager).DomainElementType().Id;
						}												

						FieldCollection checkedFields = (FieldCollection)GraphElement.CheckedFields[elementTypeID];

						bool isChecked = false;
						for (Int32 i=0; i < checkedFields.Count; i++)
						{
							if (checkedFields[i].Id == field.Id)
							{
								isChecked = true;
								break;
							}
						}

						return isChecked;

					case TreeNodeType.Manager:
					case TreeNodeType.FieldsFolder:
					case TreeNodeType.Scenario:
						ITreeNodeModel[] nodes = GetChildTreeNodeModels(anodeModel);

						foreach (ITreeNodeModel node in nodes)
						{
							if (GetChecked(node))
								return true;
						}
						return false;

					default:
						return true;
				}
			}
			return true;
		}

		/// <summary>
		/// Only field leaves are treated as having no children.
		/// </summary>
		public override bool GetHasChildren(ITreeNodeModel anodeModel)
		{
			return (anodeModel.Type != (int)TreeNodeType.Field);
		}

		/// <summary>
		/// Builds new root nodes on every call, one per CheckedFields key in hashtable enumeration
		/// order, so node identity is not kept between calls. Domain roots are labelled with the
		/// element type's label, and other roots get the translated "scenario" text.
		/// </summary>
		public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
			IDictionaryEnumerator field_enum = GraphElement.CheckedFields.GetEnumerator();
			ArrayList rootNodeModels = new ArrayList();

			while(field_enum.MoveNext())
			{
                Int32 elementTypeId = (int)field_enum.Key;
				String nodeModelLabel = TextManager.Current["scenario"];

				// ElementManagers is indexed by the same element-type id as CheckedFields.
				IModelingElementManager imanager = (IModelingElementManager)GraphElement.ElementManagers[elementTypeId];

                if (imanager is IDomainElementManager)
                {
                    IDomainDataSetType domainDataSetType = ((IDomainElementManager)imanager).DomainDataSet.DomainDataSetType();
                    nodeModelLabel = domainDataSetType.DomainElementType(elementTypeId).Label;
                }

				ITreeNodeModel nodeModel = new GraphOptionsTreeNodeModel((int)TreeNodeType.Manager, imanager, nodeModelLabel, null);
				rootNodeModels.Add(nodeModel);
			}
			return (ITreeNodeModel[])rootNodeModels.ToArray(typeof(ITreeNodeModel));
		}


		/// <summary>
		/// Manager nodes expand to category folders and FieldsFolder nodes expand to field leaves.
		/// Any other node type throws IndexOutOfRangeException.
		/// </summary>
		public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
		{
			ITreeNodeModel[] childTreeNodeModels=null;
			switch ((TreeNodeType)aparentNodeModel.Type)
			{
				case TreeNodeType.Manager:
					IModelingElementManager imodelingManager = (IModelingElementManager)aparentNodeModel.Identifier;
					childTreeNodeModels = NewFieldsFoldersFor(aparentNodeModel, imodelingManager);
					break;
				case TreeNodeType.FieldsFolder:
					childTreeNodeModels = NewFieldNodesFor(aparentNodeModel, (FieldCollection)aparentNodeModel.Identifier);
					break;
				default:
					throw new IndexOutOfRangeException();
			}
			
			return childTreeNodeModels;
		}


		/// <summary>
		/// Concatenates the field collections of every folder under every root, including the
		/// common folder, in folder order.
		/// </summary>
		public FieldCollection GetFieldCollection()
		{
			ITreeNodeModel[] rootNodes = GetRootTreeNodeModels();
			FieldCollection retList = new FieldCollection();

			for (int i=0; i < rootNodes.Length; i++)
			{
				ITreeNodeModel[] nodes = GetChildTreeNodeModels(rootNodes[i]);

				for (int j=0; j < nodes.Length; j++)
				{
					if (((GraphOptionsTreeNodeModel)nodes[j]).Identifier is FieldCollection)
					{
						FieldCollection fList = (FieldCollection)((GraphOptionsTreeNodeModel)nodes[j]).Identifier;
						retList.AddRange(fList);
					}
				}
			}
			return retList;
		}

		public void ShowInputFields(bool show)
		{
			// The cache is cleared before the flag changes and the reset event is raised, so the
			// next expansion rebuilds folders with the new setting.
			m_DomainElementTypeIdToCategoryStringToFieldCollectionMap = null;

			GraphElement.GraphElementManager.ShowInputFieldsInGraphOptions = show;

			// An empty path with Reset addresses the whole tree.
			OnTreeNodeChanged(
				new ITreeNodeModel[] { },
				TreeNodeChangedType.Reset);
		}

		public void ShowResultsFields(bool show)
		{
			// Same sequence as ShowInputFields: drop the folder cache, change the flag, then reset
			// the whole tree.
			m_DomainElementTypeIdToCategoryStringToFieldCollectionMap = null;

			GraphElement.GraphElementManager.ShowResultsFieldsInGraphOptions = show;

			OnTreeNodeChanged(
				new ITreeNodeModel[] { },
				TreeNodeChangedType.Reset);
		}

		public bool GetShowInputFields()
		{
			return GraphElement.GraphElementManager.ShowInputFieldsInGraphOptions;
		}

		public bool GetShowResultsFields()
		{
			return GraphElement.GraphElementManager.ShowResultsFieldsInGraphOptions;
		}


		/// <summary>
		/// When no value has been set, the getter defaults to the label of the first checked field
		/// of the graph's own element type. It stays null if no field is checked. Setting a value
		/// rewrites the checked fields through SetAxisFields.
		/// </summary>
		public string HorizontalField
		{
			get
			{
				if (m_horizontalField == null)
				{
					FieldCollection axisFieldNames = (FieldCollection)GraphElement.CheckedFields[GraphElement.ElementTypeId];
					if (axisFieldNames.Count > 0)
					{
						m_horizontalField = axisFieldNames[0].Label;
					}
				}
				return m_horizontalField;
			}
			set
			{
				m_horizontalField = value;
				SetAxisFields();
			}
		}
		public string VerticalField
		{
			get
			{
				if (m_verticalField == null)
				{
					FieldCollection axisFieldNames = (FieldCollection)GraphElement.CheckedFields[GraphElement.ElementTypeId];
					// The vertical default is the second checked field. For example, checked
					// [Flow, Pressure] gives horizontal "Flow" and vertical "Pressure".
					if (axisFieldNames.Count > 1 && axisFieldNames[1] != null)
					{
						m_verticalField = axisFieldNames[1].Label;
					}
				}
				return m_verticalField;
			}
			set
			{
				m_verticalField = value;
				SetAxisFields();
			}
		}

		public override string Label
		{
			get { return "GraphSeriesFields"; }
		}

		/// <summary>
		/// Returns image index 1 for result fields and 0 for other fields. Non-field nodes get 3
		/// for the common folder and 2 otherwise.
		/// </summary>
		public override int GetIndexOfImage(ITreeNodeModel anodeModel)
		{
			if (anodeModel.Identifier is IField)
			{
				if (anodeModel.Identifier is IResultField)
				{
					return 1;
				}
				return 0;
			}
			else 
			{
				if(anodeModel is CommonGraphOptionsTreeNodeModel)
				{
					return 3;				
				}
				return 2;
			}
		}
		
		/// <summary>
		/// For a leaf, CheckedFields is updated first, then parents are notified, then the twin
		/// folder is reset, so the refreshed nodes read the new state. For folder-like nodes, the
		/// change cascades to every child through SetChecked. Element nodes are ignored.
		/// </summary>
		protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
		{
			GraphOptionsTreeNodeModel graphOptionsNodeModel = (GraphOptionsTreeNodeModel)anodeModel;

			switch ((TreeNodeType)anodeModel.Type)
			{
				case TreeNodeType.Field:
					FieldSetChecked(graphOptionsNodeModel, aboolchecked);
					NotifyParentNodesSetChecked(graphOptionsNodeModel);
					SetCheckAssociatedNode(anodeModel);
					break;

				case TreeNodeType.Manager:
				case TreeNodeType.FieldsFolder:
				case TreeNodeType.Scenario:
					FolderSetChecked(graphOptionsNodeModel, aboolchecked);
					break;

				case TreeNodeType.Element:
					break;
			}
		}

		/// <summary>
		/// Resolves the cache key, with -1 for scenario managers, and builds the category map for
		/// that key on first use. It returns one folder per category, sorted by name, with the
		/// common folder inserted first when it has fields. Any other manager type throws
		/// NotImplementedException naming the type. An empty or absent map yields no folders.
		/// </summary>
		protected ITreeNodeModel[] NewFieldsFoldersFor(ITreeNodeModel parentNodeModel, IModelingElementManager elementManager)
		{
			ArrayList newFoldersNodeList = new ArrayList();

			if(m_DomainElementTypeIdToCategoryStringToFieldCollectionMap == null)
			{
				m_DomainElementTypeIdToCategoryStringToFieldCollectionMap = new Hashtable();
			}

			ArrayList categoryStringList = null;
			int elementType = 0;
			if ((elementManager) is IDomainElementManager)
			{
				elementType = ((IDomainElementManager)elementManager).DomainElementType().Id;
			}
			else if(elementManager is IScenarioManager)
			{
				elementType = -1;
			}
			else
			{
				string s = "null";
				if (elementManager != null)
				{
					s = elementManager.GetType().ToString();
				}
                throw new NotImplementedException("Graphing: Unexpected ElementManager type: " + s);
			}
				

			// The Hashtable indexer returns null for a missing key, so this tests whether the type
			// has been built yet.
			if (m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType] == null)
			{
				BuildCategoryStringToFieldCollectionMap(elementManager, elementType);
			}

			Hashtable categoryStringToFieldCollectionMap = (Hashtable)m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType];
			// The entry can still be null after building if no field qualified for any category.
			if (categoryStringToFieldCollectionMap != null && categoryStringToFieldCollectionMap.Count > 0)
			{
				IDictionaryEnumerator ienum = categoryStringToFieldCollectionMap.GetEnumerator();
				categoryStringList = new ArrayList(categoryStringToFieldCollectionMap.Count);
				while (ienum.MoveNext())
				{
					categoryStringList.Add(ienum.Key.ToString());
				}
				categoryStringList.Sort();				
			
				FieldCollection commonCategoryCollection = (FieldCollection)((Hashtable)m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType])[COMMONGRAPHFIELDSCATEGORY];
				if(commonCategoryCollection != null && commonCategoryCollection.Count > 0)
				{
					// The common label is removed so it is not also created as an ordinary folder,
					// since it is inserted separately below.
					categoryStringList.Remove(COMMONGRAPHFIELDSCATEGORY);
					// This flag drives the collapse logic in GetInitiallyExpanded.
					m_hasCommonCategory = true;
				}

				IDictionary<string, ITreeNodeModel> commonFields = new Dictionary<string, ITreeNodeModel>();
				for (int i = 0; i < categoryStringList.Count; i++)
				{
					var fCollection = (FieldCollection)((Hashtable)m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType])[(string)categoryStringList[i]];
					var newTreeNodeModel = new GraphOptionsTreeNodeModel((int)TreeNodeType.FieldsFolder, fCollection, categoryStringList[i].ToString(), parentNodeModel);
					newFoldersNodeList.Add(newTreeNodeModel);
				}
				commonCategoryCollection = (FieldCollection)((Hashtable)m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType])[COMMONGRAPHFIELDSCATEGORY];
					if(commonCategoryCollection != null && commonCategoryCollection.Count > 0)
					{
						// Index 0 matters: SetCheckAssociatedNode resets treeNode[0] on the
						// assumption that it is this common folder.
						newFoldersNodeList.Insert(0, new CommonGraphOptionsTreeNodeModel((int)TreeNodeType.FieldsFolder, commonCategoryCollection, COMMONGRAPHFIELDSCATEGORY, parentNodeModel, commonFields));
					}
			}	
			return (ITreeNodeModel[])newFoldersNodeList.ToArray(typeof(ITreeNodeModel));
		}

		/// <summary>
		/// Supported input fields of domain managers are cached per element type for the life of
		/// this model. The Show*Fields toggles do not clear this cache. Other managers are queried
		/// again on every call.
		/// </summary>
		protected virtual FieldCollection GetSupportedFields(IModelingElementManager elementManager)
		{
			if(m_supportedInputFieldsByElementType == null)
			{
				m_supportedInputFieldsByElementType = new HmIDToObjectHashtable();
			}

			if (elementManager is IDomainElementManager)
			{
				Int32 elementTypeID = ((IDomainElementManager) elementManager).DomainElementType().Id;
				if(!m_supportedInputFieldsByElementType.Contains(elementTypeID))
				{
					FieldCollection supportedFields = ((IDomainElementManager) elementManager).SupportedFields();
					m_supportedInputFieldsByElementType.Add(elementTypeID, supportedFields);					
				}
				return (FieldCollection)m_supportedInputFieldsByElementType[elementTypeID];
			}
			return elementManager.SupportedFields();
		}

		/// <summary>
		/// For domain managers, this caches SupportedResultFields plus the associated time-series
		/// fields per element type. Scenario managers are queried uncached. Any other manager
		/// yields null.
		/// </summary>
		protected virtual Syrofen.Support.Support.FieldCollection GetSupportedResultFields(Syrofen.Domain.IModelingElementManager elementManager)
		{
			if(m_supportedResultFieldsByElementType == null)
			{
				m_supportedResultFieldsByElementType = new HmIDToObjectHashtable();
			}

			if (elementManager is IDomainElementManager)
			{
				Int32 elementTypeID = ((IDomainElementManager) elementManager).DomainElementType().Id;
				if (!m_supportedResultFieldsByElementType.Contains(elementTypeID))
				{
					FieldCollection supportedResultFields = ((IDomainElementManager) elementManager).SupportedResultFields(); 
					// The time-series fields are gathered once, on the first call for the type, so
					// they reflect the element selection at that moment.
					supportedResultFields.AddRange(GetAssociatedTimeSeriesDataFields(elementManager));
					m_supportedResultFieldsByElementType.Add(elementTypeID,supportedResultFields);
				}
				return (FieldCollection)m_supportedResultFieldsByElementType[elementTypeID];
			}
			else if (elementManager is IScenarioManager)
			{
				return ((IScenarioManager) elementManager).SupportedResultFields();
			}
			return null;
		}
		/// <summary>
		/// Returns an empty array for non-domain managers and for data sets without time-series
		/// support. Otherwise it yields one graphable field per time-series record filed under this
		/// element type. A record qualifies when it is tied to no element or to an element selected
		/// in the graph.
		/// </summary>
		protected IField[] GetAssociatedTimeSeriesDataFields(IModelingElementManager elementManager)
		{
			var domainElementManager = elementManager as IDomainElementManager;
			if (domainElementManager == null)
			{
				return new IField[0];
			}
			ArrayList fieldList = new ArrayList();
			var domainElementTypeId = domainElementManager.DomainElementType().Id;

			if (!IsTimeSeriesSupported(domainElementManager))
			{
				return new IField[0];
			}
			var  timeseriesManager = domainElementManager.DomainDataSet.SupportElementManager((int)SupportElementTypeEnum.TimeSeriesElementManager);

			IField timeSeriesDomainElementTypeIDField = timeseriesManager.SupportElementField("TimeSeries_DomainElementType");
			FilterContextCollection filterContextCollection = new FilterContextCollection();
			filterContextCollection.Add(timeSeriesDomainElementTypeIDField, ComparisonOperator.EqualTo, domainElementTypeId);

			// The ID collection is disposed when the loop ends, including when an exception
			// escapes it.
			using (var elementIDCollection = timeseriesManager.SelectElementIDs(new SortContextCollection(), filterContextCollection))
			{
				var dataTimeSeriesCollectionField = (ICollectionField)timeseriesManager.SupportElementField("DataTimeSeries");
				IField associatedFieldField = timeseriesManager.SupportElementField("TimeSeries_AssociatedField");
				IField associatedResultRecordField = timeseriesManager.SupportElementField("TimeSeries_AssociatedResultRecord");

				for (int i = 0; i < elementIDCollection.Count; i++)
				{
					int thisElementID = elementIDCollection[i];

					IField timeSeriesDomainElementID = timeseriesManager.SupportElementField("TimeSeries_DomainElementID");
					var domainElementID = timeSeriesDomainElementID.GetValue(thisElementID);
					// A non-integer value is treated as 0, meaning a series tied to no element,
					// which is always included.
					var thisDomainElementID = domainElementID is int ? (int)domainElementID : 0;

					if (thisDomainElementID == 0 ||
						GraphElement.IsElementSelected(domainElementTypeId, thisDomainElementID))
						{
						// Any failure while building one series, including the IUnitizedField
						// cast, is logged and shown as a warning with that series' label. Only
						// that series is skipped.
						try
						{
							var listCollectionManager = (ICollectionFieldListManager)dataTimeSeriesCollectionField.GetValue(thisElementID);

							IField dataTimeSeriesListField = listCollectionManager.Field("DataTimeSeries_Data");
							string associatedField = (string)associatedFieldField.GetValue(thisElementID);
							string associatedResultRecord = (string)associatedResultRecordField.GetValue(thisElementID);
							IField associatedDataField = domainElementManager.ResultField(associatedField, associatedResultRecord);

							fieldList.Add(new GraphableUnitizedTimeSeriesDataField(dataTimeSeriesListField, (IUnitizedField)associatedDataField, timeseriesManager, thisElementID));
						}
						catch (Exception ex)
						{
							TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetAssociatedTimeSeriesDataFields", ex);
							IField labelField = timeseriesManager.ModelingElementField("Label");
							ShowWarning(TextManager.Current["TimeSeriesInvalid", (string)labelField.GetValue(thisElementID)]);
						}
					}
				}
			}

			return (IField[])fieldList.ToArray(typeof(IField));
		}

		protected NumericPresentationManager NumericPresentationManager
		{
			get {return m_npm;}
		}

		/// <summary>
		/// Per-element-type caches of supported result and input fields, created on first use.
		/// </summary>
		private IHmIDToObjectDictionary m_supportedResultFieldsByElementType;
		private IHmIDToObjectDictionary m_supportedInputFieldsByElementType;

		protected GraphDefaultsManager GraphDefaultsManager { get; private set; }

		protected string LocalUserSettingsDirectory { get; private set; }

        /// <summary>
        /// A field can appear both in the common folder and in its own category folder. After it is
        /// checked in one of them, this resets the other folder so its check boxes redraw. From the
        /// common folder, it matches the sibling whose label equals the field's trimmed category.
        /// From a category folder under a domain root, it resets the first child, but only when the
        /// cache holds a common category for that type.
        /// </summary>
        private void SetCheckAssociatedNode(ITreeNodeModel anodeModel)
        {
            GraphOptionsTreeNodeModel graphOptionsNodeModel = (GraphOptionsTreeNodeModel)anodeModel;
            GraphOptionsTreeNodeModel parent = ((GraphOptionsTreeNodeModel)graphOptionsNodeModel.ParentTreeNodeModel).ParentTreeNodeModel as GraphOptionsTreeNodeModel;

            if (graphOptionsNodeModel.ParentTreeNodeModel is CommonGraphOptionsTreeNodeModel)
            {
                var identifier = (IField)anodeModel.Identifier;
                // Trimming here produces the same label form that NewFieldsFoldersFor gives the
                // folders.
                string categoryString = TrimCategoryLabel(identifier.Category);

                foreach (ITreeNodeModel childNode in this.GetChildTreeNodeModels(parent))
                {
                    var childNodeModel = childNode as GraphOptionsTreeNodeModel;
                    if (childNodeModel.Label == categoryString)
                    {
                        OnTreeNodeChanged(GetNodeModelPath(childNodeModel), TreeNodeChangedType.Reset);
                        return;
                    }
                }
            }
            else if (parent != null)
            {
                IDomainElementManager elementManager = parent.Identifier as IDomainElementManager;
				if( elementManager != null)
				{
					Int32 elementType = elementManager.DomainElementType().Id;
					if( m_DomainElementTypeIdToCategoryStringToFieldCollectionMap.ContainsKey(elementType) && ((Hashtable)m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType]).ContainsKey(COMMONGRAPHFIELDSCATEGORY))
					{
						ITreeNodeModel[] treeNode = GetChildTreeNodeModels(parent);
						OnTreeNodeChanged(GetNodeModelPath(treeNode[0]), TreeNodeChangedType.Reset);
						return;
					}
				}
			}
            return;

        }
        /// <summary>
        /// Only acts when the graph's element type is non-negative and both axis names are set. It
        /// then empties every checked-field collection and gives the graph's own type exactly two
        /// entries, horizontal then vertical, matching the [0] and [1] order the getters read.
        /// Names are looked up in m_fieldsList, which is only assigned by GetFieldsList, so that
        /// must have run first. A name absent from it adds null.
        /// </summary>
        private void SetAxisFields()
        {
            int elementType = GraphElement.ElementTypeId;
            if (elementType >= 0)
            {
                if (m_horizontalField != null && m_verticalField != null)
                {
					IDictionaryEnumerator eCheck = GraphElement.CheckedFields.GetEnumerator();
					while(eCheck.MoveNext())
					{
						FieldCollection fieldList = (FieldCollection)eCheck.Value;
						fieldList.Clear();
						if ((int)eCheck.Key == elementType)
						{
							fieldList.Add((IField)m_fieldsList[m_horizontalField]);
							fieldList.Add((IField)m_fieldsList[m_verticalField]);
						}
					}
                }
                else
                    return;
            }
            else
                return;
        }
        /// <summary>
        /// Builds one leaf per field, in collection order, labelled with the field's Label.
        /// </summary>
        private ITreeNodeModel[] NewFieldNodesFor(ITreeNodeModel parentNodeModel, FieldCollection fields)
        {
            int fieldsCount = fields.Count;
            ITreeNodeModel[] newFieldsNodes = new ITreeNodeModel[fields.Count];
            for (int i = 0; i < fieldsCount; i++)
            {
                IField newField = fields[i];
                newFieldsNodes[i] = new GraphOptionsTreeNodeModel((int)TreeNodeType.Field, newField, newField.Label, parentNodeModel);
            }
            return newFieldsNodes;
        }

        /// <summary>
        /// Finds the CheckedFields entry for the leaf's element type, with -1 for non-domain roots.
        /// Checking appends without testing for an existing entry. Unchecking removes only the
        /// first field with a matching Id. If no entry has the key, nothing changes.
        /// </summary>
        private void FieldSetChecked(GraphOptionsTreeNodeModel anodeModel, bool aboolchecked)
        {
            IField checkedField = (IField)(anodeModel).Identifier;

            int elementTypeID = -1;

            IModelingElementManager imanager = (IModelingElementManager)((GraphOptionsTreeNodeModel)anodeModel.ParentTreeNodeModel).ParentTreeNodeModel.Identifier;
            if (imanager is IDomainElementManager)
            {
                elementTypeID = ((IDomainElementManager) imanager).DomainElementType().Id;
            }	

           
				IDictionaryEnumerator eCheck = GraphElement.CheckedFields.GetEnumerator();
				
				while(eCheck.MoveNext())
				{
					if ((int)eCheck.Key == elementTypeID)
					{
						FieldCollection fields = (FieldCollection)eCheck.Value;
						if (aboolchecked)
						{
							fields.Add(checkedField);
						}
						else
						{
							for (Int32 i=0; i < fields.Count; i++)
							{
								if (fields[i].Id == checkedField.Id)
								{
									fields.RemoveAt(i);
									break;
								}
							}
						}
					}
				}
		}
            
        /// <summary>
        /// Each child goes through SetChecked, so nested folders cascade down to every leaf.
        /// </summary>
        private void FolderSetChecked(GraphOptionsTreeNodeModel anodeModel, bool aboolchecked)
        {
            ITreeNodeModel[] nodes = GetChildTreeNodeModels(anodeModel);

            foreach (ITreeNodeModel node in nodes)
            {
                SetChecked(node, aboolchecked);
            }
        }
        #region Generate Common Graph Category Folder
		/// <summary>
		/// Gathers result fields first and then input fields, each only when its show flag is on,
		/// and sorts them with GraphFieldComparer. The common category is filled by resolving the
		/// saved names for this element type. Unresolved names are skipped. Each Real field with a
		/// non-empty trimmed category is then appended to that category's collection, so folder
		/// contents keep the sorted order.
		/// </summary>
		private void BuildCategoryStringToFieldCollectionMap(IModelingElementManager elementManager, int elementType)
		{
            FieldCollection fieldCollection = new FieldCollection();

			if (GraphElement.GraphElementManager.ShowResultsFieldsInGraphOptions)
			{
				fieldCollection.AddRange(GetSupportedResultFields(elementManager));
			}
			if (GraphElement.GraphElementManager.ShowInputFieldsInGraphOptions)
			{
                fieldCollection.AddRange(GetSupportedFields(elementManager));
			}

            // now convert FieldCollection to IField[]
            IField[] sortedFieldCollection = new IField[fieldCollection.Count];
			int numIndex = 0;
            FieldCollection.IFieldCollectionEnumerator iter = fieldCollection.GetEnumerator();
            while (iter.MoveNext())
            {
                sortedFieldCollection.SetValue(iter.Current, numIndex++);
            }
			Array.Sort(sortedFieldCollection, new GraphFieldComparer());

			IDictionary<string, IDictionary<string, IField>> commonCategories = new Dictionary<string, IDictionary<string, IField>>();

			if (CommonGraphFields.ElementTypeToFieldNamesMap != null && CommonGraphFields.ElementTypeToFieldNamesMap.Count > 0)
			{
				IList commonFieldNamesList = (IList)this.CommonGraphFields.ElementTypeToFieldNamesMap[elementType];

				// The entry must have exactly two lists, names and type names, as SaveDefaults
				// writes them.
				if (commonFieldNamesList != null && commonFieldNamesList.Count == 2)
				{
					IList commonFieldNames = (IList)commonFieldNamesList[0];
					IList commonFieldElementTypes = (IList)commonFieldNamesList[1];

					if (m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType] == null)
					{
						m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType] = new Hashtable();
					}

					for (int i = 0; i < commonFieldNames.Count; i++)
					{
						string fieldName = (string)commonFieldNames[i];
						// Names and type names are paired by index.
						string fieldElementType = (string)commonFieldElementTypes[i];

						IField commonField = null;
						if (elementManager is IDomainElementManager)
						{
							commonField = ((IDomainElementManager)elementManager).ResultField(fieldName, fieldElementType);
						}
						else if (elementManager is IScenarioManager)
						{
							commonField = ((IScenarioManager)elementManager).ResultField(fieldName, fieldElementType);
						}

						if (commonField != null)
						{
							if (((Hashtable)m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType])[COMMONGRAPHFIELDSCATEGORY] == null)
							{
								((Hashtable)m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType])[COMMONGRAPHFIELDSCATEGORY] = new FieldCollection();
							}
							((FieldCollection)((Hashtable)m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType])[COMMONGRAPHFIELDSCATEGORY]).Add(commonField);
							
							var category = TrimCategoryLabel(commonField.Category);
							if (!commonCategories.ContainsKey(category))
							{
								commonCategories.Add(category, new Dictionary<string, IField>());							
							}			

							// A name listed twice in one category keeps its last entry.
							commonCategories[category][commonField.Name] = commonField;
						}
					}
				}
			}
			
			for (int i = 0; i < sortedFieldCollection.Length; i++)
			{
				IDomainField currentField = (IDomainField)sortedFieldCollection[i];
				// An exception while reading a field's data type or category is swallowed, so that
				// field is simply left out.
				try
				{
					// Only fields with the Real data type are placed in category folders.
					if (currentField.FieldDataType == FieldDataType.Real)
					{
						String categoryString = TrimCategoryLabel(currentField.Category);

						// Fields whose trimmed category is empty, including a null category, get
						// no folder.
						if (categoryString != string.Empty)
						{
							if (m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType] == null)
							{
								m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType] = new Hashtable();
							}

							if (((Hashtable)m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType])[categoryString] == null)
							{
								((Hashtable)m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType])[categoryString] = new FieldCollection();
							}

							((FieldCollection)((Hashtable)m_DomainElementTypeIdToCategoryStringToFieldCollectionMap[elementType])[categoryString]).Add(currentField);
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Strips leading spaces, then leading '&lt;', then trailing '&gt;', and maps null to an
		/// empty string. For example, " &lt;Flow&gt;" becomes "Flow", while "&lt; Flow&gt;" becomes
		/// " Flow" because the space is only trimmed before the '&lt;'.
		/// </summary>
		protected string TrimCategoryLabel(string orginalLabel)
		{
			var label = orginalLabel;
			if (label != null)
			{
				label = label.TrimStart(' ');
				label = label.TrimStart('<');
				label = label.TrimEnd('>');
			}
			else
			{
				label = string.Empty;
			}
			return label;
		}

		#endregion

        /// <summary>
        /// Walks the tree from the given node. Leaves are stored by label, with later duplicates
        /// overwriting earlier ones, and time-series leaves are included only when requested.
        /// Manager and folder nodes recurse. Element nodes and any other types add nothing.
        /// </summary>
        private void FindFieldsRecursive(ITreeNodeModel treeNodeModel, IDictionary fieldsList, bool includeTimeSeriesFields)
		{
			switch ((TreeNodeType)treeNodeModel.Type)
			{
				case TreeNodeType.Field:
					var currentField = (IField)treeNodeModel.Identifier;

					if (currentField is IGraphableUnitizedTimeSeriesDataField)
					{
						if (includeTimeSeriesFields)
						{
							fieldsList[currentField.Label] = currentField;
						}
					}
					else
					{
						fieldsList[currentField.Label] = currentField;
					}
					break;
				case TreeNodeType.Manager:
				case TreeNodeType.FieldsFolder:
					ITreeNodeModel[] childTreeNodeModels = GetChildTreeNodeModels(treeNodeModel);
					for (int i=0; i < childTreeNodeModels.Length; i++)
					{
						FindFieldsRecursive(childTreeNodeModels[i], fieldsList, includeTimeSeriesFields);
					}
					break;
				case TreeNodeType.Element:
					break;
			}
		}
		/// <summary>
		/// Time-series fields are offered only when the data set type defines the time-series
		/// support element type.
		/// </summary>
		private bool IsTimeSeriesSupported(IDomainElementManager domainElementManager)
		{
			var domainDataSetType = domainElementManager.DomainDataSet.DomainDataSetType();
			return domainDataSetType.SupportElementTypeExists((int)SupportElementTypeEnum.TimeSeriesElementManager);
		}

		/// <summary>
		/// Maps element-type id to a Hashtable of category label to FieldCollection. It is null
		/// until the first expansion and set back to null by the Show*Fields methods.
		/// </summary>
		private Hashtable m_DomainElementTypeIdToCategoryStringToFieldCollectionMap;
		private bool m_hasCommonCategory = false;
		/// <summary>
		/// Resolved once at construction. It serves both as the hash key and as the label of the
		/// common folder.
		/// </summary>
		private string COMMONGRAPHFIELDSCATEGORY = TextManager.Current["CommonGraphFieldsCategory"];
		/// <summary>
		/// Maps field label to field, rebuilt by each GetFieldsList call and read by SetAxisFields.
		/// </summary>
		private IDictionary m_fieldsList;
		/// <summary>
		/// The axis field labels stay null until they are set or defaulted by their getters.
		/// </summary>
		private string m_horizontalField;
		private string m_verticalField;
		private NumericPresentationManager m_npm;
	}
}
