/*
 * Loads a storm sewer composite outlet structure and, once the base has read its parts, may append
 * a culvert derived from the link in the topology. The constructor requires a topology, and the
 * header factories tag each header with it. ReadCulvert with a non-negative index defers to the
 * base. With -1 it returns a header only when the link is an existing domain-element conduit
 * flagged as a culvert with a box or circular shape. PostReadStructureData uses that header to
 * load the culvert, points every circular, rectangular and weir member's DownstreamOutletID at it,
 * and appends it.
 */
using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures
{
	public class StormSewerCompositeOutletStructureDataLoader : CompositeOutletStructureDataLoader
	{
		#region Constructors

		public StormSewerCompositeOutletStructureDataLoader(int ownerId,
			int id,
			IDataLoaderFactory dataReader,
			IDomainDataSet domainDataSet,
			INumericalEngineInput engineInput,
			IOutletStructureTopologyData topology,
			IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, dataReader, domainDataSet, engineInput, dataLoaderCache)
		{
			Topology = topology;

			// Failing here lets the rest of the class dereference Topology without checks.
			if (Topology == null)
			{
				throw new InvalidOperationException();
			}
		}

		#endregion

		#region Members

		#region DataLoaderBase Overrides

		protected override IDataHeader NewOutletStructureHeader()
		{
			IDataHeader h = base.NewOutletStructureHeader();
			h.Tag = Topology;
			return h;
		}

		protected override IDataHeader NewHeadwaterHeader()
		{
			IDataHeader h = base.NewHeadwaterHeader();
			h.Tag = Topology;
			return h;
		}

		protected override IDataHeader NewTailwaterHeader()
		{
			IDataHeader h = base.NewTailwaterHeader();
			h.Tag = Topology;
			return h;
		}

		#endregion

		#region CompositeOutletStructureDataLoader Overrides

		protected override IDataHeader ReadCulvert(ICollectionFieldListManager cflm, int index)
		{
			IDataHeader h = null;

			// Non-negative indices are ordinary indexed culvert reads; -1 is the value
			// PostReadStructureData passes to ask for the link-derived culvert.
			if (index > -1)
			{
				h = base.ReadCulvert(cflm, index);
			}
			else
			{
				if (Topology == null)
				{
					h = null;
				}
				else if (Topology.LinkId == 0)
				{
					h = null;
				}
				else if (!EngineInput.DomainDataSet.Exists(Topology.LinkId) ||
					EngineInput.DomainDataSet.ModelingElementType(Topology.LinkId) != ModelingElementType.DomainElement)
				{
					h = null;
				}
				else
				{
					// This point is reached only after the link is confirmed to exist as a domain
					// element, so its type ID can be read.
					DomainElementType t = (DomainElementType)EngineInput.GetDomainElementTypeID(Topology.LinkId);

					if (t != DomainElementType.ConduitElementManager)
					{
						h = null;
					}
					else
					{
						// The field value is unboxed directly to bool.
						bool isCulvert = (bool)GetDomainElementValue("Conduit",
							"Physical",
							"isCulvert",
							Topology.LinkId);

						if (isCulvert)
						{
							ConduitShapeEnum shape = (ConduitShapeEnum)GetDomainElementValue("Conduit",
								"Physical",
								"ConduitShape",
								Topology.LinkId);

							DataType dataType = DataType.FRMNONE;

							// Any shape other than box or circular leaves FRMNONE, so no header is
							// built and the link is not treated as a culvert.
							switch (shape)
							{
								case ConduitShapeEnum.BoxConduitType:
									dataType = DataType.FRMOTCLVBX;
									break;
								case ConduitShapeEnum.CircularConduitType:
									dataType = DataType.FRMOTCLVCR;
									break;
							}

							if (dataType != DataType.FRMNONE)
							{
								// The count rises only when a header is actually created, so the
								// first culvert gets sublabel "1"; the label text comes from the
								// link's label field.
								++CulvertCount;

								h = new DataHeader(dataType,
									4,
									2,
									ID,
									-1,
									(string)LabelField.GetValue(Topology.LinkId),
									CulvertCount.ToString());
							}
						}
					}
				}
			}

			return h;
		}

		protected override void PostReadStructureData(ICollectionFieldListManager cflm, CompositeOutletStructure compositeOutletStructure)
		{
			IDataHeader h = ReadCulvert(cflm, -1);

			if (h != null)
			{
				((DataHeader)h).SetId(compositeOutletStructure.Count);
				// The culvert loader gets the composite together with the topology.
				h.Tag = new Object[] { compositeOutletStructure, Topology };
				IHHDataLoader ldr = DataReader.GetDataLoader(h);
				IOutletStructure os = ldr.ReadData() as IOutletStructure;
				((OutletStructureBase)os).SetFormType(h.FormType);
				// Once loaded, the culvert's tag is the composite alone, not the pair.
				os.Tag = compositeOutletStructure;

				// The loop runs before the culvert is appended, so the culvert is never its own
				// downstream outlet.
				for (int i = 0; i < compositeOutletStructure.Count; ++i)
				{
					IOutletStructure s = compositeOutletStructure[i];

					if (s.Tag == null)
					{
						s.Tag = compositeOutletStructure;
					}

					// Members of any other type keep their existing DownstreamOutletID.
					switch (s.OutletStructureType)
					{
						case OutletStructureType.Circular:
						case OutletStructureType.Rectangular:
						case OutletStructureType.Weir:
						{
							((OutletStructureBase)s).DownstreamOutletID = os.OutletID;
						}
						break;
					}
				}

				compositeOutletStructure.Add(os);
			}
			else
			{
				// With no culvert, the only work is tagging untagged members with their composite.
				for (int i = 0; i < compositeOutletStructure.Count; ++i)
				{
					IOutletStructure os = compositeOutletStructure[i];

					if (os.Tag == null)
					{
						os.Tag = compositeOutletStructure;
					}
				}
			}
		}

		#endregion

		#endregion

		#region Properties

		private IOutletStructureTopologyData Topology { get; set; }

		#endregion
	}
}
