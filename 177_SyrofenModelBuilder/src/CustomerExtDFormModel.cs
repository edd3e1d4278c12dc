/*
 * Form model that shows a CustomerExtDTableModel in a flex table form, passing null and false for
 * the base's other constructor arguments, and keeps the editor model it is given so the form can
 * reach it through CustomerExtDEditorModel.
 */
namespace Syrofen.ModelBuilder
{
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Windows.Forms.Application;

    public class CustomerExtDFormModel : Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel
    {
        private IApplicationModel m_applicationModel;
        private CustomerExtDEditorModel m_editorModel;

        /// <summary>
        /// The editor model is stored only here and isn't passed to the base.
        /// </summary>
        public CustomerExtDFormModel( IApplicationModel aApplicationModel,
                                      CustomerExtDEditorModel aEditorModel,
                                      CustomerExtDTableModel aTableModel)
            : base( aApplicationModel, 
                    aTableModel, 
                    null, 
                    null, 
                    null, 
                    null,
                    false,
                    null )
        {
            m_applicationModel = aApplicationModel;
            m_editorModel = aEditorModel;
        }



        public CustomerExtDEditorModel CustomerExtDEditorModel
        {
            get
            {
                return m_editorModel;
            }
        }

        /// <summary>
        /// Returns a fixed help identifier for this form.
        /// </summary>
        public override string HelpId
        {
            get
            {
                return "80004";
            }
        }

    }
}
