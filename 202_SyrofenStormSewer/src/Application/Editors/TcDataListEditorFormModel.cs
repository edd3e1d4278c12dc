/*
 * Wraps the Tc data list editor in a form model. The user control model is created on first access
 * from the stored parent editor model and collection field definition. Ok commits the user control
 * before the form's own Ok. Dispose releases the user control and clears the reference, so a later
 * read of UserControlModel would build a new one.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.EditorModel.Collections.Common;
using Syrofen.StormSewer.Support.Domain;

namespace Syrofen.StormSewer.Application.Editors
{
    public class TcDataListEditorFormModel : SyrofenFormModel
    {
        private TcDataListEditorUserControlModel m_userControlModel;
        private IDomainElementEditorModel m_editorModel;
        private CollectionDomainFieldDefinition m_cfd;

        /// <summary>
        /// Initializes a new instance of the TcDataListEditorFormModel class.
        /// </summary>
        public TcDataListEditorFormModel(IApplicationModel aapplicationModel, IDomainElementEditorModel parentEditorModel, CollectionDomainFieldDefinition cfd)
            : base("TcDataListEditorFormModel", aapplicationModel)
        {
            m_cfd = cfd;
            m_editorModel = parentEditorModel;
        }

        #region SyrofenFormModel Members

        public override void Ok()
        {
            // The user control must commit its list into the parent editor model first; reading
            // UserControlModel here also creates it if it does not exist yet.
            UserControlModel.Ok();
            base.Ok();
        }

        public override void Dispose()
        {
            if (m_userControlModel != null)
            {
                // Only a user control that was actually created is disposed.
                m_userControlModel.Dispose();
            }
            m_userControlModel = null;
            base.Dispose();
        }

        public TcDataListEditorUserControlModel UserControlModel
        {
            get
            {
                if (m_userControlModel == null)
                {
                    // Built with the same parent editor model and collection field the form
                    // received, so both work on the same list.
                    m_userControlModel = new TcDataListEditorUserControlModel(DomainApplicationModel, m_editorModel, m_cfd);

                }
                return m_userControlModel;
            }
        }
        #endregion
    }
}
