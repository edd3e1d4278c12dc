/*
 * Pairs a field and its property with a feature, and stores the Searchable flag as custom
 * attributes on that property. Reading the flag checks for an attribute named Searchable. Setting
 * it true adds SearchSuggestion and then Searchable through CustomAttributesHelper, creating and
 * attaching the property if needed. Setting it false removes both, which takes the property out of
 * the feature once no attributes are left.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile
{
using System;
using Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI;
using Syrofen.Domain.DataExchange.IModel.MapMobile.Library;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Support.Support;

    public class SearchableItem : ItemsControlItem<IFeatureProperty>
    {
        public bool Searchable
        {
            get
            {
                // A null Value, or one without the container interface, reads as not searchable.
                var attributes = Value as ICustomAttributeContainer;

                if( attributes == null || !attributes.CustomAttributes.Exists( customAttribute => customAttribute.Name.Equals("Searchable")))
                {
                    return false;
                }

                return true;
            }
            set
            {
                if (value)
                {
                    ICustomAttributeFactory factory = new SearchSuggestionCustomAttributeFactory();
                    // With removeOther false, other properties keep their attributes, so several
                    // properties of one feature can be searchable. Setting true twice still leaves
                    // one attribute of each name, because adding replaces an equal one.
                    CustomAttributesHelper.AddCustomAttributeToProperties(Feature, this, false, factory.CreateCustomAttribute());

                    factory = new SearchableCustomAttributeFactory();
                    CustomAttributesHelper.AddCustomAttributeToProperties(Feature, this, false, factory.CreateCustomAttribute());
                }
                else
                {
                    // If Value is null, nothing happens. If Value is later dropped from the
                    // feature, it is still held here, so setting true again puts it back.
                    CustomAttributesHelper.RemoveCustomAttribute( Feature, Value, "Searchable");
                    CustomAttributesHelper.RemoveCustomAttribute( Feature, Value, "SearchSuggestion" );
                }
            }
        }

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        IFeature Feature { get; set; }

        public SearchableItem( IField field, IFeature feature, IFeatureProperty property ) : base( field, property )
        {
            Feature = feature;
        }
    }
}
