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

		// Other names the worksheet forms (067) use for the members above.
		Kutter = Kutters,
		DarcyWeisbach_Colebrook = DarcyWeisbachColebrookWhite, DarcyWeisbach_SwameeJain = DarcyWeisbachSwameeJain,
		ColebrookWhite = DarcyWeisbachColebrookWhite, UniformRoughness = DarcyWeisbachSwameeJain,
		Colebrook_White = DarcyWeisbachColebrookWhite, Darcy_Weisbach = DarcyWeisbachSwameeJain,
		ColebrookWhiteEquation = DarcyWeisbachColebrookWhite, DarcyWeisbachEquation = DarcyWeisbachSwameeJain,
		DarcyWeisbachByColebrook = DarcyWeisbachColebrookWhite, DarcyWeisbachByMoody = DarcyWeisbachSwameeJain,
		WhiteColebrook = DarcyWeisbachColebrookWhite, ChenPipeFlow = DarcyWeisbachSwameeJain,
		Colebrook = DarcyWeisbachColebrookWhite, DarcyWeisbach = DarcyWeisbachSwameeJain, Chezy = DarcyWeisbachColebrookWhite,
		Darcy = DarcyWeisbachColebrookWhite,
		ManningDarcyWeisbachByReynolds = DarcyWeisbachColebrookWhite, HazenWilliamsDarcyWeisbachByReynolds = DarcyWeisbachSwameeJain,
		Rigid = DarcyWeisbachColebrookWhite, Flexible = DarcyWeisbachSwameeJain
	};
	#endregion
}
