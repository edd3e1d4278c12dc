/*
 * Two editor models for irregular gutter cross-sections, one for catalog gutters and one for
 * domain gutters. Both point the station and elevation names at the "IrregularGutterCrossSection"
 * collection and leave the per-point roughness names empty. Both fix the roughness type at 0 and
 * return an empty report field list. They differ in GetRoughnessValues: the catalog model converts
 * a single element-level field to double, while the domain model always returns 0.
 */
using System.Collections;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.StormSewer.EditorModel.Collections;
using System;

namespace Syrofen.StormSewer.Application.Editors.IrregularChannelEditorUserControlModel
{
    /// <summary>
    /// Catalog gutter variant. Every roughness lookup resolves to one element-level field for each
    /// friction method, never to a collection column.
    /// </summary>
    public class GutterCatalogIrregularChannelEditorUserControlModel : IrregularChannelEditorUserControlModelBase
    {
        public GutterCatalogIrregularChannelEditorUserControlModel(IDomainElementEditorModel adomainElementEditorModel,
                                                                  IApplicationModel aapplicationModel,
                                                                  IDomainDataSet adomainDataSet,
                                                                  string astrName,
                                                                  string astrTitleKey)
            : base(adomainElementEditorModel, aapplicationModel, adomainDataSet, astrName, astrTitleKey)
        {
            
        }

        #region Abstract Method Implementation

        /// <summary>
        /// Point collection for gutters. Its elevation column holds relative elevation, not the
        /// absolute elevation used by the conduit collections.
        /// </summary>
        public override string IrregularChannelCollectionListFieldName
        {
            get { return "IrregularGutterCrossSection"; }
        }

        public override string StationFieldName
        {
            get { return "IrregularGutterCrossSection_Station"; }
        }

        public override string ElevationFieldName
        {
            get { return "IrregularGutterCrossSection_RelativeElevation"; }
        }

        /// <summary>
        /// The four per-point roughness names are empty strings, so no collection column is named
        /// for per-point roughness.
        /// </summary>
        public override string IrregularChannelCollection_ManningsNFieldName
        {
            get { return string.Empty; }
        }

        public override string IrregularChannelCollection_DarcyWeisbachEFieldName
        {
            get { return string.Empty; }
        }

        public override string IrregularChannelCollection_HazenWilliamsCFieldName
        {
            get { return string.Empty; }
        }

        public override string IrregularChannelCollection_KuttersNFieldName
        {
            get { return string.Empty; }
        }

        public override string ChannelTypeLeftBankStationFieldName
        {
            get
            {
                return "IrregularChannelType_LeftBankStation";
            }
        }

        public override string ChannelTypeRightBankStationFieldName
        {
            get
            {
                return "IrregularChannelType_RightBankStation";
            }
        }

        /// <summary>
        /// Channel, left and right names resolve to the same "CatalogGutter_ManningsN" field. A
        /// lookup for either bank therefore returns the channel value, and one roughness covers the
        /// whole section. The other three friction methods follow the same pattern.
        /// </summary>
        public override string ChannelManningNFieldName
        {
            get
            {
                return "CatalogGutter_ManningsN";
            }
        }

        public override string LeftManningNFieldName
        {
            get
            {
                return "CatalogGutter_ManningsN";
            }
        }

        public override string RightManningNFieldName
        {
            get
            {
                return "CatalogGutter_ManningsN";
            }
        }

        public override string ChannelDarcyWeisbachEFieldName
        {
            get { return "CatalogGutter_DarcyWeisbachE"; }
        }

        public override string LeftDarcyWeisbachEFieldName
        {
            get { return "CatalogGutter_DarcyWeisbachE"; }
        }

        public override string RightDarcyWeisbachEFieldName
        {
            get { return "CatalogGutter_DarcyWeisbachE"; }
        }

        public override string ChannelHazenWilliamsCFieldName
        {
            get { return "CatalogGutter_HazenWilliamsC"; }
        }

        public override string LeftHazenWilliamsCFieldName
        {
            get { return "CatalogGutter_HazenWilliamsC"; }
        }

        public override string RightHazenWilliamsCFieldName
        {
            get { return "CatalogGutter_HazenWilliamsC"; }
        }

        public override string ChannelKuttersNFieldName
        {
            get { return "CatalogGutter_KuttersN"; }
        }

        public override string LeftKuttersNFieldName
        {
            get { return "CatalogGutter_KuttersN"; }
        }

        public override string RightKuttersNFieldName
        {
            get { return "CatalogGutter_KuttersN"; }
        }

        /// <summary>
        /// Returns a new empty list on each call, so a catalog gutter adds no roughness fields to
        /// the report.
        /// </summary>
        public override IList ReportEditorFieldDefinitions
        {
            get
            {
                return new ArrayList();
            }
        }

        #endregion

