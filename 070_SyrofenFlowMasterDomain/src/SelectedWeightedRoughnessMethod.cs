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

	}
}
