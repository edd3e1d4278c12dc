/*
 * Undoable removal of one colour coding definition. Doing the action takes it out of the
 * definition manager, notifies the map when required, and strips it from all symbology
 * definitions, keeping what was stripped so undo can put it back. Redo repeats the removal and
 * then rebuilds the tree view.
 */
using Syrofen.Framework.Support;

using System.Collections.Generic;
using Syrofen.Mapping.Application;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
    public class UndoableColorCodingRemoveAction : UndoableActionBase
    {
        public UndoableColorCodingRemoveAction(ElementSymbologyColorCodingDefinition element, ElementSymbologyUserControlModel userControlModel)
        {
            m_element       = element;
            m_userControlModel = userControlModel;

            // The label is fixed at construction from the element's label at that moment.
            m_label = TextManager.Current["UndoColorCodingRemove", m_element.Label];
        } 

        public override string Label
		{
			get
			{
				return m_label;
			}
		}

        protected override void DoActionBasic()
        {
            //remove from manager
            m_userControlModel.ElementSymbologyColorCodingDefinitionManager.RemoveElementSymbology(m_element);
            
            // If this notification is a not an undo/redo remove from map
            if (NotifyPlatform)
            {
                m_userControlModel.RefreshColorCoding(m_element);
            }
            // The returned data is the only record undo has to restore from; each redo replaces it
            // with a fresh copy.
            m_oldSymbologyDefinitions = m_element.RemoveFromAllSymbologyDefinitions();
        }

        protected override void UndoActionBasic()
        {
            ElementSymbologyColorCodingDefinitionManager manager = m_userControlModel.ElementSymbologyColorCodingDefinitionManager;
            // The definition is appended at the end of the manager, at index Count, and its
            // symbology data is restored afterwards.
            manager.Add(manager.Count, m_element);
            m_element.RestoreFromAllSymbologyDefinitions(m_oldSymbologyDefinitions);

            if (NotifyPlatform)
            {
                m_userControlModel.RefreshColorCoding(m_element);
            }

            m_userControlModel.RefreshTreeNodes();
        }

        protected override void RedoActionBasic()
        {
            DoActionBasic();
            // Needed after DoActionBasic, which does not refresh the tree itself.
            m_userControlModel.RefreshTreeNodes();
        }

        /// <summary>
        /// True while the action is first being carried out; during undo or redo it is true only
        /// when the platform asks to be told about symbology undo.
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

        readonly ElementSymbologyColorCodingDefinition m_element;
        readonly ElementSymbologyUserControlModel m_userControlModel;
        readonly string m_label;
        Dictionary<int, SymbologyDefinitionDataBase> m_oldSymbologyDefinitions;
    }
}
