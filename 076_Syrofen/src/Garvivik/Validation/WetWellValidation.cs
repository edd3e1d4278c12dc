/*
 * Checks one wet well element's storage inputs and records an error notification for each problem
 * it finds. A caller passes an element id and a notification list to Validate. Validate first
 * works out the invert, top and initial water elevations into shared fields. It then checks the
 * volume definition picked by the tank section type, the inflow list, the initial water surface,
 * and a sanitary-flow hook that derived classes may fill. The public static checks each add an
 * Error-level notification to the given list, and throw a ValidationException only when their
 * inCalculation flag is true; the instance path always passes false, so problems pile up instead
 * of stopping at the first one.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Garvivik.Validation
{
    /// <summary>
    /// The id and the elevation fields are overwritten on every Validate call, so one instance can
    /// be reused for many wet wells in turn, but calls for different elements must not overlap.
    /// </summary>
    public class WetWellValidation : HydraulicValidationBase
    {
        /// <summary>
        /// Cached element, filled on first use by the WetWellElement property and cleared by
        /// Validate so that a new id fetches its own element.
        /// </summary>
        private WetWellElement wetWellEle = null;
        private int id;

        /// <summary>
        /// Filled by GetBottomAndTopOfWetWell. ValidateDepthAreaType may replace the top before
        /// ValidateInitialWSElevation reads all three values.
        /// </summary>
        private double wetWellTopElevation;
        private double wetWellInvertElevation;
        private double wetWellInitialElevation;

        /// <summary>
        /// Tolerance for depths and volumes: a first curve depth above it is an error, and a
        /// maximum depth or total volume below it is an error.
        /// </summary>
        private static double SmallValue = .0001;
        /// <summary>
        /// Smallest accepted constant tank area; anything below it, zero included, is reported.
        /// </summary>
        private static double ZeroArea = .0000001;
        /// <summary>
        /// Created lazily through the InflowValidation property so that a derived class can supply
        /// its own instance.
        /// </summary>
        protected InflowValidation inflowValidate;
        /// <summary>
        /// Cached by InflowCountField so the field lookup by name happens once per instance.
        /// </summary>
        private IField inflowCountField; 

        public WetWellValidation(DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, InputData inputData, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, License license) : base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)      
        {
            InitializeNotifications(32);
        }

        private string Label
        {
            get { return WetWellElement.Label; }
        }

        /// <summary>
        /// Looks the element up by the current id only when the cache is empty, so all reads during
        /// one Validate call share a single lookup.
        /// </summary>
        private WetWellElement WetWellElement
        {
            get
            {
                if (wetWellEle == null)
                    wetWellEle = (WetWellElement)networkinput.DomainDataSet.WetWellElementManager.Element(id);
                return wetWellEle;
            }
        }

        public override void Validate()
        {
            
        }

        /// <summary>
        /// The order matters: the elevations must exist before the volume checks read them, and the
        /// volume checks run before the initial water-surface check because the depth-area path can
        /// raise the top elevation that check uses.
        /// </summary>
        public void Validate(int id, IList userNotificationList)
        {
            UserNotifications = userNotificationList;
            // Clearing the cache here keeps the WetWellElement property from returning the element
            // of a previous id.
            wetWellEle = null;
            this.id = id;
            
            GetBottomAndTopOfWetWell();
            ValidateVolume();
            ValidateInflow();
            ValidateInitialWSElevation();
            ValidateSanitaryFlow();
        }

        private void ValidateVolume()
        {
            // Section types not listed here skip the volume checks with no notification. Volume
            // function and coefficient sections share one check.
            switch (NetworkInput.WetWellElementInput().TankSection(id))
            {
                case TankSectionType.DepthAreaTankSectionType:
                    ValidateDepthAreaType();
                    break;
                case TankSectionType.Constant:
                    ValidateConstantAreaType();
                    break;
                case TankSectionType.CircularTankSectionType:
                    ValidateCircularType();
                    break;
                case TankSectionType.VariableVolume:
                    ValidateVariableVolumeType();
                    break;
                case TankSectionType.VolumeFunctionTankSectionType:
                case TankSectionType.Coefficients:
                    ValidateVolumeFunctionType();
                    break;
            }
        }

        private void ValidateDepthAreaType()
        {
            ICollectionFieldListManager pCurve = WetWellElement.TankDepthAreaCurve;
            // A curve with fewer than two rows gets only the missing-curve error; the row checks
            // and the top recomputation are skipped.
            if (pCurve.Count < 2)
            {
                CreateNoDepthAreaCurveNotification(scenarioId, id, inputData, UserNotifications, NumericFormatterMap, false);
            }
            else
            {
                int len = pCurve.Count;
                // Setting the working unit before GetValues makes the values come back in meters,
                // and below in square meters, whatever unit the user entered.
                IField pcDepthfield=pCurve.Field("TankDepthAreaCurve_Depth");
                ((IUnitizedField)pcDepthfield).WorkingUnitIndex=UnitConversionManager.UnitIndex.Meters;
                IField pcAreafield = pCurve.Field("TankDepthAreaCurve_Area");
                ((IUnitizedField)pcAreafield).WorkingUnitIndex=UnitConversionManager.UnitIndex.SquareMeters;
                IDictionary pcDepths = pcDepthfield.GetValues();
                IDictionary pcAreas = pcAreafield.GetValues();
                // The row values come back as dictionaries and are turned into plain arrays for
                // the curve checks.
                double[] dDepth = ValidationUtility.GetValuesFromHashtable(pcDepths);
                double[] dArea = ValidationUtility.GetValuesFromHashtable(pcAreas);
                ValidateWetWellDepthAreaCurve(scenarioId, dDepth, dArea, id, inputData, UserNotifications, NumericFormatterMap, false);
                // The top is recomputed from the invert as adjusted by the operating range, not
                // from the base elevation: with invert 101 (base 100, minimum level 1) and a last
                // depth of 5, the top becomes 106 instead of the earlier 105.
                wetWellTopElevation = wetWellInvertElevation + dDepth[len-1];
            }
        }

        private void ValidateVariableVolumeType()
        {
            // The depth is the distance from invert to top. A zero or negative result, as when the
            // top equals the invert, is reported by the maximum-depth check.
            double depth = wetWellTopElevation - wetWellInvertElevation;
            ValidateWetWellMaximumDepth(scenarioId, depth, id, inputData, UserNotifications, NumericFormatterMap, false);
            double totalVolume;
            double[] dDepths, dAreas;
            VolumeHelper volumehelper = new VolumeHelper(NetworkInput.DomainDataSet);
            // The helper returns parallel depth and area arrays plus the total volume through out
            // parameters. It is asked for meters and cubic feet.
            volumehelper.GetElevationVolumeCurveFromVariableVolume(ID, UnitConversionManager.UnitIndex.Meters, UnitConversionManager.UnitIndex.CubicFeet, out dDepths, out dAreas, out totalVolume);
            ValidateWetwellTotalVolume(scenarioId, totalVolume, ID, UserNotifications, false);
            // A curve with fewer than two points is reported, but the curve checks below still run
            // on it.
            if (dDepths.Length < 2)
            {
                CreateNoCrossSectionCurveNotification(scenarioId, ID, InputData, UserNotifications, NumericFormatterMap, false);
            }
            ValidateWetWellVariableVolumeCurve(ScenarioId, dDepths, dAreas, ID, InputData, UserNotifications, NumericFormatterMap, false);
        }

        private void ValidateCircularType()
        {
            // Circular sections carry no curve or area to check here, so only the depth range is
            // tested.
            double depth = wetWellTopElevation - wetWellInvertElevation;
            ValidateWetWellMaximumDepth(scenarioId, depth, id, inputData, UserNotifications, NumericFormatterMap, false);
        }

        private void ValidateConstantAreaType()
        {
            double depth = wetWellTopElevation - wetWellInvertElevation;
            ValidateWetWellMaximumDepth(scenarioId, depth, id, inputData, UserNotifications, NumericFormatterMap, false);
            // The average area is read from the physical alternative's field in square meters,
            // then compared against ZeroArea.
            IField pField=networkinput.DomainDataSet.WetWellElementManager.DomainElementField("NonCircularTankSectionType_TankAverageArea", "Physical");
            ((IUnitizedField)pField).WorkingUnitIndex=UnitConversionManager.UnitIndex.SquareMeters;
            double constantArea = (double)pField.GetValue(id);
            ValidateWetWellConstantArea(scenarioId, constantArea, id, inputData, UserNotifications, NumericFormatterMap, false);
            wetWellTopElevation = wetWellInvertElevation + depth;
        }

        private void ValidateVolumeFunctionType()
        {
            double depth = wetWellTopElevation - wetWellInvertElevation;
            ValidateWetWellMaximumDepth(scenarioId, depth, id, inputData, UserNotifications, NumericFormatterMap, false);
            // StorageValidation checks the three volume-function terms; this class only reads them
            // for the element.
            double coefficient = networkinput.WetWellElementInput().VolumeFunctionTankSectionType_Coefficient(id);
            double constant = networkinput.WetWellElementInput().VolumeFunctionTankSectionType_Constant(id);
            double exponent = networkinput.WetWellElementInput().VolumeFunctionTankSectionType_Exponent(id);
            StorageValidation.ValidateVolumeFunction(scenarioId, id, constant, coefficient, exponent, inputData, UserNotifications, NumericFormatterMap, false);
        }

        /// <summary>
        /// Writes the three elevation fields for the current id. If the operating range type
        /// matches neither case, the values left at zero are what get stored.
        /// </summary>
        private void GetBottomAndTopOfWetWell()
        {
            double invert = 0;
            double initialElev = 0;
            double topElev = 0;
            
            // Read once; in Level mode every elevation is this base plus a level.
            double basePointSewerLevel = networkinput.WetWellElementInput().Physical_TankBaseElevation(id);
            switch (networkinput.WetWellElementInput().TankSection(id))
            {
                case TankSectionType.VolumeFunctionTankSectionType:
                case TankSectionType.Coefficients:
                case TankSectionType.Constant:
                case TankSectionType.VariableVolume:
                case TankSectionType.CircularTankSectionType:
                    // Level example: base 100, minimum 0.5, maximum 4, initial 1 gives invert
                    // 100.5, top 104, initial 101. Elevation mode reads the three values directly.
                    switch (networkinput.WetWellElementInput().OperatingRangeType(id))
                    {
                        // Tank levels
                        case OperatingRangeTypeEnum.Level:
                            {
                                double tankMinimumLevel = networkinput.WetWellElementInput().Physical_TankMinimumLevel(id);
                                double tankMaximumLevel = networkinput.WetWellElementInput().Physical_TankMaximumLevel(id);
                                double tankInitialLevel = networkinput.WetWellElementInput().InitialSettings_TankInitialLevel(id);
                                invert = basePointSewerLevel + tankMinimumLevel;
                                topElev = basePointSewerLevel + tankMaximumLevel;
                                initialElev = basePointSewerLevel + tankInitialLevel;
                                break;
                            }
                        case OperatingRangeTypeEnum.Elevation:
                            // Tank elevations
                            invert = networkinput.WetWellElementInput().Physical_TankMinimumElevation(id);
                            topElev = networkinput.WetWellElementInput().Physical_TankMaximumElevation(id);
                            initialElev = networkinput.WetWellElementInput().InitialSettings_TankInitialElevation(id);
                            break;
                    }
                    break;
                case TankSectionType.DepthAreaTankSectionType:
                    // For a depth-area curve the top is first measured from the base elevation,
                    // before the operating range adjusts the invert.
                    invert = networkinput.WetWellElementInput().Physical_TankBaseElevation(id);
                    
                    int curveCount = networkinput.WetWellElementInput().TankDepthAreaCurveCount(id);
                    if (curveCount > 0)
                    {
                        ICollectionFieldListManager curveCollection =
                            (ICollectionFieldListManager)networkinput.DomainDataSet.WetWellElementManager.
                                TankDepthAreaCurveField.GetValue(id);
                        IField depthField = curveCollection.Field("TankDepthAreaCurve_Depth");
                        // The last row's depth is taken as the full tank depth, so with base 100
                        // and a last depth of 5 the top is 105.
                        double depth = (double)depthField.GetValue(curveCount - 1);
                        topElev = invert + depth;                        
                    }
                    else
                        topElev = invert;

                    // Only the invert and the initial elevation depend on the operating range
                    // here; the top worked out above is kept.
                    switch (networkinput.WetWellElementInput().OperatingRangeType(id))
                    {
                        // Tank levels
                        case OperatingRangeTypeEnum.Level:
                            {
                                double tankInitialLevel = networkinput.WetWellElementInput().
                                    InitialSettings_TankInitialLevel(id);
                                
                                // Create the tank level
                                initialElev = basePointSewerLevel + tankInitialLevel;
                                invert = basePointSewerLevel + networkinput.WetWellElementInput().
                                                                 Physical_TankMinimumLevel(id);
                                break;

                            }
                        case OperatingRangeTypeEnum.Elevation:
                            // Tank elevations
                            initialElev = networkinput.WetWellElementInput().InitialSettings_TankInitialElevation(id);
                            invert = networkinput.WetWellElementInput().Physical_TankMinimumElevation(id);
                            break;
                    }
                    break;
            }

            // Assigned together at the end so that every path sets all three fields for the new
            // id.
            wetWellInvertElevation = invert;
            wetWellTopElevation = topElev;
            wetWellInitialElevation = initialElev;
        }

        private void ValidateInflow()
        {
            // The inflow list is checked only when its count field is positive, so elements with
            // no inflows give no inflow notifications.
            if ((int)InflowCountField.GetValue(ID) > 0)
            {
                ICollectionFieldListManager pInflow = WetWellElement.InflowList;
                InflowValidation.Validate(scenarioId, (IInflowListCollectionField)networkinput.DomainDataSet.WetWellElementManager.InflowListField, pInflow,
                                            DomainElementType.WetWellElementManager, id, inputData, UserNotifications, NumericFormatterMap, false);
            }
        }

        /// <summary>
        /// Virtual so a derived class can supply a different inflow validator; the default one is
        /// built on first use.
        /// </summary>
        protected virtual InflowValidation InflowValidation
        {
            get
            {
                if (inflowValidate == null) inflowValidate=new InflowValidation();
                return inflowValidate;
            }
        }
        
        private void ValidateInitialWSElevation()
        {
            // Passes the initial elevation together with the invert and top, which form the range
            // it is judged against.
            StorageValidation.ValidateInitialWSElevation(scenarioId, id, DomainElementType.WetWellElementManager, wetWellInitialElevation,
            wetWellInvertElevation, wetWellTopElevation, inputData, UserNotifications, NumericFormatterMap, false);
        }

        /// <summary>
        /// Empty by default; derived classes override it to add sanitary-flow checks as the last
        /// step of Validate.
        /// </summary>
        protected virtual void ValidateSanitaryFlow()
        { }

        protected int ID
        {
            get { return id; }
        }

        protected IField InflowCountField
        {
            get
            {
                // The count lives in the InfiltrationAndInflow alternative under the field name
                // InflowListCount.
                if (inflowCountField == null) inflowCountField=NetworkInput.DomainDataSet.WetWellElementManager.DomainElementField("InflowListCount", "InfiltrationAndInflow");
                return inflowCountField;
            }
        }

        /// <summary>
        /// Reports that a depth-area curve is missing or has fewer than two rows.
        /// </summary>
        public static void CreateNoDepthAreaCurveNotification(int scenarioId, int nodeId, InputData inputData,
IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            IUserNotification aNotification;
            aNotification = new CalculationUserNotification(0, NotificationLevel.Error,
                                                            ((int)MessageKeys.HydraulicsValidationWwNoCurve).ToString(),
                                                            "HydraulicsValidationSource",
                                                            nodeId,
                                                            ((int)MessageKeys.HWWDepthAreaCurveLabel).ToString(CultureInfo.InvariantCulture),
                                                            scenarioId);
            // The notification is added before any throw, so even in calculation mode the list
            // keeps a record of the error.
            userNotificationList.Add(aNotification);

            // Only calculation callers pass true, which turns the error into a ValidationException
            // carrying the localized message text.
            if (inCalculation == true)
            {
                ValidationException tex = new ValidationException(TextManager.Current[aNotification.MessageKey]);
                throw tex;
            }
        }

        /// <summary>
        /// Runs four independent curve checks, each with its own message: first depth near zero,
        /// depths ascending, depths non-negative, areas non-negative. With inCalculation false
        /// every failing check is reported; with true the first failure throws and the later checks
        /// do not run. The caller must supply at least one depth, because depths[0] is read without
        /// a length check.
        /// </summary>
        public static void ValidateWetWellDepthAreaCurve(int scenarioId, double[] depths, double[] areas, int nodeId, InputData inputData
            , IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
			// The curve must start at the tank bottom: depths {0.5, 1, 2} fail here because 0.5
			// exceeds SmallValue, while {0, 1, 2} pass.
			if (depths[0] > SmallValue)
			{
				IUserNotification aNotification;
				aNotification = new CalculationUserNotification(0, NotificationLevel.Error,
															  ((int)MessageKeys.HydraulicsValidationWwCurveFirstDepth).ToString(),
															  "HydraulicsValidationSource",
															  nodeId,
															  String.Empty,
															  scenarioId);
				userNotificationList.Add(aNotification);

				if (inCalculation == true)
				{
					ValidationException tex = new ValidationException(TextManager.Current[aNotification.MessageKey]);
					throw tex;
				}
			}
			// Depth order is checked apart from sign, so a curve like {0, 2, 1} gets the ordering
			// error only.
			if (ValidationUtility.CheckDataInAscendingOrder(depths) == false)
			{
				IUserNotification aNotification;
				aNotification = new CalculationUserNotification(0, NotificationLevel.Error,
															  ((int)MessageKeys.HydraulicsValidationWwCurveOrder).ToString(),
															  "HydraulicsValidationSource",
															  nodeId,
															  ((int)MessageKeys.HWWDepthAreaCurveOrderLabel).ToString(CultureInfo.InvariantCulture),
															  scenarioId);
				userNotificationList.Add(aNotification);

				if (inCalculation == true)
				{
					ValidationException tex = new ValidationException(TextManager.Current[aNotification.MessageKey]);
					throw tex;
				}
			}

			if (ValidationUtility.CheckAllNonNegtiveData(depths) == false)
			{
				IUserNotification aNotification;
				aNotification = new CalculationUserNotification(0, NotificationLevel.Error,
															  ((int)MessageKeys.HydraulicsValidationWwCurveNoNegativeDepth).ToString(),
															  "HydraulicsValidationSource",
															  nodeId,
															  ((int)MessageKeys.HWWDepthAreaCurveDepthLabel).ToString(CultureInfo.InvariantCulture),
															  scenarioId);
				userNotificationList.Add(aNotification);

				if (inCalculation == true)
				{
					ValidationException tex = new ValidationException(TextManager.Current[aNotification.MessageKey]);
					throw tex;
				}
			}

			// Only this notification also carries the element's label from the input data.
			if (ValidationUtility.CheckAllNonNegtiveData(areas) == false)
			{
				IUserNotification aNotification;
				aNotification = new CalculationUserNotification(0, NotificationLevel.Error,
															  ((int)MessageKeys.HydraulicsValidationWwCurveNoNegativeArea).ToString(),
															  "HydraulicsValidationSource",
															  nodeId,
															  ((int)MessageKeys.HWWDepthAreaCurveAreaLabel).ToString(CultureInfo.InvariantCulture),
															  scenarioId,
															  inputData.GetNodeOrLinkLabel(nodeId));
				userNotificationList.Add(aNotification);

				if (inCalculation == true)
				{
					ValidationException tex = new ValidationException(TextManager.Current[aNotification.MessageKey]);
					throw tex;
				}
			}
        }

        /// <summary>
        /// Both arrays must ascend, and the second must also be non-negative. Unlike the depth-area
        /// check, there is no first-depth or depth-sign test here.
        /// </summary>
        public static void ValidateWetWellVariableVolumeCurve(int scenarioId, double[] depths, double[] areas, int nodeId, InputData inputData
            , IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (ValidationUtility.CheckDataInAscendingOrder(depths) == false)
            {
                IUserNotification aNotification;
                aNotification = new CalculationUserNotification(0, NotificationLevel.Error,
                                                              ((int)MessageKeys.HydraulicsValidationWwCrossSectionOrder).ToString(),
                                                              "HydraulicsValidationSource",
                                                              nodeId,
                                                              ((int)MessageKeys.HWWDepthAreaCurveOrderLabel).ToString(CultureInfo.InvariantCulture),
                                                              scenarioId);
                userNotificationList.Add(aNotification);

                if (inCalculation == true)
                {
                    ValidationException tex = new ValidationException(TextManager.Current[aNotification.MessageKey]);
                    throw tex;
                }
            }
            // The second array is held to ascending order too, so a value that falls as depth
            // rises is reported.
            if (ValidationUtility.CheckDataInAscendingOrder(areas) == false)
            {
                IUserNotification aNotification;
                aNotification = new CalculationUserNotification(0, NotificationLevel.Error,
                                                              ((int)MessageKeys.HydraulicsValidationWwCrossSectionAreaOrder).ToString(),
                                                              "HydraulicsValidationSource",
                                                              nodeId,
                                                              ((int)MessageKeys.HWWDepthAreaCurveOrderLabel).ToString(CultureInfo.InvariantCulture),
                                                              scenarioId);
                userNotificationList.Add(aNotification);

                if (inCalculation == true)
                {
                    ValidationException tex = new ValidationException(TextManager.Current[aNotification.MessageKey]);
                    throw tex;
                }
            }


            if (ValidationUtility.CheckAllNonNegtiveData(areas) == false)
            {
                IUserNotification aNotification;
                aNotification = new CalculationUserNotification(0, NotificationLevel.Error,
                                                              ((int)MessageKeys.HydraulicsValidationWwVCrossSectionNoNegativeArea).ToString(),
                                                              "HydraulicsValidationSource",
                                                              nodeId,
                                                              ((int)MessageKeys.HWWDepthAreaCurveAreaLabel).ToString(CultureInfo.InvariantCulture),
                                                              scenarioId,
                                                              inputData.GetNodeOrLinkLabel(nodeId));
                userNotificationList.Add(aNotification);

                if (inCalculation == true)
                {
                    ValidationException tex = new ValidationException(TextManager.Current[aNotification.MessageKey]);
                    throw tex;
                }
            }
        }

        /// <summary>
        /// Same shape as the missing depth-area curve notification, but with the cross-section
        /// message key. The variable-volume path uses it when fewer than two points come back.
        /// </summary>
        public static void CreateNoCrossSectionCurveNotification(int scenarioId, int nodeId, InputData inputData,
        IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            IUserNotification aNotification;
            aNotification = new CalculationUserNotification(0, NotificationLevel.Error,
                                                            ((int)MessageKeys.HydraulicsValidationWwNoCrossSection).ToString(),
                                                            "HydraulicsValidationSource",
                                                            nodeId,
                                                            ((int)MessageKeys.HWWDepthAreaCurveLabel).ToString(CultureInfo.InvariantCulture),
                                                            scenarioId);
            userNotificationList.Add(aNotification);

            if (inCalculation == true)
            {
                ValidationException tex = new ValidationException(TextManager.Current[aNotification.MessageKey]);
                throw tex;
            }
        }

        public static void ValidateWetWellConstantArea(int scenarioId, double constantArea, int nodeId, InputData inputData, IList userNotificationList
            , IDictionary numericFormatterMap, bool inCalculation)
        {
            // Areas below ZeroArea, zero or negative ones included, are rejected. The notification
            // carries the value, a unit and the formatter named for the average-area field so the
            // message can show the entered area.
            if (constantArea < ZeroArea)
            {
                IUserNotification aNotification;
                aNotification = new CalculationUserNotification(0, NotificationLevel.Error,
                                                              ((int)MessageKeys.HydraulicsValidationWwConstantArea).ToString(),
                                                              "HydraulicsValidationSource",
                                                              nodeId,
                                                              ((int)MessageKeys.HWWTankAverageAreaLabel).ToString(CultureInfo.InvariantCulture),
                                                              scenarioId,
                                                              new object[]{constantArea},
                                                              new [] { Unit.Acres },
                                                              new[] { DataValidation.FormatterNamed("NonCircularTankSectionType_TankAverageArea", numericFormatterMap) },
                                                              -1);
                userNotificationList.Add(aNotification);

                if (inCalculation == true)
                {
                    ValidationException tex = new ValidationException(TextManager.Current[aNotification.MessageKey]);
                    throw tex;
                }
            }
        }

		/// <summary>
		/// Reports a top that is not above the invert by at least SmallValue. The message wording
		/// follows how the user entered the range.
		/// </summary>
		public static void ValidateWetWellMaximumDepth(int scenarioId, double maxDepth, int nodeId, InputData inputData, IList userNotificationList
            , IDictionary numericFormatterMap, bool inCalculation)
		{
			if (maxDepth < SmallValue)
			{
				// The operating range type is read again from the physical alternative, because
				// this static method has no access to the instance's input helpers.
				IField opType = inputData.DomainDataSet.FieldManager.DomainElementField("OperatingRangeType", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.WetWellElementManager);
				OperatingRangeTypeEnum type = (OperatingRangeTypeEnum)opType.GetValue(nodeId);
				String max, min;
				// Elevation mode names the maximum and minimum elevations in the message; every
				// other mode, Level included, names the levels.
				if (type == OperatingRangeTypeEnum.Elevation)
				{
					max = TextManager.Current["ElevationMaximum"];
					min = TextManager.Current["ElevationMinimum"];
				}
				else
				{
					max = TextManager.Current["LevelMaximum"];
					min = TextManager.Current["LevelMinimum"];
				}

				IUserNotification aNotification;
				aNotification = new CalculationUserNotification(0, NotificationLevel.Error,
														((int)MessageKeys.HydraulicsValidationWwMaximumDepth).ToString(),
														"HydraulicsValidationSource",
														nodeId,
														((int)MessageKeys.HelpTankDepthTopOfTank).ToString(CultureInfo.InvariantCulture),
														scenarioId,
														max,
														min);
				userNotificationList.Add(aNotification);

				if (inCalculation == true)
				{
					ValidationException tex = new ValidationException(TextManager.Current[aNotification.MessageKey]);
					throw tex;
				}
			}
		}

        /// <summary>
        /// Rejects a total volume below SmallValue. This notification has no field label, unlike
        /// most of the others here.
        /// </summary>
        public static void ValidateWetwellTotalVolume(int scenarioId, double totalVolume, int nodeId, IList userNotificationList, bool inCalculation)
        {
            if (totalVolume < SmallValue)
            {
                IUserNotification aNotification;
                aNotification = new CalculationUserNotification(0, NotificationLevel.Error,
                                                        ((int)MessageKeys.HydraulicsValidationWwTotalVolume).ToString(),
                                                        "HydraulicsValidationSource",
                                                        nodeId,
                                                        String.Empty,
                                                        scenarioId);
                userNotificationList.Add(aNotification);

                if (inCalculation == true)
                {
                    ValidationException tex = new ValidationException(TextManager.Current[aNotification.MessageKey]);
                    throw tex;
                }
            }
            
        }
    }

}
