/*
 * Reads the pattern setup chosen in the scenario's calculation options and maps each of its unit
 * load ids to a pattern id, once, during construction. GetPatternId answers from that map. A setup
 * id of 0 means no setup, and every lookup then returns 0.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;

namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
    public class PatternSetupData : ElementInputDataBase, IDisposable
	{
        private PatternSetupElementManager patternSetupMan;
		/// <summary>
		/// Stays 0 when the options hold no setup id or hold a non-int value.
		/// </summary>
		private int patternSetupId;
		/// <summary>
		/// Unit load id to pattern id, both boxed ints; filled only in the constructor.
		/// </summary>
		private Hashtable unitLoadIdPatternIdMap;		

        public PatternSetupData(int scenarioId, DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, InputData inputData,
				IList userNotificationList, IDictionary numericFormatterMap, bool validateDetailedData) :
                base(scenarioId, networkinput, supportinput, inputData, userNotificationList, numericFormatterMap, validateDetailedData)
		{
			IxsalioDomainDataSet domainDataSet = (IxsalioDomainDataSet)NetworkInput.DomainDataSet;
            patternSetupMan = domainDataSet.PatternSetupElementManager;
			unitLoadIdPatternIdMap = new Hashtable();
			CreateUnitLoadIdPatternIdMap();
		}

		/// <summary>
		/// The calculation options are located through the scenario's options id for the
		/// "IxsalioProductEngine" engine. Rows with no unit load are skipped, and a row with no
		/// pattern maps to 0. A unit load id repeated in two rows makes Hashtable.Add throw
		/// ArgumentException, which fails the constructor.
		/// </summary>
		private void CreateUnitLoadIdPatternIdMap()
		{
			int calcOptionsID = ((IScenario)NetworkInput.DomainDataSet.ScenarioManager.Element(ScenarioId)).CalculationOptionsID("IxsalioProductEngine");
			ICalculationOptions calcOptions = (ICalculationOptions)NetworkInput.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").Element(calcOptionsID);
			patternSetupId = 0;

			object id = calcOptions.CalculationOptionsField("CivilStormDynamicEngine_PatternSetupID").GetValue(calcOptionsID);
			if (id is int)
			{
				patternSetupId = (int)id;
			}

			// With no setup there are no rows to read, and the map stays empty.
			if (patternSetupId == 0) return;

			IField patternCurveCollectionField = patternSetupMan.PatternSetupCollectionField;
			ICollectionFieldListManager collectionListManager = (ICollectionFieldListManager)patternCurveCollectionField.GetValue(patternSetupId);
			IField unitLoadIdField = collectionListManager.Field("PatternSetupCollection_SetupUnitLoad");
			IField patternIdField = collectionListManager.Field("PatternSetupCollection_SetupPattern");

			int count = collectionListManager.Count;
			for (int i = 0; i < count; i++)
			{
				object unitLoadIdOjb = unitLoadIdField.GetValue(i);
				if (unitLoadIdOjb == null) continue;
				int unitLoadId = (int)unitLoadIdOjb;

				int patternId = 0;
				object patternIdObj = patternIdField.GetValue(i);
				if (patternIdObj != null)
				{
					patternId = (int)patternIdObj;
				}

				unitLoadIdPatternIdMap.Add(unitLoadId, patternId);
			}
		}

		/// <summary>
		/// Returns 0 when there is no setup, when the unit load is not in the map, or when its row
		/// named no pattern.
		/// </summary>
		public int GetPatternId(int unitLoadId)
		{
			if (patternSetupId == 0) return 0;
			if (unitLoadIdPatternIdMap.Contains(unitLoadId))
			{
				return (int)unitLoadIdPatternIdMap[unitLoadId];
			}
			else
			{
				return 0;
			}
		}

		#region IDisposable Members
		/// <summary>
		/// Runs the base cleanup, then drops the manager and map references.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
            patternSetupMan = null;
			unitLoadIdPatternIdMap = null;
		}
		#endregion
	}
}
