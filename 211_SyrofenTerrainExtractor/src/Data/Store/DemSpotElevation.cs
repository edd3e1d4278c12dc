/*
 * Builds the terrain model from spot elevation values stored on point elements of the open domain
 * project, not from a file. Load fetches every point element ID and looks up each one's geometry
 * and spot elevation. It then adds the resulting points to DTMInput and builds the DTM unless the
 * user aborted.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Bentley.Geometry;

namespace Syrofen.TerrainExtractor.Data.Store
{
	class DemSpotElevation : DemDTM, IDemLoadable, IDemData
	{
    /// <summary>
    /// Element type ID passed to DomainElementManager to get the point elements.
    /// </summary>
    private const int PointElementType = 70;

    public DemSpotElevation() { }

    #region IDemLoadable Members

    public bool Load(object dataset, string path, string demName, Syrofen.Framework.Application.IDomainProject project, 
                     Syrofen.Support.User.IProgressIndicator progress, 
                     Syrofen.Support.Units.Unit xyUnit, Syrofen.Support.Units.Unit zUnit, int hWnd)
    {
      base.m_xyUnit = xyUnit;
      base.m_zUnit = zUnit;
      base.m_hwnd = hWnd;

      IDomainDataSet domainData = project.DomainDataSet;
      IDomainElementManager PointManager = domainData.DomainElementManager(PointElementType);
      // The field's working unit index is set to the one for zUnit before its values are read
      // through GetValues below.
      IField SpotElevationField = PointManager.ModelingElementField("IdahoSpotElevation_SpotElevation");
      ((IUnitizedField)SpotElevationField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.Current.UnitIndexFor(zUnit);
      IField PointCoordinateField = PointManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
      HmIDCollection PointIDs = PointManager.ElementIDs();
      IHmIDToDoubleDictionary spotElevationCollection = (IHmIDToDoubleDictionary) SpotElevationField.GetValues();
      IHmIDToObjectDictionary pointCoordinateCollection = (IHmIDToObjectDictionary)PointCoordinateField.GetValues();

      ResetDTM();

      progress.AddTask(TextManager.Current["ht.LoadPointData"]);
      progress.IncrementTask();
      progress.BeginTask(PointIDs.Count);
      // Every ID yields a point with no validity check, so the array fills in order and only
      // shrinks on abort.
      DPoint3d[] points = new DPoint3d[PointIDs.Count];

      int totalPoints = 0;
      for (int i = 0; i < PointIDs.Count; i++)
      {
        progress.IncrementStep();
        if (progress.IsAborted)
        {
          break;
        }
        GeometryPoint pointLoc = (GeometryPoint)pointCoordinateCollection[PointIDs[i]];
        points[totalPoints++] = new DPoint3d(pointLoc.X, pointLoc.Y, spotElevationCollection[PointIDs[i]]);   
      }

      // resize points array if loading was aborted
      if (points.Length != totalPoints)
      {
        DPoint3d[] tempPoint = new DPoint3d[totalPoints];
        System.Array.Copy(points, 0, tempPoint, 0, totalPoints);
        points = tempPoint;
      }
      // Checked before the abort test, so an abort can throw here rather than return. For example,
      // aborting after 2 of 50 points gives a 2-element array and this exception.
      if (points.Length < 3)
      {
        throw (new System.ApplicationException(TextManager.Current["ht.TooFewSpotsForDTM"]));
      }
      if (!progress.IsAborted)
      {
        DTMInput.AddPoints(points);
      }
      progress.EndTask();

      m_loaded = (!progress.IsAborted);
      if (m_loaded)
      {
        base.BuildDTM(progress);
      }
      
      // Returns true on abort as well, with Loaded false.
      return (true);
    }

    #endregion

		/// <summary>
		/// False marks this source as read from the project rather than from a file.
		/// </summary>
		public override bool IsFileBased
		{
			get
			{
        return false;
			}
		}

    public override DemTypes Type
    {
      get
      {
        return DemTypes.SpotElevation;
      }
    }

    #region IDemLoadable Members

    public ProgressTypeDuringLoad ProgressType
    {
      get { return ProgressTypeDuringLoad.ProgressStep; }
    }

    #endregion
	}
}
