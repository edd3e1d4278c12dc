/*
 * Serves as the form model for a graph's options and stores the help id, graph manager and
 * position given to its constructor. Saving first updates the application's GraphDefaultsManager
 * from the current project's data set, then writes that manager to GraphDefaults.xml in the local
 * user settings directory. Resetting clears the manager's field-name map and refills it before
 * writing the same file. ShowOnGraphCreation reads and writes a flag held by the global user
 * options, not by this form.
 */
using System.IO;

using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// This class is the form model for storing and saving the user specified defaults for a given topology editor
    /// </summary>
    public class GraphOptionsFormModel : SyrofenFormModel
    {
        #region Class Data
        private string m_helpId;

        /// <summary>
        /// The graph browser manager.
        /// </summary>
        private GraphElementManager m_graphManager;
        /// <summary>
        /// Holds -1 until the constructor overwrites it with the position it is given.
        /// </summary>
        private int m_position = -1;
        #endregion //Class Data

        #region Constructors
        public GraphOptionsFormModel( string astringName, 
                                IApplicationModel amodel, 
                                int position, 
                                GraphElementManager graphManager, 
                                string helpId ) 
            :base( astringName, amodel)
        {
            m_helpId = helpId;
            m_graphManager = graphManager;
            m_position = position;
        }

        #endregion

        #region Member Functions
        /// <summary>
        /// Saves the graph default options.
        /// </summary>
        public void SaveGraphDefaults()
        {
            ((DomainApplicationModel)this.DomainApplicationModel).GraphDefaultsManager.UpdateGraphDefaults(((DomainApplicationModel)this.DomainApplicationModel).GraphDefaultsManager, ((IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet);
            // Runs after the defaults manager has been refreshed from the current project, which
            // must be an IDomainProject. It writes to the same fixed path and in the same Write
            // mode that ResetGraphDefaults uses.
            IStorageFile strFile = new XmlStorageFileBase(
                "Graph Defaults Manager",
                System.IO.Path.Combine(ApplicationDescription.LocalUserSettingsDirectory, "GraphDefaults.xml"));
            IStorageManager storMgr = new StorageManagerBase(strFile, (int)Syrofen.Support.Storage.StorageMode.Write);
            storMgr.Register(((DomainApplicationModel)this.DomainApplicationModel).GraphDefaultsManager);
            storMgr.Write(StorageWriteContext);
        }

        /// <summary>
        /// Resets the default options.
        /// </summary>
        public void ResetGraphDefaults()
        {
            // Registers the manager before clearing it, so what gets written is whatever
            // FillInAnyMissingDefaults restores into the emptied ElementTypeToFieldNamesMap, not
            // the user's previous choices.
            IStorageFile strFile = new XmlStorageFileBase(
                "Graph Defaults Manager",
                System.IO.Path.Combine(ApplicationDescription.LocalUserSettingsDirectory, "GraphDefaults.xml"));
            IStorageManager storMgr = new StorageManagerBase(strFile, (int)Syrofen.Support.Storage.StorageMode.Write);
            storMgr.Register(((DomainApplicationModel)this.DomainApplicationModel).GraphDefaultsManager);
            ((DomainApplicationModel)this.DomainApplicationModel).GraphDefaultsManager.ElementTypeToFieldNamesMap.Clear();
            ((DomainApplicationModel)this.DomainApplicationModel).GraphDefaultsManager.FillInAnyMissingDefaults();
            storMgr.Write(StorageWriteContext);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Return the help id.
        /// </summary>
        public override string HelpId
        {
            get { return m_helpId; }
        }

        public IDomainApplicationModel AppModel
        {
            get { return DomainApplicationModel; }
        }

        /// <summary>
        /// Specifies whether the form should appear after the corresponding graph element is created.
        /// </summary>
        public virtual bool ShowOnGraphCreation
        {
            // The flag lives in the application's user options, so every instance of this form
            // reads and changes the same value.
            get { return GraphicalDomainGlobalUserOptions.ShowOptionsOnGraphCreate; }
            set { GraphicalDomainGlobalUserOptions.ShowOptionsOnGraphCreate = value; }
        }

        protected GraphicalDomainGlobalUserOptions GraphicalDomainGlobalUserOptions
        {
            // Throws InvalidCastException if the application's UserOptions is not a
            // GraphicalDomainGlobalUserOptions.
            get { return (GraphicalDomainGlobalUserOptions)DomainApplicationModel.UserOptions; }
        }
        #endregion
    }
}
