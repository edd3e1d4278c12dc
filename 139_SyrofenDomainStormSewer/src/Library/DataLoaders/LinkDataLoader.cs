/*
 * Builds link records from field values registered per alternative: InitializeFields declares
 * which base-link fields are read, and GetNewElementImpl turns the values for CurrentID into a
 * LinkData. Start and stop rise are not read from fields. They come from the subclass through
 * CalculateRiseDataForLink, so each concrete loader decides how rise is found for its link type.
 */
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {
    public abstract class LinkDataLoader : GenericElementDataLoaderBase<ILinkData> {
        /// <summary>
        /// Subclasses supply the rise at the start and stop end of the given link. It is called
        /// once for each element built, after the field-based properties are filled.
        /// </summary>
        protected abstract void CalculateRiseDataForLink(int linkID, out double startRise, out double stopRise);

        public LinkDataLoader(DomainElementType linkType, LoaderReadMethod method, DataLoaderFactory factory)
            : base(linkType, method, factory) {
        }
        /// <summary>
        /// Every field read in GetNewElementImpl is registered here under BaseLinkElementManager
        /// rather than under the link type passed to the constructor.
        /// </summary>
        protected override void InitializeFields() {
            AddFieldsToDataMap(
                AlternativeType.PhysicalAlternative, DomainElementType.BaseLinkElementManager,
                "Physical_IsUserDefinedLength", "Physical_UserDefinedLength");
            // Scaled length and the polyline geometry come from the geometry alternative rather
            // than the physical one.
            AddFieldsToDataMap(
                AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.BaseLinkElementManager,
                "HMIGeometryScaledLength", "HMIGeometry");
            // Inverts are read as a subset, so only the links being loaded are fetched; they are
            // the base link's fields (under the node type no field of them is found).
            AddFieldsToDataMap(
                AlternativeType.PhysicalAlternative, DomainElementType.BaseLinkElementManager,
                LoaderReadMethod.Subset,
                "Physical_UpstreamInvert", "Physical_DownstreamInvert");
        }

        protected override ILinkData GetNewElementImpl() {
            // The values go through unboxing casts to double and bool, so a null or differently
            // typed stored value throws here instead of falling back to a default.
            LinkData linkData = new LinkData {
                ID = CurrentID,
                StartInvert =
                    (double)GetFieldValue(
                            CurrentID, DomainElementType.BaseLinkElementManager, "Physical_UpstreamInvert"),
                StopInvert =
                    (double)GetFieldValue(
                            CurrentID, DomainElementType.BaseLinkElementManager, "Physical_DownstreamInvert"),
                ScaledLength =
                    (double)GetFieldValue(
                            CurrentID, DomainElementType.BaseLinkElementManager, "HMIGeometryScaledLength"),
                UserDefinedLength =
                    (double)GetFieldValue(
                            CurrentID, DomainElementType.BaseLinkElementManager, "Physical_UserDefinedLength"),
                IsUserDefinedLength =
                    (bool)GetFieldValue(
                            CurrentID, DomainElementType.BaseLinkElementManager, "Physical_IsUserDefinedLength"),
                Polyline =
                    (GeometryPoint[])GetFieldValue(
                            CurrentID, DomainElementType.BaseLinkElementManager, "HMIGeometry")
            };

            double startRise;
            double stopRise;
            // The rise calculation receives only the link ID, not the partly built record, and its
            // out values are copied onto linkData afterwards.
            CalculateRiseDataForLink(CurrentID, out startRise, out stopRise);
            linkData.StartRise = startRise;
            linkData.StopRise = stopRise;

            return linkData;
        }
    }
}
