using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// The workspace-only "NodeReversalField" that the property grid customization adds to links (same id,
    /// name and category), for editor models that offer it as their reverse-nodes command field.
    /// </summary>
    public class NodeReversalField : WorkspaceField
    {
        public NodeReversalField()
            : base(0, 2147483642, "NodeReversalField", TextManager.Current["NodeReversalField"], "IdahoPipe",
                   TextManager.Current["domainStandardFieldsCategory"], string.Empty, string.Empty, string.Empty, "domainStandardFieldsCategory", -1, null)
        {
        }
    }
}
