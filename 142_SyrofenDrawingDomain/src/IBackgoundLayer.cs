/*
 * Describes a labeled, editable background layer with notes, a visibility flag, an active flag, a
 * parent ID and an index.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
    public interface IBackgoundLayer : IEditLabeled, ILabeled
    {
        string Notes { get; set; }

        bool Visible { get; set; }

        bool Active { get; set; }

        int ParentID { get; set; }

        int Index { get; set; }
    }
}
