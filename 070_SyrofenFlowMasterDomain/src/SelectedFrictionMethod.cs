namespace Syrofen.FlowMaster.Domain
{
	#region SelectedFrictionMethod
	/// <summary>
	/// Defines Friction Methods to choose
	/// </summary>
	public enum SelectedFrictionMethod
	{
		/// <summary>No method chosen yet (a stored -1).</summary>
		None = -1,
		/// <summary/>
		Mannings = 0, 
		/// <summary/>
		HazenWilliams, 
		/// <summary/>
		Kutters, 
		/// <summary/>
		DarcyWeisbachColebrookWhite, 
		/// <summary/>
		DarcyWeisbachSwameeJain,

	};
	#endregion
}
