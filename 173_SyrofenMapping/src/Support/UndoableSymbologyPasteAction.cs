/*
 * Undoable paste of serialized symbology into a tree node. The first run lets the copy-paste
 * manager paste from the stream and return a log of operations; each operation is either a new
 * child or a replacement of an existing one. Undo walks the log backwards, swapping replaced
 * children back and deleting added ones while keeping their stripped symbology data. Redo walks it
 * forwards, swapping again and re-adding the same child objects with that data. Only the first run
 * reads the stream.
 */
using Syrofen.Framework.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using System.Collections.Generic;
using System.IO;
using Syrofen.Support.Support;
namespace Syrofen.Mapping.Support
{
    class UndoableSymbologyPasteAction : UndoableActionBase
    {
        private readonly MemoryStream m_data;
        private readonly ElementSymbologyCopyPasteManager m_copyPasteMan;
        private readonly ElementSymbologyUserControlModel m_userControlModel;        
        private readonly ElementSymbologyTreeNodeModel m_parentModel;
        private readonly ElementSymbologyTreeEditorModel m_editorModel;
        /// <summary>
        /// Filled by the first run through the out argument; undo and redo both depend on it being
        /// set.
        /// </summary>
        private List<ElementSymbologyCopyPasteManager.PasteOperation> m_insertionLog;
        /// <summary>
        /// Keyed by child object; written by undo and read by redo, so redo finds data only for
        /// children the last undo deleted.
        /// </summary>
        private readonly Dictionary<ElementSymbologyChild, Dictionary<int, SymbologyDefinitionDataBase>> m_deletedSymbologyData;

        public UndoableSymbologyPasteAction(ElementSymbologyCopyPasteManager copyPasteMan, ElementSymbologyTreeEditorModel editorModel,ElementSymbologyUserControlModel userControlModel, ElementSymbologyTreeNodeModel parent, MemoryStream data)
        {
            m_data = data;
            m_copyPasteMan = copyPasteMan;
            m_userControlModel = userControlModel;            
            m_parentModel = parent;
            m_editorModel = editorModel;
            m_deletedSymbologyData = new Dictionary<ElementSymbologyChild, Dictionary<int, SymbologyDefinitionDataBase>>();
        }


        public override string Label
        {
            get
            {
                return TextManager.Current["UndoSymbologyPaste"];
            }
        }

        protected override void DoActionBasic()
        {
            m_copyPasteMan.PasteFromMemoryStream(m_data, m_parentModel, out m_insertionLog);
        }

        protected override void UndoActionBasic()
        {
            // Runs backwards so later operations are reversed before earlier ones.
            for (int i = m_insertionLog.Count - 1; i >= 0; i--)
            {
                ElementSymbologyChild child = m_insertionLog[i].AddedChild;
                ElementSymbologyChild oldchild = m_insertionLog[i].ReplacedChild;
                bool replacedExistingElement = m_insertionLog[i].IsReplacement;

                if (replacedExistingElement)
                {
                    // The arguments are swapped relative to redo: the pasted child is replaced by
                    // the one it displaced.
                    Replace(child, oldchild);
                    continue;
                }

                // An entry left by an earlier undo is dropped first, since Dictionary.Add throws
                // on a duplicate key.
                if (m_deletedSymbologyData.ContainsKey(child))
                {
                    m_deletedSymbologyData.Remove(child);
                }

                m_deletedSymbologyData.Add(child, Delete(child));
            }

            m_userControlModel.RefreshTreeNodes();
        }

        protected override void RedoActionBasic()
        {
            for (int i = 0; i < m_insertionLog.Count; i++)
            {
                ElementSymbologyChild child    = m_insertionLog[i].AddedChild;
                ElementSymbologyChild oldchild = m_insertionLog[i].ReplacedChild;

                bool replacedExistingElement = m_insertionLog[i].IsReplacement;

                if (replacedExistingElement)
                {
                    Replace(oldchild, child);
                    continue;
                }

                // The indexer throws KeyNotFoundException if no undo has stored data for this
                // child.
                Add(child, m_deletedSymbologyData[child]);
            }

            m_userControlModel.RefreshTreeNodes();
        }

