namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Defines enumeration of weighted roughness method.
	/// </summary>
	public enum SelectedWeightedRoughnessMethod
	{
		/// <summary/>
		Pavlovskii,
		/// <summary/>
		Hortons,
		/// <summary/>
		Colebatch,
		/// <summary/>
		Cox,
		/// <summary/>
		Lotters,
		/// <summary/>
		ImprovedLotters,

		// Other names the worksheet forms (067) use for the members above.
		PavlovskiiMethodImplicit = Pavlovskii, HortonsMethodExplicit = Hortons, ColebatchMethod = Colebatch,
		CoxMethod = Cox, LottersMethod = Lotters, ImprovedLottersMethod = ImprovedLotters
	}
}
