/*
 * Adds and removes named custom attributes on a feature and on its properties. Removal matches
 * attributes by exact, case-sensitive name. When a property loses its last attribute, that
 * property is taken out of the feature, so a property removed this way leaves no empty entry
 * behind. AddCustomAttributeToProperties creates the property for a SearchableItem if it has none,
 * attaches it to the feature, and then puts the attribute on it. Any equal attribute already on
 * the property is replaced; for CustomAttribute, equal means having the same Name.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile.Library
{
using System;
using System.Linq;
using Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Support.Support;

    public static class CustomAttributesHelper
    {
        public static void RemoveInstanceLabelFromFeature(Feature feature)
        {
            if( feature == null )
            {
                return;
            }

            // Only the first attribute named InstanceLabelSpecification is checked. It is removed
            // only when its property map holds a "PropertyName" key, so a label attribute without
            // that key stays on the feature.
            var customAttribute = feature.CustomAttributes.FirstOrDefault( ca => ca.Name.Equals( "InstanceLabelSpecification" ) );
            if( customAttribute != null && customAttribute.AttributeProperties.ContainsKey( "PropertyName" ) )
            {
                feature.CustomAttributes.Remove( customAttribute );
            }
        }

        public static void RemoveCustomAttributes(IFeature feature, string name)
        {
            // A null feature throws here, while RemoveInstanceLabelFromFeature returns quietly.
            feature.CustomAttributes.RemoveAll(customAttribute => customAttribute.Name.Equals(name));
        }

        public static void RemoveCustomAttribute(IFeature feature, IFeatureProperty featureProperty, string name)
        {
            if(featureProperty != null)
            {
                featureProperty.CustomAttributes.RemoveAll(customAttribute => customAttribute.Name.Equals(name));

                // Example: a property holding Searchable and SearchSuggestion keeps its place
                // after "Searchable" is removed, and leaves feature.Properties once
                // "SearchSuggestion" is removed too.
                if(featureProperty.CustomAttributes.Count == 0)
                {
                    feature.Properties.Remove(featureProperty);
                }
            }
        }

        public static void RemoveCustomAttributeFromProperties(Feature feature, string name)
        {
            if( feature == null || name == null)
            {
                return;
            }
            // FindAll builds a separate list, so RemoveCustomAttribute can remove properties from
            // feature.Properties while this loop runs without breaking the enumeration.
            foreach( var property in feature.Properties.FindAll(property => property.CustomAttributes.Exists(customAttribute => customAttribute.Name.Equals(name))))
            {
                RemoveCustomAttribute(feature, property, name);
            }
        }

        public static void AddCustomAttributeToProperties( IFeature feature, SearchableItem item, bool removeOther, ICustomAttribute attribute)
        {
            if(removeOther)
            {
                // With removeOther, an equal attribute is first taken off the first property
                // holding it, so it ends up only on the item's property; the other property stays
                // even if left empty.
                var removeProperty = feature.Properties.FirstOrDefault( property => property.CustomAttributes.Contains( attribute ) );
                if(removeProperty != null)
                {
                    removeProperty.CustomAttributes.Remove( attribute );
                }
            }
            
            if(item.Value == null)
            {
                // The new property is stored back on the item, so later calls reuse it.
                item.Value = new FeatureProperty(item.Field);
            }

                // Contains compares FeatureProperty objects by name, so another object with the
                // same field name counts as present and no duplicate is added.
                if(!feature.Properties.Contains(item.Value))
            {
                feature.Properties.Add(item.Value);
            }

            AddCustomAttributeToContainer( item.Value, attribute );
        }

        /// <summary>
        /// Removing before adding swaps in the new instance, with its own AttributeProperties and
        /// Schema, and moves it to the end of the list.
        /// </summary>
        static void AddCustomAttributeToContainer( ICustomAttributeContainer container, ICustomAttribute customAttribute )
        {
            if(container.CustomAttributes.Contains(customAttribute))
            {
                container.CustomAttributes.Remove(customAttribute);
            }

            container.CustomAttributes.Add( customAttribute );
        }
    }
}
