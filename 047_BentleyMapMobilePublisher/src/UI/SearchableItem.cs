// One property row of the properties grid: the feature's property (null when the feature does not
// publish it), its display name, whether it is published (checked) and whether it is searchable
// (its property carries the Searchable attribute).
using System.Linq;
using Bentley.Map.Mobile.Shared;

namespace Bentley.Map.Mobile.Publisher.UI
    {
    public class SearchableItem : ItemsControlItem<FeatureProperty>
        {
        public SearchableItem(string displayName, string name, FeatureProperty property, Feature feature)
            : base(displayName, property, property != null)
            {
            Name = name;
            Feature = feature;
            Searchable = property != null && property.CustomAttributes.Any(a => a.Name == "Searchable");
            }

        /// <summary>The property's name in the feature definition.</summary>
        public string Name { get; private set; }

        public Feature Feature { get; private set; }

        public bool Searchable { get; set; }
        }
    }
