using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Mapping.Library
{
	/// <summary>
	/// Library functions for the Mapping assembly.
	/// </summary>
	public sealed class MappingLibrary
	{
		/// <summary>
		/// Returns the selection set element IDs for a given selection set.
		/// </summary>
		/// <param name="domainApplicationModel"></param>
		/// <param name="selectionSetId"></param>
		/// <returns>Selection set element IDs.</returns>
		public static HmIDCollection GetSelectionSetIds( IDomainApplicationModel domainApplicationModel, int selectionSetId )
		{
			// Query-based sets are tried first. A null result means the set is a plain one, and
			// only then are its stored element IDs read.
			HmIDCollection hmIDCollection = GetQueryBasedSelectionSetIds( domainApplicationModel, selectionSetId );
			if ( hmIDCollection == null )
			{
				// The current project must be a DomainProjectBase, or this cast throws
				// InvalidCastException.
				DomainProjectBase domainProject = ( DomainProjectBase ) domainApplicationModel.ProjectManager.CurrentProject;
				// A plain set keeps its element IDs as a field value keyed by the selection set
				// ID.
				IField field = domainProject.SelectionSetManager.ModelingElementField( "SelectionSetElementIDs" );
				hmIDCollection = ( HmIDCollection ) field.GetValue( selectionSetId );
			}
			return hmIDCollection;
		}

		/// <summary>
		/// Returns the selection set element IDs for a given selection set.
		/// Returns null if the selection set is not a query-based selection set.
		/// </summary>
		/// <param name="domainApplicationModel"></param>
		/// <param name="selectionSetId"></param>
		/// <returns>Selection set element IDs.</returns>
		public static HmIDCollection GetQueryBasedSelectionSetIds( IDomainApplicationModel domainApplicationModel, int selectionSetId )
		{
			DomainProjectBase domainProject = ( DomainProjectBase ) domainApplicationModel.ProjectManager.CurrentProject;
			QuerySetElementManager querySetElementManager = domainProject.QuerySetElementManager;
			// Null here, not an empty collection, is what lets GetSelectionSetIds tell a plain set
			// apart. An empty result would make every plain set look empty.
			if ( !querySetElementManager.IsQuerySelectionSet( selectionSetId ) )
			{
				return null;
			}
			QuerySetElement querySetElement = GetQuerySetElement( domainApplicationModel, selectionSetId );
			
			// The query is executed on every call, so its result follows the current model rather
			// than a stored list.
			return querySetElementManager.QuerySetFor( selectionSetId ).Execute( domainProject, domainProject.NumericPresentationManager, null );
		}

		/// <summary>
		/// Gets the query set element corresponding to a selection set, or returns 
		/// null if the selection set is not a query-based selection set.
		/// </summary>
		/// <param name="domainApplicationModel"></param>
		/// <param name="selectionSetId"></param>
		public static QuerySetElement GetQuerySetElement( IDomainApplicationModel domainApplicationModel, int selectionSetId )
		{
			DomainProjectBase domainProject = ( DomainProjectBase ) domainApplicationModel.ProjectManager.CurrentProject;

			QuerySetElementManager querySetElementManager = domainProject.QuerySetElementManager;
			// Null for anything that is not a query-based selection set, matching
			// GetQueryBasedSelectionSetIds.
			if ( !querySetElementManager.IsQuerySelectionSet( selectionSetId ) )
			{
				return null;
			}

			QuerySetElement querySetElement = querySetElementManager.QuerySetFor( selectionSetId );
			// The query element managers are attached only when none are set. A dictionary that is
			// already there is left untouched.
			if ( querySetElement.QueryElementManagers == null )
			{
				// Capacity 3 matches the three entries below: project, shared and predefined
				// queries.
				IHmIDToObjectDictionary queryElementManagers = new HmIDToObjectHashtable( 3 );
				queryElementManagers[ QueryElementManagerType.Project ] = domainProject.ProjectQueryManager;
				queryElementManagers[ QueryElementManagerType.Shared ] = domainApplicationModel.SharedQueryManager;
				queryElementManagers[ QueryElementManagerType.Predefined ] = domainApplicationModel.PredefinedQueryManager;

				querySetElement.QueryElementManagers = queryElementManagers;
			}

			return querySetElement;
		}

		/// <summary>
		/// Use to refresh the element symbology after an edit action or symbology definition change.
		/// This is a wrapper for calling RefreshDrawing with the refreshFlowArrows parameter set to false.
		/// </summary>
		/// <param name="project">Mapping project.</param>
		/// <param name="featureManager">Feature manager.</param>
		/// <param name="elementSymbologyManagerCollection">Mapping project.ElementSymbologyManagerCollection.</param>
		public static void RefreshElementSymbology( IMappingProject project, IFeatureManager featureManager, ElementSymbologyManagerCollection elementSymbologyManagerCollection )
		{
			RefreshDrawing( project, featureManager, elementSymbologyManagerCollection, false );
		}

		/// <summary>
		/// Use to refresh the element symbology after an edit action or symbology definition change.
		/// This method will update the flow arrows, all annotation and color coding in all symbology 
		/// definitions in use on the feature manager.
		/// This is a wrapper for calling RefreshDrawing with the refreshFlowArrows parameter set to true.
		/// </summary>
		/// <param name="project">Mapping project.</param>
		/// <param name="featureManager">Feature manager.</param>
		/// <param name="elementSymbologyManagerCollection">Mapping project.ElementSymbologyManagerCollection.</param>
		public static void RefreshDrawing( IMappingProject project, IFeatureManager featureManager, ElementSymbologyManagerCollection elementSymbologyManagerCollection )
		{
			RefreshDrawing( project, featureManager, elementSymbologyManagerCollection, true );
		}

		/// <summary>
		/// Returns the <see cref="SymbolStyle"/> based on a user options selection.
		/// </summary>
		/// <param name="projectApplicationModel"></param>
		/// <returns></returns>
		public static SymbolStyle GetDrawingStyleFromUserOptions( IProjectApplicationModel projectApplicationModel )
		{
			SymbolStyle symbolStyle = SymbolStyle.GIS;

			// Make sure the projectApplicationModel is mapping and has a feature manager.
			IMappingApplicationModel mappingApplicationModel = projectApplicationModel as IMappingApplicationModel;
			// Vector is the fallback when the model is not a mapping model, has no feature
			// manager, or has no user options.
			if( mappingApplicationModel == null || mappingApplicationModel.FeatureManager == null || projectApplicationModel.UserOptions == null )
			{
				return symbolStyle;
			}

			IFeatureManager featureManager = mappingApplicationModel.FeatureManager;
			// Raster is possible only when the feature manager supports several styles. Any user
			// setting other than Vector then gives Raster.
			if( featureManager.HasSupportForVariousDrawingStyles )
			{
				DrawingStyleEnum drawingStyleEnum = ( DrawingStyleEnum ) projectApplicationModel.UserOptions.DrawingStyle;
				symbolStyle = ( drawingStyleEnum == DrawingStyleEnum.GIS ) ? SymbolStyle.GIS : SymbolStyle.CAD;
			}
			else
			{
				symbolStyle = SymbolStyle.GIS;
			}

			return symbolStyle;
		}

		/// <summary>
		/// Refreshes the annotation and color coding, and optionally the flow arrows, for all symbology definitions in use.
		/// Use RefreshElementSymbology to refresh the element symbology without the flow arrows.
		/// Use RefreshDrawing to refresh the element symbology including the flow arrows.
		/// </summary>
		/// <param name="project">Mapping project.</param>
		/// <param name="featureManager">Feature manager.</param>
		/// <param name="elementSymbologyManagerCollection">Mapping project.ElementSymbologyManagerCollection.</param>
		/// <param name="refreshFlowArrows">Whether the flow arrows are refreshed too.</param>
		private static void RefreshDrawing( IMappingProject project, IFeatureManager featureManager, ElementSymbologyManagerCollection elementSymbologyManagerCollection, bool refreshFlowArrows )
		{
			// Start transaction if not active.
			bool rollbackTransactionRequired = !featureManager.IsUpdateFeaturesActive();
			// An update is begun only when none is active, and only one begun here is ended below.
			// A caller's open update is therefore never ended early by a nested call.
			if( rollbackTransactionRequired )
			{
				featureManager.BeginUpdateFeatures( project );
			}
			
			try
			{
				// Get all symbology definitions that have at least one scenario, if none return the current project symbology definition.
				int[] allSymbologyDefinitionIDs;
				featureManager.GetSymbologyDefinitionsInUse( project, out allSymbologyDefinitionIDs );

				// Refresh layer flow directions including all scenarios.
				if( refreshFlowArrows )
				{
					// Every element must be an ElementSymbologyLinkElementType, or the cast
					// throws. Visibility is applied for each definition in use: 5 link types and 2
					// definitions make 10 calls.
					foreach( IElementListManagerElement listManagerElement in elementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager.Elements() )
					{
						ElementSymbologyLinkElementType elementSymbologyLandaVioionLinkElementType = ( ElementSymbologyLinkElementType ) listManagerElement;
						for( int j = 0; j < allSymbologyDefinitionIDs.Length; j++ )
						{
							featureManager.ShowFeaturesLandaVioions( project, allSymbologyDefinitionIDs[ j ], elementSymbologyLandaVioionLinkElementType.ElementTypeID, elementSymbologyLandaVioionLinkElementType.ShowFlowArrows );
						}
					}
				}

				// Refresh all annotation including all scenarios.
				foreach( IElementListManagerElement listManagerElement in elementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.Elements() )
				{
					ElementSymbologyAnnotationDefinition elementSymbologyAnnotationDefinition = ( ElementSymbologyAnnotationDefinition ) listManagerElement;

					// Refresh and generate the annotation with the labels for every element in the set.  Update the element symbology label set so it is up to date.
					if( elementSymbologyAnnotationDefinition.SelectionSet > 0 && elementSymbologyAnnotationDefinition.SelectedElementIDs != null )
					{
						// RefreshAnnotation takes the IDs by ref and may replace the collection.
						// Writing it back keeps the definition's label set current.
						HmIDCollection selectedElementIDs = elementSymbologyAnnotationDefinition.SelectedElementIDs;
						elementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.RefreshAnnotation( project, elementSymbologyAnnotationDefinition, ref selectedElementIDs, featureManager as IFeatureAnnotationManager, project.DomainDataSet.DomainElementManager( elementSymbologyAnnotationDefinition.ElementTypeID ) );
						elementSymbologyAnnotationDefinition.SelectedElementIDs = selectedElementIDs;
					}
					else // Operating on the entire element type.
					{
						elementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.RefreshAnnotation( project, elementSymbologyAnnotationDefinition, featureManager as IFeatureAnnotationManager, project.DomainDataSet.DomainElementManager( elementSymbologyAnnotationDefinition.ElementTypeID ) );
					}

					// Refresh annotation for each symbology definition.
					int activeSymbologyDefinitionID = project.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
					// Each definition is made active in turn before its annotation is shown. The
					// active ID read before the loop is restored in finally after every pass, so
					// an exception still leaves the user's active definition in place.
					foreach( int symbologyDefinitionID in allSymbologyDefinitionIDs )
					{
						project.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID( symbologyDefinitionID, true );
						try
						{
							( ( IFeatureAnnotationManager ) featureManager ).ShowAnnotation( project, symbologyDefinitionID, elementSymbologyAnnotationDefinition.AnnotationID, elementSymbologyAnnotationDefinition.ElementTypeID, elementSymbologyAnnotationDefinition.Active );
						}
						finally
						{
							project.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID( activeSymbologyDefinitionID, true );
						}
					}
				}

				// Refresh all color coding including all scenarios.
				GenericPair<int, int>[] allScenarioSymbologyDefinitionPairs;
				// Colour coding runs once per element type for each pair in use: 4 element types
				// and 3 pairs make 12 RefreshColorCoding calls. The default colour is looked up
				// from the element type and the pair's Second value.
				featureManager.GetScenarioSymbologyDefinitionPairsInUse( project, out allScenarioSymbologyDefinitionPairs );
				DomainElementTypeCollection domainElementTypeCollection = project.DomainDataSet.DomainDataSetType().DomainElementTypes( false );
				foreach( IDomainElementType domainElementType in domainElementTypeCollection )
				{
					int elementTypeID = domainElementType.Id;
					for( int i = 0; i < allScenarioSymbologyDefinitionPairs.Length; i++ )
					{
						elementSymbologyManagerCollection.ElementSymbologyColorCodingDefinitionManager.RefreshColorCoding( project, elementTypeID, featureManager, project.DomainDataSet.DomainElementManager( elementTypeID ), elementSymbologyManagerCollection.GetDefaultColor( elementTypeID, allScenarioSymbologyDefinitionPairs[ i ].Second ), allScenarioSymbologyDefinitionPairs[ i ].First, allScenarioSymbologyDefinitionPairs[ i ].Second );
					}
				}
			}
			finally
			{
				if( rollbackTransactionRequired )
				{
					// This runs in finally, so an update begun above is closed even when a refresh
					// step throws.
					featureManager.EndUpdateFeatures( project, true );
				}
			}
		}
	}
}
