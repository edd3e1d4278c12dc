using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Units;
using Syrofen.SewerGEMS.Calculations.Validation;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;

namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
	/// <summary>
	/// Summary description for ConduitInfiltrationData.
	/// </summary>
	public class ConduitInfiltrationData : ElementInputDataBase, IDisposable
	{
		#region Fields
		private IxsalioConduitElementManager ixsalioConduitMan;
		/// <summary>
		/// Filled lazily on first use by the InfiltrationLoadTypes property.
		/// </summary>
		private IHmIDToObjectDictionary infiltrationLoadTypes;
		private IField dryLoad_InfiltrationFlowField;
		private ConduitInfiltrationValidation infilValidate;
		#endregion Fields

		#region Constructor
		public ConduitInfiltrationData(int scenarioId, DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, 
			InputData inputData, System.Collections.IList userNotificationList, System.Collections.IDictionary numericFormatterMap, bool validateDetailedData) :
			base(scenarioId, networkinput, supportinput, inputData, userNotificationList, numericFormatterMap, validateDetailedData)
		{
			IxsalioDomainDataSet ixsalioDataSet = (IxsalioDomainDataSet) NetworkInput.DomainDataSet;
			ixsalioConduitMan = (IxsalioConduitElementManager) ixsalioDataSet.ConduitElementManager;
		}
		#endregion Constructor

		#region Methods
		public InfiltrationLoadTypeEnum GetInfiltrationLoadType(int conduitId)
		{
			// Throws if the conduit has no entry or its value is not the enum type.
			return (InfiltrationLoadTypeEnum)InfiltrationLoadTypes[conduitId];
		}

		/// <summary>
		/// Get the InfiltrationRatePerLoadingUnit.
		/// </summary>
		/// <param name="conduitId"></param>
		/// <returns></returns>
		public Double GetInfiltrationRatePerLoadingUnit(int conduitId)
		{
			IField infiltrationRatePerLoadingUnitField = ixsalioConduitMan.InfiltrationRatePerLoadingUnitField;
			((IUnitizedField)infiltrationRatePerLoadingUnitField).WorkingUnitIndex = UnitConversionManager.UnitIndex.ModifiedDimensionlessDynamics;
			return (double)infiltrationRatePerLoadingUnitField.GetValue(conduitId);
		}

		/// <summary>
		/// Get the InfiltrationLoadingUnit.
		/// </summary>
		/// <param name="conduitId"></param>
		/// <returns></returns>
		public int GetInfiltrationLoadingUnit(int conduitId)
		{
			return (int)ixsalioConduitMan.InfiltrationLoadingUnitField.GetValue(conduitId);
		}

		/// <summary>
		/// Get the InfCountBasedType_InfiltrationUnitNumber.
		/// </summary>
		/// <param name="conduitId"></param>
		/// <returns></returns>
		public double GetInfCountBasedType_InfiltrationUnitNumber(int conduitId)
		{
			return (double)ixsalioConduitMan.InfCountBasedType_InfiltrationUnitNumberField.GetValue(conduitId);
		}

		/// <summary>
		/// Get the infiltration hydrograph curve.
		/// </summary>
		/// <param name="conduitId"></param>
		/// <param name="times"></param>
		/// <param name="flows"></param>
		public void GetInfiltrationHydrographCurve(int conduitId, out double[] times, out double[] flows)
		{			
			IField infiltrationHydrographCurve = ixsalioConduitMan.InfHydrographCurveField;

			ICollectionFieldListManager fieldListMan = (ICollectionFieldListManager)infiltrationHydrographCurve.GetValue(conduitId);
			IField infHydTimeField = fieldListMan.Field("infHydrographCurve_infHydTime");
			IField infHydFlowField = fieldListMan.Field("infHydrographCurve_infHydFlow");

			((IUnitizedField)infHydTimeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
			((IUnitizedField)infHydFlowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.ModifiedDimensionlessDynamics;

			IDictionary infiltrationHydrographTimes = infHydTimeField.GetValues();
			IDictionary infiltrationHydrographFlows = infHydFlowField.GetValues();
			
			times = ValidationUtility.GetValuesFromHashtable(infiltrationHydrographTimes);
			flows = ValidationUtility.GetValuesFromHashtable(infiltrationHydrographFlows);
		}

		/// <summary>
		/// Get the infPatternLoadType_PatternID.
		/// </summary>
		/// <param name="conduitId"></param>
		/// <returns></returns>
		public int GetInfPatternLoadTypePatternId(int conduitId)
		{
			// Zero is returned when the pattern is unset, not an integer, or not known to the
			// pattern data, so callers can treat zero as no pattern.
			int patternId = 0;
			// Make sure the patternId is valid.
			object valueObj = ixsalioConduitMan.InfPatternLoadType_InfPatternField.GetValue(conduitId);
			if(valueObj is int)
			{
				patternId = (int)valueObj;
				// Set PatternId = 0 if pattern ID is invalid.
				if(!((SWGInputData)InputData).PatternData.CheckIfPatternExist(patternId))
					patternId = 0;
			}
			return patternId;
		}

		/// <summary>
		/// Get the InfPatternLoadType_InfBaseFlow.
		/// </summary>
		/// <param name="conduitId"></param>
		/// <returns></returns>
		public double GetInfPatternLoadTypeBaseFlow(int conduitId)
		{
			return (double)ixsalioConduitMan.InfPatternLoadType_InfBaseFlowField.GetValue(conduitId);
		}

		/// <summary>
		/// Get the DryLoad_InfiltrationFlow.
		/// </summary>
		/// <param name="conduitId"></param>
		/// <returns></returns>
		public double GetInfAdditionalFlow(int conduitId)
		{
			return (double)DryLoad_InfiltrationFlowField.GetValue(conduitId);
		}

		/// <summary>
		/// Reads the rate and then validates it for the conduit, adding any notifications to the
		/// calculation list.
		/// </summary>
		private double GetInfiltrationRatePerLoadingUnitInCalculation(int conduitId)
		{
			double rate = GetInfiltrationRatePerLoadingUnit(conduitId);
			InfiltrationValidation.Validate(ScenarioId, conduitId, UserNotificationList, NumericFormatterMap, true);
			return rate;
		}

		/// <summary>
		/// Get the infiltration load based on link length.
		/// </summary>
		/// <param name="conduitId"></param>
		public double GetLinkLengthTypeInfiltrationLoad(int conduitId)
		{
			// Link length is in feet; it is converted to the conduit's loading unit before
			// multiplying by the rate, e.g. 100 ft with a rate per 100 ft of 2 gives 2.
			double lengthFeet = InputData.GetLengthOfLink(conduitId);
			UnitConversionManager.UnitIndex loadingUnitIndex = (UnitConversionManager.UnitIndex)GetInfiltrationLoadingUnit(conduitId);
			// Convert the length to infiltration loading unit.
			if(UnitConversionManager.Current.UnitAt(loadingUnitIndex) != Unit.None 
				&& UnitConversionManager.Current.UnitAt(loadingUnitIndex).Dimension == Dimension.Length)
			{
				double lengthLoadingUnit = UnitConversionManager.Current.UnitAt(loadingUnitIndex).ConvertFrom(lengthFeet, Unit.Feet);
				// Times the loadingUnit with InfiltrationRatePerLoadingUnit.
				return lengthLoadingUnit * GetInfiltrationRatePerLoadingUnitInCalculation(conduitId);
			}
			else
			{
				// The validation notification will let fieldman know what happens.
				InfiltrationValidation.CreateInfiltrationLoadingUnitNotSetNotification(ScenarioId, conduitId, UserNotificationList, true);
				// A loading unit that is unset or not a length contributes no infiltration, and a
				// notification is added instead.
				return 0.0;
			}
		}

		/// <summary>
		/// Get the infiltration load based on unit count.
		/// </summary>
		/// <param name="conduitId"></param>
		public double GetInfCountBasedTypeInfiltrationLoad(int conduitId)
		{
			double infiltrationUnitNum = (double)ixsalioConduitMan.InfCountBasedType_InfiltrationUnitNumberField.GetValue(conduitId);
			// The unit count is validated before use but is still multiplied as read.
			InfiltrationValidation.ValidateInfiltrationUnitCount(ScenarioId, conduitId, infiltrationUnitNum, UserNotificationList, NumericFormatterMap, true);
			// Times the InfiltrationRatePerLoadingUnit with InfiltrationUnitNumber.
			return GetInfiltrationRatePerLoadingUnitInCalculation(conduitId) * infiltrationUnitNum;
		}

		/// <summary>
		/// Get the infiltration load based on conduit diameter times length.
		/// </summary>
		/// <param name="conduitId"></param>
		public double GetConduitRiseLengthTypeInfiltrationLoad(int conduitId)
		{
			double conduitDiameter = InputData.GetConduitDiameter(conduitId);
			double lengthFeet = InputData.GetLengthOfLink(conduitId);
			UnitConversionManager.UnitIndex loadingUnitIndex = (UnitConversionManager.UnitIndex)GetInfiltrationLoadingUnit(conduitId);

			// Convert the diameter * length to infiltration loading unit.
			if(UnitConversionManager.Current.UnitAt(loadingUnitIndex) != Unit.None 
				&& UnitConversionManager.Current.UnitAt(loadingUnitIndex).Dimension == Dimension.DiameterLength)
			{
				// Diameter times length is treated as foot-feet, e.g. 1 ft by 200 ft gives 200
				// foot-feet before conversion.
				double diameterLengthLU = Unit.FromIndex(loadingUnitIndex).ConvertFrom(conduitDiameter * lengthFeet, Unit.FootFeet);

				// Times the loadingUnit with InfiltrationRatePerLoadingUnit.
				return diameterLengthLU * GetInfiltrationRatePerLoadingUnitInCalculation(conduitId);
			}
			else
			{
				// The validation notification will let fieldman know what happens.
				InfiltrationValidation.CreateInfiltrationLoadingUnitNotSetNotification(ScenarioId, conduitId, UserNotificationList, true);
				return 0.0;
			}
		}

		/// <summary>
		/// Get the infiltration load based on conduit surface area.
		/// </summary>
		/// <param name="conduitId"></param>
		public double GetConduitSurfaceAreaTypeInfiltrationLoad(int conduitId)
		{
			// Calculate the surface area. 
			double lengthFeet = InputData.GetLengthOfLink(conduitId);
			// Lateral surface of a cylinder: pi times diameter times length, e.g. 1 ft by 100 ft
			// gives about 314.16 square feet.
			double conduitSurfaceArea = Math.PI * InputData.GetConduitDiameter(conduitId) * lengthFeet;
			UnitConversionManager.UnitIndex loadingUnitIndex = (UnitConversionManager.UnitIndex)GetInfiltrationLoadingUnit(conduitId);
			// Convert the surface area to infiltration loading unit.
			if(UnitConversionManager.Current.UnitAt(loadingUnitIndex) != Unit.None 
				&& UnitConversionManager.Current.UnitAt(loadingUnitIndex).Dimension == Dimension.Area)
			{
				double areaLoadingUnit = Unit.FromIndex(loadingUnitIndex).ConvertFrom(conduitSurfaceArea, Unit.SquareFeet);

				// Times the loadingUnit with InfiltrationRatePerLoadingUnit.
				return areaLoadingUnit * GetInfiltrationRatePerLoadingUnitInCalculation(conduitId);
			}
			else
			{
				// The validation notification will let fieldman know what happens.
				InfiltrationValidation.CreateInfiltrationLoadingUnitNotSetNotification(ScenarioId, conduitId, UserNotificationList, true);
				// A loading unit that is not an area yields zero load plus a notification.
				return 0.0;
			}
		}
		#endregion Methods

		#region Properties
		private IHmIDToObjectDictionary InfiltrationLoadTypes
		{
			get
			{
				if(infiltrationLoadTypes == null)
					infiltrationLoadTypes = (IHmIDToObjectDictionary)ixsalioConduitMan.InfiltrationLoadTypes();
				return infiltrationLoadTypes;
			}
		}

		/// <summary>
		/// Returns the Infiltration Flow field based on drylaod.
		/// </summary>
		private IField DryLoad_InfiltrationFlowField
		{
			get
			{
				if(dryLoad_InfiltrationFlowField == null)
				{
					// Created once and given the dynamic engine's working unit so every later read
					// returns flows in that unit.
					dryLoad_InfiltrationFlowField = ixsalioConduitMan.DomainElementField("InfiltrationAndInflow_InfiltrationFlow", 
						"InfiltrationAndInflow");
					((IUnitizedField)dryLoad_InfiltrationFlowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.ModifiedDimensionlessDynamics;
				}
				return dryLoad_InfiltrationFlowField;
			}
		}

		private ConduitInfiltrationValidation InfiltrationValidation
		{
			get
			{
				if(infilValidate == null)
				{
					// Created on first use and shared by all infiltration load calculations of
					// this object.
					infilValidate = new ConduitInfiltrationValidation(InputData);
				}
				return infilValidate;
			}
		}
		#endregion Properties

		#region IDisposable implementation.
		/// <summary>
		/// Clears the cached manager and load types after the base class has released its
		/// resources.
		/// </summary>
		public override void Dispose()
		{			
			base.Dispose ();
			ixsalioConduitMan = null;
			infiltrationLoadTypes = null;
		}
		#endregion IDisposable implementation.
	}
}
