/*
 * Resolves the fields that describe a catalog conduit's cross-section and pairs each one with a
 * numeric formatter. Each CrossSectionFieldType maps to a named field. Scalar types are looked up
 * on the support element manager, and the station and elevation columns are looked up on a
 * collection field list manager that the caller passes in. The formatter for each field comes from
 * the numeric presentation manager, through one protected lookup shared by both public routes.
 * Callers check shape support first. For an irregular shape they request the collection field,
 * then ask the collection overload for its columns.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.CrossSections
{
    public class CatalogConduitCrossSectionFieldManager : ICrossSectionFieldManager
    {
        // supportElementManager -> catalog conduit
        private ISupportElementManager m_manager;
        /// <summary>
        /// Source of numeric formatters, indexed by the formatter name that a domain field's type
        /// carries.
        /// </summary>
        private NumericPresentationManager m_npm;

        // Public Methods
        public CatalogConduitCrossSectionFieldManager(ISupportElementManager manager, NumericPresentationManager npm)
        {
            m_manager = manager;
            m_npm = npm;
        }

        /// <summary>
        /// Returns true for the five shapes that GetCrossSectionField has mappings for, and false
        /// for any other value. Because the method is virtual, a subclass may override the
        /// supported set.
        /// </summary>
        public virtual bool GetIsCrossSectionShapeSupported(CrossSectionShape crossSectionShape)
        {
            bool ret;

            switch (crossSectionShape)
            {
                case CrossSectionShape.Rectangular:
                case CrossSectionShape.Trapezoidal:
                case CrossSectionShape.Parabolic:
                case CrossSectionShape.Circular:
                case CrossSectionShape.Irregular:
                    ret = true;
                    break;
                default:
                    ret = false;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Convenience overload that calls the main overload and discards the formatter it
        /// produces.
        /// </summary>
        public TReturnType GetCrossSectionField<TReturnType>(CrossSectionFieldType crossSectionFieldType) where TReturnType : class, IField
        {
            NumericFormatter numericFormatter;

            return GetCrossSectionField<TReturnType>(crossSectionFieldType, out numericFormatter);
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException when the named field does not implement
        /// TReturnType. Callers must therefore ask for a type the field has, such as IUnitizedField
        /// for dimensions or ICollectionField for the irregular collection.
        /// </summary>
        public virtual TReturnType GetCrossSectionField<TReturnType>(CrossSectionFieldType crossSectionFieldType, out NumericFormatter numericFormatter) where TReturnType : class, IField
        {
            TReturnType field;

            // Several field types share one underlying field. Rectangular, trapezoidal and
            // parabolic rise all resolve to CatalogConduitRise, and rectangular and parabolic span
            // both resolve to CatalogConduitSpan, so renaming one of these strings affects more
            // than one shape.
            switch (crossSectionFieldType)
            {
                case CrossSectionFieldType.Rectangular_Rise:
                    field = (TReturnType)Manager.SupportElementField("CatalogConduitRise");
                    break;
                case CrossSectionFieldType.Rectangular_Span:
                    field = (TReturnType)Manager.SupportElementField("CatalogConduitSpan");
                    break;
                case CrossSectionFieldType.Trapezoidal_Rise:
                    field = (TReturnType)Manager.SupportElementField("CatalogConduitRise");
                    break;
                case CrossSectionFieldType.Trapezoidal_BottomWidth:
                    field = (TReturnType)Manager.SupportElementField("TrapezoidalChannelType_BottomWidth");
                    break;
                case CrossSectionFieldType.Trapezoidal_LeftSideSlope:
                    field = (TReturnType)Manager.SupportElementField("TrapezoidalChannelType_LeftSideSlope");
                    break;
                case CrossSectionFieldType.Trapezoidal_RightSideSlope:
                    field = (TReturnType)Manager.SupportElementField("TrapezoidalChannelType_RightSideSlope");
                    break;
                case CrossSectionFieldType.Parabolic_Rise:
                    field = (TReturnType)Manager.SupportElementField("CatalogConduitRise");
                    break;
                case CrossSectionFieldType.Parabolic_Span:
                    field = (TReturnType)Manager.SupportElementField("CatalogConduitSpan");
                    break;
                case CrossSectionFieldType.Circular_Diameter:
                    field = (TReturnType)Manager.SupportElementField("CatalogConduitDiameter");
                    break;

                case CrossSectionFieldType.Irregular_LeftBankStation:
                    field = (TReturnType)Manager.SupportElementField("IrregularChannelType_LeftBankStation");
                    break;
                case CrossSectionFieldType.Irregular_RightBankStation:
                    field = (TReturnType)Manager.SupportElementField("IrregularChannelType_RightBankStation");
                    break;
                case CrossSectionFieldType.Irregular_StationElevationCollection:
                    field = (TReturnType)Manager.SupportElementField("IrregularChannelCollection");
                    break;

                // Unmapped types, including the collection column types handled by
                // GetCrossSectionCollectionField, yield null here, which then also gives a null
                // formatter.
                default:
                    field = default(TReturnType);
                    break;
            }

            // The formatter is resolved once after the switch, so every branch, the null default
            // included, gets its formatter from the same lookup.
            numericFormatter = GetNumericFormatterFromField(field);

            return field;
        }

        /// <summary>
        /// Overload for callers that need no formatter; it forwards to the virtual overload and
        /// drops the out value.
        /// </summary>
        public TReturnType GetCrossSectionCollectionField<TReturnType>(CrossSectionFieldType crossSectionFieldType, ICollectionFieldListManager collectionFieldListManager) where TReturnType : class, IField
        {
            NumericFormatter numericFormatter;

            return GetCrossSectionCollectionField<TReturnType>(crossSectionFieldType, collectionFieldListManager, out numericFormatter);
        }

        /// <summary>
        /// Columns are looked up on the field list manager passed in, not on the support element
        /// manager. The loader obtains that manager by reading the station-elevation collection
        /// field's value for one element id.
        /// </summary>
        public virtual TReturnType GetCrossSectionCollectionField<TReturnType>(CrossSectionFieldType crossSectionFieldType, ICollectionFieldListManager collectionFieldListManager, out NumericFormatter numericFormatter) where TReturnType : class, IField
        {
            TReturnType field;

            switch (crossSectionFieldType)
            {
                case CrossSectionFieldType.Irregular_StationElevationCollection_Station:
                    field = (TReturnType)collectionFieldListManager.Field("IrregularChannelCollection_Station");
                    break;
                case CrossSectionFieldType.Irregular_StationElevationCollection_Elevation:
                    field = (TReturnType)collectionFieldListManager.Field("IrregularChannelCollection_Elevation");
                    break;
                // Any other type, including every scalar field type, gives null here.
                default:
                    field = default(TReturnType);
                    break;
            }

            numericFormatter = GetNumericFormatterFromField(field);

            return field;
        }

        // Protected Properties
        protected ISupportElementManager Manager
        {
            get
            {
                return m_manager;
            }
        }

        protected NumericPresentationManager NumericPresentationManager
        {
            get
            {
                return m_npm;
            }
        }

        // Protected Methods
        protected NumericFormatter GetNumericFormatterFromField(IField field)
        {
            // A formatter comes back only when the field is both a domain field, which supplies
            // the formatter name, and a unitized field. A null field, or one lacking either
            // interface, gives null. The loader reads DisplayUnit from the result, so every field
            // it asks for with a formatter must pass this test.
            if (null != field
                && field is IDomainField
                && field is IUnitizedField)
            {
                return NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName];
            }

            return null;
        }
    }
}
