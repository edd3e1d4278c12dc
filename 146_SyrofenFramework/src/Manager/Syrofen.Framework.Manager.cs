using System;
using System.Collections;
using Syrofen.Support.Support;
using System.Security.Permissions;
using Syrofen.Support.Library;
using System.ComponentModel;
using Syrofen.Support.Storage;
using Syrofen.Domain;
using System.Collections.Generic;

namespace Syrofen.Framework.Manager
{
	/// <summary>
	/// Defines which fields and categories the property panel shows for one element type, built
	/// from the fields that element type supports plus a few workspace-only fields. Most other
	/// element members are stubs that return fixed values.
	/// </summary>
	public class WorkspacePropertyGridCustomization : IWorkspacePropertyGridCustomization
	{
		#region Constructors

		/// <summary>
		/// With autoLoad false, or when the delegate is null, no categories are built until Refresh
		/// is called. The delegate is invoked on every use, so the data set it returns is never
		/// cached here.
		/// </summary>
		public WorkspacePropertyGridCustomization(int elementTypeID, GetDomainDataSetDelegate domainDataSetDelegate, IModelingElementManager manager, bool autoLoad)
		{
			m_intElementTypeID = elementTypeID;
			m_domainDataSetDelegate = domainDataSetDelegate;
			m_manager = manager;

			if (this.DomainDataSet != null && autoLoad)
			{
				AutoLoadData();
			}
		}
		#endregion

		#region Public Properties
		public IModelingElementManager Manager
		{
			get
			{
				return m_manager;
			}
		}
		
		public FieldCollection SupportedFields()
		{
			throw new NotSupportedException();
		}

