/*
 * Imports a WCD XML file into the current project. ReadXML first maps each element's HMIGemsID
 * value to its internal id, then builds the storage elements and registers them with a storage
 * manager, which reads the file. Two of the elements get that id map. The storage manager and its
 * file are created the first time the manager is needed, from the file name and label given at
 * construction. Once reading is done, a DrawingViewManager change is sent on the application event
 * channel.
 */
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Drawing;
using Syrofen.Drawing.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Mapping;
using Syrofen.WcdXmlReader.Support;
using Syrofen.WcdXmlReader.Support.StorageElements;

namespace Syrofen.WcdXmlReader.Application
{
	/// <summary>
	/// Each call to ReadXML builds a new id map and new storage elements, but reuses the storage
	/// manager built on the first call.
	/// </summary>
	public class WcdXmlStorageElementFormModel
	{
		private IProjectApplicationModel	m_applicationModel;

		/// <summary>
		/// Keys are HMIGemsID field values and values are element ids. The map is null when the
		/// project has no HMIGemsID field.
		/// </summary>
		private IDictionary									m_gemsToDotNetIdMap;
		
		private ProjectPropertiesStorageElement		m_projectPropertiesStorageElement;
		private GlobalOptionsStorageElement				m_globalOptionsStorageElement;
		private LayerSymbologyStorageElement			m_layerSymbologyStorageElement;
		private NamedViewsStorageElement					m_namedViewsStorageElement;
		private ElementLabelingStorageElement			m_elementLabelingStorageElement;
		private ProfileDefinitionStorageElement		m_profileDefinitionStorageElement;
		private CustomReportOptionsStorageElement	m_customReportOptionsStorageElement;
		private AnnotationStorageElement					m_annotationStorageElement;
		private ColorCodingStorageElement					m_colorCodingStorageElement;
		private GraphicalAnnotationStorageElement	m_graphicalAnnotationStorageElement;

		/// <summary>
		/// Passed only to the annotation storage element.
		/// </summary>
		private bool													m_boolImportingIntoNewProject;

		private string												m_fileName;
		private string												m_storageFileLabel;

		/// <summary>
		/// Stays null until StorageManager is first read, which creates this file and the manager
		/// together.
		/// </summary>
		private XmlStorageFileBase						m_storageFile;
		private StorageManagerBase						m_storageManager;

		public WcdXmlStorageElementFormModel( IProjectApplicationModel applicationModel, bool importingIntoNewProject, string fileName, string storageFileLabel )
		{
			m_applicationModel = applicationModel;

			m_boolImportingIntoNewProject = importingIntoNewProject;

			m_fileName = fileName;
			m_storageFileLabel = storageFileLabel;
		}
		
		/// <summary>
		/// The order matters. The map must exist before the elements are built, because two of them
		/// take it in their constructors. The elements must exist before registration, or Register
		/// would receive nulls.
		/// </summary>
		public void ReadXML()
		{
			BuildGemsToDotNetIdMap();
			InitializeStorageElements();
			RegisterStorageElements();
			StorageManager.Read();
			ProjectApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( this, ApplicationChangeType.DrawingViewManager, null );
		}
		
		protected virtual void RegisterStorageElements()
		{
			// this is the order in which each storage element is registered determines the order they are read.  So this needs to be first.
			StorageManager.Register( ProjectPropertiesStorageElement );
			
			// The remaining elements are read in this order, so moving one of these lines changes
			// when its data is applied.
			StorageManager.Register( GlobalOptionsStorageElement );
			StorageManager.Register( LayerSymbologyStorageElement );
			StorageManager.Register( NamedViewsStorageElement );
			StorageManager.Register( ElementLabelingStorageElement );
			StorageManager.Register( ProfileDefinitionStorageElement );
			StorageManager.Register( CustomReportOptionsStorageElement );
			StorageManager.Register( AnnotationStorageElement );
			StorageManager.Register( ColorCodingStorageElement );
			StorageManager.Register( GraphicalAnnotationStorageElement );
		}
		
		/// <summary>
		/// HMIGemsID is looked up at index 0 on DomainElement. For every element of every domain
		/// element type, the map stores that element's HMIGemsID value as the key and its id as the
		/// value. If two elements share a value, the one visited later wins: for example, A(id 5)
		/// and B(id 9) both holding "P1" leave "P1" mapped to 9.
		/// </summary>
		protected virtual void BuildGemsToDotNetIdMap()
		{
			IDomainDataSet domainDataSet					= ( CurrentProject as IDomainProject ).DomainDataSet;
			IDomainDataSetType domainDataSetType	= domainDataSet.DomainDataSetType();
			DomainElementTypeCollection domainElementTypes	= domainDataSetType.DomainElementTypes();

			if ( domainDataSetType.ModelingElementType( ModelingElementType.DomainElement ).ModelingElementFieldTypeExists( "HMIGemsID", 0 ) )
			{
				IField gemsIdField = domainDataSet.FieldManager.ModelingElementField( "HMIGemsID", ModelingElementType.DomainElement, 0 );
				// A fresh map on every build, so ids from an earlier call do not carry over.
				GemsToDotNetIdMap = new Hashtable();

				foreach ( IDomainElementType domainElementType in domainElementTypes )
				{
					IDomainElementManager domainElementManager = domainDataSet.DomainElementManager( domainElementType.Id );

					foreach ( int id in domainElementManager.ElementIDs() )
					{
						GemsToDotNetIdMap[gemsIdField.GetValue( id )] = id;
					}
				}
			}
			else
			{
				// Without the field there is nothing to translate, so the storage elements that
				// take the map get null.
				GemsToDotNetIdMap = null;
			}
		}
		
