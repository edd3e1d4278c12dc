/*
 * Shared base for headwall node adapters. It fixes the element type, applies wet-weather loads
 * through a consolidated load adapter created at construction, and lazily loads a chunk of
 * headwall physical and cross-section fields for derived adapters. Node-specific data is left
 * empty at this level.
 */
using Syrofen.SwmmInputBuilder;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Support.Units;
namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	public abstract class HeadwallSwmmInputAdapterBase : NodeSwmmInputAdapter2, IElementExporterAdapter
	{
		

		public HeadwallSwmmInputAdapterBase(DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
			: base(domainDataSet, file, hhRunner, builder)
			
		{
			// The load adapter must exist before ApplyLoads or HasWetWeatherLoads are called, so
			// it is created during construction.
			InitializeLoadAdapter();
		}

		/// <summary>
		/// Headwalls add no node-specific data at this level.
		/// </summary>
		protected override void ApplyNodeSpecificData(SwmmDataHelper.DataChunk dataChunk)
		{
		}
		/// <summary>
		/// Loads are written only for headwalls that have wet-weather inflow, under the element's
		/// SWMM label.
		/// </summary>
		protected override void ApplyLoads()
		{
			if (HasWetWeatherLoads())
			{
				_WetWeatherAdapter.ApplyLoads(IDomainElement.Id, GetSwmmElementLabel());
			}
		}
		protected bool HasWetWeatherLoads()
		{
			return _WetWeatherAdapter.HasWetWeatherInflow(IDomainElement.Id);
		}

		/// <summary>
		/// Built on first access and reused afterwards, so derived adapters pay the load cost only
		/// if they read headwall fields.
		/// </summary>
		protected SwmmDataHelper.DataChunk HeadwallDataChunk
		{
			get
			{
				if (_HeadwallDataChunk == null)
				{
					InitializeHeadwaterDataChunk();
				}
				return _HeadwallDataChunk;
			}
		}

		private SwmmDataHelper.DataChunk _HeadwallDataChunk;
		private void InitializeHeadwaterDataChunk()
		{
			SwmmDataHelper.DataManager initializer = new SwmmDataHelper.DataManager();
			initializer.AddEntry("Physical_UpstreamPondID", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);

			initializer.AddEntry("Physical_InvertElevation", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk);
			initializer.AddEntry("Physical_GroundElevation", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk);

			initializer.AddEntry("Physical_HeadwallHasCrossSection", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
			initializer.AddEntry("CrossSectionType", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);

			initializer.AddEntry("CxDataType", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
			initializer.AddEntry("CatalogCrossSectionType_CatalogConduitID", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
			initializer.AddEntry("CatalogCrossSectionType_CatalogConduitSIze", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
			initializer.AddEntry("TrapizoidalCxType_CxChannelDepth", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);

			initializer.AddEntry("IrregularChannelCollection", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
			_HeadwallDataChunk = SwmmDataHelper.Instance.GetDataChunk(initializer);
		}

		protected bool IsValidLinkID(int linkID)
		{
			return true;
		}

		protected override int ElementType
		{
			get { return (int)DomainElementType.Headwall; }
		}

		/// <summary>
		/// Without a builder, the adapter is still created but receives null in place of the
		/// node-catchment map, the calculator and the builder.
		/// </summary>
		private void InitializeLoadAdapter()
		{
			if (Builder != null)
			{
				_WetWeatherAdapter = new Syrofen.SwmmInputBuilder.ConsolidatedWetWeatherLoadAdapter(InputFile, (DomainElementType)ElementType, Builder.NodeIDCatchmentMap, Calculator, Builder, DynamicDomainDataSet);
			}
			else
			{
				_WetWeatherAdapter = new Syrofen.SwmmInputBuilder.ConsolidatedWetWeatherLoadAdapter(InputFile, (DomainElementType)ElementType, null, null, null, DynamicDomainDataSet);
			}
		}

		private Syrofen.SwmmInputBuilder.ConsolidatedWetWeatherLoadAdapter _WetWeatherAdapter;
	}
}
