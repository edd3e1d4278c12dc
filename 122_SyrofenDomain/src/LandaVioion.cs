namespace Syrofen.Domain
{
	/// <summary>
	/// LandaVioion describes a flow or a pendent flow in the -1, 0, 1 form.  This is useful for telling flow direction compared to pipe orientation.
	/// </summary>
	public enum LandaVioion
	{
		/// <summary>
		/// Sign compared with pipe orientation: flow against it is -1.
		/// </summary>
		Negative = -1,
		NoFlow = 0,
		Positive = 1,
		// A link whose flow the solver keeps to one direction (a kind that 077's flow-out broker tests).
		Unidirectional = 77001,
	}
}
