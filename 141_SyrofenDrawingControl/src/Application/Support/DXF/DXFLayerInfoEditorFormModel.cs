/*
 * Provides the form model for the DXF layer info dialog. It covers three DXF layer managers, for
 * polyline links, point nodes and polygons, plus a settings object. The constructor creates the
 * managers from the current project's domain data set and then loads saved values into the
 * managers and settings from DXFLayerSettings.xml in the local user settings directory. Table and
 * settings editor models are created lazily by their getters. Ok commits each editor model before
 * saving, so the saved file holds the edits. Dispose releases only the models that were created.
 */
using Syrofen.Framework.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Support.Units;
using Syrofen.Drawing.Control.Support.DXF;

namespace Syrofen.Drawing.Control.Application.Support.DXF
{
    /// <summary>
    /// Form model that edits how DXF layers map onto links, nodes and polygons, and stores those
    /// choices per user.
    /// </summary>
    public class DXFLayerInfoEditorFormModel : SyrofenFormModel
    {
        #region Construction

        #region Manager References
        /// <summary>
        /// Each manager is tied to one shape type: Polyline for links, Point for nodes and Polygon
        /// for polygons.
        /// </summary>
        private Syrofen.Drawing.Control.Support.DXF.DXFLayerInfoManager m_managerLinks;
        private Syrofen.Drawing.Control.Support.DXF.DXFLayerInfoManager m_managerNodes;
        private Syrofen.Drawing.Control.Support.DXF.DXFLayerInfoManager m_managerPolygons;
        #endregion

        public DXFLayerInfoEditorFormModel(Syrofen.Framework.Application.IApplicationModel aapplicationModel)
            : base("DXFLayerInfoFormModel", aapplicationModel)
        {
            m_managerLinks = new DXFLayerInfoManager(DomainDataSet, Syrofen.Domain.DomainElementShapeType.Polyline);
            m_managerNodes = new DXFLayerInfoManager(DomainDataSet, Syrofen.Domain.DomainElementShapeType.Point);
            m_managerPolygons = new DXFLayerInfoManager(DomainDataSet, Syrofen.Domain.DomainElementShapeType.Polygon);

            // LoadSettings registers the three managers with storage, so it has to run after they
            // are created.
            this.LoadSettings();
        }
        #endregion Construction

        /// <summary>
        /// Commits the edits and saves the settings
        /// </summary>
        public override void Ok()
        {
            // Committing before SaveSettings makes the written file reflect the user's edits.
            // Reading these getters also creates a table model that was not yet built.
            SettingsEditorModel.Commit();
            LinksTableModel.Commit();
            NodesTableModel.Commit();
            // PolygonsTableModel stays null while the polygon manager is empty, hence the check.
            if (PolygonsTableModel != null)
                PolygonsTableModel.Commit();
            SaveSettings();
            base.Ok();
        }

        #region IEditorModel Members
        /// <summary>
        /// Overrides base Dispose and cleans up members
        /// </summary>
        public override void Dispose()
        {
            // The models are created lazily, so any of them may still be null here.
            if (m_tableModelLinks != null)
                m_tableModelLinks.Dispose();
            m_tableModelLinks = null;
            if (m_tableModelNodes != null)
                m_tableModelNodes.Dispose();
            m_tableModelNodes = null;
            if (m_tableModelPolygons != null)
                m_tableModelPolygons.Dispose();
            m_tableModelPolygons = null;
            if (m_editorModel != null)
                m_editorModel.Dispose();
            m_editorModel = null;
            base.Dispose();
        }
        #endregion
        

        #region TableModels
        #region Member variables
        private Syrofen.Drawing.Control.EditorModel.Support.DXF.DXFLayerInfoTableEditorModel m_tableModelLinks;
        private Syrofen.Drawing.Control.EditorModel.Support.DXF.DXFLayerInfoTableEditorModel m_tableModelNodes;
        private Syrofen.Drawing.Control.EditorModel.Support.DXF.DXFLayerInfoTableEditorModel m_tableModelPolygons;

        #endregion

        /// <summary>
        /// Built on first access; only the links table receives the isWater() flag.
        /// </summary>
        public Syrofen.Drawing.Control.EditorModel.Support.DXF.DXFLayerInfoTableEditorModel LinksTableModel
        {
            get
            {
                if (m_tableModelLinks == null)

                    m_tableModelLinks = new Syrofen.Drawing.Control.EditorModel.Support.DXF.DXFLayerInfoTableEditorModel("Links", Links, CurrentNumericPresentationManager, isWater());
                return m_tableModelLinks;
            }
        }

        public Syrofen.Drawing.Control.EditorModel.Support.DXF.DXFLayerInfoTableEditorModel NodesTableModel
        {
            get
            {
                if (m_tableModelNodes == null)
                    m_tableModelNodes = new Syrofen.Drawing.Control.EditorModel.Support.DXF.DXFLayerInfoTableEditorModel("Nodes", Nodes, CurrentNumericPresentationManager);
                return m_tableModelNodes;
            }
        }

        public Syrofen.Drawing.Control.EditorModel.Support.DXF.DXFLayerInfoTableEditorModel PolygonsTableModel
        {
            get
            {
                // Created only once the polygon manager holds at least one entry. Until then each
                // read returns null and checks the count again.
                if (m_tableModelPolygons == null)
                    if (Polygons.Count > 0)
                        m_tableModelPolygons = new Syrofen.Drawing.Control.EditorModel.Support.DXF.DXFLayerInfoTableEditorModel("Polygons", Polygons, CurrentNumericPresentationManager);
                return m_tableModelPolygons;
            }
        }
        #endregion
        #region Settings
        #region member variables
        private Syrofen.Drawing.Control.Support.DXF.DXFLayerSettings m_settings;
        private Syrofen.Drawing.Control.EditorModel.Support.DXF.DXFLayerSettingsEditorModel m_editorModel;
        #endregion

