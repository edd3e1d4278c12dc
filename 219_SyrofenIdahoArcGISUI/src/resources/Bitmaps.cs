// The names of the plug-in's command images (namespace Syrofen.Idaho.ArcGIS.UI.resources). The
// images themselves are not shipped: the commands' buttons are blank placeholders
// (ParentCommandBase.Bitmap).
namespace Syrofen.Idaho.ArcGIS.UI.resources
{
	/// <summary>
	/// Each constant's value is its own name in lower case. A const string is copied into the
	/// compiled code of every assembly that refers to it, so a changed value takes effect there
	/// only after those assemblies are rebuilt.
	/// </summary>
	public static class Bitmaps
	{
		public const string ALTERNATIVES = "alternatives";
		public const string ANIMATIONCONTROL = "animationcontrol";
		public const string CALCULATIONOPTIONS = "calculationoptions";
		public const string COMBINATIONPUMPCURVES = "combinationpumpcurves";
		public const string COMPUTE = "compute";
		public const string CONNECTASSOCIATEPROJECT = "connectassociateproject";
		public const string CRITICALITY = "criticality";
		public const string DARWINCALIBRATOR = "darwincalibrator";
		public const string DARWINDESIGNER = "darwindesigner";
		public const string DARWINSCHEDULER = "darwinscheduler";
		public const string DETAILEDSUMMARY = "detailedsummary";
		public const string DMA = "dma";
		public const string ENERGYAGGREGATION = "energyaggregation";
		public const string ENERGYCOSTS = "energycosts";
		public const string FIREFLOW = "fireflow";
		public const string FLUSHING = "flushing";
		public const string FLEXTABLE = "flextable";
		public const string FLUSHINGRESULTSBROWSER = "flushingresultsbrowser";
		public const string HYDRANTFLOWCURVE = "hydrantflowcurve";
		public const string PIPEASSET = "pipeasset";
		public const string PIPEBREAK = "pipebreak";
		public const string POSTCALCULATIONPROCESSOR = "postcalculationprocessor";
		public const string PRESSUREZONEBUILDER = "pressurezonebuilder";
		/// <summary>
		/// The digits belong to both the name and the value: the key is "scenarios16", not
		/// "scenarios".
		/// </summary>
		public const string SCENARIOS16 = "scenarios16";
		public const string SYSTEMHEADCURVE = "systemheadcurve";
		public const string TOTALIZINGFLOWMETER = "totalizingflowmeter";
		public const string USERNOTIFICATIONS = "usernotifications";
		public const string VALIDATE = "validate";
		public const string WATERQUALITYBATCHRUN = "waterqualitybatchrun";
	}
}
