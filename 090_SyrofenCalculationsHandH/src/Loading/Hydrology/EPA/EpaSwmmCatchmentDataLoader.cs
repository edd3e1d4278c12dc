/*
 * Builds an EPA SWMM catchment for the hydrology solver, checks its runoff inputs, and attaches
 * the low impact development (LID) elements that belong to it. ReadDataImpl creates the catchment,
 * sets up its rainfall source, adds one LID header for each active LID whose parent is this
 * catchment, and then validates unless a separate validation pass is running. ValidateImpl reads
 * the catchment's domain values in fixed units and adds a fatal notification for each value that
 * fails a check. It then passes validation down to each linked LID loader. During a validation
 * pass it also compares the combined LID area and imperviousness against the catchment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.EPA;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;
using Syrofen.Calculations.HydrologyHydraulics.Loading.Library.Hydrology;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;

namespace Syrofen.Calculations.HandH.Loading.Hydrology.EPA
{
    // The storm-sewer enumerations (139), not 137's root-namespace copies of the same names.
    using LossMethodTypeEnum = Syrofen.Domain.StormSewer.LossMethodTypeEnum;
    // The storm-sewer H&H element type ids (090's), not the drawing domain's enumeration of the same name (122).
    using ElementTypes = Syrofen.Calculations.HandH.Domain.ElementTypes;
	public class EpaSwmmCatchmentDataLoader : CatchmentDataLoaderBase
	{
      public EpaSwmmCatchmentDataLoader(int ownerId, int id, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, Syrofen.Calculations.Support.INumericalEngineInput engineInput, HHSolver.Domain.IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, dataReader, domainDataSet, engineInput, dataLoaderCache)
		{
		}

		/// <summary>
		/// Raises two counters on the shared configuration: the nSCSuh field directly, and the
		/// per-type count for the Hydrograph type returned by GetCalculationType.
		/// </summary>
		public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
		{
			configuration.nSCSuh++;
		    configuration.IncrementCountFor(GetCalculationType());
		}

		public override CalculationType GetCalculationType()
		{
			return CalculationType.Hydrograph;
		}

		/// <summary>
		/// Returns exactly one header, which describes this catchment as a Catchment element with
		/// its owner, id and label.
		/// </summary>
		public override IList<IDataHeader> ReadHeaders(params object[] args)
		{
			var headers = new List<IDataHeader>();
			headers.Add(new DataHeader(DataType.FRMHYDEPA, 3, ElementTypes.Catchment, OwnerID, ID, Label, string.Empty));
			return headers;
		}

		protected override ICatchment NewCatchment()
		{
			return new EpaSwmmCatchment(ID);
		}

		/// <summary>
		/// Chooses between the catchment's own storm event and the system storm event. Only a local
		/// event is loaded and stored on the catchment.
		/// </summary>
		protected override void LoadRainfall(HHSolver.Domain.Hydrology.CatchmentBase catchment)
		{
			var rainfallLoader = new RainfallDataLoader(DomainDataSet, EngineInput);
			bool isLocalRainfall = (bool)GetDomainElementValue("Catchment", "RainfallRunoff", "RainfallRunoff_UseLocalRainfall", ID);

			string stormEventID = string.Empty;
			DataHeader stormEventHeader = new DataHeader(DataType.FRMRNFTBL3, 0, 0, string.Empty, string.Empty);
			// If local rainfall is turned on but no storm event id is set, the catchment falls
			// back to non-local and an Error notification is raised. Because IsLocalRainfall ends
			// up false in that case, the block at the end loads nothing.
			if (isLocalRainfall)
			{
				 stormEventID = (string)GetDomainElementValue("Catchment", "RainfallRunoff", "RainfallRunoff_StormEventID", ID);
				 if (string.IsNullOrEmpty(stormEventID))
				 {
					 catchment.IsLocalRainfall = false;
					 AddUserNotification(ElementTypes.Catchment, NotificationLevel.Error, "CatchmentLocalRainfallDisabled", "PreCalculationSource", ID, EngineInput.ActiveScenario);
					 //get system storm event
					 stormEventID = (string)EngineInput.GetSystemRecordValue("RainfallRunoff", "SystemStormEventID");
				 }
				 else
				 {
					 catchment.IsLocalRainfall = true;
				 }
				 // Both branches above leave a string in stormEventID, and the Guid constructor
				 // throws FormatException if that string is not in a GUID format.
				 stormEventHeader.StormEventGuid = new Guid(stormEventID);
			}
			else
			{
				 stormEventID = (string)EngineInput.GetSystemRecordValue("RainfallRunoff", "SystemStormEventID");
				 catchment.IsLocalRainfall = false;
			}

			if (catchment.IsLocalRainfall)
			{
				 // Tags the header with the EPA SWMM 5 runoff network type before the factory is
				 // asked for a loader, so the loader is chosen for this network type. The result
				 // is cast with "as", so a loader that returns anything other than an IStormEvent
				 // leaves LocalStormEvent null.
				 stormEventHeader.Tag = RunoffNetworkType.EpaSwmm5;
				 IHHDataLoader stormEventLoader = DataReader.GetDataLoader(stormEventHeader);
				 catchment.LocalStormEvent = stormEventLoader.ReadData() as IStormEvent;
			}	
		}
		
		/// <summary>
		/// Rainfall is loaded before the LID headers are added. Both depend only on ID and the
		/// domain data, not on each other.
		/// </summary>
		protected override IHHElement ReadDataImpl(params object[] args)
		{
			var catchment = NewCatchment();

			LoadRainfall(catchment as HHSolver.Domain.Hydrology.CatchmentBase);

			((List<IDataHeader>)((ICatchmentRunoff)catchment).LIDHeaders).AddRange(GetLIDElementHeaders(ID));

			// During a separate validation pass this step is skipped, so ValidateImpl's own
			// ReadData call does not start a second round of checks. Otherwise ValidateImpl
			// receives true as isComputing, which means the LID area and imperviousness checks in
			// ValidateLinkedLIDs do not run.
			if (!IsValidating)
			{
				ValidateCriticalData();
			}

			return catchment;
		}

		protected void ValidateCriticalData()
		{
			ValidateImpl(!IsValidating);
		}

		/// <summary>
		/// Every check below is independent and appends to FatalErrorMessages, so one call can
		/// report several problems, for example both a zero slope and a zero width.
		/// </summary>
		protected override void ValidateImpl(bool isComputing)
		{
			if (IsValidating)
			{
				ReadData();
			}

			//EPA SWMM runoff parameters
			double charWidth = GetDomainElementDoubleValue("Catchment", "Hydrologic", "EpaSwmmRunoffMethodType_CharacteristicWidth", ID, UnitConversionManager.UnitIndex.Feet);
			// Units are given at read time: slope in percent, width in feet, area in acres, and
			// infiltration rates in inches per hour. The numeric limits below are in these units.
			double slope = GetDomainElementDoubleValue("Catchment", "Hydrologic", "EpaSwmmRunoffMethodType_Slope", ID, UnitConversionManager.UnitIndex.PercentSlope);
			double manningsNPervious = GetDomainElementDoubleValue("Catchment", "Hydrologic", "EpaSwmmRunoffMethodType_ManningsNPervious", ID, UnitConversionManager.UnitIndex.UnitlessUnit);
			double manningsNImpervious = GetDomainElementDoubleValue("Catchment", "Hydrologic", "EpaSwmmRunoffMethodType_ManningsNImpervious", ID, UnitConversionManager.UnitIndex.UnitlessUnit);

			//unit hydrograph (SCS)
			LossMethodTypeEnum lossMethodType = (LossMethodTypeEnum)GetDomainElementValue("Catchment", "Hydrologic", "LossMethodType", ID);
			double CN = GetDomainElementDoubleValue("Catchment", "Hydrologic", "ScsCnType_CN", ID, UnitConversionManager.UnitIndex.UnitlessUnit);

            //runoff
		    bool useScaledArea = (bool)GetDomainElementValue("Catchment", "Hydrologic", "Hydrologic_UseScaledArea", ID);
            double area = GetDomainElementDoubleValue("Catchment", "Hydrologic", "Hydrologic_Area", ID, UnitConversionManager.UnitIndex.Acres);

			//FA parameters
			double ks = GetDomainElementDoubleValue("Catchment", "Hydrologic", "GreenAndAmptType_Ks", ID, UnitConversionManager.UnitIndex.InfiltrationRateInchesPerHour);
			double fc = GetDomainElementDoubleValue("Catchment", "Hydrologic", "GenericHortonType_fc", ID, UnitConversionManager.UnitIndex.InfiltrationRateInchesPerHour);
			double fo = GetDomainElementDoubleValue("Catchment", "Hydrologic", "GenericHortonType_fo", ID, UnitConversionManager.UnitIndex.InfiltrationRateInchesPerHour);
			double hortonK = GetDomainElementDoubleValue("Catchment", "Hydrologic", "GenericHortonType_K", ID, UnitConversionManager.UnitIndex.PerHour);

			IUserNotification notification = null;

			// Width, slope and both Manning's n values must be strictly positive. A value of
			// exactly 0.0 is rejected.
			if (charWidth <= 0.0)
			{
				notification = new CalculationUserNotification(ElementTypes.Catchment, NotificationLevel.FatalError, MessageKeys.InvalidCharacteristicWidth.ToString(), "HydrologyValidationSource".ToString(), ID, string.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID);
				FatalErrorMessages.Add(notification);
			}

			if (slope <= 0.0)
			{
				notification = new CalculationUserNotification(ElementTypes.Catchment, NotificationLevel.FatalError, MessageKeys.InvalidSlope.ToString(), "HydrologyValidationSource".ToString(), ID, string.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID);
				FatalErrorMessages.Add(notification);
			}

			if (manningsNPervious <= 0.0)
			{
				notification = new CalculationUserNotification(ElementTypes.Catchment, NotificationLevel.FatalError, MessageKeys.InvalidManningsNPervious.ToString(), "HydrologyValidationSource".ToString(), ID, string.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID);
				FatalErrorMessages.Add(notification);
			}

			if (manningsNImpervious <= 0.0)
			{
				notification = new CalculationUserNotification(ElementTypes.Catchment, NotificationLevel.FatalError, MessageKeys.InvalidManningsNImpervious.ToString(), "HydrologyValidationSource".ToString(), ID, string.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID);
				FatalErrorMessages.Add(notification);
			}

			// Only the loss-method parameters for the selected method are checked. HorstonRecovery
			// and any value not listed here pass without checks.
			switch (lossMethodType)
			{
				case LossMethodTypeEnum.ScsCurveNumber:
					// The curve number must lie in (0, 100]. For example, 100 passes, while 0 or
					// 100.5 adds a fatal error that carries CN as its message argument.
					if (CN <= 0 || CN > 100)
					{
					    notification = new CalculationUserNotification(ElementTypes.Catchment, NotificationLevel.FatalError, MessageKeys.InvalidCurveNumber.ToString(), "HydrologyValidationSource".ToString(), ID, string.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { CN }, new[] { Unit.UnitlessUnit }, new[] { "coefficient" });
						FatalErrorMessages.Add(notification);
					}

					break;

				// For Horton, the decay rate must be positive. fc must lie in [0.001, 23.0] and fo
				// in [0.01, 23.0]. For example, fc = 0.0005 fails and fc = 0.001 passes.
				case LossMethodTypeEnum.GenericHorton:
					if (hortonK <= 0)
					{
					    notification = new CalculationUserNotification(ElementTypes.Catchment, NotificationLevel.FatalError, MessageKeys.InvalidHortonDecayRate.ToString(), "HydrologyValidationSource", ID, 36053.ToString(), DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { hortonK, 0.0 }, new[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new[] { "coefficient", "coefficient" });
						FatalErrorMessages.Add(notification);
					}
					// The object, unit and label arrays are parallel: each value is paired with
					// its unit and a display label for the message text.
					if (fc < 0.001 || fc > 23.0)
					{
					    notification = new CalculationUserNotification(ElementTypes.Catchment, NotificationLevel.FatalError, MessageKeys.InvalidHortonFinalCapacity.ToString(), "HydrologyValidationSource", ID, 36054.ToString(), DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { fc, 0.001, 23.0 }, new[] { Unit.InfiltrationRateInchesPerHour, Unit.InfiltrationRateInchesPerHour, Unit.InfiltrationRateInchesPerHour }, new[] { "intensity", "intensity", "intensity" });
						FatalErrorMessages.Add(notification);
					}
					if (fo < 0.01 || fo > 23.0)
					{
					    notification = new CalculationUserNotification(ElementTypes.Catchment, NotificationLevel.FatalError, MessageKeys.InvalidHortonFinalCapacity.ToString(), "HydrologyValidationSource", ID, 36055.ToString(), DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { fo, 0.001, 23.0 }, new[] { Unit.InfiltrationRateInchesPerHour, Unit.InfiltrationRateInchesPerHour, Unit.InfiltrationRateInchesPerHour }, new[] { "intensity", "intensity", "intensity" });
						FatalErrorMessages.Add(notification);
					}

					break;

				case LossMethodTypeEnum.GreenAndAmpt:
                    // Saturated conductivity must lie in [0.01, 23.0] in/h. For example, ks =
                    // 0.005 fails.
                    if (ks < 0.01 || ks > 23.0)
					{
					    notification = new CalculationUserNotification(ElementTypes.Catchment, NotificationLevel.FatalError, MessageKeys.InvalidConductivity.ToString(), "HydrologyValidationSource", ID, 36052.ToString(), DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { ks, 0.001, 23.0 }, new[] { Unit.InfiltrationRateInchesPerHour, Unit.InfiltrationRateInchesPerHour, Unit.InfiltrationRateInchesPerHour }, new[] { "intensity", "intensity", "intensity" });
						FatalErrorMessages.Add(notification);
					}
					break;

				case LossMethodTypeEnum.HorstonRecovery:
					break;
			}

			// The entered area is only checked when the scaled area is not used. With
			// useScaledArea true, an area of 0 passes.
			if (!useScaledArea && area <= 0.0)
			{
                notification = new CalculationUserNotification(ElementTypes.Catchment, NotificationLevel.FatalError, MessageKeys.AreaLessThanOrEqualToZero.ToString(), "HydrologyValidationSource".ToString(), ID, string.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { area }, new[] { Unit.Acres }, new[] { "area_medium" });
				FatalErrorMessages.Add(notification);
			}

			//get outflow node and check if there is inflow - display a warning
			int outflowNodeID = GetDomainElementReferencedID("Catchment", "Hydrologic", "Hydrologic_OutflowNode", ID);
			// When the outflow target is itself a catchment and this catchment has any inflow
			// entries, an Error-level notification is raised using the UnusedInflowToJunction key.
			if (DomainDataSet.DomainElementTypeID(outflowNodeID) == ElementTypes.Catchment)
			{
				var inflowMgr = (ICollectionFieldListManager)GetDomainElementValue("Catchment", "InfiltrationAndInflow", "InflowList", ID);
				if (inflowMgr.Count > 0)
				{
					AddUserNotification(ElementTypes.Catchment, NotificationLevel.Error, WarningMessageKeys.UnusedInflowToJunction.ToString(), "PreCalculationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID);
				}
			}

			ValidateLinkedLIDs(isComputing);
		}

		/// <summary>
		/// Each linked LID is validated by its own loader, using the same isComputing flag. Its
		/// fatal and warning messages are copied into this catchment's notifications, so a caller
		/// sees LID problems here.
		/// </summary>
		protected void ValidateLinkedLIDs(bool isComputing)
		{
			IList<IDataHeader> headers = GetLIDElementHeaders(ID);
			if (headers != null && headers.Count > 0)
			{
				// The lids list is allocated but never filled. The loop works directly on the
				// loaders.
				IList<ILowImpactDevelopment> lids = new List<ILowImpactDevelopment>(headers.Count);
				for (int i = 0; i < headers.Count; i++)
				{
					IHHDataLoader lidLoader = DataReader.GetDataLoader(headers[i]);
					lidLoader.Validate(isComputing);

					foreach (IUserNotification fatalMessage in lidLoader.FatalErrorMessages)
					{
						AddUserNotification(fatalMessage);
					}

					foreach (IUserNotification warningMessage in lidLoader.WarningMessages)
					{
						AddUserNotification(warningMessage);
					}
				}
			}


			// The area and imperviousness checks run only when isComputing is false, which is the
			// case during a validation pass started through ValidateImpl.
			if (!isComputing)
			{
			    // The returned collection is disposed at the end of this block.
			    // GetLIDElementAssociatedWithCatchment leaves disposal to its caller.
			    using (var lidElements = GetLIDElementAssociatedWithCatchment())
				{
					if (lidElements.Count > 0)
					{
						// The catchment area used here comes from the gravity-derived polygon
						// result, set to acres before it is read, and not from the Hydrologic_Area
						// input checked earlier.
						var areaResult = DomainDataSet.FieldManager.ResultField("GravityDerivedPolygonResults_UnifiedArea", "GravityDerivedEngine", "GravityDerivedPolygonResults") as IResultNonTimeVariantField;
						((IUnitizedField)areaResult).WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;
						double area = (double)areaResult.GetValue(ID, EngineInput.ActiveScenario);
					    string label = Label;

						//Validate that the total LID area does not exceed the parent's area
						double totalLidsArea = CatchmentDataLoadingLibrary.GetLIDAreaInAcres(DataReader, area, headers, EngineInput.ActiveScenario, ID);
						double percentImpArea = CatchmentDataLoadingLibrary.GetLIDPercentImpArea(DataReader, headers, EngineInput.ActiveScenario, ID);

                                //Validation checks
                                var subcatchmentAreaValidator = new HHSwmmLIDAreaExceedsCatchmentArea();
                                // Compares the summed LID area against the catchment area. A false
                                // result becomes a fatal notification.
                                var args = new SwmmLIDAreaExceedsCatchmentArea.LIDAreaExceedsSubcatchmentAreaArgs("Hydrologic_Area", ID, ElementTypes.Catchment, totalLidsArea, area);

						if (!subcatchmentAreaValidator.Validate(args))
						{
                                        AddUserNotification(ElementTypes.Catchment, NotificationLevel.FatalError, MessageKeys.SubcatchmentLIDAreaExceedsCatchmentArea.ToString(), "HydrologyValidationSource", ID, EngineInput.ActiveScenario);
						}

                                var percentImperviousValidator = new HHSwmmLIDImperviousExceed100Percent();
                                // The percent impervious computed over the LIDs is checked by the
                                // 100-percent validator. A false result becomes a fatal
                                // notification.
                                if (!percentImperviousValidator.Validate(new ValidatorArgs("Hydrologic_PercentImpArea", ID, ElementTypes.Catchment, percentImpArea)))
						{
                                        AddUserNotification(ElementTypes.Catchment, NotificationLevel.FatalError, MessageKeys.SubcatchmentCannotBeOver100perImperv.ToString(), "HydrologyValidationSource", ID, EngineInput.ActiveScenario);
						}
					}
				}


			}

		}

	   /// <summary>
	   /// Selects the LowImpactDevelopment elements that are active and whose parent catchment
	   /// equals catchmentID. It returns one EpaSwmmLID header for each, owned by catchmentID, and
	   /// an empty list if none match.
	   /// </summary>
	   protected IList<IDataHeader> GetLIDElementHeaders(int catchmentID)
	   {
	       IList<IDataHeader> headers = new List<IDataHeader>();

	       var manager = DomainDataSet.DomainElementManager(ElementTypes.LowImpactDevelopment);
	       var isActiveField =
	           manager.DomainElementField(Syrofen.Domain.ModelingObjects.ModelingDateSetConstants.FieldName.HMIActiveTopologyIsActive, "HMIActiveTopology");
	       var parentCompareField = manager.DomainElementField("LID_ParentCatchment");

	       var filtersContext = new FilterContextCollection();
	       filtersContext.Add(isActiveField, ComparisonOperator.EqualTo, true);
	       filtersContext.Add(parentCompareField, ComparisonOperator.EqualTo, catchmentID);

	       // The selected id collection is disposed once the headers are built. The headers keep
	       // only ids and labels.
	       using (Syrofen.Domain.IHmIDDelayedCollection lidElements =manager.SelectElementIDs(new SortContextCollection(), filtersContext))
	       {
	           for (int z = 0; z < lidElements.Count; z++)
	           {
                    // Labels come from the shared loader cache, so they match the labels other
                    // loaders use for the same element.
                    int _lidId = lidElements[z];
	               headers.Add(new DataHeader(DataType.EpaSwmmLID, 3,
	                                          Domain.ElementTypes.LowImpactDevelopment, catchmentID, _lidId,
	                                          DataLoaderCache.GetLabel(_lidId), string.Empty));
	           }
	       }
	       return headers;

	   }

	   /// <summary>
	   /// Uses the same two filters as GetLIDElementHeaders, this time built through the field
	   /// manager. The caller owns the returned collection and must dispose it.
	   /// </summary>
	   private IHmIDDelayedCollection GetLIDElementAssociatedWithCatchment()
	   {
	       var correctParentContext = DomainDataSet.FieldManager.DomainElementField("LID_ParentCatchment", ElementTypes.LowImpactDevelopment);
	       var correctIsActiveContext = DomainDataSet.FieldManager.DomainElementField(Syrofen.Domain.ModelingObjects.ModelingDateSetConstants.FieldName.HMIActiveTopologyIsActive, 3, ElementTypes.LowImpactDevelopment);

	       var filterOne = new FilterContext(correctParentContext, ComparisonOperator.EqualTo, ID);
           var filterTwo = new FilterContext(correctIsActiveContext, ComparisonOperator.EqualTo, true);

           // The collection is sized for the two filters that follow.
           var filtersContext = new FilterContextCollection(2);
           filtersContext.Add(filterOne);
           filtersContext.Add(filterTwo);

           return DomainDataSet.DomainElementManager(Domain.ElementTypes.LowImpactDevelopment).SelectElementIDs(new SortContextCollection(), filtersContext);
	   }
	}
}
