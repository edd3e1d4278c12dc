using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Interop.Xft;
using Bentley.Map.Mobile.NativeApiWrapper;
using Bentley.Map.Mobile.Shared;
using MicroStationDGN = Bentley.Interop.MicroStationDGN;

namespace Bentley.Map.Mobile.Publisher.PublishAPI
    {
    /// <summary>
    /// Custom attribute factory for an instance label (XFT instance label).
    /// </summary>
    class InstanceLabelCustomAttributeFactory : CustomAttributeFactory
        {
        /// <summary>
        /// Creates a custom attribute XFT instance label.
        /// </summary>
        /// <returns>Custom attribute for an instance label</returns>
        public override CustomAttribute CreateCustomAttribute()
            {
            // Instance schema type; the validator looks for this exact name on a feature to decide
            // whether it has a display label.
            return new CustomAttribute("InstanceLabelSpecification", CustomAttribute.SchemaType.Instance);
            }
        }

    /// <summary>
    /// Creates a Feature object based on an external feature data
    /// </summary>
    public class XftFactory : Feature
        {
        /// <summary>
        /// One feature manager is shared by every BuildFeature call in the process.
        /// </summary>
        private static FeatureMgr s_featureManager = new FeatureMgrClass();

        /// <summary>
        /// Converts an external feature definition into a feature object
        /// </summary>
        /// <param name="name">Feature name</param>
        /// <returns>Feature object</returns>
        public static Feature BuildFeature(string name)
            {
            FeatureDef featDef = null;

            Feature feat = new Feature(name);
            // The Feature is already constructed with the name before this check runs.
            if (name == null)
                throw new ArgumentNullException("name");

                // Exceptions from the lookup are not caught here, unlike in FeatureValidator, so
                // one failing name stops BuildPublishingInfo.
                featDef = s_featureManager.GetFeatureDefinition(feat.Name);

            //if no feature definition, ignore
            if (null == featDef)
                return feat;

            feat.DisplayName = featDef == null ? feat.Name : featDef.DisplayName;
            // The property list always starts empty, so Searchable checks on features built here
            // find no properties.
            feat.Properties = new List<FeatureProperty>();

            // Collection features are marked with a class hint whose NamedGroupIsAssembly value is
            // 1, stored as a Long.
            if (featDef.IsCollection)
                {
                CustomAttribute attribute = new CustomAttribute("ECDbClassHint", CustomAttribute.SchemaType.Class);
                attribute.AttributeProperties.Add("NamedGroupIsAssembly", new PropertyValue(1, PropertyValue.PropertyType.Long));
                feat.CustomAttributes.Add(attribute);
                }

            return feat;
            }

        /// <summary>
        /// Builds a collection of the feature object that contains attributes and feature name
        /// based on external feature manager defined features.
        /// </summary>
        /// <returns>Feature collection</returns>
        public static PublishingInfo BuildPublishingInfo()
            {
            return BuildPublishingInfo(true);
            }

        /// <summary>
        /// Builds a collection of the feature object that contains attributes and feature name
        /// based on external feature manager defined features.
        /// </summary>
        /// <param name="sessionFeaturesOnly">Use features from the current session only when <c>true</c>.
        /// Use all features when <c>false</c>.</param>
        /// <returns>Feature collection</returns>
        public static PublishingInfo BuildPublishingInfo(bool sessionFeaturesOnly)
            {
            PublishingInfo publishPackage = new PublishingInfo();
            // Each call creates a new job id, so two builds of the same features never share one.
            publishPackage.JobId = Guid.NewGuid().ToString();

            List<string> featureNames = XfmHelper.GetAllFeatureNames(sessionFeaturesOnly);
            // Excepting an empty list removes no names but does drop duplicates, ignoring case, so
            // "Pipe" and "PIPE" become a single feature, keeping the first one seen.
            featureNames = featureNames.Except(new List<string>(), StringComparer.InvariantCultureIgnoreCase).ToList();

            List<Feature> features = new List<Feature>();
            // Order follows the feature manager's name list after duplicates are removed.
            foreach (Feature feature in featureNames.Select(featureName => BuildFeature(featureName)).ToList())
                features.Add(feature);

            publishPackage.SetAllFeatures(features);
            return publishPackage;
            }
        }

    /// <summary>
    /// Custom attribute factory for a priority (XFT ClassPriority).
    /// </summary>
    class PriorityCustomAttributeFactory : CustomAttributeFactory
        {
        /// <summary>
        /// Creates a custom attribute with name "ClassPriority" and property schema type.
        /// </summary>
        /// <returns>Custom attribute with name ClassPriority</returns>
        public override CustomAttribute CreateCustomAttribute()
            {
            return new CustomAttribute("ClassPriority", CustomAttribute.SchemaType.Property);
            }
        }

    /// <summary>
    /// Current session data static access
    /// </summary>
    public sealed class ActivePublishingInfo
        {
        private JobInfo m_info;
        /// <summary>
        /// Created eagerly when the class is first used; the private constructor keeps this the
        /// only instance.
        /// </summary>
        private static ActivePublishingInfo s_instance = new ActivePublishingInfo();
        private ActivePublishingInfo()
            {
            }

        /// <summary>
        /// Singleton
        /// </summary>
        public static ActivePublishingInfo Instance
            {
            get
            {
            return s_instance;
            }
            }

        /// <summary>
        /// Active job info instance.
        /// </summary>
        public JobInfo Info 
            {
            get
                {
                // Stays null until an internal caller sets it.
                return this.m_info;
                }
            internal set
                {
                // Once set, Info can be replaced but never cleared back to null.
                if (value == null)
                    throw new ArgumentNullException("value");
                this.m_info = value;
                }
            }
        }

    /// <summary>
    /// Custom attribute factory for the Searchable custom attribute.
    /// </summary>
    class SearchableCustomAttributeFactory : CustomAttributeFactory
        {
        /// <summary>
        /// Creates a custom attribute searchable type.
        /// </summary>
        /// <returns>Custom attribute named Searchable</returns>
        public override CustomAttribute CreateCustomAttribute()
            {
            // This name must match the "Searchable" string that FeatureValidator checks on
            // property attributes.
            return new CustomAttribute("Searchable", CustomAttribute.SchemaType.Class);
            }
        }

    /// <summary>
    /// Custom attribute factory for the SearchSuggestion custom attribute.
    /// </summary>
    class SearchSuggestionCustomAttributeFactory : CustomAttributeFactory
        {
        /// <summary>
        /// Creates a custom attribute search suggestion type.
        /// </summary>
        /// <returns>Custom attribute named SearchSuggestion</returns>
        public override CustomAttribute CreateCustomAttribute()
            {
            return new CustomAttribute("SearchSuggestion", CustomAttribute.SchemaType.Class);
            }
        }
    }
