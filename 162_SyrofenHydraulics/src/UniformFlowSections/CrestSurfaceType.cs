namespace Syrofen.Hydraulics.UniformFlowSections
{
	///<summary>
	///Enumeration containing two crest surfaces for embankment calculations.
	///</summary>
    public enum CrestSurfaceType
    {
		///<summary>
		///Embankment crest is gravel.
		///</summary>
        Gravel = 0,
		///<summary>
		///Embankment crest is paved.
		///</summary>
        Paved = 1
    }
}
