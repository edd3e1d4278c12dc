/*
 * Builds the publishing inputs for the current graphical project and then publishes it, either
 * silently from preset options or through a modal publishing form. GetIModelContexts fills a new
 * plug-in context in stages. First come references from active background layers. Then come
 * per-element-type descriptors, with per-element colors and multipliers captured by a private
 * feature manager stub while the project's color coding is refreshed. That stage zooms the live
 * feature manager to measure view extents and restores the saved zoom in a finally block.
 * ExecuteImpl hands the contexts and selection to a form model and copies its output file names
 * back when the run is accepted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange.IModel.Forms.Application;
using Syrofen.Domain.DataExchange.IModel.Forms.Forms;
using Syrofen.Domain.DataExchange.IModel.Forms.Support;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Control.Support.Actions.File
{
	/// <summary>
	/// Publishes the current <see cref="IGraphicalProject"/> as an Intelligent Model (IModel).
	/// </summary>
	public class PublishIModelAction : ActionBase<bool, IQueryGraphicalApplicationState>
	{
		#region Constructors

		/// <summary>
		/// Construct the PublishIModelAction.
		/// </summary>
		public PublishIModelAction(IQueryGraphicalApplicationState queryApplicationState, object data) : base("PublishIModelAction", queryApplicationState) 
		{
			// Kept as an opaque object and handed unchanged to the form model's constructor
			// through NewIModelPublishingFormModel.
			this.Data = data;
		}

		#endregion


		#region Public Methods

		/// <summary>
		/// Gets/sets whether the IModel is being published for MapMobile.
		/// </summary>
		public bool IsMapMobilePublishing { get; set; }

		/// <summary>
		/// Gets the path to the published Intelligent Model.
		/// </summary>
		public string PublishedIModelFilename { get; private set; }

		/// <summary>
		/// Gets the path to the published MapMobile Intelligent Model.
		/// </summary>
		public string MapMobileIModelFilename { get; private set; }

		/// <summary>
		/// Gets whether the publishing should be done without showing UI.
		/// </summary>
		public bool ShouldRunSilently
		{
			// Silent mode depends only on whether silent-run data is present, so
			// SetSilentRunData(null) has the same effect as ClearSilentRunData.
			get { return SilentRunDataInternal != null; }
		}

		/// <summary>
		/// Sets the silent run data.
		/// </summary>
		/// <param name="silentRunData">The silent run data or null could to not silent run.</param>
		public void SetSilentRunData(SilentRunData silentRunData)
		{
			// The data stays in force for every later ExecuteImpl call until it is cleared or
			// replaced.
			SilentRunDataInternal = silentRunData;
		}

		/// <summary>
		/// Clears the silent run data.
		/// </summary>
		public void ClearSilentRunData()
		{
			// After clearing, the next execution shows the publishing form instead of publishing
			// directly.
			SilentRunDataInternal = null;
		}

		/// <summary>
		/// Settings bundle that ExecuteImpl copies onto the form model in silent mode; the setters
		/// are private and nothing in this class assigns them after construction.
		/// </summary>
		public class SilentRunData
		{
			public SilentRunData(string imodelPath, IProgressIndicator progressIndicator, bool excludeInactiveElements, bool use3d, FlexTableManager flexTableManager, bool includeSyncId, bool includeGeometryHashProperty)
			{
				IModelPath = imodelPath;
				ProgressIndicator = progressIndicator;
				ExcludeInactiveElements = excludeInactiveElements;
				Use3D = use3d;
				FlexTableManager = flexTableManager;
				IncludeSyncID = includeSyncId;
				IncludeGeometryHashProperty = includeGeometryHashProperty;
			}

			/// <summary>
			/// Target path handed straight to PublishIModel; it is not checked here.
			/// </summary>
			public string IModelPath { get; private set; }
			/// <summary>
			/// Progress reporter handed to PublishIModel together with the path.
			/// </summary>
			public IProgressIndicator ProgressIndicator { get; private set; }
			/// <summary>
			/// Copied to both the form model and its element type manager so the two carry the same
			/// value.
			/// </summary>
			public bool ExcludeInactiveElements { get; private set; }
			/// <summary>
			/// Applied to the form model as Use3D and to the element type manager as ThreeD.
			/// </summary>
			public bool Use3D { get; private set; }
			/// <summary>
			/// Optional; when null the flex-table matching step is skipped and each element type
			/// keeps whatever ResetAllProperties left it with.
			/// </summary>
			public FlexTableManager FlexTableManager { get; private set; }
			/// <summary>
			/// Copied onto the form model only; the element type manager gets no matching setting.
			/// </summary>
			public bool IncludeSyncID { get; private set; }
			/// <summary>
			/// Like IncludeSyncID, set only on the form model.
			/// </summary>
			public bool IncludeGeometryHashProperty { get; private set; }
		}

		#endregion


		#region Protected Properties

		/// <summary> Passed from GraphicalIModelPublishingPlatformSupport the drawing options </summary>
		protected object Data { get; private set; }

		/// <summary>
		/// The silent run data.
		/// </summary>
		protected SilentRunData SilentRunDataInternal { get; private set; }

		#endregion


		#region Protected Methods

		/// <inheritdoc/>
		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			// Each of these three is queried once and reused; the feature manager serves both for
			// building the contexts and for reading the current selection.
			IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
			IGraphicalProject currentGraphicalProject = queryApplicationState.QueryCurrentProject<IGraphicalProject>();
			FeatureManagerBase featureManager = queryApplicationState.QueryFeatureManager<FeatureManagerBase>();

			IModelPlugInContext plugInTemplate;
			IModelEngineContext engineContext;

			// The contexts are constructor arguments of the form model, so they are built first;
			// building them also refreshes color coding and temporarily changes the live view's
			// zoom.
			GetIModelContexts(applicationModel, currentGraphicalProject, featureManager, out plugInTemplate, out engineContext);

			ElementIdentifier[] allSelection;
			// The selection comes from the live feature manager, not from the private collector
			// class below, whose GetSelectedElementIdentifiers throws.
			featureManager.GetSelectedElementIdentifiers(currentGraphicalProject, out allSelection);

			// The same feature manager is passed for both manager parameters; the virtual factory
			// chooses between the normal and the mobile form model.
			IModelPublishingFormModel formModel = NewIModelPublishingFormModel(applicationModel, currentGraphicalProject, allSelection, featureManager, featureManager, plugInTemplate, engineContext, Data);

			bool userOkayed;

			if (ShouldRunSilently)
			{
				// Passed by ref to PublishIModel so it can add warnings.
				IList<string> warnings = new List<string>();

				// The reset must come before the assignments below, otherwise defaults would
				// overwrite the silent-run values.
				formModel.ResetAllProperties();

				formModel.ExcludeInactiveElements = SilentRunDataInternal.ExcludeInactiveElements;
				formModel.Use3D = SilentRunDataInternal.Use3D;
				formModel.IncludeSyncID = SilentRunDataInternal.IncludeSyncID;
				formModel.IncludeGeometryHashProperty = SilentRunDataInternal.IncludeGeometryHashProperty;

				// The element type manager keeps its own copies of the inactive and 3D flags; they
				// are set to the same values just given to the form model.
				formModel.IModelPublishingElementTypeManager.ExcludeInactiveElements = SilentRunDataInternal.ExcludeInactiveElements;
				formModel.IModelPublishingElementTypeManager.ThreeD = SilentRunDataInternal.Use3D;
				// Silent runs never publish by the active flex-table filter, and Selections starts
				// at 0.
				formModel.IModelPublishingElementTypeManager.PublishBasedOnActiveFlexTableFilter = false;
				formModel.IModelPublishingElementTypeManager.Selections = 0;

				if (SilentRunDataInternal.FlexTableManager != null)
				{
					// Maps FlexTableID to its element; if two elements share an ID the indexer
					// assignment keeps the last one instead of throwing.
					var flexTableManagerMap = new Dictionary<int, FlexTableManagerElement>();

					foreach (IElementListManagerElement element in SilentRunDataInternal.FlexTableManager.Elements())
					{
						// Each listed element is cast to FlexTableManagerElement; any other
						// element type raises an InvalidCastException.
						var flexTableManagerElement = (FlexTableManagerElement) element;
						flexTableManagerMap[flexTableManagerElement.FlexTableID] = flexTableManagerElement;
					}

					// The collection is read once; matching below walks it by position.
					var iModelPublishingElementTypeManagerCollection = formModel.IModelPublishingElementTypeManager.Elements();

					// Walks by index because SetFlexTableManagerElement addresses the element type
					// manager by position. Example: flex tables with IDs 5 and 7, and element
					// types at position 0 (type 7) and position 1 (type 9), bind position 0 to
					// table 7 and leave position 1 as reset.
					for (int index = 0; index < iModelPublishingElementTypeManagerCollection.Count; index++)
					{
						var iModelPublishingElementTypeManagerElement = (IModelPublishingElementTypeManagerElement) iModelPublishingElementTypeManagerCollection[index];

						// A match needs the element type's DomainElementTypeID to equal a flex
						// table's FlexTableID; element types without one are left unbound.
						if (flexTableManagerMap.ContainsKey(iModelPublishingElementTypeManagerElement.DomainElementTypeID))
							formModel.IModelPublishingElementTypeManager.SetFlexTableManagerElement(index, flexTableManagerMap[iModelPublishingElementTypeManagerElement.DomainElementTypeID]);
					}
				}

				// If PublishIModel throws, the exception leaves ExecuteImpl before the file name
				// properties below are touched; once it returns, the run counts as accepted.
				formModel.PublishIModel(SilentRunDataInternal.IModelPath, SilentRunDataInternal.ProgressIndicator, ref warnings, false);
				userOkayed = true;
			}
			else
			{
				// The form drives the interaction; only a DialogResult of OK counts as acceptance,
				// and any other close leaves userOkayed false.
				var exportDataForm = new IModelPublishingForm(formModel);
				// Show IModel Exporting window to the user.
				userOkayed = FormLibrary.ShowDialog(exportDataForm, applicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK;
			}

			// PublishedIModelFilename is cleared on each run that gets this far, so a cancelled
			// dialog reports null; MapMobileIModelFilename is assigned only on success and
			// otherwise keeps its earlier value.
			PublishedIModelFilename = null;
			if (userOkayed)
			{
				// Both names are read from the form model after publishing, whichever path was
				// taken.
				PublishedIModelFilename = formModel.PublishedIModelFilename;
				MapMobileIModelFilename = formModel.MapMobileIModelFilename;
			}

			// True means the silent publish returned or the user pressed OK.
			return userOkayed;
		}

		/// <summary>
		/// Creates a new instance of an IModelPublishingFormModel.
		/// </summary>
		/// <param name="applicationModel">Application model</param>
		/// <param name="currentGraphicalProject">Current project</param>
		/// <param name="allSelection">All of the current selections</param>
		/// <param name="featureManager1">Feature manager 1</param>
		/// <param name="featureManager2">Feature manager 2</param>
		/// <param name="plugInTemplate">The IModelPlugInContext</param>
		/// <param name="engineContext">The IModelEngineContext</param>
		/// <param name="Data">The drawing options</param>
		/// <returns>A new IModelPublishingFormModel</returns>
		protected virtual IModelPublishingFormModel NewIModelPublishingFormModel(
			IDomainApplicationModel applicationModel,
			IGraphicalProject currentGraphicalProject,
			ElementIdentifier[] allSelection,
			FeatureManagerBase featureManager1,
			FeatureManagerBase featureManager2,
			IModelPlugInContext plugInTemplate,
			IModelEngineContext engineContext,
			object Data)
		{
			// Normal publishing uses the plain constructor; MapMobile publishing uses the overload
			// that takes a name and ExportMode.Mobile2D. Both receive IsMapMobilePublishing and
			// the drawing options, and featureManager2 fills both manager slots.
			return IsMapMobilePublishing == false 
				? new IModelPublishingFormModel(
				applicationModel,
				currentGraphicalProject,
				allSelection,
				featureManager2,
				featureManager2,
				plugInTemplate,
				engineContext,
				Data,
				IsMapMobilePublishing)
				: new IModelPublishingFormModel(
				"MapIModelPublishingFormModel",
				applicationModel,
				currentGraphicalProject,
				allSelection,
				featureManager2,
				featureManager2,
				plugInTemplate,
				engineContext,
				Data,
				IsMapMobilePublishing,
				ExportMode.Mobile2D);
		}

		/// <summary>
		/// Gets the IModelPlugInContext and IModelEngineContext for the current project.
		/// </summary>
		/// <param name="applicationModel">The application model</param>
		/// <param name="graphicalProject">The current project</param>
		/// <param name="featureManager">The feature manager</param>
		/// <param name="plugInTemplate">The IModelPlugInContext</param>
		/// <param name="engineContext">The IModelEngineContext</param>
		protected virtual void GetIModelContexts(
			IApplicationModel applicationModel,
			IGraphicalProject graphicalProject,
			FeatureManagerBase featureManager,
			out IModelPlugInContext plugInTemplate,
			out IModelEngineContext engineContext)
		{
			// A new context on every call, so references and descriptors from an earlier run never
			// carry over.
			plugInTemplate = new IModelPlugInContext();

			// Build plugInTemplate.References
			if (graphicalProject.BackgroundLayerManager != null)
			{
				// foreach with an explicit element type casts each background layer element;
				// inactive layers are skipped and add no reference.
				foreach (BackgroundLayerFileDefinitionData bg in graphicalProject.BackgroundLayerManager.Elements())
				{
					if (bg.Active == false)
						continue;

					// Raster flag, scale and origin are derived only for image layers; any other
					// layer type gets false, 1.0 and (0,0).
					bool isRasterFile = IsRasterFile(bg);
					double scale = GetScaleFor(bg);
					GeometryPoint origin = GetOrigin(bg);

					// The layer's length unit enum value is cast directly to LengthUnit by its
					// numeric value.
					plugInTemplate.References.Add(new Reference(bg.Filename, (LengthUnit)bg.LengthUnit.EnumValue, origin, isRasterFile, scale));
				}
			}

			// Build plugInTemplate.ElementTypeDescriptors
			if (graphicalProject.ElementSymbologyManagerCollection != null)
			{
				// Starts from the global symbol size multiplier; when drawing is scaled it is
				// multiplied further by the drawing scale over a fixed divisor chosen by the
				// display unit system.
				double scaleMultiplier = graphicalProject.DrawingOptions.SymbolSizeMultiplier;

				if (graphicalProject.DrawingOptions.Scaled)
				{
					// The distance formatter is looked up by the lowercased name of the Distance
					// enum member, and its display unit decides which scale setting applies.
					Unit unit = graphicalProject.NumericPresentationManager[StandardNumericFormatters.Distance.ToString().ToLowerInvariant()].DisplayUnit;

					if (unit.UnitSystem == UnitSystem.Si)
					{
						// Example: SymbolSizeMultiplier 1 with ScaleSI 1000 gives 1 × 1000 / 500 =
						// 2.
						scaleMultiplier *= graphicalProject.DrawingOptions.ScaleSI / 500d;
					}
					else
					{
						// Example: SymbolSizeMultiplier 2 with Scale 240 gives 2 × 240 / 480 = 1.
						scaleMultiplier *= graphicalProject.DrawingOptions.Scale / 480d;
					}
				}

				// Used to turn each element type ID into its domain element type name for the node
				// cell size multipliers.
				IDomainDataSetType domainDataSetType = graphicalProject.DomainDataSet.DomainDataSetType();
				// One counter shared by the node, link and polygon loops, so codes run on across
				// them: with three node types and two link types, nodes get 0 to 2, links 3 and 4,
				// and polygons start at 5.
				int symbologyColorCode = 0;
				// Reassigned for every element type; they stay NaN unless that type has
				// zoom-dependent visibility enabled.
				double minWidthInFeet = double.NaN;
				double maxWidthInFeet = double.NaN;
				// Saved so the finally block can put the live view back after the zoom probes
				// below.
				double currentZoom = featureManager.GetCurrentZoom();

				// Opens an update session on the live feature manager before any zooming; the
				// finally block closes it with refresh false.
				featureManager.BeginUpdateFeatures(graphicalProject);

				// Measures the view extent at zoom 1 by actually zooming the live feature manager.
				double maxAt100Percent = GetMaxWidthAt100PercentZoom(featureManager);

				// The collector receives the dictionaries exposed by plugInTemplate and fills them
				// while each element type's color coding is refreshed.
				var iModelPublishingFeatureManager = new PublishIModelFeatureManager(
					plugInTemplate.ElementIdColorMap,
					plugInTemplate.ElementIdMultipliersMap);

				try
				{
					// Node element types: the only loop that also sets a cell size multiplier.
					for (int elmctr = 0; elmctr < graphicalProject.ElementSymbologyManagerCollection.ElementSymbologyNodeElementTypeManager.Count; elmctr++)
					{
						var elm = (ElementSymbologyNodeElementType) graphicalProject.ElementSymbologyManagerCollection.ElementSymbologyNodeElementTypeManager.ElementAt(elmctr);

						// The multiplier is keyed by the domain element type's name. Example: a
						// type multiplier of 2 with scaleMultiplier 1.5 stores 3.
						plugInTemplate.SetCellSizeMultiplier(domainDataSetType.DomainElementType(elm.ElementTypeID).Name, elm.SymbolSizeMultiplier*scaleMultiplier);

						// Set the min and max element type symbol sizes. IModel assumes dimensions are rotated 45 degrees
						minWidthInFeet = GetMinSizeInFeet(featureManager, elm, maxAt100Percent);
						maxWidthInFeet = GetMaxSizeInFeet(featureManager, elm, maxAt100Percent);

						// Refresh the color coding for this element type
						graphicalProject.ElementSymbologyManagerCollection.ElementSymbologyColorCodingDefinitionManager.RefreshColorCoding(
							graphicalProject,
							elm.ElementTypeID,
							iModelPublishingFeatureManager,
							graphicalProject.DomainDataSet.DomainElementManager(elm.ElementTypeID),
							elm.DefaultColor.ToArgb(),
							graphicalProject.ScenarioManager.ActiveScenarioID,
							graphicalProject.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID);

						// The refresh above reports per-element colors and multipliers through the
						// collector into the plug-in maps; the descriptor then records the type's
						// zoom thresholds, its color code, the measured widths and the shared
						// scale multiplier.
						var elementTypeDescriptor = new ElementTypeDescriptor(
							StandardDomainElementTypeName.GetStandardDomainElementTypeName(elm.ElementTypeID),
							elm.ElementTypeID,
							false,
							elm.MinimumZoomThreshold,
							elm.MaximumZoomThreshold,
							symbologyColorCode,
							minWidthInFeet,
							maxWidthInFeet,
							scaleMultiplier);
						// Descriptors are keyed by element type ID.
						plugInTemplate.ElementTypeDescriptors.Add(elementTypeDescriptor.ElementTypeID, elementTypeDescriptor);

						// Incremented after each descriptor so every element type across the three
						// loops gets a distinct code.
						symbologyColorCode++;
					}

					// Link element types follow the node pattern but set no cell size multiplier.
					for (int elmctr = 0; elmctr < graphicalProject.ElementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager.Count; elmctr++)
					{
						var elm = (ElementSymbologyLinkElementType) graphicalProject.ElementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager.ElementAt(elmctr);

						// Set the min and max element type symbol sizes. IModel assumes dimensions are rotated 45 degrees
						minWidthInFeet = GetMinSizeInFeet(featureManager, elm, maxAt100Percent);
						maxWidthInFeet = GetMaxSizeInFeet(featureManager, elm, maxAt100Percent);

						// Refresh the color coding for this element type
						graphicalProject.ElementSymbologyManagerCollection.ElementSymbologyColorCodingDefinitionManager.RefreshColorCoding(
							graphicalProject,
							elm.ElementTypeID,
							iModelPublishingFeatureManager,
							graphicalProject.DomainDataSet.DomainElementManager(elm.ElementTypeID),
							elm.DefaultColor.ToArgb(),
							graphicalProject.ScenarioManager.ActiveScenarioID,
							graphicalProject.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID);

						var elementTypeDescriptor = new ElementTypeDescriptor(
							StandardDomainElementTypeName.GetStandardDomainElementTypeName(elm.ElementTypeID),
							elm.ElementTypeID,
							false,
							elm.MinimumZoomThreshold,
							elm.MaximumZoomThreshold,
							symbologyColorCode,
							minWidthInFeet,
							maxWidthInFeet,
							scaleMultiplier);
						plugInTemplate.ElementTypeDescriptors.Add(elementTypeDescriptor.ElementTypeID, elementTypeDescriptor);

						symbologyColorCode++;
					}

					// Polygon element types are handled the same way as links.
					for (int elmctr = 0; elmctr < graphicalProject.ElementSymbologyManagerCollection.ElementSymbologyPolygonElementTypeManager.Count; elmctr++)
					{
						var elm = (ElementSymbologyPolygonElementType) graphicalProject.ElementSymbologyManagerCollection.ElementSymbologyPolygonElementTypeManager.ElementAt(elmctr);

						// Set the min and max element type symbol sizes. IModel assumes dimensions are rotated 45 degrees
						minWidthInFeet = GetMinSizeInFeet(featureManager, elm, maxAt100Percent);
						maxWidthInFeet = GetMaxSizeInFeet(featureManager, elm, maxAt100Percent);

						// Refresh the color coding for this element type
						graphicalProject.ElementSymbologyManagerCollection.ElementSymbologyColorCodingDefinitionManager.RefreshColorCoding(
							graphicalProject,
							elm.ElementTypeID,
							iModelPublishingFeatureManager,
							graphicalProject.DomainDataSet.DomainElementManager(elm.ElementTypeID),
							elm.DefaultColor.ToArgb(),
							graphicalProject.ScenarioManager.ActiveScenarioID,
							graphicalProject.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID);

						var elementTypeDescriptor = new ElementTypeDescriptor(
							StandardDomainElementTypeName.GetStandardDomainElementTypeName(elm.ElementTypeID),
							elm.ElementTypeID,
							false,
							elm.MinimumZoomThreshold,
							elm.MaximumZoomThreshold,
							symbologyColorCode,
							minWidthInFeet,
							maxWidthInFeet,
							scaleMultiplier);
						plugInTemplate.ElementTypeDescriptors.Add(elementTypeDescriptor.ElementTypeID, elementTypeDescriptor);

						symbologyColorCode++;
					}
				}
				finally
				{
					// Runs even if a refresh throws: the live view first returns to the zoom saved
					// before probing, then the update session is closed without a refresh.
					featureManager.ZoomTo(currentZoom);
					featureManager.EndUpdateFeatures(graphicalProject, false);
				}
			}

			// The engine context comes from a static factory with no project input, and it is
			// assigned even when the project has no symbology collection.
			engineContext = IModelEngineContext.NewSyrofenEngineContext();
		}

		#endregion


		#region Private Methods

		bool IsRasterFile(BackgroundLayerFileDefinitionData backgroundLayer)
		{
			// Only Image layers are flagged as raster references.
			return backgroundLayer.BackgroundLayerType == BackgroundLayerType.Image;
		}

		/// <summary>
		/// Non-image layers and image layers with no loaded image keep the default scale of 1.
		/// </summary>
		double GetScaleFor(BackgroundLayerFileDefinitionData backgroundLayer)
		{
			// By default, s = scale of world units to image units
			// By default the scale is 1, which means the image is 1px * 1px per 1world unit * 1world unit

			if (backgroundLayer.BackgroundLayerType != BackgroundLayerType.Image)
				return 1.0d;

			if (backgroundLayer.Image == null)
				return 1.0d;

			// For raster images, the scale is calculated by the ratio of the extents
			// of the raster file to its size in px.

			GeometryRectangle extents = backgroundLayer.Extents;
			// Image point maps are read at fixed positions 3, 1 and 0, so an image layer needs at
			// least four entries here.
			IImagePointMap Px = backgroundLayer.BackgroundLayerImageManager.ElementAt(3);
			IImagePointMap Qx = backgroundLayer.BackgroundLayerImageManager.ElementAt(1);

			// Pixel width is the X span from entry 1 to entry 3; pixel height is the Y span from
			// entry 0 to entry 1.
			double w = Px.ImageX - Qx.ImageX;
			IImagePointMap Rtheta = backgroundLayer.BackgroundLayerImageManager.ElementAt(0);
			double h = Qx.ImageY - Rtheta.ImageY;
			double scaleW = 1.0d;
			double scaleH = 1.0d;

			// If either span is zero or negative, both scales stay 1 and the result is 0.825.
			if (w > 0 && h > 0)
			{
				// aspect ratio scaling
				scaleW = extents.Width / w;
				scaleH = extents.Height / h;
			}

			// Takes the larger ratio and multiplies it by 0.825. Example: extents 200 × 150 with w
			// 100 and h 50 give scales 2 and 3, so 3 × 0.825 = 2.475.
			return Math.Max(scaleW, scaleH) * 0.825;
		}

		GeometryPoint GetOrigin(BackgroundLayerFileDefinitionData backgroundLayer)
		{
			// Non-image layers keep this (0,0) origin.
			var origin = new GeometryPoint(0, 0); // 0, 0 by default

			if (backgroundLayer.BackgroundLayerType != BackgroundLayerType.Image)
				return origin;

			// Image layers take the world coordinates of point map entry 0, the same entry whose
			// ImageY feeds the height in GetScaleFor.
			IImagePointMap Px = backgroundLayer.BackgroundLayerImageManager.ElementAt(0);
			origin = new GeometryPoint(Px.WorldX, Px.WorldY);

			return origin;
		}

		double GetMinSizeInFeet(FeatureManagerBase featureManager, ElementSymbologyElementType elm, double maxAt100Percent)
		{
			var minWidthInFeet = double.NaN;

			// Without zoom-dependent visibility the result stays NaN; otherwise the minimum width
			// is the view extent measured at the type's MaximumZoomThreshold.
			if (elm.ZoomDependentVisibilityEnabled)
			{
				// Element types will only appear at a certain range, based on zoom factors
				minWidthInFeet = GetMaxWidthAtZoom(featureManager, elm.MaximumZoomThreshold);
			}

			return minWidthInFeet;
		}

		double GetMaxSizeInFeet(FeatureManagerBase featureManager, ElementSymbologyElementType elm, double maxAt100Percent)
		{
			var maxWidthInFeet = double.NaN;
			GeometryPoint lowerLeft = GeometryPoint.Empty, upperRight = GeometryPoint.Empty;

			// The maximum width is measured at MinimumZoomThreshold, the opposite pairing to
			// GetMinSizeInFeet; NaN when visibility is not zoom-dependent.
			if (elm.ZoomDependentVisibilityEnabled)
			{
				// Element types will only appear at a certain range, based on zoom factors
				maxWidthInFeet = GetMaxWidthAtZoom(featureManager, elm.MinimumZoomThreshold);
			}

			return maxWidthInFeet;
		}

		double GetMaxWidthAt100PercentZoom(FeatureManagerBase featureManager)
		{
			// Same as GetMaxWidthAtZoom with a zoom of 1, including its zoom side effect.
			return GetMaxWidthAtZoom(featureManager, 1d);
		}

		double GetMaxWidthAtZoom(FeatureManagerBase featureManager, double fractionalZoom)
		{
			GeometryPoint lowerLeft = GeometryPoint.Empty, upperRight = GeometryPoint.Empty;
			// Leaves the live feature manager zoomed to fractionalZoom; in GetIModelContexts the
			// finally block restores the saved zoom afterwards.
			featureManager.ZoomTo(fractionalZoom);
			featureManager.GetCurrentViewWindow(out lowerLeft, out upperRight);

			// Returns the longer side of the view window. Example: lower-left (10, 20) and
			// upper-right (310, 220) give max(200, 300) = 300.
			return Math.Max(upperRight.Y - lowerLeft.Y, upperRight.X - lowerLeft.X);
		}

		#endregion

		/// <summary>
		/// This class implements IFeatureManager (Mapping) by stubbing all methods.
		/// UpdateFeaturesColor is implemented so that we can perform the color coding
		/// for this action.  It records the element id of drawing element with the color.
		/// </summary>
		private class PublishIModelFeatureManager : IFeatureManager, ISelectedElementsProvider, IFeaturesSupportedByPlatform, ISelectionInteraction, IFeatureTransactionManager
		{
			/// <summary>
			/// Records only whether an update session is open; there is no nesting count.
			/// </summary>
			private bool m_isUpdateFeaturesActive;

			public PublishIModelFeatureManager(IDictionary<int, int> elementIdColorMap, IDictionary<int, double> elementIdMultiplierMap)
			{
				// Stores the caller's dictionaries by reference, so every recorded color and
				// multiplier ends up in them.
				ElementIdColorMap = elementIdColorMap;
				ElementIdMultiplierMap = elementIdMultiplierMap;
			}

			public IDictionary<int, int> ElementIdColorMap { get; private set; }

			public IDictionary<int, double> ElementIdMultiplierMap { get; private set; }

			#region IFeatureManager Members

			public void UpdateFeaturesColor(
				IDomainProject project,
				int scenarioId,
				int symbologyDefinitionId,
				int elementTypeID,
				HmIDCollection ids,
				int[] colors)
			{
				// A length mismatch drops the whole batch rather than recording part of it.
				if (ids.Count != colors.Length)
					return;

				// Loop through the drawing element ids, set the color of each element to the color we are
				// coloring
				for (int index = 0; index < ids.Count; index++)
				{
					// First value wins: an ID already present keeps its earlier color. Example: id
					// 42 reported red and later blue stays red.
					if (ElementIdColorMap.ContainsKey(ids[index]) == false) // Don't overwrite the color
					ElementIdColorMap.Add(ids[index], colors[index]);
				}
			}

			#endregion

			#region IFeatureManager Members

			/// <summary>
			/// Geometry creation is not supported and throws NotImplementedException. The same
			/// holds for every member below except the symbology forwards, the multiplier and
			/// attribute updates, PlatformType and the update-session methods.
			/// </summary>
			public void CreateNodeFeature(
				IDomainProject project,
				int scenarioId,
				int elementTypeID,
				int id,
				GeometryPoint point,
				bool isActive)
			{
				throw new NotImplementedException();
			}

			public void CreateLinkFeature(
				IDomainProject project,
				int scenarioId,
				int elementTypeID,
				int id,
				GeometryPoint[] points,
				bool isActive,
				int startId,
				int stopId)
			{
				throw new NotImplementedException();
			}

			public void CreatePolygonFeature(
				IDomainProject project,
				int scenarioId,
				int elementTypeID,
				int id,
				GeometryPoint[][] rings,
				bool isActive)
			{
				throw new NotImplementedException();
			}

			// The symbology updates hand back to the collection, which colours through UpdateFeaturesColor.
			public void UpdateSymbology(ElementSymbologyManagerCollection elementSymbologyManagercollection, DomainElementsChangedEventArgs e, IDomainElementManager manager)
			{
				elementSymbologyManagercollection.UpdateSymbology(e, manager, this);
			}

			public void UpdateTimeVariantResultsSymbology(ElementSymbologyManagerCollection elementSymbologyManagercollection, IDomainApplicationModel domainApplicationModel)
			{
				// Time-variant result symbology is routed through this collector the same way, so
				// its colors and multipliers are captured too.
				elementSymbologyManagercollection.UpdateTimeVariantSymbology(this, domainApplicationModel);
			}

			public void UpdateNonTimeVariantResultsSymbology(ElementSymbologyManagerCollection elementSymbologyManagerCollection, IDomainApplicationModel domainApplicationModel)
			{
				// Non-time-variant result symbology likewise reports back into this collector.
				elementSymbologyManagerCollection.UpdateNonTimeVariantResultsSymbology(this, domainApplicationModel);
			}

			public void UpdateNodeFeatureGeometry(
				IDomainProject project,
				int elementTypeID,
				int id,
				GeometryPoint point)
			{
				// Geometry updates throw, like creation.
				throw new NotImplementedException();
			}

			public void UpdateLinkFeatureGeometry(
				IDomainProject project,
				int elementTypeID,
				int id,
				GeometryPoint[] points)
			{
				throw new NotImplementedException();
			}

			public void UpdatePolygonFeatureGeometry(
				IDomainProject project,
				int elementTypeID,
				int id,
				GeometryPoint[][] rings)
			{
				throw new NotImplementedException();
			}

			public void UpdateFeatureIsActive(
				IDomainProject project,
				int scenarioId,
				int elementTypeID,
				int id,
				bool isActive)
			{
				// Active-state changes throw.
				throw new NotImplementedException();
			}

			public void UpdateLinkFeatureStartID(
				IDomainProject project,
				int elementTypeID,
				int id,
				int startId)
			{
				throw new NotImplementedException();
			}

			public void UpdateLinkFeatureStopID(
				IDomainProject project,
				int elementTypeID,
				int id,
				int stopId)
			{
				throw new NotImplementedException();
			}

			public void RemoveFeatures(
				IDomainProject project,
				int elementTypeID,
				HmIDCollection ids)
			{
				// Feature removal and restore throw in every overload.
				throw new NotImplementedException();
			}

			public void RemoveFeatures(
				IDomainProject project,
				int elementTypeID,
				HmIDCollection ids,
				bool makeRestorable)
			{
				throw new NotImplementedException();
			}

			public void RestoreFeatures(
				IDomainProject project,
				int elementTypeID,
				HmIDCollection ids)
			{
				throw new NotImplementedException();
			}

			public void NotifyFeaturesChanged(IDomainProject project)
			{
				throw new NotImplementedException();
			}

			/// <summary>
			/// Interactive picking and selection are not available on this collector and throw.
			/// </summary>
			public void DoSinglePick(
				ISinglePick singlePick,
				bool isModal,
				string prompt)
			{
				throw new NotImplementedException();
			}

			public void DoMultiplePick(
				IMultiplePick multiplePick,
				bool isModal,
				string prompt)
			{
				throw new NotImplementedException();
			}

			public void DoMultipleSelect(
				IMultipleSelect multipleSelect,
				bool isModal,
				string prompt)
			{
				throw new NotImplementedException();
			}

			public void DoMouseMove(
				IMouseMove mouseMove,
				bool isModal,
				string prompt)
			{
				throw new NotImplementedException();
			}

			public void CancelUserInteraction()
			{
				throw new NotImplementedException();
			}

			public void UpdateFeaturesMultipliers(
				IDomainProject project,
				int scenarioId,
				int symbologyDefinitionId,
				int elementTypeID,
				HmIDCollection ids,
				double[] multipliers)
			{
				// Same rules as UpdateFeaturesColor: mismatched lengths drop the batch, and the
				// first multiplier recorded for an ID is kept.
				if (ids.Count != multipliers.Length)
					return;

				// Loop through the drawing element ids, set the multiplier of each element to the multipler we are
				// coloring
				for (int index = 0; index < ids.Count; index++)
				{
					if (ElementIdMultiplierMap.ContainsKey(ids[index]) == false) // Don't overwrite the multiplier
					ElementIdMultiplierMap.Add(ids[index], multipliers[index]);
				}
			}

			public void UpdateFeaturesAttributes(
				IDomainProject project,
				int scenarioId,
				int symbologyDefinitionId,
				int elementTypeID,
				HmIDCollection ids,
				int[] colors,
				double[] multipliers)
			{
				// Colors are recorded before multipliers, and each half checks its own length, so
				// colors can be stored while mismatched multipliers are dropped.
				UpdateFeaturesColor(project, scenarioId, symbologyDefinitionId, elementTypeID, ids, colors);
				UpdateFeaturesMultipliers(project, scenarioId, symbologyDefinitionId, elementTypeID, ids, multipliers);
			}

			public void UpdateElementTypeMultiplier(
				IDomainProject project,
				int symbologyDefinitionId,
				int elementTypeID,
				double multiplier)
			{
				// Whole-type color and multiplier updates throw; only per-element values are
				// captured.
				throw new NotImplementedException();
			}

			public void UpdateElementTypeColor(
				IDomainProject project,
				int symbologyDefinitionId,
				int elementTypeID,
				int color)
			{
				throw new NotImplementedException();
			}

			public void UpdateLinkElementTypeLineWidthMultiplier(
				IDomainProject project,
				int symbologyDefinitionId,
				int elementTypeID,
				double multiplier)
			{
				throw new NotImplementedException();
			}

			public void UpdateFeaturesLandaVioions(
				IDomainProject project,
				int scenarioId,
				int elementTypeID,
				IDictionary idToLandaVioionMap)
			{
				// Updates of this kind throw.
				throw new NotImplementedException();
			}

			public void UpdateFeatureConnection(
				IDomainProject project,
				int scenarioId,
				int startElementTypeID,
				int startId,
				int stopElementTypeId,
				int stopId)
			{
				// Connection and link-state updates throw.
				throw new NotImplementedException();
			}

			public void RemoveFeatureConnection(
				IDomainProject project,
				int scenarioId,
				int startElementTypeID,
				int startId,
				int stopElementTypeId,
				int stopId)
			{
				throw new NotImplementedException();
			}

			public void RemoveFeatureConnection(
				IDomainProject project,
				int scenarioId,
				int startElementTypeID,
				int startId)
			{
				throw new NotImplementedException();
			}

			public void ShowFeatureConnectionForElementType(
				IDomainProject project,
				int symbologyDefinitionId,
				int startElementTypeID,
				bool showConnections)
			{
				throw new NotImplementedException();
			}

			public void UpdateLinkFeatureControlStructure(
				IDomainProject project,
				int scenarioId,
				int elementTypeId,
				int id,
				LinkControlStructureType controlStructureType)
			{
				throw new NotImplementedException();
			}

			public void RemoveLinkFeatureControlStructure(
				IDomainProject project,
				int scenarioId,
				int elementTypeId,
				int id)
			{
				throw new NotImplementedException();
			}

			public void UpdateLinkFeatureHasCheckValve(
				IDomainProject project,
				int scenarioId,
				int elementTypeId,
				int id,
				bool hasCheckValve)
			{
				throw new NotImplementedException();
			}

			public void UpdateNodeFeatureIsConstituentSource(
				IDomainProject project,
				int scenarioId,
				int elementTypeId,
				int id,
				bool isConstituentSource)
			{
				throw new NotImplementedException();
			}

			public void UpdateFeatureIsControlledElement(
				IDomainProject project,
				int scenarioId,
				int elementTypeId,
				int id,
				bool isControlledElement)
			{
				throw new NotImplementedException();
			}

			public void UpdateLinkFeatureIsClosed(
				IDomainProject project,
				int scenarioId,
				int elementTypeId,
				int id,
				bool isClosed)
			{
				throw new NotImplementedException();
			}

			public void UpdateLinkFeatureIsDiversionLink(
				IDomainProject project,
				int scenarioId,
				int elementTypeId,
				int id,
				bool isDiversionLink)
			{
				throw new NotImplementedException();
			}

			public void SetDirectedNodeDownstreamLinkId(
				IDomainProject project,
				int elementTypeId,
				int id,
				int downstreamLinkId)
			{
				throw new NotImplementedException();
			}

			public void ShowFeatures(
				IDomainProject project,
				int symbologyDefinitionId,
				int elementTypeID,
				bool visible)
			{
				throw new NotImplementedException();
			}

			public void ShowFeaturesLandaVioions(
				IDomainProject project,
				int symbologyDefinitionId,
				int elementTypeID,
				bool visible)
			{
				throw new NotImplementedException();
			}

			/// <summary>
			/// Legends are drawing features and throw in every overload.
			/// </summary>
			public void CreateColorCodingLegend(
				IDomainProject project,
				int elementTypeID,
				int colorCodingDefinitionId,
				string title,
				string description,
				DrawingColor[] colors,
				double[] multipliers,
				string[] values,
				string inrangeOperator,
				string aboverangeOperator,
				bool includeAboveRangeValue)
			{
				throw new NotImplementedException();
			}

			public void CreateColorCodingLegend(
				IDomainProject project,
				int elementTypeID,
				int colorCodingDefinitionId,
				string title,
				string description,
				DrawingColor[] colors,
				double[] multipliers,
				string[] values,
				string inrangeOperator,
				string aboverangeOperator,
				bool includeAboveRangeValue,
				double x,
				double y)
			{
				throw new NotImplementedException();
			}

			public void RemoveColorCodingLegend(
				IDomainProject project,
				int elementTypeID,
				int colorCodingDefinitionId)
			{
				throw new NotImplementedException();
			}

			public void ShowColorCodingLegend(
				IDomainProject project,
				int elementTypeID,
				int colorCodingDefinitionId,
				bool visible)
			{
				throw new NotImplementedException();
			}

			public void CreateContourLegend(
				IDomainProject project,
				int contourDefinitionId,
				string title,
				string description,
				DrawingColor[] colors,
				double[] multipliers,
				string[] values,
				string inrangeOperator)
			{
				throw new NotImplementedException();
			}

			public void RemoveContourLegend(
				IDomainProject project,
				int contourDefinitionId)
			{
				throw new NotImplementedException();
			}

			public void ShowContourLegend(
				IDomainProject project,
				int contourDefinitionId,
				bool visible)
			{
				throw new NotImplementedException();
			}

			public void DisableLayoutToolbar(bool disable)
			{
				throw new NotImplementedException();
			}

			public void CenterOn(
				IDomainProject project,
				int elementTypeID,
				int id,
				double zoom)
			{
				throw new NotImplementedException();
			}

			public void ZoomTo(double zoom)
			{
				// Throws; the zoom probing in GetIModelContexts uses the live feature manager, not
				// this collector.
				throw new NotImplementedException();
			}

			public void ZoomToElementType(
				IDomainProject project,
				int elementTypeID)
			{
				throw new NotImplementedException();
			}

			public void ZoomToElements(
				IDomainProject project,
				SelectionSetItemCollection elements)
			{
				throw new NotImplementedException();
			}

			public double GetCurrentZoom()
			{
				// View queries throw for the same reason as ZoomTo.
				throw new NotImplementedException();
			}

			public void GetCurrentViewWindow(
				out GeometryPoint lowerLeft,
				out GeometryPoint upperRight)
			{
				throw new NotImplementedException();
			}

			public void SetCurrentViewWindow(
				GeometryPoint lowerLeft,
				GeometryPoint upperRight)
			{
				throw new NotImplementedException();
			}

			public bool IsAutoCADObserving()
			{
				throw new NotImplementedException();
			}

			public void SelectElements(
				IDomainProject project,
				SelectionSetItemCollection aelements,
				bool clearSelection)
			{
				throw new NotImplementedException();
			}

			public void DoSmartActiveTopologySelection(
				IMultipleSelectEx amultipleSelectEx,
				IDomainManager domainManager)
			{
				throw new NotImplementedException();
			}

			public void UpdateZoomDependentVisibility(
				IDomainProject project,
				int symbologyDefinitionId,
				int elementTypeID,
				bool zoomDependentVisibilityEnabled,
				double minimumZoomThreshold,
				double maximumZoomThreshold)
			{
				// Zoom-dependent visibility updates throw; the thresholds are read from the
				// symbology elements when descriptors are built.
				throw new NotImplementedException();
			}

			public void UpdateZoomDependentVisibilityMinimum(
				IDomainProject project,
				int symbologyDefinitionId,
				int elementTypeID,
				double minimumZoomThreshold)
			{
				throw new NotImplementedException();
			}

			public void UpdateZoomDependentVisibilityMaximum(
				IDomainProject project,
				int symbologyDefinitionId,
				int elementTypeID,
				double maximumZoomThreshold)
			{
				throw new NotImplementedException();
			}

			public void UpdateSubObjectZoomDependentVisibility(
				IDomainProject project,
				int symbologyDefinitionId,
				int elementTypeID,
				SubDrawingObject subObject,
				bool zoomDependentVisibilityEnabled,
				double minimumZoomThreshold,
				double maximumZoomThreshold)
			{
				throw new NotImplementedException();
			}

			public HmIDCollection ExecuteDrawingQuery(
				DrawingQueryType drawingQueryType,
				IDomainProject project,
				NumericPresentationManager numericPresentationManager,
				IQueryParameter[] queryParameters,
				IMessageHandler messageHandler,
				IProgressIndicator progressIndicator,
				out string errorMessage)
			{
				// Drawing queries throw.
				throw new NotImplementedException();
			}

			public void UpdateContourLines(
				IDomainProject project,
				int scenarioId,
				int contourId,
				GeometryPoint[] points,
				int[] lengths,
				DrawingColor[] colors,
				double lineWeight)
			{
				// Contour drawing and export are not supported in any overload.
				throw new NotImplementedException();
			}

			public void UpdateContourLines(
				IDomainProject project,
				int scenarioId,
				int contourId,
				ContourDefinitionDrawingData contourDefinitionDrawingData)
			{
				throw new NotImplementedException();
			}

			public void ShowContourLines(
				IDomainProject project,
				int contourId,
				bool visible)
			{
				throw new NotImplementedException();
			}

			public void RemoveContourLines(
				IDomainProject project,
				int contourId)
			{
				throw new NotImplementedException();
			}

			public void SwapContourLinesOrder(
				IDomainProject project,
				int contourId1,
				int contourId2)
			{
				throw new NotImplementedException();
			}

			public bool ExportContourLines(
				IDomainProject project,
				int contourId,
				GeometryPoint[] points,
				int[] lengths,
				DrawingColor[] colors,
				double[] zValues,
				int[] indexContourIndices,
				double lineWeight,
				NumericFormatter xyFormatter,
				NumericFormatter zFormatter)
			{
				throw new NotImplementedException();
			}

			public bool ExportContourLines(
				IDomainProject project,
				int contourId,
				ContourDefinitionDrawingData contourDefinitionDrawingData,
				double[] zValues,
				NumericFormatter xyFormatter,
				NumericFormatter zFormatter)
			{
				throw new NotImplementedException();
			}

			public bool ExportContourLinesToShapefile(
				string filename,
				ContourDefinitionDrawingData contourDefinitionDrawingData,
				double[] zValues,
				NumericFormatter xyFormatter,
				NumericFormatter zFormatter)
			{
				throw new NotImplementedException();
			}

			public bool ExportContourLinesToDXF(
				string filename,
				ContourDefinitionDrawingData contourDefinitionDrawingData,
				double[] zValues,
				NumericFormatter xyFormatter,
				NumericFormatter zFormatter)
			{
				throw new NotImplementedException();
			}

			public void UpdateAfterDraw(
				IDomainProject project,
				int id,
				GeometryPoint[] pointGeometry,
				DrawingColor[] pointColors,
				float pointSize,
				GeometryPoint[] polylineGeometry,
				int[] polylineLengths,
				DrawingColor[] polylineColors,
				float polylineWidth,
				GeometryPoint[] polygonGeometry,
				int[] polygonLengths,
				DrawingColor[] polygonColors,
				float polygonWidth,
				GeometryPoint[] stippledLineGeometry,
				int[] stippledLineLengths,
				DrawingColor[] stippledLineColors,
				float stippledLineWidth,
				AfterDrawCustomShapeType[] customShapeType,
				GeometryPoint[] customShapeGeometry,
				int[] customShapeLength,
				DrawingColor[] customShapeColor,
				float[] customShapeThickness,
				double[] customShapeScaleX,
				double[] customShapeScaleY)
			{
				// After-draw overlays throw in every overload.
				throw new NotImplementedException();
			}

			public void UpdateAfterDraw(
				IDomainProject project,
				int id,
				GeometryPoint[] pointGeometry,
				DrawingColor[] pointColors,
				GeometryPoint[] polylineGeometry,
				int[] polylineLengths,
				DrawingColor[] polylineColors,
				GeometryPoint[] polygonGeometry,
				int[] polygonLengths,
				DrawingColor[] polygonColors)
			{
				throw new NotImplementedException();
			}

			public void UpdateAfterDraw(
				IDomainProject project,
				int id,
				AfterDrawDrawingData afterDrawDrawingData)
			{
				throw new NotImplementedException();
			}

			public void RemoveAfterDraw(
				IDomainProject project,
				int id)
			{
				throw new NotImplementedException();
			}

			public bool IsAfterDrawEnabled(
				IDomainProject project,
				int id)
			{
				throw new NotImplementedException();
			}

			public void SetDrawingStylesForAllLayers(
				IDomainProject project,
				int symbologyDefinitionId,
				SymbolStyle drawingStyle)
			{
				throw new NotImplementedException();
			}
			/// <summary>
			/// Selection state changes and queries throw.
			/// </summary>
			public void InvertSelection(IDomainProject project)
			{
				throw new NotImplementedException();
			}

			public SelectionState GetSelectionState(IDomainProject project)
			{
				throw new NotImplementedException();
			}

			public void InsertDXFFileInDrawing(
				IDomainProject project,
				int profileId,
				string fileName,
				GeometryPoint lowerLeftBasePoint)
			{
				// Inserting drawing files or background files throws.
				throw new NotImplementedException();
			}

			public void AddBackgroundFile(
				IDomainProject project,
				string fileName)
			{
				throw new NotImplementedException();
			}

			public void NotifyUndoManagerReset(IDomainProject project)
			{
				throw new NotImplementedException();
			}

			public void GetScenariosInUse(
				IDomainProject project,
				out int[] scenarioIds)
			{
				// Usage queries for scenarios and symbology definitions throw.
				throw new NotImplementedException();
			}

			public void GetSymbologyDefinitionsInUse(
				IMappingProject project,
				out int[] symbologyDefinitionIds)
			{
				throw new NotImplementedException();
			}

			public void GetScenarioSymbologyDefinitionPairsInUse(
				IMappingProject project,
				out GenericPair<int, int>[] scenarioSymbologyDefinitionPairs)
			{
				throw new NotImplementedException();
			}
			public bool IsSwitchingViews
			{
				get
				{
					// Throws when read.
					throw new NotImplementedException();
				}
			}
			public int GetSelectedElementIdentifiers(IDomainProject project, out ElementIdentifier[] elementIdentifiers)
			{
				// Throws; ExecuteImpl reads the selection from the live feature manager instead.
				throw new NotImplementedException();
			}
			public bool HasDrawingOptionsSupport
			{
				get
				{
					// Capability flags throw when read, so any code that probes them on this
					// collector fails.
					throw new NotImplementedException();
				}
			}

			public bool HasExtendedGlobalOptionsSupport
			{
				get
				{
					throw new NotImplementedException();
				}
			}

			public bool HasGeoDatabaseSupport
			{
				get
				{
					throw new NotImplementedException();
				}
			}

			public bool HasProjectWiseSupport
			{
				get
				{
					throw new NotImplementedException();
				}
			}

			public bool HasSupportForAnnotationSync
			{
				get
				{
					throw new NotImplementedException();
				}
			}

			public bool HasSupportForBoxedAnnotation
			{
				get
				{
					throw new NotImplementedException();
				}
			}

			public bool HasSupportForContourExportToNativeFormat
			{
				get
				{
					throw new NotImplementedException();
				}
			}

			public bool HasSupportForContourPreview
			{
				get
				{
					throw new NotImplementedException();
				}
			}

			public bool HasSupportForGradiantAfterDraw
			{
				get
				{
					throw new NotImplementedException();
				}
			}

			public bool HasSupportForImportingIntoNewProject
			{
				get
				{
					throw new NotImplementedException();
				}
			}

			public bool HasSupportForInsertingDXFInDrawing
			{
				get
				{
					throw new NotImplementedException();
				}
			}

			public bool HasSupportForMultipleViewIndependence
			{
				get
				{
					throw new NotImplementedException();
				}
			}

			public bool HasSupportForVariousDrawingStyles
			{
				get
				{
					throw new NotImplementedException();
				}
			}
			public PlatformType PlatformType
			{
				// The one platform-style member that answers, returning the constant from
				// BaseFeatureManager.
				get { return BaseFeatureManager.OpenGLPlatformType; }
			}

			public bool RequiresNullForMarshallingStrings
			{
				get
				{
					// Throws when read, like the capability flags above.
					throw new NotImplementedException();
				}
			}

			public bool ShouldManuallyLoadBentleyDlls
			{
				get
				{
					throw new NotImplementedException();
				}
			}

			public bool ShouldNotifyPlatformOfElementSymbologyUndo
			{
				get
				{
					throw new NotImplementedException();
				}
			}

			#endregion

			#region ISelectedElementsProvider Members

			public void AddToSelection(
				HmIDCollection ids,
				IDomainProject project)
			{
				// Selection provider members all throw.
				throw new NotImplementedException();
			}

			public void AddToSelection(
				SelectionSetItemCollection ssItems,
				IDomainProject project)
			{
				throw new NotImplementedException();
			}

			public void AddToSelection(
				int domainElementTypeID,
				HmIDCollection ids,
				IDomainProject project)
			{
				throw new NotImplementedException();
			}

			public void CreateSelection(
				SelectionSetItemCollection ssItems,
				IDomainProject project)
			{
				throw new NotImplementedException();
			}

			public void CreateSelection(
				int domainElementTypeID,
				HmIDCollection ids,
				IDomainProject project)
			{
				throw new NotImplementedException();
			}

			public void RemoveFromSelection(
				SelectionSetItemCollection ssItems,
				IDomainProject project)
			{
				throw new NotImplementedException();
			}

			public void RemoveFromSelection(
				int domainElementTypeID,
				HmIDCollection ids,
				IDomainProject project)
			{
				throw new NotImplementedException();
			}

			public void SelectInCurrentSelection(
				ref SelectionSetItemCollection ssItems,
				IDomainProject project)
			{
				throw new NotImplementedException();
			}

			public void SelectInCurrentSelection(
				int domainElementTypeID,
				HmIDCollection ids,
				IDomainProject project)
			{
				throw new NotImplementedException();
			}

			#endregion

			#region IFeatureTransactionManager Members

			public virtual void BeginUpdateFeatures(
				IDomainProject project)
			{
				// A second Begin without an End only writes a caution trace and leaves the flag
				// set.
				if (IsUpdateFeaturesActive())
					TraceLibrary.WriteLine(HmTraceLevel.Caution, this, "BeginUpdateFeatures", "Unexpected call to BeginUpdateFeatures when IsUpdateFeaturesActive");

				m_isUpdateFeaturesActive = true;
			}

			public virtual void EndUpdateFeatures(
				IDomainProject project,
				bool refresh)
			{
				// Clears the flag unconditionally, so one End closes the session however many
				// Begin calls came before.
				m_isUpdateFeaturesActive = false;
			}

			public bool IsUpdateFeaturesActive()
			{
				return m_isUpdateFeaturesActive;
			}

			#endregion
		}
	}
}
