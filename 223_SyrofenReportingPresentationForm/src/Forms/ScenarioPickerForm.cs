/*
 * Binds the scenario list view model of a ScenarioPickerFormModel to a list control in the shared
 * picker window. There is nothing to copy on OK, so Accept always returns true and OK always
 * closes with DialogResult.OK.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Reporting.Presentation.Forms.Forms
{
    /// <summary>
    /// Checks the scenarios that a section compares with its own; the form model keeps the checks.
    /// </summary>
    public class ScenarioPickerForm : PickerFormBase
    {
        public ScenarioPickerForm(ScenarioPickerFormModel formModel)
            : this(formModel, new ListViewControl())
        {
        }

        private ScenarioPickerForm(ScenarioPickerFormModel formModel, ListViewControl list)
            : base(formModel, list, "ScenarioPickerFormTitle")
        {
            m_list = list;
        }

        protected override void InitializeBindings()
        {
            // Casts the base FormModel back to the type that the public constructor requires.
            m_list.ListViewModel = ((ScenarioPickerFormModel)FormModel).ScenarioPickerListViewEditorModel;
            m_list.BindToListViewModel();
        }

        protected override bool Accept()
        {
            return true;
        }

        private ListViewControl m_list;
    }
}
