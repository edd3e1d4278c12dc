/*
 * Schema update step that does nothing before the update and, after it, sets the conduit-flow
 * travel-time design option of the "IxsalioProductEngine" calculation options to false for every
 * calculation options element.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Domain.DataObjects;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SUDA
{
	public class SUDACalcOptionSchemaUpdater : SchemaUpdaterBase
	{
		#region Constructors

		/// <summary>
		/// The base receives a single SchemaVersion here, while the catchment and conduit updaters
		/// pass two.
		/// </summary>
		public SUDACalcOptionSchemaUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
			: base(new SchemaVersion(8, 11, 4, 85), dataSetType, progressIndicator)
		{
		}

		#endregion

		#region Public Methods

        public override void RunPreUpdate(IDomainDataSet dataSet)
		{
		}

		public override void RunPostUpdate(IDomainDataSet dataSet)
		{
			ICalculationOptionsManager calculationOptionsManager = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
			IEditField includeTravelTime = calculationOptionsManager.CalculationOptionsField("GVFEngine_IncludeConduitFlowTravelTimeInDesign") as IEditField;
			HmIDCollection idColl = calculationOptionsManager.ElementIDs();
			// Each ID returned by ElementIDs gets false; an empty collection leaves the data set
			// unchanged.
			foreach (int id in idColl)
			{
				includeTravelTime.SetValue(id, false);
			}
		}
		#endregion
	}
}
