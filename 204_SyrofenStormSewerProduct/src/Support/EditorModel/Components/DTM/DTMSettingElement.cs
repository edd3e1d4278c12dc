/*
 * Holds one terrain-model (DTM) display and analysis setting: where the surface comes from, its
 * source unit, and how its boundary, contours and triangles are drawn. It also answers elevation,
 * trace and drape queries against the surface. Surface queries go through the private DTM
 * property, which reloads the surface through LoadTerrainModel whenever the source type, path or
 * model string differs from the snapshot taken at the last load. Coordinates and depths come in as
 * feet, are converted to the DTM's source unit for the terrain engine, and results come back in
 * feet. Settings persist as XML attributes through Write and Read, and most queries check
 * IsTerrainModelSettingValid first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;

using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.TerrainExtractor.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Framework.Support;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM
{
	/// <summary>
	/// A terrain source setting plus its lazily loaded surface. Instances built from a civil-side
	/// DTM object skip file validation and reloading entirely.
	/// </summary>
	[Serializable]
	public class DTMSettingElement : IStorageAtom, INamable
	{
		/// <summary>
		/// Static counter shared by every instance; the first constructor takes the next value for
		/// ID, so IDs start at 2000 and rise by one per setting created.
		/// </summary>
		public static int m_nextDtmId = 2000;
		/// <summary>
		/// Separate static counter handed out by NextDownstreamTracePathId, starting at 4000 so
		/// trace path IDs stay apart from DTM IDs.
		/// </summary>
		public static int m_nextDownstreamTracePathId = 4000;

		#region private members

		private string m_label;
		private int m_id;
		private bool m_isSelected;
		private bool m_isActive;
		private string m_dtmFilePath = string.Empty;
		private string m_dtmModelString;
		private Unit m_sourceUnit = Unit.Meters;
		private DrawingColor m_boundaryLineColor = new DrawingColor(255, 0, 0, 255);
		private double m_boundaryLineWidth = 1;
		private bool m_showContour;
		private int m_majorLineIntervalNumOfMinorLines = 5;
		private DrawingColor m_majorLineColor = new DrawingColor(255, 0, 0, 255);
		private double m_minorLineInterval = 2;
		private DrawingColor m_minorLineColor = new DrawingColor(0, 0, 255, 255);
		private bool m_showTriangles;
		private DrawingColor m_triangleColor = new DrawingColor(210, 210, 210, 255);
		private IList<GeometryPoint[]> m_triangleLinePoints;
		private string m_elevationField = string.Empty;
		private IFileProxy m_fileProxy;

		private string m_projectWiseSerializedString;

		/// <summary>
		/// Set by LoadTerrainModel; together with m_dtmDataValid it tells the DTM property whether
		/// a load is still pending.
		/// </summary>
		private bool m_isLoaded;
		/// <summary>
		/// Snapshot of the type, path and model string at the last load; the DTM property compares
		/// these with the current values to decide when to reload.
		/// </summary>
		private int m_originalDTMType;
		private int m_dtmType = (int)DemTypes.Tin;
		private string m_originalDtmFilePath = string.Empty;
		private string m_originalDTMModelString = string.Empty;
		private bool m_dtmDataValid = true;
		private IDemData m_dtm;
		private IProjectApplicationModel m_applicationModel;
		private TRexCoreClient m_trexClient;
		private bool m_isDefaultSetting = false;
		/// <summary>
		/// Starts true so the first surface access always loads; LoadTerrainModel clears it, and
		/// callers set it again to force a reload of an unchanged source.
		/// </summary>
		private bool m_isSourceUpdated = true;
		private IList<int> m_downstreamTracePathIdList;
		private bool m_isDTMFromCivilSide;
		private bool m_isRunningTest = false;

		/// <summary>
		/// Cache flags that callers read and set; GetTriangleLinePoints clears
		/// m_needToLoadTriangles after refetching the triangle lines.
		/// </summary>
		private bool m_needToUpdateTerrainModelLines = true;
		private bool m_needToLoadTriangles = true;

		#endregion

		#region constructors
		/// <summary>
		/// Allows a null application model, in which case the RealDWG directory setup is skipped,
		/// but the terrain client is still created with that null model. Each instance built here
		/// takes the next static DTM ID.
		/// </summary>
		public DTMSettingElement(IProjectApplicationModel applicationModel)
		{
			if(applicationModel != null)
			{
				RealDWGLibrary.InitializeRealDWGDllDirectory(applicationModel.Description.LicensePlatformType == LicensingFacade.LicensePlatformType.MicroStation, applicationModel.Description.PlatformVersion);
			}
			
			m_applicationModel = applicationModel;
			ID = NextDtmID();
			m_trexClient = new TRexCoreClient();
			m_trexClient.ApplicationModel = m_applicationModel;
		}

		/// <summary>
		/// Wraps a surface object that already exists as a TIN DEM and marks it loaded, valid and
		/// civil-side, so later validation returns true at once and the DTM property never reloads
		/// it. This constructor does not assign an ID, so ID stays 0 until it is set.
		/// </summary>
		public DTMSettingElement(IProjectApplicationModel applicationModel, object dtm, Unit sourceUnit)
		{
			RealDWGLibrary.InitializeRealDWGDllDirectory(applicationModel.Description.LicensePlatformType == LicensingFacade.LicensePlatformType.MicroStation, applicationModel.Description.PlatformVersion);

			m_applicationModel = applicationModel;
			m_trexClient = new TRexCoreClient();
			m_trexClient.ApplicationModel = applicationModel;
			m_sourceUnit = sourceUnit;
			m_dtm = m_trexClient.CreateDem(DemTypes.Tin, dtm, sourceUnit, sourceUnit);
			m_dtmDataValid = true;
			m_isLoaded = true;
			m_isDTMFromCivilSide = true;
		}
		#endregion

		#region private method
		private double GetAverage(IList<double> values)
		{
			double sum = 0;

			foreach(double item in values)
			{
				sum += item;
			}

			return sum / values.Count;
		}
		#endregion

		#region
		public string Label
		{
			get { return m_label; }
			set { m_label = value; }
		}

		public int ID
		{
			get { return m_id; }
			set { m_id = value; }
		}

		public bool IsSelected
		{
			get { return m_isSelected; }
			set { m_isSelected = value; }
		}

		public bool IsActive
		{
			get { return m_isActive; }
			set { m_isActive = value; }
		}

		public string DTMFilePath
		{
			get { return m_dtmFilePath; }
			set { m_dtmFilePath = value; }
		}

		public string DTMModelString
		{
			get { return m_dtmModelString; }
			set { m_dtmModelString = value; }
		}

		public string ElevationField
		{
			get { return m_elevationField; }
			set { m_elevationField = value; }
		}

		public Unit SourceUnit
		{
			get { return m_sourceUnit; }
			set { m_sourceUnit = value; }
		}

		public int DTMType
		{
			get { return m_dtmType; }
			set { m_dtmType = value; }
		}

		public DrawingColor BoundaryLineColor
		{
			get { return m_boundaryLineColor; }
			set { m_boundaryLineColor = value; }
		}

		public double BoundaryLineWidth
		{
			get { return m_boundaryLineWidth; }
			set { m_boundaryLineWidth = value; }
		}

		public bool ShowContour
		{
			get { return m_showContour; }
			set { m_showContour = value; }
		}

		public int MajorLineIntervalNumOfMinorLines
		{
			get { return m_majorLineIntervalNumOfMinorLines; }
			set { m_majorLineIntervalNumOfMinorLines = value; }
		}

		public double MajorLineInterval
		{
			// Derived value: the minor interval times the number of minor lines per major, e.g. 2
			// × 5 = 10. The setter stores nothing, so set MinorLineInterval and
			// MajorLineIntervalNumOfMinorLines instead.
			get { return m_minorLineInterval * m_majorLineIntervalNumOfMinorLines; }
			set { }
		}

		public DrawingColor MajorLineColor
		{
			get { return m_majorLineColor; }
			set { m_majorLineColor = value; }
		}

		public double MinorLineInterval
		{
			get { return m_minorLineInterval; }
			set { m_minorLineInterval = value; }
		}

		public DrawingColor MinorLineColor
		{
			get { return m_minorLineColor; }
			set { m_minorLineColor = value; }
		}

		public bool ShowTriangles
		{
			get { return m_showTriangles; }
			set { m_showTriangles = value; }
		}

		public DrawingColor TriangleColor
		{
			get { return m_triangleColor; }
			set { m_triangleColor = value; }
		}

		public IFileProxy DTMFileProxy
		{
			get { return m_fileProxy; }
			set 
			{
				// Keeps DTMFilePath in step with the proxy. A ProjectWise proxy uses its string
				// form as the path, any other proxy uses its local file name, and null clears the
				// path.
				m_fileProxy = value; 
				if(m_fileProxy != null)
				{
					m_dtmFilePath = m_fileProxy.LocalFileName;
					if(m_fileProxy is ProjectWiseFileProxy)
					{
						m_dtmFilePath = m_fileProxy.ToString();
					}
				}
				else
				{
					m_dtmFilePath = string.Empty;
				}
			}
		}

		public bool IsDTMDataValid
		{
			// Read-only; it is cleared by failed validation or loading and reset by
			// LoadTerrainModel from the DEM's Loaded flag.
			get { return m_dtmDataValid; }
		}

		public bool IsDefaultSetting
		{
			get { return m_isDefaultSetting; }
			set { m_isDefaultSetting = value; }
		}
	
		public bool IsSourceUpdated
		{
			get { return m_isSourceUpdated; }
			set { m_isSourceUpdated = value; }
		}

		/// <summary>
		/// INamable member
		/// </summary>
		public string Name
		{
			get { return "DTMSetting"; }
		}

		public IList<int> DownstreamTracePathIdList
		{
			get 
			{
				// Created on first access, so the getter never returns null.
				if(m_downstreamTracePathIdList == null)
				{
					m_downstreamTracePathIdList = new List<int>();
				}

				return m_downstreamTracePathIdList; 
			}
		}

		public IProjectApplicationModel ApplicationModel
		{
			get { return m_applicationModel; }
		}

		public bool IsRunningTest
		{
			get { return m_isRunningTest; }
			set { m_isRunningTest = value; }
		}

		public bool NeedToUpdateTerrainModelLines
		{
			get { return m_needToUpdateTerrainModelLines; }
			set { m_needToUpdateTerrainModelLines = value; }
		}

		public bool NeedToLoadTriangles
		{
			get { return m_needToLoadTriangles; }
			set { m_needToLoadTriangles = value; }
		}
		#endregion

		#region public method
		/// <summary>
		/// Checks in order: civil-side surfaces pass, a default setting passes once, TIN sources
		/// are checked by file extension and platform, LandXML/DGN/DXF/shape sources by extension,
		/// and any other type needs the terrain client to report at least MicroStation SS3.
		/// errorMessage carries a resource key such as "NoValidTerrainModelData"; most failures
		/// also mark the data invalid.
		/// </summary>
		public bool IsTerrainModelSettingValid(out string errorMessage)
		{
			errorMessage = string.Empty;

			if(m_isDTMFromCivilSide == true)
			{
				return true;
			}

			// The default flag is consumed here, so only the first call returns true
			// unconditionally; later calls run the full checks.
			if(m_isDefaultSetting == true)
			{
				m_isDefaultSetting = false;
				return true;
			}

			if(DTMType == (int)DemTypes.Tin)
			{
				string fileName = string.Empty;

				if(m_fileProxy != null)
				{
					fileName = m_fileProxy.LocalFileName;
				}

				if(fileName == null || fileName.Equals(string.Empty))
				{
					errorMessage = "NoValidTerrainModelData";
					return false;
				}

				// A ".tin" file is always accepted; ".dtm" needs the InRoads license platform;
				// ".fil" is accepted only when the process is not 64-bit; any other extension
				// fails.
				string fileExtention = Path.GetExtension(fileName).ToLowerInvariant().Trim();

				try
				{
					switch (fileExtention)
					{
						case ".tin":
							return true;
						case ".dtm":
							if (m_applicationModel.Description.LicensePlatformType != LicensingFacade.LicensePlatformType.InRoads)
							{
								errorMessage = "ht.InRoadsWrongPlatform";
								m_dtmDataValid = false;
								return false;
							}
							break;
						case ".fil":
							if (!ProcessLibrary.IsRunningAs64Bit)
							{
								//break the switch
								break;
							}
							else
							{
								errorMessage = "ht.unsupportedPlatformBuild";
								m_dtmDataValid = false;
								return false;
							}
						default:
							errorMessage = "NoValidTerrainModelData";
							m_dtmDataValid = false;
							return false;
					}
					return true;
				}
				catch (Exception)
				{
					m_dtmDataValid = false;
					return false;
				}
			}
			else if((DTMType == (int)DemTypes.LandXml) ||
				(DTMType == (int)DemTypes.BentleyDGN) || (DTMType == (int)DemTypes.DXFContour) || (DTMType == (int)DemTypes.ShapeFile))
			{
				// File-based non-TIN types need a non-empty local file name whose extension
				// matches the type: ".xml" for LandXML, ".dwg" or ".dxf" for DGN and DXF contour,
				// and ".shp" for shape files.
				string fileName = string.Empty;

				if(m_fileProxy != null)
				{
					fileName = m_fileProxy.LocalFileName;
				}

				if(fileName == null || fileName.Equals(string.Empty))
				{
					errorMessage = "NoValidTerrainModelData";
					m_dtmDataValid = false;
					return false;
				}

				string fileExtention = Path.GetExtension(fileName).ToLowerInvariant().Trim();

				if((DTMType == (int)DemTypes.LandXml) && (!fileExtention.Equals(".xml")) ||
					(((DTMType == (int)DemTypes.BentleyDGN) || (DTMType == (int)DemTypes.DXFContour)) && ((!fileExtention.Equals(".dwg"))&&(!fileExtention.Equals(".dxf"))) ||
					(DTMType == (int)DemTypes.ShapeFile) && (!fileExtention.Equals(".shp"))))
				{
					errorMessage = "NoValidTerrainModelData";
					m_dtmDataValid = false;
					return false;
				}
				else
				{
					return true;
				}
			}
			else
			{
				// Reached for SurfaceObject and any other type value; acceptance then depends only
				// on the platform version.
				if(m_trexClient.IsAtLeastMicrostationSS3)
				{
					return true;
				}
				else
				{
					errorMessage = "NotSupportDGNDTM";
					m_dtmDataValid = false;
					return false;
				}
			}
		}

		/// <summary>
		/// The types listed here are the ones for which the user must pick an elevation field;
		/// LoadTerrainModel passes ElevationField to any DEM that accepts one.
		/// </summary>
		public bool NeedToSetElevationField()
		{
			if((DTMType == (int)DemTypes.BentleyDGN) || (DTMType == (int)DemTypes.DXFContour) || (DTMType == (int)DemTypes.ShapeFile))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Builds the label from the source: the bare file name for file types (with " : " and the
		/// model string appended for ".fil"), or the model string for a surface object. The label
		/// is left unchanged when there is no file name, a TIN file has another extension, or the
		/// model string is empty.
		/// </summary>
		public void SetTerrainModelLabel()
		{
			if((DTMType == (int)DemTypes.Tin) || (DTMType == (int)DemTypes.LandXml) ||
				(DTMType == (int)DemTypes.BentleyDGN) || (DTMType == (int)DemTypes.DXFContour) || (DTMType == (int)DemTypes.ShapeFile))
			{
				string fileName = string.Empty;
				
				if(m_fileProxy != null)
				{
					fileName = m_fileProxy.LocalFileName;
				}

				if(fileName.Equals(string.Empty))
				{
					return;
				}

				string fileExtention = Path.GetExtension(fileName).ToLowerInvariant().Trim();

				string tempFileName = Path.GetFileName(fileName);

				if(DTMType == (int)DemTypes.Tin)
				{
					try
					{
						switch (fileExtention)
						{
							case ".tin":
								this.Label =  tempFileName;
								break;
							case ".dtm":
								this.Label = tempFileName;
								break;
							case ".fil":
								this.Label = tempFileName + " : " + DTMModelString;
								break;
						}
					}
					catch (Exception)
					{
					}
				}
				else
				{
					this.Label = tempFileName;
					return;
				}
			}
			else if(DTMType == (int)DemTypes.SurfaceObject)
			{
				if((DTMModelString != null)&&(!DTMModelString.Equals(string.Empty)))
				{
					Label = DTMModelString;
				}
			}
		}


		#region read write
		/// <summary>
		/// The stream must be an XML write stream. Attribute names must match those in Read, since
		/// Read looks values up by name and falls back to defaults.
		/// </summary>
		public void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;
			stream.WriteAttribute("DTMType", m_dtmType);
			stream.WriteAttribute("Label", m_label);
			stream.WriteAttribute("ID", m_id);
			stream.WriteAttribute("IsSelected", m_isSelected);
			stream.WriteAttribute("IsActive", m_isActive);
			stream.WriteAttribute("DTMFilePath", m_dtmFilePath);
			stream.WriteAttribute("DTMModelString", m_dtmModelString);
			stream.WriteAttribute("ElevationField", m_elevationField);
			
			// The unit is stored as its index in the unit conversion manager, not by name, and
			// Read maps it back through the same manager.
			int sourceUnitIndex = (int)UnitConversionManager.Current.UnitIndexFor(m_sourceUnit);
			stream.WriteAttribute("SourceUnitIndex", sourceUnitIndex);
			
			stream.WriteAttribute("BoundaryLineWidth", m_boundaryLineWidth);
			stream.WriteAttribute("BoundaryLineColor", m_boundaryLineColor);
			stream.WriteAttribute("ShowContour", m_showContour);
			stream.WriteAttribute("ContourMajorLineIntervalNumOfMinorLines", m_majorLineIntervalNumOfMinorLines);
			stream.WriteAttribute("ContourMajorLineColor", m_majorLineColor);
			stream.WriteAttribute("ContourMinorLineInterval", m_minorLineInterval);
			stream.WriteAttribute("ContourMinorLineColor", m_minorLineColor);
			stream.WriteAttribute("ShowTriangles", m_showTriangles);
			stream.WriteAttribute("TriangleLineColor", m_triangleColor);

			// The serialized proxy is written only when one is set; Read rebuilds the proxy from
			// it and from it takes the final DTMFilePath.
			if(m_fileProxy != null)
			{
				stream.WriteAttribute("ProjectWiseSerializedString", m_fileProxy.Serialize());
			}
		}

		/// <summary>
		/// Reads each attribute with a fallback for older or partial data. Afterwards the proxy is
		/// rebuilt from its serialized string and the default-setting flag is cleared.
		/// </summary>
		public void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;
			m_dtmType = stream.ReadIntAttribute("DTMType", (int)DemTypes.Tin);
			m_label = stream.ReadStringAttribute("Label", string.Empty);
			m_id = stream.ReadIntAttribute("ID", 0);
			m_isSelected = stream.ReadBooleanAttribute("IsSelected", false);
			m_isActive = stream.ReadBooleanAttribute("IsActive", false);
			m_dtmFilePath = stream.ReadStringAttribute("DTMFilePath", string.Empty);
			m_dtmModelString = stream.ReadStringAttribute("DTMModelString", string.Empty);
			m_elevationField = stream.ReadStringAttribute("ElevationField", string.Empty);
			
			// Read without a fallback value, unlike the other attributes.
			int sourceUnitIndex = stream.ReadIntAttribute("SourceUnitIndex");
			m_sourceUnit = UnitConversionManager.Current.UnitAt((UnitConversionManager.UnitIndex)sourceUnitIndex);
		
			m_boundaryLineWidth = stream.ReadDoubleAttribute("BoundaryLineWidth", 1.0);
			m_boundaryLineColor = stream.ReadDrawingColorAttribute("BoundaryLineColor", new DrawingColor(255, 0, 0, 255));
			m_projectWiseSerializedString = stream.ReadStringAttribute("ProjectWiseSerializedString", string.Empty);

			m_showContour = stream.ReadBooleanAttribute("ShowContour", false);
			// When the attribute is missing this default is 10 major-to-minor lines, while a new
			// instance starts at 5. A missing triangle color likewise reads as (128, 255, 255,
			// 255) rather than the initializer's color.
			m_majorLineIntervalNumOfMinorLines = stream.ReadIntAttribute("ContourMajorLineIntervalNumOfMinorLines", 10);
			m_majorLineColor = stream.ReadDrawingColorAttribute("ContourMajorLineColor", new DrawingColor(255, 0, 0, 255));
			m_minorLineInterval = stream.ReadDoubleAttribute("ContourMinorLineInterval", 2.0);
			m_minorLineColor = stream.ReadDrawingColorAttribute("ContourMinorLineColor", new DrawingColor(0, 0, 255, 255));

			m_showTriangles = stream.ReadBooleanAttribute("ShowTriangles", false);
			m_triangleColor = stream.ReadDrawingColorAttribute("TriangleLineColor", new DrawingColor(128, 255, 255, 255));

			// Surface objects never keep a file proxy. For other types a failed deserialization
			// leaves the proxy null but keeps the path read from "DTMFilePath".
			if(!m_projectWiseSerializedString.Equals(string.Empty))
			{
				if(m_dtmType != (int)DemTypes.SurfaceObject)
				{
					try
					{
						m_fileProxy = FileProxyFactory.CreateAndDeserialize(m_projectWiseSerializedString, false, true);
						
						if(m_fileProxy is ProjectWiseFileProxy)
						{
							m_dtmFilePath = m_fileProxy.ToString();
						}
						else
						{
							m_dtmFilePath = m_fileProxy.LocalFileName;
						}
					}
					catch (Exception)
					{
						m_fileProxy = null;
					}
				}
				else
				{
					m_fileProxy = null;
				}
			}


			// A setting loaded from storage is never treated as the default, so the one-time pass
			// in IsTerrainModelSettingValid does not apply to it.
			m_isDefaultSetting = false;
		}
		#endregion

		public int GetNumberOfTriangles()
		{
			return DTM.NumberOfTriangles;
		}

		/// <summary>
		/// Returns null when the setting fails validation; otherwise the DTM property may load the
		/// surface before the boundary is read in the source unit.
		/// </summary>
		public virtual GeometryPoint[] GetBoundaryDisplayPoints()
		{
			string msg;

			if(!this.IsTerrainModelSettingValid(out msg))
			{
				return null;
			}

			GeometryPoint[] dtmBoundaryPoints = DTM.GetDTMBoundaryPoints(SourceUnit);
			return dtmBoundaryPoints;
		}

		public IList<GeometryPoint[]> GetVoidAreaBoundaryPoints()
		{
			string msg;

			if(!this.IsTerrainModelSettingValid(out msg))
			{
				return null;
			}

			return DTM.GetVoidAreaBoundaries(SourceUnit);
		}

		public IList<GeometryPoint[]> GetContourLinePoints(double interval, out IList<double> contourLineElevations)
		{
			string msg;

			if(!this.IsTerrainModelSettingValid(out msg))
			{
				contourLineElevations = null;
				return null;
			}

			return DTM.GetContourLines(interval, SourceUnit, out contourLineElevations);
		}


		/// <summary>
		/// Cached: the triangle lines are refetched only when none are cached or
		/// NeedToLoadTriangles is set. Unlike the boundary and contour queries, this skips
		/// validation.
		/// </summary>
		public IList<GeometryPoint[]> GetTriangleLinePoints()
		{
			if(m_triangleLinePoints == null || NeedToLoadTriangles)
			{
				m_triangleLinePoints = DTM.GetTriangleLines(SourceUnit);
				NeedToLoadTriangles = false;
			}

			return m_triangleLinePoints;
		}

		/// <summary>
		/// The start point and depth are taken as feet and converted to the source unit before the
		/// trace; the engine receives SourceUnit so it can express its results. The upstream
		/// version below follows the same steps.
		/// </summary>
		public IList<GeometryPoint[]> GetTraceDownstreamPoints(GeometryPoint startPoint, double minimumLowPointDepth)
		{
			double tempStartPointX = SourceUnit.ConvertFrom(startPoint.X, Unit.Feet);
			double tempStartPointY = SourceUnit.ConvertFrom(startPoint.Y, Unit.Feet);
			GeometryPoint tempStartPoint = new GeometryPoint(tempStartPointX, tempStartPointY);
			double tempMinimumLowPointDepth = SourceUnit.ConvertFrom(minimumLowPointDepth, Unit.Feet);
			return DTM.GetTraceDownstreamResults(tempStartPoint, tempMinimumLowPointDepth, SourceUnit);
		}

		public IList<GeometryPoint[]> GetTraceUpstreamPoints(GeometryPoint startPoint, double minimumLowPointDepth)
		{
			double tempStartPointX = SourceUnit.ConvertFrom(startPoint.X, Unit.Feet);
			double tempStartPointY = SourceUnit.ConvertFrom(startPoint.Y, Unit.Feet);
			GeometryPoint tempStartPoint = new GeometryPoint(tempStartPointX, tempStartPointY);
			double tempMinimumLowPointDepth = SourceUnit.ConvertFrom(minimumLowPointDepth, Unit.Feet);
			return DTM.GetTraceUpstreamResults(tempStartPoint, tempMinimumLowPointDepth, SourceUnit);
		}

		/// <summary>
		/// A drape needs at least two points; fewer, or null, gives null without touching the
		/// surface.
		/// </summary>
		public IList<Point> GetLinkDistanceFromStartAndGroundElevationPointList(GeometryPoint3D[] points)
		{
			if (points == null || points.Length < 2)
			{
				return null;
			}
			return DTM.GetDrapeDistanceFromStartAndSurfaceElevationPointList(points, SourceUnit);
		}

		public IList<Point> GetLinkDistanceFromStartAndGroundElevationPointList(GeometryPoint3D[] points, int conduitId, IDomainDataSet dataSet, IField baseNodeGroundElevField, IField baseDirectedNodeGroundElevField, IField startNodeIdField, IField stopNodeIdField)
		{
			if (points == null || points.Length < 2)
			{
				return null;
			}
			return DTM.GetDrapeDistanceFromStartAndSurfaceElevationPointList(points, SourceUnit, conduitId, dataSet, baseNodeGroundElevField, baseDirectedNodeGroundElevField,
				startNodeIdField, stopNodeIdField);
		}

		/// <summary>
		/// Tests the field directly so that clearing does not create an empty list through the
		/// property getter.
		/// </summary>
		public void ClearDownstreamTracePathIdList()
		{
			if(m_downstreamTracePathIdList != null) 
			{
				DownstreamTracePathIdList.Clear();
			}
		}

		public static int NextDownstreamTracePathId()
		{
			int id = m_nextDownstreamTracePathId;
			m_nextDownstreamTracePathId++;
			return id;
		}

		/// <summary>
		/// Creates a new DEM for the current type, then loads it from the proxy's local file, or
		/// from DTMFilePath directly in test mode. Surface objects load without a file. It returns
		/// false only when loading throws, with the exception text in ErrorMessage; a missing file
		/// marks the data invalid but still returns true. In every case the current type, path and
		/// model string become the new snapshot.
		/// </summary>
		public bool LoadTerrainModel()
		{
			bool loadSucceed = true;

			// The previous surface is replaced before the file check, so a failed or skipped load
			// leaves a freshly created, unloaded DEM.
			m_dtm = CreateDTM();

			string fileDir = string.Empty;
			string fileName = string.Empty;

			if((DTMType != (int)DemTypes.SurfaceObject) && (m_fileProxy != null))
			{
				string dtmFileLocalName = m_fileProxy.LocalFileName;
				fileDir = Path.GetDirectoryName(dtmFileLocalName);
				fileName = Path.GetFileName(dtmFileLocalName);
			}

			// Test mode overrides the proxy and reads the file named by DTMFilePath.
			if(m_isRunningTest)
			{
				fileDir = Path.GetDirectoryName(DTMFilePath);
				fileName = Path.GetFileName(DTMFilePath);
			}
			
			string fileFullName = Path.Combine(fileDir, fileName);
			
			// Surface objects skip the file check because their data comes from the project
			// through DTMModelString, not from a file.
			if(System.IO.File.Exists(fileFullName) || DTMType == (int)DemTypes.SurfaceObject)
			{
				try
				{
					if(m_dtm is IDemElevationFieldName)
					{
						((IDemElevationFieldName)m_dtm).ElevationFieldName =  ElevationField;
					}

					((IDemLoadable)m_dtm).Load(((IDomainProject)m_applicationModel.ProjectManager.CurrentProject).DomainDataSet, 
											   fileDir, fileName, (IDomainProject)m_applicationModel.ProjectManager.CurrentProject, new NullProgressIndicator(), 
											   SourceUnit, SourceUnit, 0, DTMModelString);
					// Validity follows the DEM's own Loaded flag, so a load that completes without
					// throwing can still leave the data invalid.
					m_dtmDataValid = ((IDemLoadable)m_dtm).Loaded;
					m_isLoaded = true;
				}
				catch(Exception ex)
				{
					m_dtmDataValid = false;
					m_isLoaded = false;
					loadSucceed = false;
					m_errorMessage = ex.Message;
				}
			}
			else
			{
				m_dtmDataValid = false;
				m_isLoaded = false;
			}

			// Recording the snapshot and clearing the update flag stop the DTM property from
			// reloading on the next access unless the source changes.
			m_isSourceUpdated = false;
			m_originalDTMType = DTMType;
			m_originalDtmFilePath = DTMFilePath;
			m_originalDTMModelString = DTMModelString;

			return loadSucceed;
		}

		public object GetCivilDTMObject()
		{
			return DTM.CivilDTMObject;
		}

		public bool CheckIfDownstreamTracePassInlet(GeometryPoint inletPoint, GeometryPoint upstreamPoint, double minimumLowPointDepth)
		{
			return DTM.CheckIfDownstreamTracePassInlet(inletPoint, upstreamPoint, minimumLowPointDepth, SourceUnit);
		}

		public int GetMajorMinorLineIntervalRatio()
		{
			return m_majorLineIntervalNumOfMinorLines;
		}

		/// <summary>
		/// Packs boundary lines, contour lines and triangle lines, in that order, into one flat
		/// point array; lengthsInEachLine and drawingColors hold one entry per line in the same
		/// order. Null lists are skipped. contourLineElevations must have an entry for each contour
		/// line, and majorMinorIntervalRatio must be non-zero.
		/// </summary>
		public static GeometryPoint[] GetDrawingDisplayGeometryPoints(IList<GeometryPoint[]> geometryPointsList, DrawingColor color, 
			IList<GeometryPoint[]> triangleLineList, DrawingColor triangleLineColor,
			IList<GeometryPoint[]> contourLinePointsList, IList<double>contourLineElevations, DrawingColor contourMinorLineColor, DrawingColor contourMajorLineColor, int majorMinorIntervalRatio,
			out int[] lengthsInEachLine, out DrawingColor[] drawingColors)
		{
			int numOfLines = 0;

			if (geometryPointsList != null)
			{
				numOfLines += geometryPointsList.Count;
			}

			if (contourLinePointsList != null)
			{
				numOfLines += contourLinePointsList.Count;
			}

			if (triangleLineList != null)
			{
				numOfLines += triangleLineList.Count;
			}


			// One slot per line across all three lists, e.g. 1 boundary + 10 contours + 40
			// triangle lines gives 51 entries.
			lengthsInEachLine = new int[numOfLines];
			drawingColors = new DrawingColor[numOfLines];

			int totalNumOfPoints = 0;

			if (geometryPointsList != null)
			{
				for (int i = 0; i < geometryPointsList.Count; i++)
				{
					totalNumOfPoints += geometryPointsList[i].Length;
				}
			}

			if (contourLinePointsList != null)
			{
				for (int i = 0; i < contourLinePointsList.Count; i++)
				{
					totalNumOfPoints += contourLinePointsList[i].Length;
				}
			}

			if (triangleLineList != null)
			{
				for (int i = 0; i < triangleLineList.Count; i++)
				{
					totalNumOfPoints += triangleLineList[i].Length;
				}
			}

			// Total points over all lines, so every source point is copied in exactly once.
			GeometryPoint[] resultPoints = new GeometryPoint[totalNumOfPoints];
			int currentIndex = 0;
			int currentCollectionIndex = 0;

			// currentCollectionIndex moves past the boundary lines first, so contour entries start
			// right after them in the per-line arrays.
			if (geometryPointsList != null)
			{
				currentCollectionIndex += geometryPointsList.Count;
				for (int i = 0; i < geometryPointsList.Count; i++)
				{
					GeometryPoint[] onePoints = geometryPointsList[i];
					lengthsInEachLine[i] = onePoints.Length;
					drawingColors[i] = color;

					for (int j = 0; j < onePoints.Length; j++)
					{
						resultPoints[currentIndex] = onePoints[j];
						currentIndex++;
					}
				}

			}

			// The counter goes up for the first line and each time the elevation rises more than
			// 0.01 above the previous line, so pieces at the same elevation share a count. A line
			// is major when the count is a multiple of the ratio. For ratio 5 and elevations 100,
			// 102, 104, 106, 108 the counts are 1 to 5, so only the line at 108 is major.
			if (contourLinePointsList != null)
			{
				int majorMinorIntervalCount = 0;
				double preElevation = 0;

				for (int i = 0; i < contourLinePointsList.Count; i++)
				{
					double currentElevation = contourLineElevations[i];
					DrawingColor currentLineColor;
					
					// The first contour line is always drawn in the minor color, whatever the
					// ratio.
					if (i == 0)
					{
						majorMinorIntervalCount++;
						currentLineColor = contourMinorLineColor;
					}
					else
					{
						if (currentElevation > (preElevation + 0.01))
						{
							majorMinorIntervalCount++;
						} 

						int reminder;
						// Math.DivRem throws DivideByZeroException for a ratio of 0;
						// ValidateTerrainModelContourIntervals rejects ratios below 1.
						Math.DivRem(majorMinorIntervalCount, majorMinorIntervalRatio, out reminder);

						if (reminder == 0)
						{
							currentLineColor = contourMajorLineColor;
						}
						else
						{
							currentLineColor = contourMinorLineColor;
						}
					}

					preElevation = currentElevation;

					GeometryPoint[] onePoints = contourLinePointsList[i];
					lengthsInEachLine[currentCollectionIndex + i] = onePoints.Length;
					drawingColors[currentCollectionIndex + i] = currentLineColor;

					for (int j = 0; j < onePoints.Length; j++)
					{
						resultPoints[currentIndex] = onePoints[j];
						currentIndex++;
					}
				}

				// Moves the base index past the contours so triangle entries follow them.
				currentCollectionIndex += contourLinePointsList.Count;
			}

			if (triangleLineList != null)
			{
				for (int i = 0; i < triangleLineList.Count; i++)
				{
					GeometryPoint[] onePoints = triangleLineList[i];
					lengthsInEachLine[currentCollectionIndex + i] = onePoints.Length;
					drawingColors[currentCollectionIndex + i] = triangleLineColor;

					for (int j = 0; j < onePoints.Length; j++)
					{
						resultPoints[currentIndex] = onePoints[j];
						currentIndex++;
					}
				}
			}

			return resultPoints;
		}

		#endregion
		#region private properties
		/// <summary>
		/// Lazy surface accessor used by every query. Civil-side and test surfaces are returned as
		/// they are. Otherwise it reloads when a load is pending on still-valid data, the source is
		/// flagged as updated, or the type, path or model string differs from the last snapshot. An
		/// empty recorded path also triggers a reload, so a source with an empty DTMFilePath
		/// reloads on every access.
		/// </summary>
		private IDemData DTM
		{
			get 
			{ 
				if(m_isDTMFromCivilSide || m_isRunningTest)
				{
					return m_dtm;
				}

				if((!m_isLoaded && m_dtmDataValid) || m_isSourceUpdated || m_originalDTMType != DTMType ||
					m_originalDtmFilePath.Equals(string.Empty) || !m_originalDtmFilePath.Equals(DTMFilePath) || !string.Equals(m_originalDTMModelString, DTMModelString))
				{
					LoadTerrainModel();
				}

				return m_dtm; 
			}
		}
		#endregion
		#region private method

		/// <summary>
		/// Post-increment on the shared static counter: returns 2000, then 2001, and so on.
		/// </summary>
		private int NextDtmID()
		{
			int id = m_nextDtmId;
			m_nextDtmId++;
			return id;
		}

		/// <summary>
		/// Maps the stored integer type to a new, unloaded DEM from the terrain client. None and
		/// unrecognised values give null.
		/// </summary>
		public IDemData CreateDTM()
		{
			DemTypes demType = (DemTypes)DTMType;

			switch (demType)
			{
				case DemTypes.None:
					return null;
				case DemTypes.Tin:
				case DemTypes.LandXml:
				case DemTypes.BentleyDGN:
				case DemTypes.DXFContour:
				case DemTypes.ShapeFile:
				case DemTypes.SurfaceObject:
					return m_trexClient.CreateDem(demType);
				default:
					return null;
			}
		}

		public virtual void GetTerrainModelBoundaryRange(out double minX, out double maxX, out double minY, out double maxY)
		{
			GeometryPoint[] dtmBoundaryPoints = DTM.GetDTMBoundaryPoints(SourceUnit);
			GetMinMaxRange(dtmBoundaryPoints, out minX, out maxX, out minY, out maxY);
		}

		/// <summary>
		/// Returns false with the sentinel values (MaxValue for the minimums, MinValue for the
		/// maximums) when there are fewer than two points. Otherwise it returns the axis-aligned
		/// extents of all points.
		/// </summary>
		public virtual bool GetMinMaxRange(GeometryPoint[] points, out double minX, out double maxX, out double minY, out double maxY)
		{
			minX = Double.MaxValue;
			maxX = Double.MinValue;
			minY = Double.MaxValue;
			maxY = Double.MinValue;

			if (points == null || points.Length < 2)
			{
				return false;
			}

			for (int i = 0; i < points.Length; i++)
			{
				GeometryPoint point = points[i];

				if (point.X < minX)
				{
					minX = point.X;
				}

				if (point.X > maxX)
				{
					maxX = point.X;
				}

				if (point.Y < minY)
				{
					minY = point.Y;
				}

				if (point.Y > maxY)
				{
					maxY = point.Y;
				}
			}

			return true;
		}

		#endregion

		/// <summary>
		/// Input x and y are in feet and the returned elevation is in feet. On failed validation
		/// (skipped in test mode) it returns 0 with isValidElevation false and does not touch the
		/// surface.
		/// </summary>
		public virtual double GetSurfaceElevation(double x, double y, out bool isValidElevation)
		{
			string msg;

			if(!this.IsTerrainModelSettingValid(out msg) && !m_isRunningTest)
			{
				isValidElevation = false;
				return 0;
			}

			// The surface is queried in its own source unit, so the coordinates are converted in
			// and the elevation converted back to feet.
			double tempX = SourceUnit.ConvertFrom(x, Unit.Feet);
			double tempY = SourceUnit.ConvertFrom(y, Unit.Feet);
			double result = DTM.GetValue(tempX, tempY, out isValidElevation);
			return Unit.Feet.ConvertFrom(result, SourceUnit);
		}

		/// <summary>
		/// Queries the triangle under a feet-based point; on success the three vertices are
		/// converted back to feet, while slope and aspect are returned as the engine gives them.
		/// </summary>
		public bool GetPointTriangleInfo(double x, double y, out GeometryPoint3D p1, out GeometryPoint3D p2, out GeometryPoint3D p3, out double slope, out double aspectAngle)
		{
			double tempX = SourceUnit.ConvertFrom(x, Unit.Feet);
			double tempY = SourceUnit.ConvertFrom(y, Unit.Feet);
			bool result = DTM.GetPointTriangleInfo(tempX, tempY, out p1, out p2, out p3, out slope, out aspectAngle);
			
			if(result)
			{
				p1 = new GeometryPoint3D(Unit.Feet.ConvertFrom(p1.X, SourceUnit), Unit.Feet.ConvertFrom(p1.Y, SourceUnit), Unit.Feet.ConvertFrom(p1.Z, SourceUnit));
				p2 = new GeometryPoint3D(Unit.Feet.ConvertFrom(p2.X, SourceUnit), Unit.Feet.ConvertFrom(p2.Y, SourceUnit), Unit.Feet.ConvertFrom(p2.Z, SourceUnit));
				p3 = new GeometryPoint3D(Unit.Feet.ConvertFrom(p3.X, SourceUnit), Unit.Feet.ConvertFrom(p3.Y, SourceUnit), Unit.Feet.ConvertFrom(p3.Z, SourceUnit));
				return true;
			}

			// When no triangle is found, all outputs are reset to empty points and zero.
			p1 = new GeometryPoint3D();
			p2 = new GeometryPoint3D();
			p3 = new GeometryPoint3D();
			slope = 0;
			aspectAngle = 0;
			return false;
		}

		/// <summary>
		/// Returns two corners, lower-left then upper-right, of the surface boundary's bounding
		/// box. It returns null when validation fails, there is no boundary, or the boundary has no
		/// points.
		/// </summary>
		public GeometryPoint[] GetDTMRangePoints()
		{
			string msg;

			if(!this.IsTerrainModelSettingValid(out msg))
			{
				return null;
			}

			GeometryPoint[] dtmBoundaryPoints = DTM.GetDTMBoundaryPoints(SourceUnit);

			if(dtmBoundaryPoints == null)
			{
				return null;
			}

			double minX = Double.MaxValue;
			double maxX = Double.MinValue;
			double minY = Double.MaxValue;
			double maxY = Double.MinValue;

			for (int i = 0; i < dtmBoundaryPoints.Length; i++)
			{
				GeometryPoint point = dtmBoundaryPoints[i];

				if (point.X < minX)
				{
					minX = point.X;
				}

				if (point.X > maxX)
				{
					maxX = point.X;
				}

				if (point.Y < minY)
				{
					minY = point.Y;
				}

				if (point.Y > maxY)
				{
					maxY = point.Y;
				}
			}

			// With an empty boundary array the sentinels are never replaced, so minX > maxX
			// catches that case.
			if(minX > maxX || minY > maxY)
			{
				return null;
			}

			double width = maxX - minX;
			double height = maxY - minY;
			// Each side is pushed out by 2.5% of the extent: x 0–100 and y 0–40 give corners
			// (-2.5, -1) and (102.5, 41).
			double margin = 0.025;

			return new GeometryPoint[]
			{
				new GeometryPoint(minX - margin * width, minY - margin * height),
				new GeometryPoint(maxX + margin * width, maxY + margin * height)
			};
		}

		/// <summary>
		/// Smallest minor contour interval accepted, in feet; the validation message shows it
		/// through the project's length formatter.
		/// </summary>
		private double SmallContourLineInterval = 0.01;
		
		public string ErrorMessage { get { return m_errorMessage; } }
		private string m_errorMessage = string.Empty;

		/// <summary>
		/// Resets to 5 minor lines per major. The minor interval is stored in feet: 1 metre
		/// converted to feet for SI projects, otherwise 2 feet.
		/// </summary>
		public void SetDefaultContourIntervals()
		{
			m_majorLineIntervalNumOfMinorLines = 5;

			if(ApplicationModel.DefaultUnitSystem == UnitSystem.Si)
			{
				m_minorLineInterval = Unit.Feet.ConvertFrom(1, Unit.Meters);
			}
			else
			{
				m_minorLineInterval = 2;
			}
		}

		/// <summary>
		/// Gathers every failing rule into one message, with entries separated by "\r", and returns
		/// false if any rule fails. It does not stop at the first error.
		/// </summary>
		public bool ValidateTerrainModelContourIntervals(out string message)
		{
			string errorMsg = string.Empty;
			bool isValid = true;

			// Uses the current project's length formatter so the limit is shown in the project's
			// display unit.
			if(m_minorLineInterval < SmallContourLineInterval)
			{
				NumericFormatter numericFormatter = ApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)];
				string tempString = numericFormatter.StringFromDoubleUnit(SmallContourLineInterval, Unit.Feet) + " " + numericFormatter.DisplayUnitLabel;
				errorMsg += TextManager.Current["ContourMinorIntervalTooSmall", tempString];
				errorMsg += "\r";
				isValid = false;
			}

			// A count of zero would make the major/minor split in GetDrawingDisplayGeometryPoints
			// divide by zero.
			if(m_majorLineIntervalNumOfMinorLines < 1)
			{
				errorMsg += TextManager.Current["NumOfMinorLinesPerMajorLineMustBeGreaterThanZero"];
				isValid = false;
			}

			message = errorMsg;
			return isValid;
		}
	}
}
