/*
 * Builds and caches the data loader that answers each solver data request for the storm-sewer
 * model, picking a concrete loader class from the requested element's form type. GetDataLoader
 * turns the header and its arguments into a cache key and builds a loader only on the first
 * request for that key. Later requests for the same key get the same instance. Most loaders
 * receive this factory, so they can request further loaders through it. Types not handled here
 * fall through to the base factory. One RTK catchment cache is shared by every RTK loader this
 * factory creates.
 */
namespace Syrofen.Calculations.HandH.Loading
{
	public class StormSewerHHDataLoaderFactory : Syrofen.Calculations.HydrologyAndHydraulics.Loading.HHDataLoaderFactory
	{
		public StormSewerHHDataLoaderFactory(Syrofen.Domain.IDomainDataSet domainDataSet, Syrofen.Calculations.Support.INumericalEngineInput engineInput, Syrofen.Calculations.HandH.Support.IStormSewerLicenseManager licenseManager, Syrofen.Calculations.HHSolver.Domain.IEngineFeedback engineFeedback)
			: base(domainDataSet, engineInput, engineFeedback)
		{
			LicenseManager = licenseManager;
			// The base constructor has already set DomainDataSet and EngineInput, so the cache can
			// be built from them here. It is created once per factory, so every FRMHYDRTK loader
			// shares the same cached catchment data.
			RTKCatchmentCache = new Syrofen.Calculations.HandH.Loading.Support.Hydrology.RTK.RTKCatchmentCache(DomainDataSet, EngineInput);
		}

