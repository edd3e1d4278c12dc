/*
 * Backs a form for managing a mapping project's symbology definitions: creating, duplicating,
 * importing and exporting them, and announcing deletions. The project and the element symbology
 * control model come from the constructor and stay fixed, and the list view and tree editor models
 * are built from them on first access. A new definition is added to the project's symbology
 * definitions manager and seeded with one data entry per annotation definition, color coding
 * definition, group, and node, link and polygon element type. The symbology definition event
 * channel then announces it. Import and export are delegated to an import/export manager created
 * in the constructor.
 */
namespace Syrofen.Mapping.Application
{	
	using Syrofen.Support.Support;
	using Syrofen.Support.User;
	
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;

	using Syrofen.Mapping.Adapting;
	using Syrofen.Mapping.Support;

	using Syrofen.ProjectWiseFacade;
	
	/// <summary>
	/// SymbologyDefinitionsFormModel.
	/// </summary>
	public class SymbologyDefinitionsFormModel : SyrofenFormModel
	{
		public SymbologyDefinitionsFormModel(IApplicationModel applicationModel, IMappingProject mappingProject, ElementSymbologyUserControlModel elementSymbologyUserControlModel)
			: base("SymbologyDefinitionsFormModel", applicationModel)
		{
			m_mappingProject = mappingProject;
			m_elementSymbologyUserControlModel = elementSymbologyUserControlModel;
			// Built once per form model. The application model must also be a domain application
			// model, or this cast throws.
			m_symbologyDefinitionsImportExportManager = new SymbologyDefinitionsImportExportManager((IDomainApplicationModel)applicationModel, elementSymbologyUserControlModel);
		}
		
		#region Properties
		
		public SymbologyDefinitionsListViewEditorModel SymbologyDefinitionsListViewEditorModel
		{
			get
			{
				if (m_symbologyDefinitionsListViewEditorModel == null)
				{
					// Built once and cached, so it keeps the definitions manager and numeric
					// presentation manager that the project exposed at that moment.
					m_symbologyDefinitionsListViewEditorModel = new SymbologyDefinitionsListViewEditorModel(SymbologyDefinitionsManager, MappingProject.NumericPresentationManager);
				}
				return m_symbologyDefinitionsListViewEditorModel;
			}
		}

		public SymbologyDefinitionsElementSymbologyTreeEditorModel SymbologyDefinitionsElementSymbologyTreeEditorModel
		{
			get
			{
				if (m_symbologyDefinitionsElementSymbologyTreeEditorModel == null)
				{
					// Messages from the tree model go to a NullMessageHandler. The unavailable
					// image index is copied once at creation, so later changes to it on the
					// element symbology control model are not picked up.
					m_symbologyDefinitionsElementSymbologyTreeEditorModel = new SymbologyDefinitionsElementSymbologyTreeEditorModel(new NullMessageHandler(), ElementSymbologyUserControlModel);
					m_symbologyDefinitionsElementSymbologyTreeEditorModel.DomainElementAvailabilityContext = new DomainElementAvailabilityContext((IDomainProjectManager)DomainApplicationModel.ProjectManager);
					m_symbologyDefinitionsElementSymbologyTreeEditorModel.UnavailableImageIndex = this.ElementSymbologyUserControlModel.UnavailableImageIndex;
				}
				return m_symbologyDefinitionsElementSymbologyTreeEditorModel;
			}
		}
		
		public SymbologyDefinitionsManager SymbologyDefinitionsManager
		{
			get
			{
				return MappingProject.ElementSymbologyManagerCollection.SymbologyDefinitionsManager;
			}
		}
		
		public string ProjectLabel
		{
			get
			{
				return MappingProject.Label;
			}
		}

		#endregion
		
		#region Methods
		
		public SymbologyDefinition AddNewSymbologyDefinition()
		{
			// Add receives an empty argument array, and the result is cast to SymbologyDefinition.
			SymbologyDefinition symbologyDefinition = (SymbologyDefinition)SymbologyDefinitionsManager.Add(new object[0]);
			
			// Seeding runs before the event is raised, so subscribers see a definition that
			// already has an entry for every existing annotation, color coding definition, group
			// and element type.
			AddAnnotationDefinitionsWithDefaults(symbologyDefinition);
			AddColorCodingDefinitionsWithDefaults(symbologyDefinition);
			AddGroupsWithDefaults(symbologyDefinition);
			AddNodeElementTypesWithDefaults(MappingProject, symbologyDefinition);
			AddLinkElementTypesWithDefaults(MappingProject, symbologyDefinition);
			AddPolygonElementTypesWithDefaults(MappingProject, symbologyDefinition);
			
			MappingApplicationModel.SymbologyDefinitionEventChannel.NotifySymbologyDefinitionAdded(MappingProject, symbologyDefinition);
			
			return symbologyDefinition;
		}
		
		public void ImportSymbologyDefinitions(IMessageHandler messageHandler, string path)
		{
			m_symbologyDefinitionsImportExportManager.ImportSymbologyDefinitions(messageHandler, path);
		}
		
