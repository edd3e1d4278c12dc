/*
 * Provides shapefile open and save dialogs, shapefile creation and native polygon operations.
 * Opening prompts again and again until the user cancels or picks a shapefile whose geometry type
 * is in the allowed filter, then returns the file proxy's serialized XML. Saving returns the
 * chosen file proxy, or null on cancel. The union and vertex-subtraction methods pass native
 * geometry pointers to NativeHmNet after flipping any ring with negative signed area, while the
 * distance method passes them unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.LoadBuilder.Calculations.Data.Shapefile;
using Syrofen.LoadBuilder.Calculations.Data.Domain;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Calculations.Data.MapObjectsLT
{
	public sealed partial class MapObjectsLTDataTools
	{
		#region Private items /////////////////////////////////////////////////
		// True if someone has been shown the unit is assumed message.
		private static bool UnitAssumedMessageShown = false;

		private IList<IntPtr> m_ringsBuffer;

		#endregion Private items

		/// <summary>
		/// Creates a MapObjectsLT tool set to use.
		/// </summary>
		public MapObjectsLTDataTools()
		{
			unsafe
			{
				// Writes a static setting on NativeHmNet, so each new instance sets it back to
				// zero.
				NativeHmNet.MaxPolygonOffsetLengthRatio = 0;
			}
		}

		/// <summary>
		/// Returns true if the file exists already
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public bool LayerExists(string path)
		{
			return File.Exists(path);
		}

		/// <summary>
		/// Open a shapefile
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public IDataLayer OpenLayer(string path)
		{
			// Opens any path directly, with no check of its shape type.
			HShpDataLayer fileReader = new HShpDataLayer();
			fileReader.Open(path);
			return fileReader;
		}


		/// <summary>
		/// Prompts the user for the location of the shapefile.
		/// </summary>
		/// <returns></returns>
		public string OpenWithDialogPrompting(IntPtr ownerWindowHandle, string dialogTitle, string startPath, DomainElementShapeType[] filter, IDomainElementManager[] domainElementManagers)
		{
			OpenFileWrapper selectorShp = new OpenFileWrapper();
			string resultXml;

			selectorShp.Filter = string.Format(CultureInfo.InvariantCulture, "{0}|*.shp", 
				new string[] { TextManager.Current["shpFilterText"]});

			selectorShp.CheckFileExists = true;

			IWin32Window win32Window = new UnmanagedWin32Window(ownerWindowHandle);

			resultXml = null;
 

			// The loop ends on cancel, which returns null, or after a valid pick; an invalid pick
			// shows the prompt again. With an empty filter no pick is valid, so only cancel ends
			// the loop.
			while (true)
			{
				if (selectorShp.ShowPrompt(win32Window, false) != DialogResult.OK)
				{
					break;
				}
				string xml = selectorShp.FileProxy.LocalFileName;
				HShpDataLayer shpLayer = new HShpDataLayer();

				shpLayer.Open(xml);

				IDataLayer returnedLayer = shpLayer;
					
				bool layerTypeValid;
				bool pickAgain = false;
 				try
				{
					layerTypeValid = false;
					for (int i = 0; i < filter.Length; i++)
					{
						if (returnedLayer.ShapeType == filter[i])
						{
							layerTypeValid = true;
							break;
						}

					}

					if (layerTypeValid == false)
					{
						// User picked an invalid shapefile geometry type.
						MessageBox.Show(win32Window, TextManager.Current["hlcdd.error.InvalidSHPTypeSelection"], TextManager.Current["hlcdd.info.LoadBuilderTitle"], MessageBoxButtons.OK, MessageBoxIcon.Error);
						// continue runs the finally first, which keeps the dialog so it can be
						// shown again.
						pickAgain = true;
						continue;
					}

					// Get the associated xml so that we can reload it later.
					resultXml = selectorShp.FileProxy.Serialize();

					// UnitAssumedMessageShown is static, so this message about the assumed display
					// length unit appears once per process, across all instances.
					if (UnitAssumedMessageShown == false)
					{
						// Only say this once. 
						Unit lengthUnit = Unit.FromDimensionEnum(Dimension.Length, (int)LoadBuilderLibrary.DisplayLengthUnit);
						MessageBox.Show(win32Window, TextManager.Current["hlcdd.info.LengthUnitAssumedSHP", lengthUnit.Label],
							TextManager.Current["hlcdd.info.LoadBuilderTitle"], MessageBoxButtons.OK, MessageBoxIcon.Information);
						UnitAssumedMessageShown = true;
					}
				}
				finally
				{
					// The probe layer is disposed on every path. A full collection then runs and
					// waits for finalizers before the next prompt or the return.
					returnedLayer.Dispose();
					if (!pickAgain)
					{
						selectorShp.Dispose();
					}
					GC.Collect();
					GC.WaitForPendingFinalizers();
				}
				break;
			}
			return resultXml;
		}

		/// <summary>
		/// Prompts the user for the location to save the shapefile.
		/// </summary>
		public IFileProxy SaveWithDialogPrompting(IntPtr ownerWindowHandler, string dialogTitle, string startPath, DomainElementShapeType filter, SaveDelegate saveDelegate)
		{
			SaveFileWrapper selectorShp = new SaveFileWrapper();
			selectorShp.Filter = string.Format(CultureInfo.InvariantCulture, "{0}|*.shp", TextManager.Current["shpFilterText"]
			);

			IWin32Window win32Window = new UnmanagedWin32Window(ownerWindowHandler);
			if (selectorShp.ShowPrompt(win32Window, saveDelegate, null) == DialogResult.OK)
			{
				// A null result means the user did not confirm the save.
				return selectorShp.FileProxy;
			}

			return null;
		}


		public void CreateLayer(string path, DomainElementShapeType type, IDataLayer pTemplate)
		{
			// Example: "C:\data\out.shp" becomes "C:\data\out", which yields out.shp, out.shx and
			// out.dbf copied from the prototype for the given type.
			string pathWithoutExtension = Path.Combine(Path.GetDirectoryName(path),
			Path.GetFileNameWithoutExtension(path));

			MapObjectsLTLibrary.CreateShapefile(pathWithoutExtension, type);
		}

		public IntPtr GetPolylineNative( GeometryPoint[] pnts)
		{
			return GetPolylineNativeImpl(pnts);
		}

		public IntPtr GetPolygonNative( GeometryPoint[] pnt)
		{
			// The polygon is passed on as a list holding a single ring.
			return GetGeometryNative(new List<GeometryPoint[]> { pnt });
		}

		public IntPtr SubstractVerticesMatchingPolygon(IntPtr polygon1, IntPtr polygon2)
		{
			unsafe
			{
				var nativePolygon1 = (NativeGeometry*)polygon1.ToPointer();
				var nativePolygon2 = (NativeGeometry*)polygon2.ToPointer();

				// Both inputs are reversed in place when needed, so the caller's native polygons
				// keep the new order after the call returns.
				if (NativeHmNet.hmGetPolygonSignedArea(nativePolygon1) < 0.0)
				{
					// Counter-clockwise rotation, need to reverse. 
					ChangePolygonOrder(nativePolygon1);
				}
				if (NativeHmNet.hmGetPolygonSignedArea(nativePolygon2) < 0.0)
				{
					// Counter-clockwise rotation, need to reverse. 
					ChangePolygonOrder(nativePolygon2);
				}

				var result = new IntPtr(NativeHmNet.substractVerticesMatchingPolygon(nativePolygon1, nativePolygon2));
				return result;
			}
		}

		public IntPtr GetPolygonUnion(IntPtr polygon1, IntPtr polygon2)
		{
			unsafe
			{
				var nativePolygon1 = (NativeGeometry*)polygon1.ToPointer();
				var nativePolygon2 = (NativeGeometry*)polygon2.ToPointer();

				if (NativeHmNet.hmGetPolygonSignedArea(nativePolygon1) < 0.0)
				{
					// Counter-clockwise rotation, need to reverse. 
					ChangePolygonOrder(nativePolygon1);
				}
				if (NativeHmNet.hmGetPolygonSignedArea(nativePolygon2) < 0.0)
				{
					// Counter-clockwise rotation, need to reverse. 
					ChangePolygonOrder(nativePolygon2);
				}

				var result = new IntPtr(NativeHmNet.findPolygonUnion(nativePolygon1, nativePolygon2));
				return result;
			}
		}

		public double GetClosestDistanceSquaredBetweenPolygons(IntPtr polygon1, IntPtr polygon2)
		{
			unsafe
			{
				var nativePolygon1 = (NativeGeometry*)polygon1.ToPointer();
				var nativePolygon2 = (NativeGeometry*)polygon2.ToPointer();

				// No orientation is fixed here. The result is squared, so take its square root to
				// get a distance; for example, 25.0 means 5 units.
				var result = NativeHmNet.hmDistanceToPolygonSq(nativePolygon1, nativePolygon2);
				return result;
			}
		}

	}
}