		public void Refresh()
		{
			FieldCollection fieldsDesired = new FieldCollection();

			// Any field whose name ends in "Count" is dropped, which would also drop a user field
			// that only happens to end that way.
			FieldCollection elementFields = this.DomainDataSet.Invoke().DomainElementManager(this.ElementTypeID).SupportedFields();

			//We'll start by adding all the fields available in the domainDataSet
			for (int i = 0; i < elementFields.Count; i++)
			{
				IField fld = elementFields[i];
				//exclude the fields that aren't useful in the Workspace Property Grid
				if (!fld.Name.EndsWith("Count"))
				{
					fieldsDesired.Add(fld);
				}
			}

			// AddCustomField returns null for element types that carry no such field, so each
			// result is checked before it is added.
			IField field = AddCustomField("ControlsCollection");

			if (field != null)
				fieldsDesired.Add(field);

			IField field1 = AddCustomField("ElementMessages");

			if (field1 != null)
				fieldsDesired.Add(field1);

			//Add the External Reference Count Field
			fieldsDesired.Add(AddCustomField("ExternalReferenceCountField"));

			IField field2 = AddCustomField("NodeReversalField");

			if (field2 != null)
				fieldsDesired.Add(field2);

			//Add any Result Fields supported by the element.
			fieldsDesired.AddRange(this.DomainDataSet.Invoke().DomainElementManager(this.ElementTypeID).SupportedResultFields());

			// The name to category map is seeded from categories that already exist, so a refresh
			// merges into them instead of creating duplicates.
			ModelingElementCollection categoryList = CategoryManager.Elements();
			IDictionary categoryMap = new System.Collections.Hashtable(categoryList.Count);

			for (int i = 0; i < categoryList.Count; i++)
			{
				//In the rare situation that two workspace categories are created with the same name, need to check that the dictionary doesn't already
				//contain this category name
				if (!categoryMap.Contains(((IWorkspaceCategory)categoryList[i]).Name))
				{
					categoryMap.Add(((IWorkspaceCategory)categoryList[i]).Name, categoryList[i]);
				}
			}
			bool boolCategoriesAdded = false;
			for (int i = 0; i < fieldsDesired.Count; i++)
			{
				IField field3 = fieldsDesired[i];
				string sCategoryName = field3.Category;
				// Standard field types take their category from the field type. User-defined types
				// take it from the field itself, and workspace fields from their own CategoryName.
				if (field3 is IDomainField)
				{
					sCategoryName = ((IDomainField)field3).FieldType.Category;
					//If this is a user-defined fieldType, the relevent category is stored in the 
					//field's Category
					if (!((IDomainField)field3).FieldType.IsStandardType)
					{
						sCategoryName = field3.Category;
					}
				}
				//This is a Workspace Field added by the IWorkspacePropertyGridCustomizationManager
				else if (field3 is IWorkspaceField)
				{
					sCategoryName = ((IWorkspaceField)field3).CategoryName;
				}

				// A category not yet in the map gets its field added with no ExcludeField check.
				// Only fields going into categories already in the map are filtered through
				// ExcludeField.
				if (!categoryMap.Contains(sCategoryName))
				{
					int intCategoryID = 0;
					if (!CategoryManager.CategoryExists(sCategoryName))
					{
						intCategoryID = CategoryManager.AddCategory(sCategoryName);
						boolCategoriesAdded = true;
					}
					else
					{
						intCategoryID = CategoryManager.CategoryID(sCategoryName);
					}
					//Is it possible that another category went in with the name sCategory, but with a different Name/ID pair?
					//Need to verify.
					int intVerified = (CategoryManager as WorkspaceCategoryManager).Verify(sCategoryName, intCategoryID);
					if (intVerified != -1 && intVerified != intCategoryID)
					{
						intCategoryID = intVerified;
					}

					if (!CategoryManager.HasField(intCategoryID, field3))
					{
						CategoryManager.AddField(intCategoryID, field3);
					}
					categoryMap.Add(sCategoryName, CategoryManager.Element(intCategoryID));
				}
				else
				{
					//sCategory is listed in the categoryMap
					//Need to check for excluded fields
					//Before we combine this field with the ones in the existing Workspace Category

					if (!CategoryManager.HasField((categoryMap[sCategoryName] as IModelingElement).Id, field3))
					{
						if (ExcludeField(field3.Name) == false)
						{
							CategoryManager.AddField((categoryMap[sCategoryName] as IModelingElement).Id, field3);
						}
					}
				}
			}

			// Sorting happens only when new categories were created, so a refresh that adds none
			// leaves the user's category order alone.
			if (boolCategoriesAdded)
			{
				CategoryManager.Sort();
			}

			// Per-field On flags from UpdatedFields are applied only after cleanup, so they land
			// on the categories that survive it.
			CategoryManager.CleanUpCategories();

			//Now we need To sync any fields that have been manually turned off for display with this refresh

			this.UpdateFields();
		}

		public int ElementTypeID
		{
			get
			{
				return m_intElementTypeID;
			}
		}

		public IWorkspaceCategoryManager CategoryManager
		{
			get
			{
				// Created on first use so that it binds to the data set delegate already stored by
				// the constructor.
				if (m_categoryManager == null)
				{
					m_categoryManager = new WorkspaceCategoryManager(this.DomainDataSet);
				}
				return m_categoryManager;
			}
		}

		#endregion
		#region IModelingElement stub members
		//The other operations are not implemented, as these WorkspacePropertyGridCustomization objects serve only to serve the purpose of defining the
		//fields and categories that we expect to show up in the Workspace Property Grid. In other words, they exist only to enforce what fields are available

		public int Id
		{
			// The ID is the element type ID, which is also the key the manager stores this
			// customization under.
			get
			{
				return this.ElementTypeID;
			}
		}


		public ModelingElementType ModelingElementType
		{
			get
			{
				return ModelingElementType.Unknown;
			}
		}

		public string Notes
		{
			get
			{
				return null;
			}
			set
			{
			}
		}
		#endregion