		/// <summary>
		/// Only the profile definition and annotation elements receive GemsToDotNetIdMap. The
		/// annotation element also gets the new-project flag.
		/// </summary>
		protected virtual void InitializeStorageElements()
		{
			ProjectPropertiesStorageElement			= new ProjectPropertiesStorageElement( ProjectApplicationModel );
			GlobalOptionsStorageElement					= new GlobalOptionsStorageElement( ProjectApplicationModel );
			LayerSymbologyStorageElement				= new LayerSymbologyStorageElement( ProjectApplicationModel );
			NamedViewsStorageElement						= new NamedViewsStorageElement( ProjectApplicationModel );
			ElementLabelingStorageElement				= new ElementLabelingStorageElement( ProjectApplicationModel );
			// The map is read here, so BuildGemsToDotNetIdMap must already have run.
			ProfileDefinitionStorageElement			= new ProfileDefinitionStorageElement( ProjectApplicationModel, GemsToDotNetIdMap );
			CustomReportOptionsStorageElement		= new CustomReportOptionsStorageElement( ProjectApplicationModel );
			AnnotationStorageElement						= new AnnotationStorageElement( ProjectApplicationModel, GemsToDotNetIdMap, IsImportingIntoNewProject );
			ColorCodingStorageElement						= new ColorCodingStorageElement( ProjectApplicationModel );
			GraphicalAnnotationStorageElement		= new GraphicalAnnotationStorageElement( ProjectApplicationModel );
		}

		/// <summary>
		/// Built once, on first access, from StorageFileLabel and FileName. Every later access,
		/// including a second ReadXML call, returns the same manager.
		/// </summary>
		protected StorageManagerBase StorageManager
		{
			get
			{
				if ( m_storageManager == null )
				{
					m_storageFile		= new WcdXmlStorageFile( StorageFileLabel, FileName );
					m_storageManager	= new WcdXmlStorageManager( m_storageFile );
				}

				return m_storageManager;
			}
		}

		public IProjectApplicationModel ProjectApplicationModel
		{
			get
			{
				return m_applicationModel;
			}
		}
		
		/// <summary>
		/// Looked up through the project manager on each access, so it follows whatever project is
		/// current at that moment.
		/// </summary>
		protected IProject CurrentProject
		{
			get
			{
				return ProjectApplicationModel.ProjectManager.CurrentProject;
			}
		}

		protected string FileName
		{
			get
			{
				return m_fileName;
			}
		}
		
		protected string StorageFileLabel
		{
			get
			{
				return m_storageFileLabel;
			}
		}

		/// <summary>
		/// Null until StorageManager has been accessed at least once.
		/// </summary>
		protected XmlStorageFileBase StorageFile
		{
			get
			{
				return m_storageFile;
			}
		}
		
		protected IDictionary GemsToDotNetIdMap
		{
			get
			{
				return m_gemsToDotNetIdMap;
			}
			set
			{
				m_gemsToDotNetIdMap = value;
			}
		}
		
		protected ProjectPropertiesStorageElement ProjectPropertiesStorageElement
		{
			get
			{
				return m_projectPropertiesStorageElement;
			}
			set
			{
				m_projectPropertiesStorageElement = value;
			}
		}
		
		protected GlobalOptionsStorageElement GlobalOptionsStorageElement
		{
			get
			{
				return m_globalOptionsStorageElement;
			}
			set
			{
				m_globalOptionsStorageElement = value;
			}
		}
		
		protected LayerSymbologyStorageElement LayerSymbologyStorageElement
		{
			get
			{
				return m_layerSymbologyStorageElement;
			}
			set
			{
				m_layerSymbologyStorageElement = value;
			}
		}
		
		protected NamedViewsStorageElement NamedViewsStorageElement
		{
			get
			{
				return m_namedViewsStorageElement;
			}
			set
			{
				m_namedViewsStorageElement = value;
			}
		}
		
		protected ElementLabelingStorageElement ElementLabelingStorageElement
		{
			get
			{
				return m_elementLabelingStorageElement;
			}
			set
			{
				m_elementLabelingStorageElement = value;
			}
		}
		
		protected ProfileDefinitionStorageElement ProfileDefinitionStorageElement
		{
			get
			{
				return m_profileDefinitionStorageElement;
			}
			set
			{
				m_profileDefinitionStorageElement = value;
			}
		}
		
		protected CustomReportOptionsStorageElement CustomReportOptionsStorageElement
		{
			get
			{
				return m_customReportOptionsStorageElement;
			}
			set
			{
				m_customReportOptionsStorageElement = value;
			}
		}
		
		protected AnnotationStorageElement AnnotationStorageElement
		{
			get
			{
				return m_annotationStorageElement;
			}
			set
			{
				m_annotationStorageElement = value;
			}
		}
		
		protected ColorCodingStorageElement ColorCodingStorageElement
		{
			get
			{
				return m_colorCodingStorageElement;
			}
			set
			{
				m_colorCodingStorageElement = value;
			}
		}
		
		protected GraphicalAnnotationStorageElement GraphicalAnnotationStorageElement
		{
			get
			{
				return m_graphicalAnnotationStorageElement;
			}
			set
			{
				m_graphicalAnnotationStorageElement = value;
			}
		}

		protected bool IsImportingIntoNewProject
		{
			get
			{
				return m_boolImportingIntoNewProject;
			}
		}

	}
}
