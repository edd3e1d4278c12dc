/*
 * Builds FenleLix pond elements from a Bentley data reader. PondDataLoader wraps each pond read by
 * id, while PondOutletStructureDataLoader attaches each outlet structure to the pond already
 * loaded for its upstream pond id, adding composite outlet data when the outlet uses that type.
 * The outlet loader reaches the pond loader through the factory, which must be an
 * MDDataLoaderFactory.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX {
	public class PondDataLoader : DomainElementDataLoaderBase<FenleLixPond> {
        BentleyDataReader _Reader;
        public PondDataLoader(DataLoaderFactoryBase factory, BentleyDataReader reader)
            : base(DomainElementType.PondElementManager, LoaderReadMethod.All, factory, true) {
            _Reader = reader;
        }
         
        protected override FenleLixPond GetNewElementImpl() {
            return new FenleLixPond(_Reader.CreateDomainElement<Pond>(CurrentID));
        }

        protected override void InitializeFields() {

        }

	}

    public class PondOutletStructureDataLoader : DomainElementDataLoaderBase<FenleLixPond> {
        BentleyDataReader _Reader;
        public PondOutletStructureDataLoader(DataLoaderFactoryBase factory, BentleyDataReader reader)
            : base(DomainElementType.PondOutletStructureElementManager, LoaderReadMethod.All, factory, true) {
            _Reader = reader;
        }

        protected override FenleLixPond GetNewElementImpl() {
            var outlet = _Reader.CreateDomainElement<PondOutletStructure>(CurrentID);
            var upStreamPondId = (int?)outlet["Physical_UpstreamPondID"];
            // An outlet without an upstream pond id yields null.
            if (upStreamPondId.HasValue){
                // The pond comes from the factory's pond loader, so the outlet is attached to that
                // same pond instance, which is returned in place of a new element.
                var pond = this.MDFactory.PondDataLoader.GetElement(upStreamPondId.Value);
                pond.SourceData.OutflowNode = outlet;
                ApplyOutletStructureToPondOutlet(outlet);
                return pond;
            }
            else return null;
        }

        private void ApplyOutletStructureToPondOutlet(PondOutletStructure pondOutlet) {
            // Only composite outlets with a composite structure id get extra data; other types
            // leave OutletData as it was.
            if ((PondOutletDataTypeEnum)pondOutlet["PondOutletDataType"] == PondOutletDataTypeEnum.PondCompositeOutletType) {
                var compOutLetID = (int?)pondOutlet["PondCompositeOutletType_CompositeOutletStrucuteID"];
                if (compOutLetID.HasValue) {
                    pondOutlet.OutletData = _Reader.CreateSupportElement<CompositeOutletStructure>(compOutLetID.Value);
                }
            }
        }

        MDDataLoaderFactory MDFactory {
            // The as cast gives null for any other factory type, and using the result then throws
            // NullReferenceException.
            get { return Factory as MDDataLoaderFactory; }
        }

        protected override void InitializeFields() {
        }



	}


}