		#region IEditLabeled Support in the UI
		public string Label
		{
			get
			{
				// The label is a localized string keyed by the element type's standard name, so it
				// cannot be set and the setter ignores values.
				return Syrofen.Support.Support.TextManager.Current[Syrofen.Domain.StandardDomainElementTypeName.GetStandardDomainElementTypeName(this.ElementTypeID)];
			}
			set
			{
			}
		}
		#endregion

		#region IWorkspacePropertyGridCustomization
		public bool Expanded
		{
			get
			{
				return m_boolExpanded;
			}

			set
			{
				m_boolExpanded = value;
			}
		}

		public bool On
		{
			get
			{
				return m_boolOn;
			}

			set
			{
				m_boolOn = value;
			}
		}

		/// <summary>
		/// Maps each workspace field to an int. Only the key's Category, Name and On are read, and
		/// the map is emptied after every Refresh.
		/// </summary>
		public IDictionary<IWorkspaceField, int> UpdatedFields
		{
			get
			{
				if (m_updatedFieldMap == null)
				{
					m_updatedFieldMap = new Dictionary<IWorkspaceField, int>();
				}

				return m_updatedFieldMap;
			}
		}

		/// <summary>
		/// Copies each pending On flag onto the matching field by name within that field's
		/// category. If the category is missing, the entry is skipped but still cleared.
		/// </summary>
		private void UpdateFields()
		{
			if (this.UpdatedFields.Count > 0)
			{
				foreach (KeyValuePair<IWorkspaceField, int> pair in this.UpdatedFields)
				{
					int intCategoryID = CategoryManager.CategoryID(pair.Key.Category);
					IWorkspaceCategory category = (IWorkspaceCategory)CategoryManager.Element(intCategoryID);
					if (category != null)
					{
						for (int i = 0; i < category.Fields.Count; i++)
						{
							IWorkspaceField field = (IWorkspaceField)category.Fields[i];

							if (field.Name == pair.Key.Name)
							{
								field.On = pair.Key.On;
								break;
							}
						}
					}
				}
			}
			this.UpdatedFields.Clear();
		}
		#endregion IWorkspacePropertyGridCustomization

		#region Private Methods