        /// <summary>
        /// Swaps the children inside oldChild's manager. It then refreshes the map for newChild if
        /// that child is an annotation or a colour coding definition, without consulting
        /// NotifyPlatform.
        /// </summary>
        private void Replace(ElementSymbologyChild oldChild, ElementSymbologyChild newChild)
        {
            ((ElementSymbologyChildManager)oldChild.ElementSymbologyManager).Replace(oldChild, newChild);

            if (newChild is ElementSymbologyAnnotationDefinition)
            {
                ElementSymbologyAnnotationDefinition replacedAnnotation = (ElementSymbologyAnnotationDefinition)newChild;
                m_userControlModel.RefreshAnnotation(replacedAnnotation);
            }
            else if (newChild is ElementSymbologyColorCodingDefinition)
            {
                ElementSymbologyColorCodingDefinition replacedColorCoding = (ElementSymbologyColorCodingDefinition)newChild;
                m_userControlModel.RefreshColorCoding(replacedColorCoding);
            }
        }

        /// <summary>
        /// Removes the child from its manager and strips its symbology data, returning that data
        /// for redo. Annotations are taken off the map before their data is stripped, and colour
        /// coding definitions are refreshed after; both happen only when NotifyPlatform allows.
        /// </summary>
        private Dictionary<int, SymbologyDefinitionDataBase> Delete(ElementSymbologyChild child)
        {
            ElementSymbologyChildManager manager = (ElementSymbologyChildManager)child.ElementSymbologyManager;
            manager.RemoveElementSymbology(child);

            Dictionary<int, SymbologyDefinitionDataBase> oldSymbologyDefinitions;

            if (child is ElementSymbologyAnnotationDefinition)
            {
                if(NotifyPlatform)
                    m_userControlModel.RemoveAnnotation((ElementSymbologyAnnotationDefinition)child);

                oldSymbologyDefinitions = child.RemoveFromAllSymbologyDefinitions();
            }
            else if (child is ElementSymbologyColorCodingDefinition)
            {
                oldSymbologyDefinitions = child.RemoveFromAllSymbologyDefinitions();
                if(NotifyPlatform)
                    m_userControlModel.RefreshColorCoding((ElementSymbologyColorCodingDefinition)child);
            }            
            else
            {
                oldSymbologyDefinitions = child.RemoveFromAllSymbologyDefinitions();
            }

            return oldSymbologyDefinitions;
        }

        /// <summary>
        /// Reverses Delete's order: the data is restored before the child is appended at index
        /// Count. The map is then told to add an annotation or refresh a colour coding definition.
        /// </summary>
        private void Add(ElementSymbologyChild child, Dictionary<int, SymbologyDefinitionDataBase> symbologyDefData)
        {
            ElementSymbologyChildManager manager = (ElementSymbologyChildManager)child.ElementSymbologyManager;
            child.RestoreFromAllSymbologyDefinitions(symbologyDefData);
            manager.Add(manager.Count, child);

            if (child is ElementSymbologyAnnotationDefinition)
            {
                if (NotifyPlatform)
                    m_userControlModel.AddAnnotation((ElementSymbologyAnnotationDefinition)child);
            }
            else if (child is ElementSymbologyColorCodingDefinition)
            {
                if(NotifyPlatform)
                    m_userControlModel.RefreshColorCoding((ElementSymbologyColorCodingDefinition)child);
            }
        }

        /// <summary>
        /// True on the first run; on undo or redo it is true only when the platform flag is set.
        /// </summary>
        private bool NotifyPlatform
        {
            get
            {
                if (UndoableActionState.DoingAction == m_undoActionState
                    || m_userControlModel.FeaturesSupportedByPlatform.ShouldNotifyPlatformOfElementSymbologyUndo)
                {
                    return true;
                }

                return false;
            }
        }
    }
}
