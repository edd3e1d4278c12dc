// The names of fields every modeling element has, read by name (member.ToString()); 202 names
// it too.
namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    public enum ModelingElementField
    {
        ElementID,
        Label,
        Notes,
    }
}
