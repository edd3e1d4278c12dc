// Adds and removes the publishing custom attributes on a feature and its properties (the instance
// label, search suggestions, class priority).
using System.Linq;
using Bentley.Map.Mobile.Publisher.PublishAPI;
using Bentley.Map.Mobile.Publisher.UI;
using Bentley.Map.Mobile.Shared;

namespace Bentley.Map.Mobile.Publisher.Util
    {
    internal static class CustomAttributesHelper
        {
        public static void RemoveCustomAttribute(CustomAttributeContainer container, string name)
            {
            container.CustomAttributes.RemoveAll(attribute => attribute.Name == name);
            }

        public static void RemoveInstanceLabelFromFeature(Feature feature)
            {
            RemoveCustomAttribute(feature, new InstanceLabelCustomAttributeFactory().CreateCustomAttribute().Name);
            }

        /// <summary>Labels the feature's instances with the item's property.</summary>
        public static void AddInstanceLabel(Feature feature, SearchableItem item)
            {
            RemoveInstanceLabelFromFeature(feature);
            CustomAttribute label = new InstanceLabelCustomAttributeFactory().CreateCustomAttribute();
            label.AttributeProperties.Add("PropertyName", new PropertyValue(item.Name, PropertyValue.PropertyType.STRING));
            feature.CustomAttributes.Add(label);
            }

        public static void RemoveCustomAttributesFromProperties(Feature feature, string name)
            {
            foreach (FeatureProperty property in feature.Properties)
                RemoveCustomAttribute(property, name);
            }

        /// <summary>Gives the attribute to the item's property (made when the feature lacks it);
        /// with exclusive, the feature's other properties lose it.</summary>
        public static void AddCustomAttributeToProperties(Feature feature, SearchableItem item, bool exclusive, CustomAttribute attribute)
            {
            if (exclusive)
                RemoveCustomAttributesFromProperties(feature, attribute.Name);
            FeatureProperty property = feature.Properties.FirstOrDefault(p => p.Name == item.Name);
            if (property == null)
                {
                property = new FeatureProperty(item.Name);
                feature.Properties.Add(property);
                }
            if (!property.CustomAttributes.Contains(attribute))
                property.CustomAttributes.Add(attribute);
            }
        }
    }