        /// <summary>
        /// Created on first access, so LoadSettings can register it before the dialog uses it.
        /// </summary>
        public Syrofen.Drawing.Control.Support.DXF.DXFLayerSettings Settings
        {
            get
            {
                if (m_settings == null)
                    m_settings = new Syrofen.Drawing.Control.Support.DXF.DXFLayerSettings();

                return m_settings;
            }
        }

        /// <summary>
        /// Wraps Settings, so edits made through it reach the same object that LoadSettings and
        /// SaveSettings register.
        /// </summary>
        public Syrofen.Drawing.Control.EditorModel.Support.DXF.DXFLayerSettingsEditorModel SettingsEditorModel
        {
            get
            {
                if (m_editorModel == null)
                    m_editorModel = new Syrofen.Drawing.Control.EditorModel.Support.DXF.DXFLayerSettingsEditorModel("DXFLayerSettings", Settings);
                return m_editorModel;
            }
        }
        #endregion
        #region "layer managers"

        public Syrofen.Drawing.Control.Support.DXF.DXFLayerInfoManager Links
        {
            get
            {
                return m_managerLinks;
            }
        }

        public Syrofen.Drawing.Control.Support.DXF.DXFLayerInfoManager Nodes
        {
            get
            {
                return m_managerNodes;
            }
        }
        /// <summary>
        /// This will only be populated if there are Polygons in the DXFLayerTable (whether or not they are here already).
        /// </summary>
        public Syrofen.Drawing.Control.Support.DXF.DXFLayerInfoManager Polygons
        {
            get
            {
                return m_managerPolygons;
            }
        }
        #endregion
        #region "Helper Functions"
        /// <summary>
        /// Returns true only for the Hammer, Zendadex and INTERGRAPH_WATER product values of the
        /// application description; every other value gives false.
        /// </summary>
        private bool isWater()
        {
            switch ((Syrofen.Support.Support.HmiProductBeta)this.ApplicationModel.Description.HmiProduct)
            {
                case Syrofen.Support.Support.HmiProductBeta.Hammer:
                    return true;
                case Syrofen.Support.Support.HmiProductBeta.Zendadex:
                    return true;
                case Syrofen.Support.Support.HmiProductBeta.INTERGRAPH_WATER:
                    return true;
                default:
                    return false;
            }
        }

        #endregion
        #region "Persistence"
        /// <summary>
        /// Loads items from stored file
        /// </summary>
        private void LoadSettings()
        {
            // The path is LocalUserSettingsDirectory joined with DXFLayerSettings.xml, the same
            // file that SaveSettings writes.
            Syrofen.Support.Storage.IStorageFile file = new Syrofen.Support.Storage.XmlStorageFileBase("DXFLayerInfo", System.IO.Path.Combine(DomainApplicationModel.Description.LocalUserSettingsDirectory, "DXFLayerSettings.xml"));
            try
            {
                // With no saved file, the managers and settings keep their initial values and
                // nothing is read.
                if (System.IO.File.Exists(file.FullPath))
                {
                    Syrofen.Support.Storage.IStorageManager manager = new Syrofen.Support.Storage.StorageManagerBase(file, Syrofen.Support.Storage.OperationContext.Read);
                    manager.Register(this.Settings);
                    manager.Register(this.Links);
                    manager.Register(this.Nodes);
                    manager.Register(this.Polygons);

                    // Read fills every registered object from the file. The finally block closes
                    // the file even if reading throws.
                    manager.Read();
                }
            }
            finally
            {
                if (file.IsOpen)
                    file.Close();
            }
        }

        /// <summary>
        /// Saves settings to a local settings file
        /// </summary>
        private void SaveSettings()
        {
            // Writes the same four registered objects to the same path that LoadSettings reads.
            Syrofen.Support.Storage.IStorageFile file = new Syrofen.Support.Storage.XmlStorageFileBase("DXFLayerInfo", System.IO.Path.Combine(DomainApplicationModel.Description.LocalUserSettingsDirectory, "DXFLayerSettings.xml"));
            try
            {
                Syrofen.Support.Storage.IStorageManager manager = new Syrofen.Support.Storage.StorageManagerBase(file, Syrofen.Support.Storage.OperationContext.Read);
                manager.Register(this.Settings);
                manager.Register(this.Links);
                manager.Register(this.Nodes);
                manager.Register(this.Polygons);

                manager.Write(StorageWriteContext);
            }
            finally
            {
                if (file.IsOpen)
                    file.Close();
            }
        }
        #endregion
        #region private variables/properties


        /// <summary>
        /// Reached through a cast to IDomainProject. If the current project is not an
        /// IDomainProject, the cast gives null and reading DomainDataSet throws
        /// NullReferenceException.
        /// </summary>
        private Syrofen.Domain.IDomainDataSet DomainDataSet
        {
            get
            {
                return (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
            }
        }
        #endregion


        /// <summary>
        /// Returns a fixed help topic identifier for this dialog.
        /// </summary>
        public override string HelpId
        {
            get
            {
                return "55003";
            }

        }
    }
}
