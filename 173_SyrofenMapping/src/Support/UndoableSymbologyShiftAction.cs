/*
 * Undoable shift of a symbology node one place up or down among its siblings; each step reads the
 * node's current index and asks the editor model to move it by one.
 */
using Syrofen.Mapping.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Mapping.Support
{
    
	public class UndoableSymbologyShiftAction : UndoableActionBase
	{
        readonly ElementSymbologyTreeEditorModel m_editorModel;
        readonly ElementSymbologyTreeNodeModel m_shiftedItem;
        readonly bool m_shiftDown;

        readonly string m_label;

        public UndoableSymbologyShiftAction(ElementSymbologyTreeEditorModel editorModel, ElementSymbologyTreeNodeModel shiftedItem, bool shiftDown)
        {
            m_editorModel = editorModel;
            m_shiftedItem = shiftedItem;
            m_shiftDown = shiftDown;
            // The direction picks which text key labels the action, and the node's label is filled
            // in.
            if (shiftDown)
            {
                m_label = TextManager.Current["UndoSymbologyShiftDown", shiftedItem.Label];
            }
            else
            {
                m_label = TextManager.Current["UndoSymbologyShiftUp", shiftedItem.Label];
            }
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
            // Down adds one and up subtracts one, e.g. index 2 shifted down goes to 3.
            int shiftVal = m_shiftDown ? 1 : -1;
            m_editorModel.ShiftToPosition(m_shiftedItem, ((ElementSymbologyChild)m_shiftedItem.ElementSymbology).Index + shiftVal);
        }

        protected override void UndoActionBasic()
        {
            // The sign is the opposite of DoActionBasic, so index 3 after a down shift returns to
            // 2; this relies on the index being unchanged since the shift.
            int shiftVal = m_shiftDown ? -1 : 1;
            m_editorModel.ShiftToPosition(m_shiftedItem, ((ElementSymbologyChild)m_shiftedItem.ElementSymbology).Index + shiftVal);
        }

        protected override void RedoActionBasic()
        {
            DoActionBasic();
        }  
    }
}
