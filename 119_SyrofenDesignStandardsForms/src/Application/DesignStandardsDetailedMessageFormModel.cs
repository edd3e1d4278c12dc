/*
 * Backs the form that shows one design-standard message in detail. Its editor model is built only
 * on first access of DetailedMessageEditorModel, using the current numeric presentation manager
 * and the current project taken as an IDomainProject. It is then cached for the life of this
 * object. Ok, End and Dispose only call the base class, and GetTableModel returns null.
 */
namespace Syrofen.DesignStandards.Forms.Application
{
    #region Using Directives

    using System.Windows.Forms;

    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Windows.Forms.XtraReports;
    using Syrofen.Framework.Windows.Forms.XtraReports.Support;
    using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
    using Syrofen.Framework.Windows.Forms.Support;
    using Syrofen.Support.Support;
    using Syrofen.DesignStandards.Forms.EditorModel;
    using Syrofen.DesignStandards;
    
    #endregion



    #region DesignStandardsDetailedMessageFormModel class

    public class DesignStandardsDetailedMessageFormModel :
                                                SyrofenFormModel
    {
        private DesignStandardsDetailedMessageEditorModel m_editorModel;

        public DesignStandardsDetailedMessageFormModel(IApplicationModel applicationModel)
          : base("Design Standards Detailed Message Form", applicationModel)
        {
        }   
        
        public override void Ok()
        {
            base.Ok();
        }

        public override void End()
        {
            base.End();
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Gets the ITableEditorModel for the current Selector.
        /// </summary>
        /// <returns></returns>
        public ITableEditorModel GetTableModel()
        {                        
            // The form offers no table editor model, so callers must handle a null result.
            return null;
        }

        private IDomainProject Project
        {
            // The as-cast gives null when no project is open or the project is not a domain
            // project.
            get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
        }

        public DesignStandardsDetailedMessageEditorModel DetailedMessageEditorModel
        {
            get
            {
                // The editor model is created once and reused; the Project passed in is whatever
                // is current at that first access, possibly null.
                if (m_editorModel == null)
                {
                    DesignStandardQueryBasedMessagesManager messageManager = new DesignStandardQueryBasedMessagesManager();
                    messageManager.NumericPresentationManager = CurrentNumericPresentationManager;
                    m_editorModel = new DesignStandardsDetailedMessageEditorModel(new DesignStandardQueryBasedMessagesManager(), CurrentNumericPresentationManager, Project);
                }

                return m_editorModel;
            }
        }
    }
    #endregion
}
