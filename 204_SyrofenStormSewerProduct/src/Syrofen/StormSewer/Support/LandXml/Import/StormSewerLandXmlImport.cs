using Syrofen.Domain;
using Syrofen.Support.Support;
using System;
using System.Collections.Generic;
using System.Linq;

using Syrofen.StormSewer.Application;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.LandXML.Import;
using Syrofen.Domain.DataExchange.IModel;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.StormSewer;


namespace Syrofen.StormSewer.Support.LandXml.Import
{
	/// <summary>
	/// Base for a LandXML import into a storm sewer data set. Subclasses supply only the product
	/// value used to pick material libraries.
	/// </summary>
	public abstract class StormSewerLandXmlImport
	{
		#region Constructor Methods
		#endregion

		#region Public Methods
        /// <summary>
        /// Imports the LandXML file into the data set and the project.
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="project"></param>
        /// <param name="fileName"></param>
        public void Import(IDomainDataSet dataSet, IStormSewerProject project, string fileName)
        {
            // Must be stored before anything else, because the field manager, schema edit and
            // element importers all read it.
            _domainDataSet = dataSet;
            ((StormSewerFieldManager)(dataSet.FieldManager)).UseStandardField = true;
            try
            {
                // When the LandXML reader reports any notification, nothing is imported: no field, no
                // importers, no project settings and no elements.
                if (LoadDataSet(fileName))
                {
                    // Order matters here. The network field has to exist before the importers are
                    // built, and the importers have to exist before elements are imported.
                    InitializePipeNetworkField();
                    InitializeElementImporters();
                    ImportProjectSettings(project);
                    ImportDomainData();
                }
            }
            finally
            {
                ((StormSewerFieldManager)(dataSet.FieldManager)).UseStandardField = false;
            }
        }
		#endregion

		#region Public Properties
        /// <summary>
        /// The notifications raised during the import
        /// </summary>
        public List<IUserNotification> Notifications
        {
            get { return this._notifications; }
        }

        /// <summary>
        /// The current LANDXML Dataset
        /// </summary>
        public LandXmlDataSet LandXmlDataSet
        {
            get { return this._landXmlDataSet; }
        }

        /// <summary>
        /// The Dataset which is the result of the Import
        /// </summary>
        public IDomainDataSet DomainDataSet
        {
            get { return this._domainDataSet; }
        }
		#endregion

		#region Protected Methods
         
        /// <summary>
        /// Imports the elements of every pipe network in the LandXML dataset.
        /// </summary>
        protected virtual void ImportDomainData()
        {
            // UseStandardField is reset in this finally block and again by Import, which also
            // covers a failed load or an earlier step that throws.
            try
            {
                ((IDomainDataSetBulkOperations)(DomainDataSet)).EnterBulkOperationState(BulkOperationType.Import);

                // Networks are imported one at a time with the same importer instances, so node,
                // link and material maps carry over between networks.
                for (int index = 0; index < this._landXmlDataSet.PipeNetworkCount; index++)
                {
                    PipeNetworkElement network = this._landXmlDataSet.GetPipeNetwork(index);
                    this.ImportDomainElements(network);
                }
            }
            finally
            {
                ((IDomainDataSetBulkOperations)(DomainDataSet)).ExitBulkOperationState();
                ((StormSewerFieldManager)(_domainDataSet.FieldManager)).UseStandardField = false;
            }
        }
       
        /// <summary>
        /// Creates a special field in which to store the reference back to the pipenetwork it was derived from.
        /// </summary>
        protected virtual void InitializePipeNetworkField()
		{
            // The schema edit is not wrapped in try/finally, so an exception after BeginSchemaEdit
            // leaves the edit open.
            IDataSourceConnection dataSource = (IDataSourceConnection)_domainDataSet.DomainDataSetManager.DataSource;

            // Begin Schema change.
            dataSource.BeginSchemaEdit();

            IAlternativeType altMetadataType = _domainDataSet.DomainDataSetType().AlternativeType(
                (int)AlternativeType.HMIUserDefinedExtensionsAlternative);

            // The check makes the field creation idempotent, so importing a second file into the
            // same data set reuses the existing field.
            if (!altMetadataType.FieldTypeExists(LANDXML_PIPE_NETWORK_FIELD))
            {
                IFieldType fieldType = altMetadataType.AddFieldType(
                    LANDXML_PIPE_NETWORK_FIELD,
                    FieldDataType.Text);

                fieldType.Category = TextManager.Current["LandXMLCategory"];
                fieldType.Label = TextManager.Current[LANDXML_PIPE_NETWORK_FIELD];
                fieldType.Notes = TextManager.Current["LandXml_PipeNetwork_def"];
                int propId = fieldType.Id;

                // Nodes, links (the base link, through which the exporter reads every link's network)
                // and flap gates are the element types that get tagged with their source network.
                // Laterals are imported as flap gates.
                IDomainElementType eType = _domainDataSet.DomainDataSetType().DomainElementType((int)DomainElementType.BaseNodeElementManager);
                eType.AddFieldType(propId);
                eType = _domainDataSet.DomainDataSetType().DomainElementType((int)DomainElementType.BaseLinkElementManager);
                eType.AddFieldType(propId);
                eType = _domainDataSet.DomainDataSetType().DomainElementType((int)DomainElementType.LateralLinkElementManager);
                eType.AddFieldType(propId);
            }

            // End Schema change.
            dataSource.EndSchemaEdit();
		}
         
