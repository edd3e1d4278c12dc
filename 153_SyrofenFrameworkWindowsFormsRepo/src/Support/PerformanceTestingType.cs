namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	/// <summary>
	/// Export file performance testing types.
	/// </summary>
	internal enum PerformanceTestingType
	{
		/// <summary>
		/// Export file kinds used in performance tests.
		/// </summary>
		XMLFile,
		ShapeFile,
		CVSFile,
		TabDelimitedFile
	}
}
