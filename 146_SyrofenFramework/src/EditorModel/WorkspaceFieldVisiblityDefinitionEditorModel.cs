/*
 * Editor model for one workspace field visibility rule, which is the Element passed in. The
 * constructor first stores the data set, element type ID and exclude name, because the
 * initialisation steps read them through properties. It then builds five field rows: a read-only
 * Label, a pick-only Field, BoolValue, StringValue and IntValue. Last it fills the list of allowed
 * fields. The Field row is backed by WorkspaceFieldVisiblityDefinitionFieldAttributeModel, and its
 * choices are rebuilt by HandleFieldList each time they are asked for. InitializeChoices needs the
 * attribute model created in InitializeFieldDefinitions, so the two calls must keep this order.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Framework.EditorModel
{
	public class WorkspaceFieldVisiblityDefinitionEditorModel : SingleElementEditorModelBase, IDomainElementEditorModelInternal
	{
		#region Constructors
		public WorkspaceFieldVisiblityDefinitionEditorModel(IDomainDataSet domainDataSet,
												int                    elementTypeID,
												string                 excludeFieldName,
												NumericPresentationManager anpm, 
												object                 aoElement) :
			               base("WorkspaceFieldVisiblityDefinitionEditorModel", anpm, aoElement)
		{
			m_domainDataSet = domainDataSet;
			m_stringExcludeFieldName = excludeFieldName;
			m_intElementTypeID = elementTypeID;
			
			InitializeFieldDefinitions();
			InitializeChoices();
		}
		#endregion

		#region Public Methods - IDomainElementEditorModel Implementation
		/// <summary>
		/// The position is ignored and the result is always 0, the same value ElementId returns.
		/// </summary>
		public int ElementIdAt(int aiPosition)
		{
			return 0;
		}
		#endregion
		
		#region NotifyValueSet Implementation
		public void NotifyValueSet(FieldDefinitionBase fieldDefinitionBase)
		{
			fieldDefinitionBase.NotifyValueSet();
		}
		#endregion

		#region IDomainElementEditorModelInternal Properties
		public int ElementId
		{
			get
			{ 
				return 0;
			}
		}

		public int ElementTypeID
		{
			get
			{ 
				return m_intElementTypeID;
			}
		}

		/// <summary>
		/// The result is the constant -1 whatever the element.
		/// </summary>
		public int EditId
		{
			get
			{
				return -1;
			}
		}
		#endregion

		#region Internal Implementation
		/// <summary>
		/// If the data set is null no rows are added at all. That leaves FieldDefinitions empty,
		/// which is what makes InitializeChoices return early.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{			
			if (DomainDataSet == null)
				return;

			IAttributeDefinition attDef;
			IField attModel;
			attDef = new DisconnectedAttributeDefinition("Label",
															  typeof(string),
															  string.Empty,
															  Syrofen.Support.Units.Unit.None,
															  ChoiceValidaterFactory.Current.None(),
															  "Label",
															  "Field",
															  string.Empty, 
															  string.Empty);
			attModel = new ObjectAttributeModel(attDef, Element, "Label");
			// The new row is the last item in FieldDefinitions, so the next line reaches it by
			// Count - 1 to mark it read-only.
			FieldDefinitions.Add(new FieldDefinition(this, attModel, attModel.Name ));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			attDef = new DisconnectedAttributeDefinition("Field", 
															  typeof(int), 
															  string.Empty, 
															  Syrofen.Support.Units.Unit.None,
															  ChoiceValidaterFactory.Current.None(),
															  "Field",
															  "Field",
															  "FieldNotes", 
															  -1);
			// The Field row uses a dedicated attribute model that reads and writes the rule's
			// Field. That model also initialises the rule against the data set if no field is set
			// yet.
			m_attributeModel = new WorkspaceFieldVisiblityDefinitionFieldAttributeModel( (IWorkspaceFieldVisiblityRule) Element, attDef, DomainDataSet);
			ChoiceDomainFieldDefinition fd = new ChoiceDomainFieldDefinition(this, m_attributeModel, m_attributeModel.Name, -1);
			// Each choice is a DictionaryEntryEx built in InitializeChoices. The label is shown as
			// Key and the IField is the stored Value, and PickOnly limits input to these entries.
			fd.ChoiceDisplayMember = "Key";
			fd.ChoiceValueMember = "Value";
			fd.PickOnly = true;
			// The choices are recomputed on every request, so the list follows the manager's
			// current fields.
			fd.ChoicesDelegate = new ChoicesDelegate(HandleFieldList);
			FieldDefinitions.Add(fd);


			attDef = new DisconnectedAttributeDefinition("BoolValue",
															  typeof(bool));
			attModel = new ObjectAttributeModel(attDef, Element, "BoolValue");	
			FieldDefinitions.Add(new DomainFieldDefinition(this, attModel, attModel.Name, false));

			attDef = new DisconnectedAttributeDefinition("StringValue", 
															  typeof(string));
			attModel = new ObjectAttributeModel(attDef, Element, "StringValue");	
			FieldDefinitions.Add(new DomainFieldDefinition(this, attModel, attModel.Name, string.Empty));
			
			attDef =  new DisconnectedAttributeDefinition("IntValue", 
															  typeof(int));
			attModel = new ObjectAttributeModel(attDef, Element, "IntValue");	
			FieldDefinitions.Add(new DomainFieldDefinition(this, attModel, attModel.Name, 0));
		}
		/// <summary>
		/// No element properties are exposed; the result is an empty array.
		/// </summary>
		protected override string[] ElementProperties { get { return new string[0]; } }
		#endregion

		#region Member Properties
		/// <summary>
		/// Gets a pointer to the attributes domain data set
		/// </summary>
		protected IDomainDataSet DomainDataSet {	
			get {	return m_domainDataSet; }
		}
		protected string  ExcludeFieldName {	
			get { return m_stringExcludeFieldName;	}
		}
		protected WorkspaceFieldVisiblityDefinitionFieldAttributeModel AttributeModel {
			get { return m_attributeModel; }
		}
		
		private IList Choices {	
			get { return m_choices; }
		}
		private IWorkspaceFieldVisiblityRule FieldVisibilityDefinition {
			get { return (IWorkspaceFieldVisiblityRule) Element; }
		}
		#endregion

		#region Member Methods
		/// <summary>
		/// This collects the element manager's supported fields and supported result fields and
		/// clears AttributeModel.Fields. It then keeps only Boolean, Real, Integer, Text and
		/// Enumerated fields and drops the excluded name. Choices and AttributeModel.Fields receive
		/// the kept fields in the same order. For example, given Text "A", Integer "C" and a field
		/// "B" of another type, with "C" excluded, only "A" remains.
		/// </summary>
		private void InitializeChoices()
		{
			// With no rows, m_attributeModel was never created, so this early return keeps
			// AttributeModel from being dereferenced while null.
			if( FieldDefinitions.Count == 0 ) 
				return;

			m_choices = new ArrayList();
			IDomainElementManager dem = DomainDataSet.DomainElementManager( ElementTypeID );
			FieldCollection fields = dem.SupportedFields();
			fields.AddRange( dem.SupportedResultFields() );

			AttributeModel.Fields.Clear();
			m_choices = new ArrayList(fields.Count);
			
			for(int c = 0; c < fields.Count; c++)
			{
				IField fld = fields[c];
				if( fld.FieldDataType != FieldDataType.Boolean &&
					fld.FieldDataType != FieldDataType.Real &&
					fld.FieldDataType != FieldDataType.Real &&
					fld.FieldDataType != FieldDataType.Integer &&
					fld.FieldDataType != FieldDataType.Text &&
					fld.FieldDataType != FieldDataType.Enumerated
					)
					continue;

				if (ExcludeFieldName != null && fld.Name == ExcludeFieldName)
					continue;

				// When a name matches the rule's current field, the rule's own IField instance
				// replaces the manager's. The selected value is then the same object as its list
				// entry.
				if (FieldVisibilityDefinition.Field != null && fld.Name == FieldVisibilityDefinition.Field.Name)
				{
					fld = FieldVisibilityDefinition.Field;
				}
				
				Choices.Add(new DictionaryEntryEx( fld.Label, fld, DictionaryEntryExStringType.Key ));
				AttributeModel.Fields.Add(fld);
			}
		}
		/// <summary>
		/// The definition and id arguments are not used; every call rebuilds and returns the same
		/// shared list.
		/// </summary>
		private IList HandleFieldList(IFieldDefinition fd, int id)
		{
			InitializeChoices();
			return Choices;
		}

		#endregion

		#region Member Fields
		private int m_intElementTypeID;
		private IDomainDataSet m_domainDataSet;
		private string m_stringExcludeFieldName;
		/// <summary>
		/// This field stays null until InitializeFieldDefinitions runs with a non-null data set.
		/// </summary>
		WorkspaceFieldVisiblityDefinitionFieldAttributeModel m_attributeModel = null;
		
		IList m_choices = null;
		#endregion
	}
}
