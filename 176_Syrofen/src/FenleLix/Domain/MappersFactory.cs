/*
 * Holds one Mapper per item-type string, registered by a derived class in InitializeMaps, and
 * routes conversion, population and result queries to the mapper for the given type.
 */
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;

namespace Syrofen.FenleLix.Domain {
    public abstract class MappersFactory {
        private Dictionary<string, Mapper> _ItemMappers = new Dictionary<string, Mapper>();

        public MappersFactory() {
            InitializeMaps();
        }
        protected abstract void InitializeMaps();

        public IEnumerable<T> GetElementsOfItemType<T>( params string[] itemTypes){
            // Results are concatenated in the order the types are given; an unregistered type
            // throws KeyNotFoundException and a non-T element throws InvalidCastException, both
            // only when enumerated.
            return itemTypes.SelectMany<string, ISchemaElement>(itemType => { return _ItemMappers[itemType].GetConvertedElements(); }).Cast<T>();
        }

        protected void AddMap(string mapLabel, Mapper mapper ){
            _ItemMappers.Add(mapLabel,mapper);
        }

        public void PopulateElementFromSource(string itemType, ISchemaElement source, ISchemaElement target) {
            GetMapperForType(itemType).Populate(source, target);
        }

        public ISchemaElement ConvertElement(string itemType, ISchemaElement sourceElement) {
            return GetMapperForType(itemType).Map(sourceElement);
        }

        private Mapper GetMapperForType(string itemType) {
            return _ItemMappers[itemType];
        }

        protected IEnumerable<Mapper> GetMappers() {
            return _ItemMappers.Values;
        }
    }
}
