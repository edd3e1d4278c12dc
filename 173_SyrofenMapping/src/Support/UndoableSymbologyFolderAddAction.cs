/*
 * Undoable creation of a symbology folder under a given tree node. The first run asks the group
 * manager to create a group from the parent's element type ID, node type, ID and active flag, then
 * keeps that group object. Undo removes the group and saves its symbology data. Redo re-adds the
 * same object with that data, so the folder keeps its identity.
 */
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Framework.Support;
using System.Collections.Generic;
using Syrofen.Support.Support;
namespace Syrofen.Mapping.Support
{
    public class UndoableSymbologyFolderAddAction : UndoableActionBase
    {
        public UndoableSymbologyFolderAddAction(Syrofen.Mapping.Adapting.ElementSymbologyTreeNodeModel parentNode, 
            ElementSymbologyUserControlModel userControlModel)
        {
            m_ParentNode            = parentNode;            
            m_UserControlModel      = userControlModel;
        }

        public override string Label
		{
			get
			{
				// Reads the group's label, so it depends on DoActionBasic having set m_Element.
				return TextManager.Current["UndoFolderAdd", m_Element.Label];
			}
		}

        protected override void DoActionBasic()
        {
            ElementSymbologyGroupManager manager = m_UserControlModel.ElementSymbologyGroupManager;
            manager.AddElement(m_ParentNode.ElementSymbology.ElementTypeID, m_ParentNode.Type, m_ParentNode.ElementSymbology.ID, m_ParentNode.ElementSymbology.Active);
            // Takes the last element as the new group, relying on AddElement having appended it.
            m_Element = (ElementSymbologyGroup)manager.ElementAt(manager.Count - 1);
            // The index is set to the child count the parent node reports here, before the tree is
            // refreshed.
            m_Element.Index = m_ParentNode.GetChildren().Length;
            m_UserControlModel.RefreshTreeNodes();
        }

        protected override void RedoActionBasic()
        {
            ElementSymbologyGroupManager manager = m_UserControlModel.ElementSymbologyGroupManager; 
            // Appended at index Count; the data saved by the last undo is restored afterwards.
            manager.Add(manager.Count, m_Element);
            m_Element.RestoreFromAllSymbologyDefinitions(m_oldSymbologyDefinitions);         
            m_UserControlModel.RefreshTreeNodes();
        }

        protected override void UndoActionBasic()
        {
            ElementSymbologyGroupManager manager = m_UserControlModel.ElementSymbologyGroupManager;
            manager.RemoveElementSymbology(m_Element);
            m_oldSymbologyDefinitions = m_Element.RemoveFromAllSymbologyDefinitions();                    
            m_UserControlModel.RefreshTreeNodes();
        }

        private ElementSymbologyGroup               m_Element;   
        private readonly ElementSymbologyTreeNodeModel    m_ParentNode;        
        private readonly ElementSymbologyUserControlModel m_UserControlModel;  
        private Dictionary<int, SymbologyDefinitionDataBase>      m_oldSymbologyDefinitions;
    }
}
