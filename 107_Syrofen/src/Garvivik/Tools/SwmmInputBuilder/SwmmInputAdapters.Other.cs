/*
 * Turns domain node elements into rows of a SWMM input file. PondSwmmInputAdapter registers the
 * pond's fields once in its constructor and reads them back for each build. It then writes one
 * STORAGE row per pond, using either a functional depth/area relation or a tabular curve written
 * into CURVES. Either branch sets CurrentNodeCache.BottomElevation, and the later InitDepth and
 * Invert values read it, so that order must be kept. PressureJunctionSwmmInputAdapter writes a
 * JUNCTION row whose invert and top are the same elevation, and adds that elevation field to the
 * node data chunk it is handed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Data;
using System.Windows.Forms;
using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Support.Hydraulics.Volumes;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Hydraulics.Volume;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;
using Units = Syrofen.Support.Units;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	#region PondSwmmInputAdapter Class

	public class PondSwmmInputAdapter : StorageNodeSwmmInputAdapter
	{
		#region Member Variables

		/// <summary>
		/// Only the Pipe volume type uses this, through PipeCalculator in MapPipeVolumeStorage.
		/// </summary>
		private IPipeVolumeCalculator m_calculator;

		/// <summary>
		/// Filled once by InitializeFields. Values are then looked up per element, by CurrentID or
		/// IDomainElement.Id.
		/// </summary>
		private SwmmDataHelper.DataChunk _PondPhysicalData;

		/// <summary>
		/// Looked up once in the constructor. Each call to BuildSwmmInputSections adds one new row
		/// to it.
		/// </summary>
		private SwmmStorageInputSection _StorageSection;

		/// <summary>
		/// Created at the start of BuildSwmmInputSections. BuildFunctionalPond,
		/// BuildElevationAreaPond and MapPondInfiltration all write into it, so they must run only
		/// after it is created.
		/// </summary>
		private SwmmInputRow _CurrentStorageRow;

		private ConsolidatedWetWeatherLoadAdapter _WetWeatherAdapter;

		#endregion

		#region Constructors

		public PondSwmmInputAdapter(IDomainElement el, DynamicDomainDataSet domainDataSet, SwmmInputFile file, 
			                        IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder,
									IPipeVolumeCalculator pipeVolumeCalculator)
			: base(el, domainDataSet, file, hhRunner, builder)
		{
			m_calculator = pipeVolumeCalculator;

			//Get all data section references.
			_StorageSection            = (SwmmStorageInputSection)InputFile.GetSection("STORAGE"); 

			// Must come before any build, since every pond value is read from the chunk this
			// fills.
			InitializeFields();

			InitializeLoadAdapters();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// With no builder, the catchment map, calculator and builder arguments are passed as null;
		/// only the input file, element type and data set are still supplied.
		/// </summary>
		private void InitializeLoadAdapters()
		{
			if (Builder != null)
			{
				_WetWeatherAdapter = new ConsolidatedWetWeatherLoadAdapter(InputFile, (DomainElementType)IDomainElement.DomainElementTypeID,
                    Builder.NodeIDCatchmentMap, Calculator, Builder, DynamicDomainDataSet);
			}
			else
			{
				_WetWeatherAdapter = new ConsolidatedWetWeatherLoadAdapter(InputFile, (DomainElementType)IDomainElement.DomainElementTypeID, null,
				                                                           null, null, DynamicDomainDataSet);
			}
		}

		/// <summary>
		/// Loads are written only when the wet weather adapter reports inflow for this element's
		/// id; they are tagged with the same SWMM label as the storage row.
		/// </summary>
		protected override void ApplyLoads()
		{
			if (_WetWeatherAdapter.HasWetWeatherInflow(IDomainElement.Id))
			{
				_WetWeatherAdapter.ApplyLoads(IDomainElement.Id, GetSwmmElementLabel());
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Each entry names a field, the alternative it comes from and whether it is loaded
		/// individually or in bulk. Entries given a message key supply the notification used when
		/// GetValueAndValidate rejects the value. Only StartingWSType is loaded in bulk.
		/// </summary>
		private void InitializeFields()
		{
			#region Fields

			SwmmDataHelper.DataManager dataManager = new SwmmDataHelper.DataManager();
			dataManager.AddEntry(@"HMIGeometry", (DomainElementType)ElementType, AlternativeType.Analysis, false, DataChunkletType.Individual);
			dataManager.AddEntry("VolumeType", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual);
			dataManager.AddEntry("ElevationVolumeListItem", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual);
			dataManager.AddEntry("ElevationVolumeListItemCount", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual, MessageKeys.DOMAINFIELDRANGEMANIPULATOR_INVALIDMINIMUMVALUE);
			dataManager.AddEntry("ElevationAreaListItem", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual);
			dataManager.AddEntry("ElevationAreaListItemCount", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual, MessageKeys.DOMAINFIELDRANGEMANIPULATOR_INVALIDMINIMUMVALUE);
			dataManager.AddEntry("VolumeFunctionType_PondInvertElevation", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual);
			dataManager.AddEntry("VolumeFunctionType_PondMaxDepth", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual);
			dataManager.AddEntry("VolumeFunctionType_PondCoeff", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual);
			dataManager.AddEntry("VolumeFunctionType_PondExponent", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual);
			dataManager.AddEntry("VolumeFunctionType_PondConstant", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual);
			dataManager.AddEntry("Physical_UseVoidSpace", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual);
			dataManager.AddEntry("Physical_VoidSpace", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual);
			dataManager.AddEntry("WaterQuality_H2SRrate", (DomainElementType)ElementType, AlternativeType.WaterQualityAlternative, false, DataChunkletType.Individual);
			dataManager.AddEntry("WaterQuality_H2SNodeTemperature", (DomainElementType)ElementType, AlternativeType.WaterQualityAlternative, false, DataChunkletType.Individual);
			dataManager.AddEntry("GreenAmptType_SuctionHead", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual, MessageKeys.DATAMANAGERFIELDINFO_INVALIDFACTOR);
			dataManager.AddEntry("GreenAmptType_Conductivity", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual, MessageKeys.DATAMANAGERFIELDINFO_INVALIDFACTOR);
			dataManager.AddEntry("GreenAmptType_InitialDeficit", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual, MessageKeys.CURVEINPUTSECTION_BLANKPONDINITIALDEFICIENT);
			dataManager.AddEntry("RainfallRunoff_EvapFactor", (DomainElementType)ElementType, AlternativeType.RainfallRunoffAlternative, false, DataChunkletType.Individual, MessageKeys.DATAMANAGERFIELDINFO_INVALIDFACTOR);
			dataManager.AddEntry("PondInfiltrationMethod", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual);
			dataManager.AddEntry("VolumeType_MaximumCurveDepth", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Individual, MessageKeys.DATAMANAGERFIELDINFO_INVALIDFACTOR);
			dataManager.AddEntry("StartingWSType", (DomainElementType)ElementType, AlternativeType.InitialSettingsAlternative, false, DataChunkletType.Bulk);
			dataManager.AddEntry("UserDefinedWSElevationType_InitialElevation", (DomainElementType)ElementType, AlternativeType.InitialSettingsAlternative, false, DataChunkletType.Individual);

			//Use the dataManager to hydrate the object with the necessary info
			_PondPhysicalData = SwmmDataHelper.Instance.GetDataChunk(dataManager);

			// get water quality fields

			InitializeWaterQuality((DomainElementType)ElementType);

			#endregion // Fields
		}

		/// <summary>
		/// The name is set before the base mapping runs. The H2S rate and node temperature are then
		/// read in per-hour and Fahrenheit working units.
		/// </summary>
		protected override void MapBentleyWaterQualityData(SwmmInputRow row)
		{
			row.SetValue("Name", GetSwmmElementLabel());

			base.MapBentleyWaterQualityData(row);

			MapUnitizedValueToSection(_PondPhysicalData, row, "WaterQuality_H2SRrate", "RRate", Units.Unit.PerHour);
			MapUnitizedValueToSection(_PondPhysicalData, row, "WaterQuality_H2SNodeTemperature", "Temp", Units.Unit.Fahrenheit);
		}

		/// <summary>
		/// The geometry branch must run before InitDepth and Invert are written, because it sets
		/// CurrentNodeCache.BottomElevation. MapPondInfiltration writes into _CurrentStorageRow, so
		/// that row must exist first.
		/// </summary>
		public override void BuildSwmmInputSections()
		{
			ResetState();
			_CurrentStorageRow = _StorageSection.NewInputRow();

			// Records this node id in the builder's storage node list.
			Builder.StorageNodes.Add(CurrentID);

			MapValueToSection(GetSwmmElementLabel(), _CurrentStorageRow, "Name");

			// Functional and SIPondVolume differ only in the unit system passed to
			// BuildFunctionalPond. Every other volume type goes through the tabular path, which
			// falls back to a single 0,0 curve when it gets no points.
			VolumeTypeEnum volType = (VolumeTypeEnum)_PondPhysicalData.GetValue("VolumeType", CurrentID);

			if(volType == VolumeTypeEnum.Functional)
			{
				BuildFunctionalPond(Units.UnitConversionManager.UnitSystemIndex.UsCustomary);
			}
			else if(volType == VolumeTypeEnum.SIPondVolume)
			{
				BuildFunctionalPond(Units.UnitConversionManager.UnitSystemIndex.Si);
			}
			else
			{
				BuildElevationAreaPond(volType);
			}

			// Starting at the pond invert gives a depth of 0. Otherwise the depth is the user's
			// elevation minus the bottom elevation, for example 105 − 100 = 5 ft, then converted
			// to the file's unit system.
			if((global::StartingWSTypeEnum)_PondPhysicalData.GetValue("StartingWSType", CurrentID) == global::StartingWSTypeEnum.PondInvertType)
			{
				_CurrentStorageRow.SetValue("InitDepth", "0");
			}
			else
			{
				double userSpecifiedWSSEl = (double)_PondPhysicalData.GetValue("UserDefinedWSElevationType_InitialElevation", CurrentID);

				double initODepth = userSpecifiedWSSEl - CurrentNodeCache.BottomElevation;
				_CurrentStorageRow.SetValue("InitDepth", initODepth, Units.Unit.Feet, InputFile.UnitSystem);
			}

			// For tabular ponds this is the lowest curve elevation, or 0 for the fallback curve.
			// For functional ponds it is the invert elevation field.
			_CurrentStorageRow.SetValue("Invert", CurrentNodeCache.BottomElevation, Units.Unit.Feet, InputFile.UnitSystem);

			MapCoordinateData();
			
			MapBentleyWaterQualityData(GetNewWaterQualityRow());
			// Ponded area is always written as 0.
			MapValueToSection("0", _CurrentStorageRow, "PondedArea");
			
			MapUnitizedValueToSection(_PondPhysicalData, _CurrentStorageRow, "RainfallRunoff_EvapFactor", "Evap", Units.Unit.UnitlessUnit);
			
			MapPondInfiltration();

			base.BuildSwmmInputSections();
		}
		
		protected override int ElementType
		{
			get{return (int)DomainElementType.PondElementManager; }
		}

		/// <summary>
		/// Uses the first point of the first geometry array as the node's coordinates. An empty
		/// geometry array would throw here.
		/// </summary>
		private void MapCoordinateData()
		{
			GeometryPoint[][] geometry = (GeometryPoint[][])_PondPhysicalData.GetValue(@"HMIGeometry", CurrentID);
			SetCoordinatesForNode(geometry[0][0]);
		}

		/// <summary>
		/// None writes no seepage columns. Green-Ampt writes suction head, conductivity and initial
		/// deficit. Any other method raises a user notification and writes no seepage columns. The
		/// method is looked up by IDomainElement.Id, not CurrentID.
		/// </summary>
		private void MapPondInfiltration()
		{
			PondInfiltrationMethodEnum infilMethod = (PondInfiltrationMethodEnum)_PondPhysicalData.GetValue("PondInfiltrationMethod", IDomainElement.Id);

			switch(infilMethod)
			{
				case PondInfiltrationMethodEnum.None:
				break;

				case PondInfiltrationMethodEnum.FixedInfiltration_Green_Ampt:
				MapUnitizedValueToSection(_PondPhysicalData, _CurrentStorageRow, "GreenAmptType_SuctionHead", "SeepSunctionHead", Units.Unit.Inches);
				MapUnitizedValueToSection(_PondPhysicalData, _CurrentStorageRow, "GreenAmptType_Conductivity", "SeepConductivity", Units.Unit.InchesPerHour);
				MapUnitizedValueToSection(_PondPhysicalData, _CurrentStorageRow, "GreenAmptType_InitialDeficit", "SeepInitialDeficit", Units.Unit.UnitlessPercent); 
				break;

				default:
				SwmmValidatorLibrary.Instance[MessageKeys.CONDUITCHANNELSECTION_INVALIDROUGHNESS].ApplyUserNotificationWithoutValidating(CurrentID, ElementType);
				break;
			}
		}

		/// <summary>
		/// Picks the curve source from the volume type. An unlisted type returns null arrays, which
		/// BuildElevationAreaPond treats like an empty curve.
		/// </summary>
		private void GetElevationAreaCurve(out double[] elevations, out double[] areas)
		{
			VolumeTypeEnum volType = (VolumeTypeEnum)_PondPhysicalData.GetValue("VolumeType", CurrentID);

			switch (volType)
			{
				case VolumeTypeEnum.ElevationAreaType:
					MapElevationAreaCurves(out elevations, out areas);
					break;
				case VolumeTypeEnum.ElevationVolumeType:
					MapElevationVolumeCurves(out elevations, out areas);
					break;
				case VolumeTypeEnum.StorageChamberVolume:
					StorageChamberRangeFinder storageChamberRangeFinder = new StorageChamberRangeFinder();
					Notifications.AddRange(storageChamberRangeFinder.GetStorageChamberElevationArea(IDomainElement.Manager.DomainDataSet, IDomainElement.Id, out elevations, out areas));
					break;
				case VolumeTypeEnum.Pipe:
					MapPipeVolumeStorage(out elevations, out areas);
					break;
				default:
					elevations = null;
					areas = null;
					break;
			}
		}

		/// <summary>
		/// A curve needs at least two points. A count of 0 or 1 leaves both arrays empty, so
		/// BuildElevationAreaPond writes the 0,0 fallback instead.
		/// </summary>
		private void MapElevationAreaCurves(out double[] elevations,out double[] areas)
		{
			int fieldCount = (int)_PondPhysicalData.GetValueAndValidate("ElevationAreaListItemCount", CurrentID, ElementType);
			elevations = new double[fieldCount > 1 ? fieldCount : 0];
			areas = new double[fieldCount > 1 ? fieldCount : 0];

			if (fieldCount > 1)
			{
				ICollectionFieldListManager elevationAreaManager = (ICollectionFieldListManager)_PondPhysicalData.GetValue("ElevationAreaListItem", IDomainElement.Id);
				// Checks the elevation and area columns against the listed message keys before any
				// values are copied.
				SwmmValidatorLibrary.Instance[MessageKeys.SWMMFLOWSIMULATIONDATAMANAGER_INVALIDELEVATIONAREACURVE].Validate(new CurveValidator.CurveValidatorArgs("ElevationAreaListItem", CurrentID, ElementType, elevationAreaManager, "ElevationAreaListItem_PondElevation",
				                                                                                                                                                                                                                 new MessageKeys[] {MessageKeys.DATAMANAGERFIELDINFO_INVALIDELEVATION},
				                                                                                                                                                                                                                 "ElevationAreaListItem_PondArea",
				                                                                                                                                                                                                                 new MessageKeys[] {MessageKeys.DATAMANAGERFIELDINFO_INVALIDWETARED},
				                                                                                                                                                                                                                 new MessageKeys[0], 1));
				IField elevationCollection = elevationAreaManager.Field("ElevationAreaListItem_PondElevation");
				IField areaCollection = elevationAreaManager.Field("ElevationAreaListItem_PondArea");
				IUnitizedField voidSpaceCollection = (IUnitizedField) elevationAreaManager.Field("ElevationAreaListItem_VoidSpace");
				// Void space is read as a percentage, so 100 means no reduction.
				voidSpaceCollection.WorkingUnitIndex = Units.UnitConversionManager.UnitIndex.UnitlessPercent;

				// A warning is raised once when any point has a void space other than 100. After
				// the first such point is found, later void space values are not read.
				bool performanceAdjustmentWarning = false;
				
				for (int i = 0; i < elevationCollection.GetValues().Count; i++)
				{
					areas[i] = (double)areaCollection.GetValue(i);
					elevations[i] = (double)elevationCollection.GetValue(i);

					if (!performanceAdjustmentWarning)
					{
						double localVoidSpaceCollection = (double)voidSpaceCollection.GetValue(i);
						performanceAdjustmentWarning = localVoidSpaceCollection != 100d;
					}
				}

				if (performanceAdjustmentWarning)
				{
					SwmmValidatorLibrary.Instance[MessageKeys.CURVEINPUTSECTION_NOSUPPORTAREAREDUCTION].ApplyUserNotificationWithoutValidating(new ValidatorArgs("ElevationAreaListItem_VoidSpace", IDomainElement.Id, ElementType, null));
				}
			}
		}
		/// <summary>
		/// The arrays are first sized from the count. When the count is above 0, the translator's
		/// Calculate replaces both with its own elevation and area output from the listed volumes.
		/// </summary>
		private void MapElevationVolumeCurves(out double[] elevations, out double[] areas)
		{
			int fieldCount = (int)_PondPhysicalData.GetValueAndValidate("ElevationVolumeListItemCount", CurrentID, ElementType);
			elevations = new double[fieldCount > 1 ? fieldCount : 0];
			areas = new double[fieldCount > 1 ? fieldCount : 0];
			if (fieldCount > 0)
			{
				ICollectionFieldListManager elevationVolumeManager = (ICollectionFieldListManager)_PondPhysicalData.GetValue("ElevationVolumeListItem", CurrentID);
				SwmmValidatorLibrary.Instance[MessageKeys.SWMMFLOWSIMULATIONDATAMANAGER_INVALIDELEVATIONAREACURVE].Validate(new CurveValidator.CurveValidatorArgs("ElevationVolumeListItem", CurrentID, ElementType, elevationVolumeManager, "ElevationVolumeListItem_PondElevation",
																											 new MessageKeys[] { MessageKeys.DATAMANAGERFIELDINFO_INVALIDELEVATION }, "ElevationVolumeListItem_PondVolume",
																											 new MessageKeys[] { MessageKeys.DATAMANAGERFIELDINFO_INVALIDWETARED, MessageKeys.PONDELEVATIONVOLUMETRANSLATOR_VOLUMESNOTINCREASING },
																											 new MessageKeys[] { }, 1));
				PondElevationVolumeTranslator volumeTranslator = new PondElevationVolumeTranslator(VolumeTypeEnum.ElevationVolumeType, CurrentID, DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
				double[] volume;
				volumeTranslator.Calculate(VolumeTypeEnum.ElevationVolumeType, elevationVolumeManager, out elevations, out areas, out volume);
				Notifications.AddRange(volumeTranslator.Notifications);
			}
		}
		/// <summary>
		/// A run that ends with EngineWarningsException is still treated as a success, and its
		/// results are read. If the run fails, both arrays are left empty, which leads to the 0,0
		/// fallback curve.
		/// </summary>
		private void MapPipeVolumeStorage(out double[] elevations, out double[] areas)
		{
			bool isSuccess = false;
			try
			{
				isSuccess = PipeCalculator.Calculate(null, new NullUserNotificationManager(), this.IDomainElement) ;
			}
			catch (EngineWarningsException)
			{
				isSuccess = true;
			}
			if (isSuccess)
			{
				object[] pipeVolumeData = PipeCalculator.PipeVolumeOutputReader.ReadElevVolumeResults(CurrentID, DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
				// Slot 0 holds the elevations and slot 1 the volumes from the pipe volume results.
				double[] elevVolumeList = (double[])pipeVolumeData[0];
				double[] volumeData = (double[])pipeVolumeData[1];
				double[] multiplier = new double[volumeData.Length];
				for (int i = 0; i < multiplier.Length; i++)
				{
					// Converts each volume from acre-feet to cubic feet, for example 1 acre-ft
					// becomes 43560 ft³. Each multiplier is 1, so no volume is scaled.
					volumeData[i] = Units.Unit.CubicFeet.ConvertFrom(volumeData[i], Units.Unit.AcreFeet);
					multiplier[i] = 1;
				}
				PondElevationVolumeTranslator volumeTranslator = new PondElevationVolumeTranslator(VolumeTypeEnum.Pipe, IDomainElement.Id, DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
				volumeTranslator.Calculate(elevVolumeList, volumeData, multiplier, out elevations, out areas);
				Notifications.AddRange(volumeTranslator.Notifications);
			}
			else
			{
				elevations = new double[] {};
				areas = new double[] { };
			}
		}

		/// <summary>
		/// Writes one CURVES row per point. X is depth above the lowest elevation, converted to the
		/// file's elevation unit. Y is area, converted from acres to the file's small-area unit.
		/// For elevations 100, 102 and 105, X becomes 0, 2 and 5 ft.
		/// </summary>
		private void BuildElevationAreaPond(VolumeTypeEnum volType)
		{
			// Starting at the extreme values means the first curve elevation replaces both bounds.
			double minElevation = double.MaxValue;
			double maxElevation = double.MinValue;
			// build the curve
			SwmmCurvesInputSection curveSection = (SwmmCurvesInputSection)InputFile.GetSection("CURVES");

			double[] elevations;
			double[] areas;
			GetElevationAreaCurve(out elevations, out areas);

			if (elevations != null && elevations.Length > 0)
			{
				// find min and max elevations
				foreach (double elevation in elevations)
				{
					minElevation = Math.Min(elevation, minElevation);
					maxElevation = Math.Max(elevation, maxElevation);
				}
				Units.Unit stDepth = Units.Unit.FromIndex(InputFile.ElevationUnit);
				Units.Unit stArea = Units.Unit.FromIndex(InputFile.SmallAreaUnit);

				// write out the elevation-area curve
				for (int i = 0; i < elevations.Length; i++)
				{
					SwmmInputRow curveRow = curveSection.NewInputRow();
					double areaProfileArea = areas[i];
					double areaProfileElevation = elevations[i];
					curveRow.SetValue("Name", GetSwmmElementLabel() + "_Curve");
					// Only the first row carries the Storage type. Later rows have a blank type,
					// so they read as continuations of the same curve.
					if (i == 0) { curveRow.SetValue("Type", "Storage"); }
					else { curveRow.SetValue("Type", "       "); }

					double curveXValue = areaProfileElevation - minElevation;
					curveRow.SetValue("X-Value", stDepth.ConvertFrom(curveXValue, Units.Unit.Feet).ToString(CultureInfo.InvariantCulture));
					curveRow.SetValue("Y-Value", stArea.ConvertFrom(areaProfileArea, Units.Unit.Acres).ToString(CultureInfo.InvariantCulture));
				}
			}
			else
			{
				// Used when no curve points came back. It writes a single 0,0 point so the
				// CurveName set below still refers to an existing curve.
				SwmmInputRow newRow = curveSection.NewInputRow();
				newRow.SetValue("Name", GetSwmmElementLabel() + "_Curve");
				newRow.SetValue("Type", "Storage");
				newRow.SetValue("X-Value", "0");
				newRow.SetValue("Y-Value", "0");
				minElevation = 0;
				maxElevation = 0;
			}

			// When no curve points came back, minElevation and maxElevation are both 0, to match
			// the single 0,0 curve row. That makes this depth 0 unless a positive maximum curve
			// depth replaces it below.
			double maxdepth = maxElevation - minElevation;

			// For elevation-area and elevation-volume ponds, a positive maximum curve depth
			// replaces the span: a span of 5 with a maximum curve depth of 8 gives 8, while 0 or
			// less keeps 5. Storage chamber and pipe ponds always use the span.
			if (volType == VolumeTypeEnum.ElevationAreaType || volType == VolumeTypeEnum.ElevationVolumeType)
			{
				double maxDepthCurve = (double)_PondPhysicalData.GetValueAndValidate("VolumeType_MaximumCurveDepth", IDomainElement.Id, ElementType);
				if (maxDepthCurve > 0) {maxdepth = maxDepthCurve;}
			}

			_CurrentStorageRow.SetValue("MaxDepth", maxdepth, Units.Unit.Feet, InputFile.UnitSystem);
			_CurrentStorageRow.SetValue("Geometry", "TABULAR");
			_CurrentStorageRow.SetValue("CurveName", GetSwmmElementLabel() + "_Curve");
			_CurrentStorageRow.Description = IDomainElement.Label;

			// With a minimum of 100 and a depth of 5, the bottom is 100 and the top is 105.
			// BuildSwmmInputSections then reads this bottom for InitDepth and Invert.
			CurrentNodeCache.BottomElevation = minElevation;
			CurrentNodeCache.TopElevation = minElevation + maxdepth;
		}
		/// <summary>
		/// The bottom comes from the invert field, and the top is that plus the depth that the
		/// mapping call writes to MaxDepth and returns. The base overload then writes the
		/// coefficient, constant and exponent for the given unit system.
		/// </summary>
		private void BuildFunctionalPond(Units.UnitConversionManager.UnitSystemIndex unitSystem)
		{
			CurrentNodeCache.BottomElevation = (double)_PondPhysicalData.GetValue("VolumeFunctionType_PondInvertElevation", CurrentID);
			double pondDepth = MapUnitizedValueToSection(_PondPhysicalData, _CurrentStorageRow, "VolumeFunctionType_PondMaxDepth", "MaxDepth", Units.Unit.Feet);
			CurrentNodeCache.TopElevation = pondDepth + CurrentNodeCache.BottomElevation;
			BuildFunctionalPond(_CurrentStorageRow, unitSystem, _PondPhysicalData, "VolumeFunctionType_PondCoeff",
									  "VolumeFunctionType_PondConstant", "VolumeFunctionType_PondExponent");
		}

		private IPipeVolumeCalculator PipeCalculator
		{
			get { return m_calculator; }
		}
		#endregion

        #region IDomainSwmmInputAdapter Members

        public void Validate()
        {
        }

        #endregion

		/// <summary>
		/// Adds no fields to the node data chunk; every field this pond adapter reads is registered
		/// in InitializeFields instead.
		/// </summary>
		protected override void ApplyNodeSpecificData(SwmmDataHelper.DataChunk dataChunk)
		{
		}


	}

	#endregion // PondSwmmInputAdapter Class

	#region PressureJunctionSwmmInputAdapter Class

	/// <summary>
	/// Writes a pressure junction as a JUNCTION row and a water quality row.
	/// </summary>
	public class PressureJunctionSwmmInputAdapter : NodeSwmmInputAdapter2
	{
		#region Constructors

		public PressureJunctionSwmmInputAdapter(IDomainElement el, DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
			: base(el, domainDataSet, file, hhRunner, builder)
		{
			InitializeFieldsAndMaps();
		}

		#endregion // Constructors

		#region Protected Properties

		protected override int ElementType
		{
			get { return (int)DomainElementType.PressureJunctionElementManager; }
		}

		#endregion

		#region private methods

		private void InitializeFieldsAndMaps()
		{
			// get water quality fields

			InitializeWaterQuality((DomainElementType)ElementType);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The notification is applied with -1 for both the element id and the type. A surcharge
		/// depth of 100000 is written as a fixed string. The elevation is both the bottom and the
		/// top, so the cached node has zero depth. The base build runs before the water quality row
		/// is added.
		/// </summary>
		public override void BuildSwmmInputSections()
		{
			ResetState();

			SwmmValidatorLibrary.Instance[MessageKeys.SWMMMANCOMPSELECTIONMANCOMPSELELEMENT_PRESSUREJUNCTION_DESCRIPTION].ApplyUserNotificationWithoutValidating(-1, -1);

			SwmmInputRow row = JunctionSection.NewInputRow();
			// Records this node id in the builder's manhole list.
			Builder.Manholes.Add(CurrentID);

			row.SetValue("Name", GetSwmmElementLabel());
			row.SetValue("SurchargeDepth", "100000");
			CurrentNodeCache.BottomElevation = CurrentNodeCache.TopElevation = MapUnitizedValueToSection(NodeDataChunk, row, "Physical_PressureJunctionElevation", "Invert", Units.Unit.Feet);
			SetCoordinatesForNode();
			base.BuildSwmmInputSections();
			SwmmInputRow newRow = GetNewWaterQualityRow();
			newRow.SetValue("Name", GetSwmmElementLabel());
			MapBentleyWaterQualityData(newRow);
		}
		#endregion

		/// <summary>
		/// Registers the pressure junction elevation, loaded in bulk, in the chunk it is given.
		/// BuildSwmmInputSections reads that same field from NodeDataChunk.
		/// </summary>
		protected override void ApplyNodeSpecificData(SwmmDataHelper.DataChunk dataChunk)
		{
			SwmmDataHelper.DataManager dataManager = new SwmmDataHelper.DataManager();
			dataManager.AddEntry("Physical_PressureJunctionElevation", (DomainElementType)ElementType, AlternativeType.DesignAlternative, false, DataChunkletType.Bulk);

			SwmmDataHelper.Instance.ApplyToDataChunk(dataManager, dataChunk);
		}
	}
	#endregion //Class
}
