/*
 * Names kinds of report log entries, with GetValue fixed at zero.
 */
namespace Syrofen.Framework.Windows.Forms.XtraReports.Library
{
	public enum LogType
	{
		GetValue = 0,
		BeforePrint,
		DataTable
	}
}