		/// <summary>
		/// Builds categories from scratch: known fields minus geometry fields, then custom and
		/// result fields, grouped by category and added in alphabetical order.
		/// </summary>
		private void AutoLoadData()
		{
			//Let's get all of the Parameters and Fields that apply to this element TypeID
			IDomainElementManager domainManager = this.DomainDataSet.Invoke().DomainElementManager(this.ElementTypeID);
			//This is every field that we'll use in the Workspace Property Grid. We start by adding all the fields available in the domainDataSet
			FieldCollection fieldsDesired = new FieldCollection();
			fieldsDesired.AddRange(domainManager.SupportedFields());

			//Next we have to remove any invalid fields from the fieldsDesired.

			//If this element is a LayeredTrackObject (e.g. a link) we need to strip out the HMIGeometry fields

			DomainElementShapeType shapeType = domainManager.DomainElementType().DomainElementShapeType();
			HmIDCollection indicesToRemove = new HmIDCollection();

			FieldCollection additionalFields = new FieldCollection();
			for (int i = 0; i < fieldsDesired.Count; i++)
			{
				// HMIGeometry is dropped only for track, track point and null shapes.
				// HMIGeometryOpenNumberModified is always dropped.
				IField currentField = fieldsDesired[i];

				switch (currentField.Name)
				{
					case "HMIGeometry":
						if (shapeType == DomainElementShapeType.LayeredTrack || shapeType == DomainElementShapeType.TrackPoint || shapeType == DomainElementShapeType.Null)
						{
							//Remember the indices to remove
							indicesToRemove.Add(i);
						}

						break;
					case "HMIGeometryOpenNumberModified":
						//Remember the indices to remove
						indicesToRemove.Add(i);
						break;

				}
			}

			//Now go through the elements that need to be removed

			if (indicesToRemove.Count > 0)
			{
				//sort the indices as numbers
				indicesToRemove.Sort();
				//Remove the elements - will start with the highest element (do this by counting down)
				for (int i = indicesToRemove.Count - 1; i > -1; i--)
				{
					fieldsDesired.RemoveAt(indicesToRemove[i]);

				}
			}

			//Add in any unClassified fields
			if (additionalFields.Count > 0)
			{
				fieldsDesired.AddRange(additionalFields);
			}

			IField field = AddCustomField("ControlsCollection");

			if (field != null)
				fieldsDesired.Add(field);

			//Add the External Reference Count Field
			fieldsDesired.Add(AddCustomField("ExternalReferenceCountField"));

			//Add any Result Fields supported by the element. This done after the ExternalReferenceCountField 
			fieldsDesired.AddRange(domainManager.SupportedResultFields());

			IField nodeField = AddCustomField("NodeReversalField");

			if (nodeField != null)
				fieldsDesired.Add(nodeField);

			//Use a hashtable to keep track of all the categories and their fields
			IDictionary categoryHash = new System.Collections.Hashtable(fieldsDesired.Count);
			ArrayList categoriesInUse = new ArrayList(fieldsDesired.Count);

			//Now we need to parse through all the fields
			for (int i = 0; i < fieldsDesired.Count; i++)
			{
				IField currentField = fieldsDesired[i];
				if (!currentField.Name.EndsWith("Count"))
				{
					//The category could come from the original field, or from the fieldType
					string categoryName = currentField.Category;
					if (currentField is IDomainField)
					{
						categoryName = ((IDomainField)currentField).FieldType.Category;
						//If this is a user-defined fieldType, the relevent category is stored in the 
						//field's Category
						if (!((IDomainField)currentField).FieldType.IsStandardType)
						{
							categoryName = currentField.Category;
						}
					}

					//If this category is new, add it to the presentation order list

					if (!categoryHash.Contains(categoryName))
					{
						categoryHash.Add(categoryName, new FieldCollection());
						//Add the category name to the categoriesInUse List
						categoriesInUse.Add(categoryName);
					}
					FieldCollection fields = (FieldCollection)categoryHash[categoryName];

					fields.Add(currentField);
				}
			}

			//Now sort the categoriesInUse list in alphabetical order, so we can add them in 
			categoriesInUse.Sort();

			//Now loop through the sorted categories in use
			for (int i = 0; i < categoriesInUse.Count; i++)
			{
				//grab out the current category
				String category = (string)categoriesInUse[i];
				FieldCollection fields = (FieldCollection)categoryHash[category];

				//Add the Category
				int categoryID = this.CategoryManager.AddCategory(category);
				//Add the fields
				for (int j = 0; j < fields.Count; j++)
				{
					this.CategoryManager.AddField(categoryID, fields[j]);
				}
			}
		}

