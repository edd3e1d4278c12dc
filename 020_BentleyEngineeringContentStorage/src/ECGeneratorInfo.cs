/*
 * Describes a named generator of a given kind and the type names it can serve. AppliesTo tests one
 * type name against that list.
 */
namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    public class ECGeneratorInfo : IECGeneratorInfo
    {
        private string m_generatorName;
        private string m_generatorType;
        private string[] m_supportedTypes;
        public ECGeneratorInfo(string generatorName, string generatorType, string[] supportedTypes)
        {
            m_generatorName = generatorName;
            m_generatorType = generatorType;
            m_supportedTypes = supportedTypes;
        }
        /// <summary>
        /// Uses ordinal, case-sensitive string equality against each supported type. Returns false
        /// when the list is null, and a null type name matches only a null entry.
        /// </summary>
        public virtual bool AppliesTo(string typeToTest)
        {
            if(null==m_supportedTypes)
                return false;
            foreach (string supportedType in m_supportedTypes)
            {
                if (typeToTest == supportedType)
                    return true;
            }
            return false;
        }
        public virtual string[] SupportedTypes { get { return m_supportedTypes; } set { m_supportedTypes = value; } }
        public virtual string GeneratorName { get { return m_generatorName; } set { m_generatorName = value; } }
        public virtual string GeneratorType { get { return m_generatorType; } set { m_generatorType = value; } }
    }
}
