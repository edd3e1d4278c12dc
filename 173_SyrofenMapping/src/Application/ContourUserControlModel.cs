/*
 * Maintains a list of contour definitions for a docking panel and turns each one into contour
 * lines, legends and exported files. Contour generation runs through GetContourData. It reads the
 * definition's field values for one scenario and collects TIN points from the element types a
 * delegate supplies, filtered by selection set. It then builds a TIN and a contour with
 * SurfaceModelingLibrary, copies out the vertices, per-line point counts and integer levels, and
 * deletes both library objects. Levels become z values, colors and index-line labels, which are
 * packed into a ContourDefinitionDrawingData and handed to the feature manager to draw or export.
 * The constructor subscribes to scenario changes, and Dispose removes that handler.
 */
#region Namespaces

using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.SurfaceModeling;

#endregion

namespace Syrofen.Mapping.Application
{
	/// <summary>
	/// Panel model for contour definitions. Refreshing, exporting and legend creation all act on
	/// the list-view editor model's elements, usually on its CurrentElement.
	/// </summary>
	public class ContourUserControlModel : SyrofenDockingUserControlModel
	{
		private IFeatureManager                               m_featureManager;
		private ContourDefinitionListViewEditorModel          m_contourDefinitionListViewEditorModel;
		/// <summary>
		/// Passed unchanged, with the next field, to the property-grid editor model built for the
		/// selected definition.
		/// </summary>
		private InitializeFieldsDelegate                      m_fieldsInitializingDelegate;
		private InitializeFieldsList                          m_initializeFieldsList;
		/// <summary>
		/// Supplies the IContourElementType array that TIN points are collected from. When it is
		/// null, GetContourData and CreateContourTin return false, so nothing is drawn or exported.
		/// </summary>
		private GetContourElementTypesDelegate                m_getContourElementTypes;
		/// <summary>
		/// A level counts as an index line when the absolute IEEERemainder of the level by
		/// IndexIncrement/Increment is at most this value. The tolerance absorbs floating-point
		/// error in non-integer ratios.
		/// </summary>
		private const double                                  INDEX_INCREMENT_REMAINDER_TOLERANCE = 0.001;
		/// <summary>
		/// Passed with the next constant to CreateCatmullRomContour, and only when the definition
		/// has SmoothContours set.
		/// </summary>
		private const double                                  DEFAULT_DISTANCE_FACTOR = 11.0;
		private const double                                  DEFAULT_NUMBER_OF_CURVE_POINTS = 5.0;
		/// <summary>
		/// Added to the definition's TinID to give the tip window its own TIN id. For example,
		/// TinID 7 becomes 1007, so it never collides with the TIN that GetContourData creates and
		/// deletes under TinID.
		/// </summary>
		private const int                                     CONTOUR_TIP_WINDOW_TIN_ID_OFFSET = 1000;

		/// <summary>
		/// Stores the collaborators and subscribes to ScenarioChanged. The subscription stays live
		/// until Dispose runs DisposeEvents.
		/// </summary>
		public ContourUserControlModel(IDomainApplicationModel domainApplicationModel,
			IFeatureManager                                    featureManager,
			InitializeFieldsDelegate                           fieldsInitializingDelegate,
			InitializeFieldsList                               initializeFieldsList,
			GetContourElementTypesDelegate                     getContourElementTypes) 
			: base("ContourUserControlModel", domainApplicationModel)
		{
			m_featureManager              = featureManager;
			m_fieldsInitializingDelegate  = fieldsInitializingDelegate;
			m_initializeFieldsList        = initializeFieldsList;
			m_getContourElementTypes      = getContourElementTypes;

			InitializeEvents();
		}

		#region Public Properties

		public object                                         OwnerWindow
		{
			get { return ApplicationModel.UserInterface.OwnerWindow; }
		}

