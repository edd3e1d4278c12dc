/*
 * An abstract base for the storage atoms of the WCD XML reader, giving subclasses lookups into the
 * current project's domain data. It keeps an application model and an element type map, both set
 * once in the constructor. GetDomainField finds a field by name and GetFieldNameProperties wraps
 * that field in the properties class for its kind. InitializeElementSymbologyDefinition sets a
 * symbology definition's parent tree node type and index from the element type's shape.
 * AssignElementSymbologySelectionSet links a stored selection set ID to a live selection set,
 * first translating the ID through a HMIGemsID map when the project has that field.
 */
using Syrofen.Support.Storage;
using Syrofen.Framework.Application;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;

namespace Syrofen.WcdXmlReader.Support.StorageElements
{
	public abstract class WcdXmlStorageAtomBase
	{
		#region Class Member Fields

		private IProjectApplicationModel m_applicationModel;
		private IElementTypeMap m_elementTypeMap;

		#endregion

		#region Constructors

		public WcdXmlStorageAtomBase(IProjectApplicationModel applicationModel, IElementTypeMap elementTypeMap)
		{
			m_applicationModel = applicationModel;
			m_elementTypeMap = elementTypeMap;
		}

		/// <summary>
		/// With no map given, a new WcdElementTypeMap is used.
		/// </summary>
		public WcdXmlStorageAtomBase(IProjectApplicationModel applicationModel)
			: this(applicationModel, new WcdElementTypeMap())
		{
		}

		#endregion

		#region Protected Methods

		protected IProjectApplicationModel ProjectApplicationModel
		{
			get { return m_applicationModel; }
		}

		protected IProject CurrentProject
		{
			// Read through the project manager on every access, so it always gives the project
			// that is current at call time.
			get { return ProjectApplicationModel.ProjectManager.CurrentProject; }
		}

		protected IElementTypeMap ElementTypeMap
		{
			get { return m_elementTypeMap; }
		}

		public void Write(IStorageWriteStream stream)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Returns null when the element type is absent. Supported fields are searched before
		/// result fields, so a name found in both returns the supported one. Names are matched with
		/// case-sensitive ordinal string equality.
		/// </summary>
		protected IField GetDomainField(string fieldName, int elementTypeID)
		{
			// Get field manager.
			IDomainElementManager elementManager = (CurrentProject as IDomainProject).DomainDataSet.DomainElementManager(elementTypeID);
			if (elementManager.DomainElementType() == null)
			{
				return null;
			}

			// Search through supported fields.
			foreach (Syrofen.Support.Support.IField field in elementManager.SupportedFields())
			{
				if (field.Name == fieldName)
				{
					return field;
				}
			}

			// Search through result fields.
			foreach (Syrofen.Support.Support.IField field in elementManager.SupportedResultFields())
			{
				if (field.Name == fieldName)
				{
					return field;
				}
			}

			return null;
		}

		protected Syrofen.Framework.Support.FieldNameProperties GetFieldNameProperties(string fieldName, int elementTypeId)
		{
			Syrofen.Support.Support.IField field = GetDomainField(fieldName, elementTypeId);
			// An unknown field name gives null instead of an exception.
			if (field == null)
			{
				return null;
			}

			return GetFieldNameProperties(field);
		}

		protected Syrofen.Framework.Support.FieldNameProperties GetFieldNameProperties(Syrofen.Support.Support.IField field)
		{
			// The order of these checks decides the result when a field implements more than one
			// of these interfaces: modeling first, then domain, then result.
			if (field is IModelingElementField)
			{
				return new ModelingElementFieldNameProperties(field);
			}
			else if (field is IDomainElementField)
			{
				return new DomainElementFieldNameProperties(field as IDomainElementField);
			}
			else if (field is IResultField)
			{
				return new ResultFieldNameProperties(field as IResultField);
			}

			// If the data type cannot be resolved.
			return null;
		}

