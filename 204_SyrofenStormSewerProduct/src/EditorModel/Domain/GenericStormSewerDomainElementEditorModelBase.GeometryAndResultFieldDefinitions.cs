/*
 * Builds the field definitions an element editor exposes for its geometry, its analysis results
 * and its element messages, and supplies helpers used alongside them: sorting and storing
 * collection values, mapping catalog conduit enums to domain enums, lazily created caches and
 * handlers, and the list of choices for an irregular channel's left bank station. Each initializer
 * appends new definitions to FieldDefinitions, and many are also registered by name in
 * FieldDefinitionMap, so later lookups through FieldDefinitionNamed can find them. Result
 * definitions are also tracked in ResultFieldDefinitions. The geometry and element-message
 * initializers do nothing when the editor's Manager is a prototype manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.Support.EditorModel.Domain;

using CommandItem = Syrofen.Framework.Support.CommandItem;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
	public abstract partial class GenericStormSewerDomainElementEditorModelBase : SelectableDomainElementTableEditorModelBase, INetworkSelectableTableEditorModel, IReportEditorModelEx
	{
		/// <summary>
		/// Picks the geometry definitions from the element type's shape: polygons get a read-only
		/// scaled area, a vertex count and a vertex collection; polylines get a vertex count and a
		/// vertex collection; every other shape gets X and Y coordinate definitions plus the
		/// unitized HMIGeometryXCoordinate and HMIGeometryYCoordinate fields.
		/// </summary>
		private void InitializeSupportedGeometryFieldDefinitions()
		{
			// AppliesToImplementor and UpdateImplementor don't currently work in prototype managers.
			if(Manager is IPrototypeDomainElementManager)
			{
				// Leaves prototype editors with no geometry definitions at all, including the
				// open-number field below.
				return;
			}

			// Adds the open-number field only when no definition of that name exists yet, so
			// calling this initializer again does not create a second one.
			if(FieldDefinitionNamed("HMIGeometryOpenNumberModified") == null)
			{
				IField fieldOpenNumberModified = DomainElementField("HMIGeometryOpenNumberModified", "HmiDataSetGeometry");
				UncontrolledFields.Add(fieldOpenNumberModified);
				if(fieldOpenNumberModified != null)
				{
					this.FieldDefinitions.Add(new DomainFieldDefinition(this, fieldOpenNumberModified, fieldOpenNumberModified.Name, null));
					// Reads back the definition just appended at the end of FieldDefinitions and
					// registers it in FieldDefinitionMap under its own name; the same pattern
					// recurs below and relies on Add appending at the end.
					FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);
				}
			}

			// Shape type is read from the manager's element type, not from any element instance,
			// so all elements of the type get the same definitions.
			if(DomainElementManager.DomainElementType().DomainElementShapeType() == DomainElementShapeType.Polygon)
			{
				IField fieldPolygonArea = DomainElementField("HMIGeometryScaledArea", "HmiDataSetGeometry");
				// Do not allow the user to directly set scaled area.  It is automatically updated with HMIGeometry anyway
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldPolygonArea, fieldPolygonArea.Name, 0.0, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area)]));
				((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
				FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);

				// The HMIGeometry field must implement IGeometryPolygonField for polygon types, or
				// this cast throws InvalidCastException.
				IGeometryPolygonField geometryPolygonField = (IGeometryPolygonField)DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				geometryPolygonField.Category = "domainGeometryFieldsCategory";
				// The count field wraps the point collection field, which wraps the geometry
				// field, so the count and the collection both read from the element's polygon
				// geometry.
				GeometryPolygonPointCollectionField geometryPolygonPointCollectionField = new GeometryPolygonPointCollectionField(geometryPolygonField);
				GeometryPolygonPointCollectionCountField geometryPolygonPointCollectionCountField = new GeometryPolygonPointCollectionCountField(geometryPolygonPointCollectionField);
				// The count definition is created with a default value of 0.
				FieldDefinitions.Add(new DomainFieldDefinition(this, geometryPolygonPointCollectionCountField, geometryPolygonPointCollectionCountField.Name, 0));
				FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);
				// The vertex collection is edited through a PolygonGeometryTableEditorModel table,
				// and an extra command opens EditPolygonVertices.
				CollectionDomainFieldDefinition fieldDefinition = new PolygonGeometryCollectionFieldDefinition(geometryPolygonPointCollectionField.Name, typeof(PolygonGeometryTableEditorModel), this, this.NumericPresentationManager, geometryPolygonPointCollectionField);
				((IFieldDefinition)fieldDefinition).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditVertices"], new SimpleCommand(EditPolygonVertices)));
				FieldDefinitions.Add(fieldDefinition);
				FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);
			}
			else if(DomainElementManager.DomainElementType().DomainElementShapeType() == DomainElementShapeType.Polyline)
			{
				// Same structure as the polygon branch, but without an area definition and with
				// the polyline field types and table editor model.
				IGeometryPolylineField geometryPolylineField = (IGeometryPolylineField)DomainElementField("HMIGeometry", "HmiDataSetGeometry");

				GeometryPolylinePointCollectionField geometryPolylinePointCollectionField = new GeometryPolylinePointCollectionField(geometryPolylineField);
				GeometryPolylinePointCollectionCountField geometryPolylinePointCollectionCountField = new GeometryPolylinePointCollectionCountField(geometryPolylinePointCollectionField);
				FieldDefinitions.Add(new DomainFieldDefinition(this, geometryPolylinePointCollectionCountField, geometryPolylinePointCollectionCountField.Name, 0));
				FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);
				CollectionDomainFieldDefinition fieldDefinition = new PolylineGeometryCollectionFieldDefinition(geometryPolylinePointCollectionField.Name, typeof(PolylineGeometryTableEditorModel), this, this.NumericPresentationManager, geometryPolylinePointCollectionField);
				((IFieldDefinition)fieldDefinition).ExtraEditCommands.Add(new CommandItem("EditVertices", new SimpleCommand(EditPolylineVertices)));
				FieldDefinitions.Add(fieldDefinition);
				FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);
			}
			else
			{
				// Casts the factory results, so NewXCoordinateFieldDefinition and
				// NewYCoordinateFieldDefinition must return the Domain X and Y geometry definition
				// types here.
				DomainXGeometryFieldDefinition xFieldDefinition = (DomainXGeometryFieldDefinition)NewXCoordinateFieldDefinition();
				DomainYGeometryFieldDefinition yFieldDefinition = (DomainYGeometryFieldDefinition)NewYCoordinateFieldDefinition();
				// Both coordinate definitions share one handler, so an edit to either X or Y goes
				// through CoordinateFieldDefinition_GeometryUpdated.
				xFieldDefinition.GeometryUpdated += CoordinateFieldDefinition_GeometryUpdated;
				yFieldDefinition.GeometryUpdated += CoordinateFieldDefinition_GeometryUpdated;
				FieldDefinitions.Add(xFieldDefinition);
				FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);
				FieldDefinitions.Add(yFieldDefinition);
				FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);

				IField fieldX = DomainElementField("HMIGeometryXCoordinate", "HmiDataSetGeometry");
				// Each coordinate field's formatter is looked up by the formatter name on its own
				// field type; these two definitions are appended to FieldDefinitions without an
				// explicit FieldDefinitionMap.Add.
				FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldX, fieldX.Name, 0.0, this.NumericPresentationManager[((IDomainField)fieldX).FieldType.NumericFormatterName]));
				IField fieldY = DomainElementField("HMIGeometryYCoordinate", "HmiDataSetGeometry");
				FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldY, fieldY.Name, 0.0, this.NumericPresentationManager[((IDomainField)fieldY).FieldType.NumericFormatterName]));

				//HMIGeometry is only added when unit testing, making it unable to be NULL
				if(TestUnitPermission.IsTestUnitRunning())
				{
					// The raw point geometry is exposed only under a running unit test, with the
					// field's own DefaultValue as the definition default.
					IEditField fieldPoints = EditableDomainElementField("HMIGeometry", "HmiDataSetGeometry");
					this.FieldDefinitions.Add(new DomainFieldDefinition(this, fieldPoints, fieldPoints.Name, fieldPoints.DefaultValue));
					FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);
				}
			}
		}


		/// <summary>
		/// For each field in the given collection, builds a result definition, adds it to
		/// FieldDefinitions, registers it by name, applies any custom state and records it in
		/// ResultFieldDefinitions; fields whose type NewResultFieldDefinition does not handle
		/// return null and are skipped.
		/// </summary>
		private void IntializeSupportedResultFieldDefinitions(FieldCollection aresultFieldCollection)
		{
			// Create a FieldDefinition for each Result field.
			foreach(IField field in aresultFieldCollection)
			{
				// Every field in the collection must implement IResultField, or this cast throws.
				IResultField resultField = (IResultField)field;
				IFieldDefinition resultsFieldDefinition = NewResultFieldDefinition(resultField);
				if(resultsFieldDefinition != null)
				{
					FieldDefinitions.Add(resultsFieldDefinition);
					// Registers through the indexer rather than Add, unlike the geometry
					// registrations above.
					FieldDefinitionMap[resultsFieldDefinition.Name] = resultsFieldDefinition;
					// Custom state is applied only after the definition is already in both
					// FieldDefinitions and the map.
					ApplyCustomFieldDefinitionState(resultField, resultsFieldDefinition);
					ResultFieldDefinitions.Add(resultsFieldDefinition);
				}
			}
		}


		/// <summary>
		/// Chooses how to build a result definition from the field's data type. Simple types and
		/// enumerations use the plain factory call, unitized doubles also receive the formatter
		/// named by their field type, and collections and composites go through the generic
		/// factory. Any other data type returns null, which the caller treats as unsupported.
		/// </summary>
		private IFieldDefinition NewResultFieldDefinition(IResultField aresultField)
		{
			switch(aresultField.FieldDataType)
			{
			// Provides intrinsic data accessors (ie ToString())
			case FieldDataType.Boolean:
			case FieldDataType.Real:
			case FieldDataType.Integer:
			case FieldDataType.Text:
				return FieldDefinitionFactory.NewResultsFieldDefinition(aresultField, this, DomainElementManager);

			// Has a custom accessor...
			case FieldDataType.UnitizedDouble:
				return FieldDefinitionFactory.NewResultsFieldDefinition(aresultField, this.NumericPresentationManager[((IDomainField)aresultField).FieldType.NumericFormatterName], this, DomainElementManager);

			case FieldDataType.Enumerated:
				return FieldDefinitionFactory.NewResultsFieldDefinition(aresultField, this, DomainElementManager);

			case FieldDataType.Collection:
				return NewCollectionResultFieldDefinition(aresultField);

			case FieldDataType.Composite:
				// Composite fields get an empty command collection, while collection fields in
				// NewCollectionResultFieldDefinition pass null instead.
				return GenericFieldDefinitionFactory.NewDomainFieldDefinition(this, this.NumericPresentationManager, base.Project, aresultField as IDomainField, new CommandItemCollection());

			default:
				// A field may not yet be supported...
				return null;
			}
		}

		private IFieldDefinition NewCollectionResultFieldDefinition(IResultField aresultField)
		{
			// The field is passed with an `as` cast, so a result field that is not an IDomainField
			// reaches the factory as null.
			return GenericFieldDefinitionFactory.NewDomainFieldDefinition(this, this.NumericPresentationManager, base.Project, aresultField as IDomainField, null);
		}

		private GenericCollectionEditorFormModel NewCollectionFormModelElementInfo(CollectionDomainFieldDefinition collectionfielddefinition, CollectionDomainFieldDefinition acfdReporting, string helpID, IElementEditorModel aeditormodel, IApplicationModel aapplicationmodel, int aintElementId, int aintElementTypeId)
		{
			// Builds the form model titled with the collection definition's name, passing the
			// element id and type id and the reporting definition through.
			return new GenericCollectionEditorFormModel(collectionfielddefinition.Name, aeditormodel, collectionfielddefinition, helpID, aintElementId, aintElementTypeId, acfdReporting);
		}

		/// <summary>
		/// Reads the element's stored collection, sorts it through the table editor model held as
		/// the definition's Value, and writes it back only when the sorted result has at least one
		/// row; Value must be a SelectableCollectionElementTableEditorModelBase or the cast throws.
		/// </summary>
		private void SortCollectionAndStore(int aintElementId, SortOrder asortorder, IField acollectionfield, CollectionDomainFieldDefinition acollectionfielddefinition)
		{
			//get the original from the database and sort
			ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)acollectionfield.GetValue(aintElementId);
			// CommitSortedCollection receives the collection read from the field and returns the
			// one to store; a null result is treated like an empty one and nothing is written.
			ICollectionFieldListManager collectionFieldListManagerSorted = ((SelectableCollectionElementTableEditorModelBase)acollectionfielddefinition.Value).CommitSortedCollection(collectionFieldListManager, asortorder);

			// We wouldn't have to check the count for collections where the count can never be zero, however,
			// we cant guarantee a collection exists for all element types at the moment.  These fields are created
			// on demand if a user switches to a tab that displays the collection.  As a result, we dont have a dom manager
			// to query to determine who has a preexisting collection and who doesnt.  Thus we will always get an empty
			// collection field manager and wish to avoid storing the empty collection which would cause a database
			// exception.
			if(collectionFieldListManagerSorted != null && collectionFieldListManagerSorted.Count > 0)
			{
				((IEditField)acollectionfield).SetValue(aintElementId, collectionFieldListManagerSorted);
			}
		}

		/// <summary>
		/// Same read, sort and conditional store as the other overload, but the table editor model
		/// is passed in directly instead of being taken from a field definition's Value.
		/// </summary>
		private void SortCollectionAndStore(int aintElementId, SortOrder asortorder, IField acollectionfield, SelectableCollectionElementTableEditorModelBase acollectiontable, int aintPosition)
		{
			//get the original from the database and sort
			ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)acollectionfield.GetValue(aintElementId);
			ICollectionFieldListManager collectionFieldListManagerSorted = acollectiontable.CommitSortedCollection(collectionFieldListManager, asortorder);
			
			// We wouldn't have to check the count for collections where the count can never be zero, however,
			// we cant guarantee a collection exists for all element types at the moment.  These fields are created
			// on demand if a user switches to a tab that displays the collection.  As a result, we dont have a dom manager
			// to query to determine who has a preexisting collection and who doesnt.  Thus we will always get an empty
			// collection field manager and wish to avoid storing the empty collection which would cause a database
			// exception.
			if(collectionFieldListManagerSorted != null && collectionFieldListManagerSorted.Count > 0)
			{
				((IEditField)acollectionfield).SetValue(aintElementId, collectionFieldListManagerSorted);
			}
		}

		/// <summary>
		/// Adds a collection definition listing the element's messages, editable through
		/// ElementMessagesTableEditorModel with a ViewElementMessages command, plus a count
		/// definition with default 0.
		/// </summary>
		private void InitializeElementMessagesFieldDefinitions()
		{
			if(Manager is IPrototypeDomainElementManager)
			{
				// Prototype editors get neither message definition.
				return;
			}

			IProject project = base.Project;
			ElementMessagesCollectionField elementMessagesField = new ElementMessagesCollectionField(project.UserNotificationManager, project.ProjectManager, project);
			ElementMessagesCollectionCountField elementMessagesCountField = new ElementMessagesCollectionCountField(project.UserNotificationManager);
			CollectionDomainFieldDefinition fieldDefinition = new CollectionDomainFieldDefinition(elementMessagesField.Name, typeof(ElementMessagesTableEditorModel), this, this.NumericPresentationManager, elementMessagesField, elementMessagesField.Name);
			((IFieldDefinition)fieldDefinition).ExtraEditCommands.Add(new CommandItem("EditElementmessages", new SimpleCommand(ViewElementMessages)));
			FieldDefinitions.Add(fieldDefinition);
			// The message collection is also treated as a result definition; the count definition
			// below goes only into FieldDefinitions.
			ResultFieldDefinitions.Add(fieldDefinition);
			FieldDefinitions.Add(new DomainFieldDefinition(this, elementMessagesCountField, elementMessagesCountField.Name, 0));
		}

		/// <summary>
		/// Maps a catalog roughness type to the conduit roughness enum. For example, Depth becomes
		/// RoughnessDepth_RoughnessType, while ManningsN and any value not listed fall back to
		/// ManningsN.
		/// </summary>
		private RoughnessTypeEnum ToConduitRoughness(CatalogConduitRoughnessTypeEnum roughnessType)
		{
			switch(roughnessType)
			{
			case CatalogConduitRoughnessTypeEnum.Depth:
				return RoughnessTypeEnum.RoughnessDepth_RoughnessType;
			case CatalogConduitRoughnessTypeEnum.HazenWilliams:
				return RoughnessTypeEnum.HazenWilliams;
			case CatalogConduitRoughnessTypeEnum.KuttersN:
				return RoughnessTypeEnum.KuttersN;
			case CatalogConduitRoughnessTypeEnum.DarcyWeisbach:
				return RoughnessTypeEnum.DarcyWeisbach;
			case CatalogConduitRoughnessTypeEnum.ManningsN:
			default:
				return RoughnessTypeEnum.ManningsN;
			}
		}

		/// <summary>
		/// Maps a catalog conduit shape to the domain conduit shape. Box and RectangularClosed both
		/// become BoxConduitType, and any shape not listed falls back to CircularConduitType.
		/// </summary>
		private ConduitShapeEnum ToConduitShapeType(CatalogConduitShapeEnum conduitShape)
		{
			switch(conduitShape)
			{
			case CatalogConduitShapeEnum.Egg:
				return ConduitShapeEnum.EggConduitType;
			case CatalogConduitShapeEnum.BasketHandlePipe:
				return ConduitShapeEnum.BasketHandleConduitType;
			case CatalogConduitShapeEnum.HorizontalEllipse:
				return ConduitShapeEnum.HorizontalEllipse;
			case CatalogConduitShapeEnum.RectRoundChannel:
				return ConduitShapeEnum.RectRoundChannelType;
			case CatalogConduitShapeEnum.CircularPipe:
				return ConduitShapeEnum.CircularConduitType;
			case CatalogConduitShapeEnum.SemiEllipticalPipe:
				return ConduitShapeEnum.SemiEllipseConduitType;
			case CatalogConduitShapeEnum.Arch:
				return ConduitShapeEnum.Arch;
			case CatalogConduitShapeEnum.RectTriangleChannel:
				return ConduitShapeEnum.RectTriangleChannelType;
			case CatalogConduitShapeEnum.Horseshoe:
				return ConduitShapeEnum.HorseshoeConduitType;
			case CatalogConduitShapeEnum.Gothic:
				return ConduitShapeEnum.GothicConduitType;
			case CatalogConduitShapeEnum.Trapezoidal:
				return ConduitShapeEnum.TrapezoidalConduitType;
			case CatalogConduitShapeEnum.SemiCircular:
				return ConduitShapeEnum.SemiCircularConduitType;
			case CatalogConduitShapeEnum.Box:
				return ConduitShapeEnum.BoxConduitType;
			case CatalogConduitShapeEnum.RectangularClosed:
				return ConduitShapeEnum.BoxConduitType;
			case CatalogConduitShapeEnum.ParabolicChannel:
				return ConduitShapeEnum.ParabolicChannelType;
			case CatalogConduitShapeEnum.PowerChannel:
				return ConduitShapeEnum.PowerChannelType;
			case CatalogConduitShapeEnum.Triangular:
				return ConduitShapeEnum.TriangularChannelType;
			case CatalogConduitShapeEnum.VerticalEllipse:
				return ConduitShapeEnum.VerticalEllipse;
			case CatalogConduitShapeEnum.PipeArch:
				return ConduitShapeEnum.PipeArchConduitType;
			default:
				return ConduitShapeEnum.CircularConduitType;
			}
		}

		/// <summary>
		/// A material counts as set unless it is null, empty, or exactly equal to one of the two
		/// localized "none" texts; the comparison is ordinal and case-sensitive, so a differently
		/// cased "None" counts as set.
		/// </summary>
		private bool IsMaterialSet(string materialValue)
		{
			if(string.IsNullOrEmpty(materialValue)|| materialValue.Equals(TextManager.Current["noneWithBrackets"]) ||
				materialValue.Equals(TextManager.Current["none"]))
			{
				return false;
			}
			return true;
		}

		#region "controlled" previously unmanaged fields

		private Syrofen.Framework.Support.ModelingElementEventChannel ModelingElementEventChannel
		{
			get
			{
				return m_modelingElementEventChannel;
			}
		}

		private Syrofen.Framework.Support.ScenarioEventChannel ScenarioEventChannel
		{
			get
			{
				return m_scenarioEventChannel;
			}
		}

		private IDictionary LibraryMap
		{
			get
			{
				return m_libraryMap;
			}
		}

		/// <summary>
		/// Created empty on first access and then reused; keys are pairs of strings mapped to
		/// alternative fields.
		/// </summary>
		protected IDictionary<KeyValuePair<string, string>, IAlternativeField> AlternativeFieldMap
		{
			get
			{
				if(m_FieldsDictionary == null)
				{
					m_FieldsDictionary = new Dictionary<KeyValuePair<string, string>, IAlternativeField>();
				}
				return m_FieldsDictionary;
			}
		}

		/// <summary>
		/// Created empty on first access, mapping names to integer alternative ids.
		/// </summary>
		private IDictionary<string, int> AlternativeIDMap
		{
			get
			{
				if(m_AlternativeIDsDictionary == null)
				{
					m_AlternativeIDsDictionary = new Dictionary<string, int>();
				}
				return m_AlternativeIDsDictionary;
			}
		}

		/// <summary>
		/// Looked up on first access and cached; if the lookup returns null, it is repeated on the
		/// next access.
		/// </summary>
		private IField LabelField
		{
			get
			{
				if(m_fieldLabel == null)
				{
					m_fieldLabel = this.ModelingElementField("Label");
				}
				return m_fieldLabel;
			}
		}

		#endregion

		/// <summary>
		/// Sets conduit nullable fields to "null" when readonly is true.
		/// </summary>
		private ConduitNullWhenReadOnlyHandler ConduitNullWhenReadOnlyHandler
		{
			// One handler is created on first access and reused for the life of this editor model.
			get
			{
				if(m_conduitReadOnlyHandler == null)
				{
					m_conduitReadOnlyHandler = new ConduitNullWhenReadOnlyHandler(this, false);
				}
				return m_conduitReadOnlyHandler;
			}
		}

		/// <summary>
		/// Sets inlet nullable fields to "null" when readonly is true.
		/// </summary>
		private InletNullWhenReadOnlyHandler InletNullWhenReadOnlyHandler
		{
			// One handler is created on first access and reused for the life of this editor model.
			get
			{
				if(m_inletReadOnlyHandler == null)
				{
					m_inletReadOnlyHandler = new InletNullWhenReadOnlyHandler(this, false);
				}
				return m_inletReadOnlyHandler;
			}
		}

		#region "Irregular Channel"

		/// <summary>
		/// A list of available Irregular Channel Left Bank Stations, i.e. the stations below the current Right Bank Station.
		/// Bank stations that no longer appear among the stations are reset to zero.
		/// </summary>
		/// <param name="fieldDefinition">Left Bank Station field definition</param>
		/// <param name="elementId">The current sewer</param>
		/// <returns>An IList of left bank stations</returns>
		private IList AvailableIrregularLeftBankStations(IFieldDefinition fieldDefinition, int elementId)
		{
			IList availableStations = new ArrayList();
			// The collection definition's value for the element is the table editor model, and its
			// list manager gives access to the individual station values.
			SelectableCollectionElementTableEditorModelBase irregularChannelCollection = (SelectableCollectionElementTableEditorModelBase)((IDomainFieldDefinition)FieldDefinitionNamed("IrregularChannelCollection")).GetValue(elementId);
			ICollectionFieldListManager IrregularChannelFieldManager = irregularChannelCollection.CollectionFieldListManager;

			IUnitizedField stationField = (IUnitizedField)IrregularChannelFieldManager.Field("IrregularChannelCollection_Station");
			NumericFormatter numericFormater = NumericPresentationManager[((IDomainField)stationField).FieldType.NumericFormatterName];
			IDomainFieldDefinition rightBankStationField = (IDomainFieldDefinition)FieldDefinitionNamed("IrregularChannelType_RightBankStation");
			IDomainFieldDefinition leftBankStationField = (IDomainFieldDefinition)FieldDefinitionNamed("IrregularChannelType_LeftBankStation");

			// Both current bank values are parsed from their string form in the display unit, so
			// they carry only the precision that is displayed.
			double currentLeftBankValue = numericFormater.DoubleUnitFromString(numericFormater.DisplayUnit, ((IDomainFieldDefinition)fieldDefinition).GetValue(elementId).ToString());
			double currentRightBankValue = numericFormater.DoubleUnitFromString(numericFormater.DisplayUnit, rightBankStationField.GetValue(elementId).ToString());

			// Sets the station field's working unit to the formatter's display unit before
			// reading, so stations and bank values are compared in the same unit.
			stationField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(numericFormater.DisplayUnit);
			IDictionary collectionWorkingUnitValues = stationField.GetValues();
			if(collectionWorkingUnitValues.Count > 0)
			{
				ArrayList values = new ArrayList(collectionWorkingUnitValues.Count);
				bool rightValueFound = false;
				bool leftValueFound = false;
				for(int index = 0; index < collectionWorkingUnitValues.Count; index++)
				{
					// Formats each station and parses it back so it is rounded the same way as the
					// bank values; for example, a stored 12.3456 shown with two decimals becomes
					// 12.35 and can then equal a right bank value of 12.35.
					double tempValue = (double)stationField.GetValue(index);
					string tempValueString = numericFormater.StringFromDoubleUnit(tempValue, numericFormater.DisplayUnit);
					tempValue = numericFormater.DoubleUnitFromString(numericFormater.DisplayUnit, tempValueString);
					// Once a match is found, the flag stays true for the remaining stations.
					if(!rightValueFound)
					{
						rightValueFound = (tempValue == currentRightBankValue);
					}
					if(!leftValueFound)
					{
						leftValueFound = (tempValue == currentLeftBankValue);
					}
					values.Add(tempValue);

				}
				// A bank value that matches no station is reset to zero, both locally and on the
				// element, before the list is built.
				if(!rightValueFound)
				{
					currentRightBankValue = 0;
					rightBankStationField.SetValue(elementId, 0.0);
				}
				if(!leftValueFound)
				{
					currentLeftBankValue = 0;
					leftBankStationField.SetValue(elementId, 0.0);
				}
				// Sorts the stations in ascending order, so the list comes out in order of
				// station.
				values.Sort();
				foreach(double tempValue in values)
				{
					// Only stations strictly below the right bank are offered, and a right bank of
					// zero offers every station; for example, stations 0, 5, 10 and 15 with a
					// right bank of 10 offer 0 and 5. Each entry shows the value with the unit
					// label and keeps the bare formatted value.
					if(tempValue < currentRightBankValue || currentRightBankValue == 0)
					{
						string valueString = numericFormater.StringFromDoubleUnit(tempValue, numericFormater.DisplayUnit);
						availableStations.Add(new DictionaryEntryEx(valueString + " " + numericFormater.DisplayUnit.Label, valueString, DictionaryEntryExStringType.None));
					}
				}
			}
			// When the collection has no stations, the list is empty and neither bank value is
			// reset.
			return availableStations;
		}

		#endregion
	}
}
