/*
 * Data contracts for a serialized key listing. The root holds an instances list, and each instance
 * carries ids, schema and class names, an eTag, and a properties object read as a BingMapKey. The
 * DataMember names map these camelCase wire names onto the C# properties, and EmitDefaultValue
 * true keeps null or zero members in serialized output.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Syrofen.Framework.Support
{
    [DataContract]
    public class BingMapKey
    {
        [DataMember(Name = "key", EmitDefaultValue = true)]
        public string Key { get; set; }

        [DataMember(Name = "expirationDate", EmitDefaultValue = true)]
        public string ExpirationDate { get; set; }

        [DataMember(Name = "productId", EmitDefaultValue = true)]
        public int ProductId { get; set; }

        [DataMember(Name = "appName", EmitDefaultValue = true)]
        public string AppName { get; set; }
    }

    [DataContract]
    public class Instance
    {
        [DataMember(Name = "instanceId", EmitDefaultValue = true)]
        public string InstanceId { get; set; }

        [DataMember(Name = "schemaName", EmitDefaultValue = true)]
        public string SchemaName { get; set; }

        [DataMember(Name = "className", EmitDefaultValue = true)]
        public string ClassName { get; set; }

        /// <summary>
        /// The wire name is properties, not the property's own name.
        /// </summary>
        [DataMember(Name = "properties", EmitDefaultValue = true)]
        public BingMapKey BingMapKey { get; set; }

        [DataMember(Name = "eTag", EmitDefaultValue = true)]
        public string eTag { get; set; }
    }

    [DataContract]
    public class BingKeyRootInformation
    {
        [DataMember(Name = "instances", EmitDefaultValue = true)]
        public List<Instance> Instances { get; set; }
    }
}
