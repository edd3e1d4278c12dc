/*
 * Lists the elements found by the drawing navigator as a read-only table over a given id
 * collection, with a label column and an id column computed per row. Labels are read from the
 * current project through the application model, so an id whose element no longer exists shows an
 * empty label. Sorting and filtering only raise the before and after notifications, so the ids
 * keep the order they were given in. Checkboxes, row label editing and row images are all switched
 * off. Reset swaps in an empty collection.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Adapting
{
    /// <summary>
    /// The drawing navigator's list of found elements: a read-only table over their ids, showing
    /// the label and the id of each one. Sorting and filtering keep the order of the ids given.
    /// </summary>
    public class DrawingNavigatorTableEditorModel : SelectableHmIDCollectionReadOnlyTableEditorModelBase, IListViewEditorModel
    {
        public DrawingNavigatorTableEditorModel(IDomainApplicationModel domainApplicationModel, HmIDCollection hmIdCollection, string name)
            : base(hmIdCollection, name)
        {
            // The application model must be set before the two initialize calls, since both return
            // early while it is null.
            m_appModel = domainApplicationModel;
            // The base constructor runs these before the application model is known.
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }

        /// <summary>
        /// Empties the list, as when the project it came from is changed or closed.
        /// </summary>
        public void Reset()
        {
            // The model is reset onto a new, empty id collection rather than cleared in place.
            ResetEditorModel(new HmIDCollection());
        }

        public int ElementId
        {
            // With no row selected, Position can be outside the rows, and then ElementIdAt gives
            // NO_ID.
            get { return ElementIdAt(Position); }
        }

        public int ElementIdAt(int position)
        {
            // Out-of-range positions such as -1 or Count give NO_ID instead of throwing. With
            // three ids, position 0 gives the first id.
            return position > -1 && position < Count ? HmIDCollection[position] : NO_ID;
        }

        public override void ApplySortFilter()
        {
            // Nothing reorders the collection between the two notifications, so views refresh on
            // the original order.
            OnBeforeSortAndFilter();
            OnAfterSortandFilter();
        }

        public override bool IsSelectable(IFieldDefinition fieldDefinition)
        {
            return true;
        }

        #region IListViewEditorModel
        public virtual bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        public virtual bool GetCheckedAt(int aposition)
        {
            return false;
        }

        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }

        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        public virtual bool SupportsCheckBoxes
        {
            get { return false; }
        }

        public bool SupportsRowLabelEditing
        {
            get { return false; }
        }
        #endregion

        protected IDomainApplicationModel AppModel
        {
            get { return m_appModel; }
        }

        protected override void InitializeFieldDefinitions()
        {
            // The checks make repeat calls harmless: a call made before the application model is
            // set adds nothing, and a call after the fields exist adds no duplicates.
            if (AppModel == null || FieldDefinitions.Count > 0)
            {
                return;
            }
            FieldDefinitions.Add(new DrawingNavigatorLabelFieldDefinition(this));
            FieldDefinitions.Add(new DrawingNavigatorIDFieldDefinition(this));
        }

        protected override void InitializeColumnDefinitions()
        {
            if (AppModel == null || ColumnDefinitions.Count > 0)
            {
                return;
            }
            // The columns are found by the names the two field definitions return, "Label" and
            // "ElementID", with widths 30 and 12.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 30));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementID"), 12));
        }

        /// <summary>
        /// The label of an element of the current project; ids of deleted elements show no label.
        /// </summary>
        internal string LabelOf(int id)
        {
            IDomainProject project = AppModel.ProjectManager.CurrentProject as IDomainProject;
            // With no current domain project or data set, or for an id that does not exist, the
            // label is an empty string.
            if (project == null || project.DomainDataSet == null || !project.DomainDataSet.Exists(id))
            {
                return string.Empty;
            }
            // The label field for domain elements is fetched on each call and then read for the
            // one id.
            IField labelField = project.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0);
            return (string)labelField.GetValue(id);
        }

        private IDomainApplicationModel m_appModel;
    }

    /// <summary>
    /// Read-only column of the drawing navigator table.
    /// </summary>
    internal abstract class DrawingNavigatorFieldDefinitionBase : FieldDefinitionBase
    {
        protected DrawingNavigatorFieldDefinitionBase(DrawingNavigatorTableEditorModel model) : base(model)
        {
            // Every column is read-only, and a write through SetValueAt throws
            // NotSupportedException.
            ReadOnly = true;
        }

        protected DrawingNavigatorTableEditorModel Table
        {
            get { return (DrawingNavigatorTableEditorModel)EditorModel; }
        }

        protected override string DefaultLabel
        {
            get { return Name; }
        }

        public override void SetValueAt(int aposition, object avalue)
        {
            throw new NotSupportedException("Field definition is ReadOnly.");
        }
    }

    internal class DrawingNavigatorLabelFieldDefinition : DrawingNavigatorFieldDefinitionBase
    {
        public DrawingNavigatorLabelFieldDefinition(DrawingNavigatorTableEditorModel model) : base(model) { }

        public override string Name { get { return "Label"; } }
        public override FieldDataType FieldDataType { get { return FieldDataType.Text; } }

        public override object GetValueAt(int aposition)
        {
            // The row position is turned into an id first, so an out-of-range row asks for the
            // label of NO_ID.
            return Table.LabelOf(Table.ElementIdAt(aposition));
        }
    }

    internal class DrawingNavigatorIDFieldDefinition : DrawingNavigatorFieldDefinitionBase
    {
        public DrawingNavigatorIDFieldDefinition(DrawingNavigatorTableEditorModel model) : base(model) { }

        public override string Name { get { return "ElementID"; } }
        public override FieldDataType FieldDataType { get { return FieldDataType.Integer; } }

        public override object GetValueAt(int aposition)
        {
            return Table.ElementIdAt(aposition);
        }
    }
}
