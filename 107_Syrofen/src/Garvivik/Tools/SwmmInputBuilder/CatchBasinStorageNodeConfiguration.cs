/*
 * Writes a catch basin's surface node as a row in the SWMM STORAGE section with TABULAR geometry.
 * The row's invert is the catch basin's ground elevation, and its area comes from a storage curve
 * named after the node. InitializeDataChunks loads the storage settings into _StorageDataChunk,
 * which ApplySurfacePonding later reads, so that chunk must be loaded first. ApplySurfacePonding
 * chooses one of three curve types, writes that curve and usually sets MaxDepth. SurfaceRow has to
 * be created by InitializeSurfaceRow before ConstructSurfaceNode or the curve methods write to it.
 */
using System;
using Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.SwmmInputBuilder;
using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
using Syrofen.Support.User;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	public class CatchBasinStorageNodeConfiguration : CatchBasinTwoNodeSwmmInputAdapter
	{
		/// <summary>
		/// Holds the storage-type, depth-area list and constant-area settings; it stays null until
		/// InitializeDataChunks runs.
		/// </summary>
		DataChunk _StorageDataChunk;

		public CatchBasinStorageNodeConfiguration(SwmmInputFile inputFile
			, GarvivikSwmmInputBuilder builder
			, IHydrologyHydraulicsRunner hhRunner
			, IDomainDataSet domainDataSet)
			: base(inputFile, builder, hhRunner, domainDataSet)
		{
		}

		protected override void InitializeDataChunks()
		{
			// Base chunks are set up first; this override only adds the storage-specific chunk.
			base.InitializeDataChunks();

			var chunklets = new DataManager();
			chunklets.AddEntry("SurfaceStorageType", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.SurfaceStorageTypeMessageKey);
			chunklets.AddEntry("SurfaceDepthAreaListCount", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.SurfaceDepthAreaListCountMessageKey);
			chunklets.AddEntry("SurfaceDepthAreaList", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
			chunklets.AddEntry("SurfaceConstantAreaType_SurfaceConstantArea", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.SurfaceConstantAreaTypeStorageMessageKey);

			var dataChunk = SwmmDataHelper.Instance.GetDataChunk(chunklets);

			_StorageDataChunk = dataChunk;
		}

		protected override void SetSubSurfaceSurchargeDepth()
		{
			//No inlets on this node, stormwater will go over the catch basin
			//swmm engine doesn't like setting this node to surcharged (crazy rising node forever)
			SetSubSurfaceSurchargeDepth(1000);
		}

		protected override void InitializeSurfaceRow()
		{
			var storageSection = (SwmmStorageInputSection)InputFile.GetSection("STORAGE");
			SurfaceRow = storageSection.NewInputRow();
		}

		protected override void ConstructSurfaceNode()
		{
			SurfaceRow.SetValue("Name", SurfaceNodeLabel);
			SurfaceRow.SetValue("Geometry", "TABULAR");
			// Storage depth is measured up from the ground surface, and the elevation is converted
			// from feet to the input file's unit system.
			SurfaceRow.SetValue("Invert", (double)PhysicalDataChunk.GetValue("Physical_GroundElevation", CatchBasinID), Unit.Feet, InputFile.UnitSystem);
			SwmmInputBuilder.StorageNodes.Add(-CatchBasinID);
		}

		protected override void ApplySurfacePonding()
		{
			SetStorageData();   
		}

		#region Surface ponding

		void SetStorageData()
		{
			bool getValueFromDefault;
			var roadSurfaceStorageType = (SurfaceStorageTypeEnum)_StorageDataChunk.GetValueAndValidate("SurfaceStorageType", CatchBasinID, (int)DomainElementType.CatchBasinElementManager, out getValueFromDefault);

			// Any enum value not handled below leaves CurveName and MaxDepth unset, and no curve
			// is written.
			switch (roadSurfaceStorageType)
			{
				case SurfaceStorageTypeEnum.DefaultStorageEquationType:
				{
					SurfaceRow.SetValue("CurveName", StorageCurveName);
					ConstructStandardStorageCurve();
					break;
				}
				case SurfaceStorageTypeEnum.SurfaceConstantAreaType:
				{
					SurfaceRow.SetValue("CurveName", StorageCurveName);
					ConstructConstantAreaTypeStorageCurve();
					break;
				}
				case SurfaceStorageTypeEnum.SurfaceDepthAreaType:
				{
					SurfaceRow.SetValue("CurveName", StorageCurveName);
					ConstructDepthAreaCurve();
					break;
				}
			}
		}

		void ConstructDepthAreaCurve()
		{
			int numberOfPointsInSurfaceDepthAreeList = (int)_StorageDataChunk.GetValueAndValidate("SurfaceDepthAreaListCount", CatchBasinID, (int) DomainElementType.CatchBasinElementManager);
			// A list with zero or one point is skipped entirely, which leaves MaxDepth and the
			// curve unwritten even though CurveName was already set.
			if (numberOfPointsInSurfaceDepthAreeList > 1)
			{
				var depthaAreaCollection = (ICollectionFieldListManager)_StorageDataChunk.GetValue("SurfaceDepthAreaList", CatchBasinID);
				var maxDepth = WriteDepthAreaCollectionReturningMaxDepth(depthaAreaCollection);
				// MaxDepth is the largest depth on the curve, written in invariant culture so the
				// decimal separator is always '.'.
				SurfaceRow.SetValue("MaxDepth", maxDepth.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		void ConstructStandardStorageCurve()
		{
			var maxGutterDepth = CurrentInlet.InterceptGutter.MaxConstructedGutterDepth;
			// Gives 11 samples spaced maxGutterDepth/10 apart, which is ten intervals across the
			// gutter depth; for a gutter of 0.5 the spacing is 0.05.
			var depthAreaCollection = new FunctionAsCollection(11, maxGutterDepth / 10);
			depthAreaCollection.AddField(@"SurfaceDepthAreaList_Depth", IndependentFunction, UnitConversionManager.UnitIndex.Feet);
			depthAreaCollection.AddField(@"SurfaceDepthAreaList_Area", StorageFunction, UnitConversionManager.UnitIndex.SquareFeet); 

			// The returned depth is ignored here, and MaxDepth is taken directly from the gutter
			// depth in feet.
			WriteDepthAreaCollectionReturningMaxDepth(depthAreaCollection);
			SurfaceRow.SetValue("MaxDepth",CurrentInlet.InterceptGutter.MaxConstructedGutterDepth, Unit.Feet, InputFile.UnitSystem);
		}

		double IndependentFunction(double depth)
		{
			return depth;
		}

		double StorageFunction(double depth)
		{
			// A cubic in depth: at depth 0 it gives 0, and at depth 1 it gives 43560 * (0.262 -
			// 0.068 + 0.006) = 43560 * 0.2 = 8712.
			return 43560 * (.262 * depth - .068 * depth * depth + .006 * depth * depth * depth);
		}

		void ConstructConstantAreaTypeStorageCurve()
		{
			var depthAreaCollection = (ICollectionFieldListManager)_StorageDataChunk.GetValue("SurfaceDepthAreaList", CatchBasinID);
			// Existing points are discarded so the curve holds exactly the two rows added below.
			depthAreaCollection.Clear();

			var depthField = (IEditField)depthAreaCollection.Field("SurfaceDepthAreaList_Depth");
			var areaField = (IEditField)depthAreaCollection.Field("SurfaceDepthAreaList_Area");

			var constStorage = (Double)_StorageDataChunk.GetValueAndValidate("SurfaceConstantAreaType_SurfaceConstantArea", CatchBasinID, (int)DomainElementType.CatchBasinElementManager);

			// Both rows have the same area, which makes the curve flat from depth 0 to the gutter
			// depth; a constant area of 200 gives (0, 200) and (max, 200).
			depthAreaCollection.Add();
			depthField.SetValue(0, 0.0);
			areaField.SetValue(0, constStorage);

			depthAreaCollection.Add();
			depthField.SetValue(1, CurrentInlet.InterceptGutter.MaxConstructedGutterDepth);
			areaField.SetValue(1, constStorage);

			WriteDepthAreaCollectionReturningMaxDepth(depthAreaCollection);
			SurfaceRow.SetValue("MaxDepth", CurrentInlet.InterceptGutter.MaxConstructedGutterDepth, Unit.Feet, InputFile.UnitSystem);
		}

		double WriteDepthAreaCollectionReturningMaxDepth(ICollectionFieldListManager collection)
		{
			// Maps the depth and area fields onto a Storage curve named StorageCurveName, in the
			// file's elevation and small-area units; MaxX is the largest depth.
			var curveStatistics = SwmmExportLibrary.MapCollectionFieldManagerToCurve(collection, @"SurfaceDepthAreaList_Depth", InputFile.ElevationUnit, @"SurfaceDepthAreaList_Area", InputFile.SmallAreaUnit, InputFile, "Storage", StorageCurveName);
			return curveStatistics.MaxX;
		}
		#endregion

		/// <summary>
		/// Left empty on purpose, because MaxDepth is set by the curve methods instead.
		/// </summary>
		protected override void SetMaximumDepth()
		{
		}

		string StorageCurveName
		{
			// CurveName on the row and the curve that gets written both use this name, which is
			// how the two are linked.
			get { return SurfaceNodeLabel + "_Storage"; }
		}

	}
}
