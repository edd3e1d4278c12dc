// The key under which IModelServices keeps the relationship data of an instance (its schema, class
// and instance id). Two keys are equal when all three parts are.
using System;

namespace Bentley.IModelToolkit.DgnUtilities
{
    public sealed class ECKey : IEquatable<ECKey>
    {
        public ECKey(string schemaName, string className, string instanceId)
        {
            SchemaName = schemaName;
            ClassName = className;
            InstanceId = instanceId;
        }

        public string SchemaName { get; private set; }
        public string ClassName { get; private set; }
        public string InstanceId { get; private set; }

        public bool Equals(ECKey other)
        {
            return other != null && SchemaName == other.SchemaName && ClassName == other.ClassName && InstanceId == other.InstanceId;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ECKey);
        }

        public override int GetHashCode()
        {
            return (SchemaName + "\u0001" + ClassName + "\u0001" + InstanceId).GetHashCode();
        }
    }
}
