// The IDF table control's dialog for adding several return periods at once; see
// AddRangeEditorFormBase.
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Application.StormEvents;

namespace Syrofen.StormSewer.Forms.StormEvents
{
    public class AddReturnPeriodsEditorForm : AddRangeEditorFormBase
    {
        public AddReturnPeriodsEditorForm(AddReturnPeriodsEditorFormModel formModel)
            : base(formModel)
        {
        }

        protected override ITableEditorModel TableModel
        {
            get { return ((AddReturnPeriodsEditorFormModel)FormModel).AddMultipleReturnPeriodsTableEditorModel; }
        }
    }
}
