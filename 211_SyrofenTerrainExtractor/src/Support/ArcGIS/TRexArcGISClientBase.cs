/*
 * Provides an ArcGIS-based terrain source client, plus a catalog filter for USGS DEM files. It
 * adds raster, contour shapefile, TIN, USGS and SDTS sources to the core list and hands the core
 * types back to the base class. DemFileBrowse picks a dataset and fills DatasetName, DatasetPath
 * and Dataset; for USGS and SDTS files it converts them first and switches DEMType to Raster.
 * GetSpatialReferenceInformation then opens that dataset and copies its spatial reference into the
 * DEM slot. The model and DEM references and their two flags are the shared state:
 * SetSpatialReference and the dialogs write them, and GetElevationValue projects model points into
 * the DEM reference before sampling DemData.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.GeoAnalyst;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.TerrainExtractor.Support;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.TerrainExtractor.Support.ArcGIS;
using Syrofen.TerrainExtractor.Data.Store.ArcGIS;
using Syrofen.Shapefile;

namespace Syrofen.TerrainExtractor.Support.ArcGIS
{
	/// <summary>
	/// Lets the catalog dialog browse folders and show or accept objects whose lowercased full name
	/// ends in "dem". No dot is checked, so "C:\data\quad.DEM" matches, and so does a name such as
	/// "xdem".
	/// </summary>
	public class GxFilterUSGSDEMFiles : IGxObjectFilter
	{
		public GxFilterUSGSDEMFiles()
		{ 	
		}

		#region IGxObjectFilter members

		/// <summary>
		/// Accepts only names ending in "dem" and leaves result unchanged.
		/// </summary>
		public bool CanChooseObject(IGxObject Object, ref esriDoubleClickResult result)
		{
			if (Object.FullName.ToLower(CultureInfo.InvariantCulture).EndsWith("dem"))
			{
				return (true);
			}
			return false;
		}

		public string Description
		{
			get 
			{
                return TextManager.Current["ht.DataSourceFileNameUSGS"];
			}
		}

		/// <summary>
		/// Always false, so this filter never offers a save target, and objectAlreadyExists is not
		/// touched.
		/// </summary>
		public bool CanSaveObject(IGxObject Location, string newObjectName, ref bool objectAlreadyExists)
		{
			return false;
		}

		/// <summary>
		/// Folders and folder connections are shown so the user can navigate to files. The category
		/// compare is case-sensitive, and a non-string Category becomes null and matches neither.
		/// </summary>
		public bool CanDisplayObject(IGxObject Object)
		{
			string objectType = Object.Category as String;
			if (string.Compare(objectType, "Folder", false, CultureInfo.InvariantCulture) == 0 || string.Compare(objectType, "FolderConnection", false, CultureInfo.InvariantCulture) == 0)
			{
				return (true);
			}
			
			if (Object.FullName.ToLower(CultureInfo.InvariantCulture).EndsWith("dem"))
			{
				return (true);
			}

			return false;
		}

		/// <summary>
		/// Name and Description return the same localized text.
		/// </summary>
		public string Name
		{
			get
			{
                return TextManager.Current["ht.DataSourceFileNameUSGS"];			
			}
		}

		#endregion
	}

	/// <summary>
	/// Subclasses supply the model spatial reference and feature class access; everything else
	/// about ArcGIS sources is handled here.
	/// </summary>
	public abstract class TRexArcGISClientBase : TRexCoreClient, ITRexArcGISClient
	{
		/// <summary>
		/// Spatial reference of the loaded DEM and the target of projection in GetElevationValue.
		/// It is replaced by a clone read from the dataset or by a reference edited in the dialog.
		/// </summary>
		private ESRI.ArcGIS.Geometry.ISpatialReference m_demSpatialReference;
		/// <summary>
		/// Each flag is true only when its reference's name differs from the localized "unknown"
		/// text. HasAllProjectionInfo needs both flags to be true.
		/// </summary>
		private bool		m_modelHasSpatialReference = false;
		private bool		m_demHasSpatialReference = false;
		/// <summary>
		/// Reference given to model-space points before they are projected into the DEM reference.
		/// </summary>
		private ESRI.ArcGIS.Geometry.ISpatialReference m_modelSpatialReference;

		#region Constructors
		/// <summary>
		/// Default Constructor
		/// </summary>
		public TRexArcGISClientBase()
			: base()
		{
			// Both references start as unknown coordinate systems, so the dialogs and projection
			// have non-null references before any data is chosen. Both flags stay false.
			InitializeSpatialReference(out m_modelSpatialReference);
			InitializeSpatialReference(out m_demSpatialReference);
		}
		#endregion

		#region ITRexArcGISClient Members

		/// <summary>
		/// Core entries come first, followed by the five ArcGIS entries.
		/// </summary>
		public override ArrayList GetSupportedDataSourceList()
		{
			ArrayList supportedList = base.GetSupportedDataSourceList();
			supportedList.AddRange(GetSupportedArcGISDataSourceList());
			return supportedList;
		}

		/// <summary>
		/// Returns a proxy for the chosen file, or null if the dialog is cancelled or nothing
		/// usable was picked.
		/// </summary>
		public override IFileProxy DemFileBrowse(DemTypes demType, int parentFormHandle)
		{
			// Core DEM types keep the framework's own browse behaviour.
			if (IsCoreDemType(demType))
				return base.DemFileBrowse (demType, parentFormHandle);

			string result = null;

			ESRI.ArcGIS.CatalogUI.IGxDialog gxDialog = null;
			IEnumGxObject enumGxObjects;
			IGxObject selectedObject;
			string title;
			IGxDataset selectedDataset;

			// The extension is registered on the dialog's internal catalog file filter before the
			// dialog is shown.
			gxDialog = new GxDialogClass() as IGxDialog;
			IGxCatalog gxCatalog = gxDialog.InternalCatalog;
			IGxFileFilter gxFileFilter = gxCatalog.FileFilter;
			string filterDescription = null;

			try
			{
				// Only USGS and SDTS register a file type here; other types rely only on the
				// object filters added below.
				if (demType == DemTypes.USGS_DEM)
				{
					filterDescription = TextManager.Current["ht.DataSourceFileNameUSGS"];
					gxFileFilter.AddFileType("dem", filterDescription, string.Empty);
				}
				else if (demType == DemTypes.SDTS_DEM)
				{
					filterDescription = TextManager.Current["ht.DataSourceFileNameSDTS"];
					gxFileFilter.AddFileType("ddf", filterDescription, string.Empty);
				}
			}
			catch(Exception exception)
			{
				// A failure is traced with the filter text and DEM type, then rethrown to the
				// caller.
				Syrofen.Support.Library.TraceLibrary.WriteLine(
					HmTraceLevel.Error, 
					this,
					"DemFileBrowse",
					exception);
				Syrofen.Support.Library.TraceLibrary.WriteLine(HmTraceLevel.Error, "Filter description was: <" + filterDescription + "> for " + demType.ToString());
				throw exception;
			}

			ESRI.ArcGIS.Catalog.IGxObjectFilterCollection objectFilterCollection;
			objectFilterCollection = gxDialog as ESRI.ArcGIS.Catalog.IGxObjectFilterCollection;
		
			// setup the browse for type specific filters
			SetupBrowseFilters(objectFilterCollection, demType);

			// setup caption, and filter for display
			title = TextManager.Current["eewOpenDEMCaption"];

			// Single selection, so only the first object from the enumeration is used.
			gxDialog.AllowMultiSelect = false;
			gxDialog.Title = title;

			// On cancel, result stays null and the method returns null.
			if (gxDialog.DoModalOpen(parentFormHandle, out enumGxObjects))
			{
                enumGxObjects.Reset();
				selectedObject = enumGxObjects.Next();
				// Datasets the catalog recognizes keep their Dataset object, so the later spatial
				// reference lookup can use it without reopening the workspace.
				if (selectedObject is ESRI.ArcGIS.Catalog.GxDataset)
				{
					// if its a datasource we can deal with using the framework, then cool
					selectedDataset = selectedObject as ESRI.ArcGIS.Catalog.IGxDataset;

					DatasetName = selectedDataset.DatasetName.Name;
					// The path gets a trailing backslash so it can be joined with the name; for
					// example, "C:\dems" and "elev" give "C:\dems\elev".
					DatasetPath = SupportLibrary.EnsureBackslash(selectedDataset.Dataset.Workspace.PathName);
					
					result = DatasetPath + DatasetName;
					Dataset = selectedDataset.Dataset;
				}
				else
				{
					// if it's a USGS dem file, we need convert it first and then use the converted file name
					if (selectedObject.FullName.ToLower(CultureInfo.InvariantCulture).EndsWith("dem"))
					{
                        // The proxy points at the original .dem file, while the conversion
                        // redirects DatasetName, DatasetPath and DEMType to the raster output.
                        result = selectedObject.FullName;

						ConvertUSGSDemToRaster(selectedObject.FullName, parentFormHandle);
					}
					else if(selectedObject.FullName.ToLower(CultureInfo.InvariantCulture).EndsWith("ddf"))
					{
						// The root is the first four characters of the file name. For example,
						// "C:\sdts\1234CEL0.DDF" gives a root of "1234" and a result of
						// "C:\sdts\1234", which is also passed to the conversion.
						string filename = Path.GetFileNameWithoutExtension(selectedObject.FullName);
						string path = SupportLibrary.EnsureBackslash(Path.GetDirectoryName(selectedObject.FullName));

						string root = filename.Substring(0, 4);
						string fullFilename = path + root;
						result = fullFilename;

						ConvertSDTSDemToRaster(fullFilename);
					}
				}
			}
			
			if (result != null)
			{
				return new LocalFileProxy(result, false);
			}

			return null;
		}

        /// <summary>
        /// USGS and SDTS map to the raster loader because browsing turns them into rasters. Other
        /// types go to the base class with only the type passed.
        /// </summary>
        public override IDemLoadable CreateDem(DemTypes demType, params object[] args)
        {
            switch (demType)
            {
                case DemTypes.Raster:
                case DemTypes.USGS_DEM:
                case DemTypes.SDTS_DEM:
                    return new DemRasterData();

                case DemTypes.Tin:
                    return new DemTinData();

                case DemTypes.ContourSHP:
                    return new DemContourSHPData();

                default:
                    return base.CreateDem(demType);
            }
        }

        /// <summary>
        /// Opens the spatial reference dialog seeded with the current model or DEM reference.
        /// Cancel returns null and leaves the state unchanged; otherwise the edited reference is
        /// stored and its name returned.
        /// </summary>
        public override string SpatialReferenceFileBrowse(SpatialReferenceFor spatialReferenceFor, DemTypes demType, int parentFormHandle, ITRexAnimation animation)
		{
			if (IsCoreDemType(demType))
				return base.SpatialReferenceFileBrowse (spatialReferenceFor, demType, parentFormHandle, animation);

			ESRI.ArcGIS.CatalogUI.ISpatialReferenceDialog spatialReferenceDialog;
			spatialReferenceDialog = new ESRI.ArcGIS.CatalogUI.SpatialReferenceDialogClass();

			string srsName;
			if (spatialReferenceFor==SpatialReferenceFor.Model)
			{
				ESRI.ArcGIS.Geometry.ISpatialReference newSpatialReference = 
				spatialReferenceDialog.DoModalEdit(
					m_modelSpatialReference, 
					true, 
					false,
					false,
					false,
					false,
					parentFormHandle);

				if (null == newSpatialReference)
				{
					return null;
				}

				// Goes through SetSpatialReference so the has-reference flag follows the new name.
				SetSpatialReference(newSpatialReference, spatialReferenceFor);

				srsName =  m_modelSpatialReference.Name;
			}
			else 
			{
					ESRI.ArcGIS.Geometry.ISpatialReference newSpatialReference = 
					spatialReferenceDialog.DoModalEdit(
						m_demSpatialReference, 
						true, 
						false,
						false,
						false,
						false,
						parentFormHandle);

					if (null == newSpatialReference)
					{
						return null;
					}

					SetSpatialReference(newSpatialReference, spatialReferenceFor);
				srsName =  m_demSpatialReference.Name;
			}
						
			return srsName;
		}

		/// <summary>
		/// Reads the reference from the current dataset, then sets the DEM flag again. An empty
		/// name, or one equal to the localized unknown text ignoring case, sets it false, which
		/// overrides the value the helper set.
		/// </summary>
		public override string GetSpatialReferenceInformation(int parentFormHandle, ref Unit xyUnit, ref Unit zUnit)
		{
			string srsName = GetSpatialReferenceNameFromDEMFile(parentFormHandle, ref xyUnit, ref zUnit);
			
			if(srsName.Length <= 0 || string.Compare(srsName, TextManager.Current["eewUnknown"], true, CultureInfo.InvariantCulture) == 0)
			{
				m_demHasSpatialReference = false;
			}
			else
			{										  
				m_demHasSpatialReference = true;
			}
			
			return srsName;
		}

		/// <summary>
		/// Returns the coordinate unit of the model reference when it is a projected system;
		/// otherwise returns feet.
		/// </summary>
		public override Unit GetModelSpatialReferenceXYUnit(IDomainProject project)
		{
			IProjectedCoordinateSystem projectedCoordinateSystem = GetSelectedModelSpatialReference() as IProjectedCoordinateSystem;
			
			// and just in case
			Unit xyUnits = Unit.Feet;
			Unit zUnits = Unit.Feet;

			if (projectedCoordinateSystem != null)
			{
				xyUnits = GetSyrofenXYUnitFromEsriUnit(projectedCoordinateSystem.CoordinateUnit.FactoryCode);
				zUnits = GetSyrofenZUnitFromEsriUnit(0, null, xyUnits);
			}


			return xyUnits;
		}

		/// <summary>
		/// With doProject, the point is built in the model reference and projected into the DEM
		/// reference before sampling; contour shapefile data also gets the node ID. Only that path
		/// turns sentinel results into zero. For example, a float.MinValue result becomes 0.0f with
		/// isValidPoint false.
		/// </summary>
		public override float GetElevationValue(GeometryPoint geometryPoint, bool doProject, int nodeID, out bool isValidPoint)
		{
			float elevationValue = 0.0f;

			if (doProject)
			{
				// A new point is built on each call, so the shared references are only read, never
				// changed, here.
				IPoint inputPoint = new PointClass();
				inputPoint.PutCoords(geometryPoint.X, geometryPoint.Y);
				inputPoint.SpatialReference = m_modelSpatialReference;
				inputPoint.Project(m_demSpatialReference);

				if (DemData is IContourSHPDemData)
				{
					elevationValue = ((IContourSHPDemData) DemData).GetValue(inputPoint.X, inputPoint.Y, nodeID, out isValidPoint);
				}
				else
				{
					elevationValue = DemData.GetValue(inputPoint.X, inputPoint.Y, out isValidPoint);
				}

				// set any invalid values to zero.
				if (elevationValue == float.MinValue || elevationValue == float.MaxValue || float.IsNaN(elevationValue) || elevationValue == float.PositiveInfinity || elevationValue == float.NegativeInfinity)
				{
					elevationValue = 0.0f;
					isValidPoint = false;
				}
			}
			else if (DemData is IContourSHPDemData)
			{
				// Without projection, the coordinates are taken as already in DEM space and the
				// raw value is returned unchecked.
				elevationValue = ((IContourSHPDemData) DemData).GetValue(geometryPoint.X, geometryPoint.Y, nodeID, out isValidPoint);
			}
			else
			{
				elevationValue = DemData.GetValue(geometryPoint.X, geometryPoint.Y, out isValidPoint);
			}

			
			return elevationValue;
		}
		#endregion

		#region ITRexArcGISClient Members

		/// <summary>
		/// Returns the name of the reference the subclass supplies, or the name of a new unknown
		/// coordinate system when that is null.
		/// </summary>
		public string GetModelSpatialReferenceName(Syrofen.Framework.Application.IDomainProject project)
		{
			ISpatialReferenceInfo spatialReferenceInfo = GetModelSpatialReference(project);
			
			if (spatialReferenceInfo != null)
			{
				return spatialReferenceInfo.Name;
			}
			else
			{
				ISpatialReferenceInfo unknownCoordinateSystem = new UnknownCoordinateSystemClass();
				return unknownCoordinateSystem.Name;
			}
		}

		/// <summary>
		/// A null reference is replaced by an unknown coordinate system. The object is stored as
		/// given, and its flag is false when its name matches the localized unknown text, ignoring
		/// case.
		/// </summary>
		public void SetSpatialReference(ESRI.ArcGIS.Geometry.ISpatialReference spatialReference, Syrofen.TerrainExtractor.Data.Store.SpatialReferenceFor spatialReferenceFor)
		{
			if (spatialReference==null)
			{
				spatialReference = new UnknownCoordinateSystemClass();
			}

			if (spatialReferenceFor == SpatialReferenceFor.Model)
			{
				m_modelSpatialReference = spatialReference;
				if (string.Compare(spatialReference.Name, TextManager.Current["eewUnknown"], true, CultureInfo.InvariantCulture) == 0)
				{
					m_modelHasSpatialReference = false;
				}
				else
				{										  
					m_modelHasSpatialReference = true;
				}
			}
			else
			{
				m_demSpatialReference = spatialReference;
				if (string.Compare(spatialReference.Name, TextManager.Current["eewUnknown"], true, CultureInfo.InvariantCulture) == 0)
				{
					m_demHasSpatialReference=false;
				}
				else
				{										  
					m_demHasSpatialReference = true;
				}
			}

		}
		
		/// <summary>
		/// May still be the unknown reference created in the constructor.
		/// </summary>
		public ESRI.ArcGIS.Geometry.ISpatialReference GetSelectedModelSpatialReference()
		{ return m_modelSpatialReference; }

		/// <summary>
		/// Takes the project's model reference and stores it in the requested slot, so the DEM can
		/// also be given the model's reference.
		/// </summary>
		public void AssignSpatialReference(IDomainProject domainProject, SpatialReferenceFor spatialReferenceFor)
		{
			SetSpatialReference(GetModelSpatialReference(domainProject), 
								spatialReferenceFor);
		}

		public abstract ESRI.ArcGIS.Geometry.ISpatialReference GetModelSpatialReference(IDomainProject domainProject);

		#endregion

		#region Internal Methods

		/// <summary>
		/// The out parameter lets the constructor fill both fields the same way: an unknown system
		/// with false origin 0,0 and units 1.0.
		/// </summary>
		private void InitializeSpatialReference(out ESRI.ArcGIS.Geometry.ISpatialReference spatialReference)
		{
			spatialReference = new ESRI.ArcGIS.Geometry.UnknownCoordinateSystemClass();
			spatialReference.SetFalseOriginAndUnits(0.0,0.0,1.0);
		}
				
		/// <summary>
		/// Opens the current dataset according to DEMType, clones its spatial reference into the
		/// DEM slot, sets the DEM flag, and fills the units when the system is projected.
		/// Exceptions are swallowed, so the method returns whatever name was set before the
		/// failure, often empty. Units stay unchanged for systems that are not projected.
		/// </summary>
		private string GetSpatialReferenceNameFromDEMFile(int parentFormHandle, ref Unit xyUnit, ref Unit zUnit)
		{
			RasterWorkspaceFactoryClass  rasterWorkSpaceFactory = null;
			IRasterWorkspace rasterWorkspace = null;
			IRasterDataset rasterDataset = null;
			IRaster raster = null;
			IRasterProps rasterProps = null;

			TinWorkspaceFactoryClass tinWorkspaceFactory = null;
			ITinWorkspace tinWorkspace = null;
			ITin tin = null;
			IGeoDataset geoDataset = null;

			ShapefileWorkspaceFactoryClass shapefileWorkspaceFactory = null;
			IWorkspace inworkspace = null;

			string srsName = string.Empty;

			// bail if we don't have anything to work with
			if (Dataset == null && !Directory.Exists(DatasetPath))
			{
				xyUnit = Unit.Feet;
				zUnit = Unit.Feet;
			
				return string.Empty;
			}
			
			// USGS and SDTS types are read the same way as plain rasters.
			if (DEMType == DemTypes.Raster || DEMType == DemTypes.USGS_DEM || DEMType == DemTypes.SDTS_DEM)
			{
				bool isOpenedLocally = false;

				try
				{
					// Reuses the Dataset from browsing. isOpenedLocally records ownership so that
					// only the workspace objects opened here are released below.
					if (Dataset != null && Dataset is IRasterDataset)
					{
						rasterDataset = Dataset as IRasterDataset;
						isOpenedLocally = false;
					}
					else
					{
						rasterWorkSpaceFactory = new RasterWorkspaceFactoryClass();
						rasterWorkspace = rasterWorkSpaceFactory.OpenFromFile(DatasetPath, parentFormHandle) as IRasterWorkspace;
						rasterDataset = rasterWorkspace.OpenRasterDataset(DatasetName);
						isOpenedLocally = true;
					}

					if (rasterDataset == null)
					{
						// clear the source rect
						return string.Empty;
					}
						
					raster = rasterDataset.CreateDefaultRaster() as IRaster;
					rasterProps = raster as IRasterProps;

					if (rasterProps == null)
					{
						// clear the source rect
						return string.Empty;
					}

					// The reference is cloned so the stored DEM reference does not depend on the
					// raster properties, which are released below.
					IClone clonedSpatialReference = rasterProps.SpatialReference as IClone;
					IClone testclone = null;

					if (clonedSpatialReference != null)
					{
						testclone = clonedSpatialReference.Clone();
						m_demSpatialReference = testclone as ESRI.ArcGIS.Geometry.ISpatialReference;
					
						m_demHasSpatialReference = true;

						srsName = rasterProps.SpatialReference.Name;

						// Projected Coordinate Systems holds XY units so we will either get actual values
						// or the process will throw an exception
						IProjectedCoordinateSystem projectedCoordinateSystem = 
							rasterProps.SpatialReference as IProjectedCoordinateSystem; 
						if(projectedCoordinateSystem != null)
						{
							xyUnit = GetSyrofenXYUnitFromEsriUnit(projectedCoordinateSystem.CoordinateUnit.FactoryCode);						
                            // Uses the Z unit's factory code when there is one, else 0. Code 0
                            // triggers a name match in the private overload, and with no Z unit it
                            // falls back to xyUnit. For example, a meter system with no Z unit
                            // gives Meters for both.
                            zUnit = GetSyrofenZUnitFromEsriUnit(
                                projectedCoordinateSystem.ZCoordinateUnit != null ? projectedCoordinateSystem.ZCoordinateUnit.FactoryCode : 0,
                                projectedCoordinateSystem.ZCoordinateUnit != null ? projectedCoordinateSystem.ZCoordinateUnit : null, xyUnit);
							SupportLibrary.ReleaseComObject(projectedCoordinateSystem);
						}					
 
					}
					else
					{
						// With no reference, the DEM slot gets an unknown system set up like the
						// constructor's, the flag is false, and the unknown system's name is
						// returned.
						m_demSpatialReference = new UnknownCoordinateSystemClass();
						m_demSpatialReference.SetFalseOriginAndUnits(0.0,0.0,1.0);

						srsName = m_demSpatialReference.Name;

						m_demHasSpatialReference = false;
					}

				}
				catch
				{
				}
								
				// Raster and properties were created here by CreateDefaultRaster, so they are
				// released even when the dataset came from the Dataset field.
				SupportLibrary.ReleaseComObject(rasterProps);
				SupportLibrary.ReleaseComObject(raster);

				// only release if we created it here
				if (isOpenedLocally)
				{  
					SupportLibrary.ReleaseComObject(rasterDataset);
					SupportLibrary.ReleaseComObject(rasterWorkspace);
					SupportLibrary.ReleaseComObject(rasterWorkSpaceFactory);
				}
			}
			else if (DEMType == DemTypes.Tin)
			{
				// too many levels here to handle the different incoming scenarios of how the
				// dem file was opened. Basically the tin can get opened as 
				//   <root>\workspace, Dataset, and Dataset.Workspace.PathName
				//   <root>, <dataset.workspace>\<dataset>, and <dataset>

				bool isOpenedLocally = false;
				
				// Mirrors the raster branch: reuse a TIN Dataset when present, otherwise open the
				// TIN by name from DatasetPath and mark it for release.
				try
				{
					if (Dataset != null && Dataset is ITin)
					{
						tin = Dataset as ITin;
						isOpenedLocally = false;
					}
					else
					{
						tinWorkspaceFactory = new TinWorkspaceFactoryClass();
						tinWorkspace = tinWorkspaceFactory.OpenFromFile(DatasetPath, parentFormHandle) as ITinWorkspace;
						tin = tinWorkspace.OpenTin(DatasetName);
						isOpenedLocally = true;
					}

					geoDataset = tin as IGeoDataset;

					if (null == geoDataset)
					{
						// clear the source rect
						return string.Empty;
					}


					// clone the spatial reference
					IClone sourceSpatialReferenceClone = geoDataset.SpatialReference as IClone;

					if (sourceSpatialReferenceClone != null)
					{
						IClone testclone = null;
						testclone = sourceSpatialReferenceClone.Clone();
						m_demSpatialReference = testclone as ESRI.ArcGIS.Geometry.ISpatialReference;
						
						srsName = geoDataset.SpatialReference.Name;
						
						// Projected Coordinate Systems holds XY units so we will either get actual values
						// or the process will throw an exception
						m_demHasSpatialReference = true;
						IProjectedCoordinateSystem projectedCoordinateSystem = 
							geoDataset.SpatialReference as IProjectedCoordinateSystem; 
						
						if(projectedCoordinateSystem != null)
						{  
							xyUnit = GetSyrofenXYUnitFromEsriUnit(projectedCoordinateSystem.CoordinateUnit.FactoryCode);						
							zUnit = GetSyrofenZUnitFromEsriUnit(
								projectedCoordinateSystem.ZCoordinateUnit != null ? projectedCoordinateSystem.ZCoordinateUnit.FactoryCode : 0,
								projectedCoordinateSystem.ZCoordinateUnit != null ? projectedCoordinateSystem.ZCoordinateUnit : null, xyUnit);
							SupportLibrary.ReleaseComObject(projectedCoordinateSystem);
						}
					}					
					else
					{
						m_demSpatialReference = new UnknownCoordinateSystemClass();
						m_demSpatialReference.SetFalseOriginAndUnits(0.0,0.0,1.0);

						srsName = m_demSpatialReference.Name;

						m_demHasSpatialReference = false;
					}
				}
				catch
				{
				}

				// only release if we created it here
				if (isOpenedLocally)
				{		
					SupportLibrary.ReleaseComObject(geoDataset);
					SupportLibrary.ReleaseComObject(tin);
					SupportLibrary.ReleaseComObject(tinWorkspace);
					SupportLibrary.ReleaseComObject(tinWorkspaceFactory);				
				}
			}
			else if (DEMType == DemTypes.ContourSHP)
			{
				try
				{
					// The shapefile branch ignores the Dataset field. It always opens DatasetPath
					// and takes the first dataset of any type, so its objects are always released
					// afterwards.
					shapefileWorkspaceFactory = new ShapefileWorkspaceFactoryClass();
					inworkspace = shapefileWorkspaceFactory.OpenFromFile(DatasetPath, parentFormHandle);

					IEnumDataset enumDataset = inworkspace.get_Datasets(esriDatasetType.esriDTAny);
					IDataset dataset = enumDataset.Next();
					
					geoDataset = dataset as IGeoDataset;

					if (null == geoDataset)
					{
						// clear the source rect
						return string.Empty;
					}


					// clone the spatial reference
					IClone sourceSpatialReferenceClone = geoDataset.SpatialReference as IClone;

					if (sourceSpatialReferenceClone != null)
					{
						IClone testclone = null;
						testclone = sourceSpatialReferenceClone.Clone();
						m_demSpatialReference = testclone as ESRI.ArcGIS.Geometry.ISpatialReference;
						
						srsName = geoDataset.SpatialReference.Name;
						
						// Projected Coordinate Systems holds XY units so we will either get actual values
						// or the process will throw an exception
						m_demHasSpatialReference = true;
						IProjectedCoordinateSystem projectedCoordinateSystem = 
							geoDataset.SpatialReference as IProjectedCoordinateSystem; 
						
						if (projectedCoordinateSystem != null)
						{  
							xyUnit = GetSyrofenXYUnitFromEsriUnit(projectedCoordinateSystem.CoordinateUnit.FactoryCode);						
							zUnit = GetSyrofenZUnitFromEsriUnit(
								projectedCoordinateSystem.ZCoordinateUnit != null ? projectedCoordinateSystem.ZCoordinateUnit.FactoryCode : 0,
								projectedCoordinateSystem.ZCoordinateUnit as ILinearUnit, xyUnit);
							SupportLibrary.ReleaseComObject(projectedCoordinateSystem);
						}
					}					
					else
					{
						m_demSpatialReference = new UnknownCoordinateSystemClass();
						m_demSpatialReference.SetFalseOriginAndUnits(0.0,0.0,1.0);

						srsName = m_demSpatialReference.Name;

						m_demHasSpatialReference = false;
					}
				}
				catch
				{
				}

				SupportLibrary.ReleaseComObject(geoDataset);
				SupportLibrary.ReleaseComObject(inworkspace);
				SupportLibrary.ReleaseComObject(shapefileWorkspaceFactory);
			}
					
			return srsName;
		}

		/// <summary>
		/// After conversion the client treats the output as a raster, so later spatial reference
		/// lookups open the converted raster rather than the .dem file.
		/// </summary>
		public void ConvertUSGSDemToRaster(string demFilename, int parentFormHandle)
		{
			DemConverter demConverter = new DemConverter();
			string inputDEMFilename;
			string inputDEMPath;
			demConverter.ConvertUSGSDemToRaster(demFilename, out inputDEMFilename, out inputDEMPath, parentFormHandle);

			DatasetName = inputDEMFilename;
			DatasetPath = inputDEMPath;
			DEMType = DemTypes.Raster;
		}
		
		/// <summary>
		/// Same redirection as the USGS case; the resulting name and path are traced at verbose
		/// level.
		/// </summary>
		private void ConvertSDTSDemToRaster(string demFullFilename)
		{
			DemConverter demConverter = new DemConverter();
			string inputDEMFilename;
			string inputDEMPath;
			demConverter.ConvertSDTSDemToRaster(demFullFilename, out inputDEMFilename, out inputDEMPath);

			DatasetName = inputDEMFilename;
			DatasetPath = inputDEMPath;
			DEMType = DemTypes.Raster;
			TraceLibrary.WriteLine(HmTraceLevel.Verbose, "SDTS Export: DataSetName = <" + inputDEMFilename + ">");
			TraceLibrary.WriteLine(HmTraceLevel.Verbose, "SDTS Export: DataSetPath = <" + inputDEMPath + ">");
		}

		/// <summary>
		/// Only foot, kilometer and meter codes are mapped; any other code falls back to feet.
		/// </summary>
		public static Unit GetSyrofenXYUnitFromEsriUnit(int xyEsriUnits)
		{
			Unit xyUnit = Unit.Feet;
			switch(xyEsriUnits)
			{
				case (int)ESRI.ArcGIS.Geometry.esriSRUnitType.esriSRUnit_Foot:
					xyUnit = Unit.Feet;
					break;
				case (int)ESRI.ArcGIS.Geometry.esriSRUnitType.esriSRUnit_Kilometer:
					xyUnit = Unit.Kilometers;
					break;
				case (int)ESRI.ArcGIS.Geometry.esriSRUnitType.esriSRUnit_Meter:
					xyUnit = Unit.Meters;
					break;
				default:
					break;
			}

			return xyUnit;
		}

		/// <summary>
		/// Public overload: unmapped codes return the caller's default.
		/// </summary>
		public static Unit GetSyrofenZUnitFromEsriUnit(int zEsriUnits, Unit defaultUnit)
		{
			switch(zEsriUnits)
			{
				case (int)ESRI.ArcGIS.Geometry.esriSRUnitType.esriSRUnit_Foot:
					return	Unit.Feet;
				case (int)ESRI.ArcGIS.Geometry.esriSRUnitType.esriSRUnit_Kilometer:
					return Unit.Kilometers;
				case (int)ESRI.ArcGIS.Geometry.esriSRUnitType.esriSRUnit_Meter:
					return Unit.Meters;
				default:
					return defaultUnit;
			}
		}

		/// <summary>
		/// Mapped codes win. Code 0 compares the unit's name with the localized ESRI feet and meter
		/// names, and an unmatched name keeps the default. Other unmapped codes also keep the
		/// default.
		/// </summary>
		private static Unit GetSyrofenZUnitFromEsriUnit(int zEsriUnits, ESRI.ArcGIS.Geometry.ILinearUnit zLinearEsriUnit, Unit defaultUnit)
		{
			Unit zUnit = defaultUnit;

			switch(zEsriUnits)
			{
				case (int)ESRI.ArcGIS.Geometry.esriSRUnitType.esriSRUnit_Foot:
					zUnit = Unit.Feet;
					break;
				case (int)ESRI.ArcGIS.Geometry.esriSRUnitType.esriSRUnit_Kilometer:
					zUnit = Unit.Kilometers;
					break;
				case (int)ESRI.ArcGIS.Geometry.esriSRUnitType.esriSRUnit_Meter:
					zUnit = Unit.Meters;
					break;
				case 0:
					if (zLinearEsriUnit != null)
					{
						if (string.Compare(zLinearEsriUnit.Name, TextManager.Current["eewESRIFeetName"], true, CultureInfo.InvariantCulture) == 0) 
							zUnit = Unit.Feet;
						else if (string.Compare(zLinearEsriUnit.Name, TextManager.Current["eewESRIMeterName"], true, CultureInfo.InvariantCulture) == 0) 
							zUnit = Unit.Meters;
					}
					else
					{
						zUnit = defaultUnit;
					}
					break;
				default:
					break;
			}

			return zUnit;
		}

		/// <summary>
		/// Any exception from the license check counts as unlicensed.
		/// </summary>
		private bool HasValidLicense(esriProductCode productCode)
		{
			try
			{
				IESRILicenseInfo licenseChecker = new ESRILicenseInfoClass();

				if (licenseChecker.IsLicensed(productCode))
				{
					return true;
				}
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// TIN support depends only on the license for the product code checked here.
		/// </summary>
		public bool HasTinSupport()
		{
			bool hasTinSupport = true;
			hasTinSupport = hasTinSupport && HasValidLicense(esriProductCode.esriProductCodeArcInfo3DAnalystArc);

			return hasTinSupport;
		}
		
		/// <summary>
		/// Adds the object filter for the DEM type. It returns false for an unlicensed TIN or an
		/// unknown type; DemFileBrowse ignores the return, so the dialog then opens with no type
		/// filter.
		/// </summary>
		private bool SetupBrowseFilters(ESRI.ArcGIS.Catalog.IGxObjectFilterCollection filterCollection, DemTypes demType)
		{
			switch(demType)
			{
				case DemTypes.Tin:
					if (HasTinSupport())
					{
						filterCollection.AddFilter(new GxFilterTINDatasetsClass(), false);
					}
					else
					{
						return false;
					}
					break;
				case DemTypes.Raster:
					filterCollection.AddFilter(new GxFilterRasterDatasetsClass(), true);
					break;
				case DemTypes.ContourSHP:
					filterCollection.AddFilter(new GxFilterShapefilesClass(), true);
					break;
				case DemTypes.USGS_DEM:
					filterCollection.AddFilter(new GxFilterUSGSDEMFiles(), true);
					break;
				case DemTypes.SDTS_DEM:
					filterCollection.AddFilter(new GxFilterSDTSDEMFiles(), true);
					break;
				// we should never get here.
				default:
					return false;
			}
			
			return true;

		}
		#endregion		

		#region Public Properties

		/// <summary>
		/// Both the DEM and model references must have a known name.
		/// </summary>
		public override bool HasAllProjectionInfo
		{
			get 
			{ 
				return m_demHasSpatialReference && m_modelHasSpatialReference; 
			}
		}

		/// <summary>
		/// ArcGIS types always report support; core types defer to the base class.
		/// </summary>
		public override bool DEMSupportsSpatialReference
		{
			get 
			{
				// Let the framework handle the core types
				if (IsCoreDemType(DEMType))
					return base.DEMSupportsSpatialReference;

				return true; 
			}
		}

		public override bool DEMSupportsModelSpatialReference
		{
			get 
			{
				// Let the framework handle the core types
				if (IsCoreDemType(DEMType))
					return base.DEMSupportsModelSpatialReference;

				return true; 
			}
		}
		#endregion

		#region new stuff
		
		#region Supported Types
		
		/// <summary>
		/// Builds a new list on each call, with five entries whose labels come from localized text.
		/// </summary>
		private IList GetSupportedArcGISDataSourceList()
		{
			ArrayList list = new ArrayList();
			list.Add(new DataSourceInfo(TextManager.Current["ht.DataSourceArcGISRaster"], DemTypes.Raster));
			list.Add(new DataSourceInfo(TextManager.Current["ht.DataSourceArcGISContour"], DemTypes.ContourSHP));
			list.Add(new DataSourceInfo(TextManager.Current["ht.DataSourceArcGISTin"], DemTypes.Tin));
			list.Add(new DataSourceInfo(TextManager.Current["ht.DataSourceArcGISUSGS"], DemTypes.USGS_DEM));
			list.Add(new DataSourceInfo(TextManager.Current["ht.DataSourceArcGISSDTS"], DemTypes.SDTS_DEM));

			return list;
		}

		/// <summary>
		/// Linear search through the five ArcGIS entries, comparing DEMType.
		/// </summary>
		private bool IsArcGISType(DemTypes demType)
		{
			IList list = GetSupportedArcGISDataSourceList();
			foreach(DataSourceInfo info in list)
			{
				if (info.DEMType == demType)
					return true;
			}

			return false;
		}
		#endregion
		#endregion

		/// <summary>
		/// Left to subclasses, which know how elements are stored.
		/// </summary>
		public abstract string GetFeatureClassElementIDFieldname();
		public abstract object GetFeatureClass(int elementType, IDomainProject domainProject);
	}
}
