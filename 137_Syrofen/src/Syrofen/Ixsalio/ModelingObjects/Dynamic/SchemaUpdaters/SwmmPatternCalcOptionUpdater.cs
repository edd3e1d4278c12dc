/*
 * Schema updater that sets the pattern mode calculation option to stretching for every calculation
 * options element of the data set's engine. The pre-update does nothing. The post-update stores
 * the data set, resolves the engine name through DynamicDomainHelper, and writes the value to each
 * element id.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
	public class SwmmPatternCalcOptionUpdater : SchemaUpdaterBase
	{
		IDomainDataSet _DataSet;

		#region Constructors

		public SwmmPatternCalcOptionUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
			: base(new SchemaVersion(2, 4, 0, 59), dataSetType, progressIndicator)
		{ }

		#endregion // Constructors

		#region Public Methods

		public override void RunPreUpdate(IDomainDataSet dataSet)
		{
		}

		public override void RunPostUpdate(IDomainDataSet dataSet)
		{
			// The helpers read _DataSet, so it must be assigned before either of them is called.
			_DataSet = dataSet;

			HmIDCollection elIdCollection = GetCalcOptionsManager().ElementIDs();
			// The manager is looked up again inside GetCalcOptionsField, which makes two lookups
			// in total.
			IEditField patternField = (IEditField)GetCalcOptionsField("SwmmPatternMode");

			foreach (int id in elIdCollection)
			{
				// Existing values are overwritten regardless of what they held before.
				patternField.SetValue(id, (int)SWMMPatternMode.Stretching);
			}
		}

		#endregion // Public Methods

		#region Helpers

		ICalculationOptionsManager GetCalcOptionsManager()
		{
			string calcOptionName = DynamicDomainHelper.GetCalcOptionEngineName(_DataSet);
			ICalculationOptionsManager manager = _DataSet.ScenarioManager.CalculationOptionsManager(calcOptionName);
			return manager;
		}

		IField GetCalcOptionsField(string fieldName)
		{
			return GetCalcOptionsManager().CalculationOptionsField(fieldName);
		}

		#endregion // Helpers
	}
}
