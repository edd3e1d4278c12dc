using System;
using System.Collections;
using System.Globalization;

using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Garvivik.Validation
{
	public class CalculationOptionValidation:ValidaterBase
	{
		public static double CalculationTerminateTime = 0;
		/// <summary>
		/// Constructor for the calculation options validation routine.
		/// </summary>
		/// <param name="calcOptions">The CalcOptions to validate</param>
		/// <param name="userNotificationMan">The UserNotificationManager on which to add notifications. </param>
		public CalculationOptionValidation(
			int scenarioId,
			ICalculationOptions calcOptions, 
			IUserNotificationManager userNotificationMan, 
			IDictionary numericFormatterMap,
			bool inCalculation
		):base(userNotificationMan, numericFormatterMap)
		{
			{
				//Assign to member objects
				this.scenarioId = scenarioId;
				this.calcOptions = calcOptions;
				calcOptionsId = calcOptions.Id;

				// The notification list must be set up before any Validate call adds to it.
				InitializeNotifications(10);
			}// End of Initialize member objects
			// When true, errors throw ValidationException after being recorded. When false, every
			// check runs and only the notifications are collected.
			this.inCalculation = inCalculation;
		} // End of constructor for the calculation options validation routine.
		
		/// <summary>
		/// Validation must conform to physical limitations of the real world (e.g. Time cannot be negative).
		/// </summary>
		public override void Validate()
		{
			//Validate Terminate Time
			IField terminateTimeIField = calcOptions.CalculationOptionsField("EpsType_Duration");
			((IUnitizedField)terminateTimeIField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds; //Converts the IField to seconds for calculations
			// Stored in a static field, so the last value validated is what every instance and
			// caller sees, including one that validates a different scenario. It is set before the
			// check, so a duration that fails still overwrites it.
			double terminateTime = (double)terminateTimeIField.GetValue(calcOptionsId);
			CalculationTerminateTime = terminateTime;
			ValidateTerminateTime (terminateTime, UserNotifications);

            //Validate CalculationTimestep
			IField calculationTimeStepIField = calcOptions.CalculationOptionsField("CivilStormDynamicEngine_CalcTimeStep");
			((IUnitizedField)calculationTimeStepIField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds; //Converts the IField to seconds for calculations
			double calculationTimeStep = (double)calculationTimeStepIField.GetValue(calcOptionsId);
			ValidateCalculationTimeStep (calculationTimeStep, UserNotifications);

			//Validate PlottingTimeStep
			IField plottingTimeStepIField = calcOptions.CalculationOptionsField("CivilStormDynamicEngine_OutputIncrement");
			((IUnitizedField)plottingTimeStepIField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds; //Converts the IField to seconds for calculations
			double plottingTimeStep = (double)plottingTimeStepIField.GetValue(calcOptionsId); 
			// The calculation step is passed along because the output step is also checked against
			// it. A zero calculation step that failed above still reaches this call when not in a
			// calculation.
			ValidatePlottingTimeStep (calculationTimeStep, plottingTimeStep, UserNotifications);

			//Validate CalculationDistance
			IField calculationDistanceField = calcOptions.CalculationOptionsField("FloodwaveOptionsType_ComputationDistance");
			((IUnitizedField)calculationDistanceField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet; //Converts the IField to feet for calculations
			double calculationDistance = (double)calculationDistanceField.GetValue(calcOptionsId);
			ValidateComputationDistance (calculationDistance, UserNotifications);
			
			// This field has no working unit set, so the value is taken as stored. A negative
			// value is an error, and 0 up to but not including 1 gives only a warning. For
			// example, 0.5 warns and 1.0 passes.
			double lpiCoeff = (double)calcOptions.CalculationOptionsField("FloodwaveOptionsType_LPICoefficient").GetValue(calcOptionsId);
			ValidateLPICoefficient(lpiCoeff, UserNotifications);

			//Validate WarmStartTime
			EngineStartTypeEnum startType = (EngineStartTypeEnum)calcOptions.CalculationOptionsField("StartType").GetValue(calcOptionsId);
			// Warm-up time is read and checked only for this start type, so a bad stored value is
			// ignored under any other start type.
			if(startType == EngineStartTypeEnum.WarmUpTime)
			{
				IField warmStartTimeField = calcOptions.CalculationOptionsField("WarmStartType_WarmUpTime");
				((IUnitizedField)warmStartTimeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds; //Converts the IField to seconds for calculations
				double warmStartTime = (double)warmStartTimeField.GetValue(calcOptionsId);
				ValidateWarmUpTime(warmStartTime, UserNotifications);
			} 

			//Validate Friction Loss Method other attributes
			ValidateFrictionLossMethod();

			// Virtual Flow Depth
			double virtualFlowDepth = ( double )calcOptions.CalculationOptionsField("CivilStormDynamicEngine_VirtualFlowDepth").GetValue(calcOptionsId);
			ValidateVirtualFlowDepth(virtualFlowDepth, UserNotifications);

			//Send notifications to the manager.
			if(UserNotifications.Count > 0) UserNotificationManager.AddRange(UserNotifications);
		} // End Validate;
		 
		/// <summary>
		/// This hook runs after the time, distance and coefficient checks but before the flow depth
		/// check. An override that throws therefore stops the flow depth check and the hand-off to
		/// the manager.
		/// </summary>
		protected virtual void ValidateFrictionLossMethod()
		{
			//This method intentionally left blank to be overridden by an instantiated class.
		} // End ValidateFrictionLoss

		/// <param name="terminateTime">in seconds</param>
		/// <param name="notificationList">a list of all the validation notifications</param>
		public void ValidateTerminateTime(double terminateTime, IList notificationList)
		{
			//Check to see if terminateTime is effectively zero.  Could happen due to round-off error.
			if(terminateTime < 0.001) 
			{
				IUserNotification notification = new CalculationUserNotification(
					0,
					NotificationLevel.Error,
					MessageKeys.DynamicCalculations_Validation_TerminateTimeLessThan0.ToString(),
					"HydraulicsValidationSource",
					calcOptionsId,
					36209.ToString(CultureInfo.InvariantCulture),
					scenarioId);
				// The notification is added before any throw, so the list holds the error even
				// when the exception ends validation.
				notificationList.Add(notification);

				//Throw an exception so that when this method is called by the Engine, the expcetion can be caught and handled 
				//by the Engine. No exception thrown when called from DGNBuilder
				if(inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}

		} // End ValidateTerminateTime

		/// <param name="calculationTimeStep">in Seconds</param>
		/// <param name="notificationList">a list of all the validation notifications</param>
		public void ValidateCalculationTimeStep(double calculationTimeStep, IList notificationList)
		{
			// SmallValue is 0.0001 s, so zero and negative steps both fail, and so does a tiny
			// positive step such as 0.00005 s.
			if(calculationTimeStep < SmallValue) //Check to see if calculationTimeStep is zero.  Could happen due to round-off error.
			{
				IUserNotification notification = new CalculationUserNotification(
					0,
					NotificationLevel.Error,
					MessageKeys.DynamicCalculations_Validation_TimestepLessThan0.ToString(),
					"HydraulicsValidationSource",
					calcOptionsId,
					36210.ToString(CultureInfo.InvariantCulture),
					scenarioId);
				notificationList.Add(notification);

				//Throw an exception so that when this method is called by the Engine, the expcetion can be caught and handled 
				//by the Engine. No exception thrown when called from DGNBuilder
				if(inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}
		} // End ValidateCalculationTimeStep

		/// <summary>
		/// Validate the Active Scenario Ref
		/// </summary>
		public void ValidateActiveScenarioReference(IList notificationList)
		{
			// This checks that the options record still exists in its manager. The notification is
			// keyed to the scenario id rather than the options id.
			if(!calcOptions.Manager.Exists(calcOptionsId))
			{
				IUserNotification notification = new CalculationUserNotification(
					0,
					NotificationLevel.Error,
					MessageKeys.DynamicCalculations_Validation_ActiveScenarioDoesNotExist.ToString(),
					"PreCalculationSource",
					scenarioId,
					36216.ToString(CultureInfo.InvariantCulture),
					scenarioId);
				notificationList.Add(notification);

				//Throw an exception so that when this method is called by the Engine, the expcetion can be caught and handled 
				//by the Engine. No exception thrown when called from DGNBuilder
				if(inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}
		}

		/// <summary>
		/// Validate the plotting time step. (Time step in between computation)
		/// </summary>
		/// <param name="calculationTimeStep">the time step in which calculations will be completed.</param>
		/// <param name="plottingTimeStep">should be the same as calculationTimeStep</param>
		/// <param name="notificationList">the list to add as user notifications.</param>
		public void ValidatePlottingTimeStep(double calculationTimeStep, double plottingTimeStep, IList notificationList)
		{
			//Check to see if plottingTimeStep is effectively zero.  Could happen due to round-off error.
			if(plottingTimeStep < SmallValue) 
			{
				IUserNotification notification = new CalculationUserNotification(
					0,
					NotificationLevel.Error,
					MessageKeys.DynamicCalculations_Validation_PlottingTimestepLessThan0.ToString(),
					"HydraulicsValidationSource",
					calcOptionsId,
					36213.ToString(CultureInfo.InvariantCulture),
					scenarioId);
				notificationList.Add(notification);
				
				//Throw an exception so that when this method is called by the Engine, the expcetion can be caught and handled 
				//by the Engine. No exception thrown when called from DGNBuilder
				if(inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}

			//Check to see if plottingTimeStep is  smaller than calculationTimeStep
			//Only compare to the thousandths 0.001
			if(plottingTimeStep < (calculationTimeStep - 0.001)) 
			{
				IUserNotification notification = new CalculationUserNotification(
					0,
					NotificationLevel.Warning,
					MessageKeys.DynamicCalculations_Validation_PlottingTimestepLessThanCalculationTimestep.ToString(),
					"HydraulicsValidationSource",
					calcOptionsId,
					36211.ToString(CultureInfo.InvariantCulture),
					scenarioId);
				notificationList.Add(notification);
			}

			// This check relies on the library's static state, which is set elsewhere. Its
			// notification is added as is, so it carries that library's own level and handle
			// rather than this scenario's.
			if( SimulationDurationLibrary.HasOutputIncrementValidation )
			{
				notificationList.Add(
					SimulationDurationLibrary.OutputIncrementUserNotification
					);
			}
		} // End ValidatePlottingTimeStep

		/// <summary>
		/// Validation for Calculation Distance
		/// </summary>
		/// <param name="computationDistance">the calculated computation distance.  Should be greater than 0</param>
		/// <param name="notificationList">the list to add as user notifications.</param>
		public void ValidateComputationDistance(double computationDistance, IList notificationList)
		{
			// The distance has already been converted to feet, so 0.01 means a hundredth of a
			// foot. Anything shorter, or zero, is treated as an error.
			if(computationDistance < 0.01) 
			{
				IUserNotification notification = new CalculationUserNotification(
					0,
					NotificationLevel.Error,
					MessageKeys.DynamicCalculations_Validation_ComputationDistanceLessThan0.ToString(),
					"HydraulicsValidationSource",
					calcOptionsId,
					36212.ToString(CultureInfo.InvariantCulture),
					scenarioId);
				notificationList.Add(notification);

				//Throw an exception so that when this method is called by the Engine, the expcetion can be caught and handled 
				//by the Engine. No exception thrown when called from DGNBuilder
				if(inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}
		} // End ValidateComputationDistance

		/// <summary>
		/// Validation for WarmUpTime.
		/// </summary>
		/// <param name="warmUpTime">seconds</param>
		/// <param name="notificationList">the list to add as user notifications.</param>
		public void ValidateWarmUpTime(double warmUpTime, IList notificationList)
		{
			// The tolerance lets values such as -0.00005 s pass as zero. Only a clearly negative
			// warm-up time gives a warning, and it never stops the calculation.
			if(warmUpTime < -0.0001) // Validation conforming to physical reality.
			{
				IUserNotification notification = new CalculationUserNotification(
					0,
					NotificationLevel.Warning,
					MessageKeys.DynamicCalculations_Validation_WarmStartTimeLessThan0.ToString(),
					"HydraulicsValidationSource",
					calcOptionsId,
					String.Empty,//This is a general warning that applies to the project, so no handle is needed.
					scenarioId,
					new object[] { warmUpTime },
					new Unit[] { Unit.Hours },
					new string[] { DataValidation.FormatterNamed("WarmStartType_WarmUpTime", NumericFormatterMap)  },
					-1);
				notificationList.Add(notification);
			}//End validation conforming to physical reality.
		} // End ValidateWarmUpTime

		/// <summary>
		/// Validation for LPI Coefficient
		/// </summary>
		/// <param name="lpiCoeff">the LPI Coefficient.  Should be greater than 0</param>
		/// <param name="notificationList">the list to add as user notifications.</param>
		public void ValidateLPICoefficient(double lpiCoeff, IList notificationList)
		{
			// Zero falls through to the warning branch, not the error branch.
			if( lpiCoeff < 0.00 )
			{
				IUserNotification notification = new CalculationUserNotification(
					0,
					NotificationLevel.Error,
					MessageKeys.DynamicCalculations_Validation_LPICoeffecientLessThanZero.ToString(),
					"HydraulicsValidationSource",
					calcOptionsId,
					string.Empty,
					scenarioId
					);
				notificationList.Add(notification);

				//Throw an exception so that when this method is called by the Engine, the expcetion can be caught and handled 
				//by the Engine. No exception thrown when called from DGNBuilder
				if(inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}
			else if( lpiCoeff < 1.00 )
			{
				IUserNotification notification = new CalculationUserNotification(
					0,
					NotificationLevel.Warning,
					MessageKeys.DynamicCalculations_Validation_LPICoeffecientLessThanOne.ToString(),
					"HydraulicsValidationSource",
					calcOptionsId,
					string.Empty,
					scenarioId
					);
				notificationList.Add(notification);
			}
		} // End ValidateLPICoeffecient

		public void ValidateKinematicViscosity(double kinematicViscosity, IList notificationList)
		{
			//If the viscosity is effecteively negative i.e. cannot conform to physical reality.
			if(kinematicViscosity < VerySmallValue ) 
			{
				IUserNotification notification = new CalculationUserNotification(
					0,
					NotificationLevel.Error,
					MessageKeys.DynamicCalculations_Validation_KinematicViscosityLessThanOrEqualTo0.ToString(),
					"HydraulicsValidationSource",
					calcOptionsId,
					string.Empty,//This is a general warning that applies to the project, so no handle is needed.
					scenarioId,
					new object[] { kinematicViscosity },
					new Unit[] { Unit.SquareFeetPerSecond },
					new string[] { DataValidation.FormatterNamed("DarcyWeisbachType_KinematicViscosity", NumericFormatterMap)  },
					-1);
				notificationList.Add(notification);

				//Throw an exception so that when this method is called by the Engine, the expcetion can be caught and handled 
				//by the Engine. No exception thrown when called from DGNBuilder
				if(inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}//End If the viscosity is not zero.
		} // End ValidateKinematicViscosity

		/// <summary>
		/// There are three bands. Below 0 is an error. From 0 up to but not including 0.0001 is a
		/// warning that the depth is effectively zero. Above 0.5 is a high-depth warning. Values
		/// from 0.0001 to 0.5 pass. No unit is set for this field, so the limits apply to the
		/// stored value.
		/// </summary>
		public void ValidateVirtualFlowDepth(double virtualFlowDepth, IList notificationList)
		{
			// Issue error if less than 0.
			// Issue warning if between 0 and small value, and notification if greater than 0.5
			if( virtualFlowDepth < 0.00 )
			{
				IUserNotification notification = new CalculationUserNotification(
					0,
					NotificationLevel.Error,
					MessageKeys.DynamicCalculations_Validation_VirtualFlowDepthError.ToString(),
					"HydraulicsValidationSource",
					calcOptionsId,
					string.Empty,
					scenarioId
					);
				notificationList.Add(notification);

				//Throw an exception so that when this method is called by the Engine, the expcetion can be caught and handled 
				//by the Engine. No exception thrown when called from DGNBuilder
				if(inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}
			else if( virtualFlowDepth < SmallValue )
			{
				IUserNotification notification = new CalculationUserNotification(
					0,
					NotificationLevel.Warning,
					MessageKeys.DynamicCalculations_Validation_VirtualFlowDepthZeroWarning.ToString(),
					"HydraulicsValidationSource",
					calcOptionsId,
					string.Empty,
					scenarioId
					);
				notificationList.Add(notification);
			}
			else if( virtualFlowDepth > 0.5 )
			{
				IUserNotification notification = new CalculationUserNotification(
					0,
					NotificationLevel.Warning,
					MessageKeys.DynamicCalculations_Validation_VirtualFlowDepthHighWarning.ToString(),
					"HydraulicsValidationSource",
					calcOptionsId,
					string.Empty,
					scenarioId
					);
				notificationList.Add(notification);
			}
		} // End ValidateVirtualFlowDepth

		/// <summary>
		/// The calcluation options as stored in the repository.
		/// </summary>
		protected ICalculationOptions calcOptions;
		/// <summary>
		/// The reference to the calculation options to validate.
		/// </summary>
		protected int calcOptionsId;
		/// <summary>
		/// inCalculation.
		/// </summary>
		private bool inCalculation;
		/// <summary>
		/// The ScenarioId.
		/// </summary>
		private int scenarioId;
		/// <summary>
		/// A small value.
		/// </summary>
		private const double SmallValue = 0.0001;
		/// <summary>
		/// A very small value.
		/// </summary>
		private const double VerySmallValue = 0.000000001;
	} // End class CalculationOptionValidation
} // End namespace Syrofen.Garvivik.Validation