        /// <summary>
        /// Does not read any roughness-type field, so bank-channel handling keyed on the type never
        /// applies to a catalog gutter.
        /// </summary>
        public override int GetCurrentRoughtnessTypeValue()
        {
            return 0; //This method will always return a zero Roughness type for a Gutter.
        }
        public override object GetRoughnessValues(params object[] args)
        {
            IBindingFieldDefinition channelDefinition = (IBindingFieldDefinition)DomainElementEditorModel.FieldDefinitionNamed(FrictionMethodFieldName);
            return Convert.ToDouble(channelDefinition.Value);
        }

    }

    /// <summary>
    /// Domain gutter variant. It keeps the bank-channel field names of the conduit domain classes
    /// but returns a fixed 0 for roughness type and roughness value.
    /// </summary>
    public class GutterDomainIrregularChannelEditorUserControlModel : IrregularChannelEditorUserControlModelBase
    {
        public GutterDomainIrregularChannelEditorUserControlModel(IDomainElementEditorModel adomainElementEditorModel,
                                                         IApplicationModel aapplicationModel,
                                                         IDomainDataSet adomainDataSet,
                                                         string astrName,
                                                         string astrTitleKey)
            : base(adomainElementEditorModel, aapplicationModel, adomainDataSet, astrName, astrTitleKey)
        {
            
        }

        #region Abstract Method Implementation

        /// <summary>
        /// The name "RoughnessType" is supplied, but GetCurrentRoughtnessTypeValue below returns 0
        /// without reading this field.
        /// </summary>
        public override string RoughnessTypeFieldName
        {
            get { return "RoughnessType"; }
        }

        /// <summary>
        /// The bank-channel roughness names are the same strings as in the conduit domain classes.
        /// </summary>
        public override string ChannelManningNFieldName
        {
            get { return "BankChannelType_ChannelManningsN"; }
        }

        public override string ChannelTypeLeftBankStationFieldName
        {
            get
            {
                return "IrregularChannelType_LeftBankStation";
            }
        }

        public override string ChannelTypeRightBankStationFieldName
        {
            get
            {
                return "IrregularChannelType_RightBankStation";
            }
        }

        public override string LeftManningNFieldName
        {
            get { return "BankChannelType_LeftManningsN"; }
        }

        public override string RightManningNFieldName
        {
            get { return "BankChannelType_RightManningsN"; }
        }

        public override string ChannelHazenWilliamsCFieldName
        {
            get { return "BankChannelType_ChannelHazenWilliamsC"; }
        }

        public override string RightHazenWilliamsCFieldName
        {
            get { return "BankChannelType_RightHazenWilliamsC"; }
        }

        public override string LeftHazenWilliamsCFieldName
        {
            get { return "BankChannelType_LeftHazenWilliamsC"; }
        }

        public override string ChannelDarcyWeisbachEFieldName
        {
            get { return "BankChannelType_ChannelDarcyWeisbachE"; }
        }

        public override string LeftDarcyWeisbachEFieldName
        {
            get { return "BankChannelType_LeftDarcyWeisbachE"; }
        }

        public override string RightDarcyWeisbachEFieldName
        {
            get { return "BankChannelType_RightDarcyWeisbachE"; }
        }

        public override string ChannelKuttersNFieldName
        {
            get { return "BankChannelType_ChannelKuttersN"; }
        }

        public override string LeftKuttersNFieldName
        {
            get { return "BankChannelType_LeftKuttersN"; }
        }

        public override string RightKuttersNFieldName
        {
            get { return "BankChannelType_RightKuttersN"; }
        }

        /// <summary>
        /// The station and elevation names match the catalog gutter class and point to the same
        /// gutter cross-section collection.
        /// </summary>
        public override string StationFieldName
        {
            get { return "IrregularGutterCrossSection_Station"; }
        }

        public override string ElevationFieldName
        {
            get { return "IrregularGutterCrossSection_RelativeElevation"; }
        }

        public override string IrregularChannelCollectionListFieldName
        {
            get { return "IrregularGutterCrossSection"; }
        }

        /// <summary>
        /// A new empty list is created on each call, so the report shows no roughness fields for
        /// domain gutters.
        /// </summary>
        public override IList ReportEditorFieldDefinitions
        {
            get
            {
                IList fieldDefs = new ArrayList();
                return fieldDefs;
            }
        }

        /// <summary>
        /// Empty per-point roughness names, as in the catalog gutter class; the gutter collection
        /// names no roughness columns.
        /// </summary>
        public override string IrregularChannelCollection_ManningsNFieldName
        {
            get { return string.Empty; }
        }

        public override string IrregularChannelCollection_DarcyWeisbachEFieldName
        {
            get { return string.Empty; }
        }

        public override string IrregularChannelCollection_HazenWilliamsCFieldName
        {
            get { return string.Empty; }
        }

        public override string IrregularChannelCollection_KuttersNFieldName
        {
            get { return string.Empty; }
        }

       #endregion 

        public override int GetCurrentRoughtnessTypeValue()
        {
            return 0; //This method will always return a zero Roughness type for a Domain Gutter.
        }
        /// <summary>
        /// Always returns a boxed 0.0 and ignores args, without reading any field or collection.
        /// </summary>
        public override object GetRoughnessValues(params object[] args)
        {
            return 0d;
        }
    }
}
