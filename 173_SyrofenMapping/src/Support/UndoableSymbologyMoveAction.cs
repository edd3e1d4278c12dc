/*
 * Undoable move of a symbology tree node from one parent to another. The original index is read at
 * construction, before any move. Doing the action moves the node to the destination parent. Undo
 * moves it back, reports the move and shifts it to the saved index; redo moves it again and
 * reports the move in the forward direction.
 */
using Syrofen.Mapping.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
namespace Syrofen.Mapping.Support
{
    public class UndoableSymbologyMoveAction : UndoableActionBase
    {
        private readonly ElementSymbologyTreeNodeModel m_sourceParent;
        private readonly ElementSymbologyTreeNodeModel m_destParent;
        private readonly ElementSymbologyTreeNodeModel m_movedItem;
        private readonly string m_label;
        private readonly ElementSymbologyTreeEditorModel m_editorModel;
        private readonly int m_oldIndex;

        public UndoableSymbologyMoveAction(ElementSymbologyTreeEditorModel editorModel, ElementSymbologyTreeNodeModel movedItem, ElementSymbologyTreeNodeModel sourceParent, ElementSymbologyTreeNodeModel destParent)
        {
            m_editorModel = editorModel;
            m_sourceParent = sourceParent;
            m_destParent = destParent;            
            m_movedItem = movedItem;

            m_label = TextManager.Current["UndoSymbologyMove", movedItem.ElementSymbology.Label];

            // Must be read here, before DoActionBasic changes the node's index.
            m_oldIndex = ((ElementSymbologyChild)movedItem.ElementSymbology).Index;
        }

		/// <summary>
		/// Gets the name of the command.
		/// </summary>
		public override string Label
		{
			get
			{
				return m_label;
			}
		}

        protected override void DoActionBasic()
        {
            m_editorModel.MoveElementBasic(m_movedItem, m_destParent);
        }

        protected override void UndoActionBasic()
        {
            m_editorModel.MoveElementBasic(m_movedItem, m_sourceParent); 
            // Paths are taken after the move back, so oldPath is where the node sits now, under
            // the source parent.
            var oldPath = m_editorModel.GetNodeModelPath(m_movedItem);
            var destPath = m_editorModel.GetNodeModelPath(m_destParent);
            var sourcePath = m_editorModel.GetNodeModelPath(m_sourceParent);

            // Destination comes first and source third here, the reverse of redo, since the node
            // travels from the destination back to the source.
            m_editorModel.PostTreeNodeMoved(destPath, oldPath, sourcePath, m_movedItem);
            m_editorModel.ShiftToPosition(m_movedItem, m_oldIndex);
        }

        protected override void RedoActionBasic()
        {
            DoActionBasic();
            var oldPath = m_editorModel.GetNodeModelPath(m_movedItem);
            var sourcePath = m_editorModel.GetNodeModelPath(m_sourceParent);
            var destPath = m_editorModel.GetNodeModelPath(m_destParent);
            // Source first and destination third, matching the forward move just redone.
            m_editorModel.PostTreeNodeMoved(sourcePath, oldPath, destPath, m_movedItem);
        }
	}
}
