// Stand-in for the maker's ECObjects (outside code): the members 127's ECSchemaLibrary calls besides
// the ones above: the standard property categories of the property pane, the format string
// attribute, the instance label specification and the list form of a container's custom attributes.
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.UI
{
    public static partial class ECPropertyPaneExtensions
    {
        public static void SetCategory(this IECProperty property, IECInstance category)
        {
            ECPropertyPane.SetCategory(property, category);
        }

        public static void SetCategory(this IECProperty property, ECPropertyPane.PropertyCategory category)
        {
            ECPropertyPane.SetCategory(property, ECPropertyPane.CreateStandardCategory(category));
        }
    }
}

namespace Bentley.ECObjects.Standards
{
    /// <summary>Names the property whose value labels the instances of a class.</summary>
    public class InstanceLabelSpecification
    {
        private static readonly ECClass s_class = NewClass();

        private static ECClass NewClass()
        {
            var ecClass = new ECClass("InstanceLabelSpecification") { IsCustomAttribute = true };
            ecClass.Add(new ECProperty("PropertyName", ECObjects.StringType));
            return ecClass;
        }

        public InstanceLabelSpecification(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }

        public void ApplyTo(IECClass ecClass)
        {
            IECInstance attribute = s_class.CreateInstance();
            attribute["PropertyName"].StringValue = PropertyName;
            ecClass.SetCustomAttribute(attribute);
        }
    }
}

namespace Bentley.ECObjects.Schema
{
    public static class ECCustomAttributeContainerExtensions
    {
        /// <summary>The container's custom attributes (never null).</summary>
        public static IList<IECInstance> GetCustomAttributes(this IECCustomAttributeContainer container)
        {
            return container.GetCustomAttributeList();
        }
    }
}