		/// <summary>
		/// The same filters AutoLoadData applies: the "Count" suffix and both geometry fields.
		/// </summary>
		private bool ExcludeField(string fieldName)
		{
			if (fieldName.EndsWith("Count"))
			{
				return true;
			}

			if (fieldName == "HMIGeometry" || fieldName == "HMIGeometryOpenNumberModified")
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Builds workspace-only fields for the given name. Each kind has its own fixed high ID,
		/// and each is gated to particular element type IDs where the switch lists them.
		/// </summary>
		private IField AddCustomField(string fieldName)
		{
			switch (fieldName)
			{
				case "NodeReversalField":
					switch (this.ElementTypeID)
					{
						case 3:
						case 4:
						case 10:
						case 14:
						case 69:
						case 603:
							return new WorkspaceField(0, 2147483642, "NodeReversalField", Syrofen.Support.Support.TextManager.Current["NodeReversalField"]
								, "IdahoPipe", Syrofen.Support.Support.TextManager.Current["domainStandardFieldsCategory"], string.Empty, string.Empty, string.Empty, "domainStandardFieldsCategory", -1, null);
					}
					break;
				case "ExternalReferenceCountField":
					return new WorkspaceField(0, 2147483643, "ExternalReferenceCountField", Syrofen.Support.Support.TextManager.Current["externalReferences", new string[0]]
						, this.DomainDataSet.Invoke().DomainElementManager(this.ElementTypeID).DomainElementType().Name, Syrofen.Support.Support.TextManager.Current["domainStandardFieldsCategory"], string.Empty, string.Empty, string.Empty, "domainStandardFieldsCategory", -1, null);
				case "ControlsCollection":
					switch (this.ElementTypeID)
					{
						case 12:
						case 13:
						case 14:
						case 52:
						case 53:
						case 54:
						case 55:
						case 56:
						case 60:
						case 61:
						case 62:
						case 64:
						case 65:
						case 66:
						case 68:
						case 69:
						case 302:
						case 308:
						case 700:

							// Type 14 is in the list, but it gets no controls field when the data
							// set type's name is "ixsaliodataset", compared case-insensitively.
							if (this.ElementTypeID == 14
								&& this.DomainDataSet.Invoke().DomainDataSetType().Name.ToLowerInvariant() == "ixsaliodataset")
							{
								return null;
							}

							return new WorkspaceField(0, 2147483645, "ControlsCollection", Syrofen.Support.Support.TextManager.Current["ControlsCollection"]
								, this.DomainDataSet.Invoke().DomainElementManager(this.ElementTypeID).DomainElementType().Name, Syrofen.Support.Support.TextManager.Current["OperationalControlsCategory"], string.Empty, string.Empty, string.Empty, "OperationalControlsCategory", -1, null);
						default:
							return null;
					}
				case "ElementMessages":
					return new WorkspaceField(0, 2147483641, "ElementMessages", Syrofen.Support.Support.TextManager.Current["ElementMessages"],
						this.DomainDataSet.Invoke().DomainElementManager(this.ElementTypeID).DomainElementType().Name, Syrofen.Support.Support.TextManager.Current["ResultsCategory"], string.Empty, string.Empty, string.Empty, "ResultsCategory", -1, null);
			}
			return null;
		}

		private GetDomainDataSetDelegate DomainDataSet
		{
			get
			{
				return m_domainDataSetDelegate;
			}
		}
		#endregion

		#region Private members
		private GetDomainDataSetDelegate m_domainDataSetDelegate;
		private int m_intElementTypeID;
		private IWorkspaceCategoryManager m_categoryManager = null;
		private IModelingElementManager m_manager;
		private bool m_boolExpanded = false;
		private bool m_boolOn = true;
		private IDictionary<IWorkspaceField, int> m_updatedFieldMap;
		#endregion
	}

	/// <summary>
	/// Holds one customization per element type ID. DomainElementTypeIDs keeps the order in which
	/// they were added, which is the order Elements returns them in.
	/// </summary>
	public class WorkspacePropertyGridCustomizationManager : IWorkspacePropertyGridCustomizationManager
	{
		#region Constructors
		public WorkspacePropertyGridCustomizationManager(GetDomainDataSetDelegate domainDataSetDelegate)
																		  
		{
			m_domainDataSetDelegate = domainDataSetDelegate;
		}

