/*
 * Writes one node's water-quality and RDII data into a SWMM input file. BuildSwmmInputSections
 * first runs the base node mapping. For every element type except PondElementManager, it then adds
 * an INFLOWS row per pollutograph and a TREATMENT row per treatment. SetNodeRTKUnitHydrographData
 * is a separate public step: when the node applies an RTK unit hydrograph set, it writes an RDII
 * row. It writes the set's HYDROGRAPHS rows only the first time a hydrograph label is seen in the
 * builder's UnitHydrographRainGageMap. Both constructors fill the shared data chunk and cached
 * field handles, and every mapping method reads from them.
 */
using System;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Calculations.SWMM5.Support;
using Syrofen.Support.Units;
using System.Globalization;
using DataChunk = Syrofen.SwmmInputBuilder.SwmmDataHelper.DataChunk;
using DataManager = Syrofen.SwmmInputBuilder.SwmmDataHelper.DataManager;
using UnitsEnum = Syrofen.Support.Units.UnitConversionManager.UnitIndex;
using UnitSystemIndex = Syrofen.Support.Units.UnitConversionManager.UnitSystemIndex;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	/// <summary>
	/// Abstract node adapter that adds pollutant inflows, treatments and RTK unit hydrograph output
	/// on top of NodeSwmmInputAdapter2; the element type it reads comes from ElementType.
	/// </summary>
	public abstract class WaterQualityNodeSwmmInputAdapter2 : NodeSwmmInputAdapter2
	{
		#region Fields (6) 

		/// <summary>
		/// Single chunk built in InitializeFields. It holds the water-quality and
		/// infiltration-and-inflow entries for ElementType and is read per element ID by every
		/// mapping method.
		/// </summary>
		private DataChunk _WaterQualityNodeDataChunk;
		/// <summary>
		/// Given a pollutograph support element ID, returns the ID of the pollutant that
		/// pollutograph carries; null when none is set.
		/// </summary>
		private IField m_PollutantIDField;
		/// <summary>
		/// Label of a pollutograph support element; written as the TimeSeries name of an INFLOWS
		/// row.
		/// </summary>
		private IField m_PollutographLabelField;
		/// <summary>
		/// Label of a pollutant support element; used for the Parameter and Pollutant columns and
		/// inside treatment expressions.
		/// </summary>
		private IField m_PollutantLabelField;
		/// <summary>
		/// Per-pollutograph ConstituentInflowTypeEnum value that decides between a MASS and a
		/// CONCEN inflow row.
		/// </summary>
		private IField m_ConstituentLoadTypeField;
		/// <summary>
		/// Per-pollutograph factor written as UnitsFactor for mass-type inflows only.
		/// </summary>
		private IField m_ConversionFactorField;

		#endregion Fields 

		#region Constructors (2) 

		/// <summary>
		/// Adapter bound to one domain element; InitializeFields runs after the base constructor,
		/// so the ElementType and DynamicDomainDataSet it reads are already available.
		/// </summary>
		public WaterQualityNodeSwmmInputAdapter2(IDomainElement el, DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
			: base(el, domainDataSet, file, hhRunner, builder)
		{
			// Must run before any mapping method, since they all dereference the chunk and field
			// handles set here.
			InitializeFields();
		}

		/// <summary>
		/// Adapter built without an element; it prepares the same chunk and field handles as the
		/// other constructor.
		/// </summary>
		public WaterQualityNodeSwmmInputAdapter2(DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
			: base(domainDataSet, file, hhRunner, builder)
		{
			InitializeFields();
		}

		#endregion Constructors 

		#region Methods (8) 

		// Public Methods (2) 

		public override void BuildSwmmInputSections()
		{
			// Base node output is written before any pollutant or treatment rows are added.
			base.BuildSwmmInputSections();
            // There are no pollutants on simple storage units
            int elementType = DynamicDomainDataSet.DomainElementTypeID(IDomainElement.Id);
            // The type ID is looked up from the data set for this element's ID rather than taken
            // from ElementType.
            if ( elementType != (int)DomainElementType.PondElementManager)
            {
                // Pollutant inflows are mapped before treatments; the two methods share no state
                // other than the data chunk and field handles.
                MapPollutants();
                MapTreatments();
            }
		}

		/// <summary>
		/// Runs only when the node's apply flag is true and a unit hydrograph set is chosen. It
		/// resolves the storm event label, reads the sewershed area in acres, and passes both with
		/// the set index to WriteUnitHydrographSetDataAndManholeRDII.
		/// </summary>
		public void SetNodeRTKUnitHydrographData()
		{
			// Unboxed directly to bool, so a null value here would throw rather than count as
			// false.
			bool applyRTKSet = (bool)_WaterQualityNodeDataChunk.GetValue("InfiltrationAndInflow_ApplySWMMRTKUnitHydrographSet", IDomainElement.Id);

			if (applyRTKSet == true)
			{
				// The set ID is read from the element's own field, not from the data chunk.
				IField unitHydrographIndex = IDomainElement.DomainElementField("InfiltrationAndInflow_SWMMRTKUnitHydrographSetID", "InfiltrationAndInflow");
				object unitHydrographId = unitHydrographIndex.GetValue(IDomainElement.Id);

				// A null set ID means no set is chosen, and nothing is written for this node.
				if (unitHydrographId != null)
				{
					int unitHydrographSetIndex = (int)unitHydrographId;

					IField useLocalRainfallField = IDomainElement.DomainElementField("RainfallRunoff_UseLocalRainfall", "RainfallRunoff");
					// Get storm event or use global storm event
					string stormEventStr = "*";
					// Local or global rainfall is decided per node using CurrentID; the other
					// reads in this method use IDomainElement.Id.
					bool useLocalRainfall = (bool)useLocalRainfallField.GetValue(CurrentID);
					if (useLocalRainfall == true)
					{
						IField stormEventField = IDomainElement.DomainElementField("RainfallRunoff_StormEventID", "RainfallRunoff");
						string stormEventGUID = stormEventField.GetValue(CurrentID) as string;
						// The check below treats a returned "*" as no storm event found for the
						// stored GUID.
						stormEventStr = Builder.GetStormEventLabel(stormEventGUID);

						// Only a notification is raised; the RDII and hydrograph rows are still
						// written using "*" as the storm label.
						if ( stormEventStr == "*")
						{
							// No local storm event was defined.
							// This scenario would only happen if importing a scenario from say ICPR that did not have any storm events defined.
							// No need to set the global atlas3 storm event due to this scenario will never happen with local storm events when using global ones.
							SwmmValidatorLibrary.Instance[MessageKeys.UnitHydrographSetElementStormEventIsNull].ApplyUserNotificationWithoutValidating(new ValidatorArgs("RainfallRunoff_StormEventID", CurrentID, ElementType));
						}
					}
					else
					{
						// Global rainfall uses the builder-wide storm label, so all such nodes
						// with the same set share one hydrograph label.
						stormEventStr = Builder.GlobalStormEventLabel;
					}

					// Get sewershed area
					IField sewershedAreaField = IDomainElement.DomainElementField("InfiltrationAndInflow_SewershedArea", "InfiltrationAndInflow");
					((IUnitizedField)sewershedAreaField).WorkingUnitIndex = UnitsEnum.Acres;

					// NOTE: Sewershed area units are already exported in Acres										
					double sewershedArea = (double)sewershedAreaField.GetValue(IDomainElement.Id);

					// Area is in acres here; WriteUnitHydrographSetDataAndManholeRDII converts it
					// to the file's unit system when it writes the RDII row.
					WriteUnitHydrographSetDataAndManholeRDII(unitHydrographSetIndex, stormEventStr, sewershedArea);
				}
			}
		}

		// Private Methods (6) 

		private void AddNewRow(SwmmRTKUnitHydrographInputSection unitHydroSect, string unitHydrographLabel, string monthStr,
			string responseStr, double R, double T, double K, double maxDepth, double recoveryRate, double startingDepth)
		{
			// Appends one HYDROGRAPHS row for one response (Short, Medium or Long) of one month or
			// of "All" months.
			SwmmInputRow row = unitHydroSect.NewInputRow();
			// Every row of a set carries the same label, so the rows for all months and responses
			// group under one hydrograph.
			row.SetValue("HydrographLabel", unitHydrographLabel);
			row.SetValue("RainGageOrMonth", monthStr);
			row.SetValue("Response", responseStr);

			// No Units conversion. Data is already in UnitSystem stored in the data.
			row.SetValue("R", R.ToString(CultureInfo.InvariantCulture));
			// Invariant culture keeps a period as the decimal mark; 0.25 is written as "0.25" even
			// under a culture that would print "0,25".
			row.SetValue("T", T.ToString(CultureInfo.InvariantCulture));
			row.SetValue("K", K.ToString(CultureInfo.InvariantCulture));
			// Depths and the recovery rate arrive already in the working units that the caller set
			// on the fields, inches and inches per hour.
			row.SetValue("MaxDepth", maxDepth.ToString(CultureInfo.InvariantCulture));
			row.SetValue("RecoveryRate", recoveryRate.ToString(CultureInfo.InvariantCulture));
			row.SetValue("StartDepth", startingDepth.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Maps a MonthsEnum value to the three-letter month token written in HYDROGRAPHS rows.
		/// </summary>
		private string GetMonthString(int month)
		{
			// The override loop passes the list row index, so row order in the override list must
			// line up with MonthsEnum numbering for the right month to be written.
			switch (month)
			{
				case (int)MonthsEnum.JAN:
					return "JAN";
				case (int)MonthsEnum.FEB:
					return "FEB";
				case (int)MonthsEnum.MAR:
					return "MAR";
				case (int)MonthsEnum.APR:
					return "APR";
				case (int)MonthsEnum.MAY:
					return "MAY";
				case (int)MonthsEnum.JUN:
					return "JUN";
				case (int)MonthsEnum.JUL:
					return "JUL";
				case (int)MonthsEnum.AUG:
					return "AUG";
				case (int)MonthsEnum.SEP:
					return "SEP";
				case (int)MonthsEnum.OCT:
					return "OCT";
				case (int)MonthsEnum.NOV:
					return "NOV";
				case (int)MonthsEnum.DEC:
					return "DEC";
				default:
					// Any value outside the twelve months yields an empty month string instead of
					// throwing.
					return string.Empty;
			}
		}

		/// <summary>
		/// Builds the shared data chunk in two passes and caches the support element field handles
		/// that MapPollutants and MapTreatments use per row.
		/// </summary>
		private void InitializeFields()
		{
			// First pass: counts, the apply-treatment flag and the treatment units, all read in
			// bulk from the water-quality alternative.
			DataManager dataManager = new DataManager();
			dataManager.AddEntry("PollutographCollectionCount", (DomainElementType)ElementType, AlternativeType.WaterQualityAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("TreatmentCollectionCount", (DomainElementType)ElementType, AlternativeType.WaterQualityAlternative, false, DataChunkletType.Bulk);
			dataManager.AddEntry("WaterQuality_ApplyTreatment", (DomainElementType)ElementType, AlternativeType.WaterQualityAlternative, false, DataChunkletType.Bulk);
			dataManager.AddEntry("TreatmentUnits", (DomainElementType)ElementType, AlternativeType.WaterQualityAlternative, false, DataChunkletType.Bulk);
			// The chunk is created from the first manager; later entries are added to this same
			// chunk, not to a new one.
			_WaterQualityNodeDataChunk = SwmmDataHelper.Instance.GetAlternativeReaderDataChunk(dataManager, (DomainElementType)ElementType, AlternativeType.WaterQualityAlternative);

			// Second pass mixes the infiltration-and-inflow alternative with per-element
			// (Individual) collection entries for treatments and pollutographs.
			dataManager = new DataManager();
			dataManager.AddEntry("InflowListCount", (DomainElementType)ElementType, AlternativeType.InfiltrationAndInflowAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("TreatmentCollection", (DomainElementType)ElementType, AlternativeType.WaterQualityAlternative, false, DataChunkletType.Individual);
            dataManager.AddEntry("PollutographCollection", (DomainElementType)ElementType, AlternativeType.WaterQualityAlternative, false, DataChunkletType.Individual);
			dataManager.AddEntry("InfiltrationAndInflow_ApplySWMMRTKUnitHydrographSet", (DomainElementType)ElementType, AlternativeType.InfiltrationAndInflowAlternative, false, DataChunkletType.Bulk);

			// Merges the second manager's entries into the existing chunk, so every value is
			// fetched through _WaterQualityNodeDataChunk.
			SwmmDataHelper.Instance.ApplyToDataChunk(dataManager, _WaterQualityNodeDataChunk);

			// Handles are fetched once here and indexed later by support element ID for each row.
			m_PollutantIDField = DynamicDomainDataSet.FieldManager.SupportElementField("Pollutograph_PollutantID", (int)SupportElementType.PollutographElementManager);
			m_PollutographLabelField = DynamicDomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.PollutographElementManager);
			m_PollutantLabelField = DynamicDomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.PollutantElementManager);
			m_ConstituentLoadTypeField = DynamicDomainDataSet.FieldManager.SupportElementField("ConstituentInflowType", (int)SupportElementType.PollutographElementManager);
			m_ConversionFactorField = DynamicDomainDataSet.FieldManager.SupportElementField("MassType_MassUnitsConversionFactor", (int)SupportElementType.PollutographElementManager);
		}

		/// <summary>
		/// For each pollutograph on the element, writes one INFLOWS row with the node label,
		/// pollutant, time series, parameter type and units factor. Rows whose pollutograph ID is
		/// null are skipped and reported together after the loop.
		/// </summary>
		private void MapPollutants()
		{
			bool showNotifyUser = false;

            // The collection is indexed by row position, from 0 to Count - 1.
            ICollectionFieldListManager pollutographList = (ICollectionFieldListManager)_WaterQualityNodeDataChunk.GetValue("PollutographCollection", IDomainElement.Id);

            // No pollutographs means no rows and no notifications.
            int dataCount = pollutographList.Count;

            if (dataCount > 0)
            {
                // Zero inflows raises a notification, but the pollutograph rows are still written
                // below.
                int pollutantDataCount = (int)_WaterQualityNodeDataChunk.GetValue("InflowListCount", IDomainElement.Id);

                if (pollutantDataCount == 0)
                {
                    SwmmValidatorLibrary.Instance[MessageKeys.PollutographElementWithZeroInflowsDefined].ApplyUserNotificationWithoutValidating(new ValidatorArgs("",
                        IDomainElement.Id,
                        IDomainElement.DomainElementTypeID));
                }

                // Column holding, for each row, the ID of a pollutograph support element.
                IField pollutographWraper = pollutographList.Field("PollutographCollection_PollutographID");

                for (int i = 0; i < dataCount; i++)
                {
                    // A null ID marks that row as missing; no row is written for it.
                    object pollutographwrapperIDObj = pollutographWraper.GetValue(i);
                    if (pollutographwrapperIDObj != null)
                    {
                        // Despite the variable name, this holds the pollutant ID of the referenced
                        // pollutograph, not a pollutograph ID.
                        object pollutographID = m_PollutantIDField.GetValue((int)pollutographwrapperIDObj);
                        // Unboxed to the enum; the switch below throws for any value other than
                        // MassType or ConcentrationType.
                        ConstituentInflowTypeEnum constituentLoadType = (ConstituentInflowTypeEnum)m_ConstituentLoadTypeField.GetValue((int)pollutographwrapperIDObj);
                        // "*" is written as the pollutant when the pollutograph has no pollutant
                        // assigned.
                        string pollutant = "*";
                        if (pollutographID != null)
                        {
                            pollutant = (string)m_PollutantLabelField.GetValue((int)pollutographID);
                        }

                        string pollutograph = (string)m_PollutographLabelField.GetValue((int)pollutographwrapperIDObj);

                        // The INFLOWS section is looked up again for each row; every row goes into
                        // the same section.
                        SwmmInflowsInputSection inflowSection = (SwmmInflowsInputSection)InputFile.GetSection("INFLOWS");
                        SwmmInputRow row = inflowSection.NewInputRow();
                        row.SetValue("Node", GetSwmmElementLabel());
                        // Spaces become underscores so a name stays one whitespace-separated token
                        // in the SWMM file; for example, "Total N" becomes "Total_N".
                        row.SetValue("Parameter", pollutant.Replace(" ", "_"));
                        row.SetValue("TimeSeries", pollutograph.Replace(" ", "_"));

                        switch (constituentLoadType)
                        {
                            // Mass inflows carry the pollutograph's own conversion factor as the
                            // units factor.
                            case ConstituentInflowTypeEnum.MassType:
                                row.SetValue("Param_Type", "MASS");

                                // The factor is read per pollutograph ID and written with
                                // invariant culture.
                                double conversionFactor = (double)m_ConversionFactorField.GetValue((int)pollutographwrapperIDObj);
                                row.SetValue("UnitsFactor", conversionFactor.ToString(CultureInfo.InvariantCulture));
                                break;
                            // Concentration inflows always use a units factor of "1".
                            case ConstituentInflowTypeEnum.ConcentrationType:
                                row.SetValue("Param_Type", "CONCEN");
                                row.SetValue("UnitsFactor", "1");
                                break;
                            default:
                                // Any other inflow type throws and stops the build of this input
                                // file.
                                throw new Exception("Pollutant Flows");
                        }
                    }
                    else
                    {
                        // Set at most once per call; several missing rows still produce one
                        // notification.
                        showNotifyUser = true;
                    }
                }

                if (showNotifyUser == true)
                {
                    // One Major notification for the element, tied to the active scenario.
                    IUserNotification notification = new StandardUserNotification(
                        IDomainElement.DomainElementTypeID, NotificationLevel.Major, 
                        MessageKeys.SwmmPollutographElementsWithMissingPollutants.ToString(), "SwmmValidationSource",
                        IDomainElement.Id, 37004.ToString(),
                        DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
                    Notifications.Add(notification);
                }
            }
		}

		/// <summary>
		/// Writes one TREATMENT row per treatment that has a pollutant and whose expression is not
		/// "none". A single notification is raised if any treatment lacks a pollutant.
		/// </summary>
		private void MapTreatments()
		{
			// The count and units are read for CurrentID, while the collection below is read for
			// IDomainElement.Id.
			int treatmentCount = (int)_WaterQualityNodeDataChunk.GetValue("TreatmentCollectionCount", CurrentID);
			// The stored treatment units are passed to each Treatment object, which then converts
			// them.
			UnitsEnum unitSystem = (UnitsEnum)_WaterQualityNodeDataChunk.GetValue("TreatmentUnits", CurrentID);

			// With a zero count, nothing is written and the collection is never read.
			if (treatmentCount > 0)
			{
				SwmmTreatmentInputSection treatmentSection = (SwmmTreatmentInputSection)InputFile.GetSection("TREATMENT");

                ICollectionFieldListManager treatmentList = (ICollectionFieldListManager)_WaterQualityNodeDataChunk.GetValue("TreatmentCollection", IDomainElement.Id);
                // Column holding the pollutant support element ID for each treatment row.
                IField pollutantIndex = treatmentList.Field("TreatmentCollection_PollutantID");
                IField treatmentField = treatmentList.Field("TreatmentCollection_Treatment");

				bool showBadPollutantMessage = false;

				for (int i = 0; i < treatmentCount; i++)
				{
					// A nullable cast, so a missing pollutant arrives as null instead of throwing.
					int? pollutantID = (int?)pollutantIndex.GetValue(i);
					string treatment = (string)treatmentField.GetValue(i);

					// A treatment equal to "none" in any letter case, such as "None" or "NONE", is
					// skipped without any notice.
					if (pollutantID.HasValue == true && treatment.ToLowerInvariant() != "none")
					{
						// TREATMENT section table
						SwmmInputRow row = treatmentSection.NewInputRow();
						row.SetValue("Node", GetSwmmElementLabel());

						// The pollutant label is looked up by support element ID from the cached
						// label field.
						string pollutant = (string)m_PollutantLabelField.GetValue(pollutantID.Value);
						string newPollutant = pollutant.Replace(" ", "_");
						row.SetValue("Pollutant", newPollutant);

						// Every occurrence of the original pollutant name in the expression is
						// replaced with the underscored form, so the function matches the
						// Pollutant column; for example, "R = 0.5 * Total N" becomes "R = 0.5 *
						// Total_N".
						Treatment treatmentToExport = new Treatment(treatment.Replace(pollutant, newPollutant), unitSystem);
						if (InputFile.EquationCoefficientUnitSystem == UnitSystemIndex.Si)
						{
							treatmentToExport = treatmentToExport.ConvertToUnitSystem(UnitsEnum.UnitlessUnit);
						}
						else
						{
							treatmentToExport = treatmentToExport.ConvertToUnitSystem(UnitsEnum.UnitlessUnit);
						}

						// The text of the converted Treatment becomes the Function column.
						row.SetValue("Function", treatmentToExport.ToString());
					}
                    else if (pollutantID.HasValue == false)
					{
						// Bad pollutant id
						showBadPollutantMessage = true;
					}
				}

				// Only rows with a null pollutant set this flag; "none" treatments do not.
				if (showBadPollutantMessage == true)
				{
					IUserNotification notification = new StandardUserNotification(
						IDomainElement.DomainElementTypeID, NotificationLevel.Major, MessageKeys.SwmmTreatmentElementHasBadPollutant.ToString(),
						"SwmmValidationSource", IDomainElement.Id, 37002.ToString(),
						DynamicDomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { "node", "treatment" });
					Notifications.Add(notification);
				}
			}
		}
		
		/// <summary>
		/// Writes the node's RDII row and, the first time its label is seen, the HYDROGRAPHS rows
		/// for the set. These are the default Short, Medium and Long rows for all months, plus
		/// three rows for each month marked as overridden.
		/// </summary>
		private void WriteUnitHydrographSetDataAndManholeRDII(int unitHydrographSetId, string stormEventStr, double sewershedArea)
        {
			// Key for Unit Hydrographs in the rdii dictionary.
			// ex: StormEventLabelTable[UnitHydrographId]
			string unitHydrographLabel = unitHydrographSetId.ToString() + stormEventStr.Replace(" ", "_");

			//
			// RDII
			//
			SwmmRDIIInputSection rdiiInputSection = (SwmmRDIIInputSection)InputFile.GetSection("RDII");
			// Every node that reaches this method gets its own RDII row, even when the hydrograph
			// rows were already written for another node.
			SwmmInputRow rdiiRow = rdiiInputSection.NewInputRow();
			rdiiRow.SetValue("Node", GetSwmmElementLabel());
			rdiiRow.SetValue("Unit_Hydrograph", unitHydrographLabel);
			// The area is passed in acres and written in the input file's unit system.
			rdiiRow.SetValue("Sewer_Area", sewershedArea, Unit.Acres, InputFile.UnitSystem);

			//
			// Unit Hydrograph Data (update only if new. set update to true so it populates local options for the local storm event)
			//
			if (Builder.UnitHydrographRainGageMap.Contains(unitHydrographLabel) == false)
			{
				// Marks the label as written, so later nodes with the same set and storm event
				// reuse it instead of writing duplicate rows.
				Builder.UnitHydrographRainGageMap.Add(unitHydrographLabel, 1);

				// Default and monthly values are read from the RTK unit hydrograph set support
				// elements, indexed by the set ID.
				ISupportElementManager supportElementManager = DynamicDomainDataSet.SupportElementManager((int)SupportElementType.SWMMRTKUnitHydrographSet);

				// R, T and K fields are read without a working unit set, unlike the depth and rate
				// fields.
				IField balticVolumeShortTermR = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultShortTermR");
				IField balticVolumeShortTermT = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultShortTermT");
				IField balticVolumeShortTermK = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultShortTermK");

				IField balticVolumeShortTermMaxDepth = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultShortTermMaximumDepth");
				IField balticVolumeShortTermRecoveryRate = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultShortTermRecoveryRate");
				IField balticVolumeShortTermStartingDepth = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultShortTermStartingDepth");

				IField balticVolumeMediumTermR = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultMediumTermR");
				IField balticVolumeMediumTermT = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultMediumTermT");
				IField balticVolumeMediumTermK = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultMediumTermK");

				IField balticVolumeMediumTermMaxDepth = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultMediumTermMaximumDepth");
				IField balticVolumeMediumTermRecoveryRate = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultMediumTermRecoveryRate");
				IField balticVolumeMediumTermStartingDepth = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultMediumTermStartingDepth");

				IField balticVolumeLongTermR = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultLongTermR");
				IField balticVolumeLongTermT = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultLongTermT");
				IField balticVolumeLongTermK = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultLongTermK");

				IField balticVolumeLongTermMaxDepth = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultLongTermMaximumDepth");
				IField balticVolumeLongTermRecoveryRate = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultLongTermRecoveryRate");
				IField balticVolumeLongTermStartingDepth = supportElementManager.SupportElementField("SWMMRTKUnitHydrographSet_DefaultLongTermStartingDepth");

				((IUnitizedField)balticVolumeShortTermMaxDepth).WorkingUnitIndex = UnitsEnum.Inches;
				((IUnitizedField)balticVolumeShortTermRecoveryRate).WorkingUnitIndex = UnitsEnum.InchesPerHour;
				((IUnitizedField)balticVolumeShortTermStartingDepth).WorkingUnitIndex = UnitsEnum.Inches;
				((IUnitizedField)balticVolumeMediumTermMaxDepth).WorkingUnitIndex = UnitsEnum.Inches;
				((IUnitizedField)balticVolumeMediumTermRecoveryRate).WorkingUnitIndex = UnitsEnum.InchesPerHour;
				((IUnitizedField)balticVolumeMediumTermStartingDepth).WorkingUnitIndex = UnitsEnum.Inches;
				((IUnitizedField)balticVolumeLongTermMaxDepth).WorkingUnitIndex = UnitsEnum.Inches;
				((IUnitizedField)balticVolumeLongTermRecoveryRate).WorkingUnitIndex = UnitsEnum.InchesPerHour;
				((IUnitizedField)balticVolumeLongTermStartingDepth).WorkingUnitIndex = UnitsEnum.Inches;


				// Short-term values go into the variables named Slow, and long-term values into
				// those named Fast; they feed the Short and Long rows below.
				double balticVolumeRSlowValue = (double)balticVolumeShortTermR.GetValue(unitHydrographSetId);
				double balticVolumeTSlowValue = (double)balticVolumeShortTermT.GetValue(unitHydrographSetId);
				double balticVolumeKSlowValue = (double)balticVolumeShortTermK.GetValue(unitHydrographSetId);
				double balticVolumeShortTermMaxDepthValue = (double)balticVolumeShortTermMaxDepth.GetValue(unitHydrographSetId);
				double balticVolumeShortTermRecoveryRateValue = (double)balticVolumeShortTermRecoveryRate.GetValue(unitHydrographSetId);
				double balticVolumeShortTermStartingDepthValue = (double)balticVolumeShortTermStartingDepth.GetValue(unitHydrographSetId);

				double balticVolumeRMediumValue = (double)balticVolumeMediumTermR.GetValue(unitHydrographSetId);
				double balticVolumeTMediumValue = (double)balticVolumeMediumTermT.GetValue(unitHydrographSetId);
				double balticVolumeKMediumValue = (double)balticVolumeMediumTermK.GetValue(unitHydrographSetId);
				double balticVolumeMediumTermMaxDepthValue = (double)balticVolumeMediumTermMaxDepth.GetValue(unitHydrographSetId);
				double balticVolumeMediumTermRecoveryRateValue = (double)balticVolumeMediumTermRecoveryRate.GetValue(unitHydrographSetId);
				double balticVolumeMediumTermStartingDepthValue = (double)balticVolumeMediumTermStartingDepth.GetValue(unitHydrographSetId);

				double balticVolumeRFastValue = (double)balticVolumeLongTermR.GetValue(unitHydrographSetId);
				double balticVolumeTFastValue = (double)balticVolumeLongTermT.GetValue(unitHydrographSetId);
				double balticVolumeKFastValue = (double)balticVolumeLongTermK.GetValue(unitHydrographSetId);
				double balticVolumeLongTermMaxDepthValue = (double)balticVolumeLongTermMaxDepth.GetValue(unitHydrographSetId);
				double balticVolumeLongTermRecoveryRateValue = (double)balticVolumeLongTermRecoveryRate.GetValue(unitHydrographSetId);
				double balticVolumeLongTermStartingDepthValue = (double)balticVolumeLongTermStartingDepth.GetValue(unitHydrographSetId);


				// All rows for this label go into the HYDROGRAPHS section.
				SwmmRTKUnitHydrographInputSection rtkInputSection = (SwmmRTKUnitHydrographInputSection)InputFile.GetSection("HYDROGRAPHS");
				// The first row names the label and puts the storm event label in the
				// RainGageOrMonth column, ahead of any response rows.
				SwmmInputRow rdiiUnitHydrographRow = rtkInputSection.NewInputRow();
				rdiiUnitHydrographRow.SetValue("HydrographLabel", unitHydrographLabel);
				rdiiUnitHydrographRow.SetValue("RainGageOrMonth", stormEventStr);

				// We default the month to All for normal case
				AddNewRow(rtkInputSection, unitHydrographLabel, "All", "Short", balticVolumeRSlowValue, balticVolumeTSlowValue, balticVolumeKSlowValue,
					balticVolumeShortTermMaxDepthValue, balticVolumeShortTermRecoveryRateValue, balticVolumeShortTermStartingDepthValue);
				// Medium-term defaults for all months, using the same label.
				AddNewRow(rtkInputSection, unitHydrographLabel, "All", "Medium", balticVolumeRMediumValue, balticVolumeTMediumValue, balticVolumeKMediumValue,
					balticVolumeMediumTermMaxDepthValue, balticVolumeMediumTermRecoveryRateValue, balticVolumeMediumTermStartingDepthValue);
				// Long-term defaults close the three "All" rows written for every new label.
				AddNewRow(rtkInputSection, unitHydrographLabel, "All", "Long", balticVolumeRFastValue, balticVolumeTFastValue, balticVolumeKFastValue,
					balticVolumeLongTermMaxDepthValue, balticVolumeLongTermRecoveryRateValue, balticVolumeLongTermStartingDepthValue);

				// Per-set list of monthly rows, read with the set ID.
				IField monthlyOverridAttributeColumn = supportElementManager.SupportElementField("MonthlyOverrideList");
				ICollectionFieldListManager balticVolumeMonthlyOverrideList = (ICollectionFieldListManager)monthlyOverridAttributeColumn.GetValue(unitHydrographSetId);
				IField balticVolumeMonthIndex = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_Month");

				IField balticVolumeShortTermR_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_ShortTermR");
				IField balticVolumeShortTermT_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_ShortTermT");
				IField balticVolumeShortTermK_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_ShortTermK");
				IField balticVolumeShortTermMaxDepth_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_ShortTermMaximumDepth");
				IField balticVolumeShortTermRecoveryRate_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_ShortTermRecoveryRate");
				IField balticVolumeShortTermStartingDepth_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_ShortTermStartingDepth");

				IField balticVolumeMediumTermR_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_MediumTermR");
				IField balticVolumeMediumTermT_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_MediumTermT");
				IField balticVolumeMediumTermK_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_MediumTermK");
				IField balticVolumeMediumTermMaxDepth_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_MediumTermMaximumDepth");
				IField balticVolumeMediumTermRecoveryRate_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_MediumTermRecoveryRate");
				IField balticVolumeMediumTermStartingDepth_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_MediumTermStartingDepth");

				IField balticVolumeLongTermR_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_LongTermR");
				IField balticVolumeLongTermT_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_LongTermT");
				IField balticVolumeLongTermK_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_LongTermK");
				IField balticVolumeLongTermMaxDepth_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_LongTermMaximumDepth");
				IField balticVolumeLongTermRecoveryRate_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_LongTermRecoveryRate");
				IField balticVolumeLongTermStartingDepth_coulumn = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_LongTermStartingDepth");

				// Per-row flag; only rows where it is true produce output.
				IField balticVolumeOverride_columm = balticVolumeMonthlyOverrideList.Field("MonthlyOverrideList_Override");

				((IUnitizedField)balticVolumeShortTermMaxDepth_coulumn).WorkingUnitIndex = UnitsEnum.Inches;
				((IUnitizedField)balticVolumeShortTermRecoveryRate_coulumn).WorkingUnitIndex = UnitsEnum.InchesPerHour;
				((IUnitizedField)balticVolumeShortTermStartingDepth_coulumn).WorkingUnitIndex = UnitsEnum.Inches;
				((IUnitizedField)balticVolumeMediumTermMaxDepth_coulumn).WorkingUnitIndex = UnitsEnum.Inches;
				((IUnitizedField)balticVolumeMediumTermRecoveryRate_coulumn).WorkingUnitIndex = UnitsEnum.InchesPerHour;
				((IUnitizedField)balticVolumeMediumTermStartingDepth_coulumn).WorkingUnitIndex = UnitsEnum.Inches;
				((IUnitizedField)balticVolumeLongTermMaxDepth_coulumn).WorkingUnitIndex = UnitsEnum.Inches;
				((IUnitizedField)balticVolumeLongTermRecoveryRate_coulumn).WorkingUnitIndex = UnitsEnum.InchesPerHour;
				((IUnitizedField)balticVolumeLongTermStartingDepth_coulumn).WorkingUnitIndex = UnitsEnum.Inches;

				// Walks every override row; rows whose flag is false add nothing.
				for (int i = 0; i < balticVolumeMonthlyOverrideList.Count; i++)
				{
					bool doOverride = (bool)balticVolumeOverride_columm.GetValue(i);
					if (doOverride == true)
					{
						// The month comes from the row position, not from the
						// MonthlyOverrideList_Month column fetched above.
						int month = i;

						double balticVolumeRSlow_Override_Value = (double)balticVolumeShortTermR_coulumn.GetValue(i);
						double balticVolumeTSlow_Override_Value = (double)balticVolumeShortTermT_coulumn.GetValue(i);
						double balticVolumeKSlow_Override_Value = (double)balticVolumeShortTermK_coulumn.GetValue(i);
						double balticVolumeShortTermMaxDepth_Override_Value = (double)balticVolumeShortTermMaxDepth_coulumn.GetValue(i);
						double balticVolumeShortTermRecoveryRate_Override_Value = (double)balticVolumeShortTermRecoveryRate_coulumn.GetValue(i);
						double balticVolumeShortTermStartingDepth_Override_Value = (double)balticVolumeShortTermStartingDepth_coulumn.GetValue(i);

						double balticVolumeRMedium_Override_Value = (double)balticVolumeMediumTermR_coulumn.GetValue(i);
						double balticVolumeTMedium_Override_Value = (double)balticVolumeMediumTermT_coulumn.GetValue(i);
						double balticVolumeKMedium_Override_Value = (double)balticVolumeMediumTermK_coulumn.GetValue(i);
						double balticVolumeMediumTermMaxDepth_Override_Value = (double)balticVolumeMediumTermMaxDepth_coulumn.GetValue(i);
						double balticVolumeMediumTermRecoveryRate_Override_Value = (double)balticVolumeMediumTermRecoveryRate_coulumn.GetValue(i);
						double balticVolumeMediumTermStartingDepth_Override_Value = (double)balticVolumeMediumTermStartingDepth_coulumn.GetValue(i);

						double balticVolumeRFast_Override_Value = (double)balticVolumeLongTermR_coulumn.GetValue(i);
						double balticVolumeTFast_Override_Value = (double)balticVolumeLongTermT_coulumn.GetValue(i);
						double balticVolumeKFast_Override_Value = (double)balticVolumeLongTermK_coulumn.GetValue(i);
						double balticVolumeLongTermMaxDepth_Override_Value = (double)balticVolumeLongTermMaxDepth_coulumn.GetValue(i);
						double balticVolumeLongTermRecoveryRate_Override_Value = (double)balticVolumeLongTermRecoveryRate_coulumn.GetValue(i);
						double balticVolumeLongTermStartingDepth_Override_Value = (double)balticVolumeLongTermStartingDepth_coulumn.GetValue(i);

						// An index that matches no MonthsEnum value gives an empty month string,
						// and the rows are still written.
						string monthStr = GetMonthString(month);

						// Three rows per overridden month mirror the default rows, with the month
						// token in place of "All".
						AddNewRow(rtkInputSection, unitHydrographLabel, monthStr, "Short",
							balticVolumeRSlow_Override_Value, balticVolumeTSlow_Override_Value, balticVolumeKSlow_Override_Value,
							balticVolumeShortTermMaxDepth_Override_Value, balticVolumeShortTermRecoveryRate_Override_Value, balticVolumeShortTermStartingDepth_Override_Value);
						// Medium-term override values for the same month and label.
						AddNewRow(rtkInputSection, unitHydrographLabel, monthStr, "Medium",
							balticVolumeRMedium_Override_Value, balticVolumeTMedium_Override_Value, balticVolumeKMedium_Override_Value,
							balticVolumeMediumTermMaxDepth_Override_Value, balticVolumeMediumTermRecoveryRate_Override_Value, balticVolumeMediumTermStartingDepth_Override_Value);
						// Long-term override values for the same month and label.
						AddNewRow(rtkInputSection, unitHydrographLabel, monthStr, "Long",
							balticVolumeRFast_Override_Value, balticVolumeTFast_Override_Value, balticVolumeKFast_Override_Value,
							balticVolumeLongTermMaxDepth_Override_Value, balticVolumeLongTermRecoveryRate_Override_Value, balticVolumeLongTermStartingDepth_Override_Value);
					}
				}
			}
        }


		#endregion Methods 
	}
}
