using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Support.User;

namespace Syrofen.Reporting.Presentation.Forms.EditorModel
{
    /// <summary>
    /// The project's graphs to pick one from: the graphs are shown as they are, and none is added,
    /// renamed, moved or removed here.
    /// </summary>
    public class CustomReportGraphTreeEditorModel : GraphTreeEditorModel
    {
        public CustomReportGraphTreeEditorModel(IMessageHandler messageHandler, GraphElementManager manager, IProjectEventChannel projectEventChannel)
            : base(messageHandler, manager, projectEventChannel)
        {
        }

        public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
        {
            return false;
        }

        public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override bool AllowRemove(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
        {
            return false;
        }
    }
}
