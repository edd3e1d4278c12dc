/*
 * A named tree element that groups fields. Fields can be shifted up or down within it, and it
 * carries Expanded and On flags plus a setter for its name.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.Manager
{
    public interface IWorkspaceCategory : ITreeElement, Syrofen.Support.Support.INamable
    {
        FieldCollection Fields { get;}

        void ShiftUp(IField field);
        void ShiftDown(IField field);

        bool Expanded { get; set; }
        bool On { get; set; }

        void SetCategoryName(string categoryName);
    }
}
