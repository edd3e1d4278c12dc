/*
 * Checks unit sanitary load data and records each problem as an error notification.
 * ValidateUnitSanitaryLoad first checks the pattern setup chosen in the scenario's calculation
 * options, then that setup's rows, then the pattern of every sanitary load row on elements, and
 * last each unit load value. Notifications collect in the shared UserNotifications list.
 * ValidateInCalculation moves them to a caller's list and ValidateInValidation moves them to the
 * notification manager, and both then empty the list. Only in calculation mode does a negative
 * unit load stop the run with a ValidationException.
 */
using System;
using System.Collections;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Units;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.LicensingFacade;

namespace Syrofen.SewerGEMS.Calculations.Validation
{
	/// <summary>
	/// Summary description for UnitSanitaryLoadValidation.
	/// </summary>
	public class UnitSanitaryLoadValidation : HydraulicValidationBase
	{
		/// <summary>
		/// Tolerance for negative unit loads: only values below -0.0001 are reported, so -0.00005
		/// passes and -0.001 is an error.
		/// </summary>
		private const double SmallValue = 0.0001;

		#region Constructor

		public UnitSanitaryLoadValidation(DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, InputData inputData,
			IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, License license) :
			base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
		{
			InitializeNotifications(32);
		}

		#endregion Constructor

		#region Methods

		/// <summary>
		/// The leftover notifications are cleared first, so only this run's are reported. The
		/// finally block copies them out even when ValidateUnitLoadData throws, so the caller gets
		/// every notification made before the exception, which then keeps propagating.
		/// </summary>
		public void ValidateInCalculation(IList userNotificationList)
		{
			try
			{
				// Clear UserNotifications since they need to be re-created during calculation.
				UserNotifications.Clear();

				ValidateUnitSanitaryLoad(true);
			}
			finally
			{
				// Copy the local usernotification list if there is any
				// onto the external user notification list.
				if (UserNotifications.Count > 0)
				{
					for (int i = 0; i < UserNotifications.Count; i++)
						userNotificationList.Add(UserNotifications[i]);

					// Emptying the list after the copy stops the next call from reporting the same
					// notes again.
					UserNotifications.Clear();
				}
			}
		}

		/// <summary>
		/// Runs with inCalculation false, so every negative unit load is reported and nothing
		/// throws. Unlike ValidateInCalculation, it does not clear the list first, so anything
		/// already in UserNotifications also goes to the manager.
		/// </summary>
		public void ValidateInValidation()
		{
			ValidateUnitSanitaryLoad(false);

			if (UserNotifications.Count > 0)
			{
				UserNotificationManager.AddRange(UserNotifications);
				UserNotifications.Clear();
			}
		}

		/// <summary>
		/// The unit load check runs last because in calculation mode it may throw, and any check
		/// placed after it would then be skipped.
		/// </summary>
		private void ValidateUnitSanitaryLoad(bool inCalculation)
		{
			// If the unit sanitary load element manager has nothing, just return.
			if(((IxsalioDomainDataSet)NetworkInput.DomainDataSet).UnitSanitaryLoadElementManager.Count == 0)
				return;

			// Validate the pattern ID for calculation option.
			int patternSetupId = 0;
			// patternSetupId can be used only when isValid is true; otherwise it is 0 or an ID
			// with no matching setup, so the setup rows are not read.
			bool isValid = ValidateCalculationOptionPatternSetup(inCalculation, out patternSetupId);
			
			if(isValid)
			{
				// Validate if the pattern setup has something validated.
				ValidateCalculationPatternSetup(patternSetupId, inCalculation);
			}

			// Validate the Unit Loads pattern Id for each element with sanitary loads.
			ValidateElementsSanitaryLoadPattern();

			// Validate Unit Sanitary Load Unit Load Value.
			ValidateUnitLoadData(inCalculation);
		}

