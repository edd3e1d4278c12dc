/*
 * Form model that edits which domain element types share one field. The view binds to a list view
 * editor model, built over a DomainElementTypeManager for this field and given the parent tree
 * node's type id. Ok commits that editor model and then moves the field between managers to match
 * its new type list. A per-type field that gains types goes to the shared manager, and a field
 * left with one type goes to that type's manager. If the node's own type was removed, the field is
 * marked unshared and that type is reset. Finally the tree is reset for every type still listed.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.UserDataExtensions.EditorModel;

namespace Syrofen.UserDataExtensions.Application
{
	public class SharedFieldEditorFormModel : SyrofenFormModel
	{
        private DomainElementTypeListViewEditorModel m_editorModelDomainElementType;
        private DomainElementTypeCollection m_collectionDomainElementTypes;
        private UDXElement m_elementUDX;
        private UDXFieldTreeNodeModel m_node;

        public SharedFieldEditorFormModel(IApplicationModel aapplicationModel, DomainElementTypeCollection acollectionDomainElementTypes, UDXFieldTreeNodeModel anode)
            : base("SharedFieldEditorFormModel", aapplicationModel)
        {
            m_collectionDomainElementTypes = acollectionDomainElementTypes;
            m_node = anode;
            m_elementUDX = TreeNodeModel.GetUDXElement();
        }

        public bool Validate()
        {
            // The editor model's Validate returns null when there is nothing to report, so any
            // non-null result means invalid.
            return DomainElementTypeListViewEditorModel.Validate() == null;
        }

        #region Overrides
        /// <summary>
        /// Performs Ok operations on the FormModel
        /// </summary> 
        public override void Ok()
        {
            // Committed before the branches below decide by SharedDomainElementTypeIds.
            DomainElementTypeListViewEditorModel.Commit();

            // A per-type field that now lists more than one type moves to the shared manager. It
            // is removed from its own manager without leaving a DeletedFields entry, appended to
            // the shared manager, and the node is pointed at the new last position. Count is above
            // one here, so IsShared becomes true.
            if (!UDXElement.IsShared && UDXElement.SharedDomainElementTypeIds.Count > 1)
            {
                TreeNodeModel.UDXElementManager.Delete(TreeNodeModel.Index);
                TreeNodeModel.UDXElementManager.DeletedFields.RemoveAt(TreeNodeModel.UDXElementManager.DeletedFields.Count - 1);
                TreeNodeModel.SharedUDXManager.Add(UDXElement);
                TreeNodeModel.ResetIndex((TreeNodeModel.SharedUDXManager.Count - 1));
                UDXElement.IsShared = UDXElement.SharedDomainElementTypeIds.Count > 1;
            }
            else if(TreeNodeModel.GetUDXElement().SharedDomainElementTypeIds.Count == 1)
            {
                UDXTreeEditorModel model = ((UDXProject)ProjectApplicationModel.ProjectManager.CurrentProject).UDXTreeEditorModel;
                // Example: a field shared by types 3 and 7 with 7 unchecked has one id left, 3. It
                // leaves the shared manager and is appended to the manager of the root node whose
                // DomainElementTypeId is 3. A root node for that id must exist, or deTreeNodeModel
                // stays null when it is used below.
                int typeid = TreeNodeModel.GetUDXElement().SharedDomainElementTypeIds[0];
                DomainElementTypeTreeNodeModel deTreeNodeModel = null;

                foreach (DomainElementTypeTreeNodeModel node in model.GetRootTreeNodeModels())
                {
                    if (node.DomainElementTypeId == typeid)
                    {
                        deTreeNodeModel = node;
                        break;
                    }
                }


                if (TreeNodeModel.GetUDXElement().IsShared)
                {
                    TreeNodeModel.SharedUDXManager.Delete(TreeNodeModel.Index);

                }
                else
                {
                    TreeNodeModel.UDXElementManager.Delete(TreeNodeModel.Index);
                    TreeNodeModel.UDXElementManager.DeletedFields.RemoveAt(TreeNodeModel.UDXElementManager.DeletedFields.Count - 1);
                }                
                deTreeNodeModel.UDXElementManager.Add(UDXElement);
                TreeNodeModel.ResetIndex((deTreeNodeModel.UDXElementManager.Count - 1));
                TreeNodeModel.GetUDXElement().IsShared = false;
            }
            else if (UDXElement.SharedDomainElementTypeIds.IndexOf(TreeNodeModel.UDXElementManager.ElementTypeId) == -1)
            {
                // This branch is reached when the type list is empty, or when the field was
                // already shared with more than one type left, and the node's own type is no
                // longer listed. That type is reset here because the final Reset covers only the
                // types still listed.
                UDXElement.IsShared = false;
                HmIDCollection ids = new HmIDCollection(1);
                ids.Add(TreeNodeModel.UDXElementManager.ElementTypeId);
                ((UDXProject)ProjectApplicationModel.ProjectManager.CurrentProject).UDXTreeEditorModel.Reset(ids);
            }

            ((UDXProject)ProjectApplicationModel.ProjectManager.CurrentProject).UDXTreeEditorModel.Reset(TreeNodeModel.GetUDXElement().SharedDomainElementTypeIds);
               

            base.Ok();
        }
        #endregion

        public DomainElementTypeListViewEditorModel DomainElementTypeListViewEditorModel
        {
            get
            {
                if (m_editorModelDomainElementType == null)
                { 
                    // Built on first access. The tree node's parent must be a
                    // DomainElementTypeTreeNodeModel, whose type id is passed in.
                    m_editorModelDomainElementType = new DomainElementTypeListViewEditorModel(NewDomainElementTypeManager(), ProjectApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, ((DomainElementTypeTreeNodeModel)TreeNodeModel.Parent).DomainElementTypeId);
                }

                return m_editorModelDomainElementType;
            }
        }

        #region Private methods and parameters
        /// <summary>
        /// Builds the type list from UDXProject.DomainElementTypeIds when it is set, looking each
        /// id up in order in the current domain project's data set type. Otherwise it uses the
        /// collection given to the constructor. In both cases the manager is tied to this form's
        /// field.
        /// </summary>
        private DomainElementTypeManager NewDomainElementTypeManager()
        {
            if (UDXProject.DomainElementTypeIds != null)
            {
                DomainElementTypeCollection types = new DomainElementTypeCollection(UDXProject.DomainElementTypeIds.Count);
                IDomainDataSet dataSet = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
                for (int i = 0; i < UDXProject.DomainElementTypeIds.Count; i++)
                {
                    types.Add(dataSet.DomainDataSetType().DomainElementType(UDXProject.DomainElementTypeIds[i]));
                }
                return new DomainElementTypeManager(types, m_elementUDX);
            }
            else
            {
                return new DomainElementTypeManager(m_collectionDomainElementTypes, m_elementUDX);
            }
        }

        private UDXElement UDXElement
        {
            get
            {
                return m_elementUDX;
            }
        }

        private UDXFieldTreeNodeModel TreeNodeModel
        {
            get
            {
                return m_node;
            }
        }
        #endregion private methods and parameters
	}
}
