/*
 * Supplies the form model for license configuration. It holds one editor model, created lazily
 * from the application's user options and disposed along with the form.
 */
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    public class EntitlementLicenseOptionsFormModel : PreInitializedSyrofenFormModel
    {
        public EntitlementLicenseOptionsFormModel() : base("EntitlementLicenseOptionsFormModel") {}

        public override void Dispose()
        {
            if (null != m_editorModel)
            {
                m_editorModel.Dispose();
            }

            // Clearing the field after disposal makes a later read of
            // EntitlementLicenseEditorModel build a fresh editor model rather than return the
            // disposed one.
            m_editorModel = null;
            base.Dispose();
        }

        #region Properties
        public EntitlementLicenseOptionsEditorModel EntitlementLicenseEditorModel
        {
            get
            {
                if (null == m_editorModel)
                {
                    // The user options are cast with "as", so the editor model receives null when
                    // they don't implement IEntitlementLicenseOptions; the instance is then reused
                    // on every later read.
                    m_editorModel = new EntitlementLicenseOptionsEditorModel(DomainApplicationModel.UserOptions as IEntitlementLicenseOptions);
                }

                return m_editorModel;
            }
        }
        
        public override string Label
        {
            get
            {
                return TextManager.Current["LicenseConfiguration", ApplicationDescription.Label];
            }
        }
        #endregion

        #region Private fields
        private EntitlementLicenseOptionsEditorModel m_editorModel; 
        #endregion
    }
}