		/// <summary>
		/// Validate SanitaryPatternLoadType_PatternID value for each populated field.
		/// If LoadDefinition=2 ((int)LoadDefinitionEnum.SanitaryPatternLoadType), then PatternID cannot be -1.
		/// </summary>
		private void ValidateElementsSanitaryLoadPattern()
		{
			IDomainDataSet myDataSet = networkinput.DomainDataSet;

			// Visits every element type that supports the SanitaryLoads field, then every element
			// of that type, then every row of that element's load collection.
			HmIDCollection.IHmIDCollectionEnumerator patternElementTypeIDEnumerator = myDataSet.DomainDataSetType().AlternativeType("SanitaryLoading").FieldType("SanitaryLoads").SupportedDomainElementTypeIDs().GetEnumerator();
			while (patternElementTypeIDEnumerator.MoveNext())			
			{
				int supportElmTypeId = patternElementTypeIDEnumerator.Current;
				IField patternField = myDataSet.DomainElementManager(supportElmTypeId).DomainElementField("SanitaryLoads", "SanitaryLoading");

				HmIDCollection.IHmIDCollectionEnumerator supportElmIDEnumerator = myDataSet.DomainElementManager(supportElmTypeId).ElementIDs().GetEnumerator();
				while(supportElmIDEnumerator.MoveNext())
				{
					ICollectionFieldListManager fieldListManager = (ICollectionFieldListManager)patternField.GetValue(supportElmIDEnumerator.Current);
					IField sanitaryLoadsPatternDefinitionField = fieldListManager.Field("SanitaryPatternLoadType_PatternID");
					IField sanitaryLoadsLoadDefinitionField    = fieldListManager.Field("LoadDefinition");

					IDictionaryEnumerator sanitaryLoadsValueEnumerator   = sanitaryLoadsPatternDefinitionField.GetValues().GetEnumerator();
					while (sanitaryLoadsValueEnumerator.MoveNext())
					{
						int collectionId = (int)sanitaryLoadsValueEnumerator.Key;
						// A missing or non-integer pattern ID becomes -1, which always fails the
						// check below for pattern-type rows.
						int patternId    = (sanitaryLoadsValueEnumerator.Value is int) ? (int)sanitaryLoadsValueEnumerator.Value : -1;
						LoadDefinitionEnum loadDefinition = (LoadDefinitionEnum)sanitaryLoadsLoadDefinitionField.GetValue(collectionId);
						// If the load definition is pattern type,
						// then check it against the pattern manager.
						if (loadDefinition == LoadDefinitionEnum.SanitaryPatternLoadType)
						{
							// Validate if the pattern ID exists.
							if (patternId == -1 ||
								!((IxsalioDomainDataSet)myDataSet).IdahoPatternElementManager.Exists(patternId))
							{
								// The row key is reported one-based, so row key 0 appears as 1 in
								// the message.
								IUserNotification userNote = new CalculationUserNotification(
									supportElmTypeId, 
									NotificationLevel.Error, 
									MessageKeys.SWGSanitaryPatternNotSet.ToString(), 
									"HydraulicsValidationSource", 
									supportElmIDEnumerator.Current,
									string.Empty, 
									myDataSet.ScenarioManager.ActiveScenarioID, 
									new object[] { (collectionId + 1).ToString() });
								UserNotifications.Add(userNote);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the pattern setup ID from the scenario's calculation options. It returns true only
		/// when the value is an integer, is not zero and names an existing pattern setup. Any other
		/// case adds one error notification and returns false, with patternSetupId left at 0 or at
		/// the rejected ID.
		/// </summary>
		private bool ValidateCalculationOptionPatternSetup(bool inCalculation, out int patternSetupId)
		{
			int calcOptionId = ((IScenario)NetworkInput.DomainDataSet.ScenarioManager.Element(ScenarioId)).CalculationOptionsID("IxsalioProductEngine");
			ICalculationOptions calcOptional = ((ICalculationOptions)NetworkInput.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").Element(calcOptionId));

			object value = calcOptional.CalculationOptionsField("CivilStormDynamicEngine_PatternSetupID").GetValue(calcOptionId);
			bool patternSetupProblem = false;
			patternSetupId = 0;
			if(value is int)
			{
				patternSetupId = (int)value;
				if(patternSetupId == 0
					|| !((IxsalioDomainDataSet)NetworkInput.DomainDataSet).PatternSetupElementManager.Exists(patternSetupId))
					patternSetupProblem = true;
				else
					return true;
			}
			else
				patternSetupProblem = true;

			if(patternSetupProblem)
			{
				IUserNotification userNote = new CalculationUserNotification(
					0, 
					NotificationLevel.Error, 
					MessageKeys.SWGCalcOptionPatternSetupNotSelected.ToString(), 
					"HydraulicsValidationSource",
					calcOptionId, 
					string.Empty, 
					scenarioId);
				UserNotifications.Add(userNote);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Validate:
		/// a.)	If the UnitSanitaryLoad Type is not empty on SetupUnitLoad -> Pattern Manager (Idaho) check.
		/// </summary>
		private void ValidateCalculationPatternSetup(int patternSetupId, bool inCalculation)
		{
			IxsalioDomainDataSet ixsalioDataSet = (IxsalioDomainDataSet)NetworkInput.DomainDataSet;

			PatternSetupElementManager patternSetupElementMan = ixsalioDataSet.PatternSetupElementManager;
			IField patternSetupCollectionField = patternSetupElementMan.PatternSetupCollectionField;

			// The setup's rows are read by index from 0 up to Count minus one.
			ICollectionFieldListManager patternSetupFieldListMan = (ICollectionFieldListManager)patternSetupCollectionField.GetValue(patternSetupId);
			IField setupLoadTypeField = patternSetupFieldListMan.Field("PatternSetupCollection_SetupUnitLoad");
			IField setupPatternField = patternSetupFieldListMan.Field("PatternSetupCollection_SetupPattern");
			int numItemsInCollection = patternSetupFieldListMan.Count;
			for (int i = 0; i < numItemsInCollection; i++)
			{
				object unitLoadTypeValue = setupLoadTypeField.GetValue(i);
				// A row with no unit load type is skipped and gets no notification.
				if(unitLoadTypeValue == null)
					continue;
				int unitLoadTypeId = (int)unitLoadTypeValue;
				
				// Check of pattern id setup.
				object value = setupPatternField.GetValue(i);
				// A row is in error when its pattern is null, is 0, or is unknown to the Idaho
				// pattern manager.
				bool patternSetupProblem = false;
				if(value != null)
				{
					int setupPattern = (int)value;
					if(setupPattern == 0
						|| !ixsalioDataSet.IdahoPatternElementManager.Exists(setupPattern))
						patternSetupProblem = true;
				}
				else
					patternSetupProblem = true;

				if(patternSetupProblem)
				{
					// The message names the setup and the unit load of the failing row by their
					// labels.
					IField setupNameField = patternSetupElementMan.ModelingElementField("Label");
					string setupName = (string)setupNameField.GetValue(patternSetupId);

					IField unitSanLoadNameField = ixsalioDataSet.UnitSanitaryLoadElementManager.ModelingElementField("Label");
					string unitSanLoadName = (string)unitSanLoadNameField.GetValue(unitLoadTypeId);

					IUserNotification userNote = new CalculationUserNotification(
						0, 
						NotificationLevel.Error, 
						MessageKeys.SWGUnitLoadPatternNotSelected.ToString(), 
						"HydraulicsValidationSource",
						0, 
						string.Empty, 
						scenarioId, 
						new object[] { setupName, unitSanLoadName },
						new Unit[2] { Unit.None, Unit.None },
						new string[2] {null, null}, -1);
					UserNotifications.Add(userNote);
				}
			}
		}

		/// <summary>
		/// Validate:
		/// Whether Unit Load has negative values.
		/// </summary>
		private void ValidateUnitLoadData(bool inCalculation)
		{
			IxsalioDomainDataSet ixsalioDataSet = (IxsalioDomainDataSet)NetworkInput.DomainDataSet;

			UnitSanitaryLoadElementManager unitLoadsElementManager = ixsalioDataSet.UnitSanitaryLoadElementManager;
			// The working unit is set before the values are read, so each unit load is compared
			// with SmallValue in that unit.
			IField unitLoadField = unitLoadsElementManager.UnitSanitaryLoad_UnitLoad;
			((IUnitizedField)unitLoadField).WorkingUnitIndex = UnitConversionManager.UnitIndex.ModifiedDimensionlessDynamics;
			IField nameField = unitLoadsElementManager.ModelingElementField("Label");

			HmIDCollection unitLoadIds = unitLoadsElementManager.ElementIDs();
			foreach(int unitLoadId in unitLoadIds)
			{
				double unitSanLoad = (double)unitLoadField.GetValue(unitLoadId);
				// In calculation mode the first negative load throws right after its notification
				// is added, so the unit loads after it are not checked. In validation mode every
				// negative load is reported.
				if(unitSanLoad < -SmallValue)
				{
					string unitLoadName = (string)nameField.GetValue(unitLoadId);
					IUserNotification userNote = new CalculationUserNotification(
						0, 
						NotificationLevel.Error, 
						MessageKeys.UnitLoadHasNegativeValue.ToString(), 
						"HydraulicsValidationSource",
						0, 
						string.Empty, 
						scenarioId, 
						new object[] { unitSanLoad, unitLoadName },
						new Unit[] { Unit.Feet, Unit.None },
						new string[] { DataValidation.FormatterNamed("UnitSanitaryLoad_UnitLoad", NumericFormatterMap), null }, -1);
					UserNotifications.Add(userNote);

					if(inCalculation)
						throw new ValidationException();
				}
			}
		}
		#endregion Methods
	}
}
