/*
 * Draws and clears map highlight overlays for four kinds of calculation-option data: fire demands,
 * power outages, pipe breaks and shutdowns. Each kind uses its own after-draw layer on the mapping
 * feature manager. Public Refresh methods take either a calculation-options ID, which is checked
 * for an active type flag before its collection field is loaded, or the edited collection itself.
 * Both routes feed shared private builders that turn enabled collection rows into point geometry
 * and parallel color arrays, then pass an AfterDrawDrawingData to UpdateAfterDraw under a fixed
 * AfterDrawIDs value, or call RemoveAfterDraw when highlighting is off. Single-pick and
 * current-row methods redraw a layer with one extra picked point or only the current table row.
 * The only shared state is static: symbol sizes, thicknesses and colors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Scada.Domain;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;

namespace Syrofen.Water.Forms.Library.SCADA
{
	/// <summary>
	/// Stateless static helper; every public entry point resolves the feature manager from the
	/// project's application model on each call rather than caching it.
	/// </summary>
	public class SCADAFormsHighlightingLibrary
	{
		/// <summary>
		/// Element type ID passed to DomainElementManager to reach the elements whose
		/// "HMIGeometry"/"HmiDataSetGeometry" field locates break and shutdown markers along their
		/// pipe.
		/// </summary>
		private const int PIPE_DOMAIN_ELEMENT_TYPE_ID = 69;

		#region AfterDraw Size
		/// <summary>
		/// Symbol sizes are passed as both the X-scale and the Y-scale entry for a shape type in
		/// SetCustomShapeData, so a single value scales a symbol evenly.
		/// </summary>
		private static double FIRE_DEMAND_AFTERDRAW_SYMBOL_SIZE = 1;

		/// <summary>
		/// The triangle is drawn slightly larger than the lightning bolt so that the bolt, drawn at
		/// the same point, sits inside it.
		/// </summary>
		private static double POWEROUTAGE_TRIANGLE_AFTERDRAW_SYMBOL_SIZE = 1.5;
		private static double POWEROUTAGE_LIGHTNBOLT_AFTERDRAW_SYMBOL_SIZE = 1;

		private static double PIPE_BREAK_AFTERDRAW_SYMBOL_SIZE = 1.3;

		/// <summary>
		/// Circle and X sizes for a shutdown marker, which draws both shapes at the same point, one
		/// over the other.
		/// </summary>
		private static double PIPE_SHUTDOWN_CIRCLE_AFTERDRAW_SYMBOL_SIZE = 1.3;
		private static double PIPE_SHUTDOWN_X_AFTERDRAW_SYMBOL_SIZE = 1.0;

		/// <summary>
		/// Closed elements are drawn as filled X symbols in both the pipe break and the shutdown
		/// layers, so these values apply to both.
		/// </summary>
		private static double CLOSED_ELEMENTS_AFTERDRAW_SYMBOL_SIZE = 1.2;
		private static float CLOSED_ELEMENTS_AFTERDRAW_SYMBOL_THICKNESS = 2;
		/// <summary>
		/// Thickness entries go into the float array of SetCustomShapeData; shape types without a
		/// named constant are given a literal 5 at the call site.
		/// </summary>
		private static float PIPE_SHUTDOWN_X_AFTERDRAW_SYMBOL_THICKNESS = 4;
		#endregion

		#region AfterDraw Colors
		/// <summary>
		/// Each color getter builds a new DrawingColor on every read, and the builders copy the
		/// returned value into each slot of their color arrays.
		/// </summary>
		private static DrawingColor HighlightFireDemandColor
		{
			get { return new DrawingColor(255, 0, 0, 255); }
		}

		// For power outage, use a filled triangle and a filled lightningbolt
		private static DrawingColor HighlightPowerOutageFilledTriangleColor
		{
			get { return new DrawingColor(255, 204, 0, 255); }
		}

		private static DrawingColor HighlightPowerOutageFilledLightningBoltColor
		{
			get { return new DrawingColor(0, 0, 0, 255); }
		}

		private static DrawingColor HighlightPipeBreakColor
		{
			get { return new DrawingColor(0, 162, 232, 255); }
		}

		private static DrawingColor HighlightShutdownColor
		{
			get { return new DrawingColor(204, 051, 051, 255); }
		}

		private static DrawingColor HighlightClosedElementsColor
		{
			get { return new DrawingColor(255, 0, 0, 255); }
		}

		#endregion

		#region Calculation Option Highlight Functions
		/// <summary>
		/// Shows or clears the fire demand layer for one calculation-options row. Highlighting is
		/// drawn only when the flag is set and the row's fire demand type marks it active;
		/// otherwise the layer is removed.
		/// </summary>
		public static void RefreshFireDemandsHightlight(IDomainProject domainProject, int calcOptionsID, bool isFireDemandHighlightEnabled)
		{
			// A non-positive ID returns before the feature manager is touched, so whatever fire
			// demand layer is already drawn stays as it is.
			if (calcOptionsID <= 0) {
				return;
			}
			try
			{
				// The project's application model must be an IMappingApplicationModel; any other
				// model makes this cast throw, which the catch below traces and rethrows.
				IFeatureManager featureManager = ((IMappingApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;
				// The && short-circuits, so the active-type lookup runs only when highlighting is
				// requested.
				if (isFireDemandHighlightEnabled && IsFireDemandActive(domainProject, calcOptionsID))
				{
					EnableFireDemandsHighlight(domainProject, featureManager, calcOptionsID);
				}
				else
				{
					featureManager.RemoveAfterDraw(domainProject, (int)AfterDrawIDs.FireDemands);
				}
			}
			catch (Exception ex)
			{
				// Failures are written to the trace at Release level and then rethrown, so callers
				// still see the exception.
				IProjectApplicationModel applicationModel = domainProject.ProjectManager.ApplicationModel;
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(SCADAFormsHighlightingLibrary), "SCADAFormsHighlightingLibrary.RefreshFireDemandHightlight", ex); 
				throw ex;
			}
		}

		/// <summary>
		/// Same enable-or-remove pattern as the fire demand refresh, applied to the power outage
		/// layer and its outage type flag.
		/// </summary>
		public static void RefreshPowerOutageHighlight(IDomainProject domainProject, int calcOptionsID, bool isPowerOutageHighlightEnabled)
		{
			if (calcOptionsID <= 0) {
				return;
			}
			try
			{
				IFeatureManager featureManager = ((IMappingApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;
				if (isPowerOutageHighlightEnabled && IsPowerOutageActive(domainProject, calcOptionsID))
				{
					EnablePowerOutagesHighlight(domainProject, featureManager, calcOptionsID);
				}
				else
				{
					featureManager.RemoveAfterDraw(domainProject, (int)AfterDrawIDs.PowerOutages);
				}
			}
			catch (Exception ex)
			{ 
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(SCADAFormsHighlightingLibrary), "SCADAFormsHighlightLibrary.RefreshPowerOutagesHighlight"); 
				throw ex; 
			}
		}

		/// <summary>
		/// Does the same work as RefreshShutdownHightlight below; both check the shutdown type and
		/// write to the same Shutdowns layer.
		/// </summary>
		public static void RefreshPipeShutdownsHightlight(IDomainProject domainProject, int calcOptionsID, bool isPipeShutdownHighlightEnabled)
		{
			if (calcOptionsID <= 0) {
				return;
			}
			try
			{
				IFeatureManager featureManager = ((IMappingApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;
				if (isPipeShutdownHighlightEnabled && IsShutdownActive(domainProject, calcOptionsID))
				{
					EnableShutdownsHighlight(domainProject, featureManager, calcOptionsID);
				}
				else
				{
					featureManager.RemoveAfterDraw(domainProject, (int)AfterDrawIDs.Shutdowns);
				}
			}
			catch (Exception ex)
			{
				IProjectApplicationModel applicationModel = domainProject.ProjectManager.ApplicationModel;
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(SCADAFormsHighlightingLibrary), "SCADAFormsHighlightingLibrary.RefreshFireDemandHightlight", ex);
				throw ex;
			}
		}
		#endregion
		#region Calculation Options Model Object Highlight Functions
		/// <summary>
		/// Collection-based overload: it draws directly from the given collection, with no ID check
		/// and no active-type check. If the flag is set but the collection is null, the enable
		/// helper returns early and the current layer is left unchanged.
		/// </summary>
		public static void RefreshFireDemandsHightlight(IDomainProject domainProject, ICollectionFieldListManager cflmFireDemandCollection, bool isFireDemandHighlightEnabled)
		{
			try
			{
				IFeatureManager featureManager = ((IMappingApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;
				if (isFireDemandHighlightEnabled)
				{
					EnableFireDemandsHighlightorCollectionFieldListManager(domainProject, featureManager, cflmFireDemandCollection);
				}
				else
				{
					featureManager.RemoveAfterDraw(domainProject, (int)AfterDrawIDs.FireDemands);
				}
			}
			catch (Exception ex)
			{
				IProjectApplicationModel applicationModel = domainProject.ProjectManager.ApplicationModel;
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(SCADAFormsHighlightingLibrary), "SCADAFormsHighlightingLibrary.RefreshFireDemandHightlight", ex);
				throw ex;
			}
		}

		/// <summary>
		/// Collection-based power outage refresh; a null collection with the flag set leaves the
		/// existing layer untouched, as in the fire demand overload.
		/// </summary>
		public static void RefreshPowerOutageHighlight(IDomainProject domainProject, ICollectionFieldListManager cflm, bool isPowerOutageHighlightEnabled)
		{
			try
			{
				IFeatureManager featureManager = ((IMappingApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;
				if (isPowerOutageHighlightEnabled)
				{
					EnablePowerOutagesHighlightForCollectionFieldListManager(domainProject, featureManager, cflm);
				}
				else
				{
					featureManager.RemoveAfterDraw(domainProject, (int)AfterDrawIDs.PowerOutages);
				}
			}
			catch (Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(SCADAFormsHighlightingLibrary), "SCADAFormsHighlightLibrary.RefreshPowerOutageHighlight", ex);
				throw ex;
			}
		}
		#endregion

		#region Break Functions
		/// <summary>
		/// Shows or clears pipe break markers for one calculation-options row. When drawn, the
		/// layer also carries the elements that the enabled breaks close.
		/// </summary>
		public static void RefreshPipeBreaksHightlight(IDomainProject domainProject, int calcOptionsID, bool isPipeBreaksHighlightEnabled)
		{
			if (calcOptionsID <= 0) {
				return;
			}
			try
			{
				IFeatureManager featureManager = ((IMappingApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;
				if (isPipeBreaksHighlightEnabled && IsPipeBreakActive(domainProject, calcOptionsID))
				{
					EnablePipeBreaksHighlight(domainProject, featureManager, calcOptionsID);
				}
				else
				{
					featureManager.RemoveAfterDraw(domainProject, (int)AfterDrawIDs.PipeBreaks);
				}
			}
			catch (Exception ex)
			{
				IProjectApplicationModel applicationModel = domainProject.ProjectManager.ApplicationModel;
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(SCADAFormsHighlightingLibrary), "SCADAFormsHighlightingLibrary.RefreshPipeBreaksHightlight", ex);
				throw ex;
			}
		}

		/// <summary>
		/// Enables or clears the Shutdowns layer from a calculation-options row; the layer includes
		/// the shutdown markers and the elements each enabled shutdown closes.
		/// </summary>
		public static void RefreshShutdownHightlight(IDomainProject domainProject, int calcOptionsID, bool isShutdownsHighlightEnabled)
		{
			if (calcOptionsID <= 0) {
				return;
			}
			try
			{
				IFeatureManager featureManager = ((IMappingApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;
				if (isShutdownsHighlightEnabled && IsShutdownActive(domainProject, calcOptionsID))
				{
					EnableShutdownsHighlight(domainProject, featureManager, calcOptionsID);
				}
				else
				{
					featureManager.RemoveAfterDraw(domainProject, (int)AfterDrawIDs.Shutdowns);
				}
			}
			catch (Exception ex)
			{
				IProjectApplicationModel applicationModel = domainProject.ProjectManager.ApplicationModel;
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(SCADAFormsHighlightingLibrary), "SCADAFormsHighlightingLibrary.RefreshPipeBreaksHightlight", ex);
				throw ex;
			}
		}

		/// <summary>
		/// Collection-based shutdown refresh for use while the collection is being edited, before
		/// it is read back from a calculation-options row.
		/// </summary>
		public static void RefreshShutdownsHightlight(IDomainProject domainProject, ICollectionFieldListManager cflmShutdownCollection, bool isShutdownHighlightEnabled)
		{
			try
			{
				IFeatureManager featureManager = ((IMappingApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;
				if (isShutdownHighlightEnabled)
				{
					EnableShutdownHighlightForCollectionFieldListManager(domainProject, featureManager, cflmShutdownCollection);
				}
				else
				{
					featureManager.RemoveAfterDraw(domainProject, (int)AfterDrawIDs.Shutdowns);
				}
			}
			catch (Exception ex)
			{
				IProjectApplicationModel applicationModel = domainProject.ProjectManager.ApplicationModel;
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(SCADAFormsHighlightingLibrary), "SCADAFormsHighlightingLibrary.RefreshPipeBreaksHightlight", ex);
				throw ex;
			}
		}

		/// <summary>
		/// Collection-based pipe break refresh; it skips the active-type check, so enabled rows are
		/// drawn whatever the row's break type is.
		/// </summary>
		public static void RefreshPipeBreaksHightlight(IDomainProject domainProject, ICollectionFieldListManager cflmPipeBreakCollection, bool isPipeBreaksHighlightEnabled)
		{
			try
			{
				IFeatureManager featureManager = ((IMappingApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;
				if (isPipeBreaksHighlightEnabled)
				{
					EnablePipeBreakHighlightForCollectionFieldListManager(domainProject, featureManager, cflmPipeBreakCollection);
				}
				else
				{
					featureManager.RemoveAfterDraw(domainProject, (int)AfterDrawIDs.PipeBreaks);
				}
			}
			catch (Exception ex)
			{
				IProjectApplicationModel applicationModel = domainProject.ProjectManager.ApplicationModel;
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(SCADAFormsHighlightingLibrary), "SCADAFormsHighlightingLibrary.RefreshPipeBreaksHightlight", ex);
				throw ex;
			}
		}
		#endregion

		#region Highlight Single
		/// <summary>
		/// Redraws the pipe break layer with all enabled breaks from the collection plus one marker
		/// at the picked map coordinates, wrapped in the trace-and-rethrow handling.
		/// </summary>
		public static void HighlightSinglePickPipeBreak(IDomainProject domainProject, ICollectionFieldListManager cflmPipeBreakCollection, double offsetX, double offsetY)
		{
			try
			{
				HighlightSinglePickForPipeBreak(domainProject, cflmPipeBreakCollection, offsetX, offsetY);
			}
			catch (Exception ex)
			{
				IProjectApplicationModel applicationModel = domainProject.ProjectManager.ApplicationModel;
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(SCADAFormsHighlightingLibrary), "SCADAFormsHighlightingLibrary.HighlightSinglePickPipeBreak", ex);
				throw ex;
			}
		}

		/// <summary>
		/// Shutdown counterpart of the single-pick highlight; the picked point is added as one more
		/// shutdown marker.
		/// </summary>
		public static void HighlightSinglePickShutdown(IDomainProject domainProject, ICollectionFieldListManager cflmshutdownCollection, double offsetX, double offsetY)
		{
			try
			{
				HighlightSinglePickForShutdown(domainProject, cflmshutdownCollection, offsetX, offsetY);
			}
			catch (Exception ex)
			{
				IProjectApplicationModel applicationModel = domainProject.ProjectManager.ApplicationModel;
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(SCADAFormsHighlightingLibrary), "SCADAFormsHighlightingLibrary.HighlightSinglePickShutdown", ex);
				throw ex;
			}
		}

		/// <summary>
		/// Fire demand counterpart of the single-pick highlight; the picked point becomes one more
		/// filled triangle.
		/// </summary>
		public static void HighlightSinglePickFireDemand(IDomainProject domainProject, ICollectionFieldListManager cflmPipeBreakCollection, double offsetX, double offsetY)
		{
			try
			{
				HighlightSinglePickForFireDemand(domainProject, cflmPipeBreakCollection, offsetX, offsetY);
			}
			catch (Exception ex)
			{
				IProjectApplicationModel applicationModel = domainProject.ProjectManager.ApplicationModel;
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(SCADAFormsHighlightingLibrary), "SCADAFormsHighlightingLibrary.HighlightSinglePickPipeBreak", ex);
				throw ex;
			}
		}
		#endregion

		#region Current Highlight (No Zoom)
		/// <summary>
		/// Shows only the table model's current pipe break row, with no closed elements, or removes
		/// the layer when highlighting is off.
		/// </summary>
		public static void HighlightCurrentPipeBreak(IDomainProject domainProject, PipeBreakCollectionTableModel pipeBreakCollectionTableModel, int pipeBreakCollectionRowID, bool isPipeBreaksHighlightEnabled)
		{
			try
			{
				IFeatureManager featureManager = ((IMappingApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;
				if (isPipeBreaksHighlightEnabled)
				{
					// The row ID here serves only as a key that ties the pipe and offset values
					// together; the values themselves come from the table model's bound field
					// definitions.
					HighlightCurrentPipeBreakForTableModel(domainProject, pipeBreakCollectionTableModel, pipeBreakCollectionRowID);
				}
				else
				{
					featureManager.RemoveAfterDraw(domainProject, (int)AfterDrawIDs.PipeBreaks);
				}
			}
			catch (Exception ex)
			{
				IProjectApplicationModel applicationModel = domainProject.ProjectManager.ApplicationModel;
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(SCADAFormsHighlightingLibrary), "SCADAFormsHighlightingLibrary.HighlightCurrentPipeBreak", ex);
				throw ex;
			}
		}

		/// <summary>
		/// Shutdown counterpart of the current-row highlight: a single shutdown marker and no
		/// closed elements.
		/// </summary>
		public static void HighlightCurrentShutdown(IDomainProject domainProject, ShutdownCollectionTableModel shutdownCollectionTableModel, int shutdownCollectionRowID, bool isShutdownsHighlightEnabled)
		{
			try
			{
				IFeatureManager featureManager = ((IMappingApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;
				if (isShutdownsHighlightEnabled)
				{
					HighlightCurrentShutdownForTableModel(domainProject, shutdownCollectionTableModel, shutdownCollectionRowID);
				}
				else
				{
					featureManager.RemoveAfterDraw(domainProject, (int)AfterDrawIDs.Shutdowns);
				}
			}
			catch (Exception ex)
			{
				IProjectApplicationModel applicationModel = domainProject.ProjectManager.ApplicationModel;
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(SCADAFormsHighlightingLibrary), "SCADAFormsHighlightingLibrary.HighlightCurrentPipeBreak", ex);
				throw ex;
			}
		}
		#endregion

		#region Remove All Highlightings
		/// <summary>
		/// Clears every layer this class manages, together with the custom hydrant and
		/// closed-element layers.
		/// </summary>
		public static void RemoveAllHighlightings(IDomainProject domainProject, IFeatureManager featureManager)
		{
			RemoveHighlightings(domainProject, featureManager, new AfterDrawIDs[]{});
		}

		/// <summary>
		/// Same as the overload above, except that the layers listed in ignoreAfterDrawIDs are left
		/// drawn.
		/// </summary>
		public static void RemoveAllHighlightings(IDomainProject domainProject, IFeatureManager featureManager, AfterDrawIDs[] ignoreAfterDrawIDs)
		{
			RemoveHighlightings(domainProject, featureManager, ignoreAfterDrawIDs);
		}

		/// <summary>
		/// Builds the full list of twelve layer IDs, drops any listed in ignoreAfterDrawIDs, then
		/// removes the rest inside one BeginUpdateFeatures/EndUpdateFeatures pair so the map is
		/// updated once.
		/// </summary>
		private static void RemoveHighlightings(IDomainProject domainProject, IFeatureManager featureManager, AfterDrawIDs[] ignoreAfterDrawIDs)
		{
			try
			{
				// The list holds no duplicates, so a single Remove per ignored ID drops it
				// completely.
				IList<AfterDrawIDs> customAfterDrawIDs = new List<AfterDrawIDs>();
				customAfterDrawIDs.Add(AfterDrawIDs.CUSTOM_HYDRANT_1);
				customAfterDrawIDs.Add(AfterDrawIDs.CUSTOM_HYDRANT_2);
				customAfterDrawIDs.Add(AfterDrawIDs.CUSTOM_HYDRANT_3);
				customAfterDrawIDs.Add(AfterDrawIDs.CUSTOM_HYDRANT_4);
				customAfterDrawIDs.Add(AfterDrawIDs.CUSTOM_HYDRANT_5);
				customAfterDrawIDs.Add(AfterDrawIDs.CUSTOM_SHUTDOWN_CLOSED_ELEMENT);
				customAfterDrawIDs.Add(AfterDrawIDs.CUSTOM_PIPEBREAK_CLOSED_ELEMENT);
				customAfterDrawIDs.Add(AfterDrawIDs.CUSTOM_POWEROUTAGE_OUTAGED_ELEMENT);
				customAfterDrawIDs.Add(AfterDrawIDs.FireDemands);
				customAfterDrawIDs.Add(AfterDrawIDs.PipeBreaks);
				customAfterDrawIDs.Add(AfterDrawIDs.Shutdowns);
				customAfterDrawIDs.Add(AfterDrawIDs.PowerOutages);

				// Ignored IDs not in the list, and repeats of an ID already removed, fail the
				// Contains test and change nothing. An empty array removes all twelve layers.
				for (int i = 0; i < ignoreAfterDrawIDs.Length; i++)
				{
					if (customAfterDrawIDs.Contains(ignoreAfterDrawIDs[i]))
					{
						customAfterDrawIDs.Remove(ignoreAfterDrawIDs[i]);
					}
				}
				// rather than calling EndUpdateFeatures zero times if BeginUpdateFeatures has never been called, it is
				// more efficient to maintain a wrapping Begin and End. The destination, however, is the same -- always calling
				// EndUpdateFeatures.
				featureManager.BeginUpdateFeatures(domainProject);
				// Example: ignoring FireDemands and PowerOutages leaves ten IDs, so
				// RemoveAfterDraw is called ten times here.
				for (int i = 0; i < customAfterDrawIDs.Count ; ++i)
				{
					featureManager.RemoveAfterDraw(domainProject, (int)(customAfterDrawIDs[i]));
				}
			}
			finally
			{
				// Runs even when a removal throws, so the feature update is always closed, with
				// false passed as the second argument.
				featureManager.EndUpdateFeatures(domainProject, false);
			}
		}
		#endregion

		#region Support Functions
		/// <summary>
		/// Loads the fire demand collection stored in the "QuickAddFireDemandCollection" field of
		/// the EpaNetEngine calculation options for this ID and draws it.
		/// </summary>
		private static void EnableFireDemandsHighlight(IDomainProject domainProject, IFeatureManager featureManager, int calcOptionsID)
		{
			if (calcOptionsID <= 0) {
				return;
			}
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			ICalculationOptionsManager calcOptionsMngr = domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
			IField fldQuickAddFireDemandCollection = calcOptionsMngr.CalculationOptionsField("QuickAddFireDemandCollection");
			// The as-cast yields null if the stored value is not a collection manager; the drawing
			// helper then returns without changing the layer.
			ICollectionFieldListManager cflmFireDemmandCollection = (fldQuickAddFireDemandCollection.GetValue(calcOptionsID) as ICollectionFieldListManager);

			EnableFireDemandsHighlightorCollectionFieldListManager(domainProject, featureManager, cflmFireDemmandCollection);
		}

		/// <summary>
		/// Power outage counterpart: reads the "PowerOutageCollection" field for the ID and passes
		/// its collection to the shared drawing helper.
		/// </summary>
		private static void EnablePowerOutagesHighlight(IDomainProject domainProject, IFeatureManager featureManager, int calcOptionsID)
		{
			if (calcOptionsID <= 0) {
				return;
			}
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			ICalculationOptionsManager calcOptionsMngr = domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
			IField fldPowerOutage = calcOptionsMngr.CalculationOptionsField("PowerOutageCollection");
			ICollectionFieldListManager cflm = (fldPowerOutage.GetValue(calcOptionsID) as ICollectionFieldListManager);

			EnablePowerOutagesHighlightForCollectionFieldListManager(domainProject, featureManager, cflm);
		}

		/// <summary>
		/// Point-only variant: the same color is used for points and polylines, and the polyline
		/// outputs are discarded, so line elements among the IDs yield nothing here.
		/// </summary>
		private static void GetGeometryPointsAndDrawingColors(IDomainDataSet domainDataSet, HmIDCollection elementIds, DrawingColor pointColor, 
			out GeometryPoint[] pointGeometry, out DrawingColor[] pointColors)
		{
			GeometryPoint[] polylineGeometry;
			int[] polylineLength;
			DrawingColor[] polylineColors;
			GetGeometryPointsAndDrawingColors(domainDataSet, elementIds, pointColor, pointColor, 
				out pointGeometry, out pointColors, out polylineGeometry, out polylineLength, out polylineColors);
		}

		/// <summary>
		/// Splits the elements' geometry into points and polylines through AfterDrawHelper and
		/// builds a parallel color array for each. Polygon geometry is fetched but dropped.
		/// </summary>
		private static void GetGeometryPointsAndDrawingColors(IDomainDataSet domainDataSet, HmIDCollection elementIds, DrawingColor pointColor, DrawingColor polylineColor,
			out GeometryPoint[] pointGeometry, out DrawingColor[] pointColors, 
			out GeometryPoint[] polylineGeometry, out int[] polylineLength, out DrawingColor[] polylineColors)
		{
			GeometryPoint[] polygonGeometry;
			int[] polygonLength;
			AfterDrawHelper.GetGeometryForIDs(domainDataSet, elementIds,
				out pointGeometry, out polylineGeometry, out polylineLength, out polygonGeometry, out polygonLength);

			// One color per point, so pointColors[i] always pairs with pointGeometry[i] when the
			// arrays are passed on together.
			pointColors = new DrawingColor[pointGeometry.Length];
			for (int i = 0; i < pointColors.Length; ++i) { pointColors[i] = pointColor; }

			// Colors are sized by the flat polyline vertex array, not by the number of polylines
			// in polylineLength; for example, two lines of 3 and 4 vertices get 7 colors.
			polylineColors = new DrawingColor[polylineGeometry.Length];
			for (int i = 0; i < polylineGeometry.Length; ++i) { polylineColors[i] = polylineColor; }
		}

		/// <summary>
		/// Returns only point geometry for the given IDs; the polyline and polygon parts are
		/// fetched and discarded.
		/// </summary>
		private static void GetGeometryPoints(IDomainDataSet domainDataSet, HmIDCollection elementIds, 
			out GeometryPoint[] pointGeometry)
		{
			GeometryPoint[] polylineGeometry;
			int[] polylineLength;
			GeometryPoint[] polygonGeometry;
			int[] polygonLength;
			AfterDrawHelper.GetGeometryForIDs(domainDataSet, elementIds,
				out pointGeometry, out polylineGeometry, out polylineLength, out polygonGeometry, out polygonLength);
		}

		/// <summary>
		/// Pipe break counterpart: reads the "PipeBreakCollection" field for the ID and draws
		/// breaks plus their closed elements.
		/// </summary>
		private static void EnablePipeBreaksHighlight(IDomainProject domainProject, IFeatureManager featureManager, int calcOptionsID)
		{
			if (calcOptionsID <= 0) {
				return;
			}
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			ICalculationOptionsManager calcOptionsMngr = domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
			IField fldPipeBreakCollection = calcOptionsMngr.CalculationOptionsField("PipeBreakCollection");
			ICollectionFieldListManager cflmPipeBreakCollection = (fldPipeBreakCollection.GetValue(calcOptionsID) as ICollectionFieldListManager);

			EnablePipeBreakHighlightForCollectionFieldListManager(domainProject, featureManager, cflmPipeBreakCollection);
		}

		/// <summary>
		/// Shutdown counterpart: reads the "ShutdownCollection" field for the ID and draws
		/// shutdowns plus their shutdown elements.
		/// </summary>
		private static void EnableShutdownsHighlight(IDomainProject domainProject, IFeatureManager featureManager, int calcOptionsID)
		{
			if (calcOptionsID <= 0) {
				return;
			}
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			ICalculationOptionsManager calcOptionsMngr = domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
			IField fldShutdownCollection = calcOptionsMngr.CalculationOptionsField("ShutdownCollection");
			ICollectionFieldListManager cflmShutdownCollection = (fldShutdownCollection.GetValue(calcOptionsID) as ICollectionFieldListManager);

			EnableShutdownHighlightForCollectionFieldListManager(domainProject, featureManager, cflmShutdownCollection);
		}

		/// <summary>
		/// Writes the PipeBreaks layer. Break points and closed-element points are merged into one
		/// flat array, and a per-shape count array tells SetCustomShapeData where each shape type's
		/// points begin. Each color array must be the same length as its geometry array.
		/// </summary>
		private static void UpdatePipeBreakAfterDraw(IDomainProject domainProject, IFeatureManager featureManager,
			GeometryPoint[] pipeBreakGeometry, GeometryPoint[] closedElementsGeometry, DrawingColor[] pipeBreakDrawingColor, DrawingColor[] closedElementsDrawingColor,
			GeometryPoint[] polylineGeometry, int[] polylineLength, DrawingColor[] polylineColors)
		{
			// Example: 2 breaks and 3 closed point elements give a 5-slot array, with breaks at
			// 0–1 and closed elements at 2–4.
			GeometryPoint[] pipeBreakAfterDrawGeometry = new GeometryPoint[pipeBreakGeometry.Length + closedElementsGeometry.Length];
			DrawingColor[] pipeBreakAfterDrawColors = new DrawingColor[pipeBreakDrawingColor.Length + closedElementsDrawingColor.Length];

			// Combine the geometry of the pipe breaks and closed elements together
			int j = 0;
			// j keeps running across both loops, so closed elements start right after the last
			// break.
			for (int i = 0; i < pipeBreakGeometry.Length; i++, j++)
			{
				pipeBreakAfterDrawGeometry[j] = pipeBreakGeometry[i];
				pipeBreakAfterDrawColors[j] = pipeBreakDrawingColor[i];
			}

			for (int i = 0; i < closedElementsGeometry.Length; i++, j++)
			{
				pipeBreakAfterDrawGeometry[j] = closedElementsGeometry[i];
				pipeBreakAfterDrawColors[j] = closedElementsDrawingColor[i];
			}

			AfterDrawDrawingData afterDrawColorData = new AfterDrawDrawingData();
			// The lengths {breaks, closed} are matched in order to the shape types, so the first
			// block is drawn as filled circles and the second as filled X symbols; changing the
			// merge order without changing these arrays would mislabel the symbols.
			afterDrawColorData.SetCustomShapeData(
				new AfterDrawCustomShapeType[] {AfterDrawCustomShapeType.NORTHPOINTER_FILLED_CIRCLE, AfterDrawCustomShapeType.NORTHPOINTER_FILLED_X},
				pipeBreakAfterDrawGeometry,
				new int[] { pipeBreakGeometry.Length, closedElementsGeometry.Length },
				pipeBreakAfterDrawColors,
				new float[] { 5, CLOSED_ELEMENTS_AFTERDRAW_SYMBOL_THICKNESS },
				new double[] { PIPE_BREAK_AFTERDRAW_SYMBOL_SIZE, CLOSED_ELEMENTS_AFTERDRAW_SYMBOL_SIZE },
				new double[] { PIPE_BREAK_AFTERDRAW_SYMBOL_SIZE, CLOSED_ELEMENTS_AFTERDRAW_SYMBOL_SIZE });
			// Closed elements that are lines, such as pipes, are drawn as stippled lines in the
			// same layer rather than as symbols.
			afterDrawColorData.SetStippledLineData(polylineGeometry, polylineLength, polylineColors);
			featureManager.UpdateAfterDraw(domainProject, (int)AfterDrawIDs.PipeBreaks, afterDrawColorData);
		}

		/// <summary>
		/// Gathers the distinct, still-existing element IDs that the enabled pipe break rows close,
		/// appending them to closedElementIds.
		/// </summary>
		private static void GetClosedElementsIds(IDomainDataSet domaindDataSet, HmIDCollection pipeBreakEnabledIds,
			IField fieldClosedElementsCollection, ref HmIDCollection closedElementIds)
		{
			for (int i = 0; i < pipeBreakEnabledIds.Count; ++i)
			{
				int index = pipeBreakEnabledIds[i];
				// Each break row holds a nested collection manager; it is cast directly, so a row
				// value that is not one makes this throw.
				ICollectionFieldListManager cflmClosedElementsCollection = (ICollectionFieldListManager)fieldClosedElementsCollection.GetValue(index);
				IField fieldClosedElements = cflmClosedElementsCollection.Field("ClosedElementsCollection_ClosedElement");

				// Values are looked up by the keys 0 through Count-1. Null values are skipped, and
				// an ID closed by several breaks is added once.
				IDictionary dictClosedElements = fieldClosedElements.GetValues();
				for (int j = 0; j < dictClosedElements.Count; ++j)
				{
					object valueClosedElements = dictClosedElements[j];
					if (valueClosedElements != null)
					{
						int closedElementsId = Convert.ToInt32(valueClosedElements);
						// An ID that no longer exists in the data set is dropped, so removed
						// elements are never highlighted.
						if (domaindDataSet.Exists(closedElementsId) && !closedElementIds.Contains(closedElementsId))
						{
							closedElementIds.Add(closedElementsId);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the Shutdowns layer in three blocks: shutdown circles, an X over each shutdown
		/// point in the second color, then closed-element X symbols. The geometry and color arrays
		/// are sized to match.
		/// </summary>
		private static void UpdateShutdownAfterDraw(IDomainProject domainProject, IFeatureManager featureManager,
			GeometryPoint[] shutdownGeometry, GeometryPoint[] closedElementsGeometry, DrawingColor[] shutdownDrawingColor, DrawingColor[] closedElementsDrawingColor,
			GeometryPoint[] polylineGeometry, int[] polylineLength, DrawingColor[] polylineColors)
		{
			// Every shutdown point is listed twice, once per shape drawn there.
			int shutdownCount = shutdownGeometry.Length * 2;
			// The Shutdown is consisted of 2 geometry for every shutdown; one big Filled Circle and an X inside the circle,
			// however the X is hidden behind the circle; therefor, it needs another shutdown geometry of white to punch
			// a hole to show the "X" marking

			DrawingColor transparentWhite = new DrawingColor(255, 255, 255, 255);

			// Example: 2 shutdowns and 1 closed point element give 2*2+1 = 5 slots, with lengths
			// {2, 2, 1}.
			GeometryPoint[] shutdownAfterDrawGeometry = new GeometryPoint[shutdownCount + closedElementsGeometry.Length];
			DrawingColor[] shutdownAfterDrawColors = new DrawingColor[shutdownCount + closedElementsDrawingColor.Length];

			// Combine all geomtery and colors together
			int j = 0;

			for (int i = 0; i < shutdownGeometry.Length; i++, j++)
			{
				shutdownAfterDrawGeometry[j] = shutdownGeometry[i];
				shutdownAfterDrawColors[j] = shutdownDrawingColor[i];
			}

			// The second pass reuses the same shutdown points, in the same order, for the X block.
			for (int i = 0; i < shutdownGeometry.Length; i++, j++)
			{
				shutdownAfterDrawGeometry[j] = shutdownGeometry[i];
				shutdownAfterDrawColors[j] = transparentWhite;
			}

			for (int i = 0; i < closedElementsGeometry.Length; i++, j++)
			{
				shutdownAfterDrawGeometry[j] = closedElementsGeometry[i];
				shutdownAfterDrawColors[j] = closedElementsDrawingColor[i];
			}

			AfterDrawDrawingData afterDrawColorData = new AfterDrawDrawingData();
			// The block order must match the length and shape arrays: SHUTDOWN, SHUTDOWN_X, then
			// NORTHPOINTER_FILLED_X for closed elements.
			afterDrawColorData.SetCustomShapeData(
				new AfterDrawCustomShapeType[] { AfterDrawCustomShapeType.SHUTDOWN, AfterDrawCustomShapeType.SHUTDOWN_X, AfterDrawCustomShapeType.NORTHPOINTER_FILLED_X },
				shutdownAfterDrawGeometry,
				new int[] { shutdownGeometry.Length, shutdownGeometry.Length, closedElementsGeometry.Length },
				shutdownAfterDrawColors,
				new float[] { 5, PIPE_SHUTDOWN_X_AFTERDRAW_SYMBOL_THICKNESS, CLOSED_ELEMENTS_AFTERDRAW_SYMBOL_THICKNESS },
				new double[] { PIPE_SHUTDOWN_CIRCLE_AFTERDRAW_SYMBOL_SIZE, PIPE_SHUTDOWN_X_AFTERDRAW_SYMBOL_SIZE, CLOSED_ELEMENTS_AFTERDRAW_SYMBOL_SIZE },
				new double[] { PIPE_SHUTDOWN_CIRCLE_AFTERDRAW_SYMBOL_SIZE, PIPE_SHUTDOWN_X_AFTERDRAW_SYMBOL_SIZE, CLOSED_ELEMENTS_AFTERDRAW_SYMBOL_SIZE });

			afterDrawColorData.SetStippledLineData(polylineGeometry, polylineLength, polylineColors);
			featureManager.UpdateAfterDraw(domainProject, (int)AfterDrawIDs.Shutdowns, afterDrawColorData);
		}

		/// <summary>
		/// Same gathering as GetClosedElementsIds, but it reads each shutdown row's
		/// "ShutdownElementsCollection_ShutdownElement" field.
		/// </summary>
		private static void GetShutdownElementsIds(IDomainDataSet domaindDataSet, HmIDCollection shutdownEnabledIds,
			IField fieldClosedElementsCollection, ref HmIDCollection closedElementIds)
		{
			for (int i = 0; i < shutdownEnabledIds.Count; ++i)
			{
				int index = shutdownEnabledIds[i];
				ICollectionFieldListManager cflmClosedElementsCollection = (ICollectionFieldListManager)fieldClosedElementsCollection.GetValue(index);
				IField fieldClosedElements = cflmClosedElementsCollection.Field("ShutdownElementsCollection_ShutdownElement");

				IDictionary dictClosedElements = fieldClosedElements.GetValues();
				for (int j = 0; j < dictClosedElements.Count; ++j)
				{
					object valueClosedElements = dictClosedElements[j];
					if (valueClosedElements != null)
					{
						int closedElementsId = Convert.ToInt32(valueClosedElements);
						if (domaindDataSet.Exists(closedElementsId) && !closedElementIds.Contains(closedElementsId))
						{
							closedElementIds.Add(closedElementsId);
						}
					}
				}
			}
		}

		/// <summary>
		/// Places one marker per enabled shutdown row along the pipe that row points to. Pipe
		/// geometry is fetched once for all distinct existing pipes, and each point is found from
		/// the row's offset distance.
		/// </summary>
		private static void GetShutdownsGeometryPointsAndDrawingColors(
			IDomainElementManager pipeDomainElementManager, IField fieldPipeGeometry,
			HmIDCollection shutdownEnabledIds, IDictionary dicOffsetBrokenPipeID, IDictionary dicOffsetDistanceFromStartNode,
			out GeometryPoint[] pointGeometry, out DrawingColor[] pointDrawingColor)
		{
			// Arrays are sized to the number of enabled rows; a row whose pipe ID is null or no
			// longer exists leaves its slot at the default value, so the lengths stay equal to the
			// row count.
			pointGeometry = new GeometryPoint[shutdownEnabledIds.Count];
			pointDrawingColor = new DrawingColor[shutdownEnabledIds.Count];

			// Example: rows pointing to pipes 10, 10 and 12 give affectedPipeIDs {10, 12}, so one
			// batched GetValues call covers all three rows.
			HmIDCollection affectedPipeIDs = new HmIDCollection(dicOffsetBrokenPipeID.Count);
			IDictionaryEnumerator offsetBrokePipeIDEnumerator = dicOffsetBrokenPipeID.GetEnumerator();
			while (offsetBrokePipeIDEnumerator.MoveNext())
			{
				if (offsetBrokePipeIDEnumerator.Value != null)
				{
					int pipeId = Convert.ToInt32(offsetBrokePipeIDEnumerator.Value);
					if (pipeDomainElementManager.Exists(pipeId) && !affectedPipeIDs.Contains(pipeId))
					{
						affectedPipeIDs.Add(pipeId);
					}
				}
			}

			// The dictionary is keyed by pipe ID, and each value is cast to that pipe's vertex
			// array.
			IDictionary dicPipeGeometry = fieldPipeGeometry.GetValues(affectedPipeIDs);
			for (int i = 0; i < shutdownEnabledIds.Count; i++)
			{
				int index = shutdownEnabledIds[i];
				// The row ID keys both offset dictionaries, so they must have been built from the
				// same ID list.
				if (dicOffsetBrokenPipeID[index] != null)
				{
					int brokenPipeId = Convert.ToInt32(dicOffsetBrokenPipeID[index]);
					if (pipeDomainElementManager.Exists(brokenPipeId))
					{
						// The offset is unboxed as a double, so every row whose pipe exists must
						// carry a double offset.
						double offsetDistanceFromStartNode = (double)(dicOffsetDistanceFromStartNode[index]);
						GeometryPoint[] pipeGeometry = (GeometryPoint[])dicPipeGeometry[brokenPipeId];

						pointGeometry[i] = GetOffsetFromDistanceFromStartNode(pipeGeometry, offsetDistanceFromStartNode);
						pointDrawingColor[i] = HighlightShutdownColor;
					}
				}
			}
		}

		/// <summary>
		/// Pipe break twin of the shutdown point builder; only the color assigned to each marker
		/// differs.
		/// </summary>
		private static void GetPipeBreaksGeometryPointsAndDrawingColors(
			IDomainElementManager pipeDomainElementManager, IField fieldPipeGeometry,
			HmIDCollection pipeBreakEnabledIds, IDictionary dicOffsetBrokenPipeID, IDictionary dicOffsetDistanceFromStartNode,
			out GeometryPoint[] pointGeometry, out DrawingColor[] pointDrawingColor)
		{
			// Disabled or pipe-less rows leave default slots here too, keeping indexes aligned
			// with pipeBreakEnabledIds.
			pointGeometry = new GeometryPoint[pipeBreakEnabledIds.Count];
			pointDrawingColor = new DrawingColor[pipeBreakEnabledIds.Count];

			HmIDCollection affectedPipeIDs = new HmIDCollection(dicOffsetBrokenPipeID.Count);
			IDictionaryEnumerator offsetBrokePipeIDEnumerator = dicOffsetBrokenPipeID.GetEnumerator();
			while (offsetBrokePipeIDEnumerator.MoveNext())
			{
				if (offsetBrokePipeIDEnumerator.Value != null)
				{
					int pipeId = Convert.ToInt32(offsetBrokePipeIDEnumerator.Value);
					if (pipeDomainElementManager.Exists(pipeId) && !affectedPipeIDs.Contains(pipeId))
					{
						affectedPipeIDs.Add(pipeId);
					}
				}
			}

			IDictionary dicPipeGeometry = fieldPipeGeometry.GetValues(affectedPipeIDs);
			for (int i = 0; i < pipeBreakEnabledIds.Count; i++)
			{
				int index = pipeBreakEnabledIds[i];
				if (dicOffsetBrokenPipeID[index] != null)
				{
					int brokenPipeId = Convert.ToInt32(dicOffsetBrokenPipeID[index]);
					if (pipeDomainElementManager.Exists(brokenPipeId))
					{
						double offsetDistanceFromStartNode = (double)(dicOffsetDistanceFromStartNode[index]);
						GeometryPoint[] pipeGeometry = (GeometryPoint[])dicPipeGeometry[brokenPipeId];

						pointGeometry[i] = GetOffsetFromDistanceFromStartNode(pipeGeometry, offsetDistanceFromStartNode);
						pointDrawingColor[i] = HighlightPipeBreakColor;
					}
				}
			}
		}

		/// <summary>
		/// Builds a reference node from the distance along the pipe and lets GeometryLibraryEx turn
		/// it into a map point on the pipe's vertex list.
		/// </summary>
		private static GeometryPoint GetOffsetFromDistanceFromStartNode(GeometryPoint[] pipeGeometry, double offsetDistanceFromStartNode)
		{
			GeometryReferenceNode geometryReferenceNode = new GeometryReferenceNode(offsetDistanceFromStartNode, 0, false, true);
			return GeometryLibraryEx.GetReferenceNodeGeometry(pipeGeometry, geometryReferenceNode);
		}

		/// <summary>
		/// Returns false when the ID is unknown to the EpaNetEngine calculation options manager;
		/// otherwise only a type value of exactly 1 counts as active.
		/// </summary>
		private static bool IsFireDemandActive(IDomainProject domainProject, int calcOptionsID) {
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			ICalculationOptionsManager calcOptionsMngr = domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
			IField fldQuickFireDemandType = calcOptionsMngr.CalculationOptionsField("QuickFireDemandType");

			bool isActive = false;
			if (calcOptionsMngr.Exists(calcOptionsID)) {
				// Convert.ToInt32 lets the stored value be any convertible numeric type; a value
				// that cannot be converted throws.
				isActive = (Convert.ToInt32(fldQuickFireDemandType.GetValue(calcOptionsID)) == 1); // 1 means demand active
			}
			return isActive;
		}

		/// <summary>
		/// Same lookup as IsFireDemandActive, applied to the "PowerOutageType" field.
		/// </summary>
		private static bool IsPowerOutageActive(IDomainProject domainProject, int calcOptionsID) {
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			ICalculationOptionsManager calcOptionsMngr = domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
			IField fldPowerOutageType = calcOptionsMngr.CalculationOptionsField("PowerOutageType");

			bool isActive = false;
			if (calcOptionsMngr.Exists(calcOptionsID)) {
				isActive = (Convert.ToInt32(fldPowerOutageType.GetValue(calcOptionsID)) == 1); // 1 means PowerOutage active
			}
			return isActive;
		}

		/// <summary>
		/// Same lookup, applied to the "PipeBreakType" field.
		/// </summary>
		private static bool IsPipeBreakActive(IDomainProject domainProject, int calcOptionsID) {
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			ICalculationOptionsManager calcOptionsMngr = domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
			IField fldPipeBreakType = calcOptionsMngr.CalculationOptionsField("PipeBreakType");

			bool isActive = false;
			if (calcOptionsMngr.Exists(calcOptionsID)) {
				isActive = (Convert.ToInt32(fldPipeBreakType.GetValue(calcOptionsID)) == 1); // 1 means PipeBreak active
			}
			return isActive;
		}

		/// <summary>
		/// Same lookup, applied to the "ShutdownType" field; both shutdown refresh methods use it.
		/// </summary>
		private static bool IsShutdownActive(IDomainProject domainProject, int calcOptionsID) {
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			ICalculationOptionsManager calcOptionsMngr = domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
			IField fldPipeShutdownType = calcOptionsMngr.CalculationOptionsField("ShutdownType");

			bool isActive = false;
			if (calcOptionsMngr.Exists(calcOptionsID)) {
				isActive = (Convert.ToInt32(fldPipeShutdownType.GetValue(calcOptionsID)) == 1); // 1 means Shutdown active
			}
			return isActive;
		}
		#endregion

		/// <summary>
		/// Draws all enabled fire demand nodes of the collection as filled triangles in the
		/// FireDemands layer; a null collection returns without changing the layer.
		/// </summary>
		private static void EnableFireDemandsHighlightorCollectionFieldListManager(IDomainProject domainProject, IFeatureManager featureManager, ICollectionFieldListManager cflmFireDemmandCollection) {
			if (cflmFireDemmandCollection == null) {
				return;
			}
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			GeometryPoint[] fireDemandGeometry;
			DrawingColor[] fireDemandDrawingColor;
			GetFireDemandGeometryPointsAndDrawingColors(cflmFireDemmandCollection, domainDataSet, out fireDemandGeometry, out fireDemandDrawingColor);

			AfterDrawDrawingData afterDrawColorData = new AfterDrawDrawingData();
			// One shape type with one block covering all points, so the count entry equals the
			// full geometry length.
			afterDrawColorData.SetCustomShapeData(
				new AfterDrawCustomShapeType[] { AfterDrawCustomShapeType.NORTHPOINTER_FILLED_TRIANGLE },
				fireDemandGeometry,
				new int[] { fireDemandGeometry.Length },
				fireDemandDrawingColor,
				new float[] { 5 },
				new double[] { FIRE_DEMAND_AFTERDRAW_SYMBOL_SIZE },
				new double[] { FIRE_DEMAND_AFTERDRAW_SYMBOL_SIZE });

			featureManager.UpdateAfterDraw(domainProject, (int)AfterDrawIDs.FireDemands, afterDrawColorData);
		}

		/// <summary>
		/// Draws every element affected by an enabled power outage as a triangle with a lightning
		/// bolt drawn over it; a null collection changes nothing.
		/// </summary>
		private static void EnablePowerOutagesHighlightForCollectionFieldListManager(IDomainProject domainProject, IFeatureManager featureManager, ICollectionFieldListManager cflm) {
			if (cflm == null) {
				return;
			}
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			GeometryPoint[] pointGeometry;
			DrawingColor[] pointColor;
			GetPowerOutageGeometryPointsAndDrawingColors(cflm, domainDataSet, out pointGeometry, out pointColor);

			// The Power Outage symbol is consisted of 2 AfterDrawCustomShapeType; a triangle followed by an lightning bolt
			// The loader should contain twice as many geometry point
			int geometrySizeForEachAfterDrawCustomShapeType = pointGeometry.Length / 2;

			// The geometry is built doubled, so halving it always gives a whole number. Example: 3
			// outage elements give 6 points, split {3, 3} into triangles then bolts.
			AfterDrawDrawingData afterDrawColorData = new AfterDrawDrawingData();
			afterDrawColorData.SetCustomShapeData(
				new AfterDrawCustomShapeType[] { AfterDrawCustomShapeType.POWEROUTAGE_FILLED_TRIANGLE, AfterDrawCustomShapeType.NORTHPOINTER_FILLED_LIGHTNINGBOLT },
				pointGeometry,
				new int[] { geometrySizeForEachAfterDrawCustomShapeType, geometrySizeForEachAfterDrawCustomShapeType },
				pointColor,
				new float[] { 5, 5 },
				new double[] { POWEROUTAGE_TRIANGLE_AFTERDRAW_SYMBOL_SIZE, POWEROUTAGE_LIGHTNBOLT_AFTERDRAW_SYMBOL_SIZE },
				new double[] { POWEROUTAGE_TRIANGLE_AFTERDRAW_SYMBOL_SIZE, POWEROUTAGE_LIGHTNBOLT_AFTERDRAW_SYMBOL_SIZE });

			featureManager.UpdateAfterDraw(domainProject, (int)AfterDrawIDs.PowerOutages, afterDrawColorData);
		}

		/// <summary>
		/// Selects the enabled fire demand rows, maps each to its demand node ID, keeps the nodes
		/// that still exist, and returns their point geometry in the fire demand color.
		/// </summary>
		private static void GetFireDemandGeometryPointsAndDrawingColors(ICollectionFieldListManager cflmFireDemmandCollection, IDomainDataSet domainDataSet,
			out GeometryPoint[] pointGeometry, out DrawingColor[] pointDrawingColor) {

			// Get all enabled quick add fire demand IDs (i.e., Junction IDs) in the model
			IField fldQuickAddFireDemandCollection = cflmFireDemmandCollection.Field("QuickAddFireDemandCollection_DemandNode");
			IField fldQuickAddFireDemandCollectionEnabled = cflmFireDemmandCollection.Field("QuickAddFireDemandCollection_DemandEnabled");

			FilterContextCollection disabledFireDemmandFilterContextCollection = new FilterContextCollection();
			// The filter keeps rows whose enabled field equals true, so rows with any other value
			// are not drawn.
			disabledFireDemmandFilterContextCollection.Add(fldQuickAddFireDemandCollectionEnabled, ComparisonOperator.EqualTo, true);

			HmIDCollection enabledFireDemmandIds = (HmIDCollection)((ISelectableManager)cflmFireDemmandCollection).SelectElementIDs(
				new SortContextCollection(), disabledFireDemmandFilterContextCollection);
			
			// Values are read only for the selected IDs, so disabled rows never reach the geometry
			// lookup.
			IDictionary dicFireDemmand = fldQuickAddFireDemandCollection.GetValues(enabledFireDemmandIds);
			IDictionaryEnumerator dictFireDemmandEnumerator = dicFireDemmand.GetEnumerator();

			HmIDCollection dicFireDemmandDemandNodeIds = new HmIDCollection(enabledFireDemmandIds.Count);
			// Null node references and nodes that no longer exist are skipped.
			while (dictFireDemmandEnumerator.MoveNext())
			{
				if(dictFireDemmandEnumerator.Value != null)
				{
					int dicFireDemmandDemandNodeId = Convert.ToInt32(dictFireDemmandEnumerator.Value);
					if (domainDataSet.Exists(dicFireDemmandDemandNodeId))
					{
						dicFireDemmandDemandNodeIds.Add(dicFireDemmandDemandNodeId);
					}
				}
			}

			// Only point geometry is kept, so a demand reference to a line element draws nothing.
			GetGeometryPointsAndDrawingColors(domainDataSet, dicFireDemmandDemandNodeIds, HighlightFireDemandColor,
			   out pointGeometry, out pointDrawingColor);
		}

		/// <summary>
		/// Collects the distinct, still-existing elements listed under each enabled power outage
		/// row and returns them doubled, as triangle and bolt entries, with their colors.
		/// </summary>
		private static void GetPowerOutageGeometryPointsAndDrawingColors(ICollectionFieldListManager cflm, IDomainDataSet domainDataSet,
			out GeometryPoint[] pointGeometry, out DrawingColor[] pointDrawingColor) {

			IField fldPowerOutageCollectionEnabled = cflm.Field("PowerOutageCollection_Enabled");
			IField fldGeometry = cflm.Field("OutageElementCollection");

			FilterContextCollection disabledPowerOutageContextCollection = new FilterContextCollection();
			disabledPowerOutageContextCollection.Add(fldPowerOutageCollectionEnabled, ComparisonOperator.EqualTo, true);

			HmIDCollection enabledPowerOutageIDs = (HmIDCollection)((ISelectableManager)cflm).SelectElementIDs(
				new SortContextCollection(), disabledPowerOutageContextCollection);
			
			HmIDCollection outageElementIDs = new HmIDCollection();
			for (int i=0; i<enabledPowerOutageIDs.Count; i++) {
				// Each outage row stores a nested collection manager; it is cast directly, so any
				// other value throws.
				ICollectionFieldListManager cflmOutageElementCollection = (ICollectionFieldListManager)fldGeometry.GetValue(enabledPowerOutageIDs[i]);
				// The nested field is wrapped in a ReferenceField, and its values are read by
				// positions 0 through Count-1 of the nested collection.
				IField fldOutageElementCollection = new ReferenceField(cflmOutageElementCollection.Field("OutageElementCollection_OutageElement") as IEditField);

				for (int j=0; j<cflmOutageElementCollection.Count; j++) {
					object value = fldOutageElementCollection.GetValue(j);
					// The value is unboxed straight to int, so each nested row must hold an int;
					// negative IDs, missing elements and repeats are then filtered out.
					int outageElementsId = (int)value;
					if (outageElementsId >= 0 && domainDataSet.Exists(outageElementsId) && !outageElementIDs.Contains(outageElementsId)) {
						outageElementIDs.Add(outageElementsId);
					}
				}
			}

			GeometryPoint[] pointModelElementGeometry;
			// Only point geometry is kept, so outage elements with line geometry get no symbol.
			GetGeometryPoints(domainDataSet, outageElementIDs, out pointModelElementGeometry);

			// Duplicates every point so the same location gets both a triangle and a lightning
			// bolt.
			GetPowerOutageLightningBoltPointAndColors(pointModelElementGeometry, out pointGeometry, out pointDrawingColor);
		}

		///
		/// Since for every point, we have to draw a filled triangle and lighting bolt at a location, we want to draw them in
		/// this conbimation on every point (a pump, a valve etc.):
		/// 
		/// Pump		Filled Triangle			Filled Triangle			...			Lightning Bolt		Lightning Bolt		...
		/// Pump Loc.	Filled Triangle Loc.	Filled Triangle Loc.	...			Lightning Bolt Loc.	Lightning Bolt Loc.	...
		/// Com. Color	Yellow					Yellow					...			Black				Black				...
		/// 
		/// This means, we need make geometry's length doubled
		///
		private static void GetPowerOutageLightningBoltPointAndColors(
			GeometryPoint[] pointPumpGeometry, out GeometryPoint[] pointGeometry, out DrawingColor[] pointDrawingColor) {
			// Example: 3 points give 6 slots, where slots 0–2 hold the points in the triangle
			// color and slots 3–5 hold the same points in the bolt color.
			int geometrySize = pointPumpGeometry.Length * 2;

			pointGeometry = new GeometryPoint[geometrySize];
			pointDrawingColor = new DrawingColor[geometrySize];

			int i = 0;
			for (int j = 0; j < pointPumpGeometry.Length; j++) {
				pointGeometry[i] = pointPumpGeometry[j];
				pointDrawingColor[i] = HighlightPowerOutageFilledTriangleColor;
				i++;
			}

			for (int j = 0; j < pointPumpGeometry.Length; j++) {
				pointGeometry[i] = pointPumpGeometry[j];
				pointDrawingColor[i] = HighlightPowerOutageFilledLightningBoltColor;
				i++;
			}
		}

		/// <summary>
		/// Full shutdown pipeline: enabled rows become marker points, their shutdown elements
		/// become closed-element geometry, and both go into one update of the Shutdowns layer.
		/// </summary>
		private static void EnableShutdownHighlightForCollectionFieldListManager(IDomainProject domainProject, IFeatureManager featureManager, ICollectionFieldListManager cflmShutdownCollection) {
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			if (cflmShutdownCollection == null) {
				return;
			}

			HmIDCollection shutdownEnabledIds;
			GeometryPoint[] shutdownGeometry;
			DrawingColor[] shutdownDrawingColor;
			GetShutdownsHighlightGeometryPointsAndDrawingColors(cflmShutdownCollection, domainDataSet,
				out shutdownEnabledIds, out shutdownGeometry, out shutdownDrawingColor);

			// The enabled-row count is only an initial capacity; the final count is the number of
			// distinct existing elements found.
			HmIDCollection closedElementIds = new HmIDCollection(shutdownEnabledIds.Count);
			IField fldClosedElementsCollection = cflmShutdownCollection.Field("ShutdownElementsCollection");
			GetShutdownElementsIds(domainDataSet, shutdownEnabledIds, fldClosedElementsCollection, ref closedElementIds);

			GeometryPoint[] closedElementsPointGeometry;
			DrawingColor[] closedElementsPointDrawingColor;
			GeometryPoint[] closedElementsPolylineGeometry;
			int[] closedElementsPolylineLength;
			DrawingColor[] closedElementsPolylineDrawingColor;
			// Closed elements get point and polyline geometry, so valves are drawn as X symbols
			// and pipes as stippled lines.
			GetGeometryPointsAndDrawingColors(domainDataSet, closedElementIds,
				HighlightClosedElementsColor, HighlightClosedElementsColor,
				out closedElementsPointGeometry, out closedElementsPointDrawingColor,
				out closedElementsPolylineGeometry, out closedElementsPolylineLength, out closedElementsPolylineDrawingColor);

			UpdateShutdownAfterDraw(domainProject, featureManager,
				shutdownGeometry, closedElementsPointGeometry, shutdownDrawingColor, closedElementsPointDrawingColor,
				closedElementsPolylineGeometry, closedElementsPolylineLength, closedElementsPolylineDrawingColor);
		}

		/// <summary>
		/// Full pipe break pipeline: the same steps as the shutdown one, but it reads the
		/// "ClosedElementsCollection" field and writes the PipeBreaks layer.
		/// </summary>
		private static void EnablePipeBreakHighlightForCollectionFieldListManager(IDomainProject domainProject, IFeatureManager featureManager, ICollectionFieldListManager cflmPipeBreakCollection) {
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			if (cflmPipeBreakCollection == null) {
				return;
			}

			HmIDCollection pipeBreakEnabledIds;
			GeometryPoint[] pipeBreakGeometry;
			DrawingColor[] pipeBreakDrawingColor;
			GetPipeBreaksHighlightGeometryPointsAndDrawingColors(cflmPipeBreakCollection, domainDataSet,
				out pipeBreakEnabledIds, out pipeBreakGeometry, out pipeBreakDrawingColor);

			HmIDCollection closedElementIds = new HmIDCollection(pipeBreakEnabledIds.Count);
			IField fldClosedElementsCollection = cflmPipeBreakCollection.Field("ClosedElementsCollection");
			GetClosedElementsIds(domainDataSet, pipeBreakEnabledIds, fldClosedElementsCollection, ref closedElementIds);

			GeometryPoint[] closedElementsPointGeometry;
			DrawingColor[] closedElementsPointDrawingColor;
			GeometryPoint[] closedElementsPolylineGeometry;
			int[] closedElementsPolylineLength;
			DrawingColor[] closedElementsPolylineDrawingColor;
			GetGeometryPointsAndDrawingColors(domainDataSet, closedElementIds,
				HighlightClosedElementsColor, HighlightClosedElementsColor,
				out closedElementsPointGeometry, out closedElementsPointDrawingColor,
				out closedElementsPolylineGeometry, out closedElementsPolylineLength, out closedElementsPolylineDrawingColor);

			UpdatePipeBreakAfterDraw(domainProject, featureManager,
				pipeBreakGeometry, closedElementsPointGeometry, pipeBreakDrawingColor, closedElementsPointDrawingColor,
				closedElementsPolylineGeometry, closedElementsPolylineLength, closedElementsPolylineDrawingColor);
		}

		/// <summary>
		/// Selects the enabled break rows, reads their pipe IDs and offsets in batch, and places a
		/// marker along each pipe. The enabled IDs are also returned for the closed-element lookup.
		/// </summary>
		private static void GetPipeBreaksHighlightGeometryPointsAndDrawingColors(ICollectionFieldListManager cflmPipeBreakCollection, IDomainDataSet domainDataSet,
			out HmIDCollection pipeBreakEnabledIds, out GeometryPoint[] pipeBreakGeometry, out DrawingColor[] pipeBreakDrawingColor) {
			IField fldBrokenPipeID = cflmPipeBreakCollection.Field("PipeBreakCollection_BrokenPipeID");
			IField fldOffsetDistanceFromStartNode = cflmPipeBreakCollection.Field("PipeBreakCollection_OffsetDistanceFromStartNode");
			IField fldBreakEnabled = cflmPipeBreakCollection.Field("PipeBreakCollection_PipeBreakEnabled");

			FilterContextCollection breakEnabledFilterCollection = new FilterContextCollection();
			breakEnabledFilterCollection.Add(fldBreakEnabled, ComparisonOperator.EqualTo, true);
			// The sort context is empty, so rows come back in the order the selectable manager
			// gives them; marker order follows that order.
			pipeBreakEnabledIds = (HmIDCollection)((ISelectableManager)cflmPipeBreakCollection).SelectElementIDs(new SortContextCollection(), breakEnabledFilterCollection);
			IDictionary dicBrokenPipeID = fldBrokenPipeID.GetValues(pipeBreakEnabledIds);
			IDictionary dicOffsetDistanceFromStartNode = fldOffsetDistanceFromStartNode.GetValues(pipeBreakEnabledIds);

			// Pipe geometry comes from the element manager for PIPE_DOMAIN_ELEMENT_TYPE_ID, so
			// break pipe IDs are resolved against that type only.
			IDomainElementManager pipeDomainElementManager = domainDataSet.DomainElementManager(PIPE_DOMAIN_ELEMENT_TYPE_ID);
			IField fieldPipeGeometry = pipeDomainElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

			GetPipeBreaksGeometryPointsAndDrawingColors(pipeDomainElementManager, fieldPipeGeometry,
				pipeBreakEnabledIds, dicBrokenPipeID, dicOffsetDistanceFromStartNode, out pipeBreakGeometry, out pipeBreakDrawingColor);
		}

		/// <summary>
		/// Shutdown counterpart of the pipe break selector; it reads the
		/// "ShutdownCollection_ShutdownPipeID" field rather than a break field.
		/// </summary>
		private static void GetShutdownsHighlightGeometryPointsAndDrawingColors(ICollectionFieldListManager cflmShutdownCollection, IDomainDataSet domainDataSet,
			out HmIDCollection shutdownEnabledIds, out GeometryPoint[] shutdownGeometry, out DrawingColor[] shutdownDrawingColor) {
			IField fldBrokenPipeID = cflmShutdownCollection.Field("ShutdownCollection_ShutdownPipeID");
			IField fldOffsetDistanceFromStartNode = cflmShutdownCollection.Field("ShutdownCollection_OffsetDistanceFromStartNode");
			IField fldShutdownEnabled = cflmShutdownCollection.Field("ShutdownCollection_ShutdownEnabled");

			FilterContextCollection shutdownEnabledFilterCollection = new FilterContextCollection();
			shutdownEnabledFilterCollection.Add(fldShutdownEnabled, ComparisonOperator.EqualTo, true);
			shutdownEnabledIds = (HmIDCollection)((ISelectableManager)cflmShutdownCollection).SelectElementIDs(new SortContextCollection(), shutdownEnabledFilterCollection);
			IDictionary dicBrokenPipeID = fldBrokenPipeID.GetValues(shutdownEnabledIds);
			IDictionary dicOffsetDistanceFromStartNode = fldOffsetDistanceFromStartNode.GetValues(shutdownEnabledIds);

			IDomainElementManager pipeDomainElementManager = domainDataSet.DomainElementManager(PIPE_DOMAIN_ELEMENT_TYPE_ID);
			IField fieldPipeGeometry = pipeDomainElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

			GetShutdownsGeometryPointsAndDrawingColors(pipeDomainElementManager, fieldPipeGeometry,
				shutdownEnabledIds, dicBrokenPipeID, dicOffsetDistanceFromStartNode, out shutdownGeometry, out shutdownDrawingColor);
		}

		/// <summary>
		/// Writes a single-shape-type layer in which all points form one block, with thickness 5
		/// and the given scales; it serves the fire demand single pick.
		/// </summary>
		private static void HighlightSinglePick(
			IDomainProject domainProject, 
			GeometryPoint[] geometryPoints, 
			DrawingColor[] colors, 
			AfterDrawCustomShapeType afterDrawCustomShapeType,
			DrawingColor color, 
			double scaleX, 
			double scaleY, 
			AfterDrawIDs afterDrawID)
		{
			IFeatureManager featureManager = ((IMappingApplicationModel) domainProject.ProjectManager.ApplicationModel).FeatureManager;

			// Single-element arrays, because only one shape type is drawn; geometryPoints and
			// colors must have equal length.
			AfterDrawCustomShapeType[] afterDrawCustomShapeTypeArray = { afterDrawCustomShapeType };
			int[] geometryLengthArray = { geometryPoints.Length };
			float[] thicknessArray = { 5 };
			double[] scaleXArray = { scaleX };
			double[] scaleYArray = { scaleY };

			AfterDrawDrawingData data = new AfterDrawDrawingData();
			data.SetCustomShapeData(afterDrawCustomShapeTypeArray, geometryPoints, geometryLengthArray, colors, thicknessArray, scaleXArray, scaleYArray);
			featureManager.UpdateAfterDraw(domainProject, (int)afterDrawID, data);
		}

		/// <summary>
		/// Builds a one-row shutdown layer from the table model's current field values and reuses
		/// the batch point builder by wrapping that row in one-entry dictionaries.
		/// </summary>
		private static void HighlightCurrentShutdownForTableModel(IDomainProject domainProject, ShutdownCollectionTableModel shutdownCollectionTableModel, int shutdownCollectionRowID) {
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			IFeatureManager featureManager = ((IMappingApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;

			IBindingFieldDefinition fieldBrokenPipeID = shutdownCollectionTableModel.FieldDefinitionNamed("ShutdownCollection_ShutdownPipeID") as IBindingFieldDefinition;
			IBindingFieldDefinition fieldOffsetDistanceFromStartNode = shutdownCollectionTableModel.FieldDefinitionNamed("ShutdownCollection_OffsetDistanceFromStartNode") as IBindingFieldDefinition;

			// The concrete generic dictionaries are used through IDictionary so they fit the batch
			// builder's signature, which looks values up by row ID.
			IDictionary dicBrokenPipeID = new Dictionary<int, int>();
			IDictionary dicOffsetDistanceFromStartNode = new Dictionary<int, double>();
			HmIDCollection shutdownEnabledIds = new HmIDCollection(shutdownCollectionTableModel.Count);

			// If the pipe or the offset of the current row is not set, there is nothing to highlight, exit
			Nullable<int> shutdownPipeID = fieldBrokenPipeID.Value as Nullable<int>;
			Nullable<double> offsetDistanceFromStartNode = fieldOffsetDistanceFromStartNode.Value as Nullable<double>;
			// The as-casts give null unless the values are boxed int and double, so a value of
			// another type also ends the method here with the existing layer left in place.
			if (shutdownPipeID.HasValue == false || offsetDistanceFromStartNode.HasValue == false) {
				return;
			}

			// The caller's row ID is used only as the shared key; any integer works as long as all
			// three structures use the same one.
			dicBrokenPipeID[shutdownCollectionRowID] = shutdownPipeID.Value;
			dicOffsetDistanceFromStartNode[shutdownCollectionRowID] = offsetDistanceFromStartNode.Value;
			shutdownEnabledIds.Add(shutdownCollectionRowID);

			IDomainElementManager pipeDomainElementManager = domainDataSet.DomainElementManager(PIPE_DOMAIN_ELEMENT_TYPE_ID);
			IField fieldPipeGeometry = pipeDomainElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

			GeometryPoint[] shutdownGeometry;
			DrawingColor[] shutdownDrawingColor;
			GetShutdownsGeometryPointsAndDrawingColors(pipeDomainElementManager, fieldPipeGeometry,
				shutdownEnabledIds, dicBrokenPipeID, dicOffsetDistanceFromStartNode, out shutdownGeometry, out shutdownDrawingColor);

			// Empty closed-element arrays keep the three-block layout valid, with count 0 for the
			// last block.
			GeometryPoint[] closedElementsPointGeometry = new GeometryPoint[0];
			DrawingColor[] closedElementsPointDrawingColor = new DrawingColor[0];
			GeometryPoint[] closedElementsPolylineGeometry = new GeometryPoint[0];
			int[] closedElementsPolylineLength = new int[0];
			DrawingColor[] closedElementsPolylineDrawingColor = new DrawingColor[0];

			UpdateShutdownAfterDraw(domainProject, featureManager,
				shutdownGeometry, closedElementsPointGeometry, shutdownDrawingColor, closedElementsPointDrawingColor,
				closedElementsPolylineGeometry, closedElementsPolylineLength, closedElementsPolylineDrawingColor);
		}

		/// <summary>
		/// Pipe break counterpart of the current-row highlight: the current row's pipe and offset
		/// give a single marker, with no closed elements.
		/// </summary>
		private static void HighlightCurrentPipeBreakForTableModel(IDomainProject domainProject, PipeBreakCollectionTableModel pipeBreakCollectionTableModel, int pipeBreakCollectionRowID) {
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			IFeatureManager featureManager = ((IMappingApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;

			IBindingFieldDefinition fieldBrokenPipeID = pipeBreakCollectionTableModel.FieldDefinitionNamed("PipeBreakCollection_BrokenPipeID") as IBindingFieldDefinition;
			IBindingFieldDefinition fieldOffsetDistanceFromStartNode = pipeBreakCollectionTableModel.FieldDefinitionNamed("PipeBreakCollection_OffsetDistanceFromStartNode") as IBindingFieldDefinition;

			IDictionary dicBrokenPipeID = new Dictionary<int, int>();
			IDictionary dicOffsetDistanceFromStartNode = new Dictionary<int, double>();
			HmIDCollection pipeBreakEnabledIds = new HmIDCollection(pipeBreakCollectionTableModel.Count);

			// If the pipe or the offset of the current row is not set, there is nothing to highlight, exit
			Nullable<int> brokenPipeID = fieldBrokenPipeID.Value as Nullable<int>;
			Nullable<double> offsetDistanceFromStartNode = fieldOffsetDistanceFromStartNode.Value as Nullable<double>;
			// Nothing is drawn or removed when either value is missing or is not of the expected
			// boxed type.
			if (brokenPipeID.HasValue == false || offsetDistanceFromStartNode.HasValue == false) {
				return;
			}

			dicBrokenPipeID[pipeBreakCollectionRowID] = brokenPipeID.Value;
			dicOffsetDistanceFromStartNode[pipeBreakCollectionRowID] = offsetDistanceFromStartNode.Value;
			pipeBreakEnabledIds.Add(pipeBreakCollectionRowID);

			IDomainElementManager pipeDomainElementManager = domainDataSet.DomainElementManager(PIPE_DOMAIN_ELEMENT_TYPE_ID);
			IField fieldPipeGeometry = pipeDomainElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

			GeometryPoint[] pipeBreakGeometry;
			DrawingColor[] pipeBreakDrawingColor;
			GetPipeBreaksGeometryPointsAndDrawingColors(pipeDomainElementManager, fieldPipeGeometry,
				pipeBreakEnabledIds, dicBrokenPipeID, dicOffsetDistanceFromStartNode, out pipeBreakGeometry, out pipeBreakDrawingColor);

			GeometryPoint[] closedElementsPointGeometry = new GeometryPoint[0];
			DrawingColor[] closedElementsPointDrawingColor = new DrawingColor[0];
			GeometryPoint[] closedElementsPolylineGeometry = new GeometryPoint[0];
			int[] closedElementsPolylineLength = new int[0];
			DrawingColor[] closedElementsPolylineDrawingColor = new DrawingColor[0];

			UpdatePipeBreakAfterDraw(domainProject, featureManager,
				pipeBreakGeometry, closedElementsPointGeometry, pipeBreakDrawingColor, closedElementsPointDrawingColor,
				closedElementsPolylineGeometry, closedElementsPolylineLength, closedElementsPolylineDrawingColor);
		}

		/// <summary>
		/// Redraws the Shutdowns layer with all enabled shutdowns and their closed elements, plus
		/// one new marker at the picked coordinates appended last.
		/// </summary>
		private static void HighlightSinglePickForShutdown(IDomainProject domainProject, ICollectionFieldListManager cflmShutdownCollection, double offsetX, double offsetY) {
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			HmIDCollection shutdownEnabledIds;
			GeometryPoint[] geometryPoints;
			DrawingColor[] colors;
			GeometryPoint[] closedElementsPointGeometry;
			DrawingColor[] closedElementsPointDrawingColor;
			GeometryPoint[] closedElementsPolylineGeometry;
			int[] closedElementsPolylineLength;
			DrawingColor[] closedElementsPolylineDrawingColor;

			// Retrieve all of the old shutdown markers that are currently on the map
			// (If this is before the collection is bound to the EditorForm, the shutdown collection will just be empty
			if (cflmShutdownCollection != null) {
				// Without a collection, only the picked point is drawn and the closed-element
				// arrays are empty.
				GeometryPoint[] tempGeometryPoints;
				DrawingColor[] tempColors;
				GetShutdownsHighlightGeometryPointsAndDrawingColors(cflmShutdownCollection, domainDataSet,
					out shutdownEnabledIds, out tempGeometryPoints, out tempColors);

				// One extra slot for the picked point. Example: 3 enabled rows give 4 points, with
				// the pick at index 3.
				geometryPoints = new GeometryPoint[tempGeometryPoints.Length + 1];
				colors = new DrawingColor[tempColors.Length + 1];

				for (int i = 0; i < tempGeometryPoints.Length; i++) {
					geometryPoints[i] = tempGeometryPoints[i];
					colors[i] = tempColors[i];
				}
				// The picked point is appended last and gets the shutdown color, so
				// UpdateShutdownAfterDraw doubles it like any other shutdown.
				geometryPoints[geometryPoints.Length - 1] = new GeometryPoint(offsetX, offsetY);
				colors[colors.Length - 1] = HighlightShutdownColor;

				HmIDCollection closedElementIds = new HmIDCollection(shutdownEnabledIds.Count);
				IField fldClosedElementsCollection = cflmShutdownCollection.Field("ShutdownElementsCollection");
				// Closed elements come only from rows already in the collection; the picked point
				// adds none.
				GetShutdownElementsIds(domainDataSet, shutdownEnabledIds, fldClosedElementsCollection, ref closedElementIds);

				GetGeometryPointsAndDrawingColors(domainDataSet, closedElementIds,
					HighlightClosedElementsColor, HighlightClosedElementsColor,
					out closedElementsPointGeometry, out closedElementsPointDrawingColor, 
					out closedElementsPolylineGeometry, out closedElementsPolylineLength, out closedElementsPolylineDrawingColor);
			}
			else {
				geometryPoints = new GeometryPoint[] { new GeometryPoint(offsetX, offsetY) };
				colors = new DrawingColor[] { HighlightShutdownColor };
				closedElementsPointGeometry = new GeometryPoint[] { };
				closedElementsPointDrawingColor = new DrawingColor[] { };
				closedElementsPolylineGeometry = new GeometryPoint[] { };
				closedElementsPolylineLength = new int[] { };
				closedElementsPolylineDrawingColor = new DrawingColor[] { };
			}

			IFeatureManager featureManager = ((IMappingApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;

			UpdateShutdownAfterDraw(domainProject, featureManager,
				geometryPoints, closedElementsPointGeometry, colors, closedElementsPointDrawingColor,
				closedElementsPolylineGeometry, closedElementsPolylineLength, closedElementsPolylineDrawingColor);
		}

		/// <summary>
		/// Pipe break counterpart of the single-pick redraw: existing enabled breaks, their closed
		/// elements, and the picked point as one more break marker.
		/// </summary>
		private static void HighlightSinglePickForPipeBreak(IDomainProject domainProject, ICollectionFieldListManager cflmPipeBreakCollection, double offsetX, double offsetY) {
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			HmIDCollection pipeBreakEnabledIds;
			GeometryPoint[] geometryPoints;
			DrawingColor[] colors;
			GeometryPoint[] closedElementsPointGeometry;
			DrawingColor[] closedElementsPointDrawingColor;
			GeometryPoint[] closedElementsPolylineGeometry;
			int[] closedElementsPolylineLength;
			DrawingColor[] closedElementsPolylineDrawingColor;

			// Retrieve all of the old pipe break marker that is currently on the map
			// (If this is before the EditorForm is shown before the collection is bound to the form, the pipeBreakCollectionFieldListManager will just be empty
			if (cflmPipeBreakCollection != null) {
				GeometryPoint[] tempGeometryPoints;
				DrawingColor[] tempColors;
				GetPipeBreaksHighlightGeometryPointsAndDrawingColors(cflmPipeBreakCollection, domainDataSet,
					out pipeBreakEnabledIds, out tempGeometryPoints, out tempColors);

				// The picked point goes in the last slot, after every existing break, so the break
				// block count passed on includes it.
				geometryPoints = new GeometryPoint[tempGeometryPoints.Length + 1];
				colors = new DrawingColor[tempColors.Length + 1];

				for (int i = 0; i < tempGeometryPoints.Length; i++) {
					geometryPoints[i] = tempGeometryPoints[i];
					colors[i] = tempColors[i];
				}
				geometryPoints[geometryPoints.Length - 1] = new GeometryPoint(offsetX, offsetY);
				colors[colors.Length - 1] = HighlightPipeBreakColor;

				HmIDCollection closedElementIds = new HmIDCollection(pipeBreakEnabledIds.Count);
				IField fldClosedElementsCollection = cflmPipeBreakCollection.Field("ClosedElementsCollection");
				GetClosedElementsIds(domainDataSet, pipeBreakEnabledIds, fldClosedElementsCollection, ref closedElementIds);

				GetGeometryPointsAndDrawingColors(domainDataSet, closedElementIds,
					HighlightClosedElementsColor, HighlightClosedElementsColor,
					out closedElementsPointGeometry, out closedElementsPointDrawingColor,
					out closedElementsPolylineGeometry, out closedElementsPolylineLength, out closedElementsPolylineDrawingColor);
			}
			else {
				// Without a collection, the layer holds only the picked marker.
				geometryPoints = new GeometryPoint[] { new GeometryPoint(offsetX, offsetY) };
				colors = new DrawingColor[] { HighlightPipeBreakColor };
				closedElementsPointGeometry = new GeometryPoint[] { };
				closedElementsPointDrawingColor = new DrawingColor[] { };
				closedElementsPolylineGeometry = new GeometryPoint[] { };
				closedElementsPolylineLength = new int[] { };
				closedElementsPolylineDrawingColor = new DrawingColor[] { };
			}

			IFeatureManager featureManager = ((IMappingApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;

			UpdatePipeBreakAfterDraw(domainProject, featureManager,
				geometryPoints, closedElementsPointGeometry, colors, closedElementsPointDrawingColor,
				closedElementsPolylineGeometry, closedElementsPolylineLength, closedElementsPolylineDrawingColor);
		}

		/// <summary>
		/// Redraws the fire demand layer with existing enabled demand nodes plus the picked point,
		/// using the single-shape helper because fire demands have no closed elements.
		/// </summary>
		private static void HighlightSinglePickForFireDemand(IDomainProject domainProject, ICollectionFieldListManager cflmPipeBreakCollection, double offsetX, double offsetY) {
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			GeometryPoint[] geometryPoints;
			DrawingColor[] colors;

			// Retrieve all of the old fire demand markers that are currently on the map
			// (If this is before the collection is bound to the EditorForm, the fire demand collection will just be empty
			if (cflmPipeBreakCollection != null) {
				GeometryPoint[] tempGeometryPoints;
				DrawingColor[] tempColors;
				// The existing markers keep their order, and the picked point is appended after
				// them.
				GetFireDemandGeometryPointsAndDrawingColors(cflmPipeBreakCollection, domainDataSet, out tempGeometryPoints, out tempColors);

				geometryPoints = new GeometryPoint[tempGeometryPoints.Length + 1];
				colors = new DrawingColor[tempColors.Length + 1];
				for (int i = 0; i < tempGeometryPoints.Length; i++) {
					geometryPoints[i] = tempGeometryPoints[i];
					colors[i] = tempColors[i];
				}
				geometryPoints[geometryPoints.Length - 1] = new GeometryPoint(offsetX, offsetY);
				colors[colors.Length - 1] = HighlightFireDemandColor;
			}
			else {
				geometryPoints = new GeometryPoint[] { new GeometryPoint(offsetX, offsetY) };
				colors = new DrawingColor[] { HighlightFireDemandColor };
			}

			// The symbol size is passed as both scales, matching the regular fire demand layer so
			// picked and existing triangles look the same.
			HighlightSinglePick(domainProject, geometryPoints, colors, AfterDrawCustomShapeType.NORTHPOINTER_FILLED_TRIANGLE,
				HighlightFireDemandColor, FIRE_DEMAND_AFTERDRAW_SYMBOL_SIZE, FIRE_DEMAND_AFTERDRAW_SYMBOL_SIZE, AfterDrawIDs.FireDemands);
		}
	}
}
