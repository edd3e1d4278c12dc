namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>The hydraulic calculation types of the domain adapters' calculation options.</summary>
	public enum CalculationType
	{
		ConstantFlow = 0,
		ConstantRENDATIA = 1,
		ExtendedPeriodSimulation = 2
	}

	/// <summary>The report row types of the variable reporting time steps.</summary>
	public enum ReportTimeStepType
	{
		AllHydraulicTimeSteps = 0,
		LastTimeStep = 1,
		NoTimeSteps = 2
	}

	/// <summary>A link status as a logical (rule-based) control's action sets it.</summary>
	public enum ManifestConstants
	{
		LinkStatus_Open = 1,
		LinkStatus_Closed = 2
	}

	/// <summary>A link status as a simple control's action sets it.</summary>
	public enum EN_LinkStatusType
	{
		EN_CLOSED = 0,
		EN_OPEN = 1
	}
}

namespace Syrofen.Calculations.Pressure.Hydraulics.Integration
{
	/// <summary>
	/// The water calculation types; the single-step and continuous GGA values are those of the
	/// time analysis types (steady state, extended period).
	/// </summary>
	public enum WaterCalculationType
	{
		GGASingle = 0,
		GGAContinuous = 1,
		ExtendedPeriod = 2,
		SchedulingStudy = 3,
		Extended40 = 4,
		DirectEpanetPassThrough = 5,
		Combo = 6,
		WaterConstituency = 7
	}
}

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>The engine's simulation codes.</summary>
	public static class HdxSimulationCode
	{
		/// <summary>
		/// The link status codes that the engine reports and that a status override sets: a pump or
		/// pipe open or closed, a valve open, closed or active (controlling).
		/// </summary>
		public static class StatusCode
		{
			public const int PumpOff = 2;
			public const int PipeClose = 2;
			public const int ValveClose = 2;
			public const int PumpRun = 3;
			public const int PipeOpen = 3;
			public const int ValveOpen = 3;
			public const int ValveActive = 4;
		}
	}
}

namespace Syrofen.Calculations.Pressure
{
	/// <summary>The kinds of control override that a SCADA run places on an element.</summary>
	public enum SCADAControlType
	{
		PowerOutage = 0,
		PipeShutdown = 1,
		PipeBreak = 2
	}

	/// <summary>The statuses that SCADA signals give (as the schema's boundary statuses number them).</summary>
	public enum PumpStatus
	{
		Run = 0,
		Off = 1
	}

	public enum ValveStatus
	{
		Open = 0,
		Closed = 1,
		Active = 2
	}

	public enum FlowControlValveStatus
	{
		Active = 0,
		Closed = 1
	}

	public enum PipeShutdownStatus
	{
		Open = 0,
		Closed = 1
	}
}