		public ContourDefinitionListViewEditorModel  ContourDefinitionListViewEditorModel
		{
			get 
			{ 
				// Created on first access and then reused, so every method below works on the same
				// list of definitions and the same current element.
				if (m_contourDefinitionListViewEditorModel == null)
				{
					// Passes a RefreshContours overload as the callback, so edits made through the
					// list model can trigger a contour refresh from here.
					m_contourDefinitionListViewEditorModel = new ContourDefinitionListViewEditorModel(null, null, ProjectEventChannel, FeatureManager, new RefreshContourDefinitionDelegate(this.RefreshContours));
				}
				return m_contourDefinitionListViewEditorModel; 
			}
		}
		public bool                                  IncludeNativeExport
		{
			get
			{ 
				return FeatureManager.HasSupportForContourExportToNativeFormat;
			}
		}
		public bool                                  IsMicrostationPlatform
		{
			get
			{ 
				return FeatureManager.PlatformType == PlatformType.Microstation;
			}
		}
		public bool                                  IsAutoCADPlatform
		{
			get
			{ 
				return FeatureManager.PlatformType == PlatformType.AutoCAD;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns a property-grid model for the selected definition, or null when no definition is
		/// selected.
		/// </summary>
		public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			if (ContourDefinitionListViewEditorModel.CurrentElement != null)
			{
				return new ContourDefinitionSingleElementPropertyGridEditorModel(
					ContourDefinitionListViewEditorModel.CurrentElement,
					DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
					((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet,
					m_fieldsInitializingDelegate,
					m_initializeFieldsList);
			}

			return null;
		}

		/// <summary>
		/// Hook for derived models. Its result is handed to each element type's SetSupportData
		/// before TIN points are collected; the base returns null.
		/// </summary>
		protected virtual object GetContourElementTypeSupportData(IDomainProject domainProject)
		{
			return null;
		}

		public override void HandleProjectChanged(ProjectEventArgs e)
		{

		}

		public override void HandleProjectClosed(ProjectEventArgs e)
		{
		}

		/// <summary>
		/// On open, contours are refreshed only when the user option AutoRefresh is on. Legends
		/// flagged as created are rebuilt either way.
		/// </summary>
		public override void HandleProjectOpened(ProjectEventArgs e)
		{
			if (AutoRefresh == true)
			{
				int[] scenarioIds;
				// Scenarios are taken from the project being opened, and the event args are passed
				// down so the drawing goes to that project and not to the current one.
				FeatureManager.GetScenariosInUse((IDomainProject)e.Project, out scenarioIds);
				RefreshAllContours(false, scenarioIds, e);
			}

			RebuildContourLegends((IDomainProject)e.Project);
		}

		/// <summary>
		/// Base disposal runs first, then the ScenarioChanged handler is removed.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();

			DisposeEvents();
		}

		private IFeatureManager              FeatureManager
		{
			get
			{
				return m_featureManager;
			}
		}

		private bool                         AutoRefresh
		{
			get
			{
				return ((IGraphicalGlobalUserOptions)DomainApplicationModel.UserOptions).AutoRefresh;
			}
		}
		private GetContourElementTypesDelegate GetContourElementTypes
		{
			get
			{
				return m_getContourElementTypes;
			}
		}

		/// <summary>
		/// After the list model moves the selection up, Position is its new index, so the element
		/// it traded places with now sits at Position + 1. The same two ContourIDs are swapped in
		/// the feature manager so the drawing order follows the list. Returns the new position, or
		/// -1 when nothing moved.
		/// </summary>
		public int                           ShiftElementUp()
		{
			if(ContourDefinitionListViewEditorModel.ShiftElementUp() == true)
			{
				int position = ContourDefinitionListViewEditorModel.Position;
				ContourDefinition currentElement = (ContourDefinition)(ContourDefinitionListViewEditorModel.Elements[position]);
				int currentElementId = currentElement.ContourID;
				ContourDefinition otherElement = (ContourDefinition)(ContourDefinitionListViewEditorModel.Elements[position + 1]);
				int otherElementId = otherElement.ContourID;

				FeatureManager.SwapContourLinesOrder((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, currentElementId, otherElementId);

				return position;
			}

			return -1;
		}

		/// <summary>
		/// Mirror of ShiftElementUp: after moving down, the element it traded places with sits at
		/// Position - 1. Returns the new position or -1.
		/// </summary>
		public int                           ShiftElementDown()
		{
			if (ContourDefinitionListViewEditorModel.ShiftElementDown() == true)
			{
				int position = ContourDefinitionListViewEditorModel.Position;
				ContourDefinition currentElement = (ContourDefinition)(ContourDefinitionListViewEditorModel.Elements[position]);
				int currentElementId = currentElement.ContourID;
				ContourDefinition otherElement = (ContourDefinition)(ContourDefinitionListViewEditorModel.Elements[position - 1]);
				int otherElementId = otherElement.ContourID;

				FeatureManager.SwapContourLinesOrder((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, currentElementId, otherElementId);

				return position;
			}

			return -1;
		}

		public void                          UpdateManager(ContourDefinition contourDefinition)
		{
			ContourDefinitionListViewEditorModel.UpdateManager(contourDefinition);
		}

		public ContourDefinitionEditorFormModel  NewContourDefinitionEditorFormModel()
		{
			return new ContourDefinitionEditorFormModel(DomainApplicationModel, ContourDefinitionListViewEditorModel.CurrentElement);
		}

		/// <summary>
		/// Does nothing when no definition is selected. For a hidden definition it shows an info
		/// message instead of creating a legend.
		/// </summary>
		public void                          CreateContourLegend()
		{
			ContourDefinition contourDefinition = ContourDefinitionListViewEditorModel.CurrentElement;
			if (contourDefinition == null)
			{
				return;
			}

			if (contourDefinition.Visible == false)
			{
				MessageBoxLibrary.ShowInfo(ApplicationModel.UserInterface.OwnerWindow as IWin32Window,
					TextManager.Current["contourDefinitionNeedsToBeOnToInsertLegend"], ApplicationModel.Description.LabelShort);
				return;
			}

			CreateContourLegend(contourDefinition);
		}

		/// <summary>
		/// Clears CreatedContourLegend so that RebuildContourLegends does not recreate this legend
		/// the next time a project opens.
		/// </summary>
		public void                          RemoveContourLegend()
		{
			ContourDefinition contourDefinition = ContourDefinitionListViewEditorModel.CurrentElement;
			if (contourDefinition == null)
			{
				return;
			}

			FeatureManager.RemoveContourLegend((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, contourDefinition.ContourID);
			contourDefinition.CreatedContourLegend = false;
		}

		/// <summary>
		/// Opens the tip window for the active scenario of the current project.
		/// </summary>
		public void                          CreateContourTipWindow()
		{
			CreateContourTipWindow(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.ActiveScenarioID);
		}

		/// <summary>
		/// Builds a TIN from the selected definition's values under an offset id and shows a tip
		/// window whose model reads that TIN id. It then starts mouse-move tracking through the
		/// feature manager with the same ContourMouseMove instance. This TIN is not deleted here.
		/// </summary>
		public void                          CreateContourTipWindow(int scenarioId)
		{
			ContourDefinition contourDefinition = ContourDefinitionListViewEditorModel.CurrentElement;
			if (contourDefinition == null)
			{
				return;
			}

			// For example, TinID 3 gives tin id 1003.
			int tinId = contourDefinition.TinID + CONTOUR_TIP_WINDOW_TIN_ID_OFFSET;

			CreateContourTin(contourDefinition, tinId, scenarioId);

			IMouseMove mouseMove = new ContourMouseMove();

			ContourTipWindowFormModel contourTipWindowFormModel = 
				new ContourTipWindowFormModel(ApplicationModel, contourDefinition, (IMouseMoveEx)mouseMove, tinId);

			ContourTipWindowForm f = new ContourTipWindowForm(contourTipWindowFormModel);
			FormLibrary.Show(f, ApplicationModel.UserInterface.OwnerWindow, System.Windows.Forms.FormStartPosition.WindowsDefaultLocation);

			FeatureManager.DoMouseMove(mouseMove, false, "Contour Parameter");
		}

		public PlatformType                  GetPlatformType()
		{
			return FeatureManager.PlatformType;
		}

		/// <summary>
		/// Refreshes only the selected definition, once for each scenario the feature manager
		/// reports as in use.
		/// </summary>
		public void                          RefreshContours()
		{
			int[] scenarioIds;
			FeatureManager.GetScenariosInUse((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, out scenarioIds);

			RefreshContours(scenarioIds);
		}

		/// <summary>
		/// Each scenario gets its own progress form, because showDelayIndicator is true.
		/// includeInvisible is false, so a hidden selected definition does nothing. An empty
		/// scenarioIds array also does nothing.
		/// </summary>
		public void                          RefreshContours(int[] scenarioIds)
		{
			ContourDefinition contourDefinition = ContourDefinitionListViewEditorModel.CurrentElement;
			if (contourDefinition == null)
			{
				return;
			}

			for (int i = 0;  i < scenarioIds.Length;  ++i)
			{
				RefreshContours(contourDefinition, true, false, scenarioIds[i], null);
			}
		}

		/// <summary>
		/// Refreshes every definition for the scenarios in use, drawing into the current project.
		/// </summary>
		public void                          RefreshAllContours(bool includeInvisible)
		{
			int[] scenarioIds;
			FeatureManager.GetScenariosInUse((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, out scenarioIds);
			RefreshAllContours(includeInvisible, scenarioIds);
		}

		/// <summary>
		/// Shows a single progress form around the whole loop, and the inner calls pass
		/// showDelayIndicator false so no nested forms appear. DoEvents lets the form paint before
		/// the blocking work starts and repaint the owner after it closes. A null or empty list
		/// returns before any form is shown.
		/// </summary>
		private void                          RefreshAllContours(bool includeInvisible, int[] scenarioIds, ProjectEventArgs projectEventArgs)
		{
			IList contourDefinitionList = ContourDefinitionListViewEditorModel.Elements;
			if (contourDefinitionList == null || contourDefinitionList.Count == 0)
			{
				return;
			}

			DelayIndicatorForm delayIndicatorForm = new DelayIndicatorForm(TextManager.Current["hma.RefreshContoursProgressLabel"]);
			FormLibrary.Show(delayIndicatorForm, OwnerWindow);
			System.Windows.Forms.Application.DoEvents();

			// The loop runs definitions outer and scenarios inner. With 3 definitions and 2
			// scenarios, RefreshContours runs 6 times, and hidden definitions return early unless
			// includeInvisible is set.
			for (int i = 0; i < contourDefinitionList.Count; ++i)
			{
				ContourDefinition contourDefinition = (ContourDefinition)(contourDefinitionList[i]);
				for (int j = 0; j < scenarioIds.Length; j++)
				{
					RefreshContours(contourDefinition, false, includeInvisible, scenarioIds[j], projectEventArgs);
				}
			}

			delayIndicatorForm.Close();
			delayIndicatorForm.Dispose();
			delayIndicatorForm = null;
			System.Windows.Forms.Application.DoEvents();
		}

		/// <summary>
		/// With no event args, RefreshContours draws into the current project.
		/// </summary>
		public void                          RefreshAllContours(bool includeInvisible, int[] scenarioIds)
		{
			RefreshAllContours(includeInvisible, scenarioIds, null);
		}

		/// <summary>
		/// Exports the selected definition's lines for the active scenario. A definition must be
		/// selected, since its ContourField is read before any check. Only geometry and line weight
		/// are sent: line colors are null and no labels are built. If GetContourData fails, no file
		/// is written, and the progress form closes in the finally block even when the export
		/// throws.
		/// </summary>
		public void ExportContourToShapefile(string fileName)
		{
			int scenarioId = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).ScenarioManager.ActiveScenarioID;
			ContourDefinition contourDefinition = ContourDefinitionListViewEditorModel.CurrentElement;

			NumericFormatter zNumericFormatter = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)];
			NumericFormatter nfoNumericFormatter = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[contourDefinition.ContourField.FieldType.NumericFormatterName];
			// Contour z values are computed in the field's working unit when the field is
			// unitized. Otherwise the display unit is used, which makes the later conversion to
			// display units a no-op.
			Unit workingUnit = (contourDefinition.ContourField is IUnitizedField) ? Unit.FromIndex(((IUnitizedField)contourDefinition.ContourField).WorkingUnitIndex) : nfoNumericFormatter.DisplayUnit;

			DelayIndicatorForm progressForm = null;

			try
			{
				progressForm = StartAnimation(TextManager.Current["hma.ExportContourToShapefile"]);

				GeometryPoint[] vertexArray = null;
				int[] lengthArray = null;
				int[] levelArray = null;

				if (GetContourData(contourDefinition, scenarioId, out levelArray, out vertexArray, out lengthArray))
				{
					ContourDefinitionDrawingData contourDefinitionDrawingData = new ContourDefinitionDrawingData();
					contourDefinitionDrawingData.SetLineData(vertexArray, lengthArray, null, contourDefinition.LineWeight);

					double[] zValueArray = GetZValuesOfContourLines(contourDefinition, levelArray, nfoNumericFormatter.DisplayUnit, workingUnit);

					FeatureManager.ExportContourLinesToShapefile(fileName, contourDefinitionDrawingData, zValueArray, zNumericFormatter, nfoNumericFormatter);
				}
			}
			finally
			{
				StopAnimation(progressForm);
			}
		}

		/// <summary>
		/// Same flow as the shapefile export, but it also sends per-line colors and labels drawn on
		/// index lines, scaled by LabelHeightMultiplier.
		/// </summary>
		public void ExportContourToDXF(string fileName)
		{
			int scenarioId = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).ScenarioManager.ActiveScenarioID;
			ContourDefinition contourDefinition = ContourDefinitionListViewEditorModel.CurrentElement;

			NumericFormatter zNumericFormatter = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)];
			NumericFormatter nfoNumericFormatter = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[contourDefinition.ContourField.FieldType.NumericFormatterName];
			Unit workingUnit = (contourDefinition.ContourField is IUnitizedField) ? Unit.FromIndex(((IUnitizedField)contourDefinition.ContourField).WorkingUnitIndex) : nfoNumericFormatter.DisplayUnit;

			DelayIndicatorForm progressForm = null;

			try
			{
				progressForm = StartAnimation(TextManager.Current["hma.ExportContourToDXF"]);

				GeometryPoint[] lineVertexArray = null;
				int[] lineLengthArray = null;
				int[] levelArray = null;
				GeometryPoint[] labelLocationArray = null;
				char[] labelCharacterArray = null;
				int[] labelLengthArray = null;
				DrawingColor[] lineColorArray = null;
				DrawingColor[] labelColorArray = null;

				if (GetContourData(contourDefinition, scenarioId, out levelArray, out lineVertexArray, out lineLengthArray))
				{
					double[] zValueArray = GetZValuesOfContourLines(contourDefinition, levelArray, nfoNumericFormatter.DisplayUnit, workingUnit);
					lineColorArray =  GetContourLineColors(contourDefinition, levelArray);
					int[] indexedLineIndexArray = GetContourIndexLineIndices(contourDefinition, levelArray);

					GetContourLabelData(contourDefinition, levelArray, lineVertexArray, lineLengthArray, lineColorArray, out labelLocationArray, out labelCharacterArray, out labelLengthArray, out labelColorArray);

					ContourDefinitionDrawingData drawingData = new ContourDefinitionDrawingData();
					drawingData.SetLineData(lineVertexArray, lineLengthArray, lineColorArray, contourDefinition.LineWeight);
					drawingData.SetLabelData(labelLocationArray, labelCharacterArray, labelLengthArray, labelColorArray, contourDefinition.LabelHeightMultiplier);

					FeatureManager.ExportContourLinesToDXF(fileName, drawingData, zValueArray, zNumericFormatter, nfoNumericFormatter);
				}
			}
			finally
			{
				StopAnimation(progressForm);
			}
		}

		/// <summary>
		/// Gathers all drawing data while the progress form is up, then closes the form before
		/// handing the data to the feature manager under the definition's ContourID in the current
		/// project. exportContour carries the success of GetContourData out of the try block.
		/// </summary>
		public void ExportContourToNativeFormat()
		{
			int scenarioId = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).ScenarioManager.ActiveScenarioID;
			ContourDefinition contourDefinition = ContourDefinitionListViewEditorModel.CurrentElement;

			NumericFormatter zNumericFormatter = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)];
			NumericFormatter nfoNumericFormatter = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[contourDefinition.ContourField.FieldType.NumericFormatterName];
			Unit workingUnit = (contourDefinition.ContourField is IUnitizedField) ? Unit.FromIndex(((IUnitizedField)contourDefinition.ContourField).WorkingUnitIndex) : nfoNumericFormatter.DisplayUnit;

