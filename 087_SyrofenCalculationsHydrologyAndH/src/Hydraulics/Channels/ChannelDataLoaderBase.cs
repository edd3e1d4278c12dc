using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Channels {
	public abstract class ChannelDataLoaderBase : HHDomainElementLoaderBase {

		protected abstract IDictionary<int, IUnitizedField> GetFieldMapping(out int elementTypeID,
				out int baseActiveID, out int activeID);
		

		//Constructor
		public ChannelDataLoaderBase(
				int ownerId,
				int id,
				IDomainDataSet domainDataSet,
				INumericalEngineInput engineInput,
				IDataLoaderCache dataLoaderCache)
				: base(ownerId, id, domainDataSet, engineInput, dataLoaderCache) {}

		/// <summary>
		/// Reports this loader under the Channels calculation type, and the next method counts it
		/// there too.
		/// </summary>
		public override CalculationType GetCalculationType() {
			return CalculationType.Channel;
		}

		public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration) {
			configuration.IncrementCountFor(CalculationType.Channel);
		}

		/// <summary>
		/// True for a category C element backed by the channel catalog, or for a conduit whose
		/// ConduitType is Normal. In both cases, cross-section data comes from catalog records
		/// rather than from the element itself.
		/// </summary>
		protected bool IsCatalogConduit() {
			var modelingElementType = ModelingElementTypeID(OwnerID);

			return ((modelingElementType == ModelingElementType.SupportElement &&
					SupportElementTypeID(OwnerID) == SupportElementType.CompositeOutletStructureElementManager)
					|| ((modelingElementType == ModelingElementType.Conduit)
					&& (ConduitTypeEnum)GetDomainElementValue(FieldGroupDefinition.ConduitFieldGroupName,
					FieldGroupDefinition.PhysicalFieldGroupName,
					"ConduitType", OwnerID)
					== ConduitTypeEnum.CatalogConduit));
		}

	} //End ChannelDataLoaderBase

} //Namespace
