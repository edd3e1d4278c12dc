/*
 * Form model for choosing which fields of a single element are graphed. It keeps the element type,
 * element ID and comma-separated field names given to the constructor. On first use it builds a
 * GraphElement whose checked fields come from parsing those names. The tree model is created next
 * and initialised from that graph element. CheckedFields exposes the graph element's dictionary,
 * keyed by element type ID with FieldCollection values, the shape GetCheckedFieldNames reads.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.User;
using Syrofen.Framework.EditorModel;

namespace Syrofen.Reporting.Presentation.Forms.Application
{

	public class GraphOptionsFieldsPickerFormModel : SyrofenFormModel
	{
		private GraphOptionsFieldsPickerTreeEditorModel m_treeModel ;
		private GraphElement m_graphElement = null;
		private QuickAttributeSelectionUserControlModel m_QuickAttributeSelectionUserControlModel = null;
		private IField m_labelField = null;

		public GraphOptionsFieldsPickerFormModel(IApplicationModel applicationModel,IMessageHandler messageHandler, int elementTypeID, int elementID,string fieldNames)
			: base("GraphOptionsFieldsPickerFormModel", applicationModel)
		{
			MessageHandler = messageHandler;
			ElementTypeID = elementTypeID;
			ElementID = elementID;
			FieldNames = fieldNames;
		}

		public override void Dispose()
		{
			if(m_treeModel != null)
			{
				m_treeModel.Dispose();
			}
			m_treeModel = null;
			base.Dispose();
		}
			
        /// <summary>
        /// The localised text is keyed by this form's name and by the element's Label field value;
        /// that field is looked up once and cached in LabelField.
        /// </summary>
        public override string Label
        {
            get
            {
                return TextManager.Current["GraphOptionsFieldsPickerFormModel", (string)LabelField.GetValue(this.ElementID)];
            }
        }

		/// <summary>
		/// The tree is built from the common graph fields and graph defaults managers, which needs
		/// DomainApplicationModel to be the concrete DomainApplicationModel. InitializeGraphElement
		/// also triggers the first build of GraphElement.
		/// </summary>
		public GraphOptionsFieldsPickerTreeEditorModel FieldsPickerTreeModel
		{
			get 
			{
				if(m_treeModel == null)
				{
					m_treeModel = new GraphOptionsFieldsPickerTreeEditorModel(MessageHandler,this.CurrentNumericPresentationManager, (DomainApplicationModel as DomainApplicationModel).CommonGraphFieldsManager,(DomainApplicationModel as DomainApplicationModel).GraphDefaultsManager);

					m_treeModel.InitializeGraphElement(GraphElement);
				}
				return m_treeModel; 
			}
		}

		public QuickAttributeSelectionUserControlModel QuickAttributeSelectionUserControlModel
		{
			get
			{
				if (m_QuickAttributeSelectionUserControlModel == null)
				{
					m_QuickAttributeSelectionUserControlModel = this.NewQuickAttributeSelectionUserControlModel();
				}
				return m_QuickAttributeSelectionUserControlModel;
			}
		}

		public IDictionary CheckedFields
		{
			get
			{
				return this.GraphElement.CheckedFields;
			}
		}

		/// <summary>
		/// Reads the field collection from FieldsPickerTreeModel, so the first use also builds the
		/// tree and the graph element.
		/// </summary>
		private QuickAttributeSelectionUserControlModel NewQuickAttributeSelectionUserControlModel()
		{
			return (new QuickAttributeSelectionUserControlModel(DomainApplicationModel, FieldsPickerTreeModel.GetFieldCollection(), true));
		}

		/// <summary>
		/// Always returns a Hashtable with the single key ElementTypeID, mapped to the fields
		/// found. Null or empty names give an empty collection. Otherwise each name is trimmed and
		/// looked up among the type's supported fields and supported result fields, and unknown
		/// names are dropped. Example: "a, b ,z" with only a and b known yields [a, b].
		/// </summary>
		private IDictionary GetCheckeFields(string FieldNames)
		{

			if(string.IsNullOrEmpty(FieldNames))
			{
				Hashtable checkedFields = new Hashtable();
				checkedFields.Add(ElementTypeID, new FieldCollection());
				return checkedFields;

			}

            System.Collections.IDictionary checkedFields1 = new Hashtable();

            checkedFields1.Add(ElementTypeID, new FieldCollection());

			IDomainElementManager domainElementManager = DomainDataSet.DomainElementManager(ElementTypeID);



			FieldCollection tmpFieldCollection = domainElementManager.SupportedFields();

			tmpFieldCollection.AddRange(domainElementManager.SupportedResultFields());

			IDictionary<string, IField> names = GetFieldMap(tmpFieldCollection);

			// A single name without a comma takes this shortcut, but gives the same result as the
			// split loop below.
			if(!FieldNames.Contains(","))
			{
				

				if(names.ContainsKey(FieldNames.Trim()))
				{
					(checkedFields1[ElementTypeID] as FieldCollection).Add(names[FieldNames.Trim()]);
				}
				
				return checkedFields1;
			}
			foreach(string field in FieldNames.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries))
			{
				
				if(names.ContainsKey(field.Trim()))
				{
					(checkedFields1[ElementTypeID] as FieldCollection).Add(names[field.Trim()]);
				}
			}

			return checkedFields1;

		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException on a repeated key, so names must be unique
		/// across the supported and result fields passed in.
		/// </summary>
		private IDictionary<string, IField> GetFieldMap(FieldCollection fields)
		{
			IDictionary<string, IField> names = new Dictionary<string, IField>(fields.Count);

			for(int i = 0; i < fields.Count; i++)
			{
				names.Add(fields[i].Name, fields[i]);
			}

			return names;

		}

		#region Private Properties

		private IMessageHandler MessageHandler
		{
			get;
			set;
		}

		private IDomainProject DomainProject
		{
			get
			{
				return this.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
			}
		}

		private GraphElementManager GraphElementManager
		{
			get
			{
				return ((ProjectBase)DomainProject).GraphElementManager;
			}
		}

		private IDomainDataSet DomainDataSet
		{
			get
			{
				return DomainProject.DomainDataSet;
			}
		}

		private IField LabelField
		{
			get
			{
				if(m_labelField == null)
				{
					m_labelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, ElementTypeID);
				}
				return m_labelField;
			}
		}
		/// <summary>
		/// Built once with ID 0 and with options that list only this element type. It has no
		/// checked elements, checked fields parsed from FieldNames, and exactly one selected
		/// element, mapping ElementID to ElementTypeID.
		/// </summary>
		private GraphElement GraphElement
		{
			get
			{
				if(m_graphElement == null)
				{
					IDictionary modelElementTypes = new Hashtable();
					modelElementTypes.Add(ElementTypeID, DomainDataSet.DomainElementManager(ElementTypeID));



					m_graphElement = new GraphElement(0, GraphElementManager,
                        this.CurrentNumericPresentationManager, DomainDataSet);
					m_graphElement.UpdateOptions(new HmIDCollection(), new Hashtable(),
						new Hashtable(), new Hashtable(), modelElementTypes);

					m_graphElement.CheckedElements = new Hashtable();
					m_graphElement.UpdateCheckedFields(GetCheckeFields(FieldNames));

					IDictionary elements = new Hashtable();
					elements.Add(ElementID, ElementTypeID);
					m_graphElement.SelectedElementIDsElementTypeIDs = new Hashtable();
					m_graphElement.AddSelectedElements(elements);

				}
				return m_graphElement;
			}
			
		}

		/// <summary>
		/// Set only in the constructor.
		/// </summary>
		private int ElementTypeID
		{
			get;
			set;
		}

		private int ElementID
		{
			get;
			set;
		}

		private string FieldNames
		{
			get;
			set;
		}

		#endregion

	}
}
