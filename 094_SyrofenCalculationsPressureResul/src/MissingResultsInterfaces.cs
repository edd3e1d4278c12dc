namespace Syrofen.Calculations.Pressure.ResultsReader
{
	// Results sections that the reader implements and that no caller reads yet.
	public interface ISummaryWaterQualityResults { }
	public interface ISystemFlowResults { }
	public interface ISystemInformation { }
	public interface IStatusMessages { }
	public interface ISystemErrors { }
}
