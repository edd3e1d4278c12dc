/*
 * Supplies the unit hydrograph base loader with the SBUH catchment type, its data type and its
 * method. Unlike the SCS loader, which reads the method from the loader cache, this one always
 * tags the catchment as Sbuh.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.SBUH;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.UnitHydrograph.SCS;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.UnitHydrograph.SBUH
{
	public class SbuhCatchmentDataLoader : UnitHydrographCatchmentDataLoaderBase
	{
		#region Constructors

		public SbuhCatchmentDataLoader(int ownerId, 
			int id, 
			IDataLoaderFactory dataReader, 
			IDomainDataSet domainDataSet, 
			INumericalEngineInput engineInput,
			IDataLoaderCache dataLoaderCache)
			:base(ownerId, id, dataReader, domainDataSet, engineInput, dataLoaderCache)
		{
		}

		#endregion

		#region Required Overridable Methods

		protected override DataType GetCatchmentDataType()
		{
			return DataType.FRMHYDSBH0;
		}
		
		protected override ICatchment NewCatchment()
		{
			return new SbuhCatchment(this.OwnerID, this.ID);
		}

		protected override void LoadUnitHydrographMethodType(UnitHydrographCatchmentBase catchment)
		{
			// Set without reading any catchment data, so every catchment loaded here reports the
			// Sbuh method.
			catchment.UnitHydrographMethod = UnitHydrographMethodTypeEnum.Sbuh;
		}
		#endregion

	}// end  SbuhCatchmentDataLoader class
}
