/*
 * Adapts a domain IField to the editor's field-definition contract, including a one-value edit
 * buffer. The field is either fixed at construction or looked up by name through a FieldDelegate
 * on every access. Reads for the element being edited (EditId) go through the buffer, which
 * records the stored value as the old value, and writes for it only fill the buffer. EndEdit then
 * writes the buffer back through SetAttributeValue, which cuts Text values to the field length,
 * while other ids go straight to storage. Bulk SetValues, statistics with extra SQL filters for
 * enumerated member fields, and a boolean choice wrapper are also offered.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	[DebuggerDisplay("Name = {m_stringName}}")]
	public class DomainFieldDefinition : DomainFieldDefinitionBase, IEditFieldDefinition, IEditableObject, IFieldDefinitionInternal,
		IDomainAlternativeRecordFieldDefinition, IDomainAlternativeRecordEditFieldDefinition, IOrderedDomainFieldDefinition
	{
		#region private fields

		/// <summary>
		/// Cached boolean choice wrapper, built once by AsChoiceFieldDefinition.
		/// </summary>
		private IChoiceFieldDefinition m_booleanCFD;

		private string m_stringName = string.Empty;

		/// <summary>
		/// A null m_editvalue means no pending edit; m_editvalueold holds the stored value captured
		/// when the buffer was first touched.
		/// </summary>
		protected object m_editvalue = null;
		protected object m_editvalueold = null;

		private IField m_iattribute;
		private FieldDelegate m_fieldDelegate;
		private GetValueDelegate m_getValueDelegate;

		private string m_stringCategory;

		/// <summary>
		/// Null means the value is derived from the attribute; a boxed bool set through the Set
		/// methods overrides that.
		/// </summary>
		protected object m_objSupportsSetValues = null;
		protected object m_objectSupportsStatistics = null;

		#endregion

		/// <summary>
		/// A non-editable attribute makes the definition read-only from the start.
		/// </summary>
		public DomainFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue) : base(aeditormodel)
		{
			m_iattribute = anattribute;

			if (!(anattribute is IEditField))	ReadOnly = true;

			m_stringName = aname;
			m_objectDefaultValue = adefaultValue;
		}

		/// <summary>
		/// The attribute is resolved lazily through the delegate, so ReadOnly and the default value
		/// are settled only when Attribute is first read.
		/// </summary>
		public DomainFieldDefinition(IElementEditorModel aeditormodel, FieldDelegate afieldDelegate, string aname) : base(aeditormodel)
		{
			m_fieldDelegate = afieldDelegate;
			m_stringName = aname;
		}

		#region IDomainFieldDefinition Members

		public override string ShortLabel
		{
			get
			{
				if (Attribute is IDomainField)
				{
					// Looks up the "<Name>_Abb" text; a result starting with "#" is taken as
					// missing and falls back to Label.
					string retval = TextManager.Current[((IDomainField)Attribute).Name + "_Abb"];
					if (retval.StartsWith("#"))
						return Label;
					return retval;
				}
				
				return Label;
			}
		}

		public override bool SupportsStatistics
		{
			get
			{
				return m_objectSupportsStatistics == null ? 
					Attribute is IFieldStatistics : 
					(bool)m_objectSupportsStatistics;
			}
		}

		public override int AttributeId
		{
			get
			{
				return Attribute.Id;
			}
		}

		public IField GetAttribute()
		{
			return Attribute;
		}

		#endregion

		#region IFieldDefinition Members

		public override FieldDataType FieldDataType
		{
			get
			{
				return Attribute.FieldDataType;
			}
		}

		public override string Category
		{
			get
			{
				return m_stringCategory != null ? m_stringCategory : Attribute.Category;
			}
		}

		public override string Notes
		{
			get
			{
				return Attribute.Notes == null ? string.Empty : Attribute.Notes;
			}
		}

		public override string Name
		{
			get
			{
				return m_stringName;
			}
		}

		public override IDictionary GetValues()
		{
			return Attribute.GetValues();
		}

		public override IDictionary GetValues(HmIDCollection ids)
		{
			return Attribute.GetValues(ids);
		}

		public override bool SupportsSetValues
		{
			get
			{
				// Without an override, bulk setting needs an editable, selectable attribute, a
				// global edit table model, and a type other than URL.
				return m_objSupportsSetValues == null ?
					(Attribute is IEditField) && (Attribute is ISelectableField) && (DomainElementEditorModel is IGlobalEditTableEditorModel) && FieldDataType != FieldDataType.URL : 
					(bool)m_objSupportsSetValues;
			}
		}

		public override void SetValues(SetValuesOperation operation, object newValue)
		{
			if (!SupportsSetValues)
			{
				throw new NotSupportedException();
			}

			object value = null;
			switch (FieldDataType)
			{
				case FieldDataType.Integer:
					// Strings for Integer fields are parsed with the current culture, so "42"
					// becomes 42, and unparsable text throws FormatException before anything is
					// written.
					if (newValue is System.String)
						value = int.Parse((string)newValue, System.Globalization.CultureInfo.CurrentCulture);
					else
						value = newValue;
					break;
				default:
					value = newValue;
					break;
			}

			((IGlobalEditTableEditorModel)DomainElementEditorModel).SetValues((ISelectableField)Attribute, operation, value);
		}

		#endregion

		public GetValueDelegate GetValueDelegate
		{
			get
			{
				return m_getValueDelegate;
			}
			set
			{
				m_getValueDelegate = value;
			}
		}

		private object m_orderIndex = null;
		public int OrderIndex
		{
			get
			{
				// With no explicit index, domain fields use their field type's order index;
				// anything else yields -1.
				if (m_orderIndex == null && Attribute is IDomainField)
				{
					return ((IDomainField)Attribute).FieldType.OrderIndex;
				}
				if (m_orderIndex != null && m_orderIndex is int)
				{
					return (int)m_orderIndex;
				}
				return -1;
			}
			set
			{
				m_orderIndex = value;
			}
		}
	
		public bool IsSelectable()
		{
			return Attribute is ISelectableField;
		}

		/// <summary>
		/// Only Boolean fields get a wrapper; it is built once with the current DefaultValue, is
		/// pick-only, and uses Key and Value as members.
		/// </summary>
		public override IChoiceFieldDefinition AsChoiceFieldDefinition()
		{
			if (FieldDataType != FieldDataType.Boolean)
				return null;

			if (m_booleanCFD == null)
			{
				ChoiceDomainFieldDefinition booleanChoice = new ChoiceDomainFieldDefinition((IElementEditorModel)EditorModel, Attribute, Attribute.Name, DefaultValue);
				booleanChoice.ChoiceDisplayMember = "Key";
				booleanChoice.ChoiceValueMember = "Value";
				booleanChoice.PickOnly = true;
				booleanChoice.ChoicesDelegate = new ChoicesDelegate(HandleBooleanChoices);
				m_booleanCFD = booleanChoice;
			}

			return m_booleanCFD;
		}

		public void SetSupportsSetValues(bool supportsSetValues)
		{
			m_objSupportsSetValues = supportsSetValues;
		}

		public void SetSupportsStatistics(bool supportsStatistics)
		{
			m_objectSupportsStatistics = supportsStatistics;
		}

		public override double[] GetStatistics(StatisticType[] statTypes, int elementTypeID, FilterContextCollection activeFilterContext)
		{
			if (!SupportsStatistics)
			{
				return new double[0];
			}

			// The selectable-statistics path is preferred, and its filter collection is changed in
			// place, so the caller's object receives the extra SQL.
			if (Attribute as ISelectableFieldStatistics != null)
			{
				GetAdditionalFilters(ref activeFilterContext);
				return (Attribute as ISelectableFieldStatistics).GetStatistics(statTypes, activeFilterContext);
			}

			if (Attribute as IFieldStatistics != null)
			{
				return (Attribute as IFieldStatistics).GetStatistics(statTypes);
			}

			return new double[0];
		}

		/// <summary>
		/// For an enumerated member field, builds "Parent = v1 OR Parent = v2" from the parent's
		/// enumeration values. For example, parent "Kind" with members 2 and 5 gives "Kind = 2 OR
		/// Kind = 5", and existing SQL "X" becomes "(X) AND (Kind = 2 OR Kind = 5)".
		/// </summary>
		private void GetAdditionalFilters(ref FilterContextCollection activeFilterContext)
		{
			if (Attribute is IDomainField)
			{
				IDomainField domField = Attribute as IDomainField;
				if (domField.FieldType.IsEnumeratedMemberField || domField.FieldType.IsSharedEnumeratedMemberField)
				{
					IFieldType parentFieldType = null;
					IEnumeratedTypeMember[] parentEnumeratedTypeMembers = null;
					if (domField.FieldType.IsEnumeratedMemberField)
					{
						parentFieldType = domField.FieldType.ParentEnumeratedTypeMember.ParentFieldType;
						parentEnumeratedTypeMembers = new IEnumeratedTypeMember[] { domField.FieldType.ParentEnumeratedTypeMember };
					}
					else
					{
						// The shared member list must be non-empty, since element 0 supplies the
						// parent field type.
						parentEnumeratedTypeMembers = domField.FieldType.GetSharedEnumeratedMembers();
						parentFieldType = parentEnumeratedTypeMembers[0].ParentFieldType;
					}

					System.Text.StringBuilder sbadditionalsql = new System.Text.StringBuilder();
					sbadditionalsql.Append(parentFieldType.Name + " = " + parentEnumeratedTypeMembers[0].EnumerationValue.ToString());
					for (int x = 1; x < parentEnumeratedTypeMembers.Length; x++)
					{
						sbadditionalsql.Append(" OR " + parentFieldType.Name + " = " + parentEnumeratedTypeMembers[x].EnumerationValue.ToString());
					}

					// The parent field is registered once by name so the SQL name maps to a field;
					// it is resolved in the Standard data set, and the attribute must be an
					// IDomainElementField.
					if (!activeFilterContext.AdditionalFilterStringToFieldsMap.Contains(parentFieldType.Name))
					{
						IDomainDataSet _domainDataSet = ((IFieldTypeEx)parentFieldType).GetDomainDataSetType().DataSource.DomainDataSetManager.DomainDataSet((int)DomainDataSetType.Standard);
						IDomainElementField domEleField = Attribute as IDomainElementField;
						IField parentField = _domainDataSet.FieldManager.DomainElementField(parentFieldType.Name, domEleField.AlternativeType.Name, domEleField.DomainElementType.Name);
						activeFilterContext.AdditionalFilterStringToFieldsMap.Add(parentFieldType.Name, parentField);
					}
					if (!string.IsNullOrEmpty(activeFilterContext.AdditionalFilterSQL))
					{
						activeFilterContext.AdditionalFilterSQL = "(" + activeFilterContext.AdditionalFilterSQL + ") AND (" + sbadditionalsql.ToString() + ")";
					}
					else
					{
						activeFilterContext.AdditionalFilterSQL = sbadditionalsql.ToString();
					}
				}
			}
		}

		#region protected attributes

		protected virtual IField Attribute
		{
			get
			{
				// With a delegate, each read re-resolves the field, marking the definition
				// read-only when it is not editable and otherwise refreshing the stored default
				// from it.
				if (this.FieldDelegate != null)
				{
					IField @field = this.FieldDelegate(Name);

					if (!(@field is IEditField))
					{
						ReadOnly = true;
					}
					else
					{
						m_objectDefaultValue = (@field as IEditField).DefaultValue;
					}
					return this.FieldDelegate(Name);
				}

				return m_iattribute;
			}
		}

		protected override string DefaultLabel
		{
			get
			{
				// An empty label falls back to localized text formatted with the attribute name.
				return Attribute.Label == "" ? TextManager.Current["hfa.DomainFieldDefinitionDefaultLabelAttributeName", Attribute.Name] : Attribute.Label;
			}
		}

		internal IDomainElementEditorModelInternal DomainElementEditorModel
		{
			get
			{
				return (IDomainElementEditorModelInternal)base.EditorModel;
			}
		}

		#endregion

		#region protected methods

		/// <summary>
		/// While nothing is buffered, each call rereads storage and records that value as the old
		/// value.
		/// </summary>
		protected virtual object GetLocalEditValue(int aid)
		{
			if (m_editvalue == null)
			{
				m_editvalueold = GetAttributeValue(aid);
				return m_editvalueold;
			}

			return m_editvalue;
		}

		/// <summary>
		/// Non-editable fields ignore the write; the old value is captured once, before the first
		/// change, so OldValue reflects storage.
		/// </summary>
		protected virtual void SetLocalEditValue(int aid, object avalue)
		{
			if (!(Attribute is IEditField))	return;

			if (m_editvalueold == null)
			{
				m_editvalueold = GetAttributeValue(aid);
			}

			m_editvalue = avalue;
		}

		/// <summary>
		/// Id -1 yields DefaultNullValue, the edited id is served from the buffer, and any other id
		/// reads storage.
		/// </summary>
		protected sealed override object GetValueBasic(int aid)
		{
			if (aid == -1)
			{
				return DefaultNullValue();
			}
			else if (EditId == aid)
			{
				return GetLocalEditValue(aid);
			}

			return GetAttributeValue(aid);
		}

		protected virtual object GetAttributeValue(int aid)
		{
			// A GetValueDelegate, when set, replaces the storage read entirely.
			return this.GetValueDelegate == null ? 
				Attribute.GetValue(aid) : 
				this.GetValueDelegate(this, aid);
		}

		protected override void SetValueBasic(int aid, object avalue)
		{
			// FlexUnits fields accept only an int or DBNull; anything else is dropped with no
			// notification.
			if (FieldDataType == FieldDataType.FlexUnits && !(avalue is int) && avalue != System.DBNull.Value)
			{
				return;
			}
			else if (EditId == aid)
			{
				SetLocalEditValue(aid, avalue);
			}
			else
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug, "Unexpected Setvalue for " + aid.ToString());
				// Ids other than the edited one are written straight to storage, bypassing the
				// buffer.
				SetAttributeValue(aid, avalue);	// Attempt to patch over
			}

			// After every accepted write the model is notified; a non-domain model must be an
			// ElementEditorModelBase, or the cast throws.
			if (EditorModel is IDomainElementEditorModelInternal)
			{
				DomainElementEditorModel.NotifyValueSet(this);
			}
			else
			{
				((ElementEditorModelBase)EditorModel).NotifyValueSet(this);
			}
		}

		protected virtual void SetAttributeValue(int aid, bool makeLocal, object avalue)
		{
			if (Attribute is IEditDomainElementField)
			{
				bool oldLocal = (Attribute as IDomainElementField).AlternativeRecord().IsLocal(aid);
				// Clearing the local flag on a local value first makes it inherited, and then the
				// value is set with makeLocal false.
				if (makeLocal == false && oldLocal == true)
				{
					(Attribute as IDomainElementField).AlternativeRecord().MakeInherited(aid);
				}

				if (Attribute.FieldDataType == FieldDataType.Text || Attribute.FieldDataType == FieldDataType.LongText)
				{
					if (Attribute is IDomainField && Attribute.FieldDataType == FieldDataType.Text)
					{
						// Text longer than the type's length is cut; with length 10,
						// "ABCDEFGHIJKL" becomes "ABCDEFGHIJ". LongText is never cut.
						int numChar = (Attribute as IDomainField).FieldType.TextLength();
						if (avalue.ToString().Length > numChar)
						{
							avalue = avalue.ToString().Substring(0, numChar);
						}
					}
				}
					
				(Attribute as IEditDomainElementField).SetValue(aid, makeLocal, avalue);
			}
			else
			{
				// Fields that are not editable domain element fields ignore makeLocal and fall
				// back to the two-argument overload.
				SetAttributeValue(aid, avalue);
			}
		}

		protected virtual void SetAttributeValue(int aid, object avalue)
		{
			// The value must be non-null for Text and LongText fields, since ToString is called on
			// it, and the attribute must be an IEditField.
			if (Attribute.FieldDataType == FieldDataType.Text || Attribute.FieldDataType == FieldDataType.LongText)
			{
				if (Attribute is IDomainField && Attribute.FieldDataType == FieldDataType.Text)
				{
					int numChar = (Attribute as IDomainField).FieldType.TextLength();
					if (avalue.ToString().Length > numChar)
					{
						avalue = avalue.ToString().Substring(0, numChar);
					}
				}
			}
			(Attribute as IEditField).SetValue(aid, avalue);
		}

		#endregion

		#region private methods

		protected virtual void ApplyEdits()
		{
			// Only a buffered change is written to storage.
			if (((IEditFieldDefinition)this).EditStatus == EditStatus.Modified)
				SetAttributeValue(EditId, m_editvalue);
		}

		protected virtual void ClearEdits()
		{
			m_editvalue = null;
			m_editvalueold = null;
		}

		/// <summary>
		/// Each entry uses the localized "True" or "False" text as both key and value.
		/// </summary>
		private IList HandleBooleanChoices(IFieldDefinition fd, int id)
		{
			IList list = new ArrayList(2);

			list.Add(new DictionaryEntryEx(TextManager.Current["True"], TextManager.Current["True"], DictionaryEntryExStringType.Key));
			list.Add(new DictionaryEntryEx(TextManager.Current["False"], TextManager.Current["False"], DictionaryEntryExStringType.Key));

			return list;
		}

		protected int EditId
		{
			get
			{
				// With a non-domain model this is -1, so no real id is ever buffered.
				return EditorModel is IDomainElementEditorModelInternal ? DomainElementEditorModel.EditId : -1;
			}
		}

		private FieldDelegate FieldDelegate
		{
			get
			{
				return m_fieldDelegate;
			}
		}

		#endregion

		#region IEditFieldDefinition Members
		EditStatus IEditFieldDefinition.EditStatus
		{
			get
			{
				// Any non-null buffered value counts as Modified, even one equal to the old value.
				return m_editvalue == null ? EditStatus.Unchanged : EditStatus.Modified;
			}
		}

		object IEditFieldDefinition.OldValue
		{
			get
			{
				return m_editvalueold;
			}
		}

		object IEditFieldDefinition.NewValue
		{
			get
			{
				return m_editvalue;
			}
		}

		#endregion

		#region IDomainAlternativeRecordEditFieldDefinition Members

		/// <summary>
		/// Refills the buffer with the current stored value so the field reports Modified without
		/// changing data; a stored null leaves it Unchanged.
		/// </summary>
		void IDomainAlternativeRecordEditFieldDefinition.MakeLocalEditStatusModified()
		{
			if ((Attribute as IAlternativeField) != null && (Attribute as IEditDomainElementField) != null)
			{
				ClearEdits();
				SetLocalEditValue(EditId, GetLocalEditValue(EditId));
			}
		}		

		#endregion

		#region IEditableObject Members

		void IEditableObject.BeginEdit()
		{
			// Starting an edit discards any earlier buffered value.
			ClearEdits();
		}

		void IEditableObject.EndEdit()
		{
			// The buffer is cleared either way.
			ApplyEdits();

			ClearEdits();
		}

		void IEditableObject.CancelEdit()
		{
			ClearEdits();
		}

		public bool IsDomainElementField
		{
			get
			{
				return Attribute is IDomainElementField;
			}
		}

		public bool GetIsLocal(int aiId)
		{
			// Fields that are not domain element fields always count as local.
			return !(Attribute is IDomainElementField) || (Attribute as IDomainElementField).AlternativeRecord().IsLocal(aiId); 
		}

		#endregion

		#region IFieldDefinitionInternal Members

		object IFieldDefinitionInternal.GetValueInternal(int aid)
		{
			// Internal access reads and writes storage directly, bypassing the buffer and the
			// editor notification.
			return GetAttributeValue(aid);
		}

		void IFieldDefinitionInternal.SetValueInternal(int aid, bool makeLocal, object avalue)
		{
			SetAttributeValue(aid, makeLocal, avalue);
		}

		#endregion

		public void SetCategory(string astringCategory)
		{
			m_stringCategory = astringCategory;
		}

		public virtual string Validate(int id)
		{
			// Validates the buffered value, or the stored one if nothing is buffered; with no
			// ValidateDelegate the result is null.
			if (ValidateDelegate != null)
				return OnValidated(ValidateDelegate(id, GetLocalEditValue(id)));

			return null;
		}

		/// <summary>
		/// Writes directly to storage, skipping the buffer, text trimming and notification.
		/// </summary>
		public void SetValue(int aiId, bool makeLocal, object aobject)
		{
			if (this.Attribute is IEditDomainElementField)
			{
				(Attribute as IEditDomainElementField).SetValue(aiId, makeLocal, aobject);
			}
			else
			{
				((IEditField)this.Attribute).SetValue(aiId, aobject);
			}
		}

		public override void SetValue(int aid, object aoValue)
		{
			// Id -1 names no element, so the write is logged and ignored.
			if (aid == -1)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "SetValue", "Invalid attempt to SetValue on nonexistent element <id = -1>.");
				return;
			}
			base.SetValue(aid, aoValue);
		}
	}

	/// <summary>
	/// Exposes a read-only integer field: its type is always Integer, and the ReadOnly setter does
	/// nothing.
	/// </summary>
	public class CollectionCountFieldDefinition : DomainFieldDefinition
	{
		public CollectionCountFieldDefinition(IElementEditorModel aeditormodel, FieldDelegate afieldDelegate, string aname) : base(aeditormodel, afieldDelegate, aname)
		{

		}

		public CollectionCountFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue) : base(aeditormodel, anattribute, aname, adefaultValue)
		{

		}

		public override object GetValue(int aid)
		{
			// Negative ids yield 0; any other id reads storage directly, bypassing the edit
			// buffer.
			if (aid < 0)
			{
				return 0;
			}
			return base.GetAttributeValue(aid);
		}

		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Integer;
			}
		}

		public override bool ReadOnly
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

	}
}
