using System;

namespace Syrofen.Drawing
{
    /// <summary>
    /// Marks a member of a drawing object class that stands between the drawing library and the classes that
    /// replaced it; it carries no data.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class ShimDrawingLibraryAttribute : Attribute
    {
    }
}
