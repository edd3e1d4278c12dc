using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Interop.Xft;
using Bentley.Map.Mobile.Shared;

namespace Bentley.Map.Mobile.Publisher.PublishAPI
    {
    /// <summary>
    /// Validates the features
    /// </summary>
    class FeatureValidator
        {
        private IEnumerable<Feature> m_features;
        private bool m_nofeatures = false;

        /// <summary>
        /// Keeps only the features that have a definition with properties in the feature manager
        /// </summary>
        /// <param name="features">features in an enumerable objects collection</param>
        public FeatureValidator(IEnumerable<Feature> features)
            {
                // A null collection is remembered rather than thrown on, so ValidateFeatures can
                // report a warning instead of failing.
                if(features == null)
                    {
                    m_nofeatures = true;
                    return;
                    }

            var featureManager = new FeatureMgrClass();
            // The filter is deferred, so the feature manager is queried again each time m_features
            // is enumerated, once per validation check.
            this.m_features = features.Where((feat) =>
                {
                    FeatureDef featDef = null;
                    // A lookup that throws is treated like a missing definition, so the feature is
                    // dropped instead of failing construction.
                    try
                    {
                        featDef = featureManager.GetFeatureDefinition(feat.Name);
                    }
                    catch(Exception)
                    {
                    }
                    //if no definitons or no properties we have no use for this feature
                    if (null == featDef)
                        return false;
                    // Definitions with zero properties are excluded along with missing ones.
                    return (featDef.PropertyCount > 0);
                });
            }

        /// <summary>
        /// Validates features
        /// </summary>
        /// <returns></returns>
        public ValidationResults ValidateFeatures()
            {
            var results = new ValidationResults();
            // With no collection there is nothing to enumerate, so the other checks are skipped
            // and only this warning is returned.
            if (m_nofeatures)
                {
                    results.SetWarning("Features validator", "No features validated");
                    return results;
                }

            // A missing searchable property is only a warning and leaves Valid true.
            if (!AllFeaturesContainSearchableProperty())
                results.SetWarning(Res.Warning_title_Features_without_searchable_attribute_exist, Res.Warning_Features_without_searchable_attribute_exist);

            // Any Error makes Valid false, so a missing display label blocks publishing.
            if (!AllFeaturesContainDisplayLabel())
                results.SetError("Features validator", "Features with a searchable property must have an instance label specification");
    
            return results;
            }

        /// <summary>
        /// Check if all features have have a searchable property, returns true means that all features have at least one searchable property, otherwise false.
        /// </summary>
        /// <returns></returns>
        private bool AllFeaturesContainSearchableProperty()
            {
            // Returns true when there are no features, because All on an empty sequence is true.
            // The attribute name must match "Searchable" exactly, with case.
            return this.m_features.All(feature => feature.Properties.Any(prop => prop.CustomAttributes.Any(attribute => attribute.Name == "Searchable")));
            }

        /// <summary>
        /// Checks if all features with a searchable property contain a display label
        /// </summary>
        /// <returns>returns true means that all features with a searchable property have an instance label specification, otherwise false.</returns>
        private bool AllFeaturesContainDisplayLabel()
            {
            // Only features with at least one searchable property need a label; features with none
            // pass this check.
            var featuresWithSearchableProperty = this.m_features.Where(feature => feature.Properties.Any(prop => prop.CustomAttributes.Any(attribute => attribute.Name == "Searchable")));
            return featuresWithSearchableProperty.All(feature => feature.CustomAttributes.Any(attribute => attribute.Name == "InstanceLabelSpecification"));
            }
        }

    /// <summary>
    /// Validation results - issues
    /// </summary>
    public class ValidationResults
        {
        /// <summary>
        /// Indicates the display title and message content info
        /// </summary>
        public class Notification
            {
            /// <summary>
            /// Creates an object that contains the title and message info
            /// </summary>
            /// <param name="title">Issue title</param>
            /// <param name="message">Issue display info</param>
            public Notification(string title, string message)
                {
                this.Title = title;
                this.Message = message;
                }

            /// <summary>
            /// Issue display title
            /// </summary>
            public string Title { get; private set; }

            /// <summary>
            /// Issue display info
            /// </summary>
            public string Message { get; private set; }
            }

        /// <summary>
        /// Set the warning title and text
        /// </summary>
        /// <param name="title">Message box title</param>
        /// <param name="message">Message box contents</param>
        public void SetWarning(string title, string message)
            {
            // A second call replaces the earlier warning, so only the last one set is kept.
            this.Warning = new Notification(title, message);
            }

        /// <summary>
        /// Set the error title and text
        /// </summary>
        /// <param name="title">Message box title</param>
        /// <param name="message">Message box contents</param>
        public void SetError(string title, string message)
            {
            // As with warnings, only the last error set is kept.
            this.Error = new Notification(title, message);
            }

        /// <summary>
        /// Issue object creator
        /// </summary>
        public ValidationResults()
            {
            }

        /// <summary>
        /// Checks if all validations were completed with no error which means no fatal issues found.
        /// </summary>
        public bool Valid
            {
            get 
                {
                // Warnings never affect validity; only a set Error does.
                return this.Error == null;
                }
            }

        /// <summary>
        /// Holds warning data
        /// </summary>
        public Notification Warning { get; private set; }

        /// <summary>
        /// Holds error data
        /// </summary>
        public Notification Error { get; private set; }
        }
    }
