/*
 * Presents one attribute definition of an element model as an editable field, supplying name,
 * label, type, default value, choice mapping and validation, each falling back to the attribute
 * definition unless set here. Values are read and written through the same object cast to IField
 * and IEditField, at a position of the editor model; when that model is a selectable table editor,
 * positions are first turned into element ids. Writes convert strings to the field's type, then
 * mark the owning disconnected model dirty and notify it. The static NewFieldDefinition overloads
 * choose the specialised subclass for a given attribute or domain field.
 */
using System;
using System.Collections;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// 	Adapts a logical field of an element model.
    /// </summary>
	public class FieldDefinition : BindingFieldDefinitionBase, INamable
	{
        #region Public Methods
        #region Constructors
		/// <summary>
		/// Passes null as the editor model, so only definition-level members such as Name, Type and
		/// Category are usable; value access goes through EditorModel.
		/// </summary>
		public FieldDefinition(IAttributeDefinition aad) : base(null)
		{
            m_iattributedefinition = aad;
		}

        /// <summary>
        /// One object serves as both attribute definition and attribute model; a null name makes
        /// Name fall back to the definition's name.
        /// </summary>
        public FieldDefinition(IElementEditorModel deemb, IField aad, string asName) : base(deemb)
		{
            m_iattributedefinition = (IAttributeDefinition)aad;
            m_stringName = asName;
		}
        #endregion
        #region Events

        public event EventHandler ChoiceMappingChanged;

        #endregion
        #region Properties

		public override string Category
		{
			get {return AttributeDefinition.Category;}
		}

		public virtual ChoiceMapping ChoiceMapping
		{
			get
			{
				// An explicit mapping wins; with none set the validater's mapping is used, and a
				// ChoiceMappingDelegate stored here yields null, so IsEnumerated reports false for
				// it.
				if (m_objectChoiceMapping == null)
				{
					return ChoiceValidater.Mapping();
				}
				else if (m_objectChoiceMapping is ChoiceMappingDelegate)
				{
					return null;
				}

					return (ChoiceMapping) m_objectChoiceMapping;
			}
			set
			{
				// A new non-null mapping raises ChoiceMappingChanged; if none was set and the
				// validater has no mapping, the field turns from plain to enumerated, which is
				// only traced, not refused.
				if  (value != null)
				{
					//If there is a value to set.
					if (!value.Equals(m_objectChoiceMapping))
					{
						//And the new value is different from the previous value.
						if  (m_objectChoiceMapping == null)
						{
							//Check for inconsistency
							if (ChoiceValidater.Mapping() == null)
							{
								IncompatibleTypeChange("ChoiceMapping");
							}
						}

						m_objectChoiceMapping = value;
						OnChoiceMappingChanged(EventArgs.Empty);
					}
				}
				else
				{
					// Clearing is traced when a mapping existed, explicit or from the validater,
					// and raises no ChoiceMappingChanged event.
					if (m_objectChoiceMapping != null || ChoiceValidater.Mapping() != null)
					{
						IncompatibleTypeChange("ChoiceMapping");
					}

					m_objectChoiceMapping = value;
				}
			}
		}

		public IChoiceValidater ChoiceValidater
		{
			get
			{
				// Falls back to the attribute definition's validater when none is set here.
				return m_ichoicevalidater == null ?  AttributeDefinition.Validater : m_ichoicevalidater;
			}
			set
			{
				// The enumerated state is sampled before the swap so a change between choice and
				// non-choice can be detected afterwards.
				bool boolIsEnumerated= IsEnumerated();
				m_ichoicevalidater = value;

				// An explicit mapping that disagrees with the new validater's mapping is dropped,
				// letting the validater's mapping take over, and listeners are told.
				if ( m_ichoicevalidater != null && m_ichoicevalidater.Mapping() != null && m_objectChoiceMapping != null &&
                    !m_objectChoiceMapping.Equals(m_ichoicevalidater.Mapping()) )
				{
					m_objectChoiceMapping = null;
					OnChoiceMappingChanged(EventArgs.Empty);
				}

				//Check for inconsistency
				if (boolIsEnumerated != IsEnumerated())
				{
					IncompatibleTypeChange("ChoiceValidater.set");
				}
			}
		}

        public override object DefaultValue
        {
            get
            {
                if (m_objectDefaultValue != null)
                {
                    // A DefaultValueDelegate is invoked on every read, so the default is computed
                    // when it is asked for.
                    return m_objectDefaultValue is DefaultValueDelegate ? ((DefaultValueDelegate)m_objectDefaultValue)() : m_objectDefaultValue;
                }
                else
                {
                    return AttributeDefinition.DefaultValue;
                }
            }
        }
        
        public override FieldDataType FieldDataType
		{
			get { return TypeLibrary.FieldDataTypeFromType(Type); }
        }

		public override string Name
		{
			get
			{
				return m_stringName == null ? AttributeDefinition.Name : m_stringName;
			}
		}
		
		public override string Notes
		{
			get { return AttributeDefinition.Notes; }
		}

		public IAttributeDefinition PublicAttributeDefinition
		{
			get {return AttributeDefinition;}
		}

		public Type SystemType => Type;

		public Type Type => AttributeDefinition.Type;

		public string TypeDefinitionLabel  => TextManager.Current[TypeDefinitionName];

		public string TypeDefinitionName  => AttributeDefinition.TypeCategory;

		public object ValueObject
		{
			// Reads and writes at the editor model's current position directly on the attribute
			// model, without the id translation, string conversion and dirty marking done by
			// GetValueAt and SetValueAt.
			get { return AttributeModel.GetValue(EditorModel.Position); }
			set { ((IEditField)AttributeModel).SetValue(EditorModel.Position, value); }
		}
		#endregion
		
        #region Methods

        public override IChoiceFieldDefinition AsChoiceFieldDefinition()
        {
			// Only boolean fields get a choice view, whose two entries come from
			// HandleBooleanChoices; every other type returns null.
			if (FieldDataType == FieldDataType.Boolean)
			{
				return ChoiceFieldDefinitionFactory.New(
                    AttributeDefinition.Name, 
                    (IElementEditorModel)EditorModel, 
                    AttributeModel, 
                    new ChoicesDelegate(HandleBooleanChoices), 
                    true,
					"Value",
					"Key");
			}
			else
			{
				return null;
			}
        }

        /// <summary>
        /// Return a version of this field's name that is well-suited for control-naming 
        /// (such as when associating a text box with a control editor/display).
        /// </summary>
        /// <returns></returns>
		public string ControlName()
		{
            // For example "Pump.Flow" becomes "Pump_Flow", and LabelControlName then gives
            // "Pump_FlowLabel".
            return Name.Replace(ATTRIBUTE_NAME_SEPARATOR_CHAR, CONTROL_NAME_SEPARATOR_CHAR);
        }

        public string LabelControlName()
        {
            return ControlName() + LABEL_CONTROL_SUFFIX;        
        }

		public string UnitLabelControlName()
		{
			return ControlName() + UNIT_LABEL_CONTROL_SUFFIX;
		}

		public override string Validate(object aobject)
		{
			// Uses the validater set here, or the attribute definition's when none is set.
			return ChoiceValidater.Value(aobject);
		}

		public bool IsBoolean() => AttributeDefinition.Type == typeof(bool);

		public bool IsCommand() => AttributeDefinition.Type == typeof(Delegate);

		public bool IsDateTime() => AttributeDefinition.Type == typeof(DateTime);

		public virtual bool IsEnumerated() => ChoiceMapping != null;

		/// <summary>
		/// Any field whose validater differs from the factory's None instance qualifies, as well as
		/// boolean, text and unitized fields.
		/// </summary>
		public bool IsGlobalEditable()
		{
			//A standard way for the platform to know what attributes/fields are relevant to edit.
			return IsBoolean() || IsText() || IsUnitized() || ChoiceValidater != ChoiceValidaterFactory.Current.None();
		}

		public bool IsIdFieldBindable() => m_blnIsIdFieldBindable;

		/// <summary>
		/// A memo is a text field whose attribute name ends in "notes" or "Notes", such as
		/// "siteNotes".
		/// </summary>
		public bool IsMemo() => IsText() && (AttributeDefinition.Name.EndsWith("notes") || AttributeDefinition.Name.EndsWith("Notes"));

		public bool IsSelectionSet() => AttributeDefinition.Type == typeof(ISelectionSet);

		public bool IsText() => AttributeDefinition.Type == typeof(string);

		public bool IsUnitized() => AttributeDefinition.StorageUnit != Unit.None;
		#endregion
        #endregion

        #region Internal Methods
        #region Hooks and Callbacks

	    public override object GetValueAt(int aposition)
	    {
	        // The no-position sentinel yields the type's null value instead of reading an element.
	        if (aposition == ElementEditorModelBase.NO_POSITION)
	        {
	            return DefaultNullValue();
	        }
	        
	        // Selectable table editors address rows by element id, so the position is translated
	        // before the read.
	        return (EditorModel is IDisconnectedSelectableTableEditorModel)
	            ? GetAttributeValue(((IDisconnectedSelectableTableEditorModel) EditorModel).ElementIdAt(aposition))
	            : GetAttributeValue(aposition);
	    }

	    protected virtual object GetAttributeValue(int aposition)
        {
            return AttributeModel.GetValue(aposition);
        }

        public override void SetValueAt(int aposition, object avalue)
		{
			// The string conversion gets the same id or position as the write, so overrides of
			// ObjectFromString see the key the value is stored under.
			if (EditorModel is IDisconnectedSelectableTableEditorModel)
			{
                SetAttributeValue(
                    ((IDisconnectedSelectableTableEditorModel)EditorModel).ElementIdAt(aposition), 
                    avalue is string ? 
                        ObjectFromString(((IDisconnectedSelectableTableEditorModel)EditorModel).ElementIdAt(aposition), (string)avalue) : 
                        avalue);
			}
			else
			{
				SetAttributeValue(
                    aposition, 
                    avalue is string ? 
                        ObjectFromString(aposition, (string) avalue) : 
                        avalue);
			}

			// Every write, even of an unchanged value, marks the owning model dirty and notifies
			// it; EditorModel must implement IDisconnectedElementEditorModelInternal for the cast
			// to succeed.
			DisconnectedElementEditorModel.MakeDirty();
            DisconnectedElementEditorModel.NotifyValueSet(this);
		}

        protected virtual void SetAttributeValue(int aposition, object avalue)
        {
			((IEditField)AttributeModel).SetValue(aposition, avalue);
        }
        #endregion
		protected IAttributeDefinition AttributeDefinition
		{get{return m_iattributedefinition;}}
		
		protected IField AttributeModel
		{get{return (IField)m_iattributedefinition;}}

        protected override string DefaultLabel
        {
            get	{return AttributeDefinition.Label;}
        }

        internal IDisconnectedElementEditorModelInternal DisconnectedElementEditorModel =>
            (IDisconnectedElementEditorModelInternal)EditorModel;
        
		protected void IncompatibleTypeChange(string asMethod)
		{
			// Type changes are only traced at debug level; the change itself still goes ahead.
			string stringMessage = "Incompatible FieldDefinition type change at runtime.";
			TraceLibrary.WriteLine(HmTraceLevel.Debug, this, asMethod, stringMessage);
		}
		
        protected virtual object ObjectFromString(int aintIdOrPosition, string astring)
        {
            try
            {
                // Text that cannot be parsed becomes null instead of an error; only
                // FormatException is caught.
                return TypeLibrary.NewFromString(Type, astring);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        protected void OnChoiceMappingChanged(EventArgs e)
        {
            if (ChoiceMappingChanged != null)
            {
                ChoiceMappingChanged(this, e);
            }
        }

        public static FieldDefinition NewFieldDefinition(IElementEditorModel aam, IField aad)
        {
            return NewFieldDefinition(aam, aad, null);
        }

        public static FieldDefinition NewFieldDefinition(
		    IElementEditorModel adeemb, 
            IField aattribute, 
            string asName)
		{
			IAttributeDefinition iad = (IAttributeDefinition)aattribute;

			// The first match wins: a Delegate-typed attribute is a command even with a choice
			// mapping, and a choice attribute with a storage unit becomes a choice field, not a
			// unitized one.
			if (iad.Type == typeof(Delegate))
			{
				return new CommandFieldDefinition(adeemb, aattribute, asName, null);
			}
			else if (iad.Validater != null && iad.Validater.Mapping() != null)
			{
				return new ChoiceFieldDefinition(adeemb, aattribute, asName);
			}
			else if (iad.StorageUnit != Unit.None)
			{
				return new UnitizedFieldDefinition(adeemb, aattribute, asName);
			}
			else if (iad.Type == typeof(DateTime))
			{
				return new DateTimeFieldDefinition(adeemb, aattribute, asName);
			}
			else
			{
				return new FieldDefinition(adeemb, aattribute, asName);
			}
        }

		public static IFieldDefinition NewFieldDefinition(IField field, IElementEditorModel editorModel,
		    params object[] args)
		{
			IFieldDefinition fieldDefinition;
			switch (field.FieldDataType)
			{
			    case FieldDataType.Real:
			        // Real fields expect args[0] to be a NumericFormatter.
			        fieldDefinition = new UnitizedDomainFieldDefinition(editorModel, field, field.Name, ((IEditField)field).DefaultValue, 
			                (NumericFormatter)args[0]);
					break;
			    case FieldDataType.Collection:
			        // Collection fields expect a Type in args[0] and a NumericPresentationManager
			        // in args[1]; the nested model is named after the field plus "Model".
			        Type type = (Type)args[0];
			        NumericPresentationManager numericPresentationManager = (NumericPresentationManager)args[1];
                    fieldDefinition = new CollectionDomainFieldDefinition(field.Name+"Model", type, editorModel, numericPresentationManager, field, field.Name);
					break;
			    case FieldDataType.Enumerated:
			        fieldDefinition = ChoiceFieldDefinitionFactory.New(field.Name, (IDomainElementEditorModel)editorModel, (IEnumeratedField)field);
			        break;
			    default:
			        // Fields that are not IEditField get a null default and are made read-only.
			        if (field is IEditField)
			        {
			            fieldDefinition = new DomainFieldDefinition(editorModel, field, field.Name, ((IEditField) field).DefaultValue);
			        }
			        else
			        {
			            DomainFieldDefinition dfd = new DomainFieldDefinition(editorModel, field, field.Name, null);
			            dfd.ReadOnly = true;
			            fieldDefinition = dfd;
			        }
			        break;
			}
			return fieldDefinition;
		}
        #endregion
        #region Internal Properties

        protected System.Type RuntimeType()
        {
		    // Unitized takes precedence over command, and command over enumerated.
		    if (IsUnitized())
			{
				return typeof(IUnitizedFieldDefinition);
			}
		    if (IsCommand())
			{
				return typeof(ICommandFieldDefinition);
			}
		    if (IsEnumerated())
			{
				return typeof(IChoiceFieldDefinition);
			}
		    return typeof(IFieldDefinition);
        }

        protected IList HandleBooleanChoices(IFieldDefinition fd, int id)
		{
			IList mapping = new ArrayList(2);
			// Key and value are both the localized text, so the chosen entry is the translated
			// word rather than a bool.
			mapping.Add(new DictionaryEntryEx(TextManager.Current["True"], TextManager.Current["True"]));
			mapping.Add(new DictionaryEntryEx(TextManager.Current["False"], TextManager.Current["False"]));
			return mapping;
		}
        #endregion

        #region Member Variables
		
        static char ATTRIBUTE_NAME_SEPARATOR_CHAR = '.';
		static readonly char CONTROL_NAME_SEPARATOR_CHAR = '_';
		static readonly string LABEL_CONTROL_SUFFIX = "Label";
		static readonly string UNIT_LABEL_CONTROL_SUFFIX = "UnitLabel";

		protected object m_objectChoiceMapping;
        protected object m_objectChoices;
        private IAttributeDefinition m_iattributedefinition;
        private bool m_blnIsIdFieldBindable;
        private IChoiceValidater m_ichoicevalidater;
        private string m_stringName;
        #endregion
	}
}
