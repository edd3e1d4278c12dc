/*
 * Specializes the domain-to-submodel data source for water models, handing its base an embedded
 * MapDriver.xml resource name and a new IdahoDataSource. Construction checks the logical control
 * IDs to export. ComputeCachedMinorLossCoefficients refreshes cached minor loss coefficients for
 * IdahoPipe and BaseValve. Close resets the three control managers' working units before the base
 * closes.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.DataExchange.Submodels;
using Syrofen.Support.Support;


namespace Syrofen.Idaho.Importer.Submodels
{
	public sealed class WaterDomainToSubmodelDataSource : DomainToSubmodelDataSource
	{
		public WaterDomainToSubmodelDataSource(IDomainDataSet domainDataSet, IDictionary elementTypeToIDsDic)
			: base(domainDataSet, elementTypeToIDsDic)
		{
			// Runs during construction, so the check happens before any other call on this
			// instance.
			this.VerifyLogicalControlIDsToExport();
		}

		public void ComputeCachedMinorLossCoefficients()
		{
			string[] physicalTypes = new string[] {"IdahoPipe", "BaseValve"};
			for (int i = 0; i < physicalTypes.Length; ++i)
			{
				MinorLossCollectionField minorLossCalculator = this.m_importer.DomainDataSet.FieldManager.DomainElementField("MinorLossCoefficientCollection", "Physical"
					, physicalTypes[i]) as MinorLossCollectionField;
				// The as cast gives null when the type has no such field or it is another kind,
				// and that type is skipped.
				if (minorLossCalculator != null)
					minorLossCalculator.BulkReComputeCachedCoefficient();
			}
		}
		public override sealed void Close()
		{
			IControlManager pumpControlMgr = (IControlManager)m_importer.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager);
			IControlManager valveControlMgr = (IControlManager)m_importer.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager);
			IControlManager ruleMgr = (IControlManager)m_importer.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager);

			// reset the control manager working units -- this callis here so that the current unit is kept in tact for the user
			pumpControlMgr.ResetWorkingUnits(); 
			valveControlMgr.ResetWorkingUnits();
			ruleMgr.ResetWorkingUnits();

			// The base close runs only after all three resets have finished.
			base.Close ();
		}

		protected override string MapDriverResourceName
		{
			get	{return "Syrofen.Water.DataExchange.Submodels.MapDriver.xml";} 
		}

		protected override IDataSource NewDataSource()
		{
			return new IdahoDataSource();
		}
	}//End Class
}
