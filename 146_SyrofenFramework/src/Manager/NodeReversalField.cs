using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// The workspace-only "NodeReversalField" that the property grid customization adds to links (same id,
    /// name and category), for editor models that offer it as their reverse-nodes command field, whose
    /// definition reads it as an attribute definition: a command, with no value of its own, so its value read
    /// (a report's row, the property grid) gives the empty default where a workspace field has no values.
    /// </summary>
    public class NodeReversalField : WorkspaceField, IAttributeDefinition, IField
    {
        public NodeReversalField()
            : base(0, 2147483642, "NodeReversalField", TextManager.Current["NodeReversalField"], "IdahoPipe",
                   TextManager.Current["domainStandardFieldsCategory"], string.Empty, string.Empty, string.Empty, "domainStandardFieldsCategory", -1, null)
        {
        }

        public new object GetValue(int id)
        {
            return DefaultValue;
        }

        public object DefaultValue
        {
            get { return string.Empty; }
        }

        public System.Type Type
        {
            get { return typeof(string); }
        }

        public string TypeCategory
        {
            get { return string.Empty; }
        }

        public Syrofen.Support.Units.Unit StorageUnit
        {
            get { return Syrofen.Support.Units.Unit.None; }
        }

        public Syrofen.Framework.Support.IChoiceValidater Validater
        {
            get { return null; }
        }
    }
}
