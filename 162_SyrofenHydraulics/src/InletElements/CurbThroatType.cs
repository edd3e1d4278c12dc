namespace Syrofen.Hydraulics.InletElements
{
	///<summary>
	///Curb throat type. Used for combining grate and curb sections.
	///Horizontal type is used for 'flush gutter' types.
	///</summary>
    public enum CurbThroatType
    {
        HORIZONTAL = 0,
        INCLINED,
        VERTICAL
    }
}
