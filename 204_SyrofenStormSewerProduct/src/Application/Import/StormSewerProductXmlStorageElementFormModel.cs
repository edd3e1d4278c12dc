/*
 * Prepares XML import for a storm sewer project. InitializeStorageElements creates ten storage
 * elements covering properties, options, symbology, views, labeling, profiles, reports,
 * annotation, color coding and graphical annotation. RegisterStorageElements hands each of them to
 * the storage manager. BuildGemsToDotNetIdMap maps each element's HMIGemsID value to its element
 * id, or sets the map to null when that field is absent. The profile and annotation elements take
 * the map as it is when they are constructed. Because building replaces the Hashtable outright, it
 * has to happen before construction for them to see it.
 */
namespace Syrofen.StormSewerProduct.Application.Import
{
	using System.Collections;
	using Syrofen.Domain;
	using Syrofen.Support.Storage;
	using Syrofen.Framework.Application;
	using Syrofen.WcdXmlReader.Application;
	using Syrofen.WcdXmlReader.Support.StorageElements;
	using Syrofen.StormSewerProduct.Support.Application.Import;

	public class StormSewerProductXmlStorageElementFormModel : WcdXmlStorageElementFormModel
	{
		//****************************************************************
		// Constructor
		//****************************************************************
		public StormSewerProductXmlStorageElementFormModel(IProjectApplicationModel applicationModel, bool importingIntoNewProject, string fileName)
			: base(applicationModel, importingIntoNewProject, fileName, "StmExportFile")
		{
		}

		//****************************************************************
		// Overriden Protected Methods
		//****************************************************************
		protected override void InitializeStorageElements()
		{
			// The layer symbology, labeling, annotation and color coding elements each get their
			// own new StormSewerProductElementTypeMap.
			ProjectPropertiesStorageElement = new ProjectPropertiesStorageElement(ProjectApplicationModel);
			GlobalOptionsStorageElement = new GlobalOptionsStorageElement(ProjectApplicationModel);
			LayerSymbologyStorageElement = new LayerSymbologyStorageElement(ProjectApplicationModel, new StormSewerProductElementTypeMap());
			NamedViewsStorageElement = new NamedViewsStorageElement(ProjectApplicationModel);
			ElementLabelingStorageElement = new ElementLabelingStorageElement(ProjectApplicationModel, new StormSewerProductElementTypeMap());
			ProfileDefinitionStorageElement = new ProfileDefinitionStorageElement(ProjectApplicationModel, GemsToDotNetIdMap);
			CustomReportOptionsStorageElement = new CustomReportOptionsStorageElement(ProjectApplicationModel);
			AnnotationStorageElement = new AnnotationStorageElement(ProjectApplicationModel, GemsToDotNetIdMap, IsImportingIntoNewProject, new StormSewerProductElementTypeMap());
			ColorCodingStorageElement = new ColorCodingStorageElement(ProjectApplicationModel, new StormSewerProductElementTypeMap());
			GraphicalAnnotationStorageElement = new GraphicalAnnotationStorageElement(ProjectApplicationModel);
		}

		protected override void RegisterStorageElements()
		{
			// Registers exactly the ten elements created in InitializeStorageElements, in the same
			// order. That method must run first, or null elements would be registered.
			StorageManager.Register(ProjectPropertiesStorageElement);
			StorageManager.Register(GlobalOptionsStorageElement);
			StorageManager.Register(LayerSymbologyStorageElement);
			StorageManager.Register(NamedViewsStorageElement);
			StorageManager.Register(ElementLabelingStorageElement);
			StorageManager.Register(ProfileDefinitionStorageElement);
			StorageManager.Register(CustomReportOptionsStorageElement);
			StorageManager.Register(AnnotationStorageElement);
			StorageManager.Register(ColorCodingStorageElement);
			StorageManager.Register(GraphicalAnnotationStorageElement);
		}

		protected override void BuildGemsToDotNetIdMap()
		{
			// The as-cast is dereferenced directly, so the current project must be an
			// IDomainProject.
			IDomainDataSet domainDataSet = (CurrentProject as IDomainProject).DomainDataSet;
			IDomainDataSetType domainDataSetType = domainDataSet.DomainDataSetType();
			DomainElementTypeCollection domainElementTypes = domainDataSetType.DomainElementTypes();
			IModelingElementType hydElementType = domainDataSetType.ModelingElementType(ModelingElementType.DomainElement);
			// The HMIGemsID field is looked up on the domain-element modeling type with 0 as the
			// last argument, both here and in the fetch below.
			if (((IStandardModelingElementType)hydElementType).ModelingElementFieldTypeExists("HMIGemsID", 0))
			{
				Syrofen.Support.Support.IField gemsIDField = domainDataSet.FieldManager.ModelingElementField("HMIGemsID", ModelingElementType.DomainElement, 0);
				GemsToDotNetIdMap = new Hashtable();
				// Walks every element of every domain element type. For example, element 12 whose
				// HMIGemsID value is 7 gives map[7] = 12. If two elements share a value, the
				// Hashtable indexer keeps the one visited last.
				foreach (IDomainElementType domainElementType in domainElementTypes)
				{
					IDomainElementManager currentManager = domainDataSet.DomainElementManager(domainElementType.Id);
					foreach (int currentElementID in currentManager.ElementIDs())
					{
						GemsToDotNetIdMap[gemsIDField.GetValue(currentElementID)] = currentElementID;
					}
				}
			}
			else
			{
				// Without the HMIGemsID field type the map is null, and the profile and annotation
				// storage elements receive null.
				GemsToDotNetIdMap = null;
			}
		}
	}
}