        /// <summary>
        /// Uses the domain import data to create domain objects from Landxml objects.
        /// </summary>
        /// <param name="network"></param>
        protected virtual void ImportDomainElements(PipeNetworkElement network)
        {
            //import nodes first so the links can get a proper reference to the nodes
            m_nodeImporter.ImportElements(network.StructLandXmlElement, network);

            //import links then next since the lateralimporter may need a conduit data object to generate its MXdata
            m_conduitImporter.ImportElements(network.PipeLandXmlElement, network);
            // Laterals read the same pipe elements as conduits. Each importer's IsValid decides
            // which pipes it takes, depending on the treatlinkaslateral flag.
            m_lateralImporter.ImportElements(network.PipeLandXmlElement, network);

            //we now have all the information necessary to populate the data for the taps.
            m_tapImporter.PopulateDelayedTapData(m_conduitImporter);
        }
        /// <summary>
        /// allows for different types of importers to be attached to this importer. 
        /// </summary>
        protected virtual void InitializeElementImporters()
        {
            // The tap importer is created first because the node importer collects taps into it,
            // and it is filled in only after conduits exist.
            m_tapImporter = new StormSewerLandXmlTapImporter(DomainDataSet);

            // The conduit and lateral importers resolve their end nodes through this node
            // importer, so it must be built before them.
            m_nodeImporter = new StormSewerLandXmlNodeImporter(_domainDataSet, Notifications, m_tapImporter);
            m_conduitImporter = new StormSewerLandXmlConduitImporter(_domainDataSet, Notifications, m_nodeImporter, ProductBeta);
            m_lateralImporter = new StormSewerLandXmlLateralImporter(_domainDataSet, Notifications, m_nodeImporter, ProductBeta);
        }

        protected StormSewerLandXmlNodeImporter NodeImporter
        {
            get
            {
                return m_nodeImporter;
            }

        }

        protected abstract HmiProductBeta ProductBeta
        {
            get;
        }

		#endregion

		#region Private Methods       
        /// <summary>
        /// Imports the landxml data into a landxml dataset
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private bool LoadDataSet(string fileName)
        {
            //get Landxml dataset 
            _Importer = new LandXmlImporter();
            _landXmlDataSet = _Importer.Import(fileName);
            // Any notification from the reader, including a non-fatal one, is treated as a failed
            // load.
            if (_Importer.Notifications.Count > 0)
            {
                for (int i = 0; i < _Importer.Notifications.Count; i++)
                {
                    Notifications.Add((IUserNotification)_Importer.Notifications[i]);
                }
                return false;
            }
            return true;
        }
         
        /// <summary>
        /// imports the landxml project data into the project
        /// </summary>
        /// <param name="proj"></param>
        private void ImportProjectSettings(IStormSewerProject proj)
        {
            // This assumes the dataset always holds a "Project" element with name and desc values.
            // A missing one makes the cast or ToString throw.
            ProjectLandXmlElement projXml = (ProjectLandXmlElement)_landXmlDataSet.GetElement("Project");

            string TitleVal = projXml.GetValue("name").ToString();
            // An empty name or description leaves the existing project title or notes unchanged,
            // rather than clearing it.
            if (TitleVal != string.Empty)
            {
                proj.Options.Title = TitleVal; 
            }
            string NotesVal = projXml.GetValue("desc").ToString();
            if (NotesVal != string.Empty)
            {
                proj.Options.Notes = NotesVal; 
            }
        }
		#endregion

		#region Private Fields
        List<IUserNotification> _notifications = new List<IUserNotification>();        
        IDomainDataSet _domainDataSet;
        LandXmlDataSet _landXmlDataSet;
        LandXmlImporter _Importer;
        StormSewerLandXmlNodeImporter m_nodeImporter;
        StormSewerLandXmlConduitImporter m_conduitImporter;
        StormSewerLandXmlLateralImporter m_lateralImporter;
        StormSewerLandXmlTapImporter m_tapImporter;
		#endregion

		#region Public Fields
        /// <summary>
        /// Serves as both the schema field name and the text key for its label, and link importers
        /// address it by the same literal.
        /// </summary>
        public const string LANDXML_PIPE_NETWORK_FIELD = "LandXML_PipeNetwork";
		#endregion
	}
}
