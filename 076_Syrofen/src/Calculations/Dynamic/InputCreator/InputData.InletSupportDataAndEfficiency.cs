using System;
using System.Collections;
using System.Globalization;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using IScenario = Syrofen.Domain.IScenario;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
    public partial class InputData : IDisposable
    {
        #region Methods

        /// <summary>
        /// Gets the grate inlet support data for each grate inlet INC-1126.
        /// </summary>
        /// <param name="inlet">The inlet.</param>
        /// <param name="catalogInletElementManager">The catalog inlet element manager.  It will either be an instance of GrateInletElementManager, KerbUKInletElementManager, DitchInletElementManager, or GratingUKInletElementManager.</param>
        /// <param name="catalogInletID">The catalog inlet ID.</param>
        /// <param name="catchBasinID">The catch basin ID.</param>
        /// <param name="inCalculation">if set to <c>true</c> [in calculation].</param>
        /// <param name="auserNotificationList">The auser notification list.</param>
        protected void GetGrateInletSupportData(ref GVFInlet inlet, ISupportElementManager catalogInletElementManager, int catalogInletID, int catchBasinID, bool inCalculation, IList auserNotificationList)
        {
            // The value is cast straight to GrateType, so the catalog field must hold a value that
            // converts to that enum.
            GrateType gType = (GrateType) catalogInletElementManager.SupportElementField("GrateType").GetValue(catalogInletID);
            inlet.grateType = gType;
            //For each, the angle of slope of the curb, width of the grate, length of the grate, and the clogging factor 
            //for the grate are needed to properly calculate the inlet opening.
            double inletWidth = (double) catalogInletElementManager.SupportElementField("InletType_GrateWidth").GetValue(catalogInletID);
            // In validation mode the error is recorded and processing continues with the bad
            // value; during calculation the same error is also raised as a ValidationException,
            // which stops the remaining checks.
            if(inletWidth <= 0)
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasinType_GrateWidthNotGreaterThanZero.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,36232.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            inlet.InletWidth = inletWidth;
            // Width comes from the catalog inlet type but length comes from the catch basin
            // itself, so one catalog type can be used at several grate lengths.
            double inletLength = (double) this.CatchBasinElementManager.DomainElementField("Physical_GrateLength", "Physical").GetValue(catchBasinID);
            //The requirement is that this parameter in the ModelingObject must be greater than zero
            if(inletLength <= 0)
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasinType_GrateLengthNotGreaterThanZero.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,
                                                    36233.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            inlet.InletLength = inletLength;
            //The clogging factor must be between 0 and 100
            double cloggingFactor = (double) this.CatchBasinElementManager.DomainElementField("Physical_GrateCloggingFactor", "Physical").GetValue(catchBasinID);
            // The clogging factor is a percentage, and both 0 and 100 are accepted.
            if((cloggingFactor < 0) || (cloggingFactor > 100))
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasin_CloggingFactorNotValid.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,36239.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            inlet.CloggingFactor = cloggingFactor;
        }

        /// <summary>
        /// Gets the slot inlet support data for the slot inlets.  The calculated values are stored in a GVFInlet object, which gets passed back to this function through a ref parameter.
        /// </summary>
        /// <param name="inlet">The inlet.</param>
        /// <param name="catalogInletElementManager">The catalog inlet element manager.  It will either be an instance of GrateInletElementManager, KerbUKInletElementManager, DitchInletElementManager, or GratingUKInletElementManager.</param>
        /// <param name="catalogInletID">The catalog inlet ID.</param>
        /// <param name="catchBasinID">The catch basin ID.</param>
        /// <param name="inCalculation">if set to <c>true</c> [in calculation].</param>
        /// <param name="auserNotificationList">The auser notification list.</param>
        protected void GetSlotInletSupportData(ref GVFInlet inlet, ISupportElementManager catalogInletElementManager, int catalogInletID, int catchBasinID, bool inCalculation, IList auserNotificationList)
        {
            double inletWidth = (double) catalogInletElementManager.SupportElementField("SlotType_SlotWidth").GetValue(catalogInletID);
            if(inletWidth <= 0)
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasinType_SlotWidthNotGreaterThanZero.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,36228.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            // The slot width is stored as the opening height, which is where the slot calculations
            // read it.
            inlet.OpeningHeight = inletWidth;
            double inletLength = (double) this.CatchBasinElementManager.DomainElementField("Physical_SlotLength", "Physical").GetValue(catchBasinID);
            //The requirement is that this parameter in the ModelingObject must be greater than zero
            if(inletLength <= 0)
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasinType_SlotLengthNotGreaterThanZero.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,
                                                    36229.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            inlet.OpeningLength = inletLength;
        }
    
        /// <summary>
        /// Gets the ditch inlet support data for the ditch inlets.  The calculated values are stored in a GVFInlet object, which gets passed back to this function through a ref parameter.  NOTE: For InRoads projects this support data only really consists of the grate properties because the ditch subtype does not exist in InRoads.
        /// </summary>
        /// <param name="inlet">The inlet.</param>
        /// <param name="catalogInletElementManager">The catalog inlet element manager.  It will either be an instance of GrateInletElementManager, KerbUKInletElementManager, DitchInletElementManager, or GratingUKInletElementManager.</param>
        /// <param name="catalogInletID">The catalog inlet ID.</param>
        /// <param name="catchBasinID">The catch basin ID.</param>
        /// <param name="inCalculation">if set to <c>true</c> [in calculation].</param>
        /// <param name="auserNotificationList">The auser notification list.</param>
        protected void GetDitchInletSupportData(ref GVFInlet inlet, ISupportElementManager catalogInletElementManager, int catalogInletID, int catchBasinID, bool inCalculation, IList auserNotificationList)
        {
            // A ditch inlet reuses the grate fields and checks without change, so its messages
            // carry the grate codes.
            GetGrateInletSupportData(ref inlet, catalogInletElementManager, catalogInletID, catchBasinID, inCalculation, auserNotificationList);
        }
    
        /// <summary>
        /// Gets the grating UK inlet support data for the grating UK inlets.  The calculated values are stored in a GVFInlet object, which gets passed back to this function through a ref parameter.
        /// </summary>
        /// <param name="inlet">The inlet.</param>
        /// <param name="catalogInletElementManager">The catalog inlet element manager.  It will either be an instance of GrateInletElementManager, KerbUKInletElementManager, DitchInletElementManager, or GratingUKInletElementManager.</param>
        /// <param name="catalogInletID">The catalog inlet ID.</param>
        /// <param name="catchBasinID">The catch basin ID.</param>
        /// <param name="inCalculation">if set to <c>true</c> [in calculation].</param>
        /// <param name="auserNotificationList">The auser notification list.</param>
        protected void GetGratingUKInletSupportData(ref GVFInlet inlet, ISupportElementManager catalogInletElementManager, int catalogInletID, int catchBasinID, bool inCalculation, IList auserNotificationList)
        {
            // Grating type is kept as a raw int rather than an enum.
            int gratingType = (int) catalogInletElementManager.SupportElementField("CatchBasinGratingType").GetValue(catalogInletID);
            inlet.GratingType = gratingType;
            double inletWidth = (double) catalogInletElementManager.SupportElementField("GratingUKType_GratingWidth").GetValue(catalogInletID);
            // For UK gratings the size checks only raise warnings, yet during calculation they
            // still throw, the same as the errors.
            if(inletWidth <= 0)
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Warning,MessageKeys.Calculation_Condition_CatchBasinType_GratingWidthNotGreaterThanZero.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,52003.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            inlet.InletWidth = inletWidth;
            double inletLength = (double) catalogInletElementManager.SupportElementField("GratingUKType_GratingLength").GetValue(catalogInletID);
            //The requirement is that this parameter in the ModelingObject must be greater than zero
            if(inletLength <= 0)
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Warning,MessageKeys.Calculation_Condition_CatchBasinType_GratingLengthNotGreaterThanZero.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,52004.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            inlet.InletLength = inletLength;
            // The maintenance factor is a fraction, and both 0 and 1 are accepted.
            double maintenanceFactor = (double) this.CatchBasinElementManager.DomainElementField("Physical_MaintenanceFactor", "Physical").GetValue(catchBasinID);
            //The maintenance factor must be between 0 and 1
            if((maintenanceFactor < 0) || (maintenanceFactor > 1))
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasin_MaintenanceFactorNotValid.ToString(),"HydraulicsValidationSource",
                                                    catchBasinID,52005.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            inlet.GratingMaintenanceFactor = maintenanceFactor;
        }

        /// <summary>
        /// Gets the kerb UK inlet support data for the kerb UK inlets.  The calculated values are stored in a GVFInlet object, which gets passed back to this function through a ref parameter.  Raises error messages for: an angle alpha or beta that is negative or not less than 90, a sum of alpha and beta that is not between 0 and 90, only one of alpha and beta being zero, an opening length that is not greater than zero, and a maintenance factor that is not between 0 and 1.
        /// </summary>
        /// <param name="inlet">The inlet.</param>
        /// <param name="catalogInletElementManager">The catalog inlet element manager.  It will either be an instance of GrateInletElementManager, KerbUKInletElementManager, DitchInletElementManager, or GratingUKInletElementManager.</param>
        /// <param name="catalogInletID">The catalog inlet ID.</param>
        /// <param name="catchBasinID">The catch basin ID.</param>
        /// <param name="inCalculation">if set to <c>true</c> [in calculation].</param>
        /// <param name="auserNotificationList">The auser notification list.</param>
        protected void GetKerbUKInletSupportData(ref GVFInlet inlet, ISupportElementManager catalogInletElementManager, int catalogInletID, int catchBasinID, bool inCalculation, IList auserNotificationList)
        {
            double angleAlpha = (double) catalogInletElementManager.SupportElementField("KerbUK_AngleAlpha").GetValue(catalogInletID);
            if((angleAlpha < 0) || (angleAlpha >= 90))
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasinKerbUK_AngleAlphaHighOrUnderZero.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,52007.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            inlet.AngleAlphaInDegrees = angleAlpha;
            double angleBeta = (double) catalogInletElementManager.SupportElementField("KerbUK_AngleBeta").GetValue(catalogInletID);
            if((angleBeta < 0) || (angleBeta >= 90))
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasinKerbUK_AngleBetaHighOrUnderZero.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,52008.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            inlet.AngleBetaInDegrees = angleBeta;
            // With each angle already limited to 0 up to but not 90, this catches a sum above 90;
            // a sum of exactly 90 is accepted.
            if(((angleAlpha + angleBeta) < 0) || ((angleAlpha + angleBeta) > 90))
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasinKerbUK_SumOfAlphaAndBetaInvalid.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,52009.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            //Alpha and beta must either both be zero or both be greater than zero.
            if((((angleAlpha == 0) && (angleBeta > 0)) || ((angleBeta == 0) && (angleAlpha > 0))))
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasinKerbUK_SumOfAlphaAndBetaInvalid.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,52009.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            // The kerb opening length is read from the curb opening length field and checked
            // against the same rule and code as a curb inlet.
            double inletLength = (double) this.CatchBasinElementManager.DomainElementField("Physical_CurbOpeningLength", "Physical").GetValue(catchBasinID);
            //The requirement is that this parameter in the ModelingObject must be greater than zero
            if(inletLength <= 0)
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasinType_CurbLengthNotGreaterThanZero.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,36238.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            inlet.OpeningLength = inletLength;
            double maintenanceFactor = (double) this.CatchBasinElementManager.DomainElementField("Physical_MaintenanceFactor", "Physical").GetValue(catchBasinID);
            //The maintenance factor must be between 0 and 1
            if((maintenanceFactor < 0) || (maintenanceFactor > 1))
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasin_MaintenanceFactorNotValid.ToString(),"HydraulicsValidationSource",
                                                    catchBasinID,52005.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            inlet.GratingMaintenanceFactor = maintenanceFactor;
        }

        /// <summary>
        /// Gets the curb inlet support data for the curb inlets.  The calculated values are stored in a GVFInlet object, which gets passed back to this function through a ref parameter.  Raises messages for: a negative depression width, a negative local depression, a curb opening height that is not greater than zero, an invalid throat angle, and a curb opening length that is not greater than zero.
        /// </summary>
        /// <param name="inlet">The inlet.</param>
        /// <param name="catalogInletElementManager">The catalog inlet element manager.  It will either be an instance of GrateInletElementManager, KerbUKInletElementManager, DitchInletElementManager, or GratingUKInletElementManager.</param>
        /// <param name="catalogInletID">The catalog inlet ID.</param>
        /// <param name="catchBasinID">The catch basin ID.</param>
        /// <param name="inletLocation">The inlet location.</param>
        /// <param name="inCalculation">if set to <c>true</c> [in calculation].</param>
        /// <param name="auserNotificationList">The auser notification list.</param>
        protected void GetCurbInletSupportData(ref GVFInlet inlet, ISupportElementManager catalogInletElementManager, int catalogInletID, int catchBasinID, InletLocation inletLocation, bool inCalculation, IList auserNotificationList)
        {
            double depressionWidth = (double) catalogInletElementManager.SupportElementField("InletType_DepressionWidth").GetValue(catalogInletID);
            // Zero depression width and zero local depression are valid, since they mean no
            // depression; only negative values are flagged.
            if(depressionWidth < 0)
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasinType_DepressionWidthUnderZero.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,36234.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            inlet.DepressionWidth = depressionWidth;
            double localDepression = (double) catalogInletElementManager.SupportElementField("InletType_LocalDepression").GetValue(catalogInletID);
            if(localDepression < 0)
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasinType_LocalDepressionUnderZero.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,36235.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            inlet.LocalDepression = localDepression;
            double inletHeight = (double) catalogInletElementManager.SupportElementField("InletType_CurbOpeningHeight").GetValue(catalogInletID);
            //The requirement is that this numerical field in the ModelingObject be greater than 0
            if(inletHeight <= 0)
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasinType_CurbHeightUnderZero.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,36236.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            inlet.OpeningHeight = inletHeight;
            double throatAngle = (double) catalogInletElementManager.SupportElementField("InletType_ThroatAngle").GetValue(catalogInletID);
            CurbInletThroatType throatType = (CurbInletThroatType) catalogInletElementManager.SupportElementField("CurbInletThroatType").GetValue(catalogInletID);
            // The throat angle is checked only for throat types other than None and Other.
            if(throatType != CurbInletThroatType.None && throatType != CurbInletThroatType.Other)
            {
                // On grade a negative angle gives a warning that never throws; in sag the range is
                // 0 to 90, which is an error but still does not throw even during calculation.
                if(throatAngle < 0 && inletLocation == InletLocation.OnGrade)
                {
                    IUserNotification userNotification =
                        new CalculationUserNotification(0,NotificationLevel.Warning,MessageKeys.Calculation_Condition_CatchBasinType_ThroatAngleUnderZero.ToString(),
                                                        "HydraulicsValidationSource",catchBasinID,36237.ToString(CultureInfo.InvariantCulture),scenarioId);
                    auserNotificationList.Add(userNotification);
                }
                else if((throatAngle < 0 || throatAngle > 90) && inletLocation == InletLocation.InSag)
                {
                    IUserNotification userNotification =
                        new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasinType_ThroatAngleUnderZero.ToString(),
                                                        "HydraulicsValidationSource",catchBasinID,36237.ToString(CultureInfo.InvariantCulture),scenarioId);
                    auserNotificationList.Add(userNotification);
                }
            }

            // The throat angle is stored whether or not it passed the checks above.
            inlet.ThroatAngle = throatAngle;
            double curbOpeningLength = (double) this.CatchBasinElementManager.DomainElementField("Physical_CurbOpeningLength", "Physical").GetValue(catchBasinID);
            //The requirement is that this parameter in the ModelingObject must be greater than zero
            if(curbOpeningLength <= 0)
            {
                IUserNotification userNotification =
                    new CalculationUserNotification(0,NotificationLevel.Error,MessageKeys.Calculation_Condition_CatchBasinType_CurbLengthNotGreaterThanZero.ToString(),
                                                    "HydraulicsValidationSource",catchBasinID,36238.ToString(CultureInfo.InvariantCulture),scenarioId);
                auserNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);

            }
            inlet.OpeningLength = curbOpeningLength;
        }

        /// <summary>
        /// The final true argument is passed on with the scenario, this data object and the shared
        /// notification list for validation.
        /// </summary>
        public void GetCatchBasinNoCatalogInletsSupported(int nodeId)
        {
            Syrofen.Garvivik.Validation.CatchbasinValidation.ValidateNoCatalogInletsSupported(scenarioId, nodeId, this, userNotificationList, numericFormatterMap, true);
        }
        #region Gutter/Inlet Calculator Methods
        /// <summary>
        /// Returns the captured fraction of localInflow for the inlet and reports the resulting
        /// gutter depth and spread; all four out values start as NaN and are only replaced by what
        /// the calculator leaves in the intercept gutter.
        /// </summary>
        protected double ComputeInletEfficiency(GVFInlet aGVFInlet, double localInflow, out double gutterDepth, out double gutterSpread, out double ditchTopWidth, out double ditchDepth)
        {
            //assigning default values to out parameters in order to compile.
            gutterDepth = double.NaN;
            gutterSpread = double.NaN;
            ditchTopWidth = double.NaN;
            ditchDepth = double.NaN;
            // Each call builds a fresh GVFInletCal from the current scenario's calculation
            // options, so edits to those options take effect on the next call without any cached
            // state to reset.
            GVFInletCal tempInlet = new GVFInletCal(GetGvfCalcOptionsForInletCalcs(true));
            // The inlet calculator writes gutter depth and spread into aGVFInlet.InterceptGutter
            // as a side effect, so the out values below must be read after this call and not
            // before.
            double efficiency = tempInlet.ComputeInletEfficiency(aGVFInlet,localInflow);
            gutterDepth = aGVFInlet.InterceptGutter.GutterDepth;
            gutterSpread = aGVFInlet.InterceptGutter.GutterSpread;
            // Ditch depth and top width reuse the gutter depth and spread, so callers that treat
            // the inlet as a ditch read the same numbers under ditch names.
            ditchDepth = aGVFInlet.InterceptGutter.GutterDepth; //for consistency with a Ditch object.
            ditchTopWidth = aGVFInlet.InterceptGutter.GutterSpread; //for consistency with a Ditch object.
            return efficiency;
        }

        /// <summary>
        /// Copies the five grating parameters into calcOptions only when exactly five rows exist;
        /// with any other count the P to T values stay as a new GVFCalOptions leaves them.
        /// </summary>
        private void ReadGratingInletParameters(GVFCalOptions calcOptions, bool isValidating)
        {
            IScenario anObject = (IScenario) DomainDataSet.ScenarioManager.Element(scenarioId);
            int activeIxsalioProductEngine = anObject.CalculationOptionsID("IxsalioProductEngine");

            IField gratingParametersUKField = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("GratingParametersUK");
            IField gratingParametersUKCountField = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("GratingParametersUKCount");
            
            ArrayList gratingParameterUKArray = new ArrayList();
            ICollectionFieldListManager gratingParametersUKManager =  (ICollectionFieldListManager)gratingParametersUKField.GetValue(activeIxsalioProductEngine);
            IField gratingParametersUKGratingTypeField = gratingParametersUKManager.Field("GratingParametersUK_GratingType");
            //
            IField gratingParametersUKGratingParameterField = gratingParametersUKManager.Field("GratingParametersUK_GratingParameter");
            int gratingParametersUKCount = (int)gratingParametersUKCountField.GetValue(activeIxsalioProductEngine);
            //
            IDictionary gratingParameterUKGratingTypeFieldValues = gratingParametersUKGratingTypeField.GetValues();
            IDictionary gratingParameterUKGratingParameterFieldValues = gratingParametersUKGratingParameterField.GetValues();
            //
            string gratingParametersUK = TextManager.Current["GratingParametersUK"];
            string gratingParametersUK_Type = TextManager.Current["GratingParametersUK_GratingType"];
            string gratingParametersUK_Parameter = TextManager.Current["GratingParametersUK_GratingParameter"];
            //
            if(gratingParametersUKCount == 5)
            { 
                // Rows are read by their index keys 0 to 4 and mapped in order to the P, Q, R, S
                // and T values, so the row order in the calculation options decides which grating
                // type gets which parameter.
                double p = (double)gratingParameterUKGratingParameterFieldValues[0];
                calcOptions.GratingTypePValue = p;
                p = (double)gratingParameterUKGratingParameterFieldValues[1];
                calcOptions.GratingTypeQValue = p;
                p = (double)gratingParameterUKGratingParameterFieldValues[2];
                calcOptions.GratingTypeRValue = p;
                p = (double)gratingParameterUKGratingParameterFieldValues[3];
                calcOptions.GratingTypeSValue = p;
                p = (double)gratingParameterUKGratingParameterFieldValues[4];
                calcOptions.GratingTypeTValue = p;
            }
            
        }


        /// <summary>
        /// Builds the inlet calculation options from the active engine options of the current
        /// scenario; the grating parameters are read last so they land on the same options object
        /// that is returned.
        /// </summary>
        private GVFCalOptions GetGvfCalcOptionsForInletCalcs(bool inCalculation)
        {
            GVFCalOptions calcOptions = new GVFCalOptions();

            IScenario anObject = (IScenario) DomainDataSet.ScenarioManager.Element(scenarioId);
            int activeIxsalioProductEngine = anObject.CalculationOptionsID("IxsalioProductEngine");
            IField negelectGutterCrossSlopeForSideFlow = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("NeglectGutterCrossSlopeForSideFlow");
            IField gvfEngine_NeglectSideFlowField = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("GVFEngine_NeglectSideFlow");
            IField activeCombinationInletSag = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("ActiveCombinationInletSag");
            IField activeCombinationInletGrade = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("ActiveCombinationInletGrade");
            //
            bool gvfEngine_NeglectSideFlow = (bool)gvfEngine_NeglectSideFlowField.GetValue(activeIxsalioProductEngine);
            // Neglecting side flow in the engine switches grate flow off entirely; otherwise the
            // calculator's default grate flow handling applies.
            if(gvfEngine_NeglectSideFlow)
                calcOptions.GrateFlowOption = GrateFlowOption.Off;
            else
                calcOptions.GrateFlowOption = GrateFlowOption.Default;
            //
            bool neglectGutterCrossSlopeForSideFlow = (bool)negelectGutterCrossSlopeForSideFlow.GetValue(activeIxsalioProductEngine);            
            ActiveCombinationInletSagEnum actSagInletOption = (ActiveCombinationInletSagEnum)activeCombinationInletSag.GetValue(activeIxsalioProductEngine);
            ActiveCombinationInletGradeEnum actGradeInletOption = (ActiveCombinationInletGradeEnum)activeCombinationInletGrade.GetValue(activeIxsalioProductEngine);
            // Any enum value not listed leaves the sag combination option at the default set by
            // the GVFCalOptions constructor.
            switch(actSagInletOption)
            {
                case ActiveCombinationInletSagEnum.UseCombinationInletCalculationOption:
                    calcOptions.CombInletSagOption = CombinationCalculationOption.Default;
                    break;
                case ActiveCombinationInletSagEnum.CurbInletCalculationOption:
                    calcOptions.CombInletSagOption = CombinationCalculationOption.CurbInlet;
                    break;
                case ActiveCombinationInletSagEnum.GrateInletCalculationOption:
                    calcOptions.CombInletSagOption = CombinationCalculationOption.GrateInlet;
                    break;
                default:
                    break;
            }
            // As with the sag option, an unlisted value leaves the grade combination option at its
            // constructor default.
            switch(actGradeInletOption)
            {
                case ActiveCombinationInletGradeEnum.UseCombinationInletCalculationOption:
                    calcOptions.CombInletGradeOption = CombinationCalculationOption.Default;
                    break;
                case ActiveCombinationInletGradeEnum.CurbInletCalculationOption:
                    calcOptions.CombInletGradeOption = CombinationCalculationOption.CurbInlet;

                    break;
                case ActiveCombinationInletGradeEnum.GrateInletCalculationOption:
                    calcOptions.CombInletGradeOption = CombinationCalculationOption.GrateInlet;
                    break;
                default:
                    break;
            }

            // The validating flag is the inverse of inCalculation, so a call during calculation
            // reads the grating parameters in non-validating mode.
            ReadGratingInletParameters(calcOptions, !inCalculation);
            return calcOptions;
        }

        /// <summary>
        /// Computes the gutter spread, gutter depth and flow area of an on grade inlet and stores the spread and depth in the intercept gutter.
        /// </summary>
        /// <param name="aInlet">A inlet.</param>
        /// <param name="aGutterSection">A gutter section.</param>
        private void GutterCalculation(ref GVFInlet aInlet, ref ConventionalGutterSection aGutterSection)
        {
            double gutterSpread = 0;
            double gutterDepth = 0;
            // Only on grade inlets get a computed spread and depth; for any other location both
            // are written back as zero, and the gutter section's flow area and depth stay unset.
            if(aInlet.InletLoc == InletLoc.OnGrade)
            {
                double roadCrossSlope = aInlet.InterceptGutter.RoadCrossSlope; // dimensionless
                double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope; // dimensionless
                double gutterLongSlope = aInlet.InterceptGutter.GutterLongSlope; // dimensionless
                double gutterWidth = aInlet.InterceptGutter.GutterWidth; // ft
                double gutterManning = aInlet.InterceptGutter.GutterManning; // dimensionless
                double flowDischarge = aGutterSection.FlowDischarge;
                // Spread must be found first because depth, and then flow area, are derived from
                // it; reordering these three calls would feed zeros into the later ones.
                gutterSpread = aGutterSection.CalculateSpread(gutterWidth, roadCrossSlope, gutterCrossSlope, gutterManning, flowDischarge, gutterLongSlope);
                gutterDepth = aGutterSection.CalculateGutterDepth(gutterSpread, gutterWidth, roadCrossSlope, gutterCrossSlope);
                aGutterSection.FlowArea = aGutterSection.CalculateFlowArea(gutterDepth, gutterSpread, gutterWidth, roadCrossSlope, gutterCrossSlope);
                aGutterSection.FlowDepth = gutterDepth;
            }
            // The intercept gutter is always overwritten, even with zeros, so stale values from an
            // earlier inflow never survive this call.
            aInlet.InterceptGutter.GutterDepth = gutterDepth;
            aInlet.InterceptGutter.GutterSpread = gutterSpread;
        }

        /// <summary>
        /// Calculates the efficiency of an on grade grate inlet from its frontal flow, side flow and grate flow ratios.
        /// </summary>
        /// <param name="aInlet">A inlet.</param>
        /// <param name="inflow">The inflow.</param>
        private double getGradeGrateEfficiency(ref GVFInlet aInlet, double inflow)
        {
            double Q_2RatioFrontalFlow; //E_ for grade grate on grade
            double Q_3RatioSideflow; // E_ for grade grate on grade
            //
            
            GrateInletOnGrade aGrateInletOnGradeCalcs = new GrateInletOnGrade();
            ConventionalGutterSection aGutterSection = new ConventionalGutterSection(); //represents the gutter object received in messages like: Ua_002, Ua_003, etc
            aGutterSection.FlowDischarge = inflow; // dimensionless
            double theOutsideCrossSlope = aInlet.InterceptGutter.RoadCrossSlope; // dimensionless - ZX
            double gutterLongSlope = aInlet.InterceptGutter.GutterLongSlope; // dimensionless
            double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope; // dimensionless - ZW
            double gutterWidth = aInlet.InterceptGutter.GutterWidth; // ft
            double combinedWidth = aInlet.InletWidth; // ft
            double depressionWidth = aInlet.DepressionWidth; // ft
            double grateInletLength = aInlet.InletLength; // ft
            // The clogging factor is scaled by ComparisonSmallValue before it shortens the grate,
            // so the active length falls linearly as clogging rises.
            double activeGrateInletLength = grateInletLength*(1.0 - ComparisonSmallValue*aInlet.CloggingFactor); // ft
            //
            //Calculate Outflow From Grate Inlet Use Splash Over Hydraulic Characteristics
            //
            double criticalOperatingVelocity = aGrateInletOnGradeCalcs.CalculateSplashOverVelocity(aInlet.grateType, activeGrateInletLength);

            //
            GutterCalculation(ref aInlet, ref aGutterSection);
            //
            double flowVelocity = (inflow/aGutterSection.FlowArea);
            //
            Q_2RatioFrontalFlow = aGrateInletOnGradeCalcs.CalculateFrontalFlowRatio(flowVelocity, criticalOperatingVelocity); 
            Q_3RatioSideflow = aGrateInletOnGradeCalcs.CalculateSideFlowRatio(GetNeglectGutterCrossSlopeForSideFlowCalcOption(), flowVelocity, theOutsideCrossSlope, gutterCrossSlope, activeGrateInletLength, combinedWidth, gutterWidth);
            // The grate flow ratio reads spread and depth from the intercept gutter, so it relies
            // on GutterCalculation having written them for the current inflow.
            double gratingRatioOfGrateFlowToTotalGutterFlow = aGrateInletOnGradeCalcs.CalculateGrateFlowRatio(combinedWidth, gutterWidth, depressionWidth,
                                                                                                  gutterCrossSlope, theOutsideCrossSlope,
                                                                                                  aInlet.InterceptGutter.GutterSpread,
                                                                                                  aInlet.InterceptGutter.GutterDepth);


            double efficiency = aGrateInletOnGradeCalcs.CalculateEfficiency(Q_2RatioFrontalFlow, Q_3RatioSideflow,
                                                                            gratingRatioOfGrateFlowToTotalGutterFlow,
                                                                            GetGrateFlowCalcOption());
            return efficiency;
        }

        /// <summary>
        /// For a sag grate the returned efficiency is always 1; the work here only sets the ponded
        /// depth and spread in the intercept gutter.
        /// </summary>
        private double getSagGrateEfficiency(ref GVFInlet aInlet, double inflow)
        {
            GrateInletInSag aGrateInletInSagCalcs = new GrateInletInSag();
            ConventionalGutterSection aGutterSection = new ConventionalGutterSection(); //represents the gutter object received in messages like: Ua_002, Ua_003, etc
            aGutterSection.FlowDischarge = inflow; // dimensionless
            //
            double theOutsideCrossSlope = aInlet.InterceptGutter.RoadCrossSlope; // dimensionless - ZX
            double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope; // dimensionless - ZW
            //figure out grateInlet dimensions if this is assigned to a grate inlet
            double combinedWidth = aInlet.InletWidth; // ft
            double activeGrateInletLength = aInlet.InletLength; // ft            
            //
            double efficiency;
            double e0;
            // A grate with zero or negative width or length gets NaN depth and spread instead of a
            // computed value, which keeps the depth formulas from running on a grate with no
            // opening.
            if((activeGrateInletLength > 0) && (combinedWidth > 0))
            {
                double newQ = inflow; //cfs
                // Unlike the grade case this stays a scaled clogging fraction rather than a
                // shortened length, and it is passed as such to the perimeter calculation.
                double activeGrateInletLengthClogged = ComparisonSmallValue*aInlet.CloggingFactor; // dimensionless
                double localDepression = aInlet.LocalDepression; // ft
                double depressionWidth = aInlet.DepressionWidth; // ft

                // Width times length scaled by 0.9 stands in as the coefficient; for a 2 ft by 3
                // ft grate it is 0.9*2*3 = 5.4.
                double weir_coefficient = 0.9*combinedWidth*activeGrateInletLength; // dimensionless, this is the weir coefficient in Chezy's formula
                double lengthOfGrateTransverseToFlow = activeGrateInletLength; // ft

                double grateHeight = aGrateInletInSagCalcs.CalculateHeightAcrossGrate(combinedWidth, theOutsideCrossSlope, gutterCrossSlope,
                                                                               aInlet.InterceptGutter.GutterWidth, localDepression,
                                                                               depressionWidth);
                //ft
                double activeGratePerimeter = aGrateInletInSagCalcs.CalculateActiveGratePerimeter(
                    activeGrateInletLengthClogged, activeGrateInletLength, combinedWidth); // ft

                // Depth comes from the inflow and the grate's geometry, and the spread is then
                // derived from that depth, so the two calls must stay in this order.
                double gutterDepth = aGrateInletInSagCalcs.CalculateDepth(newQ, weir_coefficient, localDepression,
                                                                   combinedWidth, grateHeight, activeGratePerimeter,
                                                                   lengthOfGrateTransverseToFlow);

                //
                double spread = aGrateInletInSagCalcs.CalculateSpreadUsingDepth(gutterDepth,
                                                                                aInlet.LocalDepression,
                                                                                depressionWidth,
                                                                                aInlet.InterceptGutter.GutterWidth,
                                                                                gutterCrossSlope, theOutsideCrossSlope);
                //
                aInlet.InterceptGutter.GutterSpread = spread;
                aInlet.InterceptGutter.GutterDepth = gutterDepth;
            }
            else
            {
                aInlet.InterceptGutter.GutterSpread = double.NaN;
                aInlet.InterceptGutter.GutterDepth = double.NaN;
            }
            //
            e0 = 1; //dimensionless
            efficiency = e0;
            //
            return efficiency;
        }

        /// <summary>
        /// Efficiency for an on grade curb opening comes from the ratio of opening length to the
        /// length needed to capture all the gutter flow.
        /// </summary>
        private double getGradeCurbEfficiency(ref GVFInlet aInlet, double inflow)
        {
            CurbInletOnGrade aCurbInletOnGradeCalcs = new CurbInletOnGrade();
            ConventionalGutterSection aGutterSection = new ConventionalGutterSection(); //represents the gutter object received in messages like: Ua_002, Ua_003, etc
            aGutterSection.FlowDischarge = inflow; // dimensionless
            //
            double theOutsideCrossSlope = aInlet.InterceptGutter.RoadCrossSlope; // dimensionless - ZX
            double gutterLongSlope = aInlet.InterceptGutter.GutterLongSlope; // dimensionless
            double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope; // dimensionless - ZW
            //
            double gutterWidth = aInlet.InterceptGutter.GutterWidth; // ft
            double gutterManningsCoeff = aInlet.InterceptGutter.GutterManning; // dimensionless
            //
            bool isGutterDepressedBool = aInlet.InterceptGutter.IsGutterDepressed;
            double depressionWidth = aInlet.DepressionWidth; // ft                        
            double localDepression = aInlet.LocalDepression; // ft
            //the gutter depression is only calculated if the gutter is depressed.
            if(isGutterDepressedBool && gutterWidth > 0 && aGutterSection != null)
            {
                aInlet.InterceptGutter.GutterDepressionCalculated = aGutterSection.CalculateGutterDepression(gutterCrossSlope, theOutsideCrossSlope, gutterWidth);        
            }
            double inletLength = aInlet.OpeningLength; // ft
            double equivalentCrossSlope;
            double curbInterceptionLength;
            double efficiency;
            //
            GutterCalculation(ref aInlet, ref aGutterSection);

            double gutterSpreadDistance = aInlet.InterceptGutter.GutterSpread; // ft
            //
            equivalentCrossSlope =
                aCurbInletOnGradeCalcs.CalculateEquivalentCrossSlope(gutterWidth, theOutsideCrossSlope,
                                                                     gutterCrossSlope,
                                                                     aInlet.InterceptGutter.GutterDepressionCalculated,
                                                                     localDepression,
                                                                     depressionWidth, gutterSpreadDistance);
            //
            curbInterceptionLength = aCurbInletOnGradeCalcs.CalculateTotalInterceptionLength(
                inflow, gutterLongSlope, gutterManningsCoeff, equivalentCrossSlope); //ft
            //
            double lengthFactor = aCurbInletOnGradeCalcs.CalculateLengthFactor(inletLength, curbInterceptionLength);

            //
            efficiency = aCurbInletOnGradeCalcs.CalculateEfficiency(lengthFactor);
            //
            return efficiency;
        }

        #endregion
        #endregion

    }
}
