/*
 * Wraps one alternative type as a property grid model with a single read-only row. The constructor
 * stores the type and then builds the field list, which holds one label field that reads the
 * type's Label. Every editing member of the grid interface either does nothing or answers no, and
 * the edit status never reports a change.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
    /// <summary>
    /// The property grid model of an alternative type's node in the alternatives tree (its caller is
    /// 202's alternatives panel, beside
    /// AlternativeTreeNodeEditorModel): it shows the type's label, read only, and edits nothing.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class AlternativeTypeTreeNodeEditorModel : ElementEditorModelBase, IPropertyGridEditorModel
    {
        private readonly IAlternativeType m_alternativeType;

        public AlternativeTypeTreeNodeEditorModel(IAlternativeType alternativeType)
            : base("AlternativeTypeTreeNodeEditorModel", null)
        {
            m_alternativeType = alternativeType;
            // Called only after m_alternativeType is set, because the label field captures that
            // reference.
            InitializeFieldDefinitions();
        }

        /// <summary>
        /// Always reports position 0 and ignores any set, matching the single row that Count
        /// reports.
        /// </summary>
        public override int Position
        {
            get { return 0; }
            set { }
        }

        protected override string LabelKey
        {
            get { return "AlternativeTypeTreeNodeEditorModel"; }
        }

        protected override void InitializeFieldDefinitions()
        {
            // The only field definition, named "Label", with the translated caption. The wrapped
            // field supplies the value.
            FieldDefinitions.Add(new AlternativeIdFieldDefinition(new AlternativeTypeLabelField(m_alternativeType), "Label", true, TextManager.Current["Label"]));
        }

        protected override bool IsEditStatusModified()
        {
            return false;
        }

        public bool AllowNew { get { return false; } }
        /// <summary>
        /// Only one row. AddNew, RemoveIndices and Commit change nothing, and Commit reports 0.
        /// </summary>
        public int Count { get { return 1; } }
        public bool AllowRemove { get { return false; } }
        public int AddNew() { return 0; }
        public bool AllowEdit { get { return false; } }
        public void RemoveIndices(IList aindices) { }
        public int Commit() { return 0; }
        public bool IsDirty { get { return false; } }
        public void EndEdit() { }
        public void CancelEdit() { }
        public void BeginEdit() { }
        public virtual void UpdateElementID(int id) { }
        public IList FilteredFieldDefinitions() { return FieldDefinitions; }

        /// <summary>
        /// The alternative type's label as a read-only field.
        /// </summary>
        private class AlternativeTypeLabelField : IField
        {
            private readonly IAlternativeType m_type;

            public AlternativeTypeLabelField(IAlternativeType type) { m_type = type; }

            /// <summary>
            /// Ignores the id and returns the wrapped type's label, whatever row is asked for.
            /// </summary>
            public object GetValue(int id) { return m_type.Label; }
            /// <summary>
            /// Both bulk getters return new empty tables, so only GetValue yields the label.
            /// </summary>
            public IDictionary GetValues(HmIDCollection ids) { return new Hashtable(); }
            public IDictionary GetValues() { return new Hashtable(); }
            /// <summary>
            /// The field id is the alternative type's own id.
            /// </summary>
            public int Id { get { return m_type.Id; } }
            public string Notes { get { return string.Empty; } set { } }
            public string Name { get { return "Label"; } }
            public FieldDataType FieldDataType { get { return FieldDataType.Text; } }
            /// <summary>
            /// The caption is the text looked up for Name. The setters of Notes, Label and Category
            /// discard the value.
            /// </summary>
            public string Label { get { return TextManager.Current[Name]; } set { } }
            public string Category { get { return TextManager.Current["category_general"]; } set { } }
        }
    }
}
