/*
 * Numbers the footer items 0 through 11 explicitly, so their integer casts stay fixed.
 */
namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	public enum BasicReportComponents
	{
		Footer_Line = 0,
		Footer_Date = 1,
		Footer_HMI_Label = 2,
		Footer_AppNameAndVersion = 3,
		Footer_HMI_Address = 4,
		Footer_Title = 5,
		Footer_FileName = 6,
		Footer_ProjectEngineer = 7,
		Footer_Page = 8,
		Footer_X = 9,
		Footer_Of = 10,
		Footer_TotalPages = 11,
	}
}
