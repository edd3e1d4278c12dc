/*
 * Backs the form for picking design-standard values. Its only real state is a value-selector
 * editor model. That model is created on the first read of ValueSelectorEditorModel from a values
 * manager over the current project's domain data set, together with the current numeric
 * presentation manager. Later reads return the same instance. Ok, End and Dispose only call the
 * base class, and GetTableModel returns null.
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
    
    #endregion

    #region DesignStandardsValueSelectorFormModel class

    /// <summary>
    /// Dynamic content for DesignStandardsValueSelectorForm.
    /// </summary>
    public class DesignStandardsValueSelectorFormModel :
                                                    SyrofenFormModel
    {
        #region Member Variables

        /// <summary>
        /// Cached on first use by ValueSelectorEditorModel and never replaced afterwards.
        /// </summary>
        private DesignStandardsValueSelectorEditorModel m_valueSelectorEditorModel;

        #endregion


        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="applicationModel">Incoming application model.</param>
        public DesignStandardsValueSelectorFormModel(IApplicationModel applicationModel)
          : base("Design Standards EnumValue Selector Form", applicationModel)
        {
        }

        /// <summary>
        /// Executed when the user clicks OK.
        /// </summary>
        public override void Ok()
        {
            base.Ok();
        }

        /// <summary>
        /// Executed when the user finishes launching the dialog box.
        /// </summary>
        public override void End()
        {
            base.End();
        }

        /// <summary>
        /// Standard disposal routine.
        /// </summary>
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
            // No table editor model is exposed, so callers must handle a null result.
            return null;
        }

        private IDomainProject Project
        {
            get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
        }
        
        public DesignStandardsValueSelectorEditorModel ValueSelectorEditorModel
        {
            get
            {
                if (m_valueSelectorEditorModel == null)
                {
                    // Project is dereferenced here, so the first read needs an open project that
                    // is an IDomainProject; otherwise a NullReferenceException is thrown.
                    DesignStandardValuesManager valueManager = new DesignStandardValuesManager(Project.DomainDataSet);
                    m_valueSelectorEditorModel = new DesignStandardsValueSelectorEditorModel(valueManager, CurrentNumericPresentationManager, Project);
                }

                return m_valueSelectorEditorModel;
            }
        }
    }
    #endregion
}