		public override Syrofen.Calculations.HHSolver.Domain.IHHDataLoader GetDataLoader(Syrofen.Calculations.HHSolver.Domain.IDataHeader header, params object[] arguments)
		{
			// The key depends on both the header and the extra arguments. Two calls whose GetKey
			// results match share one loader, even if the header objects differ.
			object key = header.GetKey(arguments);
			if (!DataCache.ContainsKey(key))
			{
				Syrofen.Calculations.HHSolver.Domain.IHHDataLoader retVal = null;

				// The header must also implement IHHElement. Otherwise the as-cast yields null and
				// reading FormType throws before any loader is built.
				Syrofen.Calculations.HHSolver.Domain.DataType type = (header as Syrofen.Calculations.HHSolver.Domain.IHHElement).FormType;
				switch (type)
				{
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMCOMPUTE:
						retVal = new Syrofen.Calculations.HandH.Loading.Network.StormSewerNetworkDataLoader(header.ID, this, DomainDataSet, EngineInput, EngineFeedback, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMLINKCOMBINE:
						// The link-combine loader is the only loader here that receives the
						// license manager.
						retVal = new Syrofen.Calculations.HandH.Loading.Network.Links.StormSewerAddLinkDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, LicenseManager, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMNODEHYD:
						retVal = new Syrofen.Calculations.HandH.Loading.Network.Nodes.StormSewerHydrographNodeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMHYDQUE:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydrology.StormSewerHydrographQueueDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMNODESUBAREA:
						retVal = new Syrofen.Calculations.HandH.Loading.Network.Nodes.StormSewerSubareaNodeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMNODEPOND:
						retVal = new Syrofen.Calculations.HandH.Loading.Network.Nodes.StormSewerPondNodeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMNODEOUT:
						retVal = new Syrofen.Calculations.HandH.Loading.Network.Nodes.StormSewerOutfallNodeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
						break;
					// The storm event: the solver's network storm request (OUTERR) and the one the catchment loaders
					// ask for (the unit hydrograph catchments' FRMRNFTBL3 request, 087's).
					case Syrofen.Calculations.HHSolver.Domain.DataType.OUTERR:
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMRNFTBL3:
						// Tag must hold a boxed RunoffNetworkType for these two requests. A direct
						// cast of any other Tag value throws InvalidCastException rather than
						// passing null. The storm event GUID comes straight from the header.
						retVal = new Syrofen.Calculations.HandH.Loading.Rainfall.StormSewerStormEventDataLoader(header.OwnerID, header.ID, header.StormEventGuid, DomainDataSet, EngineInput, (Syrofen.Calculations.HHSolver.Domain.RunoffNetworkType) header.Tag, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMHYDSCS0:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydrology.UnitHydrograph.SCS.StormSewerScsUnitHydrographCatchmentDataLoader(header.OwnerID, header.ID, this, DomainDataSet, EngineInput, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMHYDGUH:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydrology.UnitHydrograph.SCS.StormSewerGenericUnitHydrographDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMHYDILSAX:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydrology.UnitHydrograph.ILSAX.ILSAXCatchmentDataLoader(header.OwnerID, header.ID, this, DomainDataSet, EngineInput, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMRATNETMOD:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydrology.Rational.Modified.StormSewerModifiedRationalCatchmentDataLoader(header.OwnerID, header.ID, this, DomainDataSet, EngineInput, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMHYDRTK:
						// Passes the shared RTK cache built in the constructor. After Dispose,
						// loaders created here receive null for it.
						retVal = new Syrofen.Calculations.HandH.Loading.Hydrology.UnitHydrograph.RTK.RTKCatchmentDataLoader(header.OwnerID, header.ID, this, DomainDataSet, EngineInput, RTKCatchmentCache, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMHYDTIMEAREA:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydrology.UnitHydrograph.TimeArea.TimeAreaCatchmentDataLoader(header.OwnerID, header.ID, this, DomainDataSet, EngineInput, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMHYDEPA:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydrology.EPA.EpaSwmmCatchmentDataLoader(header.OwnerID, header.ID, this, DomainDataSet, EngineInput, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMHYDEPABATCH:
						// The external EPA loader reads through DataReader as it stands at this
						// moment, so the property should be set before this type is requested. The
						// trailing false separates this request from the EPASWMM_EXT_LID one,
						// which builds the same class with true.
						retVal = new Syrofen.Calculations.HandH.Loading.Hydrology.EPA.EpaSwmmExternalDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataReader, DataLoaderCache, EngineFeedback, false);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.EpaSwmmLID:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydrology.EPA.EpaSwmmLIDDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.EPASWMM_EXT_LID:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydrology.EPA.EpaSwmmExternalDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataReader, DataLoaderCache, EngineFeedback, true);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.Hydrograph:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydrology.StormSewerHydrographDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMOUTLETS:
						// Unlike the storm-event case, the outlet-structure cases use an as-cast
						// on Tag. A Tag of another type reaches the loader as null instead of
						// throwing here.
						retVal = new Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures.StormSewerCompositeOutletStructureDataLoader(header.OwnerID, header.ID, this, DomainDataSet, EngineInput, header.Tag as Syrofen.Domain.StormSewer.Support.Components.Hydraulics.IOutletStructureTopologyData, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMOTHWELV:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures.StormSewerHeadwaterDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, header.Tag as Syrofen.Domain.StormSewer.Support.Components.Hydraulics.IOutletStructureTopologyData, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMOTTWNRM:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures.StormSewerTailwaterDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, header.Tag as Syrofen.Domain.StormSewer.Support.Components.Hydraulics.IOutletStructureTopologyData, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMCULVERTBOX:
						// For culvert barrels, Tag must be an object array with at least two
						// entries: the owning composite outlet structure at index 0 and its
						// topology data at index 1. A shorter array throws
						// IndexOutOfRangeException. If Tag is not an object array, the variable is
						// null and indexing it throws.
						object[] containerBoxArgs = header.Tag as object[];
						// Sublabel must be an integer string; for example "2" becomes 2. A
						// non-numeric or null Sublabel makes int.Parse throw, and nothing is
						// cached for the key.
						retVal = new Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures.ConduitBoxCulvertDataLoader(header.OwnerID, header.ID, int.Parse(header.Sublabel), this, DomainDataSet, EngineInput, containerBoxArgs[0] as Syrofen.Calculations.HHSolver.Domain.ICompositeOutletStructure, containerBoxArgs[1] as Syrofen.Domain.StormSewer.Support.Components.Hydraulics.IOutletStructureTopologyData, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMCULVERTCIR:
						object[] containerCircularArgs = header.Tag as object[];
						// Same contract as the box culvert above: Tag must be an object array of
						// composite structure and topology data, and Sublabel must parse as an
						// integer.
						retVal = new Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures.ConduitCircularCulvertDataLoader(header.OwnerID, header.ID, int.Parse(header.Sublabel), this, DomainDataSet, EngineInput, containerCircularArgs[0] as Syrofen.Calculations.HHSolver.Domain.ICompositeOutletStructure, containerCircularArgs[1] as Syrofen.Domain.StormSewer.Support.Components.Hydraulics.IOutletStructureTopologyData, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMCULVERT:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures.ConduitCulvertOutletStructureDataLoader(header.OwnerID, header.ID, this, DomainDataSet, EngineInput, header.Tag as Syrofen.Domain.StormSewer.Support.Components.Hydraulics.IOutletStructureTopologyData, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMCULVHW:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures.ConduitCulvertHeadwaterDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, header.Tag as Syrofen.Domain.StormSewer.Support.Components.Hydraulics.IOutletStructureTopologyData, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMCULVTW:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures.ConduitCulvertTailwaterDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, header.Tag as Syrofen.Domain.StormSewer.Support.Components.Hydraulics.IOutletStructureTopologyData, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMVOLPIPE:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydraulics.Volumes.StormSewerPipeVolumeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMVOLCHAMBER:
						retVal = new Syrofen.Calculations.HandH.Loading.Hydraulics.Volumes.StormSewerStorageChamberVolumeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
						break;
					case Syrofen.Calculations.HHSolver.Domain.DataType.FRMHYDTBL2:
						// Here Sublabel is passed through as the raw string rather than parsed.
						retVal = new Syrofen.Calculations.HydrologyHydraulics.Loading.Design.StormSewerPondMakerHydrographDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, header.Sublabel, DataLoaderCache);
						break;
					default:
						// Any form type not listed above is resolved by the base factory. Its
						// result still goes into this factory's cache under the same key.
						retVal = base.GetDataLoader(header, arguments);
						break;
				}

				// Loader constructors receive this factory and may request other loaders while
				// being built, and the base call may store entries itself. So the key can already
				// be present by now. In that case the entry already stored is kept, and the loader
				// just built is discarded rather than added a second time.
				if (!DataCache.ContainsKey(key))
				{
					DataCache.Add(key, retVal);
				}
			}

			// Reads from the cache instead of returning retVal, so the caller always gets the
			// instance stored under the key, including on the first call.
			return DataCache[key];
		}

		public override void Dispose()
		{
			// Only the RTK cache reference is dropped; cached loaders and other references stay in
			// place.
			RTKCatchmentCache = null;
		}

		/// <summary>
		/// Read only when an EPA external loader is created (FRMHYDEPABATCH or EPASWMM_EXT_LID).
		/// Its value at that moment is handed to the loader.
		/// </summary>
		public IStormSewerHHDomainDataReader DataReader { get; set; }
		/// <summary>
		/// Set once in the constructor and cleared by Dispose; subclasses can read it but not
		/// replace it.
		/// </summary>
		protected Syrofen.Calculations.HandH.Loading.Support.Hydrology.RTK.RTKCatchmentCache RTKCatchmentCache { get; private set; }
		protected Syrofen.Calculations.HandH.Support.IStormSewerLicenseManager LicenseManager { get; private set; }
	}
}