		public bool ExportSymbologyDefinitions(ref string path, object messageHandler, SaveOptions unusedSO)
		{
			// messageHandler must be an IMessageHandler or this cast throws. The path is passed on
			// unchanged, the SaveOptions argument is not read, and the method returns true once
			// the export call returns.
			IMessageHandler userMessageHandler = (IMessageHandler)messageHandler;
			m_symbologyDefinitionsImportExportManager.ExportSymbologyDefinitions(userMessageHandler, path);
			return true;
		}
		
		public SymbologyDefinition AddDuplicateOfSymbologyDefinition(SymbologyDefinition symbologyDefinition)
		{
			// The copy takes its data from the source through CopyDataFrom rather than through the
			// default seeding used by AddNewSymbologyDefinition. It then gets a localized label
			// built from the source label by the symbologyDefinitionCopyOf text entry.
			SymbologyDefinition symbologyDefinitionCopy  = (SymbologyDefinition)this.SymbologyDefinitionsManager.Add(new object[0]);
			symbologyDefinitionCopy.CopyDataFrom(symbologyDefinition);
			symbologyDefinitionCopy.Label = TextManager.Current["symbologyDefinitionCopyOf", symbologyDefinition.Label];
			
			MappingApplicationModel.SymbologyDefinitionEventChannel.NotifySymbologyDefinitionAdded(MappingProject, symbologyDefinitionCopy);
			
			return symbologyDefinitionCopy;
		}
		
		public void OnSymbologyDefinitionDeleted(SymbologyDefinition symbologyDefinition)
		{
			// Only raises the deleted event; this method does not remove the definition from the
			// manager.
			MappingApplicationModel.SymbologyDefinitionEventChannel.NotifySymbologyDefinitionDeleted(MappingProject, symbologyDefinition);
		}

		public System.Windows.Forms.ImageList GetImageList()
		{
			// Passes null to the element symbology control model's GetImageList.
			return ElementSymbologyUserControlModel.GetImageList(null);
		}
		
		#endregion
		
		#region Fields
		
		private IMappingProject m_mappingProject;
		private ElementSymbologyUserControlModel m_elementSymbologyUserControlModel;
		private SymbologyDefinitionsImportExportManager m_symbologyDefinitionsImportExportManager;
		
		private SymbologyDefinitionsListViewEditorModel m_symbologyDefinitionsListViewEditorModel;
		private SymbologyDefinitionsElementSymbologyTreeEditorModel m_symbologyDefinitionsElementSymbologyTreeEditorModel;
		#endregion
		
		#region Properties
		
		protected IMappingApplicationModel MappingApplicationModel
		{
			// Casts the domain application model. Adding, duplicating and announcing deletions
			// therefore require a mapping application model.
			get { return (IMappingApplicationModel)DomainApplicationModel; }
		}
		
		private IMappingProject MappingProject
		{
			get { return m_mappingProject; }
		}
		
		private ElementSymbologyUserControlModel ElementSymbologyUserControlModel
		{
			get { return m_elementSymbologyUserControlModel; }
		}

		#endregion
		
		#region Private Methods

		private void AddAnnotationDefinitionsWithDefaults(SymbologyDefinition symbologyDefinition)
		{
			ElementSymbologyAnnotationDefinitionManager symbologyManager = MappingProject.ElementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager;
			ElementListManagerElementCollection symbologyDefinitions = symbologyManager.Elements();
			
			// Each annotation definition gets an entry keyed by its ID, set hidden and inactive.
			// An empty manager adds nothing.
			for (int i = 0; i < symbologyDefinitions.Count; ++i) 
			{
				ElementSymbologyAnnotationDefinition definition = (ElementSymbologyAnnotationDefinition)symbologyDefinitions[i];
				symbologyDefinition.AddAnnotationData(definition.ID);
				SymbologyDefinitionAnnotationData data = symbologyDefinition.GetAnnotationData(definition.ID);
				data.Visible = false;
				data.Active = false;
			}
		}
		
		private void AddColorCodingDefinitionsWithDefaults(SymbologyDefinition symbologyDefinition)
		{
			ElementSymbologyColorCodingDefinitionManager symbologyManager = MappingProject.ElementSymbologyManagerCollection.ElementSymbologyColorCodingDefinitionManager;
			ElementListManagerElementCollection symbologyDefinitions = symbologyManager.Elements();
			
			// Color coding definitions get the same hidden and inactive defaults as annotations.
			for (int i = 0; i < symbologyDefinitions.Count; ++i) 
			{
				ElementSymbologyColorCodingDefinition definition = (ElementSymbologyColorCodingDefinition)symbologyDefinitions[i];
				symbologyDefinition.AddColorCodingData(definition.ID);
				SymbologyDefinitionColorCodingData data = symbologyDefinition.GetColorCodingData(definition.ID);
				data.Visible = false;
				data.Active = false;
			}
		}
		
