/*
 * Defines a collection field whose cells are edited as a list of logical controls, and lets
 * callers override the edit status it reports. NewTableEditorModelFor builds a
 * LogicalControlCollectionListViewEditorModel for each collection and passes it the logical
 * control manager from the constructor. SetEditStatus stores any status, ResetEditStatus restores
 * the one the base class reports, and the overridden EditStatus property returns the stored value.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls
{
    /// <summary>
    /// LogicalControlSetCollectionFieldDefinition
    /// </summary>
    public class LogicalControlSetCollectionFieldDefinition : CollectionDomainFieldDefinition
    {
        private ISupportElementManager m_logicalControlManager;
        /// <summary>
        /// The constructor does not set this, so it holds the default EditStatus value until
        /// SetEditStatus or ResetEditStatus runs.
        /// </summary>
        private EditStatus m_editStatus;

        /// <summary>
        /// LogicalControlSetCollectionFieldDefinition
        /// </summary>
        /// <param name="acollectionEditorModelName"></param>
        /// <param name="acollectionEditorType"></param>
        /// <param name="aeditormodel"></param>
        /// <param name="anpm"></param>
        /// <param name="acollectionField"></param>
        /// <param name="aname"></param>
        /// <param name="aobjectDefaultValue"></param>
        public LogicalControlSetCollectionFieldDefinition(
            string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm,
            IField acollectionField, string aname, object aobjectDefaultValue, ISupportElementManager logicalControlManager)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField, aname, aobjectDefaultValue)
        {
            // Passed unchanged to every table model built in NewTableEditorModelFor.
            m_logicalControlManager = logicalControlManager;
        }

        /// <summary>
        /// SetEditStatus 
        /// </summary>
        /// <param name="status">status</param>
        public void SetEditStatus(EditStatus status)
        {
            EditStatus = status;
        }

        /// <summary>
        /// ResetEditStatus
        /// </summary>
        public void ResetEditStatus()
        {
            // base.EditStatus calls the base class getter rather than this override, so this
            // copies the base class's own status into the field.
            EditStatus = base.EditStatus;
        }

        /// <summary>
        /// The collection must implement ICollectionFieldListManager, or the cast fails.
        /// </summary>
        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            return new LogicalControlCollectionListViewEditorModel((ICollectionFieldListManager)acollection,
                Name, NumericPresentationManager, m_logicalControlManager);
        }

        /// <summary>
        /// Gets or sets the edit status.
        /// </summary>
        protected override EditStatus EditStatus
        {
            // Getter and setter use only the local field, so the status this definition reports is
            // whatever was last stored.
            get { return m_editStatus; }
            set { m_editStatus = value; }
        }
    }
}
