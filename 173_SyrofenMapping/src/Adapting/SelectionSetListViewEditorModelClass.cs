/*
 * Presents the selection set element editor model as a list view with one row per element id, a
 * single label column of width 25, no check boxes and image index 0 on every row. Labels are read
 * from the manager's "Label" field by element id. Renaming instead goes through the model's own
 * "Label" field definition, is committed, and is then announced to views for that one row. Refresh
 * reloads the ids and then redraws everything.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
    /// <summary>
    /// List view of the selection sets: one label column, one image for every row.
    /// </summary>
    public class SelectionSetListViewEditorModel : SelectionSetElementEditorModel, IListViewEditorModel
    {
        public SelectionSetListViewEditorModel(FieldDelegate fielddelegate, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IProjectEventChannel projecteventchannel, IApplicationModel applicationModel, IFeatureManager afeaturemanager)
            : base(fielddelegate, amanager, anpm, achannel, aundomanager, projecteventchannel, applicationModel)
        {
            // Only stored and handed out through FeatureManager; nothing in this class reads it.
            m_featureManager = afeaturemanager;
            // The column list is created by its field initializer, which runs before this body, so
            // Add has a list to add to.
            ColumnDefinitions.Add(new ColumnDefinition(new SelectionSetListViewEditorModelLabelFieldDefinition(this), 25));
        }

        public IFeatureManager FeatureManager
        {
            get { return m_featureManager; }
        }

        /// <summary>
        /// Reloads the ids from the manager and tells the views.
        /// </summary>
        public void Refresh()
        {
            // The ids are reloaded before FullRefresh so that the views redraw against the new
            // rows.
            InitializeElementIds();
            FullRefresh();
        }

        #region IListViewEditorModel
        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        public bool SetRowLabelAt(int aposition, string alabel)
        {
            // An empty string is rejected and nothing changes, but a null label passes this check
            // and goes on to the field definition.
            if (alabel != null && alabel.Length < 1)
                return false;

            // The cast throws if the "Label" definition is not positioning; a null lookup instead
            // fails at SetValueAt.
            IPositioningFieldDefinition fielddefinition = (IPositioningFieldDefinition)base.FieldDefinitionNamed("Label");
            fielddefinition.SetValueAt(aposition, alabel);
            // Commit runs before the event, so the change is already committed when listeners
            // react.
            Commit();
            // Only the renamed position is reported, marked as a label change, rather than a full
            // refresh.
            OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] { aposition }), ListViewItemAttributeChangeType.LabelChanged));
            return true;
        }

        public String GetRowLabelAt(int aindex)
        {
            // This reads the manager's field directly rather than the model's "Label" definition
            // used for writing.
            IField field = Manager.ModelingElementField("Label");
            // The cast throws if the stored label is not a string.
            return (String)field.GetValue(this.ElementIdAt(aindex));
        }

        public bool SupportsRowLabelEditing
        {
            get { return true; }
        }

        public bool SupportsCheckBoxes
        {
            get { return false; }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return true; }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return false; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        public IList ColumnDefinitions
        {
            get { return m_columndefinitions; }
        }
        #endregion IListViewEditorModel

        private IFeatureManager m_featureManager;
        private IList m_columndefinitions = new ArrayList();
    }
}