			DelayIndicatorForm progressForm = null;
			bool exportContour = false;
			GeometryPoint[] lineVertexArray = null;
			int[] lineLengthArray = null;
			int[] levelArray = null;
			double[] zValueArray = null;
			DrawingColor[] lineColorArray = null;
			int[] contourIndexLineIndexArray = null;
			GeometryPoint[] labelLocationArray = null;
			char[] labelCharacterArray = null;
			int[] labelLengthArray = null;
			DrawingColor[] labelColorArray = null;
			PointStruct[] pointArray = null;

			try
			{
				progressForm = StartAnimation(TextManager.Current["hma.RetrievingContourData"]);

				// This overload also returns the TIN points. They are not used further in this
				// method.
				if (GetContourData(contourDefinition, scenarioId, out levelArray, out lineVertexArray, out lineLengthArray, out pointArray))
				{
					lineColorArray = GetContourLineColors(contourDefinition, levelArray);
					zValueArray = GetZValuesOfContourLines(contourDefinition, levelArray, nfoNumericFormatter.DisplayUnit, workingUnit);
					contourIndexLineIndexArray = GetContourIndexLineIndices(contourDefinition, levelArray);
					GetContourLabelData(contourDefinition, levelArray, lineVertexArray, lineLengthArray, lineColorArray, out labelLocationArray, out labelCharacterArray, out labelLengthArray, out labelColorArray);
					
					exportContour = true;
				}
			}
			finally
			{
				StopAnimation(progressForm);
			}

