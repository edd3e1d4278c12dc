/*
 * Builds a composite outlet structure holding headwater, tailwater and one weir, with no culvert
 * read step. The constructor and the three header factories turn owner and element IDs into
 * absolute values and tag each header with the topology object, so the loaders resolved from those
 * headers receive it. ReadStructureData reads headwater and then tailwater into a new composite.
 * It then gets a weir header from ReadWeir, sets the header's ID to the composite's current count,
 * loads the weir through the loader that DataReader resolves, and appends it.
 */
using System;

using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;

namespace Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures
{
	public class OvertoppingWeirOutletStructureDataLoader : CompositeOutletStructureDataLoader
	{
		#region Constructors

		/// <summary>
		/// Owner and element IDs reach the base as absolute values, so -12 becomes 12. The topology
		/// is stored without a null check and is only copied into tags.
		/// </summary>
		public OvertoppingWeirOutletStructureDataLoader(int ownerId,
			int id,
			IDataLoaderFactory dataReader,
			IDomainDataSet domainDataSet,
			INumericalEngineInput engineInput,
			IOutletStructureTopologyData topology,
			IDataLoaderCache dataLoaderCache) :
			base(Math.Abs(ownerId), Math.Abs(id), dataReader, domainDataSet, engineInput, dataLoaderCache)
		{
			Topology = topology;
		}

		#endregion

		#region Members

		#region DataLoaderBase Overrides

		protected override IDataHeader NewOutletStructureHeader()
		{
			// Whatever sign the base header's IDs carry, they are replaced by their absolute
			// values, matching the IDs the constructor passed on.
			IDataHeader h = base.NewOutletStructureHeader();
			((DataHeader)h).SetOwnerId(Math.Abs(h.OwnerID));
			((DataHeader)h).SetId(Math.Abs(h.ID));
			h.Tag = Topology;
			return h;
		}

		protected override IDataHeader NewHeadwaterHeader()
		{
			IDataHeader h = base.NewHeadwaterHeader();
			((DataHeader)h).SetOwnerId(Math.Abs(h.OwnerID));
			((DataHeader)h).SetId(Math.Abs(h.ID));
			h.Tag = Topology;
			return h;
		}

		protected override IDataHeader NewTailwaterHeader()
		{
			IDataHeader h = base.NewTailwaterHeader();
			((DataHeader)h).SetOwnerId(Math.Abs(h.OwnerID));
			((DataHeader)h).SetId(Math.Abs(h.ID));
			h.Tag = Topology;
			return h;
		}

		#endregion

		#region CompositeOutletStructureDataLoader Overrides

		protected override ICompositeOutletStructure ReadStructureData(ICollectionFieldListManager cflm)
		{
			// OwnerID and ID are already non-negative because of the constructor.
			CompositeOutletStructure os = new CompositeOutletStructure(OwnerID, ID);

			ReadHeadwater(os);
			ReadTailwater(os);

			// Skip culvert read step
			IDataHeader h = ReadWeir(null, 0);
			// The tag pairs the composite with the topology so the weir loader can see both.
			h.Tag = new Object[] { os, Topology };

			((DataHeader)h).SetId(os.Count);
			// The ID was set to the count before the weir is added, which is the position the weir
			// takes once appended.
			IHHDataLoader dl = DataReader.GetDataLoader(h);
			IOutletStructure weir = dl.ReadData() as IOutletStructure;
			// The loaded weir carries the same composite and topology pair as its header.
			weir.Tag = new Object[] { os, Topology };

			os.Add(weir);

			return os;
		}

		protected override IDataHeader ReadWeir(ICollectionFieldListManager cflm, int index)
		{
			IDataHeader weirHeader = new DataHeader(DataType.FRMOTWEIR,
				3,
				3,
				ID,
				index);

			// The increment runs before the sublabel is built, so the first weir created by this
			// loader is labelled "1", the second "2".
			++WeirCount;
			weirHeader.Sublabel = WeirCount.ToString();
			
			return weirHeader;
		}

		#endregion

		#endregion

		#region Properties

		private IOutletStructureTopologyData Topology { get; set; }

		#endregion
	}
}