		/// <summary>
		/// ParentElementType is the tree node type for the element's shape. ParentElementID is the
		/// zero-based position of the element type in that shape's manager list; if it is third in
		/// the list, the index is 2. If it is not in the list at all, the index equals the list's
		/// count.
		/// </summary>
		protected void InitializeElementSymbologyDefinition(ElementSymbologyDefinition asymbologydef)
		{
			IGraphicalProject project = CurrentProject as IGraphicalProject;
			IDomainDataSet ds = project.DomainDataSet;
			IDomainElementManager manager = ds.DomainElementManager(asymbologydef.ElementTypeID);

			ElementSymbologyTreeNodeType parentElementType = ElementSymbologyTreeNodeType.NodeElementType;
			int parentIndex = 0;

			switch (manager.DomainElementType().DomainElementShapeType())
			{
				case DomainElementShapeType.Point:
				case DomainElementShapeType.TextPoint:
					parentElementType = ElementSymbologyTreeNodeType.NodeElementType;
					foreach (ElementSymbologyElementType elementTypeSymbology in
						project.ElementSymbologyManagerCollection.ElementSymbologyNodeElementTypeManager.Elements())
					{
						// The break comes before the increment, so the matching entry's own
						// position is kept.
						if (elementTypeSymbology.ElementTypeID == asymbologydef.ElementTypeID) { break; }
						parentIndex++;
					}
					break;

				case DomainElementShapeType.Polyline:
					parentElementType = ElementSymbologyTreeNodeType.LinkElementType;
					foreach (ElementSymbologyElementType elementTypeSymbology in
						project.ElementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager.Elements())
					{
						if (elementTypeSymbology.ElementTypeID == asymbologydef.ElementTypeID) { break; }
						parentIndex++;
					}
					break;

				case DomainElementShapeType.Polygon:
					parentElementType = ElementSymbologyTreeNodeType.PolygonElementType;
					foreach (ElementSymbologyElementType elementTypeSymbology in
						project.ElementSymbologyManagerCollection.ElementSymbologyPolygonElementTypeManager.Elements())
					{
						if (elementTypeSymbology.ElementTypeID == asymbologydef.ElementTypeID) { break; }
						parentIndex++;
					}
					break;

				default:
					// Shapes other than point, text point, polyline and polygon cannot be placed
					// in the tree.
					throw new System.InvalidOperationException("Unexpected shape type.");
			}

			asymbologydef.ParentElementType = (int)parentElementType;
			asymbologydef.ParentElementID = parentIndex;
		}

		/// <summary>
		/// If the SelectionSet modeling type has a HMIGemsID field at index 0, returns a map from
		/// each set's HMIGemsID value to its current ID. Otherwise it returns null, which tells the
		/// caller to use stored IDs as they are.
		/// </summary>
		private System.Collections.IDictionary GetSelectionSetIdMap()
		{
			IDomainProject project = CurrentProject as IDomainProject;
			IDomainDataSet ds = project.DomainDataSet;
			IDomainDataSetType dst = ds.DomainDataSetType();

			System.Collections.IDictionary ss_id_map = new System.Collections.Hashtable();

			if (dst.ModelingElementType(ModelingElementType.SelectionSet).ModelingElementFieldTypeExists("HMIGemsID", 0))
			{
				// If the field exists, this means that selection sets were serialized using a predecessor of Gems and
				// therefore need to be mapped by their GUID.
				IField gemsIDField = ds.FieldManager.ModelingElementField("HMIGemsID", ModelingElementType.SelectionSet, 0);
				ISelectionSetManager ss_mgr = ds.SelectionSetManager;
				foreach (int id in ss_mgr.ElementIDs())
				{
					// If two sets share a HMIGemsID value, the one visited later replaces the
					// earlier one.
					ss_id_map[gemsIDField.GetValue(id)] = id;
				}
			}
			else
			{
				ss_id_map = null;
			}

			return ss_id_map;
		}

		protected void AssignElementSymbologySelectionSet(ElementSymbologyDefinition definition, int selectionSetGemsID)
		{
			IDomainProject project = CurrentProject as IDomainProject;

			// Get the hashtable, if it exists, to map the selection
			// set GemsID to the proper selection set IDs since they
			// all got changed by Gems upon import.
			System.Collections.IDictionary ss_id_map = GetSelectionSetIdMap();

			// Assign the selection set to the element symbology definition if it exists.
			definition.HasAllElementsSelected = true;
			// -1 means no selection set, so the definition keeps all elements selected.
			if (selectionSetGemsID != -1)
			{
				// Without a map the stored ID is used directly. With a map, a key that is not
				// there gives null from the Hashtable.
				object ssid = ss_id_map == null ? selectionSetGemsID : ss_id_map[selectionSetGemsID];
				// A missing mapping, or an ID with no live set, leaves HasAllElementsSelected
				// true.
				if (ssid != null && project.SelectionSetManager.Exists((int)ssid))
				{
					ISelectionSet selectionSet = project.SelectionSetManager.Element((int)ssid) as ISelectionSet;
					IField selectedIDsField = selectionSet.SelectionSetField("SelectionSetElementIDs");
					// The set's member IDs are read from its "SelectionSetElementIDs" field, using
					// the same ID as the key.
					HmIDCollection selectedIDs = (HmIDCollection)selectedIDsField.GetValue((int)ssid);

					// Assign the selection set values into the definition.
					definition.HasAllElementsSelected = false;
					definition.SelectionSet = selectionSet.Id;
					definition.SelectedElementIDs = selectedIDs;
				}
			}
		}

		#endregion
	}
}
