using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;


namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Attribute definition built entirely from constructor arguments rather than from a stored
    /// schema.
    /// </summary>
    public class DisconnectedAttributeDefinition : AttributeDefinitionBase
    {
        //data
        private IChoiceValidater m_ichoicevalidater;
        private string m_stringName;
        private string m_stringTypeCategory;
        private Type m_type;
        private Unit m_unitStorage;

        //constructors
        public DisconnectedAttributeDefinition(string astringName, Type atype) : this(astringName, atype, null, null, null, null, null, null, null) { }
        public DisconnectedAttributeDefinition(string astringName, Type atype, string astringTypeCategory) : this(astringName, atype, astringTypeCategory, null, null, null, null, null, null) { }
        public DisconnectedAttributeDefinition(string astringName, Type atype, string astringTypeCategory, Unit aunitStorage, IChoiceValidater avalidater) : this(astringName, atype, astringTypeCategory, aunitStorage, avalidater, null, null, null, null) { }
        public DisconnectedAttributeDefinition(string astringName, Type atype, string astringTypeCategory, Unit aunitStorage, IChoiceValidater avalidater, string astringLabelKey) : this(astringName, atype, astringTypeCategory, aunitStorage, avalidater, astringLabelKey, null, null, null) { }
        public DisconnectedAttributeDefinition(string astringName, Type atype, string astringTypeCategory, Unit aunitStorage, IChoiceValidater avalidater, string astringLabelKey, string astringCategory, string astringNotesKey, object aobjectDefaultValue) : base(astringLabelKey, astringCategory, astringNotesKey, aobjectDefaultValue)
        {
            m_stringName = astringName;
            m_type = atype;
            m_stringTypeCategory = astringTypeCategory;
            // Cast to object so the null test is a reference comparison even if Unit overloads ==;
            // null becomes Unit.None.
            m_unitStorage = (object)aunitStorage == null ? Unit.None : aunitStorage;
            // A null validater is replaced by the "none" validater so Validater never returns
            // null.
            m_ichoicevalidater = avalidater == null ? ChoiceValidaterFactory.Current.FromString("none") : avalidater;
        }

        //properties
        public override string Name { get { return m_stringName; } }
        public override Unit StorageUnit { get { return m_unitStorage; } }
        public override Type Type { get { return m_type; } }
        public override string TypeCategory { get { return m_stringTypeCategory; } }
        public override IChoiceValidater Validater { get { return m_ichoicevalidater; } }
    }
}
