namespace Syrofen.GraphicsLibrary.Support
{
    #region gl_c_std_defs.h Constants

    // Color Symbol Shape
    public enum ColorSymbolShape
    {
        Circle,
        Bar,
        Polygon,
    }

    // Drawing Selection Type
    public enum DrawingSelectionType : byte
    {
        None,
        Explicit,
        Implicit,
        // Other names the drawing part (140) uses.
        Selected = Explicit, SimpleSelected = Explicit, Unselected = None, SelectedBecauseOfAttachment = Implicit, SetMember = Implicit,
    }

    // Face
    public enum Face
    {
        /// <summary>
        /// Values match the OpenGL face enumerants, so a member can be passed straight to the
        /// graphics device.
        /// </summary>
        Front = 0x0404,
        Back = 0x0405,
        FrontAndBack = 0x0408,
    }

    // Font Outline Format
    public enum FontOutlineFormat
    {
        /// <summary>
        /// Values match OpenGL's outline font format, lines or polygons.
        /// </summary>
        Lines = 0,
        Polygons = 1,
        Linear = 2,
    }

    #endregion
}
