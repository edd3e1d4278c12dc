/*
 * Builds cross-section data for elements of the loader's own type (DomType), made of an invert
 * elevation read directly and a rise resolved by section type. Rise resolution branches twice:
 * first on CrossSectionType (user defined or catalog conduit), then, for user-defined sections, on
 * CxDataType. That second branch uses either a trapezoidal depth field or an irregular channel
 * collection. Catalog sections are resolved through the conduit catalog loader obtained from the
 * factory.
 */
using System;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {
    public abstract class NodeWithCxDataLoaderBase : GenericElementDataLoaderBase<ICrossSectionData> {
        public NodeWithCxDataLoaderBase(
            DomainElementType domType, LoaderReadMethod method, DataLoaderFactory loaderFactory)
            : base(domType, method, loaderFactory) {
        }

        /// <summary>
        /// The irregular channel collection is registered on its own with the Single read method,
        /// while the scalar fields, including catalog ID and size, share one registration.
        /// </summary>
        protected override void InitializeFields() {
            AddFieldsToDataMap(
                AlternativeType.PhysicalAlternative, DomType,
                "Physical_InvertElevation", "CxDataType",
                "TrapizoidalCxType_CxChannelDepth", "CrossSectionType",
                "CatalogCrossSectionType_CatalogConduitID", "CatalogCrossSectionType_CatalogConduitSIze");

            AddFieldsToDataMap(
                AlternativeType.PhysicalAlternative, DomType, LoaderReadMethod.Single,
                "IrregularChannelCollection");
        }

        protected override ICrossSectionData GetNewElementImpl() {
            return new CrossSectionData {
                ID = CurrentID,
                Invert = GetInvertData(CurrentID),
                Rise = GetRiseData(CurrentID)
            };
        }

        private double GetInvertData(int id) {
            return (double)GetFieldValue(id, DomType, "Physical_InvertElevation");
        }

        private double GetRiseData(int id) {
            // Only UserDefined and CatalogConduit are handled; any other section type throws,
            // which fails the whole element.
            var typeEnum = (ConduitTypeEnum)GetFieldValue(id, DomType, "CrossSectionType");
            switch (typeEnum) {
                case ConduitTypeEnum.UserDefined:
                    return GetUserDefinedRiseData(id);
                case ConduitTypeEnum.CatalogConduit:
                    return GetCatalogRiseData(id);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Unlike GetRiseData, this does not throw on an unknown CxDataType; such sections simply
        /// get a NaN rise.
        /// </summary>
        private double GetUserDefinedRiseData(int id) {
            var cxDataType = (CxDataTypeEnum)GetFieldValue(id, DomType, "CxDataType");
            switch (cxDataType) {
                case CxDataTypeEnum.TrapizoidalCxType:
                    return GetUserDefinedTrapezoidalChannelRise(id);
                case CxDataTypeEnum.GenericCxType:
                    return GetUserDefinedIrregularChannelRise(id);
            }
            return double.NaN; //No support for other types of user defined channels.
        }

        /// <summary>
        /// An irregular channel has no stored rise field, so the helper derives it from the
        /// channel's collection field.
        /// </summary>
        private double GetUserDefinedIrregularChannelRise(int id) {
            var cxManager = (ICollectionFieldListManager)GetFieldValue(
                id, DomType, "IrregularChannelCollection");
            return DataLoaderHelperLibrary.GetRiseFromIrregularChannel(cxManager);
        }

        private double GetUserDefinedTrapezoidalChannelRise(int id) {
            return (double)GetFieldValue(id, DomType, "TrapizoidalCxType_CxChannelDepth");
        }

        private double GetCatalogRiseData(int id) {
            int? catID = (int?)GetFieldValue(id, DomType, "CatalogCrossSectionType_CatalogConduitID");
            // A catalog conduit with no catalog ID selected gets a rise of 0 rather than an error.
            if (!catID.HasValue) { return 0; }

            ConduitCatalogClass catClass = FactoryGeneric.GetConduitCatalogDataLoader().GetCatalogClass(catID.Value);
            // An irregular-channel catalog class carries one rise of its own, so the size field is
            // read only for other shapes.
            if (catClass.ConduitShape == CatalogConduitShapeEnum.IrregularChannel) {
                return catClass.IrregularChannelRise;
            }

            var catSize = (string)GetFieldValue(id, DomType, "CatalogCrossSectionType_CatalogConduitSIze");
            // The rise comes from the catalog entry indexed by the size name; a null or empty size
            // falls through to a rise of 0.
            if (!string.IsNullOrEmpty(catSize)) {
                return catClass[catSize].Rise;
            }

            return 0;
        }
    }
}
