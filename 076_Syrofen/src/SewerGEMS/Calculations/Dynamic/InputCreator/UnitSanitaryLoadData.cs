/*
 * Wraps the Ixsalio unit sanitary load element manager. It returns a load's unit value in liters
 * per second per hectare and checks whether a load id exists.
 */
using System;
using System.Collections;

using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;

namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
	public class UnitSanitaryLoadData : ElementInputDataBase, IDisposable
	{
        private UnitSanitaryLoadElementManager unitLoadMan;

		public UnitSanitaryLoadData(int scenarioId, DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool validateDetailedData)
			: base(scenarioId, networkinput, supportinput, inputData, userNotificationList, numericFormatterMap, validateDetailedData)
		{
			// The cast requires the data set to be an IxsalioDomainDataSet, or the constructor
			// throws.
			IxsalioDomainDataSet datSet = (IxsalioDomainDataSet)NetworkInput.DomainDataSet;
			unitLoadMan = datSet.UnitSanitaryLoadElementManager;
		}
		
		public double GetUnitLoad(int unitSanitaryLoadId)
		{
			IField unitLoadField = unitLoadMan.UnitSanitaryLoad_UnitLoad;
			((IUnitizedField)unitLoadField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.LitersPerSecondPerHa;
			double unitLoad = (double)unitLoadField.GetValue(unitSanitaryLoadId);

			return unitLoad;
		}

		// Allow the reference of nonexisting element
		public bool CheckIfUnitLoadExist(int unitLoadId)
		{
			return unitLoadMan.Exists(unitLoadId);
		}

		public override void Dispose()
		{
			base.Dispose();
			// The reference is released after the base dispose, so a later call to either method
			// hits a null manager.
			unitLoadMan = null;
		}
	}
}
