// The event handler's sequence lookups: a class's id sequence is the "Generator" of the property
// marked with the GISObjectId custom attribute (as 177 sets it), and a generated id is the
// sequence's next value, read through the Oracle session.
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;

namespace Bentley.EngineeringContent.Storage.Oracle
{
    public partial class ECOracleRelationalStorageEventHandler
    {
        private const string ObjectIdAttribute = "GISObjectId";
        private const string GeneratorProperty = "Generator";

        /// <summary>The id property of the class (marked GISObjectId), or null.</summary>
        private static IECProperty FindObjectIdProperty(IECClass ecClass)
        {
            foreach (IECProperty property in ecClass)
            {
                if (null != property.GetCustomAttributes(ObjectIdAttribute))
                {
                    return property;
                }
            }
            return null;
        }

        /// <summary>The sequence named as Generator on the class's GISObjectId property, or null.</summary>
        private string FindSequenceInPropertyCollection(IECClass ecClass)
        {
            IECProperty idProperty = FindObjectIdProperty(ecClass);
            if (null == idProperty)
            {
                return null;
            }
            IECPropertyValue generator = idProperty.GetCustomAttributes(ObjectIdAttribute).FindPropertyValue(GeneratorProperty);
            if (null == generator || generator.IsNull || string.IsNullOrEmpty(generator.StringValue))
            {
                return null;
            }
            return generator.StringValue;
        }

        /// <summary>Gives an unset id property the next value of its class's sequence.</summary>
        private void UpdateGeneratedProperties(IECRelationalStorageSession session, IECNamedValueContainer instance)
        {
            string sequence = GetSequenceForClass(instance.ClassDefinition);
            if (null == sequence)
            {
                return;
            }
            IECPropertyValue idValue = instance.FindPropertyValue(FindObjectIdProperty(instance.ClassDefinition).Name, true, false, false);
            ECOracleRelationalStorageSession oracleSession = session as ECOracleRelationalStorageSession;
            if (null != idValue && idValue.IsNull && null != oracleSession)
            {
                idValue.StringValue = oracleSession.NextSequenceValue(sequence);
            }
        }
    }
}
