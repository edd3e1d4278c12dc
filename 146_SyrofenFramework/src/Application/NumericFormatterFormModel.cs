/*
 * Adapts a numeric formatter editor model to a form, sharing one undo manager with it from
 * construction. Cancel abandons the edit and undoes one step if the editor stays dirty. Ok commits
 * the edit and flags the current project dirty when a domain application model exists.
 */
using System.Windows.Forms;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
    public class NumericFormatterFormModel : SyrofenFormModel
    {
        #region private variable declarations
        private NumericFormatterEditorModel m_numericformattereditormodel;
        private UndoManager m_undomanager;
        #endregion

        public NumericFormatterFormModel(IApplicationModel aapplicationmodel, NumericFormatterEditorModel aeditormodel, UndoManager aundomanager) : base("NumericFormatterFormModel", aapplicationmodel)
        {
            m_numericformattereditormodel = aeditormodel;
            // The editor model and this form hold the same undo manager instance, which Cancel
            // later uses.
            m_numericformattereditormodel.UndoManager = aundomanager;
            m_undomanager = aundomanager;
        }

        #region properties
        private UndoManager UndoManager
        {
            get
            {
                return m_undomanager;
            }
        }

        public NumericFormatterEditorModel NumericFormatterEditorModel
        {
            get
            {
                return m_numericformattereditormodel;
            }
        }
        #endregion

        public override void Cancel()
        {
            NumericFormatterEditorModel.CancelEdit();
            // IsDirty is read after CancelEdit, so only a still-dirty editor triggers one Undo.
            if (NumericFormatterEditorModel.IsDirty)
            {
                UndoManager.Undo();
            }
            base.Cancel();
        }

        public override void Ok()
        {
            NumericFormatterEditorModel.Commit();

            // With no domain application model, the commit still happens but no project is marked
            // dirty.
            if (DomainApplicationModel != null)
            {
                ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
            }

            base.Ok();
        }

        public override void Dispose()
        {
            // Only the editor model is disposed here, not the undo manager it shares.
            m_numericformattereditormodel.Dispose();
        }
    }
}
