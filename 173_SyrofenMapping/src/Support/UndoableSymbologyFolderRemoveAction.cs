/*
 * Undoable removal of a symbology folder together with everything under it. Doing the action
 * removes each descendant from its own manager, strips its symbology data and notifies the map,
 * then removes the folder itself last; every removed item is logged with its stripped data. Undo
 * walks that log backwards, re-adding each item and restoring its data. It then refreshes the tree
 * and moves the folder node back to its original index, because re-adding appends. Redo clears the
 * log and repeats the removal.
 */
using System.Collections.Generic;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Application;
using Syrofen.Support.Support;
namespace Syrofen.Mapping.Support
{
    public class UndoableSymbologyFolderRemoveAction : UndoableActionBase
	{
		public UndoableSymbologyFolderRemoveAction(Syrofen.Mapping.Adapting.ElementSymbologyTreeNodeModel nodeModel, 
            ElementSymbologyUserControlModel userControlModel, 
            Syrofen.Mapping.Adapting.ElementSymbologyTreeEditorModel editorModel)
		{
			m_Element = (ElementSymbologyGroup)nodeModel.ElementSymbology;           
            m_UserControlModel = userControlModel;
            m_deletedData = new List<KeyValuePair<ElementSymbologyChild, Dictionary<int, SymbologyDefinitionDataBase>>>();
            // Captured before any removal, so undo can shift the folder back.
            m_oldIndex = m_Element.Index; 
            m_editorModel = editorModel;
            m_nodeModel = nodeModel;
		}

		public override string Label
		{
			get
			{
				return TextManager.Current["UndoFolderRemove", m_Element.Label];
			}
		}

        protected override void DoActionBasic()
        {
            // Descendants are gathered by group ID once, before the loop starts removing them from
            // their managers.
            List<ElementSymbologyChild> children = m_UserControlModel.ElementSymbologyManagerCollection.GetAllDescendantsOfGroup(m_Element.ID);

            foreach (ElementSymbologyChild child in children)
            {
                child.ElementSymbologyManager.RemoveElementSymbology(child);
                m_deletedData.Add(new KeyValuePair<ElementSymbologyChild, Dictionary<int, SymbologyDefinitionDataBase>>(child, child.RemoveFromAllSymbologyDefinitions()));
                NotifyPlatformIfNeeded(child);
            }

            m_Element.ElementSymbologyManager.RemoveElementSymbology(m_Element);
            // The folder is logged last, so undo, walking backwards, restores it before any
            // descendant.
            m_deletedData.Add(new KeyValuePair<ElementSymbologyChild, Dictionary<int, SymbologyDefinitionDataBase>>(m_Element, m_Element.RemoveFromAllSymbologyDefinitions()));
        }

        protected override void RedoActionBasic()
        {
            // Without clearing, the log would hold each item twice and undo would re-add it twice.
            m_deletedData.Clear();
            DoActionBasic();
            m_UserControlModel.RefreshTreeNodes();
        }

        protected override void UndoActionBasic()
        {
            for (int i = m_deletedData.Count - 1; i >= 0; i--)
            {
                ElementSymbologyChild child = m_deletedData[i].Key;
                Dictionary<int, SymbologyDefinitionDataBase> storedData = m_deletedData[i].Value;

                // Re-added at the end of its own manager, at index Count; the folder's position is
                // corrected afterwards by ShiftToPosition.
                child.ElementSymbologyManager.Add(child.ElementSymbologyManager.Count, child);
                child.RestoreFromAllSymbologyDefinitions(storedData);
                NotifyPlatformIfNeeded(child);
            }

            m_UserControlModel.RefreshTreeNodes();
            m_editorModel.ShiftToPosition(m_nodeModel, m_oldIndex);
        }

        /// <summary>
        /// Annotations are added back while undoing and removed otherwise; colour coding
        /// definitions are refreshed either way; other kinds get no notice.
        /// </summary>
        void NotifyPlatformIfNeeded(ElementSymbologyChild child)
        {
            if (NotifyPlatform)
            {
                if (child is ElementSymbologyAnnotationDefinition)
                {
                    if (UndoableActionState.UndoingAction == m_undoActionState)
                    {
                        m_UserControlModel.AddAnnotation((ElementSymbologyAnnotationDefinition)child);
                    }
                    else
                    {
                        m_UserControlModel.RemoveAnnotation((ElementSymbologyAnnotationDefinition)child);
                    }
                }
                else if (child is ElementSymbologyColorCodingDefinition)
                {
                    m_UserControlModel.RefreshColorCoding((ElementSymbologyColorCodingDefinition)child);
                }
            }
        }

        /// <summary>
        /// On the first run this is true; on undo or redo it is true only when the platform flag
        /// asks for it.
        /// </summary>
        private bool NotifyPlatform
        {
            get
            {
                if (UndoableActionState.DoingAction == m_undoActionState
                    || m_UserControlModel.FeaturesSupportedByPlatform.ShouldNotifyPlatformOfElementSymbologyUndo)
                {
                    return true;
                }

                return false;
            }
        }

        private ElementSymbologyGroup               m_Element;
        private ElementSymbologyUserControlModel    m_UserControlModel;  
        /// <summary>
        /// Pairs each removed item with the data RemoveFromAllSymbologyDefinitions returned, in
        /// removal order.
        /// </summary>
        private List<KeyValuePair<ElementSymbologyChild, Dictionary<int, SymbologyDefinitionDataBase>>> m_deletedData;
        private int                                 m_oldIndex;
        private Syrofen.Mapping.Adapting.ElementSymbologyTreeEditorModel m_editorModel;
        private Syrofen.Mapping.Adapting.ElementSymbologyTreeNodeModel m_nodeModel;
	}
}
