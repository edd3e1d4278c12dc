/*
 * Collects per-element output time series from hydrograph and calculation-table results and
 * prepares them, with min/max statistics, for the time-variant results section. AddHydrograph and
 * SaveGraphData each file a series into TimeSeriesMap, keyed first by mapped element type and then
 * by element ID. Queue-type hydrographs are first resampled onto the network's time step.
 * ProcessOutput should run after all series are added: it copies the network's time span into the
 * header, pads and reorders each element's series into a fixed layout per element type, then
 * computes per-field minimum and maximum values. Most calls read shared network state through
 * Engine.Current.
 */
using System.Collections.Generic;
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support;
using Syrofen.Calculations.HHSolver.Domain.Support.Common;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Output.Common {

	/// <summary>
	/// Owns two maps for its whole life: TimeSeriesMap, which holds the output series, and
	/// HygProcessMap, which records the queue owners already resampled. Neither map is cleared by
	/// the code here.
	/// </summary>
	public class TimeVariantOutput : HHOutputElementBase, ITimeVariantOutput {

		private const int HYDROGRAPH	= 0;
			
		private const int POND_OUTFLOW	= 1;
		private const int POND_INF		= 2;
		private const int POND_ELEV		= 3;
		private const int POND_VOL		= 4;
		private const int POND_ST2POS	= 5;
		private const int POND_ST2NEG	= 6;
		private const int POND_TOTAL	= 7;

		private const int CHANNEL_INF	= 1;
		private const int CHANNEL_ELEV	= 2;
		private const int CHANNEL_VOL	= 3;
		private const int CHANNEL_ST2POS= 4;
		private const int CHANNEL_ST2NEG= 5;

		private const int OUTFALL_ELEV  = 1;

		/// <summary>
		/// Both maps start empty. AddHydrograph and AddGraphData fill TimeSeriesMap, and
		/// ProcessHydrographQueue fills HygProcessMap.
		/// </summary>
		public TimeVariantOutput(object uid, int id, ITimeVariantHeader header) : base(DataType.UNDEFINED, uid, 2, 2, id) {
			Header = header;
			// Maps elementTypeId to <id, hydrograph>
			TimeSeriesMap = new Dictionary<int, IDictionary<int, IList<OutputHydrograph>>>();
			HygProcessMap = new Dictionary<int, HygTableType>();
		}

		/// <summary>
		/// Each read builds a new instance with ID 0 and the header of
		/// TimeVariantHeaderOutput.NULL, so callers never share one placeholder's maps.
		/// </summary>
		public static TimeVariantOutput NULL {
			get {
				return new TimeVariantOutput("NULL", 0, TimeVariantHeaderOutput.NULL.TimeVariantHeader);
			}
		}

		public override OutputSectionType SectionType {
			get {
				return OutputSectionType.TimeVariantResults;
			}
		}

		public IDictionary<int, IDictionary<int, IList<OutputHydrograph>>> TimeSeriesMap { get; private set; }
		public ITimeVariantHeader Header { get; private set; }

		/// <summary>
		/// Header must be a concrete TimeVariantHeader, because the casts below go through that
		/// class's setters. Times are rounded half away from zero, so a start of 2.5 becomes 3 and
		/// an increment of 299.4 becomes 299. Call this after every AddHydrograph and SaveGraphData
		/// call, because it pads and reorders the lists those calls filled.
		/// </summary>
		public void ProcessOutput() {
			((TimeVariantHeader) Header).StartTime = (long) Math.Round(Engine.Current.Network.ComputeNet.ICPRtimeStart, 0, MidpointRounding.AwayFromZero);
			((TimeVariantHeader) Header).Increment = (long) Math.Round(Engine.Current.Network.ComputeNet.tHYGstep, 0, MidpointRounding.AwayFromZero);
			((TimeVariantHeader) Header).EndTime = (long) Math.Round(Engine.Current.Network.ComputeNet.ICPRtimeEnd, 0, MidpointRounding.AwayFromZero);
			((TimeVariantHeader) Header).NumberOfTimeSteps = MathLibrary.GetRowCount(Header.StartTime, Header.Increment, Header.EndTime);

			// Only element types listed in the header are visited. A type present in TimeSeriesMap
			// but missing from Header.ElementTypeIDs is never verified or reported.
			foreach(int elementTypeID in Header.ElementTypeIDs) {
				if(TimeSeriesMap.ContainsKey(elementTypeID)) {
					IDictionary<int, IList<OutputHydrograph>> elements = TimeSeriesMap[elementTypeID];

					// Statistics are gathered per element type, so this map is rebuilt for each
					// type and then merges the ranges of all elements of that type.
					IDictionary<TimeVariantFieldType, double[]> minMax = new Dictionary<TimeVariantFieldType, double[]>();
					foreach(KeyValuePair<int, IList<OutputHydrograph>> element in elements) {
						Header.AddElementId(elementTypeID, element.Key);
						// Padding and reordering must happen before GetStatistics, which only
						// counts an element whose series count matches the header's field count.
						// Element types without a case here keep their lists exactly as they were
						// added.
						switch((DomainElementType) elementTypeID) {
							case DomainElementType.ConduitElementManager:
								VerifyConduitTimeSeries(elementTypeID, element);
								break;
							case DomainElementType.PondElementManager:
								VerifyPondTimeSeries(elementTypeID, element);
								break;
							case DomainElementType.OutfallElementManager:
								VerifyOutfallTimeSeries(elementTypeID, element);
								break;
							case DomainElementType.LIDElementManager:
								VerifyLIDTimeSeries(elementTypeID, element);
								break;

						}
						GetStatistics(elementTypeID, minMax, element);
					}

					// Writes one statistic per field type seen among this type's valid elements,
					// as a two-value array holding {min, max}.
					foreach(KeyValuePair<TimeVariantFieldType, double[]> minmax in minMax) {
						Header.AddStatistic(elementTypeID, minmax.Key, minmax.Value);
					}
				}
			}
		}

		/// <summary>
		/// Always stores a HydrographOutput result. The flows are added to the time-series map only
		/// when the hydrograph belongs to a domain element with a positive ID. Repeated calls for
		/// the same ID and suffix append further series rather than replace earlier ones.
		/// </summary>
		public void AddHydrograph(HygTableType HYG, double[] flows) {
			int ownerId = HYG.OwnerID;
			int id = HYG.ID;
			double startTime = HYG.tStart;
			double increment = HYG.tStep;
			double endTime = HYG.tEnd;
			double volume = HYG.Vh;
			double timeToPeakInHours = HYG.TpH;
			double peakFlow = HYG.QpH;
			// The stored result is built from the times and flows as passed in, before
			// ProcessHydrographQueue can change the local values.
			HydrographOutput hydrographOutput = new HydrographOutput(HYG.ToString(), ownerId, id);
			hydrographOutput.SetHydrographProperties(startTime, increment, endTime, volume, timeToPeakInHours, peakFlow, flows);
			Engine.Current.StoreResults(hydrographOutput);

			// Hydrographs with ID 0 or below, or owned by anything other than a domain element,
			// stop here and never reach TimeSeriesMap.
			if((id <= 0) || (Engine.Current.DataReader.ModelingElementTypeFor(HYG.ID) != ModelingElementType.DomainElement)) {
				return;
			}

			// The raw domain element type is translated through the header's mapping, so the outer
			// key matches the IDs that ProcessOutput iterates.
			int elementTypeId = Header.GetMappedElementTypeID((int) Engine.Current.DataReader.DomainElementTypeFor(HYG.ID));
			if(!(TimeSeriesMap.ContainsKey(elementTypeId))) {
				TimeSeriesMap.Add(elementTypeId, new Dictionary<int, IList<OutputHydrograph>>());
			}
			IDictionary<int, IList<OutputHydrograph>> elements = TimeSeriesMap[elementTypeId];
			if(!elements.ContainsKey(HYG.ID)) {
				elements.Add(HYG.ID, new List<OutputHydrograph>());
			}
			IList<OutputHydrograph> timeSeries = elements[HYG.ID];

			// For the first queue hydrograph of each owner, this resamples the flows and the start
			// time and increment onto the network step. The local endTime is not used later,
			// because NewHydrograph sets EndTime itself.
			ProcessHydrographQueue(HYG, ref startTime, ref increment, ref endTime, ref flows);

			string hYGfrmr = (HYG.cID == null) ? string.Empty : HYG.cID;
			string hYGfrmtag = (HYG.cTag == null) ? string.Empty : HYG.cTag;

			// The suffix picks the series type. INF becomes InflowHydrograph, which GetStatistics
			// reports as Infiltration. PlusNetSumOut becomes OutflowHydrograph, and any unlisted
			// suffix becomes Other, which is reported as Flow.
			switch(HYG.Suffix) {
				case SuffixType.INF:
					timeSeries.Add(NewHydrograph(ownerId, id, startTime, increment, flows, TimeSeriesType.InflowHydrograph));
					break;
				case SuffixType.Combined:
					timeSeries.Add(NewHydrograph(ownerId, id, startTime, increment, flows, TimeSeriesType.Total));
					break;
				case SuffixType.NEG:
					timeSeries.Add(NewHydrograph(ownerId, id, startTime, increment, flows, TimeSeriesType.St2Neg));
					break;
				case SuffixType.PlusNetSumOut:
					timeSeries.Add(NewHydrograph(ownerId, id, startTime, increment, flows, TimeSeriesType.OutflowHydrograph));
					break;
				case SuffixType.POS:
					timeSeries.Add(NewHydrograph(ownerId, id, startTime, increment, flows, TimeSeriesType.St2Pos));
					break;
				default:
					timeSeries.Add(NewHydrograph(ownerId, id, startTime, increment, flows, TimeSeriesType.Other));
					break;
			}
		}

		/// <summary>
		/// Accepts a calculation table only when its effective form type is one of the elevation,
		/// volume or LID-versus-time types. Example: Type UNDEFINED and OwnerType FRMTBLTIME give
		/// FRMTBLTIME, which fails IsValidFormType. If the table's ID is a pond, GetValidFormType
		/// returns OCALC_VOLUME_TIME, which is accepted, and AddGraphData then reads elevations.
		/// </summary>
		public void SaveGraphData(int stormIndex, CalcTableType CALCpointer, double[,,] GroupTable) {
			int stormArrayIndex = stormIndex - 1;
			DataType fType = CALCpointer.Type;
			// A table with no type of its own is judged by its owner's type.
			if(fType == DataType.UNDEFINED) {
				fType = CALCpointer.OwnerType;
			}
			// A second failed check drops the table silently, for example when the ID is 0 and the
			// owner type is itself one of the rejected types.
			if(!IsValidFormType(fType)) {
				fType = GetValidFormType(CALCpointer);
				if(!IsValidFormType(fType)) {
					return;
				}
			}

			switch(fType) {
				case DataType.OCALC_INFLOW_VOLUME_ELEVATION_TIME:
				case DataType.OCALC_VOLUME_TIME:
				case DataType.OCALC_INFLOW_ELEVATION_TIME:
				case DataType.OCALC_ELEVATION_TIME:
				case DataType.LID_NET_CISTERN_VS_TIME:
				case DataType.LID_NET_GREEN_ROOF_VS_TIME:
				case DataType.LID_NET_PERMEABLE_PAVEMENT_VS_TIME:
				case DataType.LID_NET_RAIN_BARREL_VS_TIME:
				case DataType.LID_NET_DRY_SWALE_VS_TIME:
				case DataType.LID_NET_WET_SWALE_VS_TIME:
				case DataType.LID_NET_BIO_RETENTION_VS_TIME:
				case DataType.LID_NET_INFILTRATION_BASIN_VS_TIME:
				case DataType.LID_NET_INFILTRATION_TRENCH_VS_TIME:
				case DataType.LID_NET_RETENTION_POND_VS_TIME:
				case DataType.LID_NET_DETENTION_POND_VS_TIME:
				case DataType.LID_NET_RAIN_GARDEN_VS_TIME:
					// Elevation and volume tables need an FRMTBLTIME or FRMVOLTIME owner.
					// Otherwise the table's own Type must lie in the numeric range from
					// LID_NET_CISTERN_VS_TIME to LID_NET_RAIN_GARDEN_VS_TIME, so this relies on
					// the declared order of the LID enum values.
					if(CALCpointer.OwnerType == DataType.FRMTBLTIME || CALCpointer.OwnerType == DataType.FRMVOLTIME) {
						AddGraphData(CALCpointer, GroupTable);
					} else if(CALCpointer.Type >= DataType.LID_NET_CISTERN_VS_TIME && CALCpointer.Type <= DataType.LID_NET_RAIN_GARDEN_VS_TIME) {
						AddGraphData(CALCpointer, GroupTable);
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Owner type FRMTBLTIME or FRMVOLTIME chooses the elevation or volume reader. Any other
		/// owner falls to the LID readers, chosen by the table's Type.
		/// </summary>
		private void AddGraphData(CalcTableType CALCpointer, double[,,] GroupTable) {
			OutputHydrograph hydrograph = null;
			DataType fType = CALCpointer.OwnerType;
			switch(fType) {
				case DataType.FRMTBLTIME:
					hydrograph = ReadElevationTimeData(CALCpointer, GroupTable);
					break;
				case DataType.FRMVOLTIME:
					hydrograph = ReadVolumeTimeData(CALCpointer, GroupTable);
					break;
				default:
					// Each LID case pairs its series type with the matching field type. A Type
					// outside these cases leaves hydrograph null, and the method then adds
					// nothing.
					TimeVariantFieldType timeVariantFieldType = 0;
					fType = CALCpointer.Type;
					switch(fType) {
						case DataType.LID_NET_CISTERN_VS_TIME:
							timeVariantFieldType = TimeVariantFieldType.LID_CISTERN;
							hydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_CISTERN, timeVariantFieldType);
							break;
						case DataType.LID_NET_GREEN_ROOF_VS_TIME:
							timeVariantFieldType = TimeVariantFieldType.LID_GREEN_ROOF;
							hydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_GREEN_ROOF, timeVariantFieldType);
							break;
						case DataType.LID_NET_PERMEABLE_PAVEMENT_VS_TIME:
							timeVariantFieldType = TimeVariantFieldType.LID_PERMEABLE_PAVEMENT;
							hydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_PERMEABLE_PAVEMENT, timeVariantFieldType);
							break;
						case DataType.LID_NET_RAIN_BARREL_VS_TIME:
							timeVariantFieldType = TimeVariantFieldType.LID_RAIN_BARREL;
							hydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_RAIN_BARREL, timeVariantFieldType);
							break;
						case DataType.LID_NET_DRY_SWALE_VS_TIME:
							timeVariantFieldType = TimeVariantFieldType.LID_DRY_SWALE;
							hydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_DRY_SWALE, timeVariantFieldType);
							break;
						case DataType.LID_NET_WET_SWALE_VS_TIME:
							timeVariantFieldType = TimeVariantFieldType.LID_WET_SWALE;
							hydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_WET_SWALE, timeVariantFieldType);
							break;
						case DataType.LID_NET_BIO_RETENTION_VS_TIME:
							timeVariantFieldType = TimeVariantFieldType.LID_BIO_RETENTION;
							hydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_BIO_RETENTION, timeVariantFieldType);
							break;
						case DataType.LID_NET_INFILTRATION_BASIN_VS_TIME:
							timeVariantFieldType = TimeVariantFieldType.LID_INFILTRATION_BASIN;
							hydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_INFILTRATION_BASIN, timeVariantFieldType);
							break;
						case DataType.LID_NET_INFILTRATION_TRENCH_VS_TIME:
							timeVariantFieldType = TimeVariantFieldType.LID_INFILTRATION_TRENCH;
							hydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_INFILTRATION_TRENCH, timeVariantFieldType);
							break;
						case DataType.LID_NET_RETENTION_POND_VS_TIME:
							timeVariantFieldType = TimeVariantFieldType.LID_RETENTION_POND;
							hydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_RETENTION_POND, timeVariantFieldType);
							break;
						case DataType.LID_NET_DETENTION_POND_VS_TIME:
							timeVariantFieldType = TimeVariantFieldType.LID_DETENTION_POND;
							hydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_DETENTION_POND, timeVariantFieldType);
							break;
						case DataType.LID_NET_RAIN_GARDEN_VS_TIME:
							timeVariantFieldType = TimeVariantFieldType.LID_RAIN_GARDEN;
							hydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_RAIN_GARDEN, timeVariantFieldType);
							break;
						default:
							break;
					}
					break;
			}

			if(hydrograph != null) {
				// The element type comes from the hydrograph's ID through the header and is mapped
				// just as AddHydrograph maps it, so both paths share the same outer key.
				int elementTypeId = Header.GetMappedElementTypeID(Header.DomainElementTypeID(hydrograph.ID));
				IDictionary<int, IList<OutputHydrograph>> elements = null;
				if(!TimeSeriesMap.TryGetValue(elementTypeId, out elements)) {
					elements = new Dictionary<int, IList<OutputHydrograph>>();
					TimeSeriesMap.Add(elementTypeId, elements);
				}

				IList<OutputHydrograph> timeSeries = null;
				// Keyed by the table ID, which equals hydrograph.ID because every reader passes
				// that ID to NewHydrograph.
				if(!elements.TryGetValue(CALCpointer.ID, out timeSeries)) {
					timeSeries = new List<OutputHydrograph>();
					elements.Add(CALCpointer.ID, timeSeries);
				}

				// Unlike AddHydrograph, a second series of the same type replaces the first, so
				// the last call for an element and type wins. The cast holds because every list in
				// TimeSeriesMap is created in this class as a List.
				int existingIndex = ((List<OutputHydrograph>) timeSeries).FindIndex(h => h.TimeSeriesType == hydrograph.TimeSeriesType);
				if(existingIndex == -1) {
					timeSeries.Add(hydrograph);
				} else {
					timeSeries[existingIndex] = hydrograph;
				}
			}
		}

		/// <summary>
		/// Result arrays are 1-based: with nRows = 3 the array has 4 slots, and slot 0 stays 0.
		/// Values come from column 2 of group 1. The series gets start 0 and the network step as
		/// its increment, not the table's own time column.
		/// </summary>
		private OutputHydrograph ReadElevationTimeData(CalcTableType tableHeader, double[,,] GroupTable) {
			double[] hydrograph = new double[tableHeader.nRows + 1];
			for(int row = 1; row <= tableHeader.nRows; row++) {
				hydrograph[row] = GroupTable[1, row, 2];
			}
			return NewHydrograph(tableHeader.OwnerID, tableHeader.ID, 0, OutputIncrement, hydrograph, TimeSeriesType.TimeElevation);
		}

		/// <summary>
		/// Aligns a LID table onto the shared output time grid by matching each grid time to a
		/// table row with the same time value.
		/// </summary>
		private OutputHydrograph ReadLIDTimeData(CalcTableType CalcTable, double[,,] GroupTable, TimeSeriesType seriesType, TimeVariantFieldType fieldType) {
			double minValue = double.MaxValue;
			double maxValue = double.MinValue;

			IDictionary<double, int> timeToRowMap = new Dictionary<double, int>();
			for(int row = 1; row <= CalcTable.nRows; row++) {
				// Dictionary.Add throws if two rows carry the same time value in column 1.
				timeToRowMap.Add(GroupTable[1, row, 1], row);
			}
			// The grid is built once and cached on the header, so every later LID table uses the
			// grid from the first call.
			if(Header.TimeStepsInSeconds == null) {
				((TimeVariantHeader) Header).TimeStepsInSeconds = GetTimeStepsInSeconds();
			}

			// The array has one slot per step time plus slot 0, which is unused. Steps without a
			// matching row become NaN and are left out of the min/max. If no step matches, the
			// recorded statistic stays {MaxValue, MinValue}.
			double[] hydrograph = new double[Header.TimeStepsInSeconds.Length + 1];
			// Times are matched by exact double equality, so a table time such as 299.9999 does
			// not match a grid time of 300 and that step becomes NaN.
			for(int i = 0; i < Header.TimeStepsInSeconds.Length; i++) {
				double time = Header.TimeStepsInSeconds[i];
				if(!timeToRowMap.ContainsKey(time)) {
					hydrograph[i + 1] = double.NaN;
				} else {
					hydrograph[i + 1] = GroupTable[1, timeToRowMap[time], 2];

					if(hydrograph[i + 1] < minValue) {
						minValue = hydrograph[i + 1];
					}

					if(hydrograph[i + 1] > maxValue) {
						maxValue = hydrograph[i + 1];
					}
				}
			}

			// This reader records the LID element ID and its min/max in the header directly. It
			// does not wait for ProcessOutput, which computes statistics from the stored series.
			Header.AddElementId((int) DomainElementType.LIDElementManager, CalcTable.ID);
			Header.AddStatistic((int) DomainElementType.LIDElementManager, fieldType, new double[] {minValue, maxValue});

			return NewHydrograph(CalcTable.OwnerID, CalcTable.ID, 0, OutputIncrement, hydrograph, seriesType);
		}

		/// <summary>
		/// Builds times 0, inc, 2·inc and so on. If GetRowCount returns 4 for an increment of 300
		/// and an end of 900, the grid is 0, 300, 600 and 900. Header.EndTime is read as it stands
		/// when this runs, so calling it before ProcessOutput sets the header times uses whatever
		/// end time the header already held.
		/// </summary>
		private double[] GetTimeStepsInSeconds() {
			int rowCount = MathLibrary.GetRowCount(0, OutputIncrement, Header.EndTime);
			double[] results = new double[rowCount];
			for(int i = 0; i < results.Length; i++) {
				results[i] = i * OutputIncrement;
			}
			return results;
		}

		/// <summary>
		/// Reads column 1 into the same 1-based layout as ReadElevationTimeData, with start 0 and
		/// the network step as its increment.
		/// </summary>
		private OutputHydrograph ReadVolumeTimeData(CalcTableType tableHeader, double[,,] GroupTable) {
			double[] hydrograph = new double[tableHeader.nRows + 1];
			for(int group = 1; group <= tableHeader.nGroups; group++) {
				for(int row = 1; row <= tableHeader.nRows; row++) {
					hydrograph[row] = GroupTable[group, row, 1];
				}
			}
			return NewHydrograph(tableHeader.OwnerID, tableHeader.ID, 0, OutputIncrement, hydrograph, TimeSeriesType.TimeVolume);
		}

		/// <summary>
		/// Rejects the rate, percent, depth and flow OCALC types and the two raw owner types. Every
		/// other value passes, UNDEFINED included, and is then filtered by the switch in
		/// SaveGraphData.
		/// </summary>
		private bool IsValidFormType(DataType fType) {
			switch(fType) {
				case DataType.OCALC_PERCT_CN_TIME:
				case DataType.OCALC_CFS_SQMIN_TIME:
				case DataType.OCALC_ACFT_ACRE_TIME:
				case DataType.OCALC_INCH_HR_TIME:
				case DataType.OCALC_PERCENT_TIME:
				case DataType.OCALC_INFILTRATION_RATE_TIME:
				case DataType.OCALC_PERCENT_IMPERVIOUS_TIME:
				case DataType.OCALC_INCHES_TIME:
				case DataType.OCALC_CFS_TIME:
					return false;
				default:
					break;
			}
			if(fType == DataType.FRMTBLTIME || fType == DataType.FRMVOLTIME) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Infers a form type from the kind of model element the table's ID belongs to. With ID 0
		/// there is no element to look up, so the owner type is returned.
		/// </summary>
		private DataType GetValidFormType(CalcTableType CALCpointer) {
			if(CALCpointer.ID == 0) {
				return CALCpointer.OwnerType;
			}

			DataType fType = DataType.UNDEFINED;
			ModelingElementType modelingElementType = Engine.Current.DataReader.ModelingElementTypeFor(CALCpointer.ID);
			// A domain element that is not a pond, outfall or conduit, or an ID of any other
			// modeling kind, yields UNDEFINED. SaveGraphData then ignores that table.
			switch(modelingElementType) {
				case ModelingElementType.DomainElement:
					switch(Engine.Current.DataReader.DomainElementTypeFor(CALCpointer.ID)) {
						case DomainElementType.PondElementManager:
							fType = DataType.OCALC_VOLUME_TIME;
							break;
						case DomainElementType.OutfallElementManager:
							fType = DataType.OCALC_INFLOW_ELEVATION_TIME;
							break;
						case DomainElementType.ConduitElementManager:
							fType = DataType.OCALC_INFLOW_VOLUME_ELEVATION_TIME;
							break;
					}
					break;
				// Among support elements, only composite outlet structures are treated as
				// volume-over-time. Any other support element keeps its owner type.
				case ModelingElementType.SupportElement: {
					SupportElementType supportElementType = Engine.Current.DataReader.SupportElementTypeFor(CALCpointer.ID);
					if(supportElementType == SupportElementType.CompositeOutletStructureElementManager) {
						fType = DataType.OCALC_VOLUME_TIME;
					} else {
						fType = CALCpointer.OwnerType;
					}
					break;
				}
			}
			return fType;
		}

		/// <summary>
		/// Skips an element entirely when its series count differs from the header's field count.
		/// Otherwise it widens the running {min, max} for each series' field type.
		/// </summary>
		private void GetStatistics(int elementTypeID, IDictionary<TimeVariantFieldType, double[]> minMax, KeyValuePair<int, IList<OutputHydrograph>> element) {
			if(IsHydrographCountValid(element.Value, elementTypeID)) {
				for(int i = 0; i < element.Value.Count; i++) {
					// A series type without a case here is counted under field type 0.
					TimeVariantFieldType fieldType = 0;
					switch(element.Value[i].TimeSeriesType) {
						case TimeSeriesType.Other:
							fieldType = TimeVariantFieldType.Flow;
							break;
						case TimeSeriesType.OutflowHydrograph:
							fieldType = TimeVariantFieldType.Outflow;
							break;
						case TimeSeriesType.InflowHydrograph:
							fieldType = TimeVariantFieldType.Infiltration;
							break;
						case TimeSeriesType.TimeElevation:
							fieldType = TimeVariantFieldType.Elevation;
							break;
						case TimeSeriesType.TimeVolume:
							fieldType = TimeVariantFieldType.Volume;
							break;
						case TimeSeriesType.St2Pos:
							fieldType = TimeVariantFieldType.St2Pos;
							break;
						case TimeSeriesType.St2Neg:
							fieldType = TimeVariantFieldType.St2Neg;
							break;
						case TimeSeriesType.Total:
							fieldType = TimeVariantFieldType.Total;
							break;
						case TimeSeriesType.LID_CISTERN:
							fieldType = TimeVariantFieldType.LID_CISTERN;
							break;
						case TimeSeriesType.LID_GREEN_ROOF:
							fieldType = TimeVariantFieldType.LID_GREEN_ROOF;
							break;
						case TimeSeriesType.LID_PERMEABLE_PAVEMENT:
							fieldType = TimeVariantFieldType.LID_PERMEABLE_PAVEMENT;
							break;
						case TimeSeriesType.LID_RAIN_BARREL:
							fieldType = TimeVariantFieldType.LID_RAIN_BARREL;
							break;
						case TimeSeriesType.LID_DRY_SWALE:
							fieldType = TimeVariantFieldType.LID_DRY_SWALE;
							break;
						case TimeSeriesType.LID_WET_SWALE:
							fieldType = TimeVariantFieldType.LID_WET_SWALE;
							break;
						case TimeSeriesType.LID_BIO_RETENTION:
							fieldType = TimeVariantFieldType.LID_BIO_RETENTION;
							break;
						case TimeSeriesType.LID_INFILTRATION_BASIN:
							fieldType = TimeVariantFieldType.LID_INFILTRATION_BASIN;
							break;
						case TimeSeriesType.LID_INFILTRATION_TRENCH:
							fieldType = TimeVariantFieldType.LID_INFILTRATION_TRENCH;
							break;
						case TimeSeriesType.LID_RETENTION_POND:
							fieldType = TimeVariantFieldType.LID_RETENTION_POND;
							break;
						case TimeSeriesType.LID_DETENTION_POND:
							fieldType = TimeVariantFieldType.LID_DETENTION_POND;
							break;
						case TimeSeriesType.LID_RAIN_GARDEN:
							fieldType = TimeVariantFieldType.LID_RAIN_GARDEN;
							break;
					}

					// The entry is created even when the series turns out empty, so a field whose
					// series are all empty placeholders is reported as {double.MaxValue,
					// double.MinValue}.
					if(!minMax.ContainsKey(fieldType)) {
						minMax.Add(fieldType, new double[] {double.MaxValue, double.MinValue});
					}
					double[] minMaxArray = minMax[fieldType];

					OutputHydrograph curve = element.Value[i];
					// Non-NaN flows are copied before sorting so the stored series keeps its time
					// order. A padded series with no points leaves the running min/max unchanged.
					double[] flows = Array.FindAll(curve.Flows, f => !double.IsNaN(f));
					Array.Sort(flows);
					double minValue = double.MaxValue;
					double maxValue = double.MinValue;
					if(flows.Length > 0) {
						minValue = flows[0];
						maxValue = flows[flows.Length - 1];

						// Max and Mins must be compared with the min and max from the previous hydrographs
						minMaxArray[0] = Math.Min(minMaxArray[0], minValue);
						minMaxArray[1] = Math.Max(minMaxArray[1], maxValue);
					}

					minMax[fieldType] = minMaxArray;
				}
			}
		}

		/// <summary>
		/// This count check decides whether padding happens and whether statistics are taken. It
		/// compares counts only and does not check which types are present.
		/// </summary>
		private bool IsHydrographCountValid(IList<OutputHydrograph> timeSeries, int elementTypeID) {
			int count = timeSeries.Count;
			return count == Header.FieldCountFor(elementTypeID);
		}

		/// <summary>
		/// When the count is wrong, adds an empty placeholder for each of the six conduit series
		/// types that is missing, then puts the list into a fixed order.
		/// </summary>
		private void VerifyConduitTimeSeries(int elementTypeID, KeyValuePair<int, IList<OutputHydrograph>> element) {
			if(!IsHydrographCountValid(element.Value, elementTypeID)) {
				IList<TimeSeriesType> fieldTypes = new List<TimeSeriesType>();
				fieldTypes.Add(TimeSeriesType.Other);
				fieldTypes.Add(TimeSeriesType.InflowHydrograph);
				fieldTypes.Add(TimeSeriesType.TimeElevation);
				fieldTypes.Add(TimeSeriesType.TimeVolume);
				fieldTypes.Add(TimeSeriesType.St2Pos);
				fieldTypes.Add(TimeSeriesType.St2Neg);
				foreach(TimeSeriesType fieldType in fieldTypes) {
					OutputHydrograph timeSeries = GetCurve(fieldType, element.Value);
					if(timeSeries == null) {
						// Placeholders have owner 0, ID 0 and no flows, so GetStatistics finds no
						// values in them.
						element.Value.Add(NewHydrograph(0, 0, 0, OutputIncrement, new double[0], fieldType));
					}
				}
			}

			VerifyConduitTimeSeriesOrder(element);
		}

		/// <summary>
		/// Treats position i as the TimeVariantFieldType whose numeric value is i. The list passes
		/// only if each checked position holds its matching series type, and the first mismatch
		/// stops the scan.
		/// </summary>
		private void VerifyConduitTimeSeriesOrder(KeyValuePair<int, IList<OutputHydrograph>> element) {
			bool isValidSeriesOrder = true;
			for(int i = 0; i < element.Value.Count; i++) {
				TimeVariantFieldType type = (TimeVariantFieldType) i;
				switch(type) {
					case TimeVariantFieldType.Flow:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.Other) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.Infiltration:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.InflowHydrograph) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.Elevation:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.TimeElevation) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.Volume:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.TimeVolume) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.St2Pos:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.St2Pos) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.St2Neg:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.St2Neg) {
							isValidSeriesOrder = false;
						}
						break;
				}
				if(!isValidSeriesOrder) {
					break;
				}
			}

			// The list is rebuilt from the six types in fixed order. A series of any other type is
			// dropped, and only the first series of each type is kept.
			if(!isValidSeriesOrder) {
				IList<OutputHydrograph> results = new List<OutputHydrograph>(element.Value.Count);
				results.Add(GetCurve(TimeSeriesType.Other, element.Value));
				results.Add(GetCurve(TimeSeriesType.InflowHydrograph, element.Value));
				results.Add(GetCurve(TimeSeriesType.TimeElevation, element.Value));
				results.Add(GetCurve(TimeSeriesType.TimeVolume, element.Value));
				results.Add(GetCurve(TimeSeriesType.St2Pos, element.Value));
				results.Add(GetCurve(TimeSeriesType.St2Neg, element.Value));

				element.Value.Clear();
				for(int i = 0; i < results.Count; i++) {
					element.Value.Add(results[i]);
				}
			}
		}

		/// <summary>
		/// Linear search that returns the first series of the given type, or null when none
		/// matches.
		/// </summary>
		private OutputHydrograph GetCurve(TimeSeriesType timeSeriesType, IList<OutputHydrograph> curves) {
			for(int i = 0; i < curves.Count; i++) {
				if(curves[i].TimeSeriesType == timeSeriesType) {
					return curves[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Same pad-then-order steps as the conduit path, over the twelve LID series types.
		/// </summary>
		private void VerifyLIDTimeSeries(int elementTypeID, KeyValuePair<int, IList<OutputHydrograph>> element) {
			if(!IsHydrographCountValid(element.Value, elementTypeID)) {
				IList<TimeSeriesType> fieldTypes = new List<TimeSeriesType>();
				fieldTypes.Add(TimeSeriesType.LID_CISTERN);
				fieldTypes.Add(TimeSeriesType.LID_GREEN_ROOF);
				fieldTypes.Add(TimeSeriesType.LID_PERMEABLE_PAVEMENT);
				fieldTypes.Add(TimeSeriesType.LID_RAIN_BARREL);
				fieldTypes.Add(TimeSeriesType.LID_DRY_SWALE);
				fieldTypes.Add(TimeSeriesType.LID_WET_SWALE);
				fieldTypes.Add(TimeSeriesType.LID_BIO_RETENTION);
				fieldTypes.Add(TimeSeriesType.LID_INFILTRATION_BASIN);
				fieldTypes.Add(TimeSeriesType.LID_INFILTRATION_TRENCH);
				fieldTypes.Add(TimeSeriesType.LID_RETENTION_POND);
				fieldTypes.Add(TimeSeriesType.LID_DETENTION_POND);
				fieldTypes.Add(TimeSeriesType.LID_RAIN_GARDEN);
				foreach(TimeSeriesType fieldType in fieldTypes) {
					OutputHydrograph timeSeries = GetCurve(fieldType, element.Value);
					if(timeSeries == null) {
						element.Value.Add(NewHydrograph(0, 0, 0, OutputIncrement, new double[0], fieldType));
					}
				}
			}

			VerifyLIDTimeSeriesOrder(element);
		}

		/// <summary>
		/// Positions are again read as TimeVariantFieldType values. A position whose value has no
		/// case here is not checked.
		/// </summary>
		private void VerifyLIDTimeSeriesOrder(KeyValuePair<int, IList<OutputHydrograph>> element) {
			bool isValidSeriesOrder = true;
			for(int i = 0; i < element.Value.Count; i++) {
				TimeVariantFieldType type = (TimeVariantFieldType) i;
				switch(type) {
					case TimeVariantFieldType.LID_CISTERN:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_CISTERN) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_GREEN_ROOF:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_GREEN_ROOF) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_PERMEABLE_PAVEMENT:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_PERMEABLE_PAVEMENT) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_RAIN_BARREL:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_RAIN_BARREL) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_DRY_SWALE:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_DRY_SWALE) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_WET_SWALE:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_WET_SWALE) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_BIO_RETENTION:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_BIO_RETENTION) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_INFILTRATION_BASIN:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_INFILTRATION_BASIN) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_INFILTRATION_TRENCH:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_INFILTRATION_TRENCH) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_RETENTION_POND:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_RETENTION_POND) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_DETENTION_POND:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_DETENTION_POND) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_RAIN_GARDEN:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_RAIN_GARDEN) {
							isValidSeriesOrder = false;
						}
						break;
				}
				if(!isValidSeriesOrder) {
					break;
				}
			}

			if(!isValidSeriesOrder) {
				IList<OutputHydrograph> results = new List<OutputHydrograph>(element.Value.Count);
				results.Add(GetCurve(TimeSeriesType.LID_CISTERN, element.Value));
				results.Add(GetCurve(TimeSeriesType.LID_GREEN_ROOF, element.Value));
				results.Add(GetCurve(TimeSeriesType.LID_PERMEABLE_PAVEMENT, element.Value));
				results.Add(GetCurve(TimeSeriesType.LID_RAIN_BARREL, element.Value));
				results.Add(GetCurve(TimeSeriesType.LID_DRY_SWALE, element.Value));
				results.Add(GetCurve(TimeSeriesType.LID_WET_SWALE, element.Value));
				results.Add(GetCurve(TimeSeriesType.LID_BIO_RETENTION, element.Value));
				results.Add(GetCurve(TimeSeriesType.LID_INFILTRATION_BASIN, element.Value));
				results.Add(GetCurve(TimeSeriesType.LID_INFILTRATION_TRENCH, element.Value));
				results.Add(GetCurve(TimeSeriesType.LID_RETENTION_POND, element.Value));
				results.Add(GetCurve(TimeSeriesType.LID_DETENTION_POND, element.Value));
				results.Add(GetCurve(TimeSeriesType.LID_RAIN_GARDEN, element.Value));

				element.Value.Clear();
				for(int i = 0; i < results.Count; i++) {
					element.Value.Add(results[i]);
				}
			}
		}

		/// <summary>
		/// Same pad-then-order steps as the conduit path, over the eight pond series types, with
		/// Outflow and Total added.
		/// </summary>
		private void VerifyPondTimeSeries(int elementTypeID, KeyValuePair<int, IList<OutputHydrograph>> element) {
			if(!IsHydrographCountValid(element.Value, elementTypeID)) {
				IList<TimeSeriesType> fieldTypes = new List<TimeSeriesType>();
				fieldTypes.Add(TimeSeriesType.Other);
				fieldTypes.Add(TimeSeriesType.OutflowHydrograph);
				fieldTypes.Add(TimeSeriesType.InflowHydrograph);
				fieldTypes.Add(TimeSeriesType.TimeElevation);
				fieldTypes.Add(TimeSeriesType.TimeVolume);
				fieldTypes.Add(TimeSeriesType.St2Pos);
				fieldTypes.Add(TimeSeriesType.St2Neg);
				fieldTypes.Add(TimeSeriesType.Total);
				foreach(TimeSeriesType fieldType in fieldTypes) {
					OutputHydrograph timeSeries = GetCurve(fieldType, element.Value);
					if(timeSeries == null) {
						element.Value.Add(NewHydrograph(0, 0, 0, OutputIncrement, new double[0], fieldType));
					}
				}
			}

			VerifyPondTimeSeriesOrder(element);
		}

		private void VerifyPondTimeSeriesOrder(KeyValuePair<int, IList<OutputHydrograph>> element) {
			bool isValidSeriesOrder = true;
			for(int i = 0; i < element.Value.Count; i++) {
				TimeVariantFieldType type = (TimeVariantFieldType) i;
				switch(type) {
					case TimeVariantFieldType.Flow:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.Other) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.Outflow:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.OutflowHydrograph) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.Infiltration:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.InflowHydrograph) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.Elevation:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.TimeElevation) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.Volume:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.TimeVolume) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.St2Pos:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.St2Pos) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.St2Neg:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.St2Neg) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.Total:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.Total) {
							isValidSeriesOrder = false;
						}
						break;
					// These LID cases are checked only when a pond list is longer than eight and
					// the enum values line up with these positions. The rebuild below keeps only
					// the eight pond types.
					case TimeVariantFieldType.LID_CISTERN:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_CISTERN) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_GREEN_ROOF:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_GREEN_ROOF) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_PERMEABLE_PAVEMENT:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_PERMEABLE_PAVEMENT) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_RAIN_BARREL:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_RAIN_BARREL) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_DRY_SWALE:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_DRY_SWALE) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_WET_SWALE:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_WET_SWALE) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_BIO_RETENTION:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_BIO_RETENTION) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_INFILTRATION_BASIN:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_INFILTRATION_BASIN) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_INFILTRATION_TRENCH:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_INFILTRATION_TRENCH) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_RETENTION_POND:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_RETENTION_POND) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_DETENTION_POND:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_DETENTION_POND) {
							isValidSeriesOrder = false;
						}
						break;
					case TimeVariantFieldType.LID_RAIN_GARDEN:
						if(element.Value[i].TimeSeriesType != TimeSeriesType.LID_RAIN_GARDEN) {
							isValidSeriesOrder = false;
						}
						break;
				}
				if(!isValidSeriesOrder) {
					break;
				}
			}

			if(!isValidSeriesOrder) {
				IList<OutputHydrograph> results = new List<OutputHydrograph>(element.Value.Count);
				results.Add(GetCurve(TimeSeriesType.Other, element.Value));
				results.Add(GetCurve(TimeSeriesType.OutflowHydrograph, element.Value));
				results.Add(GetCurve(TimeSeriesType.InflowHydrograph, element.Value));
				results.Add(GetCurve(TimeSeriesType.TimeElevation, element.Value));
				results.Add(GetCurve(TimeSeriesType.TimeVolume, element.Value));
				results.Add(GetCurve(TimeSeriesType.St2Pos, element.Value));
				results.Add(GetCurve(TimeSeriesType.St2Neg, element.Value));
				results.Add(GetCurve(TimeSeriesType.Total, element.Value));

				element.Value.Clear();
				for(int i = 0; i < results.Count; i++) {
					element.Value.Add(results[i]);
				}
			}
		}

		/// <summary>
		/// Adds a single empty elevation series when the count is wrong, without checking whether
		/// one already exists and without any reordering.
		/// </summary>
		private void VerifyOutfallTimeSeries(int elementTypeID, KeyValuePair<int, IList<OutputHydrograph>> element) {
			if(!IsHydrographCountValid(element.Value, elementTypeID)) {
				element.Value.Add(NewHydrograph(0, 0, 0, OutputIncrement, new double[0], TimeSeriesType.TimeElevation));
			}
		}

		/// <summary>
		/// Keyed by owner ID, so only the first queue hydrograph of each owner is resampled. Later
		/// ones with the same owner pass through unchanged.
		/// </summary>
		private IDictionary<int, HygTableType> HygProcessMap { get; set; }

		/// <summary>
		/// Works on 1-based arrays where slot 0 is unused. The ref parameters are overwritten with
		/// the resampled series and its timing.
		/// </summary>
		private void ProcessHydrographQueue(HygTableType HYG, ref double startTime, ref double increment, ref double endTime, ref double[] hydrograph) {
			if(IsHydrographQueue(HYG) && !HygProcessMap.ContainsKey(HYG.OwnerID)) {
				HygProcessMap.Add(HYG.OwnerID, HYG);
				// Removing slot 0 leaves only the real ordinates, which are kept below as the
				// reference for the last value.
				DoubleCollection doubleCollection = new DoubleCollection(hydrograph);
				if(doubleCollection.Count > 0) {
					doubleCollection.RemoveAt(0);
				}

				// The hydrograph's own window is captured before the resampling call changes
				// startTime, increment and the point count through ref.
				int hygPointCount = HYG.nPts;
				double hygStartTime = HYG.tStart;
				double hygIncrement = HYG.tStep;
				double hygEndTime = HYG.tEnd;
				double icprEndTime = Engine.Current.Network.ComputeNet.ICPRtimeEnd;
				double icprIncrement = Engine.Current.Network.ComputeNet.tHYGstep;

				double[] subHydrographOrdinates = doubleCollection.ToArray();

				// Resamples from time 0 onto the network hydrograph step up to the network end
				// time. hygPointCount comes back as the new number of points.
				HydrographLibrary.ChangeHYGtimeIncrement(ref hydrograph, ref hygPointCount, ref startTime,
					ref increment, ref endTime, 0, Engine.Current.Network.ComputeNet.tHYGstep, Engine.Current.Network.ComputeNet.ICPRtimeEnd);

				doubleCollection.Clear();
				// Keeps ordinates inside the hydrograph's own window and sets the rest to zero.
				// With a step of 300, start 600 and end 1800, the kept times run from 600 to 1800.
				// Time 2100 fails the test 2100 < 2100 and becomes 0.
				for(int i = 1; i <= hygPointCount; i++) {
					double hydTime = Math.Round((i - 1) * icprIncrement, 0, MidpointRounding.AwayFromZero);
					if(hydTime >= hygStartTime && hydTime < (hygEndTime + icprIncrement)) {
						doubleCollection.Add(hydrograph[i]);
					} else {
						doubleCollection.Add(0);
					}
				}

				// Number of network time steps from 0 to the network end at the network increment.
				// The ordinate at position timeSteps − 1 is then checked against the original last
				// ordinate.
				int timeSteps = MathLibrary.GetRowCount(0, icprIncrement, icprEndTime, 8);

				// last ordinate matching check
				if(timeSteps < doubleCollection.Count && !MathLibrary.EqualsWithinAbsoluteTolerance(subHydrographOrdinates[subHydrographOrdinates.Length - 1], doubleCollection[timeSteps - 1], 0.00000001)) {
					// When the resampled list runs past the network steps and its value there
					// differs from the original last ordinate by more than 1e-8, that original
					// value is written in its place.
					doubleCollection[timeSteps - 1] = subHydrographOrdinates[subHydrographOrdinates.Length - 1];
				}

				// Copy back to hydrograph array
				hydrograph = new double[doubleCollection.Count + 1];
				// The result is put back into a 1-based array, with the first hygPointCount values
				// copied starting at slot 1.
				subHydrographOrdinates = doubleCollection.ToArray();
				Array.Copy(subHydrographOrdinates, 0, hydrograph, 1, hygPointCount);
			}
		}

		/// <summary>
		/// Only unit-hydrograph queue owner types are resampled.
		/// </summary>
		private bool IsHydrographQueue(HygTableType HYG) {
			DataType ownerFormType = HYG.OwnerFormType;
			switch(ownerFormType) {
				case DataType.GENERIC_UH_QUEUE:
				case DataType.SCS_UH_QUEUE:
				case DataType.NRCS_UNIT_HYD_SYNTHETIC_UH_QUEUE:
				case DataType.SNYDER_UH_QUEUE:
				case DataType.NRCS_UNIT_HYD_CURVILINEAR_UH_QUEUE:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// EndTime always comes from the network end time, whatever the caller's own end time was.
		/// </summary>
		private OutputHydrograph NewHydrograph(int ownerId, int id, double startTime, double increment, double[] flows, TimeSeriesType timeSeriesType) {
			OutputHydrograph result = new OutputHydrograph();
			result.OwnerID = ownerId;
			result.ID = id;
			result.TimeSeriesType = timeSeriesType;
			result.StartTime = startTime;
			result.Increment = increment;
			result.EndTime = Engine.Current.Network.ComputeNet.ICPRtimeEnd;
			result.Flows = flows;
			return result;
		}

		/// <summary>
		/// The network hydrograph step, read fresh on every use. It serves as the increment of
		/// every series built from a calculation table and of every padding placeholder.
		/// </summary>
		private double OutputIncrement {
			get {
				return Engine.Current.Network.ComputeNet.tHYGstep;
			}
		}
	}
}
