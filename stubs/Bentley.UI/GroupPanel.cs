// Stand-in for the maker's Bentley.UI group panel: the layout presets that a property pane is laid out by
// (the values 031 names).
namespace Bentley.UI.Controls.WinForms.GroupPanel
{
    public enum GroupLayoutPreset
    {
        Flat = 0,
        TwoColumnLayout = 1,
    }
}
