namespace Syrofen.Framework.Application
{
    using System;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Manager;

    /// <summary>
    /// Specifies the contract for report options.
    /// </summary>
    public interface IReportOptions
    {
        /// <summary>
        /// Header and footer each have their own table, font family, size and style.
        /// </summary>
        ReportHeaderFooterTableElementManager HeaderTableElementManager { get; set; }
        String HeaderFontFamilyName { get; set; }
        float HeaderFontSize { get; set; }
        /// <summary>
        /// Font style is stored as an int.
        /// </summary>
        int HeaderFontStyle { get; set; }
        ReportHeaderFooterTableElementManager FooterTableElementManager { get; set; }
        String FooterFontFamilyName { get; set; }
        float FooterFontSize { get; set; }
        int FooterFontStyle { get; set; }
        /// <summary>
        /// Page margins as doubles; no unit is stated here.
        /// </summary>
        double LeftMargin { get; set; }
        double RightMargin { get; set; }
        double TopMargin { get; set; }
        double BottomMargin { get; set; }
        /// <summary>
        /// Name of the XML file that defines the report.
        /// </summary>
        String XMLDefinitionFilename { get; set; }
    }

    /// <summary>
    /// Specifies the available report options view mode types.
    /// </summary>
    public enum ReportOptionsViewMode
    {
        /// <summary>
        /// Specifies local report options view mode.
        /// </summary>
        Local = 0,

        /// <summary>
        /// Specifies global report options view mode.
        /// </summary>
        Global = 1,
        None = 2,
    }

    /// <summary>
    /// Compute status of a scenario: Compute is 0, Error 1, Warning 2 and Success 3.
    /// </summary>
    public enum ScenarioComputeStatus
    {
        /// <summary>
        /// Compute is 0, which is also the default value of the enum.
        /// </summary>
        Compute = 0,
        Error = 1,
        Warning = 2,
        Success = 3
    }

    /// <summary>
    /// Specifies the contract for reportable global user options.
    /// </summary>
    public interface IReportableGlobalUserOptions : IReportOptions
    {
        /// <summary>
        /// Each method takes the options to act on; LoadSettingsFromGlobal and LoadSettingsToGlobal
        /// copy in opposite directions.
        /// </summary>
        void LoadFactoryDefaults(IReportOptions reportOptions);
        void LoadSettingsFromGlobal(IReportOptions reportOptions);
        void LoadSettingsToGlobal(IReportOptions reportOptions);
    }
}