		private void AddGroupsWithDefaults(SymbologyDefinition symbologyDefinition)
		{
			ElementSymbologyGroupManager symbologyManager = MappingProject.ElementSymbologyManagerCollection.ElementSymbologyGroupManager;
			ElementListManagerElementCollection symbologyDefinitions = symbologyManager.Elements();
			
			for (int i = 0; i < symbologyDefinitions.Count; ++i) 
			{
				// Groups start hidden, inactive and collapsed.
				ElementSymbologyGroup definition = (ElementSymbologyGroup)symbologyDefinitions[i];
				symbologyDefinition.AddGroupData(definition.ID);
				SymbologyDefinitionGroupData data = symbologyDefinition.GetGroupData(definition.ID);
				data.Visible = false;
				data.Active = false;
				data.Expanded = false;
			}
		}
		
		private void AddNodeElementTypesWithDefaults(IMappingProject mappingProject, SymbologyDefinition symbologyDefinition)
		{
			// The style is chosen once and shared by every node entry added in this call.
			SymbolStyle defaultDisplayStyle = GetDefaultDisplayStyle();
			
			ElementSymbologyNodeElementTypeManager symbologyNodeElementTypeManager = MappingProject.ElementSymbologyManagerCollection.ElementSymbologyNodeElementTypeManager;
			ElementListManagerElementCollection symbologyDefinitions = symbologyNodeElementTypeManager.Elements();
			
			for (int i = 0; i < symbologyDefinitions.Count; ++i) 
			{
				ElementSymbologyNodeElementType definition = (ElementSymbologyNodeElementType)symbologyDefinitions[i];
				symbologyDefinition.AddNodeElementTypeData(definition.ID);
				SymbologyDefinitionNodeElementTypeData data = symbologyDefinition.GetNodeElementTypeData(definition.ID);
				// Node types start visible, active and collapsed, with the project's default layer
				// color for their element type ID.
				data.Visible = true;
				data.Active = true;
				data.Expanded = false;
				data.DisplayStyle = defaultDisplayStyle;
				data.DefaultColor = mappingProject.GetDefaultLayerColor(definition.ElementTypeID);
			}
		}
		
		private void AddLinkElementTypesWithDefaults(IMappingProject mappingProject, SymbologyDefinition symbologyDefinition)
		{
			SymbolStyle defaultDisplayStyle = GetDefaultDisplayStyle();
			ElementSymbologyLinkElementTypeManager symbologyLinkElementTypeManager = MappingProject.ElementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager;
			ElementListManagerElementCollection symbologyDefinitions = symbologyLinkElementTypeManager.Elements();
			
			for (int i = 0; i < symbologyDefinitions.Count; ++i) 
			{
				ElementSymbologyLinkElementType definition = (ElementSymbologyLinkElementType)symbologyDefinitions[i];
				symbologyDefinition.AddLinkElementTypeData(definition.ID);
				SymbologyDefinitionLinkElementTypeData data = symbologyDefinition.GetLinkElementTypeData(definition.ID);
				data.Visible = true;
				data.Active = true;
				data.Expanded = false;
				data.DisplayStyle = defaultDisplayStyle;
				data.DefaultColor = mappingProject.GetDefaultLayerColor(definition.ElementTypeID);
				// Link entries also take the project's default line width multiplier for their
				// element type ID.
				data.LineWidthMultiplier = mappingProject.GetDefaultLayerLineWidthMultiplier(definition.ElementTypeID);
			}
		}
		
		private void AddPolygonElementTypesWithDefaults(IMappingProject mappingProject, SymbologyDefinition symbologyDefinition)
		{
			SymbolStyle defaultDisplayStyle = GetDefaultDisplayStyle();
			
			ElementSymbologyPolygonElementTypeManager symbologyPolygonElementTypeManager = MappingProject.ElementSymbologyManagerCollection.ElementSymbologyPolygonElementTypeManager;
			ElementListManagerElementCollection symbologyDefinitions = symbologyPolygonElementTypeManager.Elements();
			
			for (int i = 0; i < symbologyDefinitions.Count; ++i) 
			{
				ElementSymbologyPolygonElementType definition = (ElementSymbologyPolygonElementType)symbologyDefinitions[i];
				symbologyDefinition.AddPolygonElementTypeData(definition.ID);
				SymbologyDefinitionPolygonElementTypeData data = symbologyDefinition.GetPolygonElementTypeData(definition.ID);
				// Polygon types get the same defaults as node types.
				data.Visible = true;
				data.Active = true;
				data.Expanded = false;
				data.DisplayStyle = defaultDisplayStyle;
				data.DefaultColor = mappingProject.GetDefaultLayerColor(definition.ElementTypeID);
			}
		}
		
		private SymbolStyle GetDefaultDisplayStyle()
		{
			// Gives CAD when the user options' drawing style equals the ACAD enum value and GIS
			// for any other value. The user options must be GraphicalDomainGlobalUserOptions for
			// this cast to succeed.
			if (((GraphicalDomainGlobalUserOptions)this.DomainApplicationModel.UserOptions).DrawingStyle == (int)DrawingStyleEnum.ACAD)
			{
				return SymbolStyle.CAD;
			}
			
			return SymbolStyle.GIS;
		}
		#endregion
	}
}
