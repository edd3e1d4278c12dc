/*
 * Builds and maintains the drawing settings of a project file on top of DomainSettingsFile. The
 * constructor stores or creates the drawing options, label generator manager, element symbology
 * collection, active prototype IDs, contour definitions, tooltips manager and, when the model
 * supplies an event channel, a view associations manager, and registers each with StorageManager.
 * Open resets defaults, runs the base open, then adds any root symbology entries the managers
 * lack. Create runs the base create, resets defaults, then seeds every root symbology entry and a
 * default label annotation for each. Virtual hooks let subclasses change the default objects,
 * annotation use, field names and offsets.
 */
using System;
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
   {
   /// <summary>
   /// Most public accessors return null until the base class reports IsOpen, while the protected
   /// accessors always return their fields.
   /// </summary>
   public class GraphicalDomainSettingsFile : DomainSettingsFile
      {

      #region Fields
      private DrawingOptions m_drawingoptions;
      private DrawingStyleEnum m_drawingStyle;
      private ElementLabelGeneratorManager m_elementlabelgeneratormanager;
      private ElementSymbologyManagerCollection m_elementSymbologyManagerCollection;
      /// <summary>
      /// Kept for the ResetDefaults calls in Open and Create; the constructor also reads it once to
      /// derive the active prototype element type IDs.
      /// </summary>
      private IList m_ilistElementLabelGenerator;
      /// <summary>
      /// Template entries whose ID, Label and DefaultColor are copied into the symbology managers;
      /// Open compares its Count against the managers' combined count to decide how much to
      /// initialize.
      /// </summary>
      private IList m_ilistElementSymbologyRootNodes;
      private ActivePrototypeIdStorageElement m_activePrototypeIdStorageElement;
      private ContourDefinitionManager m_contourDefinitionManager;
      private IWorkspaceTooltipsManager m_tooltipsManager;
      /// <summary>
      /// May be null: the constructor checks it before building the view associations manager, and
      /// casts it with "as" for the tooltips manager.
      /// </summary>
      private IMappingApplicationModel m_mappingApplicationModel;
      private IMappingProject m_mappingProject;
      /// <summary>
      /// Stays null when the application model or its event channel is null, so the
      /// ViewAssociationsManager property can return null even on an open file.
      /// </summary>
      private ViewAssociationsManager m_viewAssociationsManager;
      #endregion

      #region Constructors

      /// <summary>
      /// NewDrawingOptions and NewElementLabelGeneratorManager are virtual and are called here. An
      /// override therefore runs before a subclass constructor body has assigned that subclass's
      /// fields. The symbology collection is taken from the caller rather than from
      /// NewElementSymbologyManagerCollection.
      /// </summary>
      public GraphicalDomainSettingsFile( ProjectFileProperties apfp,
                                          IList ailistNumericFormatter,
                                          IList ailistElementLabelGenerator,
                                          ElementSymbologyManagerCollection aElementSymbologyManagerCollection,
                                          IList aElementSymbologyRootNodes,
                                          GraphElementManager agraphManager,
                                          FlexTableManagerStorageElement aelementFlexTable,
                                          ReportOptionsBase areportOptions,
                                          GetDomainDataSetDelegate getDomainDataSetDelegate,
                                          ContourDefinitionManager contourDefinitionManager,
                                          DrawingStyleEnum drawingStyle,
                                          IUserNotificationManager unm,
                                          IMappingApplicationModel mappingApplicationModel,
                                          IMappingProject mappingProject )
         : base( apfp, ailistNumericFormatter, agraphManager, aelementFlexTable, areportOptions, getDomainDataSetDelegate, unm )
         {
         // Assigned before the virtual factory calls, so an override of either factory that reads
         // DrawingStyle sees the value passed in.
         m_drawingStyle = drawingStyle;
         m_drawingoptions = NewDrawingOptions();
         m_elementlabelgeneratormanager = NewElementLabelGeneratorManager();

         m_ilistElementLabelGenerator = ailistElementLabelGenerator;
         m_elementSymbologyManagerCollection = aElementSymbologyManagerCollection;
         m_ilistElementSymbologyRootNodes = aElementSymbologyRootNodes;

         // Each label generator contributes its ElementTypeId in list order. The IDs are fixed at
         // construction and not re-derived on Open or Create.
         m_activePrototypeIdStorageElement = new ActivePrototypeIdStorageElement( ExtractDomainElementTypeIds( ailistElementLabelGenerator ) );

         m_contourDefinitionManager = contourDefinitionManager;

         m_mappingApplicationModel = mappingApplicationModel;

         m_mappingProject = mappingProject;
         // The "as" cast yields null when the model is null or does not implement
         // IDomainApplicationModel, and that null is passed on unchanged.
         m_tooltipsManager = new TooltipsCustomizationManager( WorkspaceManagerType.Project, m_mappingApplicationModel as IDomainApplicationModel, true );

         if( MappingApplicationModel != null && MappingApplicationModel.ViewAssociationsEventChannel != null )
            {
            m_viewAssociationsManager = new ViewAssociationsManager( MappingApplicationModel.ViewAssociationsEventChannel );
            // Registered only when it was created, so a project without an event channel stores no
            // view associations.
            StorageManager.Register( m_viewAssociationsManager );
            }

         // Every manager built or received above is registered, whether or not the file is later
         // opened or created.
         StorageManager.Register( m_elementSymbologyManagerCollection );
         StorageManager.Register( m_drawingoptions );
         StorageManager.Register( m_elementlabelgeneratormanager );
         StorageManager.Register( m_activePrototypeIdStorageElement );
         StorageManager.Register( m_contourDefinitionManager );
         StorageManager.Register( m_tooltipsManager );
         }

      #endregion

      #region Properties
      /// <summary>
      /// Returns null while the file is not open, so callers must check IsOpen or handle null. The
      /// other public manager properties below follow the same rule.
      /// </summary>
      public DrawingOptions DrawingOptions
         {
         get
            {
            if( !IsOpen )
               {
               return null;
               }
            return m_drawingoptions;
            }
         }

      public ElementLabelGeneratorManager ElementLabelGeneratorManager
         {
         get
            {
            if( !IsOpen )
               {
               return null;
               }
            return m_elementlabelgeneratormanager;
            }
         }

      public ElementSymbologyManagerCollection ElementSymbologyManagerCollection
         {
         get
            {
            if( !IsOpen )
               {
               return null;
               }
            return m_elementSymbologyManagerCollection;
            }
         }

      public ActivePrototypeIdStorageElement ActivePrototypeIdStorageElement
         {
         get
            {
            if( !IsOpen )
               {
               return null;
               }
            return m_activePrototypeIdStorageElement;
            }
         }

      public ContourDefinitionManager ContourDefinitionManager
         {
         get
            {
            if( !IsOpen )
               {
               return null;
               }
            return m_contourDefinitionManager;
            }
         }

      public IWorkspaceTooltipsManager TooltipsManager
         {
         get
            {
            if( !IsOpen )
               {
               return null;
               }
            return m_tooltipsManager;
            }
         }

      /// <summary>
      /// Gets the ViewAssociationsManager.
      /// </summary>
      public ViewAssociationsManager ViewAssociationsManager
         {
         get
            {
            if( !IsOpen )
               {
               return null;
               }
            return m_viewAssociationsManager;
            }
         }

      /// <summary>
      /// Unlike the public properties, this and the protected accessors below ignore IsOpen.
      /// Initialization code can use them before or after the file is open.
      /// </summary>
      protected DrawingStyleEnum DrawingStyle
         {
         get
            {
            return m_drawingStyle;
            }
         }

      protected IList ElementSymbologyRootNodes
         {
         get
            {
            return m_ilistElementSymbologyRootNodes;
            }
         }

      protected IMappingApplicationModel MappingApplicationModel
         {
         get
            {
            return m_mappingApplicationModel;
            }
         }

      protected IMappingProject MappingProject
         {
         get
            {
            return m_mappingProject;
            }
         }




      #endregion

      #region Public Methods
      /// <summary>
      /// Defaults are reset before base.Open runs, and the symbology counts are examined only after
      /// it returns. For example, with 5 root templates: a total of 0 across the node, link and
      /// polygon managers triggers a full initialization. A total of 3 triggers the missing-entry
      /// pass, which adds only the absent IDs. A total of exactly 5 adds nothing, even if the
      /// stored IDs differ from the templates.
      /// </summary>
      public override void Open( ProjectProperties app )
         {
         m_drawingoptions.ResetDefaults();
         m_elementlabelgeneratormanager.ResetDefaults( m_ilistElementLabelGenerator );
         m_elementSymbologyManagerCollection.ResetDefaults();
         m_contourDefinitionManager.ResetDefaults();

         base.Open( app );

         // Only the three element type managers are counted; annotation definitions held by the
         // collection do not affect the decision.
         int manager_item_count =
            m_elementSymbologyManagerCollection.ElementSymbologyNodeElementTypeManager.Count +
            m_elementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager.Count +
            m_elementSymbologyManagerCollection.ElementSymbologyPolygonElementTypeManager.Count;

         if( manager_item_count == 0 )
            {
            // The full initialization on this path adds root entries but no default label
            // annotations, unlike Create.
            InitializeElementSymbologyRootElements();
            }
         else if( manager_item_count != m_ilistElementSymbologyRootNodes.Count )
            {
            // Also runs when the total exceeds the template count. In that case it still adds any
            // template ID the managers lack.
            InitializeElementSymbologyMissingRootElements();
            }
         }

      /// <summary>
      /// Unlike Open, the base call comes first and the resets follow it. The label annotation step
      /// must come after root initialization because it iterates over the entries that step adds.
      /// </summary>
      public override void Create( ProjectProperties app )
         {
         base.Create( app );

         m_drawingoptions.ResetDefaults();
         m_elementlabelgeneratormanager.ResetDefaults( m_ilistElementLabelGenerator );
         

         m_contourDefinitionManager.ResetDefaults();

         // The collection is reset immediately before seeding.
         // InitializeElementSymbologyRootElements does not check for existing IDs, so entries left
         // in place would be duplicated.
         m_elementSymbologyManagerCollection.ResetDefaults();
         InitializeElementSymbologyRootElements();
         InitializeElementSymbologyLabelAnnotations();
         }

      /// <summary>
      /// The flag is read from the passed ProjectProperties and is checked before the base SaveAs
      /// runs. When the flag is false, the drawing options are left untouched.
      /// </summary>
      public override void SaveAs( ProjectProperties app )
         {
         if( app.ShouldClearArcGISSettingsOnSaveAs )
            {
            // Goes through the DrawingOptions property, which yields null when IsOpen is false, so
            // this path expects an open file.
            this.DrawingOptions.ClearGISConnectionData();
            }

         base.SaveAs( app );
         }

      #region Create New Helper Methods

      /// <summary>
      /// Creates new DrawingOptions object to be utilized by the project.
      /// </summary>
      /// <returns>The new DrawingOptions object.</returns>
      protected virtual DrawingOptions NewDrawingOptions()
         {
         return new DrawingOptions();
         }

      /// <summary>
      /// Creates new ElementLabelGeneratorManager object to be utilized by the
      /// project.
      /// </summary>
      /// <returns>The new ElementLabelGeneratorManager object.</returns>
      protected virtual ElementLabelGeneratorManager NewElementLabelGeneratorManager()
         {
         return new ElementLabelGeneratorManager();
         }

      /// <summary>
      /// Creates new ElementSymbologyManagerCollection object to be utilized by
      /// the project.
      /// </summary>
      /// <returns>The new ElementSymbologyManagerCollection object.</returns>
      protected virtual ElementSymbologyManagerCollection NewElementSymbologyManagerCollection()
         {
         // Hands back the collection already held when there is one, so repeated calls return the
         // same instance. Only a null field leads to a new collection built from
         // MappingApplicationModel and MappingProject.
         if( m_elementSymbologyManagerCollection == null )
            {
            return new ElementSymbologyManagerCollection( MappingApplicationModel, MappingProject );
            }

         return m_elementSymbologyManagerCollection;
         }

      #endregion

      #region Initialization Methods

      /// <summary>
      /// Initializes all root level element symbology definitions.
      /// </summary>
      protected virtual void InitializeElementSymbologyRootElements()
         {
         // Adds one entry per root template to whichever manager GetManager returns for it,
         // without checking for existing IDs. It suits managers that were just found empty or
         // reset. A GetManager result that is not an ElementSymbologyElementTypeManager makes the
         // cast throw.
         ElementSymbologyElementTypeManager managerSymb;

         int index = 0;
         int id = 0;
         // Read once for the whole loop; MappingProject and its ProjectManager must be non-null
         // here.
         SymbolStyle drawingStyle = MappingLibrary.GetDrawingStyleFromUserOptions( MappingProject.ProjectManager.ApplicationModel );
         foreach( ElementSymbologyElementType eset in m_ilistElementSymbologyRootNodes )
            {
            id = eset.ID;
            managerSymb = (ElementSymbologyElementTypeManager)
               m_elementSymbologyManagerCollection.GetManager( eset );

            // AddElement returns the position of the new entry. ElementAt uses that position to
            // fetch the instance the manager created, so the template object itself is never
            // stored.
            index = managerSymb.AddElement( id, true, eset.Label, eset.DefaultColor, drawingStyle );

            ElementSymbologyElementType elementSymbologyElementType =
               (ElementSymbologyElementType)managerSymb.ElementAt( index );

            // New root entries start collapsed.
            elementSymbologyElementType.Expanded = false;

            // Only link templates carry a line width multiplier; node and polygon entries keep
            // whatever the manager gave them.
            if( eset is ElementSymbologyLinkElementType )
               {
               ( (ElementSymbologyLinkElementType)
                 elementSymbologyElementType ).LineWidthMultiplier =
                    ( (ElementSymbologyLinkElementType)eset ).LineWidthMultiplier;
               }
            }
         }

      /// <summary>
      /// Checks for missing root level element symbology definitions and 
      /// creates and initializes them.
      /// </summary>
      protected virtual void InitializeElementSymbologyMissingRootElements()
         {
         // Same walk over the templates as the full initialization, but a template whose ID the
         // manager already contains is skipped. Each newly added entry also receives a default
         // label annotation when UsesDefaultLabelAnnotation allows it. This pass does not copy
         // LineWidthMultiplier for link entries.
         ElementSymbologyElementTypeManager managerSymb;

         int index = 0;
         int id = 0;
         // Read once for the loop, as in the full initialization.
         SymbolStyle drawingStyle = MappingLibrary.GetDrawingStyleFromUserOptions( MappingProject.ProjectManager.ApplicationModel );
         foreach( ElementSymbologyElementType eset in m_ilistElementSymbologyRootNodes )
            {
            id = eset.ID;
            managerSymb = (ElementSymbologyElementTypeManager)
               m_elementSymbologyManagerCollection.GetManager( eset );

            if( !managerSymb.ContainsElementTypeID( id ) )
               {
               index = managerSymb.AddElement( id, true, eset.Label, eset.DefaultColor, drawingStyle );

               ElementSymbologyElementType elementSymbologyElementType =
                  (ElementSymbologyElementType)managerSymb.ElementAt( index );

               elementSymbologyElementType.Expanded = false;

               // The three branches below differ only in the tree node type they record. A
               // template of any other type gets its symbology entry but no annotation.
               if( UsesDefaultLabelAnnotation( elementSymbologyElementType.ElementTypeID ) )
                  {
                  if( eset is ElementSymbologyLinkElementType )
                     {
                     // Kept as an int because AddElement takes it that way; it is cast back to the
                     // enum for GetDefaultLabelAnnotationOffsets.
                     int treeNodeType = (int)ElementSymbologyTreeNodeType.LinkElementType;

                     // The annotation is tied to the new entry through its ElementTypeID and ID.
                     // The returned index is used straight away with ElementAt to reach the
                     // created definition.
                     int annotationIndex =
                        m_elementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.
                           AddElement(
                              NewModelingElementFieldNameProperties( elementSymbologyElementType.
                                                                          ElementTypeID ),
                              elementSymbologyElementType.ElementTypeID,
                              treeNodeType,
                              elementSymbologyElementType.ID,
                              true );

                     ElementSymbologyAnnotationDefinition esad =
                        (ElementSymbologyAnnotationDefinition)
                           m_elementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager
                              .ElementAt( annotationIndex );

                     // The annotation's label comes from the field name produced by
                     // NewModelingElementFieldNameProperties.
                     esad.Label = esad.FieldName.Label;

                     double horizontalOffset, verticalOffset;
                     // The definition's current offsets are passed in so the hook can keep either
                     // axis unchanged.
                     GetDefaultLabelAnnotationOffsets(
                        (ElementSymbologyTreeNodeType)treeNodeType,
                        elementSymbologyElementType.ElementTypeID,
                        esad.HorizontalOffset,
                        esad.VerticalOffset,
                        out horizontalOffset,
                        out verticalOffset );

                     esad.HorizontalOffset = horizontalOffset;
                     esad.VerticalOffset = verticalOffset;

                     // With the Other drawing style the annotation still exists but starts hidden
                     // and inactive.
                     if( DrawingStyle == DrawingStyleEnum.Other )
                        {
                        esad.Visible = false;
                        esad.Active = false;
                        }
                     }
                  else if( eset is ElementSymbologyNodeElementType )
                     {
                     int treeNodeType = (int)ElementSymbologyTreeNodeType.NodeElementType;

                     int annotationIndex =
                        m_elementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.
                           AddElement(
                              NewModelingElementFieldNameProperties( elementSymbologyElementType.
                                                                          ElementTypeID ),
                              elementSymbologyElementType.ElementTypeID,
                              treeNodeType,
                              elementSymbologyElementType.ID,
                              true );

                     ElementSymbologyAnnotationDefinition esad =
                        (ElementSymbologyAnnotationDefinition)
                           m_elementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager
                              .ElementAt( annotationIndex );

                     esad.Label = esad.FieldName.Label;

                     double horizontalOffset, verticalOffset;
                     GetDefaultLabelAnnotationOffsets(
                        (ElementSymbologyTreeNodeType)treeNodeType,
                        elementSymbologyElementType.ElementTypeID,
                        esad.HorizontalOffset,
                        esad.VerticalOffset,
                        out horizontalOffset,
                        out verticalOffset );

                     esad.HorizontalOffset = horizontalOffset;
                     esad.VerticalOffset = verticalOffset;

                     if( DrawingStyle == DrawingStyleEnum.Other )
                        {
                        esad.Visible = false;
                        esad.Active = false;
                        }
                     }
                  else if( eset is ElementSymbologyPolygonElementType )
                     {
                     int treeNodeType = (int)ElementSymbologyTreeNodeType.PolygonElementType;

                     int annotationIndex =
                        m_elementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.
                           AddElement(
                              NewModelingElementFieldNameProperties( elementSymbologyElementType.
                                                                          ElementTypeID ),
                              elementSymbologyElementType.ElementTypeID,
                              treeNodeType,
                              elementSymbologyElementType.ID,
                              true );

                     ElementSymbologyAnnotationDefinition esad =
                        (ElementSymbologyAnnotationDefinition)
                           m_elementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager
                              .ElementAt( annotationIndex );

                     esad.Label = esad.FieldName.Label;

                     double horizontalOffset, verticalOffset;
                     GetDefaultLabelAnnotationOffsets(
                        (ElementSymbologyTreeNodeType)treeNodeType,
                        elementSymbologyElementType.ElementTypeID,
                        esad.HorizontalOffset,
                        esad.VerticalOffset,
                        out horizontalOffset,
                        out verticalOffset );

                     esad.HorizontalOffset = horizontalOffset;
                     esad.VerticalOffset = verticalOffset;

                     if( DrawingStyle == DrawingStyleEnum.Other )
                        {
                        esad.Visible = false;
                        esad.Active = false;
                        }
                     }

                  // no other layer types to worry about.
                  }
               }
            }
         }

      /// <summary>
      /// The base returns true for every element type ID; an override can return false to skip
      /// default annotations for chosen types during both Create and the missing-entry pass in
      /// Open.
      /// </summary>
      protected virtual bool UsesDefaultLabelAnnotation( int elementTypeID )
         {
         return true;
         }

      /// <summary>
      /// Initializes the default ElementSymbologyLabelAnnotation for every symbologyelementtype.
      /// </summary>
      protected virtual void InitializeElementSymbologyLabelAnnotations()
         {
         ElementSymbologyElementType elementSymbologyElementType;

         for( int i = 0;
              i < m_elementSymbologyManagerCollection.ElementSymbologyNodeElementTypeManager.Count;
              i++ )
            {
            elementSymbologyElementType =
               (ElementSymbologyElementType)m_elementSymbologyManagerCollection.
                  ElementSymbologyNodeElementTypeManager.ElementAt( i );

            if( UsesDefaultLabelAnnotation( elementSymbologyElementType.ElementTypeID ) )
               {
               // Node annotations get both offsets set to 8 by the default
               // GetDefaultLabelAnnotationOffsets.
               int treeNodeType = (int)ElementSymbologyTreeNodeType.NodeElementType;

               int annotationIndex =
                  m_elementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.
                     AddElement(
                        NewModelingElementFieldNameProperties( elementSymbologyElementType.ElementTypeID ),
                        elementSymbologyElementType.ElementTypeID,
                        treeNodeType,
                        elementSymbologyElementType.ID,
                        true );

               ElementSymbologyAnnotationDefinition esad =
                  (ElementSymbologyAnnotationDefinition)
                     m_elementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.ElementAt(
                        annotationIndex );

               esad.Label = esad.FieldName.Label;

               double horizontalOffset, verticalOffset;
               GetDefaultLabelAnnotationOffsets(
                  (ElementSymbologyTreeNodeType)treeNodeType,
                  elementSymbologyElementType.ElementTypeID,
                  esad.HorizontalOffset,
                  esad.VerticalOffset,
                  out horizontalOffset,
                  out verticalOffset );

               esad.HorizontalOffset = horizontalOffset;
               esad.VerticalOffset = verticalOffset;

               // Same hiding rule as in the missing-entry pass: the Other drawing style leaves the
               // annotation present but invisible and inactive.
               if( DrawingStyle == DrawingStyleEnum.Other )
                  {
                  esad.Visible = false;
                  esad.Active = false;
                  }
               }
            }

         for( int i = 0;
              i < m_elementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager.Count;
              i++ )
            {
            elementSymbologyElementType =
               (ElementSymbologyElementType)
                  m_elementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager.ElementAt( i );

            if( UsesDefaultLabelAnnotation( elementSymbologyElementType.ElementTypeID ) )
               {
               // Link annotations keep their current horizontal offset and get a vertical offset
               // of 8 by default.
               int treeNodeType = (int)ElementSymbologyTreeNodeType.LinkElementType;

               int annotationIndex =
                  m_elementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.
                     AddElement(
                        NewModelingElementFieldNameProperties( elementSymbologyElementType.ElementTypeID ),
                        elementSymbologyElementType.ElementTypeID,
                        treeNodeType,
                        elementSymbologyElementType.ID,
                        true );

               ElementSymbologyAnnotationDefinition esad =
                  (ElementSymbologyAnnotationDefinition)
                     m_elementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.ElementAt(
                        annotationIndex );

               esad.Label = esad.FieldName.Label;

               double horizontalOffset, verticalOffset;
               GetDefaultLabelAnnotationOffsets(
                  (ElementSymbologyTreeNodeType)treeNodeType,
                  elementSymbologyElementType.ElementTypeID,
                  esad.HorizontalOffset,
                  esad.VerticalOffset,
                  out horizontalOffset,
                  out verticalOffset );

               esad.HorizontalOffset = horizontalOffset;
               esad.VerticalOffset = verticalOffset;

               if( DrawingStyle == DrawingStyleEnum.Other )
                  {
                  esad.Visible = false;
                  esad.Active = false;
                  }
               }
            }

         for( int i = 0;
              i < m_elementSymbologyManagerCollection.ElementSymbologyPolygonElementTypeManager.Count;
              i++ )
            {
            elementSymbologyElementType =
               (ElementSymbologyElementType)m_elementSymbologyManagerCollection.
                  ElementSymbologyPolygonElementTypeManager.ElementAt( i );

            if( UsesDefaultLabelAnnotation( elementSymbologyElementType.ElementTypeID ) )
               {
               // Polygon annotations fall to the default case of GetDefaultLabelAnnotationOffsets
               // and keep both current offsets.
               int treeNodeType = (int)ElementSymbologyTreeNodeType.PolygonElementType;

               int annotationIndex =
                  m_elementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.
                     AddElement(
                        NewModelingElementFieldNameProperties( elementSymbologyElementType.ElementTypeID ),
                        elementSymbologyElementType.ElementTypeID,
                        treeNodeType,
                        elementSymbologyElementType.ID,
                        true );

               ElementSymbologyAnnotationDefinition esad =
                  (ElementSymbologyAnnotationDefinition)
                     m_elementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.ElementAt(
                        annotationIndex );

               esad.Label = esad.FieldName.Label;

               double horizontalOffset, verticalOffset;
               GetDefaultLabelAnnotationOffsets(
                  (ElementSymbologyTreeNodeType)treeNodeType,
                  elementSymbologyElementType.ElementTypeID,
                  esad.HorizontalOffset,
                  esad.VerticalOffset,
                  out horizontalOffset,
                  out verticalOffset );

               esad.HorizontalOffset = horizontalOffset;
               esad.VerticalOffset = verticalOffset;

               if( DrawingStyle == DrawingStyleEnum.Other )
                  {
                  esad.Visible = false;
                  esad.Active = false;
                  }
               }
            }
         }

      /// <summary>
      /// Picks the offsets from the tree node type alone; the base ignores elementTypeId. Example:
      /// a node annotation with current offsets (2, 3) becomes (8, 8). A link annotation with (2,
      /// 3) becomes (2, 8). A polygon annotation with (2, 3) stays (2, 3).
      /// </summary>
      protected virtual void GetDefaultLabelAnnotationOffsets( ElementSymbologyTreeNodeType treeNodeType,
         int elementTypeId,
         double currentHorizontalOffset,
         double currentVerticalOffset,
         out double newHorizontalOffset,
         out double newVerticalOffset )
         {
         switch( treeNodeType )
            {
            case ElementSymbologyTreeNodeType.NodeElementType:
               newHorizontalOffset = 8;
               newVerticalOffset = 8;
               break;
            case ElementSymbologyTreeNodeType.LinkElementType:
               newHorizontalOffset = currentHorizontalOffset;
               newVerticalOffset = 8;
               break;
            default:
               newHorizontalOffset = currentHorizontalOffset;
               newVerticalOffset = currentVerticalOffset;
               break;
            }
         }
      #endregion

      /// <summary>
      /// The base ignores elementTypeID, so every type gets the same text field named "Label" with
      /// display text looked up from TextManager.Current.
      /// </summary>
      protected virtual ModelingElementFieldNameProperties NewModelingElementFieldNameProperties( int elementTypeID )
         {
         return
            new ModelingElementFieldNameProperties( "Label",
               TextManager.Current["Label"],
               FieldDataType.Text );
         }

      #endregion

      #region Private Methods
      /// <summary>
      /// Produces an array of the same length and order as the list. For example, generators whose
      /// ElementTypeIds are 3 and 7 give [3, 7]. An item that is not an ElementLabelGenerator makes
      /// the cast throw, and an empty list gives an empty array.
      /// </summary>
      private int[] ExtractDomainElementTypeIds( IList ailistElementLabelGenerator )
         {
         int[] res = new int[ailistElementLabelGenerator.Count];
         for( int i = 0; i < ailistElementLabelGenerator.Count; i++ )
            {
            res[i] = ( (ElementLabelGenerator)ailistElementLabelGenerator[i] ).ElementTypeId;
            }

         return res;
         }

      #endregion
      }
   }
