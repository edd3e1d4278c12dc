/*
 * Binds the time-step list view model of a TimeStepElementManagerFormModel to a list control in
 * the shared picker window. There is nothing to copy on OK, so Accept always returns true and OK
 * always closes with DialogResult.OK.
 */
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Reporting.Presentation.Forms.Application;

namespace Syrofen.Reporting.Presentation.Forms.Forms
{
    /// <summary>
    /// Checks the time steps that a section reports; the form model keeps the checks.
    /// </summary>
    public class TimeStepElementManagerForm : PickerFormBase
    {
        public TimeStepElementManagerForm(TimeStepElementManagerFormModel formModel)
            : this(formModel, new ListViewControl())
        {
        }

        private TimeStepElementManagerForm(TimeStepElementManagerFormModel formModel, ListViewControl list)
            : base(formModel, list, "TimeStepElementManagerFormTitle")
        {
            m_list = list;
        }

        protected override void InitializeBindings()
        {
            // Casts the base FormModel back to the type that the public constructor requires.
            m_list.ListViewModel = ((TimeStepElementManagerFormModel)FormModel).TimeStepListViewModel;
            m_list.BindToListViewModel();
        }

        protected override bool Accept()
        {
            return true;
        }

        private ListViewControl m_list;
    }
}
