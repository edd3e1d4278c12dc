/*
 * Two element data loaders: a generic base that passes true as the last base-constructor argument
 * and exposes its factory as a DataLoaderFactory, and a headwall loader that builds cross-section
 * data only for headwalls whose physical alternative says they have one. InitializeFields
 * registers that field so GetNewElementImpl can read it for the current element.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
    public abstract class GenericElementDataLoaderBase<T> : DomainElementDataLoaderBase<T> {

        public GenericElementDataLoaderBase(Syrofen.Domain.DomainElementType domType, LoaderReadMethod method, DataLoaderFactory factory) : base(domType, method, factory, true) {
        }

        public DataLoaderFactory FactoryGeneric {
            get {
                // A direct cast, so it throws if Factory holds any other type.
                return (DataLoaderFactory)this.Factory;
            }
        }

    }
    public class HeadwallDataLoader : NodeWithCxDataLoaderBase {

        public HeadwallDataLoader(LoaderReadMethod dataLoadMethod, DataLoaderFactory factory) : base(DomainElementType.Headwall,dataLoadMethod, factory) {
        }

        protected override void InitializeFields() {
            base.InitializeFields();
            AddFieldsToDataMap(AlternativeType.PhysicalAlternative, this.DomType, "Physical_HeadwallHasCrossSection");
        }

        protected override ICrossSectionData GetNewElementImpl() {
            // Unboxing cast: the stored value must be a bool, or this throws.
            bool hasCx = (bool)GetFieldValue(this.CurrentID, DomainElementType.Headwall, "Physical_HeadwallHasCrossSection");
            if (hasCx) {
                return base.GetNewElementImpl();
            }
            // A headwall without a cross section gets null rather than an empty cross-section
            // object.
            return null;
        }

    }


}
