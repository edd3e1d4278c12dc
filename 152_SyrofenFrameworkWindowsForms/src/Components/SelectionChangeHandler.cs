using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.Framework.Windows.Forms.Components
{
    /// <summary>
    /// The rows selected in a VirtualListViewControl changed.
    /// </summary>
    public delegate void SelectionChangeHandler(SelectionChangeEventArgs e);
}
