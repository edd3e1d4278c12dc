/*
 * Defines two editor models for setting up scenarios. The first binds three editable attributes of
 * a plain object: the scenario creation type and the pre- and post-development prefixes. Whether
 * each prefix can be edited depends on the creation type chosen. The second is a single-column
 * table in which the user can add, edit and remove return event labels.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.ScenarioSetup
{
    /// <summary>
    /// Works on a disconnected object rather than a domain element. Each field wraps an attribute
    /// of Element whose name matches an entry in ElementProperties.
    /// </summary>
    public class ScenarioSetupElementEditorModel : SingleElementEditorModelBase
    {
        #region public methods
        public ScenarioSetupElementEditorModel(NumericPresentationManager anpm, object aoElement)
            : base("ScenarioSetupElementEditorModel", anpm, aoElement)
        { }

        #endregion
        #region Overrides
        protected override void InitializeFieldDefinitions()
        {
            IAttributeDefinition attrdef = null;
            IField field = null;

            // The creation type must stay the first definition, because both prefix read-only
            // delegates read it as FieldDefinitions[0].
            attrdef = new DisconnectedAttributeDefinition("ScenarioCreationType", typeof(Int32));
            field = new ObjectAttributeModel(attrdef, Element, "ScenarioCreationType");
            // The chained casts on FieldDefinitions[FieldDefinitions.Count - 1] set up the
            // definition just added. Its choices show the DictionaryEntryEx key, store the integer
            // value, and allow picking from the list only.
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetCreationType);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).Label = TextManager.Current["ScenarioCreationTypeLabel"];

            attrdef = new DisconnectedAttributeDefinition("PreDevPrefix", typeof(String));
            field = new ObjectAttributeModel(attrdef, Element, "PreDevPrefix");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).Label = TextManager.Current["PreDevPrefixLabel"];
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetPreDevReadOnly);

            attrdef = new DisconnectedAttributeDefinition("PostDevPrefix", typeof(String));
            field = new ObjectAttributeModel(attrdef, Element, "PostDevPrefix");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).Label = TextManager.Current["PostDevPrefixLabel"];
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetPostDevReadOnly);

        }

        /// <summary>
        /// Lists the attribute names of the object that this model reads and writes. They match the
        /// names used for the fields above.
        /// </summary>
        protected override string[] ElementProperties
        {
            get
            {
                return new string[] {"ScenarioCreationType",
                                        "PreDevPrefix",
                                        "PostDevPrefix"};
            }
        }
        #endregion

        #region helpers


        /// <summary>
        /// Builds a new list on each call. Each choice pairs a localized label with the integer
        /// value of the matching ScenarioCreationTypeEnum member.
        /// </summary>
        IList GetCreationType(IFieldDefinition fd, int id)
        {
            IList choices = new ArrayList();
            choices.Add(new DictionaryEntryEx(TextManager.Current["scenariocreationtype_preposttype"], (int)ScenarioCreationTypeEnum.PrePost, DictionaryEntryExStringType.DisplayString));
            choices.Add(new DictionaryEntryEx(TextManager.Current["scenariocreationtype_preonlytype"], (int)ScenarioCreationTypeEnum.PreOnly, DictionaryEntryExStringType.DisplayString));
            choices.Add(new DictionaryEntryEx(TextManager.Current["scenariocreationtype_postonlytype"], (int)ScenarioCreationTypeEnum.PostOnly, DictionaryEntryExStringType.DisplayString));
            return choices;
        }

        /// <summary>
        /// The pre-development prefix can be edited for PrePost and PreOnly and is read-only for
        /// any other value, such as PostOnly.
        /// </summary>
        bool GetPreDevReadOnly(IFieldDefinition fd, int id)
        {
            IBindingFieldDefinition creationType = (IBindingFieldDefinition)FieldDefinitions[0];
            if ((int)creationType.Value == (int)ScenarioCreationTypeEnum.PrePost ||
                (int)creationType.Value == (int)ScenarioCreationTypeEnum.PreOnly)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Mirrors GetPreDevReadOnly: the post-development prefix can be edited for PrePost and
        /// PostOnly, and is read-only for PreOnly.
        /// </summary>
        bool GetPostDevReadOnly(IFieldDefinition fd, int id)
        {
            IBindingFieldDefinition creationType = (IBindingFieldDefinition)FieldDefinitions[0];
            if ((int)creationType.Value == (int)ScenarioCreationTypeEnum.PrePost ||
                (int)creationType.Value == (int)ScenarioCreationTypeEnum.PostOnly)
            {
                return false;
            }
            return true;
        }
        #endregion


    }

    /// <summary>
    /// A table model with one column, holding return event labels. Rows can be added, edited and
    /// removed. Columns cannot be reordered, relabeled or sorted, but their width can be resized.
    /// </summary>
    public class ScenarioSetupReturnEventTableModel : DisconnectedObjectEditorModelBase, ITableEditorModel
    {
        #region Private members
        IList m_listColumnDefinitions;
        #endregion

        #region Public methods
        public ScenarioSetupReturnEventTableModel(IObjectListManager amanager, NumericPresentationManager anpm)
            : base("ScenarioSetupReturnEventTableModel", amanager, anpm)
        {
            AllowNew = true;
            AllowEdit = true;
            AllowRemove = true;
            // Relies on FieldDefinitions already holding the return event field when this body
            // runs. The column is bound to it with a width of 49.
            this.ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[0], 49));
        }

        /// <summary>
        /// Rows carry no header text, whatever the index.
        /// </summary>
        public string GetRowLabelAt(int aindex)
        {
            return String.Empty;
        }
        #endregion

        #region ITableEditorModel implementation
        /// <summary>
        /// Created on first access, so the constructor can add the column without setting up the
        /// list first.
        /// </summary>
        public IList ColumnDefinitions
        {
            get
            {
                if (m_listColumnDefinitions == null)
                {
                    m_listColumnDefinitions = new ArrayList();
                }
                return m_listColumnDefinitions;
            }

        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return false; }
        }
        #endregion
        #region Overrides
        protected override void InitializeFieldDefinitions()
        {
            // Uses the first supported field of the element manager as the only editable column.
            IField field = ElementManager.SupportedFields()[0];

            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).Label = TextManager.Current["ScenarioCreator_ReturnEventLabel"];
        }

        protected override string[] ElementProperties
        {
            get
            {
                return new string[] { "ReturnEventLabel" };
            }
        }
        #endregion
    }
}
