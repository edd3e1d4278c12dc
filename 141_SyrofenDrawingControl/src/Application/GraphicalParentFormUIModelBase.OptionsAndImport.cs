/*
 * Provides the graphical parent form's teardown, options dialogs, report and print entry points,
 * and the database import helpers. DisposeEvents detaches handlers from docked tool controls and
 * application event channels, unloads and disposes those controls, and disposes ParentFormModel
 * last. Import goes in steps: GetImportDatabaseFileName copies the chosen file into the local
 * temporary directory, IsExpectedDatasource test-opens a candidate through NewDataSource, and
 * ImportDatabase raises OnImportCompleted only on success. OnBeforeImport lets subscribers cancel,
 * and OnAfterImport relabels elements before raising AfterImport. The options path shows
 * OptionsForm, then on OK pushes drawing options onto the current drawing and refreshes dependent
 * views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Options.Application;
using Syrofen.Mapping;
using Syrofen.Mapping.Forms.Components;
using Syrofen.Mapping.Support;
using Syrofen.Drawing.Control.Components;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Drawing.Control.Support;

namespace Syrofen.Drawing.Control.Application
{
    #region Graphical ParentForm UI Model Base
    /// <summary>
    ///  Represents the common parts to an Application that can be utilized within
    ///  an Excel and or Word plugin as well as a Windows Container and Application.
    /// </summary>
    /// <remarks>
    /// This class is for Graphical Applications, harnessing the power of drawings
    /// in lots of ways. There are effectively three container types that represent
    /// the three proper ways to take advantage of these assets.
    ///   1. This class is the overarching class the HAES container will take advantage of
    ///   in a Windows Environment.
    ///   2. The SyrofenCommonUIModel is extended and represents the COM Client impl of using
    ///   these assets.
    ///   3. The GraphicalControlModel is extened and represent the lower level UserControl
    ///   based tree merging folkl. This class is also how we will get our graphical assets
    ///   into 3rd party apps.
    /// </remarks>
    /// 
    public abstract partial class GraphicalParentFormUIModelBase : SyrofenParentFormUIModelBase, IGraphicalParentFormUIModel, IGraphicalUIAdapter, IParentFormHelper, IPresentationSettingsHelper
    {
        #region Base Overrides

        /// <summary>
        /// Tears down in a fixed order: the cached graphics object first, then the base class, then
        /// each docked tool control, then the channel subscriptions, and ParentFormModel last. Each
        /// control block runs only when both the proxy and its wrapped control exist, so tools that
        /// were never created are skipped. Handlers are removed before a control is disposed so
        /// that the control and the channels no longer hold delegates pointing back at this
        /// instance.
        /// </summary>
        protected override void DisposeEvents()
        {
            // The field is set to null whether or not it was already null, so a later call finds
            // nothing to dispose.
            if (m_graphics != null) m_graphics.Dispose(); m_graphics = null;
            base.DisposeEvents();

            // The wrapped control is exposed through a general proxy property, so each block casts
            // it to its concrete type to reach the unload and dispose members.
            if (WorkspaceManagerProxy != null && WorkspaceManagerProxy.WrappedControl != null)
            {
                ((WorkspaceManagerUserControl)WorkspaceManagerProxy.WrappedControl).Dispose();
            }

            if (FlexTableProxy != null && FlexTableProxy.WrappedControl != null)
            {
                FlexTableManagerUserControl flexTableUserControl = (FlexTableManagerUserControl)FlexTableProxy.WrappedControl;
                // ZoomToElement was wired to the same handler that services user notification
                // double-clicks, so that subscription is removed here.
                flexTableUserControl.ZoomToElement -= SyrofenParentFormUIModel_UserNotificationDoubleClicked;
                ((FlexTableManagerUserControl)FlexTableProxy.WrappedControl).UnloadUserControl();
                ((FlexTableManagerUserControl)FlexTableProxy.WrappedControl).Dispose();
            }


            // Virtual, so subclasses that host a different notification control can replace this
            // step.
            DisposeUserNotificationProxy();

            // The graphs control is torn down only when the model supports extended period
            // simulation. With the flag off, this block is skipped even if a graphs proxy exists.
            if (SupportExtendedPeriodSimulation)
            {
                if (GraphsProxy != null && GraphsProxy.WrappedControl != null)
                {
                    // All three graph request and edit events are unhooked before
                    // UnloadUserControl and Dispose run.
                    GraphsProxy.WrappedControl.SelectionEdited -= ParentFormUIModel_SelectionEdited;
                    GraphsProxy.WrappedControl.NewGraphRequested -= ParentFormUIModel_NewGraphRequested;
                    GraphsProxy.WrappedControl.DeleteGraphRequested -= ParentFormUIModel_DeleteGraphRequested;
                    GraphsProxy.WrappedControl.UnloadUserControl();
                    GraphsProxy.WrappedControl.Dispose();
                }
            }

            // The scenario manager has its own close call, CloseScenarioManager, rather than
            // UnloadUserControl.
            if (ScenarioManagerProxy != null && ScenarioManagerProxy.WrappedControl != null)
            {
                ((ScenarioManagerTreeView)ScenarioManagerProxy.WrappedControl).CloseScenarioManager();
                ((ScenarioManagerTreeView)ScenarioManagerProxy.WrappedControl).Dispose();
            }

            if (RssReaderProxy != null && RssReaderProxy.WrappedControl != null)
            {
                ((RssReaderDockingControl)RssReaderProxy.WrappedControl).UnloadUserControl();
                ((RssReaderDockingControl)RssReaderProxy.WrappedControl).Dispose();
            }

            // AlternativeEdited is detached first, then the manager is unloaded through
            // UnloadAlternativesManager before disposal.
            if (AlternativeManagerProxy != null && AlternativeManagerProxy.WrappedControl != null)
            {
                ((AlternativesTreeViewControl)AlternativeManagerProxy.WrappedControl).AlternativeEdited -= AlternativeTreeViewControl_AlternativeEdited;
                ((AlternativesTreeViewControl)AlternativeManagerProxy.WrappedControl).UnloadAlternativesManager();
                ((AlternativesTreeViewControl)AlternativeManagerProxy.WrappedControl).Dispose();
            }

            if (CalculationOptionsManagerProxy != null && CalculationOptionsManagerProxy.WrappedControl != null)
            {
                ((CalculationOptionsManagerTreeViewControl)CalculationOptionsManagerProxy.WrappedControl).UnloadUserControl();
                ((CalculationOptionsManagerTreeViewControl)CalculationOptionsManagerProxy.WrappedControl).Dispose();
            }
            
            // Statistics teardown also depends on the SupportsStatistics flag and is delegated to
            // UnloadStatisticsUserControl.
            if (SupportsStatistics && StatisticsProxy != null && StatisticsProxy.WrappedControl != null)
            {
                UnloadStatisticsUserControl();
            }

            if (DTMProxy != null && DTMProxy.WrappedControl != null)
                UnloadDTMUserControl();

            if (ElementSymbologyProxy != null && ElementSymbologyProxy.WrappedControl != null)
            {
                ((ElementSymbologyUserControl)ElementSymbologyProxy.WrappedControl).UnloadUserControl();
                ((ElementSymbologyUserControl)ElementSymbologyProxy.WrappedControl).Dispose();
            }

            // The profile control exists only in models that support attribute profiling, so the
            // flag gates this block.
            if (SupportsAttributeProfiling)
            {
                if (ProfilesProxy != null && ProfilesProxy.WrappedControl != null)
                {
                    ((ProfileUserControl)ProfilesProxy.WrappedControl).UnloadUserControl();
                    ((ProfileUserControl)ProfilesProxy.WrappedControl).Dispose();
                }
            }

            // The EPS results browser is gated by the extended period simulation flag, like the
            // graphs control above.
            if (SupportExtendedPeriodSimulation)
            {
                if (EPSResultsBrowserProxy != null && EPSResultsBrowserProxy.WrappedControl != null)
                {
                    ((ScenarioAnimationControl)EPSResultsBrowserProxy.WrappedControl).UnloadScenarioAnimationManager();
                    ((ScenarioAnimationControl)EPSResultsBrowserProxy.WrappedControl).Dispose();
                }
            }

            // COM clients skip the background layer and aerial view controls, which are handled
            // only when IsComClient is false.
            if (!IsComClient && BackgroundLayerProxy != null && BackgroundLayerProxy.WrappedControl != null)
            {
                ((BackgroundLayerTreeControl)BackgroundLayerProxy.WrappedControl).UnloadUserControl();
                ((BackgroundLayerTreeControl)BackgroundLayerProxy.WrappedControl).Dispose();
            }

            // ApplicationModel is cast to the mapping core interface to read
            // SupportsComputeCenter, which gates the compute center control.
            if (((IMappingApplicationModelCore)ApplicationModel).SupportsComputeCenter && ComputeCenterProxy != null && ComputeCenterProxy.WrappedControl != null)
            {
                ((ComputeCenterControl)ComputeCenterProxy.WrappedControl).UnloadUserControl();
                ((ComputeCenterControl)ComputeCenterProxy.WrappedControl).Dispose();
            }

            if (!IsComClient && AerialViewProxy != null && AerialViewProxy.WrappedControl != null)
            {
                ((AerialViewControl)AerialViewProxy.WrappedControl).UnloadUserControl();
                ((AerialViewControl)AerialViewProxy.WrappedControl).Dispose();
            }

            // FeatureManager is cleared between unloading and disposing the query tree.
            if (m_proxyQuery != null && m_proxyQuery.WrappedControl != null)
            {
                ((QueryTreeViewControl)QueriesProxy.WrappedControl).UnloadUserControl();
                ((QueryTreeViewControl)QueriesProxy.WrappedControl).FeatureManager = null;
                ((QueryTreeViewControl)QueriesProxy.WrappedControl).Dispose();
            }

            if ( m_proxyNamedViews != null && m_proxyNamedViews.WrappedControl != null )
            {
                ( ( NamedViewControl )NamedViewProxy.WrappedControl ).UnloadUserControl( );
                ( ( NamedViewControl )NamedViewProxy.WrappedControl ).Dispose( );
            }

            if (TooltipsManagerProxy != null && TooltipsManagerProxy.WrappedControl != null)
            {
                ((TooltipCustomizationTreeViewControl)TooltipsManagerProxy.WrappedControl).UnloadUserControl();
                ((TooltipCustomizationTreeViewControl)TooltipsManagerProxy.WrappedControl).Dispose();
            }

            if (ViewAssociationsManagerProxy != null && ViewAssociationsManagerProxy.WrappedControl != null)
            {
                ((ViewAssociationsDockingUserControl)ViewAssociationsManagerProxy.WrappedControl).UnloadUserControl();
                ((ViewAssociationsDockingUserControl)ViewAssociationsManagerProxy.WrappedControl).Dispose();
            }

            ((DomainApplicationModel)ApplicationModel).DomainElementEventChannel.ElementsChanged -= HandleDomainElementEventChannel_ElementsChanged;
            ((DomainApplicationModel)ApplicationModel).SupportElementEventChannel.ElementsChanged -= HandleSupportElementEventChannel_ElementsChanged;
            ((DomainApplicationModel)ApplicationModel).ModelingElementEventChannel.ElementsChanged -= HandleModelingElementEventChannel_ElementsChanged;
            ((DomainApplicationModel)ApplicationModel).ScenarioEventChannel.ScenarioChanged -= ScenarioEventChannel_ScenarioChanged;
            // These detach the subscriptions to element, scenario, selection, application and
            // project lifecycle events, so that channel notifications stop reaching this object.
            ApplicationModel.ActiveSelectionEventChannel.ActiveSelectionChanged -= HandleActiveSelectionEventChannel_ActiveSelectionChanged;
            ApplicationModel.ApplicationEventChannel.ApplicationChanged -= ApplicationEventChannel_ApplicationChanged;
            ApplicationModel.ProjectManager.ProjectClosed -= ProjectManager_ProjectClosed;
            ApplicationModel.ProjectManager.ProjectOpening -= ProjectManager_ProjectOpening;
            ApplicationModel.ProjectManager.ProjectOpened -= ProjectManager_ProjectOpened;
            ApplicationModel.ProjectManager.ProjectChanged -= ProjectManager_ProjectChanged;

            // Catchment creation resources are released after all channels are detached.
            DisposeInitializeCreateCatchment();

            // ParentFormModel is disposed last because many of the steps above read through it or
            // through ApplicationModel.
            ParentFormModel.Dispose();
        }
        #endregion
        #region User Notification Methods
        /// <summary>
        /// Unhooks the double-click handler, then unloads and disposes the notification list. Does
        /// nothing if the proxy or its control was never created.
        /// </summary>
        protected virtual void DisposeUserNotificationProxy()
        {
            if (UserNotificationProxy != null && UserNotificationProxy.WrappedControl != null)
            {
                ((UserNotificationDockingListViewControl)UserNotificationProxy.WrappedControl).UserNotificationDoubleClicked -= SyrofenParentFormUIModel_UserNotificationDoubleClicked;
                ((UserNotificationDockingListViewControl)UserNotificationProxy.WrappedControl).UnloadUserControl();
                ((UserNotificationDockingListViewControl)UserNotificationProxy.WrappedControl).Dispose();
            }
        }
        #endregion

        #region Protected Operations
        /// <summary>
        /// The argument may be an object array whose first item is an EventHandler used to report
        /// display status and whose second is the owner Form. Any other value leaves both null.
        /// Returns true only when the user confirms the dialog with OK.
        /// </summary>
        protected virtual bool DisplayOptions(object displaystatusObject)
        {
            bool optionsOK = false;
            EventHandler displaystatus = null;
            Form owner = null;

            // Only an object array is unpacked. A null or non-array argument falls through, and
            // the drawing options later receive a null status handler.
            if (displaystatusObject is object[])
            {
                displaystatus = (EventHandler)((object[])displaystatusObject)[0];
                owner = (Form)((object[])displaystatusObject)[1];
            }

            if (owner != null)
            {
                owner.Cursor = Cursors.WaitCursor;
            }

            // Call this method if also sent to set cursor past modal dialog
            if (owner != null)
            {
                owner.Cursor = Cursors.Default;
            }


            // The form comes from a virtual factory, so subclasses can supply a different options
            // screen.
            OptionsForm optionsForm = NewOptionsForm();

            // Changes are applied only when the dialog returns OK. Drawing options go first, then
            // project options with the fields the form marked dirty, then annotation and property
            // grid refreshes so the views reflect the new values.
            if (FormLibrary.ShowDialog(optionsForm, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
            {
                optionsOK = true;
                ApplyDrawingOptions(displaystatus);
                ApplyProjectOptions(optionsForm.DirtyFields);
                RefreshAnnotation();
                // PropertyGridControl may be null when no property grid is hosted.
                if (PropertyGridControl != null) PropertyGridControl.RefreshControls();
            }

            // The form is disposed whatever the dialog result, since it is not inside a using
            // block.
            optionsForm.Dispose();

            // After the dialog closes, the argument is invoked as an EventHandler with
            // OptionsEventArgs carrying the current RecentFilesVisible user option.
            if (displaystatusObject != null)
            {
                var eventArgs = new OptionsEventArgs(ParentFormModel.GlobalUserOptions.RecentFilesVisible);
                ((EventHandler)displaystatusObject).Invoke(this, eventArgs);
            }

            return optionsOK;
        }

        /// <summary>
        /// Builds a form model that covers both project and global options and hands it to
        /// OptionsForm with the layout controller's feature manager. Override to show a different
        /// options screen.
        /// </summary>
        protected virtual OptionsForm NewOptionsForm()
        {
            ProjectPlusGlobalOptionsFormModel screen = new ProjectPlusGlobalOptionsFormModel(ApplicationModel);
            return new OptionsForm(screen, this.LayoutController.FeatureManager, "35066".ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Empty hook. Subclasses override it to act on the dirty field list produced by the
        /// options form after the user confirms.
        /// </summary>
        protected virtual void ApplyProjectOptions(IList dirtyFields)
        {

        }

        /// <summary>
        /// COM clients skip this entirely. Otherwise the current project is cast to
        /// IGraphicalProject, and its DrawingOptions values are copied onto its Drawing. Last, the
        /// optional status handler is called with the owner window as sender.
        /// </summary>
        protected void ApplyDrawingOptions(EventHandler displaystatus)
        {
            if (!IsComClient)
            {
                IGraphicalProject graphicalProject = (IGraphicalProject)ParentFormModel.CurrentProject;
                IDrawing drawing = graphicalProject.Drawing;
                DrawingOptions drawingOptions = graphicalProject.DrawingOptions;
                

                drawing.AlignTextWithPipes = drawingOptions.AlignTextWithPipes;
                drawing.ApplyColorCodingToText = drawingOptions.ApplyColorCodingToText;
                

                // The elevation formatter's display unit system decides which scale setting is
                // used. Under US customary units, Scale is read as inches and converted to feet.
                // Otherwise ScaleSI is read as centimetres, converted to feet, and divided by the
                // number of inches in one centimetre. With standard factors, a ScaleSI of 100
                // gives about 3.28 feet divided by about 0.394, which is roughly 8.33.
                if (ParentFormModel.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)].DisplayUnit.UnitSystem == UnitSystem.UsCustomary)
                    drawing.DrawingScaleInFeet = Unit.Feet.ConvertFrom(drawingOptions.Scale, Unit.Inches);
                else
                    drawing.DrawingScaleInFeet = Unit.Feet.ConvertFrom(drawingOptions.ScaleSI, Unit.Centimeters)/Unit.Inches.ConvertFrom(1, Unit.Centimeters);
                
                // Symbol and text multipliers are copied unchanged, with no range check here.
                drawing.SymbolSizeMultiplier = drawingOptions.SymbolSizeMultiplier;
                drawing.TextHeightMultiplier = drawingOptions.TextHeightMultiplier;

                

                if (displaystatus != null) displaystatus(ApplicationModel.UserInterface.OwnerWindow, EventArgs.Empty);

            }
        }

        /// <summary>
        /// Shows the report options dialog modally over ParentOwnerWindow and does not act on its
        /// result.
        /// </summary>
        protected virtual void DisplayReportOptions()
        {
            ReportOptionsFormModel reportOptionsModel = new ReportOptionsFormModel(ApplicationModel);
            ReportOptionsForm userForm = new ReportOptionsForm(reportOptionsModel);
            FormLibrary.ShowDialog(userForm, this.ParentOwnerWindow, true);
        }

        /// <summary>
        /// The graphics object is disposed when the report action returns. The selection is passed
        /// only when data is an ElementIdentifier array. Any other value, including null, passes
        /// null to the action.
        /// </summary>
        protected virtual void DisplayReport(object data)
        {
            using (var graphics = CreateGraphics())
            {
                ElementIdentifier[] selectedElement = null;
                if (data != null && data is ElementIdentifier[]) selectedElement = (ElementIdentifier[])data;
                ApplicationModel.GetActionFactory<Syrofen.Drawing.Control.Support.Actions.GraphicalActionFactory>().GetOpenMultiElementReportAction(graphics, selectedElement).Execute();
            }
        }

        /// <summary>
        /// PrinterSettings.InstalledPrinters lists the printers known to the system. With none
        /// installed, the user gets a warning and the page setup dialog is never shown.
        /// </summary>
        protected void PrintSetup()
        {
            //no printers installed
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                this.ShowWarning(TextManager.Current["NoInstalledPrinters"]);
                return;
            }

            XtraReportsPageSetupLibrary.Current.ShowPageSetup(); ;
        }

        /// <summary>
        /// Shows a dialog to allow the user to select a model from which to import elements.
        /// </summary>
        /// <param name="fileName">the name of the file to import.</param>
        /// <param name="fromLocalFile">Flag set to true if the database that will be being imported is going to be the LOCAL file as opposed
        /// to the remote file.</param>
        /// <returns>True if the user selected a file, false if the dialog was canceled by.</returns>
        protected bool GetImportDatabaseFileName(out string fileName, bool fromLocalFile, string applicationName)
        {
            // fileName is an out parameter, so it is assigned on every path: empty when the user
            // cancels, and the temporary copy's path on success.
            bool result = false;
            fileName = string.Empty;

            using (OpenFileWrapper openProxy = new OpenFileWrapper())
            {
                openProxy.CheckFileExists = true;
                openProxy.CheckPathExists = true;
                // When the data source connection type is SQLCompactLocalMDB, the filter uses the
                // library's full extension list. Any other type filters on the current database
                // extension alone.
                string defaultExt = Syrofen.Framework.Application.DomainApplicationModel.GetCurrentDatabaseFileExtension();

                string filterSpecificExtensions;
                
                if (Syrofen.Framework.Application.DomainApplicationModel.GetDataSourceConnectionType() == ConnectionType.SQLCompactLocalMDB)
                {
                    filterSpecificExtensions = Syrofen.Framework.Application.DomainApplicationModel.GetDatabaseFileExtensionsFilter();
                }
                else
                {
                    filterSpecificExtensions = "*." + defaultExt;
                }
                openProxy.DefaultExt = defaultExt;
                // The localized label takes the application name and is followed by the pattern
                // twice, first shown in parentheses, then after the pipe as the actual filter. For
                // example, a pattern of *.xyz produces "label (*.xyz)|*.xyz".
                openProxy.Filter = TextManager.Current["DatabaseImportFilter", applicationName] +
                    string.Format(CultureInfo.InvariantCulture, " ({0})|{0}", filterSpecificExtensions);
                openProxy.ShowReadOnly = false;
                // Forces the dialog to open either the local file or the remote one, according to
                // fromLocalFile.
                openProxy.ForceSpecificOpenType(fromLocalFile);

                result = (openProxy.ShowPrompt(null, false) == DialogResult.OK);
                if (result)
                {
                    // The selected file is copied, overwriting any earlier copy, into the local
                    // temporary directory with ".imp" appended. For example, net.sdf becomes
                    // net.sdf.imp there. The copy is made read-write, and the caller receives the
                    // copy's path, so the import never opens the user's original file.
                    fileName = openProxy.FileProxy.LocalFileName;
                    string importShortName = Path.GetFileName(fileName);

                    string importPath = Path.Combine(ApplicationModel.Description.LocalUserTemporaryDirectory, importShortName + ".imp");

                    File.Copy(fileName, importPath, true);
                    FileLibrary.SetReadWriteSafely(importPath);

                    fileName = importPath;
                }
                else fileName = string.Empty;
                
            }

            return result;
        }

        /// <summary>
        /// Convenience overload that uses the current application's name in the file filter label.
        /// </summary>
        protected bool GetImportDatabaseFileName(out string fileName, bool fromLocalFile)
        {
            return GetImportDatabaseFileName(out fileName, fromLocalFile, ParentFormModel.ApplicationDescription.ApplicationName);
        }

        /// <manual>
        /// This method checks to make sure that the filename being opened will be the right filename in the temporary file.  PW
        /// filenames are seperate because of versions.
        /// </manual>
        protected string GetPropertDatabaseFilename(string fileName, bool fromLocalFile)
        {
            // Only local files are redirected. Remote files, and local files already sitting at
            // the target path in the temporary directory, come back unchanged.
            if (fromLocalFile)
            {
                var vanillaLocalName = Path.Combine(ApplicationModel.Description.LocalUserTemporaryDirectory, Path.GetFileName(fileName));
                // Full paths are compared so that relative and absolute forms of the same location
                // count as equal, which avoids copying a file onto itself.
                if (Path.GetFullPath(vanillaLocalName) != Path.GetFullPath(fileName))
                {
                    // File.Copy with overwrite fails on a read-only destination, so an existing
                    // read-only copy is made writable and deleted first. A writable copy is simply
                    // overwritten by the copy below.
                    if (File.Exists(vanillaLocalName) && FileLibrary.IsReadOnlySafely(vanillaLocalName))
                    {
                        FileLibrary.SetReadWriteSafely(vanillaLocalName);
                        File.Delete(vanillaLocalName);
                    }

                    File.Copy(fileName, vanillaLocalName, true);
                    FileLibrary.SetReadWriteSafely(vanillaLocalName);
                    // The caller gets the path of the copy in the temporary directory in place of
                    // the path it passed in.
                    fileName = vanillaLocalName; //set to submit back to the method.
                }
            }

            return fileName;
        }

        /// <summary>
        /// Delegates the import to the base class and raises OnImportCompleted only when the base
        /// reports success. The base result is returned unchanged.
        /// </summary>
        protected override bool ImportDatabase(string astringPath)
        {
            var imported = base.ImportDatabase(astringPath);

            if (imported) OnImportCompleted();

            return imported;
        }

        /// <summary>
        /// Runs the post-calculation processor against the current project, cast to IDomainProject,
        /// with this model as the UI adapter.
        /// </summary>
        protected virtual void OpenPostCalculationProcessor()
        {
            PostCalculationProcessor postCalcProcessor = new PostCalculationProcessor(ApplicationModel, (IDomainProject)ParentFormModel.CurrentProject, this);
            postCalcProcessor.Execute();
        }

        /// <summary>
        /// Convenience overload that passes null to the overload taking an argument.
        /// </summary>
        protected bool CompactTheDatabase()
        {
            return CompactTheDatabase(null);
        }

        /// <summary>
        /// Returns true when a subscriber set Cancelled on the event arguments. With no
        /// subscribers, the import is never cancelled.
        /// </summary>
        protected virtual bool OnBeforeImport(CommandType commandType)
        {
            if (BeforeImport != null)
            {
                var beforeImportEventArgs = new BeforeImportEventArgs(commandType);
                BeforeImport(this, beforeImportEventArgs);

                return beforeImportEventArgs.Cancelled;
            }

            return false;
        }

        /// <summary>
        /// Relabeling runs before AfterImport is raised, so subscribers already see the renumbered
        /// labels.
        /// </summary>
        protected virtual void OnAfterImport(CommandType commandType)
        {
            AutoRelabelElements();

            if (AfterImport != null)
                AfterImport(this, new AfterImportEventArgs(commandType));
        }

        /// <summary>
        /// Does nothing unless EnableAutoRelabelAfterImport.txt exists in the local temporary
        /// directory. Its first line sets the starting number: a line of "100" starts numbering at
        /// 100, while an empty, missing or non-whole-number line keeps the default of "1".
        /// </summary>
        protected virtual void AutoRelabelElements()
        {
            string tempDirectory = ApplicationModel.Description.LocalUserTemporaryDirectory;
            string labelFile = Path.Combine(tempDirectory, "EnableAutoRelabelAfterImport.txt");
            if (File.Exists(labelFile))
            {
                // Any exception in reading or relabeling is caught and written to the trace at
                // Release level, so a failed relabel never stops the import that triggered it.
                try
                {
                    string startNumber = "1";
                    using (var fileReader = new FileStream(labelFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        using (var reader = new StreamReader(fileReader))
                        {
                            string startingNumber = reader.ReadLine();

                            if (!string.IsNullOrEmpty(startingNumber))
                            {
                                if (StringLibrary.IsWholeNumber(startingNumber))
                                {
                                    startNumber = startingNumber;
                                }
                            }
                        }
                    }

                    // Labels are changed only when a graphical project is open.
                    if (CurrentGraphicalProject != null && CurrentGraphicalProject.IsOpen)
                    {
                        // Prefixes are read live from the project's label generators, keyed by
                        // element type id. If two generators share a type id, Add throws, and that
                        // exception ends up in the catch below.
                        IList labelGenerators = CurrentGraphicalProject.ElementLabelGeneratorManager.Elements();
                        var prefixByType = new Dictionary<int, string>();
                        //We don't want to extent the project to depend upon generators so we have 
                        //this repeated code to handle any changes in prefixes after the file has been
                        //laid down.
                        foreach (ElementLabelGenerator generator in labelGenerators)
                        {
                            prefixByType.Add(generator.ElementTypeId, generator.Prefix);
                        }

                        // Every domain element type is visited. Types with no elements are
                        // skipped, and a type with elements but no generator makes the prefix
                        // lookup throw KeyNotFoundException, which is also caught below.
                        var types = CurrentGraphicalProject.DomainDataSet.DomainDataSetType().DomainElementTypes(false);
                        foreach (IDomainElementType elementType in types)
                        {
                            IDomainElementManager manager = CurrentGraphicalProject.DomainDataSet.DomainElementManager(elementType.Id);
                            if (manager.Count > 0)
                            {
                                // The existing labels are read from the Label field and passed to
                                // the renumbering editor together with the start number and this
                                // type's prefix. Every id/label pair it returns is written back
                                // through the editable field.
                                IField labelField = manager.ModelingElementField("Label");
                                IHmIDToObjectDictionary existingLabels = (IHmIDToObjectDictionary)labelField.GetValues();
                                var renumberingManager = new ElementRelabelingElementManager(1);
                                var renumberingEditor = new ElementRelabelingEditorModel(renumberingManager);
                                HmIDCollection ids = manager.ElementIDs();
                                IHmIDToObjectDictionary renumberingStrings = renumberingEditor.RenumberString(ids, existingLabels,
                                    startNumber, "1", prefixByType[elementType.Id], "3", string.Empty);
                                IHmIDToObjectDictionaryEnumerator enumerator = renumberingStrings.GetEnumerator();
                                while (enumerator.MoveNext())
                                {
                                    ((IEditField)labelField).SetValue(enumerator.Int32Key, enumerator.Value);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "AutoRelabelElements", ex);
                }
            }
        }

        /// <summary>
        /// Must be implemented by consumers of this class to allow this class to dirty check
        /// datasources in import operations.
        /// </summary>
        protected virtual IDataSource NewDataSource()
        {
            // Throws by default, so IsExpectedDatasource fails with NotSupportedException unless a
            // subclass overrides this method.
            throw new NotSupportedException(); //for excel and word we control the construction of the datasource.
        }

        /// <summary>
        /// This method is not intended to be used for feature detection, but some protection
        /// against open and hydrating poorly formatted or unrelated sdf databases into the
        /// currently opened model space.
        /// </summary>
        protected bool IsExpectedDatasource(string astringFilename)
        {
            // The data source gets the schema version file from the schema directory, the current
            // connection type and the file name, with connection caching turned off for this
            // probe.
            GenericDataSource dataSource = (GenericDataSource)NewDataSource();

            dataSource.ExpectedSchemaVersionFileName = Path.Combine(ApplicationModel.Description.SchemaFilesDirectory, "Syrofen.Domain.SchemaVersion.bin");
            dataSource.SetConnectionProperty(ConnectionProperty.ConnectionType, Syrofen.Framework.Application.DomainApplicationModel.GetDataSourceConnectionType());
            dataSource.SetConnectionProperty(ConnectionProperty.FileName, astringFilename);
            dataSource.SetConnectionProperty(ConnectionProperty.CacheConnection, false);

            bool datasourceOk = false;
            // A file that IsDataSource rejects is reported as unexpected without being opened.
            if (dataSource.IsDataSource())
            {
                try
                {
                    // Opening is the real test. An ApplicationException or
                    // InvalidOperationException is traced and yields false, while other exception
                    // types propagate after the finally block closes the source.
                    dataSource.Open();
                    datasourceOk = true;
                }
                catch (ApplicationException ex)
                {
                    TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "IsExpectedDatasource", ex.Message);
                    datasourceOk = false;
                }
                catch (InvalidOperationException ex)
                {
                    TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "IsExpectedDatasource", ex.Message);
                    datasourceOk = false;
                }
                finally
                {
                    dataSource.Close();
                }
            }
            else
            {
                datasourceOk = false;
            }

            // Caching is switched back on before the data source is disposed. The result is true
            // only when Open succeeded.
            dataSource.SetConnectionProperty(ConnectionProperty.CacheConnection, true);
            dataSource.Dispose();

            return datasourceOk;
        }
        #endregion
    }
    #endregion
}