			if (exportContour)
			{
				ContourDefinitionDrawingData drawingData = new ContourDefinitionDrawingData();
				drawingData.SetLineData(lineVertexArray, lineLengthArray, lineColorArray, contourDefinition.LineWeight);
				drawingData.SetLabelData(labelLocationArray, labelCharacterArray, labelLengthArray, labelColorArray, contourDefinition.LabelHeightMultiplier);

				FeatureManager.ExportContourLines((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, contourDefinition.ContourID, drawingData, zValueArray, zNumericFormatter, nfoNumericFormatter);
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Paired with DisposeEvents. Removing a new delegate instance works because delegates
		/// compare equal when their target and method match.
		/// </summary>
		private void                         InitializeEvents()
		{
			DomainApplicationModel.ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
		}

		private void                         DisposeEvents()
		{
			DomainApplicationModel.ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
		}

		/// <summary>
		/// SetCurrent refreshes all visible definitions for the scenarios in use, unless the
		/// feature manager is switching views. AlternativeUpdated refreshes only definitions on
		/// time-variant result fields, and only for the changed scenario. Both require AutoRefresh,
		/// and all other change types are ignored.
		/// </summary>
		private void                         ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
		{
			switch (e.ScenarioChangeType)
			{
				case ScenarioChangeType.SetCurrent:
					if (FeatureManager.IsSwitchingViews == false && AutoRefresh == true)
					{
						RefreshAllContours(false);
					}
					break;
				case ScenarioChangeType.AlternativeUpdated:
					if (AutoRefresh == true)
					{
						RefreshAllTimeVariantContours(false, e.ScenarioId);
					}
					break;
			}
		}

		/// <summary>
		/// ColorByIndex selects index or regular colors; every other color type falls through to
		/// range colors.
		/// </summary>
		private DrawingColor[]    GetContourLineColors(ContourDefinition contourDefinition, int[] levelArray)
		{
			if (contourDefinition.ColorType == ContourDefinition.ContourColorType.ColorByIndex)
			{
				return GetContourLineColorsByIndex(contourDefinition, levelArray);
			}
			else
			{
				return GetContourLineColorsByRange(contourDefinition, levelArray);
			}
		}

		/// <summary>
		/// Converts each level to a z value in the working unit, then into the display unit. For
		/// example, Minimum 100, Increment 5 and level 3 give 115 before conversion.
		/// </summary>
		private double[]          GetZValuesOfContourLines(ContourDefinition contourDefinition, int[] levelArray, Unit displayUnit, Unit workingUnit)
		{
			double[] zValueArray = new double[levelArray.Length];
			for (int i = 0; i < zValueArray.Length; ++i)
			{
				double zValue = GetZValueOfContourLine(contourDefinition, levelArray[i]);
				zValueArray[i] = displayUnit.ConvertFrom(zValue, workingUnit);
			}

			return zValueArray;
		}

		/// <summary>
		/// With IndexIncrement 25 and Increment 5 the ratio is 5. Levels 0, 5, 10 and -5 get
		/// IndexColor, and levels like 3 or 7 get Color. IEEERemainder returns the signed distance
		/// to the nearest multiple, so Abs handles levels on either side of it.
		/// </summary>
		private DrawingColor[]    GetContourLineColorsByIndex(ContourDefinition contourDefinition, int[] levelArray)
		{
			DrawingColor[] drawingColorArray = new DrawingColor[levelArray.Length];

			double indexIncrementRatio = contourDefinition.IndexIncrement / contourDefinition.Increment;

			for (int i = 0; i < drawingColorArray.Length; ++i)
			{
				int contourLevel = levelArray[i];
				
				// Level 0, the line at Minimum, always gets IndexColor. If the ratio is 0,
				// IEEERemainder gives NaN, the tolerance test fails, and level 0 is the only
				// index-colored line.
				if (contourLevel == 0)
				{
					drawingColorArray[i] = contourDefinition.IndexColor;
				}
				else
				{
					double remainder = Math.Abs(Math.IEEERemainder(contourLevel, indexIncrementRatio));
					if (remainder <= INDEX_INCREMENT_REMAINDER_TOLERANCE)
					{
						drawingColorArray[i] = contourDefinition.IndexColor;
					}
					else
					{
						drawingColorArray[i] = contourDefinition.Color;
					}
				}
			}

			return drawingColorArray;
		}

		/// <summary>
		/// Takes the first range in stored order whose Value is at or above the line's z. With
		/// ranges 10, 20 and 30, z 15 takes the 20 range's color. A z above every range, such as
		/// 35, keeps the default DrawingColor(0, 0, 0, 255).
		/// </summary>
		private DrawingColor[]    GetContourLineColorsByRange(ContourDefinition contourDefinition, int[] levelArray)
		{
			DrawingColor[] drawingColorArray = new DrawingColor[levelArray.Length];

			IList colorRangeManagerList = contourDefinition.ColorRangeManager.Elements();

			for (int i = 0; i < drawingColorArray.Length; ++i)
			{
				double zValue = GetZValueOfContourLine(contourDefinition, levelArray[i]);

				drawingColorArray[i] = new DrawingColor(0, 0, 0, 255);

				for (int j = 0; j < colorRangeManagerList.Count; ++j)
				{
					ContourDefinitionColorRange colorRange = (ContourDefinitionColorRange)colorRangeManagerList[j];
					if (zValue <= colorRange.Value)
					{
						// Range colors are stored as ARGB integers and decoded through
						// System.Drawing.Color.
						drawingColorArray[i] = ColorLibrary.ToDrawingColor(System.Drawing.Color.FromArgb(colorRange.Color));
						break;
					}
				}
			}

			return drawingColorArray;
		}

		/// <summary>
		/// Applies the same index-line test as GetContourLineColorsByIndex, but returns positions
		/// in levelArray rather than colors. The positions come out in ascending order, which the
		/// BinarySearch in GetContourLabelData relies on.
		/// </summary>
		private int[]             GetContourIndexLineIndices(ContourDefinition contourDefinition, int[] levelArray)
		{
			Int32Collection indexedLineIndexList = new Int32Collection(levelArray.Length);

			double indexIncrementRatio = contourDefinition.IndexIncrement / contourDefinition.Increment;

			for (int i = 0; i < levelArray.Length; ++i)
			{
				int contourLevel = levelArray[i];
				
				if (contourLevel == 0)
				{
					indexedLineIndexList.Add(i);
				}
				else
				{
					double remainder = Math.Abs(Math.IEEERemainder(contourLevel, indexIncrementRatio));
					if (remainder <= INDEX_INCREMENT_REMAINDER_TOLERANCE)
					{
						indexedLineIndexList.Add(i);
					}
				}
			}

			return indexedLineIndexList.ToArray();
		}

		/// <summary>
		/// Refreshes one definition for each given scenario, each with its own progress form and
		/// skipping it when hidden.
		/// </summary>
		private void                         RefreshContours(ContourDefinition contourDefinition, int[] scenarioIds)
		{
			for (int i = 0; i < scenarioIds.Length; ++i)
			{
				RefreshContours(contourDefinition, true, false, scenarioIds[i], null);
			}
		}

		/// <summary>
		/// Returns false with null outputs when no element-type delegate is set or the definition
		/// has no field. On success the outputs are parallel: levelArray and lengthArray have one
		/// entry per line, and geometryPointArray holds all lines' vertices back to back.
		/// </summary>
		private bool                         GetContourData(ContourDefinition contourDefinition, int scenarioId, out int[] levelArray, out GeometryPoint[] geometryPointArray, out int[] lengthArray, out PointStruct[] pointArray)
		{
			#region Input Validation

			if(GetContourElementTypes == null)
			{
				levelArray = null;
				geometryPointArray = null;
				lengthArray = null;
				pointArray = null;
				return false;
			}

			IDomainField domainField = contourDefinition.ContourField;
			if (domainField == null)
			{
				levelArray = null;
				geometryPointArray = null;
				lengthArray = null;
				pointArray = null;
				return false;
			}

			#endregion

			IDomainDataSet domainDataSet = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;

			// An element field is swapped for the matching alternative field of the alternative
			// the scenario uses for that type, so values come from that scenario.
			if (domainField is IDomainElementField)
			{
				IDomainElementField originalDomainField = (IDomainElementField)domainField;
				IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element(scenarioId);
				int alternativeId = scenario.AlternativeID(originalDomainField.AlternativeType.Id);
				domainField = (IDomainField)domainDataSet.FieldManager.AlternativeField(originalDomainField.Name, originalDomainField.AlternativeType.Id, originalDomainField.DomainElementType.Id, alternativeId);
			}

			IAlternativeField domainFieldAsAlternativeField = domainField as IAlternativeField;

			if (domainFieldAsAlternativeField != null)
			{
				// Pins the alternative field to the scenario's alternative before its values are
				// read below.
				SetAlternativeFieldToScenario(domainFieldAsAlternativeField, scenarioId);
			}

			int contourSelectionSetId = contourDefinition.ContourSelectionSet;
			IHmIDToObjectDictionary originalIdHashtable = null;
			// When the definition's selection set exists, its element ids become keys with null
			// values. The lookup only serves as a membership filter passed to GetTinPoints;
			// without it, element types use all their elements.
			if (domainDataSet.SelectionSetManager.Exists(contourSelectionSetId) == true)
			{
				IField field = domainDataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs");
				HmIDCollection selectionSetIdList = (HmIDCollection)(field.GetValue(contourSelectionSetId));
				originalIdHashtable = new HmIDToObjectHashtable(selectionSetIdList.Count);
				for (int i = 0; i < selectionSetIdList.Count; ++i)
				{
					originalIdHashtable[selectionSetIdList[i]] = null;
				}
			}

			#region Initialize Tin Points

			IHmIDToDoubleDictionary idToValueHashtable;
			if(domainFieldAsAlternativeField != null)
			{
				idToValueHashtable = (IHmIDToDoubleDictionary)domainFieldAsAlternativeField.GetValues();
			}
			else
			{
				idToValueHashtable = (IHmIDToDoubleDictionary)domainField.GetValues();
			}

			IList tinPointList = new ArrayList();
			object supportData = GetContourElementTypeSupportData((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);

			IContourElementType[] contourElementTypeArray = GetContourElementTypes();
			for (int i = 0; i < contourElementTypeArray.Length; ++i)
			{
				contourElementTypeArray[i].SetSupportData(supportData);
				
				// Spot-elevation types take part only when the selection set id is -1 or -3, and
				// isolation-valve types only when it is -2 or -3. Any other id, including a real
				// selection set, skips both kinds.
				if ((contourSelectionSetId != -1 && contourSelectionSetId != -3)
					&& contourElementTypeArray[i].IsSpotElevation == true)
				{
					continue;
				}
				
				if ((contourSelectionSetId != -2 && contourSelectionSetId != -3)
					&& contourElementTypeArray[i].IsIsolationValve == true)
				{
					continue;
				}

				if (originalIdHashtable == null)
				{
					contourElementTypeArray[i].GetTinPoints(domainField, scenarioId, idToValueHashtable, ref tinPointList);
				}
				else
				{
					contourElementTypeArray[i].GetTinPoints(domainField, scenarioId, idToValueHashtable, originalIdHashtable, ref tinPointList);
				}
			}

			// ArrayList.Adapter gives the IList a ToArray(Type), turning the collected points into
			// a PointStruct array. pointArray is assigned here, so it keeps its points even if TIN
			// creation then fails.
			pointArray = (PointStruct[])ArrayList.Adapter(tinPointList).ToArray(typeof(PointStruct));
			int tinId = contourDefinition.TinID;
			// The TIN lives in the surface-modeling library under the definition's TinID until it
			// is deleted further down.
			bool tinCreationSuccessful = SurfaceModelingLibrary.CreateTin(tinId, pointArray);
			if (tinCreationSuccessful == false)
			{
				levelArray = null;
				geometryPointArray = null;
				lengthArray = null;
				return false;
			}

			#endregion

			int contourId = contourDefinition.ContourID;
			bool contourCreationSuccessful;
			// Smoothing selects Catmull-Rom contours with the distance-factor and curve-point
			// constants. Otherwise straight contours are built from Minimum to Maximum at the
			// definition's Increment.
			if (contourDefinition.SmoothContours == true)
			{
				contourCreationSuccessful = SurfaceModelingLibrary.CreateCatmullRomContour(contourId, tinId, contourDefinition.Minimum, contourDefinition.Maximum, contourDefinition.Increment, DEFAULT_DISTANCE_FACTOR, DEFAULT_NUMBER_OF_CURVE_POINTS);		
			}
			else
			{
				contourCreationSuccessful = SurfaceModelingLibrary.CreateContour(contourId, tinId, contourDefinition.Minimum, contourDefinition.Maximum, contourDefinition.Increment);		
			}
			if (contourCreationSuccessful == false)
			{
				// The TIN is deleted when contour creation fails, so a failed call leaves no
				// library object behind.
				SurfaceModelingLibrary.DeleteTin(tinId);
				levelArray = null;
				geometryPointArray = null;
				lengthArray = null;
				return false;
			}

			int numberOfContourLines;
			SurfaceModelingLibrary.GetNumberOfContourLines(contourId, out numberOfContourLines);

			int numberOfPointsInAllContourLines;
			SurfaceModelingLibrary.GetTotalNumberOfPointsInAllContourLines(contourId, out numberOfPointsInAllContourLines);

			lengthArray = new int[numberOfContourLines];
			SurfaceModelingLibrary.GetNumberOfPointsInAllContourLines(contourId, lengthArray);
			ContourPointStruct[] contourPointArray = new ContourPointStruct[numberOfPointsInAllContourLines];
			SurfaceModelingLibrary.GetAllContourLinePoints(contourId, contourPointArray);

			geometryPointArray = new GeometryPoint[numberOfPointsInAllContourLines];
			for (int i = 0; i < numberOfPointsInAllContourLines; ++i)
			{
				// Only X and Y are kept; a line's height comes from its level, not from its
				// points.
				geometryPointArray[i] = new GeometryPoint(contourPointArray[i].X, contourPointArray[i].Y);
			}

			// Each entry is the integer level of a line, with z equal to Minimum plus level times
			// Increment.
			levelArray = new int[numberOfContourLines];
			SurfaceModelingLibrary.GetAllContourLineLevels(contourId, levelArray);

			// Both library objects are deleted so the same ContourID and TinID can be reused on
			// the next call.
			SurfaceModelingLibrary.DeleteContour(contourId);
			SurfaceModelingLibrary.DeleteTin(tinId);

			return true;
		}

		/// <summary>
		/// Convenience overload for callers that do not need the TIN points.
		/// </summary>
		private bool                         GetContourData(ContourDefinition contourDefinition, int scenarioId, out int[] levelArray, out GeometryPoint[] geometryPointArray, out int[] lengthArray)
		{
			PointStruct[] pointArray;
			return GetContourData(contourDefinition, scenarioId, out levelArray, out geometryPointArray, out lengthArray, out pointArray);
		}

		/// <summary>
		/// Walks the lines with a running offset into contourGeometry and adds labels only for
		/// index lines. The text is the line's z formatted in display units. An open line gets two
		/// labels, at its first and last vertex; a closed one gets one. For example, an open
		/// 5-point index line at z 120 that formats as "120" adds characters "120120" with lengths
		/// {3, 3}.
		/// </summary>
		private void                         GetContourLabelData(ContourDefinition contourDefinition, int[] contourLevels, GeometryPoint[] contourGeometry, int[] contourLengths, DrawingColor[] contourColors, out GeometryPoint[] labelLocations, out char[] labelCharacters, out int[] labelLengths, out DrawingColor[] labelColors)
		{
			NumericFormatter numericFormatter = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[contourDefinition.ContourField.FieldType.NumericFormatterName];
			Unit workingUnit = (contourDefinition.ContourField is IUnitizedField) ? Unit.FromIndex(((IUnitizedField)contourDefinition.ContourField).WorkingUnitIndex) : numericFormatter.DisplayUnit;
			double[] zValueArray = GetZValuesOfContourLines(contourDefinition, contourLevels, numericFormatter.DisplayUnit, workingUnit);
			int[] indexedLineIndexArray = GetContourIndexLineIndices(contourDefinition, contourLevels);

			GeometryPointCollection labelLocationList = new GeometryPointCollection();
			CharCollection labelCharacterList = new CharCollection();
			Int32Collection labelLengthList = new Int32Collection();
			DrawingColorCollection labelColorList = new DrawingColorCollection();

			int currentGeometryIndex = 0;
			for (int i = 0; i < contourLengths.Length; ++i)
			{
				int segmentLength = contourLengths[i];

				// we only want to include labels for the indexed contour lines
				if (Array.BinarySearch(indexedLineIndexArray, i) >= 0)
				{
					double zValue = zValueArray[i];
					string label = numericFormatter.StringFromDoubleUnit(zValue, numericFormatter.DisplayUnit);
					// A null or empty formatted value adds no label, but the offset still advances
					// for the line.
					if (label != null && label.Length > 0)
					{
						GeometryPoint startPoint = contourGeometry[currentGeometryIndex];
						GeometryPoint endPoint = contourGeometry[currentGeometryIndex + segmentLength - 1];

						// A line whose first and last vertices compare equal is treated as closed
						// and labelled only once.
						bool closed = (startPoint == endPoint);

						DrawingColor drawingColor = contourColors[i];

						char[] labelCharArray = label.ToCharArray();
						labelLocationList.Add(startPoint);
						labelCharacterList.AddRange(labelCharArray);
						labelLengthList.Add(labelCharArray.Length);
						labelColorList.Add(drawingColor);

						if (closed == false)
						{
							labelLocationList.Add(endPoint);
							labelCharacterList.AddRange(labelCharArray);
							labelLengthList.Add(labelCharArray.Length);
							labelColorList.Add(drawingColor);
						}
					}
				}
				// The offset advances for every line, labelled or not, so it always points at the
				// next line's first vertex.
				currentGeometryIndex += segmentLength;		
			}

			labelLocations = labelLocationList.ToArray();
			labelCharacters = labelCharacterList.ToArray();
			labelLengths = labelLengthList.ToArray();
			labelColors = labelColorList.ToArray();
		}

		/// <summary>
		/// Collects TIN points the same way GetContourData does, but leaves the TIN in the library
		/// under the given id and builds no contour. Returns false when no element types are
		/// available, the definition has no field, or TIN creation fails.
		/// </summary>
		private bool                         CreateContourTin(ContourDefinition contourDefinition, int tinID, int scenarioId)
		{
			#region Initialize Contour Element Types

			if (GetContourElementTypes == null)
			{
				return false;
			}

			#endregion

			#region Input Validation

			IDomainField domainField = contourDefinition.ContourField;
			if (domainField == null)
			{
				return false;
			}

			#endregion

			IDomainDataSet domainDataSet = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;

			int contourSelectionSetId = contourDefinition.ContourSelectionSet;
			IHmIDToObjectDictionary originalIdHashtable = null;
			if (domainDataSet.SelectionSetManager.Exists(contourSelectionSetId) == true)
			{
				IField field = domainDataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs");
				HmIDCollection selectionSetIdList = (HmIDCollection)(field.GetValue(contourSelectionSetId));
				originalIdHashtable = new HmIDToObjectHashtable(selectionSetIdList.Count);
				for (int i = 0; i < selectionSetIdList.Count; ++i)
				{
					originalIdHashtable[selectionSetIdList[i]] = null;
				}
			}

			#region Initialize Tin Points

			// Like GetContourData, this switches to the scenario's alternative field, so values
			// come from the given scenario.
			if (domainField is IDomainElementField)
			{
				IDomainElementField originalDomainField = (IDomainElementField)domainField;
				IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element(scenarioId);
				int alternativeId = scenario.AlternativeID(originalDomainField.AlternativeType.Id);
				domainField = (IDomainField)domainDataSet.FieldManager.AlternativeField(originalDomainField.Name, originalDomainField.AlternativeType.Id, originalDomainField.DomainElementType.Id, alternativeId);
			}

			IAlternativeField domainFieldAsAlternativeField = domainField as IAlternativeField;
			if (domainFieldAsAlternativeField != null)
			{
				SetAlternativeFieldToScenario(domainFieldAsAlternativeField, scenarioId);
			}
			// Values are read through the field itself, after its active alternative has been set
			// to the scenario's.
			IHmIDToDoubleDictionary idToValueHashtable = (IHmIDToDoubleDictionary)domainField.GetValues();

			IList tinPointList = new ArrayList();
			object supportData = GetContourElementTypeSupportData((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);

			IContourElementType[] contourElementTypeArray = GetContourElementTypes();
			for (int i = 0; i < contourElementTypeArray.Length; ++i)
			{
				contourElementTypeArray[i].SetSupportData(supportData);

				// Applies the same selection-set-id rules for spot-elevation and isolation-valve
				// types as GetContourData.
				if ((contourSelectionSetId != -1 && contourSelectionSetId != -3)
					&& contourElementTypeArray[i].IsSpotElevation == true)
				{
					continue;
				}
				
				if ((contourSelectionSetId != -2 && contourSelectionSetId != -3)
					&& contourElementTypeArray[i].IsIsolationValve == true)
				{
					continue;
				}

				if (originalIdHashtable == null)
				{
					contourElementTypeArray[i].GetTinPoints(domainField, scenarioId, idToValueHashtable, ref tinPointList);
				}
				else
				{
					contourElementTypeArray[i].GetTinPoints(domainField, scenarioId, idToValueHashtable, originalIdHashtable, ref tinPointList);
				}
			}

			PointStruct[] pointArray = (PointStruct[])ArrayList.Adapter(tinPointList).ToArray(typeof(PointStruct));
			bool tinCreationSuccessful = SurfaceModelingLibrary.CreateTin(tinID, pointArray);
			if (tinCreationSuccessful == false)
			{
				return false;
			}

			#endregion

			return true;
		}

		/// <summary>
		/// Skips hidden definitions unless includeInvisible is set. It optionally shows its own
		/// progress form, builds lines, colors and labels, and sends them to the feature manager
		/// keyed by scenario and ContourID. If GetContourData fails, UpdateContourLines is not
		/// called for this definition and scenario.
		/// </summary>
		private void                         RefreshContours(ContourDefinition contourDefinition, bool showDelayIndicator, bool includeInvisible, int scenarioId, ProjectEventArgs projectEventArgs = null)
		{
			if (includeInvisible == false && contourDefinition.Visible == false)
			{
				return;
			}

			DelayIndicatorForm progressForm = null;

			if (showDelayIndicator == true)
			{
				progressForm = StartAnimation(TextManager.Current["hma.RefreshContoursProgressLabel"]);
			}

			GeometryPoint[] vertexArray = null;
			int[] lengthArray = null;
			int[] levelArray = null;

			if (GetContourData(contourDefinition, scenarioId, out levelArray, out vertexArray, out lengthArray))
			{
				DrawingColor[] lineColorArray = GetContourLineColors(contourDefinition, levelArray);

				GeometryPoint[] labelLocationArray;
				char[] labelCharacterArray;
				int[] labelLengthArray;
				DrawingColor[] labelColorArray;
				GetContourLabelData(contourDefinition, levelArray, vertexArray, lengthArray, lineColorArray, out labelLocationArray, out labelCharacterArray, out labelLengthArray, out labelColorArray);

				ContourDefinitionDrawingData contourDefinitionDrawingData = new ContourDefinitionDrawingData();
				contourDefinitionDrawingData.SetLineData(vertexArray, lengthArray, lineColorArray, contourDefinition.LineWeight);
				contourDefinitionDrawingData.SetLabelData(labelLocationArray, labelCharacterArray, labelLengthArray, labelColorArray, contourDefinition.LabelHeightMultiplier);

				IProject project;
				// Event args, passed when a project opens, route the drawing to that project and
				// carry its ExtraProperty into the drawing data. Without them, the current project
				// is used.
				if (projectEventArgs != null)
				{
					project = projectEventArgs.Project;
					contourDefinitionDrawingData.ExtraProjectInfoProperty = projectEventArgs.ExtraProperty;
				}
				else
				{
					project = DomainApplicationModel.ProjectManager.CurrentProject;
				}

				FeatureManager.UpdateContourLines((IDomainProject)project, scenarioId, contourDefinition.ContourID, contourDefinitionDrawingData);
			}

			// StopAnimation accepts null, so this also covers the case where no form was shown.
			StopAnimation(progressForm);
		}

		/// <summary>
		/// Used on AlternativeUpdated: refreshes only definitions whose field is a time-variant
		/// result field, each for the one given scenario, with no progress form.
		/// </summary>
		private void                         RefreshAllTimeVariantContours(bool includeInvisible, int scenarioId)
		{
			IList contourDefinitionList = ContourDefinitionListViewEditorModel.Elements;
			if (contourDefinitionList == null || contourDefinitionList.Count == 0)
			{
				return;
			}

			for (int i = 0; i < contourDefinitionList.Count; ++i)
			{
				ContourDefinition contourDefinition = (ContourDefinition)contourDefinitionList[i];

				if (contourDefinition.ContourField != null && contourDefinition.ContourField is IResultTimeVariantField)
				{
					RefreshContours(contourDefinition, false, includeInvisible, scenarioId);
				}
			}
		}

		/// <summary>
		/// Level 0 sits at Minimum, and each level step adds one Increment; for example, Minimum
		/// 50, Increment 2 and level -4 give 42.
		/// </summary>
		private double                       GetZValueOfContourLine(ContourDefinition contourDefinition, int level)
		{
			return contourDefinition.Minimum + (level * contourDefinition.Increment);
		}

		/// <summary>
		/// Shows the form owned by the panel's window. DoEvents lets it paint before the caller
		/// starts its blocking work.
		/// </summary>
		private DelayIndicatorForm           StartAnimation(string taskDescription)
		{
			DelayIndicatorForm delayIndicatorForm = new DelayIndicatorForm(taskDescription);
			FormLibrary.Show(delayIndicatorForm, OwnerWindow);
			System.Windows.Forms.Application.DoEvents();

			return delayIndicatorForm;
		}

		/// <summary>
		/// Null is accepted, so callers can pass a form they never started.
		/// </summary>
		private void                         StopAnimation(DelayIndicatorForm progressForm)
		{
			if (progressForm != null)
			{
				progressForm.Close();
				progressForm.Dispose();
				progressForm = null;
			}
		}

		/// <summary>
		/// Recreates legends for definitions flagged CreatedContourLegend in the given project. The
		/// calls are wrapped in one BeginUpdateFeatures/EndUpdateFeatures pair, which opens only
		/// when the first flagged definition is found, so a project with no flagged legends gets no
		/// update bracket.
		/// </summary>
		private void                         RebuildContourLegends(IDomainProject domainProject)
		{
			if (ContourDefinitionListViewEditorModel.Count > 0)
			{
				bool startedUpdate = false;

				foreach (ContourDefinition contourDefinition in ContourDefinitionListViewEditorModel.Elements)
				{
					if (contourDefinition.CreatedContourLegend == true)
					{
						if (startedUpdate == false)
						{
							FeatureManager.BeginUpdateFeatures(domainProject);
							startedUpdate = true;
						}

						CreateContourLegend(contourDefinition, domainProject);
					}
				}

				if (startedUpdate == true)
				{
					FeatureManager.EndUpdateFeatures(domainProject, false);
				}
			}
		}

		/// <summary>
		/// Builds the legend in the given project, or in the current one when none is given.
		/// ColorByRange gives one entry per range with "&lt;=", matching the
		/// first-range-at-or-above rule used for line colors. Every other color type gives two
		/// entries, Color and IndexColor, with "=".
		/// </summary>
		private void                         CreateContourLegend(ContourDefinition contourDefinition, IDomainProject domainProject = null)
		{
			if (contourDefinition == null)
			{
				return;
			}

			IDomainField contourField = contourDefinition.ContourField;
			IProject legendProject = (domainProject != null) ? domainProject : ((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject;
			NumericFormatter nfoNumericFormatter = legendProject.NumericPresentationManager[contourField.FieldType.NumericFormatterName];

			/* Label */
			string columnHeader = "Legend: " + contourField.Label + " (" + nfoNumericFormatter.DisplayUnitLabel + ")";

			DrawingColor[] colorArray;
			string[] legendTextArray;
			double[] symbolScaleArray;
			string proximityOperatorString;

			switch (contourDefinition.ColorType)
			{
				case ContourDefinition.ContourColorType.ColorByRange:
					Unit storageUnit;
					IUnitizedField unitizedField = contourField as IUnitizedField;
					if (unitizedField != null)
					{
						// Range values are formatted from the field's storage unit, or from the
						// display unit when the field is not unitized.
						storageUnit = Unit.FromIndex(unitizedField.StorageUnitIndex);
					}
					else
					{
						storageUnit = nfoNumericFormatter.DisplayUnit;
					}

					ContourDefinitionColorRangeManager contourDefinitionColorRangeManager = contourDefinition.ColorRangeManager;
					int nColorRanges = contourDefinitionColorRangeManager.Count;

					colorArray = new DrawingColor[nColorRanges];
					legendTextArray = new string[nColorRanges];
					symbolScaleArray = new double[nColorRanges];

					for (int i = 0; i < nColorRanges; ++i)
					{
						// Each range's color is decoded from its stored ARGB integer, and its
						// channels are copied into a DrawingColor.
						ContourDefinitionColorRange contourDefinitionColorRange = (ContourDefinitionColorRange)contourDefinitionColorRangeManager.Elements()[i];
						
						System.Drawing.Color color = System.Drawing.Color.FromArgb(contourDefinitionColorRange.Color);
						colorArray[i] = new DrawingColor(color.R, color.G, color.B, color.A);

						legendTextArray[i] = nfoNumericFormatter.StringFromDoubleUnit(contourDefinitionColorRange.Value, storageUnit);

						symbolScaleArray[i] = 1.0;
					}

					proximityOperatorString = "<=";
					break;
				default:
					colorArray = new DrawingColor[2];
					legendTextArray = new string[2];
					symbolScaleArray = new double[2];

					colorArray[0] = contourDefinition.Color;
					colorArray[1] = contourDefinition.IndexColor;

					legendTextArray[0] = "Color";
					legendTextArray[1] = "Index Color";

					symbolScaleArray[0] = 1.0;
					symbolScaleArray[1] = 1.0;

					proximityOperatorString = "=";
					break;
			}

			// With zero ranges no legend is created or shown, yet the flag below is still set, so
			// RebuildContourLegends will try again on the next project open.
			if (legendTextArray != null && legendTextArray.Length > 0)
			{
				FeatureManager.CreateContourLegend((IDomainProject)legendProject, contourDefinition.ContourID, contourDefinition.Label, columnHeader, colorArray, symbolScaleArray, legendTextArray, proximityOperatorString);

				/* Show or hide the legend */
				FeatureManager.ShowContourLegend((IDomainProject)legendProject, contourDefinition.ContourID, contourDefinition.Visible);
			}

			contourDefinition.CreatedContourLegend = true;
		}

		/// <summary>
		/// Sets the field's active alternative to the one the scenario uses for the field's
		/// alternative type. The scenario is looked up in the current project's data set.
		/// </summary>
		private void                         SetAlternativeFieldToScenario(IAlternativeField alternativeField, int scenarioId)
		{
			IDomainDataSet domainDataSet = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
			IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element(scenarioId);

			int alternativeTypeId = alternativeField.AlternativeType.Id;
			int alternativeId = scenario.AlternativeID(alternativeTypeId);

			alternativeField.ActiveAlternativeID = alternativeId;
		}

		#endregion
	}
}
