/*
 * Writes a one-node catch basin into the SWMM input. First it sets the subsurface row's ponded
 * area from the surface storage type and reads the maximum gutter depth. Then it reads the uniform
 * inlet data and, when that data is valid, writes INLET_CURVE rows of total flow against captured
 * flow. Maximum-capacity, hydrologic rating curve and percent-capture inlets each write their own
 * set of rows. Any other inlet type is treated as full capture and writes no curve. In that case
 * it only warns when a bypass gutter exists under a routing method other than NewtonRaphons.
 */
using System;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Framework;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
	public class CatchBasinOneNodeSwmmInputAdapter : CatchBasinOneNodeConfigurationBase
	{
		private readonly BentleyInletCurveInputSection _InletCurveSection;

		private GVFInlet _Inlet;
		private readonly SwmmGvfInletSolverHydrologic _HydInletSolver;
		private readonly SwmmGvfGutterBuilder _GutterBuilder;
		private readonly UniformInletReader _InletReader;

		private readonly CivilStormDynamicEngine_SwmmRoutingMethodEnum _CurrentRoutingMethod;

		/// <summary>
		/// Filled from the physical data at the start of each build.
		/// </summary>
		private double _MaxDepth;

		public CatchBasinOneNodeSwmmInputAdapter(SwmmInputFile inputFile, GarvivikSwmmInputBuilder builder, StormSewer.IHydrologyHydraulicsRunner hhRunner, CivilStormDynamicEngine_SwmmRoutingMethodEnum currentRoutingMethod, IDomainDataSet domainDataSet) : base(inputFile, builder, hhRunner, domainDataSet)
		{
			_InletCurveSection = (BentleyInletCurveInputSection) inputFile.GetSection("INLET_CURVE");
			_InletReader = new UniformInletReader();
			// The gutter builder is a shared singleton instance, not one created for this adapter.
			_GutterBuilder = SwmmGvfGutterBuilder.Instance;
			_HydInletSolver = new SwmmGvfInletSolverHydrologic();

			_CurrentRoutingMethod = currentRoutingMethod;
		}


		protected override void InitializeDataChunks()
		{
			base.InitializeDataChunks();
		}

		protected override void BuildSwmmInputSectionImpl()
		{
			SetSurfaceStorage();
			InitializeMaxDepth();

			// If the reader finds the data invalid, no inlet curve rows are written, but the
			// ponded area has already been set.
			_InletReader.ReadData(CatchBasinID);
			if (_InletReader.IsCurrentlyValid)
			{
				ApplyInletDataWithNoGutter();
			}


		}

		private void InitializeMaxDepth()
		{
			_MaxDepth = (double) PhysicalDataChunk.GetValue("Physical_MaximumGutterDepth", CatchBasinID);
		}

		private void GetGutterData()
		{
			// Creates a fresh inlet with an empty gutter, which the gutter builder then fills for
			// this catch basin.
			_Inlet = new GVFInlet();
			_Inlet.InterceptGutter = new GVFGutter();
			_GutterBuilder.ApplyGutterDataToInlet(CatchBasinID, _Inlet.InterceptGutter);
		}

		private void SetSurfaceStorage()
		{
			SurfaceStorageTypeEnum sourceType = (SurfaceStorageTypeEnum) PhysicalDataChunk.GetValue("SurfaceStorageType", CatchBasinID);
			switch (sourceType)
			{
				case SurfaceStorageTypeEnum.NoStorageType :
				{
					// No storage, the default equation and depth-area storage all write a ponded area of zero, and only
					// the constant area supplies an area in acres.
					CurrentSubsurfaceRow.SetValue("PondedArea", "0");
					break;
				}
				case SurfaceStorageTypeEnum.DefaultStorageEquationType :
				{
					CurrentSubsurfaceRow.SetValue("PondedArea", "0");
					break;
				}
				case SurfaceStorageTypeEnum.SurfaceConstantAreaType :
				{
					// Only the constant-area type converts a stored value, in acres, into the
					// file's unit system.
					CurrentSubsurfaceRow.SetValue("PondedArea", (double) PhysicalDataChunk.GetValue("SurfaceConstantAreaType_SurfaceConstantArea", CatchBasinID), Unit.Acres, InputFile.UnitSystem);
					break;
				}
				case SurfaceStorageTypeEnum.SurfaceDepthAreaType :
				{
					CurrentSubsurfaceRow.SetValue("PondedArea", "0");
					break;
				}
				default :
				{
					// Unknown storage types leave PondedArea unset on the row.
					break;
				}
			}
		}

		private void ApplyInletDataWithNoGutter()
		{
			// Reset on every build, so only the default branch below leaves it true.
			IsFullCapture = false;
			switch (_InletReader.InletType)
			{
				case InletTypeEnum.MaximumCapacityType :
				{
					SetMaximumCapDataWithNoGutter();
					break;
				}
				case InletTypeEnum.HydrologicRatingCurveType :
				{
					SetHydrologicRatingCurveDataWithNoGutter();
					break;
				}
				case InletTypeEnum.PercentCapture :
				{
					SetPercentCaptureCurveDataWithNoGutterData();
					break;
				}
				default :
				{
					IsFullCapture = true;
					ValidateFullCapture();
					return;
				}
			}
		}

		private void ValidateFullCapture()
		{
			// The check runs only under a routing method other than NewtonRaphons. HasBypassGutter
			// comes from the base class.
			if (_CurrentRoutingMethod != CivilStormDynamicEngine_SwmmRoutingMethodEnum.NewtonRaphons)
			{
				if (HasBypassGutter())
				{
					SwmmValidatorLibrary.Instance[MessageKeys.SwmmBuilder_EdaBypassGutterIgnored].ApplyUserNotificationWithoutValidating(new ValidatorArgs(string.Empty, CatchBasinID, (int)DomainElementType.CatchBasinElementManager, null, new string[0]));
				}
			}
		}
		
		private void SetMaximumCapDataWithNoGutter()
		{
			// A maximum-capacity inlet writes a single row: total flow 0 and captured flow equal
			// to the capacity in cfs, with no padding rows.
			CreateNewInletCurve(0, _InletReader.MaxCapacityInCfs);		
		}

		private void SetHydrologicRatingCurveDataWithNoGutter()
		{
			int count = _InletReader.HydroCurve.Count;
			double totalFlow, capturedFlow;

			// Reads point 0 directly, so the hydrologic curve must hold at least one point.
			ICurvePoint point = _InletReader.HydroCurve[0];
			totalFlow = point.X;
			capturedFlow = point.Y;
			CreateNewInletCurve(totalFlow, capturedFlow);

			for (int i = 1; i < count; i++ )
			{
				point = _InletReader.HydroCurve[i];
				totalFlow = point.X;
				capturedFlow = point.Y;
				AddNewInletCurveLine(totalFlow, capturedFlow);
			}

			// After the data rows, one (0, 0) row is appended per point. For example, 3 points
			// give 3 data rows and then 3 zero rows, 6 rows in all.
			for (int i = 0; i < count; i++ )
			{
				AddNewInletCurveLine(0, 0);
			}

		}

		/// <summary>
		/// Writes four rows: (0, 0), then (100, percent captured), then two (0, 0) rows.
		/// </summary>
		private void SetPercentCaptureCurveDataWithNoGutterData()
		{
			double totalFlow, capturedFlow;

			totalFlow = 0.0;
			capturedFlow = 0.0;
			CreateNewInletCurve(totalFlow, capturedFlow);


			totalFlow = 100.0;
			capturedFlow = _InletReader.PercentCaptureInPercent;
			AddNewInletCurveLine(totalFlow, capturedFlow);

			totalFlow = 0.0;
			capturedFlow = 0.0;
			AddNewInletCurveLine(totalFlow, capturedFlow);
			AddNewInletCurveLine(totalFlow, capturedFlow);
		}



		private void CreateNewInletCurve(double totalFlow, double capturedFlow)
		{
			SwmmInputRow row = _InletCurveSection.NewInputRow();
			row.SetValue("Name", CatchBasinLabel);
			row.SetValue("Type", "Inlet");

			// The first row names the bypass link: the mapped gutter if there is one, otherwise
			// "None".
			if (SwmmInputBuilder.GutterAdapter.CatchBasinIDToGutterMap.ContainsKey(CatchBasinID))
			{
				row.SetValue("BypassLink", SwmmInputBuilder.GutterAdapter.CatchBasinIDToGutterMap[CatchBasinID]);
			}
			else
			{
				// The missing-gutter notice is sent only when the file supports extended data, but
				// "None" is written either way.
				if (InputFile.SupportsExtendedData)
				{
					SwmmValidatorLibrary.Instance[MessageKeys.SwmmBuilder_InletWithOutgutter].ApplyUserNotificationWithoutValidating(new ValidatorArgs(string.Empty, CatchBasinID, (int)DomainElementType.CatchBasinElementManager, null, new string[0]));
				}
				row.SetValue("BypassLink", "None");
			}
			row.SetValue("TotalFlow", totalFlow, Unit.CFS, InputFile.UnitSystem);
			row.SetValue("CapturedFlow", capturedFlow, Unit.CFS, InputFile.UnitSystem);
		}

		private void AddNewInletCurveLine(double totalFlow, double capturedFlow)
		{
			SwmmInputRow row = _InletCurveSection.NewInputRow();
			row.SetValue("Name", CatchBasinLabel);
			// Continuation rows blank the Type and BypassLink columns and repeat only the name and
			// the flows.
			row.SetValue("Type", "      ");
			row.SetValue("BypassLink", "     ");
			row.SetValue("TotalFlow", totalFlow, Unit.CFS, InputFile.UnitSystem);
			row.SetValue("CapturedFlow", capturedFlow, Unit.CFS, InputFile.UnitSystem);
		}

	}
}
