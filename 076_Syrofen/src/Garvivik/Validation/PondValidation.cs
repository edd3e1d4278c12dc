/*
 * Checks storm-sewer pond input and adds warnings or errors to a caller-supplied notification
 * list. The two-argument Validate resets per-pond state, then runs the checks in a fixed order.
 * The volume check runs first because it records the pond's bottom and top elevations, which the
 * initial water-surface check needs afterwards. ValidatePondOutletStructures works separately over
 * all active outlet structures, grouped by upstream pond. The public static helpers build the
 * individual notifications; when their inCalculation flag is true they also throw a
 * ValidationException, so calculation code can reuse the same checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Support.Hydraulics.Volumes;

namespace Syrofen.Garvivik.Validation
{
	/// <summary>
	/// Holds state for one pond at a time: the id, the cached element and the derived elevations
	/// are overwritten on each call to Validate(int, IList), so one instance must not validate two
	/// ponds at once.
	/// </summary>
	public class PondValidation : HydraulicValidationBase
	{
		/// <summary>
		/// Tolerance for the void-space bounds: a percentage above 100.001 gets a warning and one
		/// below 0.001 gets an error.
		/// </summary>
		private static double SmallValue = .001;
		/// <summary>
		/// Id of the pond under validation, set at the start of Validate(int, IList) and read by
		/// every private check.
		/// </summary>
		private int id;
		/// <summary>
		/// Top and bottom elevations (in feet) derived by the volume check; they are only
		/// meaningful while hasTopBottomElevations is true.
		/// </summary>
		private double pondTopElevation;
		private double pondBottomElevation ;
		/// <summary>
		/// Set to true only by the volume branches that could derive elevations; it gates
		/// ValidateInitialWSElevation, so a pond with a short curve, a storage chamber or an
		/// unhandled volume type gets no initial water-surface check.
		/// </summary>
		private bool hasTopBottomElevations = false;

		readonly IHydrologyHydraulicsRunner drainageMasterCalculator;

		/// <summary>
		/// Created on first use by the InflowValidation property unless a subclass overrides that
		/// property.
		/// </summary>
		protected InflowValidation inflowValidate;
		private IField inflowCountField;

		/// <summary>
		/// These three fields start as null and are filled together by CreatePondInfiltrationFields
		/// the first time any of their properties is read.
		/// </summary>
		private IField infiltrationMethodField;
		private IField constantFlowField;
		private IField averageInfiltrationField;
		/// <summary>
		/// Upper bound for the warning on the second entry of an elevation-volume curve; a second
		/// volume above zero and at or below this value is reported.
		/// </summary>
		private static double MinimumVolume = 0.00023;
		private IPipeVolumeCalculator m_pipeVolumeCalculator;
		/// <summary>
		/// Element cache for the current id; Validate sets it back to null so the PondElement
		/// property looks up the new pond.
		/// </summary>
		private PondElement pondEle = null;

		public PondValidation(DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, IHydrologyHydraulicsRunner hhRunner, InputData inputData, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, License license)
			:base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
		{
			this.drainageMasterCalculator = hhRunner;
			InitializeNotifications(32);
		}
		#region Properties
		/// <summary>
		/// Label of the pond currently being validated, read through the cached element.
		/// </summary>
		string Label
		{
			get
			{
				return PondElement.Label;
			}
		}

		/// <summary>
		/// Looks up the element by the current id on first access and reuses it until Validate
		/// clears the cache.
		/// </summary>
		PondElement PondElement
		{
			get
			{
				if (pondEle == null)
					pondEle = (PondElement)NetworkInput.DomainDataSet.PondElementManager.Element(id);

				return pondEle;
			}
		}

		#endregion
		/// <summary>
		/// Groups every active outlet structure under its upstream pond id, then checks each group.
		/// A pond whose outlets include no ControlStructure-type outlet gets a warning when its
		/// infiltration method is anything but None. A pond whose outlets mix data types gets one
		/// inconsistency warning.
		/// </summary>
		public void ValidatePondOutletStructures(IList userNotificationList)
		{
			// All outlet ids are read here, including inactive ones; the topology check inside the
			// loop skips the inactive ones.
			HmIDCollection pondOutlets = NetworkInput.DomainDataSet.PondOutletStructureElementManager.ElementIDs();
			// Maps upstream pond id to an ArrayList of outlet ids. Hashtable enumeration order is
			// unspecified, so the order of the notifications added below does not follow pond ids.
			Hashtable hash = new Hashtable();
			for (int count = 0;count < pondOutlets.Count;count++)
			{
				int outletId = pondOutlets[count];
				if (NetworkInput.BaseNodeInput().HMIActiveTopologyIsActive(outletId))
				{
					int upstreamPondId = NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(outletId);
					// The existing list is extended in place; a new list is created only for the
					// first outlet seen for a pond, so no list in the table is ever empty.
					if (hash.Contains(upstreamPondId))
					{
						ArrayList updatedList= (ArrayList)hash[upstreamPondId];
						updatedList.Add(outletId);
						hash[upstreamPondId] = updatedList;
					}
					else
					{
						ArrayList outletList = new ArrayList();
						outletList.Add(outletId);
						hash.Add(upstreamPondId,outletList);
					}
				}
			}

			IDictionaryEnumerator enumerator = hash.GetEnumerator();
			while (enumerator.MoveNext())
			{
				int pondId = (int)enumerator.Key;
				ArrayList outletIdList = (ArrayList)enumerator.Value;
				// Perform the check for one pond only
				if (pondId > 0 || NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager).Exists(pondId))//In case leggacy file, with no outlet structures being assigned to a pond.
				{
					// True means no outlet in the group has the ControlStructure data type. The
					// warning is then raised only if the pond also has an infiltration method
					// other than None.
					if (CheckifAllControlStructureHaveControl(outletIdList))
					{
						int method = (int) PondInfiltrationMethodField.GetValue(pondId);
						if (method != (int) PondInfiltrationMethods.None)
							CreateUserNotification(scenarioId, pondId, NotificationLevel.Warning, MessageKeys.NoControlStructureGiven, userNotificationList, false);
					}
				}
				// A single outlet cannot be inconsistent, so the type comparison runs only for two
				// or more outlets.
				if (outletIdList.Count > 1)
				{
					// This local hides the id field, so this.id and the cached pond element are
					// not changed by the loop. Each outlet type is compared against the type of
					// the first outlet.
					int id = (int)outletIdList[0];
					PondOutletDataTypeEnum type = NetworkInput.PondOutletStructureElementInput().PondOutletDataType(id);
					for (int count = 1;count < outletIdList.Count;count++)
					{
						id = (int) outletIdList[count];
						// Example: outlets with types ControlStructure, ControlStructure and
						// another type give a mismatch at the third. One warning is added, and the
						// break stops further checks for that pond.
						if (NetworkInput.PondOutletStructureElementInput().PondOutletDataType(id) != type)
						{
							IUserNotification pondOutletNotification = new CalculationUserNotification(0, NotificationLevel.Warning, ((int) MessageKeys.InconsistentWeirDataType).ToString(),
								"HydraulicsValidationSource", pondId, ((int) MessageKeys.InvalidPondOutletStructureList).ToString(CultureInfo.InvariantCulture), scenarioId);
							userNotificationList.Add(pondOutletNotification);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false as soon as any outlet has the ControlStructure data type and true
		/// otherwise, including for an empty list. The method name reads the other way, so go by
		/// the return values.
		/// </summary>
		private bool CheckifAllControlStructureHaveControl(ArrayList outletIdList)
		{
			for (int count = 0;count < outletIdList.Count;count++)
			{
				int id = (int)outletIdList[count];
				if (this.NetworkInput.PondOutletStructureElementInput().PondOutletDataType(id)== PondOutletDataTypeEnum.ControlStructure)
					return false;
			}
			return true;
		}
		
		/// <summary>
		///  This method must not be used in this class. please use other method with the same name but 2 arguments
		/// </summary>
		public override void Validate()
		{
		}

		/// <summary>
		/// Entry point for one pond. Resets all per-pond state before any check runs, because the
		/// instance keeps the id, the element cache and the elevation flag from the previous call.
		/// </summary>
		public void Validate(int id, IList userNotificationList)
		{
			// Every private check adds to this list through the base property.
			// ValidateStorageChamber casts it to ArrayList, so a storage-chamber pond needs an
			// ArrayList here.
			base.UserNotifications = userNotificationList;
			this.pondEle = null;
			this.id = id;
			this.hasTopBottomElevations = false;

			// Must run before ValidateInitialWSElevation because it sets pondBottomElevation,
			// pondTopElevation and hasTopBottomElevations.
			ValidateVolume();
			ValidateInflow();

			if (hasTopBottomElevations)
				ValidateInitialWSElevation();

			// The base version does nothing; subclasses override it to check sanitary flows.
			ValidateSanitaryFlow();
			ValidatePondInfiltration();
		}

		#region Volume Validation
		private void ValidateVolume()
		{
			// VolumeFunctionType and NotYetDefined share the function check. Any unlisted type
			// falls to default and leaves the elevations unset.
			switch (NetworkInput.PondElementInput().VolumeType(this.id))
			{
				case VolumeTypeEnum.ElevationAreaType:
					ValidateElevationAreaType();
					break;
				case VolumeTypeEnum.ElevationVolumeType:
					ValidateElevationVolumeType();
					break;
				case VolumeTypeEnum.Pipe:
					ValidatePipeVolumeType();
					break;
				case VolumeTypeEnum.VolumeFunctionType:
				case VolumeTypeEnum.NotYetDefined:
					ValidateVolumeFunctionType();
					break;
				case VolumeTypeEnum.StorageChamber:
					ValidateStorageChamber();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Checks the elevation-area table: it needs at least two rows, a valid void space for each
		/// row and an ascending, non-negative curve. It then takes the first and last elevations as
		/// the pond's bottom and top.
		/// </summary>
		private void ValidateElevationAreaType()
		{
			ICollectionFieldListManager pondElevationAreaList = PondElement.ElevationAreaListItem;

			// With fewer than two rows only the empty-curve error is added; no elevations are
			// recorded, so the initial water-surface check is skipped.
			if (pondElevationAreaList.Count < 2)
				CreateNoPondElevationAreaCurveNotification(this.scenarioId, this.id, this.inputData, this.UserNotifications, this.NumericFormatterMap, false);
			else
			{
				int listItemCount = pondElevationAreaList.Count;

				IField elevationField = pondElevationAreaList.Field("ElevationAreaListItem_PondElevation");
				IField areaField = pondElevationAreaList.Field("ElevationAreaListItem_PondArea");
				IField voidSpaceField = pondElevationAreaList.Field("ElevationAreaListItem_VoidSpace");

				((IUnitizedField)elevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				((IUnitizedField)areaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareMeters;

				IDictionary dictElevation = elevationField.GetValues();
				IDictionary dictArea = areaField.GetValues();
				IDictionary dictVoidSpace = voidSpaceField.GetValues();

				double[] elevationArray = ValidationUtility.GetValuesFromHashtable(dictElevation);
				double[] areaArray = ValidationUtility.GetValuesFromHashtable(dictArea);
				double[] voidSpaceArray = ValidationUtility.GetValuesFromHashtable(dictVoidSpace);

				// The void-space array is indexed with the area array's positions, so the three
				// arrays must be parallel, one entry per table row.
				for (int count=0;count<areaArray.Length;++count)
				{
					double voidPercent = voidSpaceArray[count];
					// A percentage becomes a fraction unless it is at or above 100.01, in which
					// case the area is used unchanged. Example: 40 gives 0.4, so an area of 500
					// becomes 200; 150 gives 1.0. The scaled areas are what the curve check sees.
					double multiplier = voidSpaceArray[count] < 100.01 ? voidSpaceArray[count] / 100.0 : 1.0;
					// Called once per row, so each row with a bad void space adds its own
					// notification.
					ValidateElevationAreaVoidSpace(this.scenarioId, this.id, voidPercent, this.inputData, this.UserNotifications, this.NumericFormatterMap, false);
					areaArray[count] = areaArray[count] * multiplier;
				}

				ValidatePondElevationAreaCurve(scenarioId, elevationArray, areaArray, id, inputData, UserNotifications, NumericFormatterMap, false);
				// The first and last entries are used as bottom and top even when the
				// ascending-order check above has just reported an error, because inCalculation is
				// false here and nothing throws.
				pondBottomElevation = elevationArray[0];
				pondTopElevation = elevationArray[elevationArray.Length -1];
				hasTopBottomElevations = true;
			}
		}

		/// <summary>
		/// Same steps as the elevation-area check, but on the elevation-volume table, with volumes
		/// read in cubic feet and scaled by void space.
		/// </summary>
		private void ValidateElevationVolumeType()
		{
			ICollectionFieldListManager pondElevationVolumeList = PondElement.ElevationVolumeListItem;

			if (pondElevationVolumeList.Count < 2)
				CreateNoPondElevationVolumeCurveNotification(this.scenarioId, this.id, this.inputData, this.UserNotifications, this.NumericFormatterMap, false);
			else
			{
				int listItemCount = pondElevationVolumeList.Count;

				IField elevationField = pondElevationVolumeList.Field("ElevationVolumeListItem_PondElevation");
				IField volumeField = pondElevationVolumeList.Field("ElevationVolumeListItem_PondVolume");
				IField voidSpaceField = pondElevationVolumeList.Field("ElevationVolumeListItem_VoidSpace");

				((IUnitizedField) elevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				((IUnitizedField) volumeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;

				IDictionary dictElevation = elevationField.GetValues();
				IDictionary dictVolume = volumeField.GetValues();
				IDictionary dictVoidSpace = voidSpaceField.GetValues();

				double[] elevationArray = ValidationUtility.GetValuesFromHashtable(dictElevation);
				double[] volumeArray = ValidationUtility.GetValuesFromHashtable(dictVolume);
				double[] voidSpaceArray = ValidationUtility.GetValuesFromHashtable(dictVoidSpace);

				for (int count=0;count<volumeArray.Length;++count)
				{
					double voidPercent = voidSpaceArray[count];
					// The same void-space rule as the area table: 25 percent turns a volume of
					// 1000 into 250, and values at or above 100.01 leave the volume as it is.
					double multiplier = voidSpaceArray[count] < 100.01 ? voidSpaceArray[count] / 100.0 : 1.0;
				    ValidateElevationVolumeVoidSpace(this.scenarioId, this.id, voidPercent, this.inputData, this.UserNotifications, this.NumericFormatterMap, false);
					volumeArray[count] = volumeArray[count] * multiplier;
				}

				// Validates the void-scaled volumes, so the ascending and small-second-volume
				// checks apply to the effective storage rather than the raw entries.
				ValidatePondElevationVolumeCurve(scenarioId,elevationArray,volumeArray,id,inputData,UserNotifications,NumericFormatterMap,false);

				pondBottomElevation = elevationArray[0];
				pondTopElevation = elevationArray[elevationArray.Length - 1];
				hasTopBottomElevations = true;
			}
		}

		/// <summary>
		/// For a pipe used as storage, derives the elevations from the two inverts and the
		/// diameter. The diameter, length and barrel checks are handed to the pipe volume
		/// calculator.
		/// </summary>
		private void ValidatePipeVolumeType()
		{
			IField diameterField = NetworkInput.DomainDataSet.PondElementManager.DomainElementField("PipeVolumeType_PipeDiameter", "Physical");
			IField lengthField = NetworkInput.DomainDataSet.PondElementManager.DomainElementField("PipeVolumeType_Length", "Physical");
			IField upstreamInvertField = NetworkInput.DomainDataSet.PondElementManager.DomainElementField("PipeVolumeType_UpstreamInvert", "Physical");
			IField downstreamInvertField = NetworkInput.DomainDataSet.PondElementManager.DomainElementField("PipeVolumeType_DownstreamInvert", "Physical");
			IField numberOfBarrelsField = NetworkInput.DomainDataSet.PondElementManager.DomainElementField("PipeVolumeType_NumberOfBarrels", "Physical");

			((IUnitizedField)diameterField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			((IUnitizedField)lengthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			((IUnitizedField)upstreamInvertField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			((IUnitizedField)downstreamInvertField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			// Diameter, length and the inverts are read in feet because of the working units set
			// above. The barrel count is read as an int without a unit.
			double diameter =(double)diameterField.GetValue(this.id);
			double length = (double)lengthField.GetValue(this.id);
			int numberOfBarrels = (int)numberOfBarrelsField.GetValue(this.id);
			double upstreamInvert = (double)upstreamInvertField.GetValue(this.id);
			double downstreamInvert = (double)downstreamInvertField.GetValue(this.id);

			// Bottom is the lower invert and top is that higher invert plus the diameter. Example:
			// upstream 100, downstream 98, diameter 2 gives a bottom of 98 and a top of 102. Equal
			// inverts take the second branch and give the same result.
			this.pondBottomElevation = downstreamInvert < upstreamInvert ? downstreamInvert : upstreamInvert;// min (downstreamInvert,upstreamInvert);
			this.pondTopElevation = downstreamInvert < upstreamInvert ? upstreamInvert + diameter : downstreamInvert + diameter; // internvert + diameter;
			//This method will check if the diameter, length and number of barrels are valulable number.
			PipeVolumeCalculator.Validate(null, this.UserNotificationManager,this.PondElement);

			hasTopBottomElevations=true;
		}

		/// <summary>
		/// For a pond volume given as a function, sets the bottom from the invert elevation and the
		/// top from invert plus maximum depth. It then checks the coefficient, exponent and
		/// constant.
		/// </summary>
		private void ValidateVolumeFunctionType()
		{
			IField coeffField = networkinput.DomainDataSet.PondElementManager.DomainElementField("VolumeFunctionType_PondCoeff", "Physical");
			IField exponentField = networkinput.DomainDataSet.PondElementManager.DomainElementField("VolumeFunctionType_PondExponent", "Physical");
			IField constField = networkinput.DomainDataSet.PondElementManager.DomainElementField("VolumeFunctionType_PondConstant", "Physical");
			IUnitizedField invertElevation = networkinput.DomainDataSet.FieldManager.DomainElementField("VolumeFunctionType_PondInvertElevation", "Physical", "Pond") as IUnitizedField;
			IUnitizedField maxDepthField = networkinput.DomainDataSet.FieldManager.DomainElementField("VolumeFunctionType_PondMaxDepth", "Physical", "Pond") as IUnitizedField;

			// Only the invert has its working unit set to feet; the maximum depth is added in the
			// field's current unit.
			invertElevation.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			this.pondBottomElevation = invertElevation.GetDoubleValue(this.id);
			// Example: invert 250 and maximum depth 8 give a top of 258. This sets the elevations
			// before the function check, so the initial water-surface check still runs if the
			// coefficients are invalid.
			this.pondTopElevation = this.pondBottomElevation + maxDepthField.GetDoubleValue(this.id);
			this.hasTopBottomElevations = true;
			double coeff = (double)coeffField.GetValue(this.id);
			double exponent = (double)exponentField.GetValue(this.id);
			double constant = (double)constField.GetValue(this.id);
			StorageValidation.ValidateVolumeFunction(scenarioId, id, constant, coeff, exponent, inputData, UserNotifications, NumericFormatterMap, false);
		}

		/// <summary>
		/// Adds the range finder's storage-chamber notifications to the list, then checks the
		/// pond-level void-space setting. This branch never sets the elevations, so the initial
		/// water-surface check does not run for storage chambers.
		/// </summary>
		private void ValidateStorageChamber()
		{
			StorageChamberRangeFinder scrf = new StorageChamberRangeFinder();
			((ArrayList)this.UserNotifications).AddRange(scrf.ValidateStorageChamber(NetworkInput.DomainDataSet, id,scenarioId));

			IField useVoidSpaceField = networkinput.DomainDataSet.FieldManager.DomainElementField("Physical_UseVoidSpace", "Physical", "Pond");
			IUnitizedField voidSpaceField = networkinput.DomainDataSet.FieldManager.DomainElementField("Physical_VoidSpace", "Physical", "Pond") as IUnitizedField;
			// Void space is read as a unitless percentage so StorageValidation receives a value on
			// the 0 to 100 scale.
			voidSpaceField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessPercent;
			StorageValidation.ValidateVoidSpace(scenarioId,id, (bool)useVoidSpaceField.GetValue(id), voidSpaceField.GetDoubleValue(id),this.UserNotifications, false);		
		}

		#endregion
		#region Infiltration and Inflow Validation

		/// <summary>
		/// The inflow list is checked only when the pond's inflow count is positive, so a pond with
		/// no inflows skips the InflowValidation work entirely.
		/// </summary>
		private void ValidateInflow()
		{
			if ((int)InflowCountField.GetValue(ID) > 0)
			{
				ICollectionFieldListManager inflowListManager = PondElement.InflowList;
				this.InflowValidation.Validate(this.scenarioId, (IInflowListCollectionField)networkinput.DomainDataSet.PondElementManager.InflowListField, inflowListManager, DomainElementType.PondElementManager, id, this.inputData, this.UserNotifications, this.NumericFormatterMap, false);
			}
		}

		#region InitialWSElev & TW_Elevation
		/// <summary>
		/// Runs only after a volume branch has recorded elevations. A user-defined starting
		/// elevation is checked against the pond's bottom and top. The pond-invert option needs no
		/// check, and any other option is ignored.
		/// </summary>
		private void ValidateInitialWSElevation()
		{
			switch (networkinput.PondElementInput().StartingWSType(this.id))
			{
				case StartingWSTypeEnum.PondInvertType:
					break;

				case StartingWSTypeEnum.UserDefinedWSElevationType:
					IUnitizedField field = this.networkinput.DomainDataSet.PondElementManager.DomainElementField("UserDefinedWSElevationType_InitialElevation", "InitialSettings") as IUnitizedField;
					field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

					// The elevation is read in feet, matching the units of pondBottomElevation and
					// pondTopElevation from the volume check.
					double wsElev = (double)field.GetValue(id);
					StorageValidation.ValidateInitialWSElevation(scenarioId, id, Syrofen.Domain.DomainElementType.PondElementManager, wsElev, this.pondBottomElevation, this.pondTopElevation, this.inputData, this.UserNotifications, this.NumericFormatterMap, false);
					break;
			}
		}

		#endregion

		/// <summary>
		/// Creates the inflow validator on first use; it is virtual so a subclass can supply a
		/// different validator.
		/// </summary>
		protected virtual InflowValidation InflowValidation
		{
			get
			{
				if (inflowValidate == null)
					inflowValidate = new InflowValidation();
				return inflowValidate;
			}
		}
		#endregion

		#region Pond Infiltration Validation
		/// <summary>
		/// Checks the value belonging to the chosen infiltration method. Constant flow is read in
		/// cubic meters per second and average infiltration in inches per hour before the threshold
		/// helpers run. Green-Ampt only gets a not-supported warning, and any other method value
		/// adds nothing.
		/// </summary>
		private void ValidatePondInfiltration()
		{
			switch ((int)PondInfiltrationMethodField.GetValue(this.ID))
			{
				case (int)(PondInfiltrationMethods.ConstantFlow):
					((IUnitizedField)ConstantFlowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMetersPerSecond;
					double constantFlow = (double)ConstantFlowField.GetValue(this.ID);
					ValidatePondInfiltrationConstantFlow(this.ScenarioId, this.ID, this.UserNotifications, constantFlow, false);
					break;
				case (int)(PondInfiltrationMethods.AverageInflitration):
					((IUnitizedField)AverageInfiltrationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.InfiltrationRateInchesPerHour;
					double averageInfiltration = (double)AverageInfiltrationField.GetValue(this.ID);
					ValidatePondAverageInfiltration(this.ScenarioId, this.ID, this.UserNotifications, averageInfiltration, false);
					break;
				case (int)(PondInfiltrationMethods.None):
					//no infiltration is valid.
					break;
				case (int)(PondInfiltrationMethods.GreenAmpt):
					CreateGreenAmptPondInfiltrationMethodNotSupported(this.ScenarioId, this.ID, this.UserNotifications);
					break;
			}
		}
		#endregion

		/// <summary>
		/// This should be overloaded by CulvertPump and CulvertBasin where there are sanitary flows attached to
		/// the element.
		/// </summary>
		protected virtual void ValidateSanitaryFlow()
		{
		}

		/// <summary>
		/// Pond ID
		/// </summary>
		protected int ID
		{
			// Same value as the id field, exposed so subclasses can read the current pond.
			get
			{
				return this.id;
			}
		}

		/// <summary>
		/// Count of inflow list items 
		/// </summary>
		protected IField InflowCountField
		{
			// Resolved once per instance and reused for every pond, since the field object is not
			// tied to a single element id.
			get
			{
				if (inflowCountField == null)
					inflowCountField = NetworkInput.DomainDataSet.PondElementManager.DomainElementField("InflowListCount", "InfiltrationAndInflow");
				return inflowCountField;
			}
		}

		#region Helper Methods
		/// <summary>
		/// Adds an error when elevations are not ascending or any area is negative. With
		/// inCalculation true, the first failing check throws after adding its notification, so the
		/// negative-area check is not reached if the order check fails.
		/// </summary>
		public static void ValidatePondElevationAreaCurve(int scenarioId, double[] elevs, double[] areas, int pondId, InputData inputData, IList userNotificationList, IDictionary numericFomatterMap, bool inCalculation)
		{
			// Check if elevations are in ascending order
			//
			if (!ValidationUtility.CheckDataInAscendingOrder(elevs))
			{
				CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Error,((int)MessageKeys.DataNotInAscendingOrder).ToString(),
					"HydraulicsValidationSource", pondId, ((int)MessageKeys.ElevationAreaNotInAscendingOrder).ToString(CultureInfo.InvariantCulture),scenarioId,
					TextManager.Current["ElevationArea"]);
				userNotificationList.Add(userNotification);
				if (inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
			if (!ValidationUtility.CheckAllNonNegtiveData(areas))
			{
				CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Error, ((int)MessageKeys.NegativeArea).ToString(),
					"HydraulicsValidationSource", pondId, ((int)MessageKeys.ElevationAreaContainNegativeArea).ToString(CultureInfo.InvariantCulture), scenarioId);
				userNotificationList.Add(userNotification);
				if (inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
		}

		/// <summary>
		/// Checks that elevations are ascending, that volumes are non-negative and that volumes are
		/// ascending; each failure is an error. A second volume above zero and at or below
		/// MinimumVolume gives only a warning, which never throws.
		/// </summary>
		public static void ValidatePondElevationVolumeCurve(int scenarioId, double[] elevs, double[] volumes, int pondId, InputData inputData, IList userNotificationList, IDictionary numericFomatterMap, bool inCalculation)
		{
			// Check if elevations are in ascending order
			//
			if (!ValidationUtility.CheckDataInAscendingOrder(elevs))
			{
				// Uses the same detail key as the area curve's order error; the "ElevationVolume"
				// text argument is what tells the two apart.
				CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Error,((int)MessageKeys.DataNotInAscendingOrder).ToString(),
					"HydraulicsValidationSource", pondId, ((int)MessageKeys.ElevationAreaNotInAscendingOrder).ToString(CultureInfo.InvariantCulture), scenarioId,
					TextManager.Current["ElevationVolume"]);
				userNotificationList.Add(userNotification);
				if (inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
			if (!ValidationUtility.CheckAllNonNegtiveData(volumes))
			{
				CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Error, ((int)MessageKeys.NegativeVolume).ToString(),
					"HydraulicsValidationSource", pondId, ((int)MessageKeys.ElevationAreaNegativeVolume).ToString(CultureInfo.InvariantCulture), scenarioId);
				userNotificationList.Add(userNotification);
				if (inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
			if (!ValidationUtility.CheckDataInAscendingOrder(volumes))
			{
				CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Error, ((int)MessageKeys.VolumesNotInAscendingOrder).ToString(),
					"HydraulicsValidationSource", pondId, ((int)MessageKeys.ElevationAreaVolumesNotInAscendingOrder).ToString(CultureInfo.InvariantCulture), scenarioId);
				userNotificationList.Add(userNotification);
				if (inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}

			// Only the second entry is tested. Example: volumes 0, 0.0002, 5 give a warning
			// because 0.0002 is above zero and at or below 0.00023; a second volume of exactly 0
			// does not.
			if (volumes.Length > 1) // should be rarely the case for error.
			{
				double frustumVolume = volumes[1];
				if (frustumVolume > 0 && 
					frustumVolume <= MinimumVolume)
				{
					CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Warning, ((int)MessageKeys.FrustumVolumeTooSmall).ToString(),
						"HydraulicsValidationSource", pondId, ((int)MessageKeys.FrustumVolumeTooSmall5).ToString(CultureInfo.InvariantCulture), scenarioId);
					userNotificationList.Add(userNotification);
				}
			}
		}

		/// <summary>
		/// Above 100.001 is a warning and never throws. Below 0.001, including zero, is an error
		/// and throws when inCalculation is true. Example: 100.0005 and 0.002 both pass silently.
		/// </summary>
		public static void ValidateElevationAreaVoidSpace(int scenarioId, int pondId, double voidPercent, InputData inputData, IList userNotificationList, IDictionary numericFomatterMap, bool inCalculation)
		{
			//This should be the same as void space validation!!!
			if (voidPercent > 100.0 + SmallValue)
			{
				CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Warning,((int)MessageKeys.ElevAreaInvalidVoidSpace).ToString(),
					"HydraulicsValidationSource", pondId, ((int)MessageKeys.ElevationAreaVoidSpaceBiggerThan100).ToString(CultureInfo.InvariantCulture), scenarioId, voidPercent);
				userNotificationList.Add(userNotification);
			}
			else if (voidPercent < SmallValue)
			{
				CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Error,((int)MessageKeys.ElevAreaInvalidVoidSpace2).ToString(),
					"HydraulicsValidationSource", pondId, ((int)MessageKeys.ElevationAreaVoidSpaceLessThan0).ToString(CultureInfo.InvariantCulture), scenarioId, voidPercent);
				userNotificationList.Add(userNotification);
				if (inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
		}

		/// <summary>
		/// Same bounds and severities as ValidateElevationAreaVoidSpace, but with the
		/// elevation-volume message keys.
		/// </summary>
		public static void ValidateElevationVolumeVoidSpace(int scenarioId, int pondId, double voidPercent, InputData inputData, IList userNotificationList, IDictionary numericFomatterMap, bool inCalculation)
		{
			//This should be the same as void space validation!!!
			if (voidPercent > 100.0 + SmallValue)
			{
				CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Warning,((int)MessageKeys.ElevVolumeVoidSpaceBiggerThan100).ToString(),
					"HydraulicsValidationSource", pondId, ((int)MessageKeys.ElevationVolumeVoidSpaceBiggerThan1000).ToString(CultureInfo.InvariantCulture), scenarioId, voidPercent);
				userNotificationList.Add(userNotification);
			}
			else if (voidPercent < SmallValue)
			{
				CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Error, ((int)MessageKeys.ElevVolumeInvalidVoidSpace2).ToString(),
					"HydraulicsValidationSource", pondId, ((int)MessageKeys.ElevationVolumeVoidSpaceLessThan0).ToString(CultureInfo.InvariantCulture), scenarioId, voidPercent);
				userNotificationList.Add(userNotification);
				if (inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
		}

		/// <summary>
		/// Used when the elevation-area table has fewer than two rows. It always adds the error and
		/// throws only in calculation mode.
		/// </summary>
		public static void CreateNoPondElevationAreaCurveNotification(int scenarioId, int pondId, InputData inputData, IList userNotificationList, IDictionary numericFomatterMap, bool inCalculation)
		{
			CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Error, ((int)MessageKeys.EmptyPondElevationAreaList).ToString(),
				"HydraulicsValidationSource", pondId, ((int)MessageKeys.EmptyPondElevationAreaList2).ToString(CultureInfo.InvariantCulture), scenarioId);
			userNotificationList.Add(userNotification);
			if (inCalculation)
				throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
		}

		public static void CreateNoPondElevationVolumeCurveNotification(int scenarioId, int pondId, InputData inputData, IList userNotificationList, IDictionary numericFomatterMap, bool inCalculation)
		{
			CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Error, ((int)MessageKeys.EmptyPondElevationVolumeList).ToString(),
				"HydraulicsValidationSource", pondId, ((int)MessageKeys.EmptyPondElevationVolumeList2).ToString(CultureInfo.InvariantCulture), scenarioId);
			userNotificationList.Add(userNotification);
			if (inCalculation)
				throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
		}

		/// <summary>
		/// Helpers for the pipe-storage inputs. Each always adds its error and throws only when
		/// inCalculation is true.
		/// </summary>
		public static void CreatePondVolumePipeDiameterLessThanZeroNotification(int scenarioId, int pondId, InputData inputData, IList userNotificationList, IDictionary numericFomatterMap, bool inCalculation)
		{
			CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Error, ((int)MessageKeys.PondVolumePipeDiameterLessThan0).ToString(),
				"HydraulicsValidationSource", pondId, ((int)MessageKeys.PondVoluePipeVoludeTypeDiameterLessThanZero).ToString(CultureInfo.InvariantCulture), scenarioId);
			userNotificationList.Add(userNotification);
			if (inCalculation)
				throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
		}

		public static void CreatePondVolumePipePipeLengthLessThanZeroNotification(int scenarioId, int pondId, InputData inputData, IList userNotificationList, IDictionary numericFomatterMap, bool inCalculation)
		{
			CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Error, ((int)MessageKeys.PondVolumePipePipeLengthLessThan0).ToString(),
				"HydraulicsValidationSource", pondId, ((int)MessageKeys.PondVoluePipeVoludeTypePipeLengthLessThanZero).ToString(CultureInfo.InvariantCulture), scenarioId);
			userNotificationList.Add(userNotification);
			if (inCalculation)
				throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
		}

		public static void CreatePondVolumePipeNumOfBarrelLessThanZeroNotification(int scenarioId, int pondId, InputData inputData, IList userNotificationList, IDictionary numericFomatterMap, bool inCalculation)
		{
			CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Error, ((int)MessageKeys.PondVolumePipeNumOfBarrelLessThan0).ToString(),
				"HydraulicsValidationSource", pondId, ((int)MessageKeys.PondVoluePipeVoludeTypeNumOfBarrelLessThanZero).ToString(CultureInfo.InvariantCulture), scenarioId);
			userNotificationList.Add(userNotification);
			if (inCalculation)
				throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
		}

		/// <summary>
		/// Values below -0.00001 are errors that throw in calculation mode. Values from -0.00001 up
		/// to just under 0.00001 count as zero and give a warning. Example: -0.5 is an error,
		/// 0.000005 is a warning and 0.2 adds nothing.
		/// </summary>
		public static void ValidatePondInfiltrationConstantFlow(int scenarioId, int pondId, IList userNotificationList, double infilConstantFlow, bool inCalculation)
		{
			if (infilConstantFlow < -0.00001)
			{
				CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Error,
					((int)MessageKeys.PondInfiltrationConstantFlowLessThanZero2).ToString(), "HydraulicsValidationSource", pondId,
					string.Empty, scenarioId);
				userNotificationList.Add(userNotification);
				if (inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
			else if (infilConstantFlow < 0.00001)
			{
				CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Warning,
					((int)MessageKeys.PondInfiltrationConstantFlowIsZero2).ToString(), "HydraulicsValidationSource", pondId,
					string.Empty, scenarioId);
				userNotificationList.Add(userNotification);
			}
		}

		/// <summary>
		/// The same two thresholds as the constant-flow check, applied to average infiltration in
		/// the caller's unit; this class passes inches per hour.
		/// </summary>
		public static void ValidatePondAverageInfiltration(int scenarioId, int pondId, IList userNotificationList, double averageInfiltration, bool inCalculation)
		{
			if (averageInfiltration < -0.00001)
			{
				CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Error,
					((int)MessageKeys.PondAverageInfiltrationLessThanZero2).ToString(), "HydraulicsValidationSource", pondId,
					string.Empty, scenarioId);
				userNotificationList.Add(userNotification);
				if (inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
			else if (averageInfiltration < 0.00001)
			{
				CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Warning,
					((int)MessageKeys.PondAverageInfiltrationIsZero2).ToString(), "HydraulicsValidationSource", pondId,
					string.Empty, scenarioId);
				userNotificationList.Add(userNotification);
			}
		}

		/// <summary>
		/// Adds a warning only, even in calculation mode, because there is no inCalculation
		/// parameter here.
		/// </summary>
		public static void CreateGreenAmptPondInfiltrationMethodNotSupported(int scenarioId, int pondId, IList userNotificationList)
		{
			CalculationUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Warning, ((int)MessageKeys.GreenAmptPondInfiltrationNotSupported).ToString(),
				"HydraulicsValidationSource", pondId, String.Empty, scenarioId);
			userNotificationList.Add(userNotification);
		}

		#endregion

		#region Pond Infiltration Properties
		/// <summary>
		/// Reading any of these three properties fills all three fields, so later reads of the
		/// others do not look them up again.
		/// </summary>
		private IField PondInfiltrationMethodField
		{
			get
			{
				if (infiltrationMethodField == null)
					CreatePondInfiltrationFields();
				return infiltrationMethodField;
			}
		}

		private IField ConstantFlowField
		{
			get
			{
				if (constantFlowField == null)
					CreatePondInfiltrationFields();
				return constantFlowField;
			}
		}

		private IField AverageInfiltrationField
		{
			get
			{
				if (averageInfiltrationField == null)
					CreatePondInfiltrationFields();
				return averageInfiltrationField;
			}
		}
		#endregion

		#region Helper Methods
		/// <summary>
		/// Resolves the method field and both value fields from the pond element manager's Physical
		/// category in one pass.
		/// </summary>
		private void CreatePondInfiltrationFields()
		{
			IDomainElementManager pondEleMan = NetworkInput.DomainDataSet.PondElementManager;
			infiltrationMethodField = pondEleMan.DomainElementField("PondInfiltrationMethod", "Physical");
			constantFlowField = pondEleMan.DomainElementField("ConstantFlowType_Flow", "Physical");
			averageInfiltrationField = pondEleMan.DomainElementField("AverageInfiltrationType_AverageInfiltration", "Physical");
		}

		/// <summary>
		/// Built on first use from the network's domain data set and the license. The same instance
		/// is reused for every pipe-volume pond this validator checks.
		/// </summary>
		private IPipeVolumeCalculator PipeVolumeCalculator
		{
			get
			{
				if (m_pipeVolumeCalculator == null)
					m_pipeVolumeCalculator = new Syrofen.Calculations.HandH.Calculations.Hydraulics.Volumes.PipeVolumeCalculator(NetworkInput.DomainDataSet, null, License);
				return m_pipeVolumeCalculator;
			}
		}

		#endregion
	}
}
