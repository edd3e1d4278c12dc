/*
 * Delineates the drainage catchment of a catch basin on a terrain model and can store the result
 * as a new catchment element. GetCatchmentBoundary picks up to three nearby higher catch basins
 * and burns small rectangles for the chosen basins into a derived terrain model. It traces the
 * boundary on that model, then adds any other basins found inside the first boundary and traces
 * again. FindCatchmentForInlet wraps this, adds the polygon through the undo manager and links it
 * to the catch basin. The constructor's data set, terrain setting, event channel and project are
 * shared by every method, and the fixed rectangle size is shared by all corner calculations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.TerrainExtractor.Support;


namespace Syrofen.StormSewerProduct.Support.DTM
{
	public class DTMCatchmentDelineation 
	{
		/// <summary>
		/// Terrain models with at least this many triangles skip the upstream basin search. Only
		/// the start basin and, on the second pass, basins inside the first boundary are then
		/// burned in. The field is public static, so changing it affects every instance.
		/// </summary>
		public static int NumOfTrianglesNotToAddUpstreamInlet = 1000000;
		private IDomainDataSet m_domainDataSet;
		private DTMSettingElement m_dtm;
		private DomainElementEventChannel m_channel;
		private IDomainProject m_project;
		/// <summary>
		/// Rectangle extent along X, in the units of the center coordinates, which
		/// GetCatchbasinCenterMap reads in feet.
		/// </summary>
		private double m_inletLength = 3.0;
		/// <summary>
		/// Rectangle extent along Y, in the same units as m_inletLength.
		/// </summary>
		private double m_inletWidth = 2.0;
		/// <summary>
		/// Upper bound on how many higher basins FindUpstreamInletsForInlet returns for one basin.
		/// </summary>
		private int NumOfUpstreamInlets = 3;

		public DTMCatchmentDelineation(IDomainDataSet dataSet, DTMSettingElement dtm, DomainElementEventChannel channel, IDomainProject project )
		{
			m_domainDataSet = dataSet;
			m_dtm = dtm;
			m_project = project;
			m_channel = channel;
		}

		/// <summary>
		/// Any exception from the boundary computation is shown to the user, and the method then
		/// returns without creating an element. Only the first polygon is used, and one with fewer
		/// than three points is ignored.
		/// </summary>
		public void FindCatchmentForInlet(int catchbasinId,  GeometryPoint inletPoint)
		{
			IList<GeometryPoint[]> boundaryList = null;
			try
			{
				boundaryList = GetCatchmentBoundary(catchbasinId, inletPoint , m_dtm);
			}
			catch(Exception ex)
			{
				MessageBox.Show((IWin32Window)m_project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow, ex.Message);
			}

			if (boundaryList == null || boundaryList.Count == 0)
			{
				return;
			}

			GeometryPoint[] boundary = boundaryList[0];
			if (boundary.Length < 3)
			{
				return;
			}

			IDomainElementManager dem = m_domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);

			string label = NextCatchmentLabel();

			// The polygon is added through an undoable action so the undo manager can reverse it.
			// ElementId is only read after DoAction has run. The element type id 6 matches the one
			// used by NextCatchmentLabel.
			UndoableDomainElementAddPolygonElementAction undoableAddAction = new UndoableDomainElementAddPolygonElementAction(6, dem, m_channel, m_project, label, new  GeometryPoint[][] { boundary});
			undoableAddAction.DoAction(m_project.UndoManager);
			int newCatchmentId = undoableAddAction.ElementId;
			// Sets the new catchment's outflow node to the catch basin id, then raises a modified
			// notification naming that element and field.
			IField pondField = dem.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");
			((IEditField)pondField).SetValue(newCatchmentId, catchbasinId);

			HmIDCollection newIdCollection = new HmIDCollection();
			newIdCollection.Add(newCatchmentId);
			HmIDCollection fieldIdCollection = new HmIDCollection();
			fieldIdCollection.Add(pondField.Id);
			((IDomainApplicationModel)m_project.ProjectManager.ApplicationModel).DomainElementEventChannel.NotifyElementsModified(6, newIdCollection, fieldIdCollection, m_project);

			// Set after the notification above, so that notification covers only the outflow node
			// field.
			IField closedField = dem.DomainElementField("Hydrologic_UseScaledArea", "Hydrologic");
			((IEditField)closedField).SetValue(newCatchmentId, true);

		}


		/// <summary>
		/// Two-pass delineation. Pass one burns in the start basin plus any found higher neighbours
		/// and traces a boundary on that model. If other known basins then fall inside the first
		/// polygon, they are burned into the pass-one model and the boundary is traced again.
		/// Returns null if the terrain copy fails or nothing is traced.
		/// </summary>
		public IList<GeometryPoint[]> GetCatchmentBoundary(int inletId,  GeometryPoint startPhysicalPoint, DTMSettingElement originalDtmSetting)
		{
			HmIDCollection inletIds = new HmIDCollection();
			inletIds.Add(inletId);

			IDictionary<int, GeometryPoint> inletCenterDic = GetCatchbasinCenterMap(originalDtmSetting);

			HmIDCollection upstreamInletIds = null;
			IDictionary<int, IList<double>> inletCornerElevationsDic;
			// On very large terrain models the upstream search is skipped and upstreamInletIds
			// stays null.
			if(originalDtmSetting.GetNumberOfTriangles() < NumOfTrianglesNotToAddUpstreamInlet)
			{
				upstreamInletIds = FindUpstreamInletIds(inletIds, originalDtmSetting, inletCenterDic);
			}



			if (upstreamInletIds!= null && upstreamInletIds.Count >0)
			{
				foreach (int id in upstreamInletIds)
				{
					// Keeps the start basin from being added twice, since it is already the first
					// entry.
					if (id != inletId)
						inletIds.Add(id);
				}

			}

			IDictionary<int, IList<GeometryPoint>> inletCornerDic = GetCatchbasinInletLocationsInTerrainModel(inletIds, originalDtmSetting, inletCenterDic, out inletCornerElevationsDic);
			IList<IList<double>> cornerElevationsList;
			// The corner lists and elevation lists come back in matching order, one entry per
			// basin that has corners.
			IList<IList<GeometryPoint>> inletCornerDicForInletsToAdd = GetInletCornerPointsToAddToTerrainModel(inletIds, inletCornerDic, inletCornerElevationsDic, out cornerElevationsList);

			// Passes true for the copy flag here; the second pass passes false because its input
			// is already the derived model.
			DTMSettingElement dtmWithInlets = AddInletsToTerrainModel(inletCornerDicForInletsToAdd,cornerElevationsList, originalDtmSetting, originalDtmSetting.SourceUnit, true);



			if (dtmWithInlets == null)
				return null;


			IList<GeometryPoint[]> boundaryList = GetCatchmentBoundary(inletId, startPhysicalPoint, originalDtmSetting, dtmWithInlets);
			if (boundaryList == null || boundaryList.Count == 0)
			{
				return null;
			}

			// Checks every mapped basin center except the start basin against the first traced
			// polygon.
			HmIDCollection idsOfInletInsideBoundary = GetInletIdsInCatchment(inletId, boundaryList[0], inletCenterDic);

			if (idsOfInletInsideBoundary != null  && idsOfInletInsideBoundary.Count > 0)
			{
				// Elevations are sampled from the original model, but the rectangles are added to
				// the pass-one model, so pass-one basins stay burned in.
				inletCornerDic = GetCatchbasinInletLocationsInTerrainModel(idsOfInletInsideBoundary, originalDtmSetting, inletCenterDic, out inletCornerElevationsDic);
				inletCornerDicForInletsToAdd = GetInletCornerPointsToAddToTerrainModel(idsOfInletInsideBoundary, inletCornerDic, inletCornerElevationsDic, out cornerElevationsList);

				DTMSettingElement dtm = AddInletsToTerrainModel(inletCornerDicForInletsToAdd,cornerElevationsList, dtmWithInlets, originalDtmSetting.SourceUnit, false);
				return GetCatchmentBoundary(inletId, startPhysicalPoint, originalDtmSetting, dtm);

			}

			return boundaryList;

		}


		/// <summary>
		/// Uses the original model for the start elevation and the upstream trace, and the model
		/// with burned-in basins for the actual boundary search. Returns null when the start point
		/// has no surface elevation, the trace is null, or the first traced line has fewer than two
		/// points.
		/// </summary>
		public IList<GeometryPoint[]> GetCatchmentBoundary(int inletId, GeometryPoint startPhysicalPoint, DTMSettingElement originalDtmSetting,  DTMSettingElement dtmWithInlets)
		{
			CatchmentDelineationSetting catchmentDelineationSetting =  GetCatchmentDelineationSetting();

			bool foundElevation;
			double inletCornerElev = originalDtmSetting.GetSurfaceElevation(startPhysicalPoint.X, startPhysicalPoint.Y, out foundElevation);
			if (!foundElevation)
				return null;

			IList<GeometryPoint[]> tracedUpstreamList =  originalDtmSetting.GetTraceUpstreamPoints(startPhysicalPoint, catchmentDelineationSetting.MinimumLowPointDepthForDownstreamTrace);

			if (tracedUpstreamList == null)
				return null;

			IList<double> inletCornerElevs;
			IList<GeometryPoint> upStreamPoints = AddInletSizeToList(startPhysicalPoint.X, startPhysicalPoint.Y,  inletCornerElev, originalDtmSetting, out inletCornerElevs);
			// Only the first traced line is used to orient the rectangle width.
			GeometryPoint[] upStreamSearchLine = tracedUpstreamList[0];

			if (upStreamSearchLine.Length < 2)
				return null;

			// The last point of the traced line sets the upstream direction.
			double inletWidth = FindInletWidthPerpendicularToUpstreamLine(startPhysicalPoint, upStreamSearchLine[upStreamSearchLine.Length -1 ], upStreamPoints);
			DTMCatchmentFinder finder = new DTMCatchmentFinder(dtmWithInlets);

			IList<GeometryPoint[]> boundaryList = finder.GetCatchmentBoundaryForInletLocation(originalDtmSetting, upStreamPoints, startPhysicalPoint,  inletWidth , tracedUpstreamList, catchmentDelineationSetting);

			return boundaryList;
		}

		public string NextCatchmentLabel()
		{
			return ((ILabeledElementDomainProject)m_project).ElementLabelGeneratorManager[6].NextElementLabel();
		}

		public void ShowNotFoundCatchmentMessage()
		{
			MessageBoxLibrary.ShowWarning(m_project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow, TextManager.Current["CatchmentCannotBeFound"], m_project.ProjectManager.ApplicationModel.Description.Label);
		}

		/// <summary>
		/// Maps each active catch basin id to its X/Y center, read in feet. A basin is kept only if
		/// the terrain model returns an elevation at its center, so basins outside the model are
		/// dropped.
		/// </summary>
		public IDictionary<int, GeometryPoint> GetCatchbasinCenterMap(DTMSettingElement dtmSetting)
		{
			IDictionary<int, GeometryPoint> returnDic = new Dictionary<int, GeometryPoint>();

			IDomainElementManager dem = m_domainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager);

			IField topoField = dem.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			IField xField = dem.DomainElementField("HMIGeometryXCoordinate", "HmiDataSetGeometry");
			IField yField = dem.DomainElementField("HMIGeometryYCoordinate", "HmiDataSetGeometry");

			((IUnitizedField)xField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			((IUnitizedField)yField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			IDictionary topoDic = topoField.GetValues();
			IDictionary xDic = xField.GetValues();
			IDictionary yDic = yField.GetValues();
			IDictionaryEnumerator dicEnum = topoDic.GetEnumerator();
			while (dicEnum.MoveNext())
			{
				bool isActive = (bool)dicEnum.Value;
				if (isActive)
				{
					int jId = (int) dicEnum.Key;
					double x =  (double)xField.GetValue(jId);
					double y = (double)yField.GetValue(jId);

					bool valueFound;
					dtmSetting.GetSurfaceElevation(x,y, out valueFound);
					if (valueFound)
					{
						returnDic.Add(jId,  new GeometryPoint(x, y));
					}

				}
			}


			return returnDic;
		}

		/// <summary>
		/// Builds a corner rectangle and four corner elevations for each requested id that is in
		/// the center map and whose center has an elevation. Both output dictionaries get the same
		/// keys; other ids are silently skipped.
		/// </summary>
		public IDictionary<int, IList<GeometryPoint>> GetCatchbasinInletLocationsInTerrainModel( HmIDCollection inletIds,  DTMSettingElement dtmSetting, IDictionary<int, GeometryPoint> inletCenterDic, out IDictionary<int, IList<double>> inletCornerElevationsDic)
		{
			IDictionary<int, IList<GeometryPoint>> returnInletCornerDic = new Dictionary<int, IList<GeometryPoint>>();
			inletCornerElevationsDic = new Dictionary<int, IList<double>>();
			foreach (int inletId in inletIds)
			{

					if (inletCenterDic.ContainsKey(inletId))
					{
						double x = (double)inletCenterDic[inletId].X;
						double y = (double)inletCenterDic[inletId].Y;
			

						bool valueFound;
						double cornerPointElev = dtmSetting.GetSurfaceElevation(x, y, out valueFound);
						if(valueFound)
						{
							IList<double> inletElevs;
							IList<GeometryPoint> inletBoundary = AddInletSizeToList(x, y, cornerPointElev, dtmSetting, out inletElevs);

							returnInletCornerDic.Add(inletId, inletBoundary);
							inletCornerElevationsDic.Add(inletId, inletElevs);
						}

						
				
				}
			}

			return returnInletCornerDic;

		}

		public bool CheckIfInletCenterInTerrainModel(double x, double y, DTMSettingElement dtmSetting)
		{
			bool valueFound = false;
			dtmSetting.GetSurfaceElevation(x,y, out valueFound);

			if(valueFound)
				return true;

			return false;
		}

		/// <summary>
		/// Merges the higher-basin lists of all given ids without duplicates, keeping first-seen
		/// order. Ids missing from the center map add nothing.
		/// </summary>
		public HmIDCollection FindUpstreamInletIds(HmIDCollection inletIds, DTMSettingElement originalDtm, IDictionary<int, GeometryPoint> inletCenterDic)
		{
			HmIDCollection upstreamInletIds = new HmIDCollection();
			foreach (int inletId in inletIds)
			{
				if (inletCenterDic.ContainsKey(inletId))
				{
					GeometryPoint point = inletCenterDic[inletId];
					HmIDCollection upstreamInletsFromOneInlet = FindUpstreamInletsForInlet(inletId, point, originalDtm, inletCenterDic);
					foreach (int id in upstreamInletsFromOneInlet)
					{
						if (!upstreamInletIds.Contains(id))
						{
							upstreamInletIds.Add(id);
						}
					}
				}

			}
			return upstreamInletIds;
		}

		/// <summary>
		/// Requires inletId to be a key of inletCenterDic, because the arrays hold exactly one slot
		/// per other basin. Example: start elevation 100; neighbours by distance are B 98, C 105, D
		/// 110, E 101, F 120. This yields C, D, E, and F is never examined once three are found.
		/// </summary>
		private HmIDCollection FindUpstreamInletsForInlet(int inletId, GeometryPoint inletCenterPoint, DTMSettingElement dtm,IDictionary<int, GeometryPoint> inletCenterDic)
		{
			
			HmIDCollection upstreamInletIds = new HmIDCollection(NumOfUpstreamInlets);

			if (inletCenterDic.Count < 2)
				return upstreamInletIds;

			double[] distanceList = new double[inletCenterDic.Count - 1];
			int[] idList = new int[inletCenterDic.Count - 1];

			IEnumerator<KeyValuePair<int, GeometryPoint>> dicEnum = inletCenterDic.GetEnumerator();
			int index = 0;

			while (dicEnum.MoveNext())
			{
				int jId = dicEnum.Current.Key;
				if (jId == inletId)
					continue;
				GeometryPoint p = dicEnum.Current.Value;

				double distance = GeometryLibrary.GetDistance(p.X, p.Y, inletCenterPoint.X, inletCenterPoint.Y);     
				idList[index] = jId;
				distanceList[index] = distance;
				index ++;
			}

			// Sorts the ids in step with their distances, so idList ends up nearest first.
			Array.Sort(distanceList, idList);

			bool valueFound;
			double inletZ = dtm.GetSurfaceElevation(inletCenterPoint.X, inletCenterPoint.Y, out valueFound);
			if (valueFound)
			{
				// A neighbour counts as upstream only if it is strictly higher and has an
				// elevation. Equal heights are excluded.
				for (index = 0; index < idList.Length && upstreamInletIds.Count < NumOfUpstreamInlets ; index ++)
				{
					int jId = idList[index];
					GeometryPoint p = inletCenterDic[jId];

					double z = dtm.GetSurfaceElevation(p.X, p.Y, out valueFound);
					if (valueFound && z > inletZ)
					{
						upstreamInletIds.Add(jId);
					}
				}

			}

			return upstreamInletIds;
		}

		/// <summary>
		/// Returns the four corners of an axis-aligned rectangle around (x, y), walked in order
		/// around the rectangle. Example: center (100, 50) gives (98.5, 49), (98.5, 51), (101.5,
		/// 51), (101.5, 49). Each corner's elevation goes into inletElevs at the same index.
		/// </summary>
		private List<GeometryPoint> AddInletSizeToList(double x, double y, double centerElev, DTMSettingElement dtmSetting, out IList<double> inletElevs )
		{
			List<GeometryPoint> inletCornerList = new List<GeometryPoint>(4);
			inletElevs = new List<double>(4);

			double x1 = x - m_inletLength/2.0;
			double y1 = y - m_inletWidth/2.0;
			GeometryPoint p1 = new GeometryPoint(x1, y1);
			inletCornerList.Add(p1);

			double inletCornerElev = GetInletCornerPointElev(dtmSetting, x1, y1, centerElev);
			inletElevs.Add(inletCornerElev);

			double x2 = x - m_inletLength/2.0;
			double y2 = y + m_inletWidth /2.0;
			GeometryPoint p2 = new GeometryPoint(x2, y2);
			inletCornerList.Add(p2);
			inletCornerElev = GetInletCornerPointElev(dtmSetting, x2, y2, centerElev);
			inletElevs.Add(inletCornerElev);


			double x3 = x + m_inletLength/2.0; 
			double y3 = y + m_inletWidth/2.0;
			GeometryPoint p3 = new GeometryPoint(x3, y3);
			inletCornerList.Add(p3);

			inletCornerElev = GetInletCornerPointElev(dtmSetting, x3, y3, centerElev);
			inletElevs.Add(inletCornerElev);

			double x4 = x + m_inletLength/2.0;
			double y4 = y - m_inletWidth/2.0;
			GeometryPoint p4 = new GeometryPoint(x4, y4  );
			inletCornerList.Add(p4);

			inletCornerElev = GetInletCornerPointElev(dtmSetting, x4, y4, centerElev);
			inletElevs.Add(inletCornerElev);

			return inletCornerList;

		}

		/// <summary>
		/// Corners off the terrain model take the center elevation instead, so every corner gets a
		/// value.
		/// </summary>
		private double GetInletCornerPointElev(DTMSettingElement dtmSetting, double x, double y, double centerElev)
		{
			bool valueFound;
			double z = dtmSetting.GetSurfaceElevation(x, y, out valueFound);
			if (valueFound)
			{
				return z;
			}

			return centerElev;
		}

		/// <summary>
		/// Corners 0 and 2 are diagonal opposites, as are 1 and 3. Each sum measures one diagonal's
		/// extent relative to the line from the basin center to the upstream point, and the larger
		/// sum is returned. Expects at least four points in the order AddInletSizeToList produces.
		/// </summary>
		private double FindInletWidthPerpendicularToUpstreamLine(GeometryPoint inletCenterP, GeometryPoint upperP, IList<GeometryPoint> inletPoints)
		{
			LineSimplifier helper = new LineSimplifier();
			double p1Length = helper.GetDistanceToLine(inletCenterP, upperP, inletPoints[0]);
			double p2Length = helper.GetDistanceToLine(inletCenterP, upperP, inletPoints[1]);
			double p3Length = helper.GetDistanceToLine(inletCenterP, upperP, inletPoints[2]);
			double p4Length = helper.GetDistanceToLine(inletCenterP, upperP, inletPoints[3]);

			double width1 = p1Length + p3Length;
			double width2 = p2Length + p4Length;

			if (width1 > width2)
				return width1;
			else
				return width2;
		}

		/// <summary>
		/// Builds a fresh settings object on each call from the project's terrain setting manager,
		/// so changes there apply to the next delineation.
		/// </summary>
		private CatchmentDelineationSetting GetCatchmentDelineationSetting()
		{
			DTMSettingElementManager elementManager = ((StormSewerProductProject)m_project).DTMSettingElementManager;
			CatchmentDelineationSetting upstreamSetting = new CatchmentDelineationSetting() ;
			upstreamSetting.SearchStep = elementManager.SearchStep;
			upstreamSetting.AngleStep = elementManager.AngleStep;
			upstreamSetting.DistanceBetween2PointsToStopSearch = elementManager.DistanceDifferenceToStopSearch;
			upstreamSetting.MinimumLowPointDepthForDownstreamTrace = elementManager.CatchmentDelineationMinimumLowPointDepth;
			upstreamSetting.GapToleranceBetweenCatchments = elementManager.GapTolerance;
			upstreamSetting.MaxPerpendicularDistanceInSimplifyBoundary = elementManager.MaxPerpendicularDistanceInSimplifyBoundary;
			upstreamSetting.RunSimplifyBoundary = elementManager.RunBoundarySimplify;
			upstreamSetting.BendAngleToReduceStep = elementManager.BendAngleToReduceStep;
			return upstreamSetting;
		}

		/// <summary>
		/// Runs the copy-and-set-elevation call at most twice. A first failure is swallowed and
		/// retried with the final-run flag set. A second failure is traced and returns null. On
		/// success the result is wrapped with the input setting's application model and source
		/// unit.
		/// </summary>
		public DTMSettingElement AddInletsToTerrainModel(IList<IList<GeometryPoint>> inletList, IList< IList<double>> inletElevations, DTMSettingElement dtmSetting, Unit sourceUnit, bool copyTerrainModel)
		{

			object newTerrainModel = null;
			object civilDtmObject = dtmSetting.GetCivilDTMObject();
			TRexCoreClient trexCore = new TRexCoreClient();
			trexCore.ApplicationModel = m_project.ProjectManager.ApplicationModel;
			int runNumber = 0;
			bool hasError = false;


			// Loop trace: run 0 always enters. After run 1 it re-enters only if run 1 threw. It
			// stops after run 2 in all cases, either by returning null or by leaving the loop.
			while (runNumber == 0 ||  (runNumber == 1 && hasError))
			{
				runNumber++;
				try
				{

					bool isFinalRun=false;
					if (hasError)
						isFinalRun = true;

					newTerrainModel = trexCore.CopyDTMAndSetGroundElevationForInlets(inletList, inletElevations, civilDtmObject, sourceUnit, copyTerrainModel, isFinalRun);
				}
				catch(Exception ex)
				{
					hasError = true;
					if (runNumber > 1)
					{
						TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "AddInletsToTerrainModel", ex.Message);
						return null;
					}
				}
			}

			DTMSettingElement newDtm = new DTMSettingElement(dtmSetting.ApplicationModel, newTerrainModel, dtmSetting.SourceUnit);
			return newDtm;

		}

		/// <summary>
		/// Copies the boundary and repeats its first point at the end so the ring is closed for the
		/// point-in-polygon test. The boundary must have at least one point.
		/// </summary>
		public HmIDCollection GetInletIdsInCatchment(int inletId, GeometryPoint[] boundaryPoints, IDictionary<int, GeometryPoint> inletCenterDic)
		{
			HmIDCollection returnIdsInCatchment = new HmIDCollection();

			GeometryPoint[] boundaryPointsWithExtraEndPoint = new GeometryPoint[boundaryPoints.Length+1];

			for (int index = 0; index < boundaryPoints.Length ; index ++)
			{
				boundaryPointsWithExtraEndPoint[index] =  boundaryPoints[index];
			}

			boundaryPointsWithExtraEndPoint[boundaryPoints.Length] = boundaryPoints[0];

			IEnumerator<KeyValuePair<int, GeometryPoint>> dicEnum = inletCenterDic.GetEnumerator();
			while (dicEnum.MoveNext())
			{
				KeyValuePair<int, GeometryPoint> pair = dicEnum.Current;
				int pId = pair.Key;
				GeometryPoint p = pair.Value;

				if  (pId != inletId && MathLibrary.IsPointInPolygon(p, boundaryPointsWithExtraEndPoint))
				{
					returnIdsInCatchment.Add(pId);
				}
			}

			return returnIdsInCatchment;
		}


		/// <summary>
		/// Keeps the order of the given ids and skips ids without corners, so the two outputs stay
		/// aligned index by index.
		/// </summary>
		public IList< IList<GeometryPoint>> GetInletCornerPointsToAddToTerrainModel (HmIDCollection inletIdsInTerrain, IDictionary<int, IList<GeometryPoint>> inletCornerDic, IDictionary<int, IList<double>> inletCornerElevationsDic, out IList<IList<double>> cornerElevationsList)
		{
			IList< IList<GeometryPoint>> returnCornerList = new List<IList<GeometryPoint>>();
			cornerElevationsList = new List<IList<double>>();
			foreach (int id in inletIdsInTerrain)
			{
				if (inletCornerDic.ContainsKey(id))
				{
					returnCornerList.Add(inletCornerDic[id]);
					// Safe to index because GetCatchbasinInletLocationsInTerrainModel fills both
					// dictionaries with the same keys.
					cornerElevationsList.Add(inletCornerElevationsDic[id]);
				}
			}

			return returnCornerList;

		}

		/// <summary>
		/// Reads eight lines from a fixed text file and takes the first space-separated token of
		/// each. In order these are: search step, angle step, stop distance, minimum low-point
		/// depth, bend angle, maximum perpendicular distance, a simplify flag where 1 means true,
		/// and gap tolerance. Returns null if the file does not exist.
		/// </summary>
		private CatchmentDelineationSetting ReadSearchOptionData()
		{
			string fileName = @"c:\temp\catsetting.txt";

			if (!System.IO.File.Exists(fileName))
				return null;

			CatchmentDelineationSetting searchOption = new CatchmentDelineationSetting();

			StreamReader sr = new StreamReader(fileName, Encoding.ASCII);
			try
			{ 
				string line = sr.ReadLine();
				string[] array = line.Split(' ');
				searchOption.SearchStep = Convert.ToDouble(array[0]);

				line = sr.ReadLine();
				array = line.Split(' ');
				searchOption.AngleStep = Convert.ToDouble(array[0]);


				line = sr.ReadLine();
				array = line.Split(' ');
				searchOption.DistanceBetween2PointsToStopSearch = Convert.ToDouble(array[0]);

				line = sr.ReadLine();
				array = line.Split(' ');
				searchOption.MinimumLowPointDepthForDownstreamTrace = Convert.ToDouble(array[0]);

				line = sr.ReadLine();
				array = line.Split(' ');
				searchOption.BendAngleToReduceStep = Convert.ToDouble(array[0]);

				line = sr.ReadLine();
				array = line.Split(' ');
				searchOption.MaxPerpendicularDistanceInSimplifyBoundary = Convert.ToDouble(array[0]);

				line = sr.ReadLine();
				array = line.Split(' ');
				int useSimplification = Convert.ToInt32(array[0]);
				if (useSimplification == 1)
					searchOption.RunSimplifyBoundary = true;
				else 
					searchOption.RunSimplifyBoundary = false;

				line = sr.ReadLine();
				array = line.Split(' ');
				searchOption.GapToleranceBetweenCatchments = Convert.ToDouble(array[0]);

			}
			finally
			{
				// Closing in finally releases the file even if a line is missing or fails to
				// parse.
				sr.Close();
			}


			return searchOption;

		}
	}
}
