namespace Syrofen.FlowMaster.Domain
{
	#region SelectedFrictionMethod
	/// <summary>
	/// Defines Friction Methods to choose
	/// </summary>
	public enum SelectedFrictionMethod
	{
		/// <summary/>
		Mannings = 0, 
		/// <summary/>
		HazenWilliams, 
		/// <summary/>
		Kutters, 
		/// <summary/>
		DarcyWeisbachColebrookWhite, 
		/// <summary/>
		DarcyWeisbachSwameeJain
	};
	#endregion
}
