/*
 * Holds the log folder and file names used by the timing logger. These are mutable static fields,
 * so assigning one changes every later log path.
 */
namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	class PerformanceTestingConstants
	{

		public PerformanceTestingConstants()
		{}


		public static string DefaultPath 						= "E:\\";

		public static string XMLReportFileName					= "XMLReportPerformance.txt";
		public static string ShapeFileReportFileName			= "ShapeFileReportPerformance.txt";
		public static string CVSReportFileName					= "CVSReportPerformance.txt";
		public static string TabDelimitedReportFileName			= "TabDelimitedReportPerformance.txt";
	}
}