		#endregion
		#region IModelingElement members
		public void Delete(int id)
		{
			if (this.Exists(id))
			{
				CustomizationMap.Remove(id);
				for (int i = DomainElementTypeIDs.Count - 1; i >= 0; i--)
				{
					if (DomainElementTypeIDs[i] == id)
					{
						DomainElementTypeIDs.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// Plain Add is refused because a customization needs an element type ID; use
		/// AddPropertyGridCustomization.
		/// </summary>
		public int Add()
		{
			throw new InvalidOperationException("Must use the AddPropertyGridCustomization method");
		}
		#endregion

		#region IWorkspacePropertyGridCustomizationManager members
		/// <summary>
		/// Adding an ID that already exists does nothing and returns the same ID, so calls can be
		/// repeated without side effects.
		/// </summary>
		public int AddPropertyGridCustomization(int elementTypeID, bool autoLoad)
		{
			if (!this.Exists(elementTypeID))
			{
				CustomizationMap.Add(elementTypeID, new WorkspacePropertyGridCustomization(elementTypeID, this.DomainDataSetDelegate, this, autoLoad));
				DomainElementTypeIDs.Add(elementTypeID);
			}

			return elementTypeID;
		}

		public bool ElementTypeDefined(int elementTypeID)
		{
			return CustomizationMap.Contains(elementTypeID);
		}
		#endregion


		#region IListManager members

		public FieldCollection SupportedFields()
		{
			return new FieldCollection();
		}


		public IWorkspacePropertyGridCustomization CustomizationFor(int elementTypeID)
		{
			if (!this.ElementTypeDefined(elementTypeID))
			{
				return null;
			}
			return (IWorkspacePropertyGridCustomization)CustomizationMap[elementTypeID];

		}
		#endregion

		#region IModelingElementManager members
		/// <summary>
		/// Iterates the live ID list from the end, since Delete removes entries from both the map
		/// and the ID list.
		/// </summary>
		public void Clear()
		{

			HmIDCollection ids = this.ElementIDs();
			for (int i = ids.Count - 1; i >= 0; i--)
			{
				this.Delete(ids[i]);
			}
		}

		public int Copy(int id)
		{
			throw new NotSupportedException();
		}

		public IModelingElement Element(int id)
		{
			if (this.Exists(id))
			{
				return (IModelingElement)CustomizationMap[id];
			}
			return null;
		}

		public ModelingElementCollection Elements()
		{
			ModelingElementCollection elements = new ModelingElementCollection(this.Count);

			HmIDCollection ids = this.ElementIDs();

			for (int i = 0; i < ids.Count; i++)
			{
				elements.Add(this.Element(ids[i]));
			}

			return elements;
		}

		public void Restore(int id)
		{
			throw new NotSupportedException();
		}

		public IField ModelingElementField(string fieldName)
		{
			throw new NotSupportedException();
		}

		public bool Exists(int id)
		{
			return (this.CustomizationMap.Contains(id));
		}

		/// <summary>
		/// Returns the internal collection itself, not a copy.
		/// </summary>
		public HmIDCollection ElementIDs()
		{
			return this.DomainElementTypeIDs;
		}
		public int GetElementTypeOrderIndex(int domainElementTypeId)
		{
			// Invokes the delegate on every call through the DomainDataSet property.
			return DomainElementTypeLibrary.GetOrderIndex(DomainDataSet.DomainDataSetType(), domainElementTypeId);
		}
		public int Id
		{
			get
			{
				return 1;
			}

		}
		#endregion

		#region IListManager members
		public int Version
		{
			get
			{
				return 1;
			}
		}


		public bool LazyRead
		{
			get
			{
				return false;
			}
		}

		public string Name
		{
			get
			{
				return "WorkspacePropertyGridCustomizationManager";
			}
		}

		public IDomainDataSet DomainDataSet
		{
			get
			{
				return this.DomainDataSetDelegate.Invoke();
			}
		}

		public int Count
		{
			get
			{
				return CustomizationMap.Count;
			}
		}

		private GetDomainDataSetDelegate DomainDataSetDelegate
		{
			get
			{
				return m_domainDataSetDelegate;
			}
		}

		#endregion

		#region Private functions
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

		private HmIDCollection DomainElementTypeIDs
		{
			get
			{
				if (m_domainElementTypeIDs == null)
				{
					m_domainElementTypeIDs = new HmIDCollection(15);
				}
				return m_domainElementTypeIDs;
			}
		}

		#endregion

		#region Private Members
		private GetDomainDataSetDelegate m_domainDataSetDelegate;
		private IHmIDToObjectDictionary m_customizationMap;
		private HmIDCollection m_domainElementTypeIDs;

		#endregion
	}
}
