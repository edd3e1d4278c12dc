// Written for the build: the names of fields every modeling element has, read by name
// (member.ToString()), declared nowhere in the first commit (202 names it too).
namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    public enum ModelingElementField
    {
        ElementID,
        Label,
        Notes,
    }
}
