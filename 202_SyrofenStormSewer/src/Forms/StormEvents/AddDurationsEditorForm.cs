// The IDF table control's dialog for adding several durations at once; see AddRangeEditorFormBase.
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Application.StormEvents;

namespace Syrofen.StormSewer.Forms.StormEvents
{
    public class AddDurationsEditorForm : AddRangeEditorFormBase
    {
        public AddDurationsEditorForm(AddDurationsEditorFormModel formModel)
            : base(formModel)
        {
        }

        protected override ITableEditorModel TableModel
        {
            get { return ((AddDurationsEditorFormModel)FormModel).AddMultipleDurationsTableModel; }
        }
    }
}
