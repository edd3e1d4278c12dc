#region Namespaces

using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Domain;
#endregion

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Summary description for ElementLabelGeneratorManagerUserControlModel.
    /// </summary>
    public class ElementLabelGeneratorManagerUserControlModel : SyrofenUserControlModel
    {
        #region Construction

        public ElementLabelGeneratorManagerUserControlModel(IApplicationModel amodel)
            : this(amodel, ((IProjectApplicationModel) amodel).ProjectManager.CurrentProject.UndoManager)
        {
        }

        public ElementLabelGeneratorManagerUserControlModel(IApplicationModel amodel,
                                                           IUndoableActionManager aundomanager)
			: base("ElementLabelGeneratorManagerUserControlModel", amodel)
		{
            m_undomanager = aundomanager;
		}
		#endregion

        #region Form Interface Overrides
        /// <summary>
        /// See <see cref="Form.Cancel"/>
        /// </summary>
        public override void Cancel()
        {
            // Edits are cancelled in the table before the collected changes are undone.
            ElementLabelGeneratorManagerTableModel.CancelEdit();
            // Assumes the table model was created, since the composite undo action is set up only
            // then.
            m_compositeundoableaction.UndoAction();
        }

        /// <summary>
        /// See <see cref="Form.Ok"/>
        /// </summary>
        public override void Ok()
        {
            ElementLabelGeneratorManagerTableModel.Commit();
            // Only non-empty edit groups are pushed to the project undo manager, so an unchanged
            // dialog leaves no undo entry.
            if (!m_compositeundoableaction.IsEmpty)
            {
                UndoManager.AddAction(m_compositeundoableaction);
            }
        }
        #endregion

        #region Dispose Methods
        public override void Dispose()
        {
            // Only the table model is disposed; base.Dispose is not called here.
            if (m_elementtablemodel != null) m_elementtablemodel.Dispose();
        }
        #endregion

        #region Properties
        public ElementLabelGeneratorManagerTableModel ElementLabelGeneratorManagerTableModel
        {
            get
            {
                if (m_elementtablemodel == null)
                {
                    m_elementtablemodel = NewElementTableModel();
                }

                return m_elementtablemodel;
            }
        }
        #endregion

        #region Member Methods

        /// <summary>
        /// Saves element label generation settings to the specified path.
        /// </summary>
        /// <param name="astringPath">The location to save the file.</param>
        /// <returns>true if the file has been saved, otherwise false.</returns>
        public bool SaveAs(string astringPath, IStorageWriteContext acontext)
        {
            return ElementLabelGeneratorManager.SaveAs(astringPath, acontext);
        }

        /// <summary>
        /// Loads element label generation settings from the specified path.
        /// </summary>
        /// <param name="astringPath">The location of the file containing element label 
        /// generation settings to load.</param>
        /// <returns>true if the file was loaded, otherwise false.</returns>
        public bool LoadFrom(string astringPath)
        {
            bool boolLoaded = ElementLabelGeneratorManager.LoadFrom(astringPath);
            return boolLoaded;
        }

        /// <summary>
        /// Resets the generator for each element type based upon the actual
        /// labels used in the domain dataset.
        /// </summary>
        public void Reset()
        {
            // Assumes the current project is a domain project; otherwise the cast yields null and
            // reading the data set throws.
            IDomainDataSet domainDataSet =
            (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).
                                DomainDataSet;
            ElementLabelGeneratorManager.ReprocessElementLabels(domainDataSet);
        }
        #endregion

        #region Private Methods
        private ElementLabelGeneratorManagerTableModel NewElementTableModel()
        {
            var elematmodel = new ElementLabelGeneratorManagerTableModel(
                ElementLabelGeneratorManager, CurrentNumericPresentationManager);
            // Each new table model gets a fresh composite action, so all edits of one dialog
            // session undo as a single step.
            m_compositeundoableaction = new CompositeUndoableAction(TextManager.Current["hfa.ElementLabelGeneratorTableEdit"]);
            elematmodel.UndoManager = m_compositeundoableaction;
            return elematmodel;
        }

        private ElementLabelGeneratorManager ElementLabelGeneratorManager
        {
            get
            {
                // Always reads the manager of the current project, so it follows a project switch.
                return ((ILabeledElementDomainProject) ProjectApplicationModel.ProjectManager.CurrentProject).
                    ElementLabelGeneratorManager;
            }
        }

        private IUndoableActionManager UndoManager
        {
            get { return m_undomanager; }
        }
        #endregion

        #region Member Variables
        ElementLabelGeneratorManagerTableModel m_elementtablemodel = null;
        CompositeUndoableAction m_compositeundoableaction;
        IUndoableActionManager m_undomanager;
        #endregion
    }
}
