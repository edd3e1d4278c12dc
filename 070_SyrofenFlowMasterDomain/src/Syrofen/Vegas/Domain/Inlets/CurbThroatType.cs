namespace Syrofen.Vegas.Domain.Inlets
{
	#region CurbThroatType

	/// <summary/>
	public enum CurbThroatType
	{
		/// <summary/>
		HORIZONTAL,

		/// <summary/>
		INCLINED,

		/// <summary/>
		VERTICAL
	};

	#endregion
}
