/*
 * Specializes the submodel-to-domain data source for water models, naming the embedded
 * MapDriver.xml resource and creating an IdahoDataSource on request.
 * ComputeCachedMinorLossCoefficients asks the minor loss collection field of IdahoPipe and
 * BaseValve to recompute its cached coefficients. Close resets working units on the three control
 * managers before the base closes.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.DataExchange.Submodels;
using Syrofen.Support.Support;


namespace Syrofen.Idaho.Importer.Submodels
{
	public sealed class WaterSubmodelToDomainDataSource : SubmodelToDomainDataSource
	{
		public WaterSubmodelToDomainDataSource(IDomainDataSet domainDataSet) : base(domainDataSet)
		{}

		public void ComputeCachedMinorLossCoefficients()
		{
			string[] physicalTypes = new string[] {"IdahoPipe", "BaseValve"};
			for (int i = 0; i < physicalTypes.Length; ++i)
			{
				MinorLossCollectionField minorLossCalculator = this.m_importer.DomainDataSet.FieldManager.DomainElementField("MinorLossCoefficientCollection", "Physical"
					, physicalTypes[i]) as MinorLossCollectionField;
				// A null result from the as cast, for a type lacking such a field, simply skips
				// that type.
				if (minorLossCalculator != null)
					minorLossCalculator.BulkReComputeCachedCoefficient();
			}
		}
		public override sealed void Close()
		{
			// Managers come from this source's own DomainDataSet; each cast to IControlManager
			// throws if a manager is of another type.
			IControlManager pumpControlMgr = (IControlManager)DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager);
			IControlManager valveControlMgr = (IControlManager)DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager);
			IControlManager ruleMgr = (IControlManager)DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager);

			// reset the control manager working units -- this callis here so that the current unit is kept in tact for the user
			pumpControlMgr.ResetWorkingUnits(); 
			valveControlMgr.ResetWorkingUnits();
			ruleMgr.ResetWorkingUnits();

			base.Close ();
		}

		protected override sealed string MapDriverResourceName
		{
			get	{return "Syrofen.Water.DataExchange.Submodels.MapDriver.xml";} 
		}

		protected override sealed IDataSource NewDataSource()
		{
			// Each call returns a fresh IdahoDataSource; nothing is cached here.
			return new IdahoDataSource();
		}
	}//End Class
}
