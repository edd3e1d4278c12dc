namespace Syrofen.Vegas.Domain.Inlets
{
	#region GrateType

	/// <summary/>
	public enum GrateType
	{

		/// <summary/>
		P50_MM,

		/// <summary/>
		P30_MM,

		/// <summary/>
		CURVED_VANE,

		/// <summary/>
		FORTY_FIVE_DEGREE_TILT_BAR,

		/// <summary/>
		THIRTY_FIVE_DEGREE_TILT_BAR,

		/// <summary/>
		P50_MM_X_100_MM,

		/// <summary/>
		RETICULINE
	};

	#endregion
}
