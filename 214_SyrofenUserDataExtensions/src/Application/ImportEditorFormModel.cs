/*
 * Form model that confirms an import. The constructor takes the import list from the current
 * project, so a UDXProject must be open when the form model is created. On Ok, each unchecked
 * import row is removed from the manager it was added to: the per-type manager with the matching
 * type, or the shared manager. After that, every per-type field whose name also appears in the
 * shared manager is deleted. The view binds to a lazily created list view editor model over the
 * same import list.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.UserDataExtensions.EditorModel;

namespace Syrofen.UserDataExtensions.Application
{
	public class ImportEditorFormModel : SyrofenFormModel
	{
        private UDXImportElementManager m_managerUDXImport;
        private ImportListViewEditorModel m_editorModelImport = null;

        public ImportEditorFormModel(IApplicationModel aapplicationModel): base("ImportEditorFormModel", aapplicationModel)
        {
            m_managerUDXImport = ((UDXProject)ProjectApplicationModel.ProjectManager.CurrentProject).UDXImportManager;
        }

        /// <summary>
        /// Performs Disposal operations on the FormModel
        /// </summary>
        public override void Dispose()
        {
            if (m_editorModelImport != null)
            {
                m_editorModelImport.Dispose();
            }
            base.Dispose();
        }

        #region Overrides
        public override void Ok()
        {
            // Rows are visited from last to first. When their Index values rise with list
            // position, higher positions are deleted before lower ones, so the remaining Index
            // values still point at the intended elements.
            for (int i = (UDXImportManager.Count - 1); i > -1; i--)
            {
                UDXImportElement element = (UDXImportElement)UDXImportManager.ElementAt(i);

                if (!element.Checked)
                {
                    RemoveElement(element);
                }
            }
            // This runs after the unchecked rows are gone, so only shared fields that were kept
            // remove their same-named per-type copies.
            SetNotImported();
            
            base.Ok();
        }
        #endregion

        public ImportListViewEditorModel ImportListViewEditorModel
        {
            get
            {
                if (m_editorModelImport == null)
                {
                    m_editorModelImport = new ImportListViewEditorModel(UDXImportManager, ProjectApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
                }

                return m_editorModelImport;
            }
        }

        #region private methods and properties
        private void RemoveElement(UDXImportElement aelement)
        {
            UDXElementManager[] managers = ((UDXProject)ProjectApplicationModel.ProjectManager.CurrentProject).UDXElementManagers;

            // Only the first manager whose ElementTypeId matches is used; if none matches, nothing
            // is removed.
            if (!aelement.IsShared)
            {
                foreach (UDXElementManager manager in managers)
                {
                    if (manager.ElementTypeId == aelement.ElementTypeId)
                    {
                        manager.Delete(aelement.Index);
                        // The last DeletedFields entry is dropped right after Delete, so the
                        // rejected import is not kept as a deleted field. This relies on Delete
                        // having just appended that entry.
                        manager.DeletedFields.RemoveAt(manager.DeletedFields.Count - 1);
                        break;
                    }
                }                
            }
            else
            {
                ((UDXProject)ProjectApplicationModel.ProjectManager.CurrentProject).SharedUDXManager.Delete(aelement.Index);
            }
        }

        private void SetNotImported()
        {
            UDXElementManager[] managers = ((UDXProject)ProjectApplicationModel.ProjectManager.CurrentProject).UDXElementManagers;
            System.Collections.IList listNotImportedFields = new System.Collections.ArrayList();

            foreach (UDXElementManager manager in managers)
            {
                int i = 0;
                foreach (UDXElement element in manager.Elements())
                {
                    if (((UDXProject)((UDXApplicationModel)ApplicationModel).ProjectManager.CurrentProject).SharedUDXManager.Contains(element.Name))
                    {
                        listNotImportedFields.Add(i);
                    }
                    i++;
                }

                if (listNotImportedFields.Count > 0)
                {
                    // Positions were collected in ascending order, so walking the list backwards
                    // deletes the highest first. For example, matches at 1 and 4 delete 4 and then
                    // 1, and position 1 still names the same element.
                    for (int n = (listNotImportedFields.Count - 1); n > -1; n --)
                    {
                        manager.Delete((int)listNotImportedFields[n]);
                    }
                }

                listNotImportedFields.Clear();
                i = 0;
            }            
        }

        private UDXImportElementManager UDXImportManager
        {
            get
            {
                return m_managerUDXImport;
            }
        }
        #endregion
    }
}
