/*
 * Contract exposing a settable WinForms Form as the implementer's parent form.
 */
using System.Windows.Forms;

namespace Syrofen.Framework.UI.Integration
{
    public interface IParentFormUI
    {
        Form ParentForm { get; set; }
    }
}
