/*
 * Keeps one report object per model and drives it through a fixed run: apply page settings,
 * optionally measure header and footer heights on a throwaway report, build and lay out header and
 * footer controls, let the subclass fill the report through GenerateReport, then create the
 * document and show a preview or print dialog. Page-settings, margin and print events from the
 * printing system are routed to AdjustControls and RegenerateReport, so the report is rebuilt when
 * the user changes paper, orientation or margins in the preview. Several flags are shared by these
 * paths: whether regeneration runs in the background, whether a rebuild is forced, a re-entrancy
 * guard, and the background setting saved across a print job. Page settings must be applied before
 * controls are built, because the effective page size is read from the report itself. Dispose
 * detaches the handlers and drops the report, so the next access creates a new one.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Support;

using DevExpress.Utils;
using DevExpress.XtraReports.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.LookAndFeel;
using DevExpress.XtraPrinting.Native;

using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using System.ComponentModel;

namespace Syrofen.Framework.Windows.Forms.XtraReports.EditorModel
{
    #region XtraReportModelBase
    /// <summary>
    /// Subclasses supply the concrete report through NewXtraReport and its content through
    /// GenerateReport. This class owns the page-setup, progress, preview and printing plumbing
    /// around them, and shows warnings through IMessageHandler.
    /// </summary>
    public abstract class XtraReportModelBase :
        BasicThreeSectionReportModel,
        IMessageHandler
    {
        #region Class Members

        /// <summary>
        /// Created on first read of the XtraReport property and set back to null by Dispose.
        /// </summary>
        DevExpress.XtraReports.UI.XtraReport m_report;

        /// <summary>
        /// Set only from the printing system's page-settings event when that event's sender is a
        /// bool. When true, AdjustControls rebuilds even if margins, paper and orientation all
        /// match the report.
        /// </summary>
        bool m_boolShouldGenerateReport;

        /// <summary>
        /// Filled by DetermineHeaderFooterSizes from a measurement report. They stay 0 unless
        /// DetermineHeaderFooterHeight is overridden to return true and a project exists.
        /// </summary>
        float m_floatHeaderHeight;
        float m_floatFooterHeight;

        bool m_boolShowFind;

        /// <summary>
        /// Guard that stops OnPageSettingsChanged from re-entering itself while AdjustControls is
        /// running.
        /// </summary>
        bool m_boolIsAdjustingControls;

        /// <summary>
        /// Passed to CreateDocument in RegenerateReport. The run methods set it to true once
        /// generation finishes; printing sets it to false.
        /// </summary>
        bool m_boolRegenerateInBackground;

        /// <summary>
        /// True between the printing system's StartPrint and EndPrint events.
        /// </summary>
        bool m_boolIsPrinting;

        /// <summary>
        /// Holds RegenerateInBackground from StartPrint so EndPrint can put it back.
        /// </summary>
        bool m_boolOldRegenerateInBackground;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the header and footer definitions from the project's report options. Each font is
        /// made from a family name, a size and a stored style cast to FontStyle. The project is
        /// dereferenced before the base constructor runs, so this overload needs a non-null
        /// project.
        /// </summary>
        public XtraReportModelBase(IProject project) : base(project,
            new XtraReportHeaderSectionDefinition(
                project.ProjectReportOptions.HeaderTableElementManager,
                new System.Drawing.Font(
                project.ProjectReportOptions.HeaderFontFamilyName,
                project.ProjectReportOptions.HeaderFontSize,
                (System.Drawing.FontStyle)project.ProjectReportOptions.HeaderFontStyle),
                project.ProjectManager.ApplicationModel),
            new XtraReportFooterSectionDefinition(
                project.ProjectReportOptions.FooterTableElementManager,
                new System.Drawing.Font(
                project.ProjectReportOptions.FooterFontFamilyName,
                project.ProjectReportOptions.FooterFontSize,
                (System.Drawing.FontStyle)project.ProjectReportOptions.FooterFontStyle),
                project.ProjectManager.ApplicationModel))
        {
        }

        /// <summary>
        /// Lets a subclass pass its own header and footer section definitions instead of the
        /// project-derived ones.
        /// </summary>
        public XtraReportModelBase(IProject project,
            ReportSectionDefinitionBase headerSectionDefinition,
            ReportSectionDefinitionBase footerSectionDefinition) : base(project, headerSectionDefinition, footerSectionDefinition)
        {
        }

        /// <summary>
        /// With a null project, the Project checks below skip header and footer work, warning
        /// boxes, licensing checks and owner windows.
        /// </summary>
        public XtraReportModelBase() : base(null, null, null)
        {
        }
        #endregion

        #region IMessageHandler Implementation
        /// <summary>
        /// Warnings are suppressed while a test unit is running and when there is no project. The
        /// box title is the application description label.
        /// </summary>
        public void ShowWarning(string astringMessage)
        {
            if (!TestUnitPermission.IsTestUnitRunning() && Project != null)
            {
                MessageBoxLibrary.ShowWarning(astringMessage, Project.ProjectManager.ApplicationModel.Description.Label);
            }
        }
        #endregion

        #region Class Properties
        /// <summary>
        /// Lazily created report; every member below reads the report through this property.
        /// </summary>
        public DevExpress.XtraReports.UI.XtraReport XtraReport
        {
            get
            {
                //Create the report object if it does not already exist
                //We seperate out the creation of report in case there are cases 
                //where we do not want to have the report created until after something else is setup.
                if (null == m_report)
                {
                    // Only this line calls NewXtraReport. After this, the same instance is
                    // returned until Dispose clears the field.
                    m_report = NewXtraReport();
                }
                return m_report;
            }
        }

        /// <summary>
        /// Defaults to true. OpenReport reads it only when printing is licensed; false hides the
        /// PDF, RTF and XLS export and send commands plus the graphic ones, while XLSX and other
        /// formats stay visible.
        /// </summary>
        bool m_boolSupportsPDFExport = true;
        public bool SupportsPDFExport
        {
            get { return m_boolSupportsPDFExport; }
            set { m_boolSupportsPDFExport = value; }
        }

        public override bool AllowCancel
        {
            // Always cancellable, so progress steps below check IsCanceled between stages.
            get { return true; }
        }

        /// <summary>
        /// Stored only; nothing in this class reads it.
        /// </summary>
        public bool ShowFind
        {
            get
            {
                return m_boolShowFind;
            }
            set
            {
                m_boolShowFind = value;
            }
        }

        #endregion

        #region Class Methods

        /// <summary>
        /// Runs the whole generation pipeline and then opens the preview without creating the
        /// document itself. Progress is reported at 50, 75, 80 and 100 around the stages. A cancel
        /// after page assignment or after GenerateReport leaves before the preview opens.
        /// </summary>
        public override void RunAndOpenReport(params object[] args)
        {
            StartProgress(TextManager.Current["generatingReport"]);

            try
            {
                ResetProgress();

                // Page settings go first because EffectivePageWidth and EffectivePageHeight, used
                // while building controls, are read from the report's size and margins.
                AssignPageSettings(XtraReport, XtraReportsPageSetupLibrary.Current.UseDefaults);

                if (IsCanceled)
                {
                    return;
                }

                // These three subscriptions stay attached after this method returns so
                // preview-time changes reach AdjustControls; Dispose detaches them.
                XtraReport.PrintingSystem.AfterMarginsChange += OnMarginsChanged;
                XtraReport.PrintingSystem.PageSettingsChanged += OnPageSettingsChanged;
                XtraReport.PrintingSystem.PageSettings.PageSettingsChanged += XtraPageSettings_PageSettingsChanged;

                // Measuring here, before BuildControls and GenerateReport, makes HeaderHeight and
                // FooterHeight available to the later stages. Passing true lets the measurement
                // start from project default margins.
                if (DetermineHeaderFooterHeight)
                {
                    DetermineHeaderFooterSizes(true);
                }

                UpdateProgress(50);

                InitializeStaticEvents();

                UpdateProgress(75);

                BuildControls();

                UpdateProgress(80);

                LayoutControls();

                UpdateProgress(100);

                GenerateReport();

                if (IsCanceled)
                {
                    return;
                }
            }
            finally
            {
                StopProgress();
            }

            // Later regenerations caused by preview changes then build the document in the
            // background.
            RegenerateInBackground = true;

            StopProgress();

            try
            {
                // Print handlers are attached only for the duration of OpenReport and removed in
                // the finally block once it returns.
                XtraReport.PrintingSystem.StartPrint += PrintingSystem_StartPrint;
                XtraReport.PrintingSystem.EndPrint += PrintingSystem_EndPrint;

                OpenReport();
            }
            finally
            {
                XtraReport.PrintingSystem.StartPrint -= PrintingSystem_StartPrint;
                XtraReport.PrintingSystem.EndPrint -= PrintingSystem_EndPrint;
            }
        }

        /// <summary>
        /// Same pipeline as RunAndOpenReport, but it also creates the document here and reapplies
        /// page settings afterwards. Returns true unless the run ended canceled.
        /// NullReferenceException during document creation is only traced. Out-of-memory and
        /// invalid-printer failures cancel the run and show a warning unless a test unit is
        /// running.
        /// </summary>
        public override bool RunReport()
        {
            try
            {
                StartProgress(TextManager.Current["generatingReport"]);
                // StartProgress is given the caption, and the description is also set explicitly
                // so both show the same text.
                ProgressDescription = TextManager.Current["generatingReport"];

                try
                {
                    ResetProgress();

                    AssignPageSettings(XtraReport, XtraReportsPageSetupLibrary.Current.UseDefaults);

                    if (IsCanceled)
                    {
                        // IsCanceled is true here, so this always returns false.
                        return !IsCanceled;
                    }

                    XtraReport.PrintingSystem.AfterMarginsChange += OnMarginsChanged;
                    XtraReport.PrintingSystem.PageSettingsChanged += OnPageSettingsChanged;
                    XtraReport.PrintingSystem.PageSettings.PageSettingsChanged += XtraPageSettings_PageSettingsChanged;

                    // Unlike RunAndOpenReport, the print handlers stay attached after this method;
                    // Dispose removes them.
                    XtraReport.PrintingSystem.StartPrint += PrintingSystem_StartPrint;
                    XtraReport.PrintingSystem.EndPrint += PrintingSystem_EndPrint;

                    if (DetermineHeaderFooterHeight)
                    {
                        DetermineHeaderFooterSizes(true);
                    }

                    UpdateProgress(50);

                    InitializeStaticEvents();

                    UpdateProgress(75);

                    BuildControls();

                    UpdateProgress(80);

                    LayoutControls();

                    UpdateProgress(100);

                    GenerateReport();
                }
                finally
                {
                    StopProgress();
                }

                if (IsCanceled)
                {
                    return !IsCanceled;
                }

                try
                {
                    // The progress bar is never shown. It acts as a sink: the reflector moves its
                    // Position during document creation, and its EditValueChanged event forwards
                    // each value to UpdateProgress.
                    ProgressBarControl lprogressBar = new ProgressBarControl();
                    ReflectorBar lreflectorBar = new ReflectorBar(lprogressBar);

                    XtraReport.PrintingSystem.ProgressReflector = lreflectorBar;
                    lprogressBar.EditValueChanged += progressBar_EditValueChanged;

                    StartAnimation(TextManager.Current["generatingReport"]);

                    try
                    {
                        // Passing true creates the document in the background, which is why the
                        // loop below waits on IsCreating.
                        XtraReport.CreateDocument(true);

                        //Keep the application responsive while the document is created in the background
                        while (XtraReport.PrintingSystem.Document.IsCreating)
                        {
                            // RaiseIdle plus DoEvents keeps the message queue pumped so the UI
                            // stays responsive and the creation can report progress. The loop
                            // exits once IsCreating turns false.
                            System.Windows.Forms.Application.RaiseIdle(null);
                            System.Windows.Forms.Application.DoEvents();
                        }

                        RegenerateInBackground = true;
                    }
                    finally
                    {
                        StopAnimation();
                    }

                    if (IsCanceled)
                    {
                        return !IsCanceled;
                    }

                    // Reapplies the library's current page settings to the finished report. A
                    // false result, from an invalid printer or a cancel, marks the whole run
                    // canceled.
                    if (!AssignPageSettings())
                    {
                        IsCanceled = true;
                    }
                }
                catch (NullReferenceException ex)
                {
                    // Traced at release level and otherwise swallowed, so the run still returns
                    // !IsCanceled.
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "RunReport", ex);
                }
                catch (OutOfMemoryException)
                {
                    // Cancelling makes the method return false. The warning needs an application
                    // description to supply the title.
                    IsCanceled = true;

                    if (!TestUnitPermission.IsTestUnitRunning() && ApplicationDescription != null)
                    {
                        MessageBoxLibrary.ShowWarning(TextManager.Current["ReportGenerationFailed"], ApplicationDescription.Label);
                    }
                }
                catch (InvalidPrinterException ex)
                {
                    if (!TestUnitPermission.IsTestUnitRunning())
                    {
                        // The printer exception's own message is shown to the user.
                        MessageBoxLibrary.ShowWarning(ex.Message, ApplicationDescription.Label);
                    }

                    IsCanceled = true;
                }
            }
            finally
            {
                // Runs even when an exception escapes, so the printing system never keeps pointing
                // at the temporary progress bar.
                XtraReport.PrintingSystem.ResetProgressReflector();
                DisposeStaticEvents();
            }

            return !IsCanceled;
        }

        /// <summary>
        /// Rebuilds content and document after a settings change or a print. Observers are told
        /// that generation begins and ends, and the end notice is sent from the finally block even
        /// on failure. GenerateReport's return value is not used. The document is created in the
        /// background only if RegenerateInBackground is true.
        /// </summary>
        public override bool RegenerateReport()
        {
            StartProgress(TextManager.Current["generatingReport"]);

            try
            {
                ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.BeginReportGeneration);

                GenerateReport();

                try
                {
                    // Any NullReferenceException from CreateDocument is traced and does not stop
                    // the end-of-generation notification.
                    XtraReport.CreateDocument(RegenerateInBackground);
                }
                catch (NullReferenceException ex)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "RunReport", ex);
                }
            }
            finally
            {
                StopProgress();
                ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndReportGeneration);
            }

            return !IsCanceled;
        }

        /// <summary>
        /// Creates the document synchronously while a small borderless 300 by 25 window, centered,
        /// topmost and kept out of the taskbar, shows a progress bar filling it. Then it opens the
        /// preview modally with the dialog option false.
        /// </summary>
        public void OpenReportWithProgress(params object[] args)
        {
            System.Windows.Forms.Form lform = new System.Windows.Forms.Form();
            lform.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            lform.Size = new System.Drawing.Size(300, 25);
            lform.ShowInTaskbar = false;
            lform.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            lform.TopMost = true;

            ProgressBarControl lprogressBar = new ProgressBarControl();
            ReflectorBar lreflectorBar = new ReflectorBar(lprogressBar);

            lform.Controls.Add(lprogressBar);
            lprogressBar.Dock = System.Windows.Forms.DockStyle.Fill;

            // With no application model the window is shown without an owner.
            FormLibrary.Show(lform, ApplicationModel != null ? ApplicationModel.UserInterface.OwnerWindow : null);

            try
            {
                XtraReport.PrintingSystem.ProgressReflector = lreflectorBar;
                XtraReport.CreateDocument(false);
            }
            finally
            {
                // The reflector is reset and the window closed and disposed even if CreateDocument
                // throws. In that case the preview is not opened.
                XtraReport.PrintingSystem.ResetProgressReflector();
                lform.Close();
                lform.Dispose();
            }

            OpenReport(false, false);
        }

        /// <summary>
        /// Reads two optional bool arguments: args[0] chooses modeless preview and args[1] is the
        /// dialog option for the modal preview. Non-bool entries are ignored and keep the defaults,
        /// modal with option true. For example, OpenReport(false, false) opens a modal preview with
        /// option false, and OpenReport(true) opens a modeless one.
        /// </summary>
        public override void OpenReport(params object[] args)
        {
            bool lboolDialogOption = true;
            bool lboolShowModeless = false;

            if (args.Length != 0 && args[0] is bool)
            {
                lboolShowModeless = (bool)args[0];
            }

            if (args.Length > 1 && args[1] is bool)
            {
                lboolDialogOption = (bool)args[1];
            }

            // Preview measurement units follow the regional metric setting.
            XtraReport.PrintingSystem.PreviewFormEx.PrintControl.IsMetric = RegionalSettings.IsMetric;
            XtraReport.PrintingSystem.PreviewFormEx.LookAndFeel.SetWindowsXPStyle();

            // These print, export and send commands are switched together by the licensing check.
            // The graphic export and send commands are not in this list and are set separately
            // only when printing is licensed.
            PrintingSystemCommand[] lcommands = new PrintingSystemCommand[]
            {
                PrintingSystemCommand.Print,
                PrintingSystemCommand.PrintDirect,
                PrintingSystemCommand.ExportXlsx,
                PrintingSystemCommand.ExportPdf,
                PrintingSystemCommand.ExportMht,
                PrintingSystemCommand.SendPdf,
                PrintingSystemCommand.ExportCsv,
                PrintingSystemCommand.ExportRtf,
                PrintingSystemCommand.ExportXls,
                PrintingSystemCommand.ExportTxt,
                PrintingSystemCommand.SendXlsx,
                PrintingSystemCommand.ExportHtm,
                PrintingSystemCommand.SendMht,
                PrintingSystemCommand.SendCsv,
                PrintingSystemCommand.SendRtf,
                PrintingSystemCommand.SendXls,
                PrintingSystemCommand.SendTxt
            };

            // Without a project, command visibility is left as the printing system has it.
            if (Project != null)
            {
                if (!Project.ProjectManager.ApplicationModel.LicensedFeatureSet.IsPrintingEnabled(this))
                {
                    XtraReport.PrintingSystem.SetCommandVisibility(lcommands, CommandVisibility.None);
                }
                else
                {
                    XtraReport.PrintingSystem.SetCommandVisibility(lcommands, CommandVisibility.All);

                    // With PDF export unsupported, the graphic commands are hidden too; otherwise
                    // they are explicitly shown.
                    if (!SupportsPDFExport)
                    {
                        XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.ExportPdf, CommandVisibility.None);
                        XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.ExportRtf, CommandVisibility.None);
                        XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.ExportXls, CommandVisibility.None);
                        XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.SendPdf, CommandVisibility.None);
                        XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.SendXls, CommandVisibility.None);
                        XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.SendRtf, CommandVisibility.None);
                        XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.ExportGraphic, CommandVisibility.None);
                        XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.SendGraphic, CommandVisibility.None);
                    }
                    else
                    {
                        XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.ExportGraphic, CommandVisibility.All);
                        XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.SendGraphic, CommandVisibility.All);
                    }
                }
            }

            // Runs for every preview. The base version hides the document map, and subclasses can
            // override it.
            SetDocumentMapVisibility();

            if (!lboolShowModeless)
            {
                // The owner window is used only when a project exists; otherwise the dialog has no
                // owner.
                IWin32Window lownerWindow = Project != null ? ApplicationModel.UserInterface.OwnerWindow as IWin32Window : null;
                XtraReport.ShowPreviewDialog(lownerWindow, null, lboolDialogOption);
                return;
            }

            // Modeless preview returns at once and has no owner window.
            XtraReport.ShowPreview();
        }

        /// <summary>
        /// Does nothing when a project exists and printing is not licensed.
        /// </summary>
        public override void PrintReport(params object[] args)
        {
            if (Project != null && !Project.ProjectManager.ApplicationModel.LicensedFeatureSet.IsPrintingEnabled(this))
            {
                return;
            }

            // Forces foreground document creation for any regeneration while printing. It stays
            // false until a later run sets it to true again.
            RegenerateInBackground = false;
            XtraReport.PrintDialog();
        }

        protected void InitializeStaticEvents()
        {
        }

        protected void DisposeStaticEvents()
        {
        }

        #endregion

        #region Overridable

        /// <summary>
        /// Called once per report lifetime, from the XtraReport getter.
        /// </summary>
        protected abstract DevExpress.XtraReports.UI.XtraReport NewXtraReport();

        /// <summary>
        /// Detaches every handler subscribed by the run methods before disposing the report. They
        /// are only detached when a report exists, so an unused model does not create one just to
        /// dispose it. Clearing the field makes the next XtraReport read build a new report through
        /// NewXtraReport.
        /// </summary>
        public override void Dispose()
        {
            //Workaround for DevExpress control that cointinues to persist with static events. 
            if (m_report != null)
            {
                XtraReport.PrintingSystem.AfterMarginsChange -= OnMarginsChanged;
                XtraReport.PrintingSystem.PageSettingsChanged -= OnPageSettingsChanged;
                XtraReport.PrintingSystem.PageSettings.PageSettingsChanged -= XtraPageSettings_PageSettingsChanged;

                XtraReport.PrintingSystem.StartPrint -= PrintingSystem_StartPrint;
                XtraReport.PrintingSystem.EndPrint -= PrintingSystem_EndPrint;

                if (m_report != null)
                {
                    XtraReport.Dispose();
                }
            }

            m_report = null;
        }

        /// <summary>
        /// Called after layout in both run methods and at the start of every RegenerateReport,
        /// before the document is created.
        /// </summary>
        protected abstract int GenerateReport();

        /// <summary>
        /// Turns the value at aintIndex into display text according to the field's data type.
        /// Collections show a count text, null object references show a none-selected text,
        /// booleans become True or False text, and dates use a culture or custom pattern. Choice
        /// fields are mapped through GetStringForValue. A null result becomes an empty string, and
        /// a value that prints as NaN becomes the no-data text.
        /// </summary>
        protected virtual object GetDisplayValue(IPositioningFieldDefinition pfd, int aintIndex, Syrofen.Framework.Adapting.IFieldDefinition countFD)
        {
            //return format, conversion, and unit data of this value

            object lobjDisplayValue;

            switch (pfd.FieldDataType)
            {
                case FieldDataType.Collection:
                    //created a reference to the collection count field if it was passed in
                    if (pfd is ICollectionFieldDefinition)
                    {
                        int lintCount = 0;

                        //use the collection count
                        if (countFD != null)
                        {
                            // The count field's value must be a boxed int, otherwise the unboxing
                            // cast throws. For example, a count of 3 fills the collection text's
                            // parameter with "3"; without a count field it shows 0.
                            lintCount = (int)((IPositioningFieldDefinition)countFD).GetValueAt(aintIndex);
                        }

                        return TextManager.Current["CollectionWithCountParameter", lintCount.ToString(CultureInfo.InvariantCulture)];
                    }
                    // Collection-typed fields that are not ICollectionFieldDefinition fall through
                    // to their raw value.
                    lobjDisplayValue = pfd.GetValueAt(aintIndex);
                    break;

                case FieldDataType.ObjectReference:
                    // The null check comes before the choice lookup, so choice fields never
                    // receive a null reference here.
                    if (pfd.GetValueAt(aintIndex) == null)
                    {
                        return TextManager.Current["hfwfda.NoneSelected"];
                    }

                    if (pfd is IChoiceFieldDefinition)
                    {
                        lobjDisplayValue = GetStringForValue(pfd.GetValueAt(aintIndex), (IChoiceFieldDefinition)pfd, aintIndex);
                    }
                    else
                    {
                        lobjDisplayValue = pfd.GetValueAt(aintIndex);
                    }
                    break;

                case FieldDataType.Enumerated:
                case FieldDataType.Clusterboxed:

                    // Choice fields are mapped even when the value is null. The none-selected text
                    // is used only for non-choice fields.
                    if (pfd is IChoiceFieldDefinition)
                    {
                        lobjDisplayValue = GetStringForValue(pfd.GetValueAt(aintIndex), (IChoiceFieldDefinition)pfd, aintIndex);
                    }
                    else if (pfd.GetValueAt(aintIndex) == null)
                    {
                        lobjDisplayValue = TextManager.Current["hfwfda.NoneSelected"];
                    }
                    else
                    {
                        lobjDisplayValue = pfd.GetValueAt(aintIndex);
                    }

                    break;

                case FieldDataType.DateTime:

                    //Display the Date time value in specified format
                    if (pfd is IDateTimeFieldDefinition)
                    {
                        switch (((IDateTimeFieldDefinition)pfd).Format)
                        {
                            case DateTimeFormat.Date:
                                // The value is unboxed to DateTime, so a null or non-DateTime
                                // value throws here. Date uses the current culture's short date
                                // pattern, for example 3/4/2024 under en-US.
                                lobjDisplayValue = ((DateTime)pfd.GetValueAt(aintIndex)).ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                                break;

                            case DateTimeFormat.Time:
                                // Time uses the current culture's long time pattern, for example
                                // 2:05:09 PM under en-US.
                                lobjDisplayValue = ((DateTime)pfd.GetValueAt(aintIndex)).ToString(CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
                                break;

                            case DateTimeFormat.Custom:
                                // Custom uses the field's own format string.
                                lobjDisplayValue = ((DateTime)pfd.GetValueAt(aintIndex)).ToString(((IDateTimeFieldDefinition)pfd).CustomFormat);
                                break;

                            default:
                                lobjDisplayValue = pfd.GetValueAt(aintIndex);
                                break;
                        }
                    }
                    else
                    {
                        lobjDisplayValue = pfd.GetValueAt(aintIndex);
                    }
                    break;

                case FieldDataType.Boolean:
                    //Display True or False in the table - instead of an actual check box.

                    object lobj = pfd.GetValueAt(aintIndex);

                    // Only a boxed true gives the True text; null, false and non-bool values all
                    // give False.
                    if (lobj is bool && ((bool)lobj))
                    {
                        return TextManager.Current["True"];
                    }
                    else
                    {
                        return TextManager.Current["False"];
                    }

                default:

                    //if the value has an associated format string - use it    
                    if (pfd is IChoiceFieldDefinition)
                    {
                        lobjDisplayValue = GetStringForValue(pfd.GetValueAt(aintIndex), (IChoiceFieldDefinition)pfd, aintIndex);
                    }
                    else
                    {
                        lobjDisplayValue = pfd.GetValueAt(aintIndex);
                    }
                    break;
            }

            // Null from any branch becomes an empty string, never null.
            if (lobjDisplayValue == null)
            {
                return string.Empty;
            }
            else //non-null value
            {
                // Compares the value's text with the invariant "NaN" string, so a NaN double from
                // a field shows the short no-data text instead.
                if (lobjDisplayValue != null && lobjDisplayValue.ToString() == double.NaN.ToString(CultureInfo.InvariantCulture))
                {
                    lobjDisplayValue = TextManager.Current["NoDataAvailable_ShortText"];
                }
            }

            return lobjDisplayValue.ToString();
        }

        /// <summary>
        /// Controls are sized from EffectivePageWidth and EffectivePageHeight, which is why page
        /// settings are assigned before BuildControls in both run methods.
        /// </summary>
        protected override void BuildPageHeaderControls()
        {
            //ignore this message in executable reports 
            if (Project == null)
            {
                return;
            }

            ReportHeaderDefinition.BuildControls(Project, EffectivePageWidth, EffectivePageHeight, ReportName);
        }

        protected override void BuildPageFooterControls()
        {
            //ignore this message in executable reports 
            if (Project == null)
            {
                return;
            }
            ReportFooterDefinition.BuildControls(Project, EffectivePageWidth, EffectivePageHeight, ReportName);
        }

        /// <summary>
        /// Places the header controls built earlier onto the report.
        /// </summary>
        protected override void LayoutPageHeader()
        {
            //ignore this message in executable reports 
            if (Project == null)
            {
                return;
            }

            ReportHeaderDefinition.LayoutControls(XtraReport);
        }

        protected override void LayoutPageFooter()
        {
            //ignore this message in executable reports 
            if (Project == null)
            {
                return;
            }

            ReportFooterDefinition.LayoutControls(XtraReport);
        }

        /// <summary>
        /// Header first, then footer; both return early without a project.
        /// </summary>
        protected override void BuildControls()
        {
            BuildPageHeaderControls();

            BuildPageFooterControls();
        }

        protected override void LayoutControls()
        {
            LayoutPageHeader();

            LayoutPageFooter();
        }

        //The AdjustControls method is called when the margins change or the page settings change
        //This can happen when the preview screen is open without the user running the report dialog
        protected virtual void AdjustControls(PrintingSystem printingSystem)
        {
            //resize the watermark and header and footer view in the case of the viewer

            float lfactor = (XtraReport.ReportUnit == ReportUnit.HundredthsOfAnInch) ? GraphicsDpi.HundredthsOfAnInch : GraphicsDpi.HundredthsOfAMillimeter;

            // Margins and page bounds from the printing system are in hundredths of an inch and
            // are converted into the report's unit. When the report uses hundredths of an inch the
            // conversion leaves them unchanged; otherwise they are rescaled to hundredths of a
            // millimeter. This method is the common target of the margin and page-settings
            // handlers.
            float lfloatRight = GraphicsUnitConverter.Convert(printingSystem.PageMargins.Right, GraphicsDpi.HundredthsOfAnInch, lfactor);
            float lfloatLeft = GraphicsUnitConverter.Convert(printingSystem.PageMargins.Left, GraphicsDpi.HundredthsOfAnInch, lfactor);
            float lfloatTop = GraphicsUnitConverter.Convert(printingSystem.PageMargins.Top, GraphicsDpi.HundredthsOfAnInch, lfactor);
            float lfloatBottom = GraphicsUnitConverter.Convert(printingSystem.PageMargins.Bottom, GraphicsDpi.HundredthsOfAnInch, lfactor);

            float lfloatWidth = GraphicsUnitConverter.Convert(printingSystem.PageBounds.Width, GraphicsDpi.HundredthsOfAnInch, lfactor);
            float lfloatHeight = GraphicsUnitConverter.Convert(printingSystem.PageBounds.Height, GraphicsDpi.HundredthsOfAnInch, lfactor);

            XtraPageSettings lxtraPageSettings = printingSystem.PageSettings;

            // Printable width in report units, truncated. For example, a width of 850 with left
            // and right margins of 100 gives 650.
            int lintWidth = (int)(lfloatWidth - (lfloatLeft + lfloatRight));

            //repaint the content controls with new width
            if (XtraReport.Margins.Top != lfloatTop ||
                XtraReport.Margins.Bottom != lfloatBottom ||
                XtraReport.Margins.Left != lfloatLeft ||
                XtraReport.Margins.Right != lfloatRight ||
                XtraReport.PaperKind != lxtraPageSettings.PaperKind ||
                XtraReport.PaperName != lxtraPageSettings.PaperName ||
                XtraReport.Landscape != lxtraPageSettings.Landscape ||
                ShouldGenerateReport)
            {

                //This line is necessary to clear the pages that were generated at the default page margins.
                //If it is not added, the report will succeed in resetting the margins the second time 
                //the report is opened, but the first time, the report pages will have the default
                //margins displayed - causing the side effects reported in SPR 286381.
                //Issue 775182 - Side effects start appearing after a second dialog is opened with the first report containing Headers and Footers
                XtraReport.PrintingSystem.Document.Pages.Clear();

                //reassign local variables for the target of the report
                XtraReport.Landscape = lxtraPageSettings.Landscape;

                // Reached only when a margin, the paper kind or name, or the orientation differs
                // from the report, or ShouldGenerateReport is set. Otherwise nothing is rebuilt.
                // Margins are truncated to int when copied.
                XtraReport.Margins.Top = (int)lfloatTop;
                XtraReport.Margins.Bottom = (int)lfloatBottom;
                XtraReport.Margins.Left = (int)lfloatLeft;
                XtraReport.Margins.Right = (int)lfloatRight;

                // Printer and paper follow the page settings just chosen in the preview.
                XtraReport.PrinterName = lxtraPageSettings.PageSettings.PrinterSettings.PrinterName;
                XtraReport.PaperKind = lxtraPageSettings.PaperKind;
                XtraReport.PaperName = lxtraPageSettings.PaperName;

                // Custom paper has no standard size, so width and height come from the page
                // settings' bounds.
                if (XtraReport.PaperKind == PaperKind.Custom)
                {
                    XtraReport.PageWidth = lxtraPageSettings.Bounds.Width;
                    XtraReport.PageHeight = lxtraPageSettings.Bounds.Height;
                }

                if (ReportHeaderDefinition != null)
                {
                    // Both sections are resized to the new printable width before the report is
                    // regenerated.
                    ReportHeaderDefinition.AdjustControls(lintWidth);
                }

                if (ReportFooterDefinition != null)
                {
                    ReportFooterDefinition.AdjustControls(lintWidth);
                }

                if (DetermineHeaderFooterHeight)
                {
                    // Passing false makes the measurement report keep the current stored margins
                    // rather than resetting to project defaults.
                    DetermineHeaderFooterSizes(false);
                }

                // Writes the new margins back into the system page settings so that storing them
                // in the page-setup library below keeps them for later runs.
                lxtraPageSettings.PageSettings.Margins.Left = (int)lfloatLeft;
                lxtraPageSettings.PageSettings.Margins.Right = (int)lfloatRight;
                lxtraPageSettings.PageSettings.Margins.Top = (int)lfloatTop;
                lxtraPageSettings.PageSettings.Margins.Bottom = (int)lfloatBottom;

                //Set the current page settings
                XtraReportsPageSetupLibrary.Current.SetXtraPageSettings(lxtraPageSettings);

                // Runs GenerateReport and recreates the document with the new page setup, in the
                // background or not according to RegenerateInBackground.
                RegenerateReport();
            }
        }

        protected bool AssignPageSettings()
        {
            // Uses the library's UseDefaults flag as the reset choice, so margins come from
            // project defaults until a margin or page-settings change turns that flag off.
            return AssignPageSettings(XtraReport, XtraReportsPageSetupLibrary.Current.UseDefaults);
        }

        /// <summary>
        /// Copies the page-setup library's stored settings onto the given report: orientation,
        /// margins, printer, paper and, for custom paper, page size. Returns false on a cancel
        /// between steps or on an invalid printer. Returns true early, with only the printing
        /// system initialized, when the library has no page settings. Progress is reported at 20,
        /// 30 and 40.
        /// </summary>
        protected bool AssignPageSettings(XtraReport xtraReport, bool resetMargins)
        {
            bool lboolSucceeded = true;

            try
            {
                //Gets the last set margins
                XtraReportsPageSetupLibrary.Current.XtraPageSettings.InitializePageSettings(xtraReport.PrintingSystem);

                UpdateProgress(20);

                if (IsCanceled)
                {
                    return false;
                }

                if (resetMargins)
                {
                    if (Project != null)
                    {
                        // Project margins are scaled by 100 and rounded with Convert.ToInt32,
                        // which rounds halves to even. For example, 0.75 becomes 75 and 0.125
                        // becomes 12.
                        XtraReportsPageSetupLibrary.Current.DefaultLeftMargin = Convert.ToInt32(Project.ProjectReportOptions.LeftMargin * 100);
                        XtraReportsPageSetupLibrary.Current.DefaultRightMargin = Convert.ToInt32(Project.ProjectReportOptions.RightMargin * 100);
                        XtraReportsPageSetupLibrary.Current.DefaultTopMargin = Convert.ToInt32(Project.ProjectReportOptions.TopMargin * 100);
                        XtraReportsPageSetupLibrary.Current.DefaultBottomMargin = Convert.ToInt32(Project.ProjectReportOptions.BottomMargin * 100);
                    }
                    // Called even without a project, in which case the library's existing default
                    // margins are reset.
                    XtraReportsPageSetupLibrary.Current.ResetDefaultMargins();
                }

                //Use the library call to obtain the latest page settings
                PageSettings lpageSettings = XtraReportsPageSetupLibrary.Current.PageSettings;

                //if the page settings is null - return
                if (lpageSettings == null)
                {
                    return true;
                }

                UpdateProgress(30);

                if (IsCanceled)
                {
                    return false;
                }

                //Now wait and set the report margins their new values
                xtraReport.Landscape = lpageSettings.Landscape;

                //If we aren't resetting the margins use the previous setting
                if (!resetMargins)
                {
                    // Without a reset, the report keeps the margins last stored in the page
                    // settings.
                    xtraReport.Margins.Top = lpageSettings.Margins.Top;
                    xtraReport.Margins.Bottom = lpageSettings.Margins.Bottom;
                    xtraReport.Margins.Left = lpageSettings.Margins.Left;
                    xtraReport.Margins.Right = lpageSettings.Margins.Right;
                }
                else
                {
                    // A caller can pass true while UseDefaults is false, as
                    // DetermineHeaderFooterSizes(true) does. In that case the stored page-setting
                    // margins are used. With no project and UseDefaults on, the report's margins
                    // are left as they were.
                    if (XtraReportsPageSetupLibrary.Current.UseDefaults)
                    {
                        if (Project != null)
                        {
                            xtraReport.Margins.Left = Convert.ToInt32(Project.ProjectReportOptions.LeftMargin * 100);
                            xtraReport.Margins.Right = Convert.ToInt32(Project.ProjectReportOptions.RightMargin * 100);
                            xtraReport.Margins.Top = Convert.ToInt32(Project.ProjectReportOptions.TopMargin * 100);
                            xtraReport.Margins.Bottom = Convert.ToInt32(Project.ProjectReportOptions.BottomMargin * 100);
                        }
                    }
                    else
                    {
                        xtraReport.Margins.Top = lpageSettings.Margins.Top;
                        xtraReport.Margins.Bottom = lpageSettings.Margins.Bottom;
                        xtraReport.Margins.Left = lpageSettings.Margins.Left;
                        xtraReport.Margins.Right = lpageSettings.Margins.Right;
                    }
                }

                UpdateProgress(40);

                if (IsCanceled)
                {
                    return false;
                }

                // These run in both margin branches, so printer and paper always follow the stored
                // page settings.
                xtraReport.PrinterName = lpageSettings.PrinterSettings.PrinterName;
                xtraReport.PaperKind = lpageSettings.PaperSize.Kind;
                xtraReport.PaperName = lpageSettings.PaperSize.PaperName;

                // Custom paper takes its size from the page-settings bounds because there is no
                // standard paper size to use.
                if (xtraReport.PaperKind == PaperKind.Custom)
                {
                    xtraReport.PageWidth = lpageSettings.Bounds.Width;
                    xtraReport.PageHeight = lpageSettings.Bounds.Height;
                }
            }
            catch (InvalidPrinterException e)
            {
                if (!TestUnitPermission.IsTestUnitRunning())
                {
                    // The warning title uses the application description label.
                    MessageBoxLibrary.ShowWarning(e.Message, ApplicationDescription.Label);
                }

                lboolSucceeded = false;
            }

            return lboolSucceeded;
        }

        protected virtual void SetDocumentMapVisibility()
        {
            // Hiding the map is the default. Subclasses that want it shown override this method.
            XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.DocumentMap, CommandVisibility.None);
        }

        #endregion

        #region Class Properties

        protected override float EffectivePageHeight
        {
            get
            {
                // Reading this creates the report if needed. Its value depends on the page
                // settings already applied.
                return XtraReportLibrary.GetPageHeight(XtraReport);
            }
        }

        protected override float EffectivePageWidth
        {
            get
            {
                return XtraReportLibrary.GetPageWidth(XtraReport);
            }
        }

        protected bool ShouldGenerateReport
        {
            // Reset only by the page-settings event with a bool sender; AdjustControls does not
            // clear it after rebuilding.
            get { return m_boolShouldGenerateReport; }
            set { m_boolShouldGenerateReport = value; }
        }

        protected float HeaderHeight
        {
            // Last measured header height, or 0 if no measurement has run.
            get { return m_floatHeaderHeight; }
        }

        protected float FooterHeight
        {
            get { return m_floatFooterHeight; }
        }

        protected virtual bool DetermineHeaderFooterHeight
        {
            // False by default, which turns off all header and footer measurement. Both run
            // methods and AdjustControls check it.
            get { return false; }
        }

        /// <summary>
        /// Measures header and footer heights without touching the real report. It builds new
        /// header and footer definitions on a separate generic report that has the current page
        /// settings, lays them out, and reads the heights back. The measurement report and the two
        /// definitions are disposed even if measuring fails. It does nothing without a project or
        /// when measurement is turned off.
        /// </summary>
        protected void DetermineHeaderFooterSizes(bool resetMargins)
        {
            if (Project == null)
            {
                return;
            }

            if (!DetermineHeaderFooterHeight)
            {
                return;
            }

            XtraGenericReport lxtraDummyReportLocal = new XtraGenericReport();
            try
            {
                //Set to 0 to start the progress bar
                ProgressDescription = TextManager.Current["DeterminingHeaderFooterSizes"];
                // Restarts the progress bar at 0 for this sub-task; it ends at 100 in the inner
                // finally.
                ResetProgress();

                // The measurement report gets the same page setup as the real one, so heights are
                // measured at the real paper size and margins.
                AssignPageSettings(lxtraDummyReportLocal, resetMargins);

                XtraReportHeaderSectionDefinition lheaderDefinition = new XtraReportHeaderSectionDefinition(Project.ProjectReportOptions.HeaderTableElementManager, 
                    new System.Drawing.Font(Project.ProjectReportOptions.HeaderFontFamilyName, Project.ProjectReportOptions.HeaderFontSize, (System.Drawing.FontStyle)Project.ProjectReportOptions.HeaderFontStyle),
                    ApplicationModel);
                XtraReportFooterSectionDefinition lfooterDefinition = new XtraReportFooterSectionDefinition(Project.ProjectReportOptions.FooterTableElementManager,
                    new System.Drawing.Font(Project.ProjectReportOptions.FooterFontFamilyName, Project.ProjectReportOptions.FooterFontSize, (System.Drawing.FontStyle)Project.ProjectReportOptions.FooterFontStyle),
                    ApplicationModel);

                try 
                {
                    // Copies the report's printer and paper into its printing system's page
                    // settings, with a paper size built from the report's page width and height,
                    // so layout uses that size.
                    lxtraDummyReportLocal.PrintingSystem.PageSettings.PrinterName = lxtraDummyReportLocal.PrinterName;
                    lxtraDummyReportLocal.PrintingSystem.PageSettings.PaperKind = lxtraDummyReportLocal.PaperKind;
                    lxtraDummyReportLocal.PrintingSystem.PageSettings.PaperName = lxtraDummyReportLocal.PaperName;

                    lxtraDummyReportLocal.PrintingSystem.PageSettings.PageSettings.PaperSize = new System.Drawing.Printing.PaperSize(lxtraDummyReportLocal.PrintingSystem.PageSettings.PaperName, lxtraDummyReportLocal.PageWidth, lxtraDummyReportLocal.PageHeight);
                    lxtraDummyReportLocal.PrintingSystem.PageSettings.PageSettings.Landscape = lxtraDummyReportLocal.Landscape;

                    //The total width, does not include the margins
                    float lfloatWidth;
                    float lfloatHeight;

                    // The area inside the margins. In landscape, top and bottom are subtracted
                    // from the width; for example, a width of 1100 with top and bottom margins of
                    // 50 gives 1000.
                    if (lxtraDummyReportLocal.Landscape == false)
                    {
                        lfloatWidth = lxtraDummyReportLocal.PageWidth - lxtraDummyReportLocal.Margins.Left - lxtraDummyReportLocal.Margins.Right;
                        lfloatHeight = lxtraDummyReportLocal.PageHeight - lxtraDummyReportLocal.Margins.Top - lxtraDummyReportLocal.Margins.Bottom;
                    }
                    else
                    {
                        lfloatWidth = lxtraDummyReportLocal.PageWidth - lxtraDummyReportLocal.Margins.Top - lxtraDummyReportLocal.Margins.Bottom;
                        lfloatHeight = lxtraDummyReportLocal.PageHeight - lxtraDummyReportLocal.Margins.Left - lxtraDummyReportLocal.Margins.Right;
                    }

                    UpdateProgress(25);

                    //build the controls for the header and footer
                    lheaderDefinition.BuildControls(Project, lfloatWidth, lfloatHeight, ReportName);

                    UpdateProgress(50);

                    lfooterDefinition.BuildControls(Project, lfloatWidth, lfloatHeight, ReportName);

                    UpdateProgress(75);

                    //Layout the controls for the header and footer
                    lheaderDefinition.LayoutControls(lxtraDummyReportLocal);

                    UpdateProgress(80);

                    lfooterDefinition.LayoutControls(lxtraDummyReportLocal);

                    float lfloatPageLeftMarginWidth = (float)Project.ProjectReportOptions.LeftMargin;
                    float lfloatPageRightMarginWidth =(float) Project.ProjectReportOptions.RightMargin;
                    float lfloatPageTopMarginWidth = (float)Project.ProjectReportOptions.TopMargin;
                    float lfloatPageBottomMarginWidth = (float)Project.ProjectReportOptions.BottomMargin;

                    // Passes the project margins as stored and reads back an array whose first
                    // entry is the header height and second the footer height.
                    float[] lfloatArrayHeights = XtraReportLibrary.GetHeaderFooterHeights(lxtraDummyReportLocal, (float)Project.ProjectReportOptions.LeftMargin,
                        (float)Project.ProjectReportOptions.RightMargin, (float)Project.ProjectReportOptions.TopMargin, (float)Project.ProjectReportOptions.BottomMargin, true);

                    m_floatHeaderHeight = lfloatArrayHeights[0];
                    m_floatFooterHeight = lfloatArrayHeights[1];
                }
                finally
                {
                    lheaderDefinition.Dispose();
                    lfooterDefinition.Dispose();

                    // Progress is driven to 100 even when building or measuring throws.
                    UpdateProgress((int)(100));
                }
            }
            finally
            {
                lxtraDummyReportLocal.Dispose();
            }
        }

        protected bool IsAdjustingControls
        {
            // Set only by OnPageSettingsChanged, around its AdjustControls call.
            get { return m_boolIsAdjustingControls; }
            set { m_boolIsAdjustingControls = value; }
        }

        protected bool RegenerateInBackground
        {
            // True after a completed run; false while printing or after PrintReport.
            get { return m_boolRegenerateInBackground; }
            set { m_boolRegenerateInBackground = value; }
        }

        protected bool IsPrinting
        {
            get { return m_boolIsPrinting; }
            set { m_boolIsPrinting = value; }
        }
        #endregion

        #region Callbacks

        protected virtual void OnMarginsChanged(object sender, MarginsChangeEventArgs e)
        {
            // Rebuilds for the new margins, then turns off defaults so later AssignPageSettings
            // calls keep the user's margins instead of the project's. This handler has no
            // re-entrancy guard.
            AdjustControls((PrintingSystem)sender);

            XtraReportsPageSetupLibrary.Current.UseDefaults = false;

            return;
        }

        //There are cases when this is raised before the XtraReport is created
        protected virtual void OnPageSettingsChanged(object sender, EventArgs e)
        {
            //Make sure this routine which causes two events is not called in an endless loop - possibly by a bug in Forms code
            if (!IsAdjustingControls)
            {
                // Set before AdjustControls and cleared in finally, so a page-settings event
                // raised during the adjustment is ignored, and the flag does not stay stuck after
                // an exception.
                IsAdjustingControls = true;

                try
                {
                    AdjustControls((PrintingSystem)sender);

                    //Set the preference
                    XtraReportsPageSetupLibrary.Current.UseDefaults = false;
                }
                finally
                {
                    IsAdjustingControls = false;
                }
            }
        }

        private void progressBar_EditValueChanged(object sender, System.EventArgs e)
        {
            // Forwards the hidden progress bar's position, driven by the reflector during document
            // creation, to this model's progress display.
            ProgressBarControl progressBar = sender as ProgressBarControl;

            if (progressBar != null)
            {
                UpdateProgress(progressBar.Position);
            }
        }

        private void XtraPageSettings_PageSettingsChanged(object sender, EventArgs e)
        {
            // Only a bool sender carries the rebuild request; any other sender leaves
            // ShouldGenerateReport unchanged.
            if (sender is bool)
            {
                ShouldGenerateReport = (bool)sender;
            }
        }

        protected virtual void PrintingSystem_StartPrint(object sender, PrintDocumentEventArgs e)
        {
            // Saves the background setting so EndPrint can restore it, then forces foreground
            // generation while printing.
            m_boolOldRegenerateInBackground = RegenerateInBackground;
            RegenerateInBackground = false;
            IsPrinting = true;
        }

        protected virtual void PrintingSystem_EndPrint(object sender, EventArgs e)
        {
            // The setting is restored before RegenerateReport, so the regeneration after printing
            // runs in the mode that was active before the print.
            RegenerateInBackground = m_boolOldRegenerateInBackground;
            IsPrinting = false;

            //Also regenerate the report because we may have just removed some options from the preview that had been added
            //because of tie-ins with non-Syrofen software (AutoCad)
            RegenerateReport();
        }
        #endregion
    }
    #endregion
}
