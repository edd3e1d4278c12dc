/*
 * Editor model for a property grid that edits a workspace field visibility rule. The constructor
 * subscribes to the Field definition's ValueSet event. When a different field is chosen, the
 * handler raises an items reset, and the grid can then read FilteredFieldDefinitions again. That
 * method returns Label and Field, plus one value editor picked by the chosen field's data type.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
	[TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
	public class WorkspaceFieldVisiblityDefinitionPropertyGridEditorModel : WorkspaceFieldVisiblityDefinitionEditorModel, IPropertyGridEditorModel
	{
		/// <summary>
		/// While false, ValueSet changes raise no items reset; it starts true.
		/// </summary>
		bool m_boolRefresh = true;

		/// <summary>
		/// The FieldDefinitionNamed("Field") result is cast to FieldDefinitionBase to reach
		/// ValueSet, so the cast throws if it is another type.
		/// </summary>
		public WorkspaceFieldVisiblityDefinitionPropertyGridEditorModel(IDomainDataSet domainDataSet, int elementTypeID, string excludeFieldName, NumericPresentationManager anpm, object aoElement)
			: base(domainDataSet, elementTypeID, excludeFieldName, anpm, aoElement)
		{
			((FieldDefinitionBase)FieldDefinitionNamed("Field")).ValueSet += WorkspaceFieldVisiblityDefinitionPropertyGridEditorModel_ValueSet;
		}

		/// <summary>
		/// Label and Field always come first, then at most one value entry chosen by data type. For
		/// example, Boolean adds BoolValue, while DateTime and Text share StringValue; no field, or
		/// another type, yields only two entries.
		/// </summary>
		public IList FilteredFieldDefinitions() 
		{
			IList list = new ArrayList();
			list.Add(FieldDefinitionNamed("Label"));
			list.Add(FieldDefinitionNamed("Field"));

			if (VisibilityRule.Field != null)
			{
				switch (VisibilityRule.Field.FieldDataType)
				{
					case FieldDataType.Boolean :
						list.Add(FieldDefinitionNamed("BoolValue"));
						break;
					case FieldDataType.Enumerated :
						// Enumerated values are edited through a pick-only choice list built on
						// each call.
						list.Add(NewIntValue());
						break;
					case FieldDataType.Integer :
						list.Add(FieldDefinitionNamed("IntValue"));
						break;
					case FieldDataType.DateTime:
					case FieldDataType.Text :
						list.Add(FieldDefinitionNamed("StringValue"));
						break;	
					case FieldDataType.Real:
						// Real values get a unit-aware definition based on the rule's storage
						// unit.
						list.Add(NewDoubleValue());
						break;
					default :
						// NOP
						break;
				}
			}

			return list;
		}
		
		public void UpdateElementID(int id)
		{
			// Doesn't support refresh yet. Needed due to inheritance requirements.
		}

		IFieldDefinition NewIntValue()
		{
			// The attribute is named EnumValue but binds to the element's IntValue property.
			IAttributeDefinition intValueAd = new DisconnectedAttributeDefinition("EnumValue", typeof(int));
			IField intValueF = new ObjectAttributeModel(intValueAd, Element, "IntValue");
			ChoiceDomainFieldDefinition fdCFDef = new ChoiceDomainFieldDefinition(this, intValueF, intValueF.Name, 0);
			fdCFDef.ChoiceDisplayMember = "Key";
			fdCFDef.ChoiceValueMember = "Value";
			fdCFDef.PickOnly = true;
			// HandleEnumeration builds the choices from the rule's current field, cast to
			// IEnumeratedField.
			fdCFDef.ChoicesDelegate = HandleEnumeration;

			return fdCFDef;			
		}
		
		IFieldDefinition NewDoubleValue()
		{
			// The formatter, label and category come from the rule's field, and the unit comes
			// from its StorageUnitIndex.
			IAttributeDefinition doubleValue = new DisconnectedAttributeDefinition("DoubleValue", 
				typeof(double),
				((IDomainField)VisibilityRule.Field).FieldType.NumericFormatterName, 
				UnitConversionManager.Current.UnitAt(VisibilityRule.StorageUnitIndex), 
				ChoiceValidaterFactory.Current.None(), 
				((IDomainField)VisibilityRule.Field).FieldType.Label, 
				VisibilityRule.Field.Category, 
				string.Empty,
				0.0);
				
			IField attF = new ObjectAttributeModel(doubleValue, Element, "DoubleValue");
			
			return new UnitizedFieldDefinition(this, attF, attF.Name);
		}
		
		IWorkspaceFieldVisiblityRule VisibilityRule
		{
			// The cast throws if Element does not implement IWorkspaceFieldVisiblityRule.
			get {return (IWorkspaceFieldVisiblityRule)Element;}
		}
		
		IList HandleEnumeration(IFieldDefinition fd, int id)
		{
			return ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField) VisibilityRule.Field);
		}
		
		void WorkspaceFieldVisiblityDefinitionPropertyGridEditorModel_ValueSet(object sender, System.EventArgs e)
		{
			if (!m_boolRefresh)
				return;

			// ItemsReset with an empty list signals a full reset rather than individual changes.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}
	}
}
