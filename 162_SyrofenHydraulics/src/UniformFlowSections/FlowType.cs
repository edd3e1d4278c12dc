namespace Syrofen.Hydraulics.UniformFlowSections
{
    ///<summary>
    ///Enumeration indicating flow type.  Only 3 are currently applicable for any open channel.
	///That is SubCritical, Critical, and SuperCritical.
    ///</summary>
    public enum FlowType
    {
        ///<summary>
        ///Flow state is subcritical.
        ///</summary>
        SubCritical,
		///<summary>
		///Flow state is critical.
		///</summary>
		Critical,
		///<summary>
		///Flow state is super critical.
		///</summary>
		SuperCritical,
		///<summary>
		///There should never be a reason to use this as a result.
		///NotApplicable is only used when setting the flow type in
		///section calculated arguments.
		///</summary>
		NotApplicable
    }
}
