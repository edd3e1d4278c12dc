/*
 * Dispatches UI commands for the drawing application. ExecuteCommand maps each CommandType to a
 * dialog, tool, report, print or file action of this parent form model, and passes any type it
 * does not handle to the base class. Every call runs inside a feature-tracking bracket on the
 * licensed feature set: tracking begins before the switch and ends in a finally block. Most
 * branches record one tracking GUID in between, and a few mark the call as ignored. Some commands
 * return a bool or an action's result, while the rest leave the switch and answer null. Each
 * command casts data to its own payload type, so callers must pass the type their command expects.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using Syrofen.Framework.Application;
using CommandType = Syrofen.Framework.Application.CommandType;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

using Syrofen.Framework.Windows.Forms;

using Syrofen.ConnectClientIntegration;

using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Framework.Windows.Forms.Support;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
//WAITUSING using Syrofen.Domain.DataExchange.IModel;
//WAITUSING using Syrofen.Domain.DataExchange.IModel.Support;
//WAITUSING using Syrofen.Domain.DataExchange.IModel.Forms;
//WAITUSING using Syrofen.Domain.DataExchange.DesignSync;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;


using Syrofen.LicensingFacade;
//WAITUSING using Syrofen.ModelBuilder.Forms;
//WAITUSING using Syrofen.ScenarioComparison;
//WAITUSING using Syrofen.Framework.ChangeLog;
//WAITUSING using Syrofen.Framework.ChangeLog.Forms;

using Syrofen.GraphicsLibrary;
using Syrofen.GraphicsFileLibrary;
using Syrofen.Reporting;

namespace Syrofen.Drawing.Control.Application
{
	//---------------------------------------------------------------------------

	public abstract partial class GraphicalParentFormUIModelBase : 
		Syrofen.Framework.Windows.Forms.Application.SyrofenParentFormUIModelBase, 
		Syrofen.Drawing.Domain.IGraphicalParentFormUIModel,
		Syrofen.Framework.Application.IParentFormUIModel,
		Syrofen.Drawing.Control.Support.IGraphicalUIAdapter, 
		Syrofen.Framework.Windows.Forms.Support.IUIAdapter,
		Syrofen.Drawing.Control.Support.IParentFormHelper,
		Syrofen.Drawing.Control.Support.IPresentationSettingsHelper

	{
		/// <summary>
		/// Runs the iModel publishing, repository and FlexTable export commands; their actions come
		/// with parts 126, 128 and 129, and until then the commands answer null.
		/// </summary>
		partial void ExecuteDataExchangeCommand(CommandType type, object data, ref object result);

		/// <summary>
		/// The result is whatever the chosen branch returns, or null for branches that end with
		/// break. Callers that test the result must know which shape their command yields:
		/// ReportBySelection gives true, NoArgsReportElementTable gives false, and DataTable gives
		/// null.
		/// </summary>
		public override object ExecuteCommand( CommandType type, object data )
		{
			// The try spans the whole switch, so EndFeatureTracking in finally runs for every
			// branch. That includes branches that return early and branches that throw, which
			// keeps each Begin paired with exactly one End.
			try
			{
				// Tracking starts before the type is inspected. Commands that record no mark, such
				// as SelectByAttribute, still open and close a tracking bracket.
				ApplicationModel.LicensedFeatureSet.BeginFeatureTracking();

				// Branches that return leave the method directly, and the finally still runs.
				// Branches that break continue to the closing return null.
				switch ( type )
				{
					case CommandType.ReportBySelection :
						// ReportBySelection records no tracking mark and answers true once the
						// report call returns.
						ReportBySelection(); 
						return true;
					case CommandType.ActiveTopologySelection :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsActiveTopologySelection);
						// A new progress form, owned by ParentOwnerWindow, is created for each run
						// rather than reused.
						DoSmartActiveTopologySelection( new ProgressIndicatorForm( true, ParentOwnerWindow ) ); 
						break;
                    case CommandType.AddToGraph:
                        ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewGraphs);
                        // data is passed unchanged to AddElementsToGraph.
                        AddElementsToGraph(data);
                        break;
                    case CommandType.UpdateDatabaseCaches:
                        // The current animation flag is saved so the finally block below can
                        // restore it whatever the cache update does.
                        bool oldValue = AnimationFormManager.Current.ShouldAnimate;
                        // Yes is the default, so while a test unit runs the prompt is skipped and
                        // the update goes ahead without user input.
                        DialogResult result = DialogResult.Yes;
                        if (!TestUnitPermission.IsTestUnitRunning())
                        {
                            // The prompt is keyed by
                            // PromptKey.UpdateDatabaseCaches_AreYouSurePrompt with Yes as its
                            // default response. Its owner is the UI's OwnerWindow cast with as, so
                            // an owner that is not an IWin32Window is passed as null.
                            result = MessageBoxLibrary.ShowStoredResponseMessageBox(PromptKey.UpdateDatabaseCaches_AreYouSurePrompt, DialogResult.Yes, ApplicationModel.UserInterface.OwnerWindow as IWin32Window,
                                                                                    TextManager.Current["UpdateDatabaseCaches_AreYouSurePrompt"],
                                                                                    TextManager.Current["UpdateDatabaseCaches_Title"],
                                                                                    MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1);
                        }
                      
                        if (result == DialogResult.Yes)
                        {
                            // Animation is forced on for the update only. The finally block
                            // restores the saved value even if UpdateDatabaseCaches throws.
                            AnimationFormManager.Current.ShouldAnimate = true;
                            try
                            {
                                // The mark is recorded only after the user agrees, so a declined
                                // prompt never counts as use of the cache tool.
                                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsUpdateDatabaseCache);
                                // The current project is passed with as, so a project that is not
                                // an IDomainProject reaches UpdateDatabaseCaches as null.
                                UpdateDatabaseCaches(base.ParentFormModel.CurrentProject as IDomainProject);
                            }
                            finally
                            {
                                AnimationFormManager.Current.ShouldAnimate = oldValue;
                            }
                        }
                        else
                        {
                            // Declining tells the tracker to ignore this call, so the bracket
                            // closes without a recorded feature.
                            ApplicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
                        }
                        break;

                    case CommandType.RefreshDecorations:
                        // Refreshing decorations is never counted as feature use.
                        ApplicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
                        int[] scenarios;
                        // The scenarios in use are looked up even when data supplies its own list.
                        // The direct cast throws if the current project is not an IDomainProject.
                        LayoutController.FeatureManager.GetScenariosInUse((IDomainProject)base.ParentFormModel.CurrentProject, out scenarios);
                        // An int[] payload chooses which scenarios to synchronize; any other
                        // payload uses the in-use list. For example, data = new int[] { 3 }
                        // refreshes scenario 3 only, while null or any other object refreshes
                        // every scenario GetScenariosInUse returned.
                        LayoutController.SynchronizeDecorations(base.ParentFormModel.CurrentProject as IGraphicalProject, data is int[] ? (int[])data : scenarios, new ProgressIndicatorForm(true, ApplicationModel.UserInterface.OwnerWindow));
                        break;

                    case CommandType.UserDataExtensions:
                        // No tracking mark is recorded here. The command answers whatever the
                        // open-user-data-extensions action returns from Execute.
                        return ApplicationModel.GetActionFactory<Syrofen.Drawing.Control.Support.Actions.GraphicalActionFactory>().GetOpenUserDataExtensionsAction().Execute();

					case CommandType.NoArgsReportElementTable :
						// The element type is read from three payload shapes: a boxed int, a
						// DomainElementType, or an object[] whose first item is unboxed as an int.
						// Any other payload, including null, leaves it at 0.
						int elementType = 0;
						if ( data is int )
							elementType = (int)data;
						else if ( data is DomainElementType )
							elementType = (int)(DomainElementType)data;
						else if ( data is object[] )
							elementType = (int)((object[])data)[0];
						// Each element type maps to its own report-table tracking GUID. For
						// example, data = DomainElementType.ConduitElementManager sets elementType
						// to that member's value, hits the conduit case and marks
						// ReportElTablesConduit. The case labels must stay distinct values,
						// because C# rejects duplicate case constants in one switch.
						switch ( elementType )
						{
							case (int)DomainElementType.ManholeElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesManhole);
								break;
							case (int)DomainElementType.CatchBasinElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesCatchBasin);
								break;
							case (int)DomainElementType.ConduitElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesConduit);
								break;
							case (int)DomainElementType.ChannelElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesChannel);
								break;
							case (int)DomainElementType.OutfallElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesOutfall);
								break;
							case (int)DomainElementType.CatchmentElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesCatchment);
								break;
							case (int)DomainElementType.PondElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesPond);
								break;
							case (int)DomainElementType.PondOutletStructureElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesPondOutletStructure);
								break;
							case (int)DomainElementType.CrossSectionNodeElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesCrossSection);
								break;
							case (int)DomainElementType.GutterLinkElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesGutter);
								break;
							case (int)DomainElementType.WetWellElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesWetWell);
								break;
							case (int)DomainElementType.PressureJunctionElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesPressureJunction);
								break;
							case (int)DomainElementType.PressurePipeElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesPressurePipe);
								break;
							case (int)DomainElementType.Transition :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesTransition);
								break;

							case (int)DomainElementType.ScadaElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesScadaElement);
								break;
                            case (int)DomainElementType.LateralLinkElementManager:
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesLateral);
								break;

                            case (int)DomainElementType.TapNodeElementManager:
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesTap);
								break;

                            case (int)DomainElementType.IdahoTankElementManager:
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesTank);
								break;

                            case (int)DomainElementType.IdahoHydrantElementManager:ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesHydrant);
                                break;
							case (int)DomainElementType.IdahoJunctionElementManager:
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesJunction);
								break;

                            case (int)DomainElementType.IdahoReservoirElementManager:
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesReservoir);
								break;

                            case (int)DomainElementType.FCVElementManager:
                                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesFCV);
                                break;

                            case (int)DomainElementType.TCVElementManager:
                                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesTCV);
                                break;

                            case (int)DomainElementType.GPVElementManager:
                                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesGPV);
                                break;

                            case (int)DomainElementType.PRVElementManager:
                                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesPRV);
                                break;

                            case (int)DomainElementType.PSVElementManager:
                                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesPSV);
								break;

                            case (int)DomainElementType.PBVElementManager:
                                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesPBV);
								break;

                            case (int)DomainElementType.PumpElementManager:
                                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesPump);
								break;

                            case (int)DomainElementType.IdahoPipeElementManager:
                                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesPipe);
								break;

							case (int)DomainElementType.IdahoSpotElevationElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesSpotElev);
								break;

							case (int)DomainElementType.PressureIsolationValveElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesIsoValve);
								break;

							case (int)DomainElementType.VariableSpeedPumpBatteryElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesVSPB);
								break;

							case (int)DomainElementType.CustomerNodeElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesCustomer);
								break;
							case (int)DomainElementType.TurbineElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesTurbine);
								break;
							case (int)DomainElementType.AirValveElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesAirValve);
								break;
							case (int)DomainElementType.HydropneumaticTankElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesHydroTank);
								break;
							case (int)DomainElementType.SavSrvElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesSurgeValve);
								break;

							case (int)DomainElementType.D2A :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesD2A);
								break;
							case (int)DomainElementType.RuptureDisk :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesRuptureDisk);
								break;
							case (int)DomainElementType.OrificeBetweenTwoPipes :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesOrificeBetweenPipes);
								break;
							case (int)DomainElementType.SurgeTank :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesSurgeTank);
								break;
							case (int)DomainElementType.CheckValve :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesCheckValve);
								break;
							case (int)DomainElementType.ValveWithLinearAreaChange :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesValveWithLinearAreaChange);
								break;
							case (int)DomainElementType.PeriodicHeadFlow :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesPeriodicHeadFlow);
								break;
							case (int)DomainElementType.PumpStationElementManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesPumpStation);
								break;
							case (int)DomainElementType.LIDElementManager:
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesLIDControl);
								break;
							case (int)DomainElementType.PumpCurve:
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesPC);
								break;
							case (int)DomainElementType.IdahoFireFlowNodeManager :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesFireFlowReport);
								break;
							case (int)DomainElementType.FlushingArea:
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesFlushingAreaReport);
								break;
							case (int)DomainElementType.Headwall :
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElTablesHeadwall);
								break;
							// A value with no matching label, such as the 0 left by an
							// unrecognised payload, opens the table with no mark. The tracking
							// bracket still closes normally.
							default :
								//Intentionally No Feature Tracking.
								break;
						}
						// OpenElementTable receives the original data, not the resolved
						// elementType, so it sees the same payload shape the caller sent.
						OpenElementTable(data);
						// This command always answers false once the table is opened, unlike the
						// dialog commands here that answer true or null.
						return false;
					case CommandType.EditGroupSelection :
						// EditGroupSelection records no tracking mark and answers null.
						EditGroupSelection();
						break;
					case CommandType.SaveToSeedFile :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileSaveToSeed);
						SaveSeedFile();
						break;
					case CommandType.NewFromSeedFile :
						// NewFromSeedFile and ProjectWiseSeedOpen answer their helper's result
						// directly and record no mark here.
						return NewSeedFile();
					case CommandType.ProjectWiseSeedOpen :
						return ProjectWiseSeedOpen();
					case CommandType.ProjectWiseSeedSave :
						// ProjectWiseSeedSave records no mark and answers null.
						ProjectWiseSeedSave();
						break;
					case CommandType.StickyObjects :
					// StickyObjects falls through to ExternalReferences, so both open the same
					// form under the ToolsHyperlinks mark.
					case CommandType.ExternalReferences :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsHyperlinks);
						// The form is created once and kept in ExternalReferencesForm. The Closed
						// handler is attached only at creation, so repeated commands while the
						// form exists reuse the same instance without adding more handlers.
						if ( ExternalReferencesForm == null )
						{
							ExternalReferencesForm = new ExternalReferencesForm( GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewExternalReferencesFormModel(), LayoutController.FeatureManager );
							ExternalReferencesForm.Closed += new EventHandler(ExternalReferencesForm_Closed);
						}
						FormLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
						FormLibrary.Show( ExternalReferencesForm, ParentOwnerWindow, FormStartPosition.CenterScreen );
						return true;
					case CommandType.Options :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsOptions);
						// data is cast to EventHandler, so it must be null or an EventHandler. Any
						// other type throws before the options dialog opens.
						bool retVal = DisplayOptions( (EventHandler)data );
						// The property grid is refreshed after DisplayOptions returns so that
						// changed settings show in it. The null check covers the case where no
						// grid exists.
						if ( PropertyGridControl != null )
							PropertyGridControl.RefreshControls();
						return retVal;
					case CommandType.Graph :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewGraphs);
						// Graph, QuickGraph, GraphNoArgs and AddToGraph all share the ViewGraphs
						// mark, so the tracker cannot tell these four apart.
						OpenGraph( data );
						break;
					case CommandType.QuickGraph :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewGraphs);
						OpenQuickGraph( data );
						break;
					case CommandType.DataTable:
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.DataTable);
						OpenDataTable(data);
						break;
					case CommandType.DataTableNoArgs:
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.DataTable);
						// DataTable and DataTableNoArgs share the DataTable mark.
						OpenDataTableNoArgs( data )
						;
						break;
					case CommandType.GraphNoArgs:
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewGraphs);
						OpenGraphNoArgs( data );
						break;

					case CommandType.ObservedDataGraph :
						// A new graph element with ID 0 is built for the observed-data graph. It
						// is tied to the current project's graph element manager, numeric
						// presentation manager and domain data set. The ProjectBase cast throws
						// for any other project type, and no tracking mark is recorded.
						GraphElement ge = new GraphElement(0, ((ProjectBase)base.ParentFormModel.CurrentProject).GraphElementManager, ApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, GetDomainDataSet() );
						ge.Label = TextManager.Current["NewGraph"];
						DisplayObservedDataGraph( data, ge, true );
						break;
					case CommandType.ClearHighlight :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditClearHighlight);
						// Each call removes one after-draw item from the current project by its
						// numeric key, and the three keys are cleared in turn.
						LayoutController.FeatureManager.RemoveAfterDraw(ApplicationModel.ProjectManager.CurrentProject as IDomainProject, 1000);
						LayoutController.FeatureManager.RemoveAfterDraw(ApplicationModel.ProjectManager.CurrentProject as IDomainProject, 1006);
						LayoutController.FeatureManager.RemoveAfterDraw(ApplicationModel.ProjectManager.CurrentProject as IDomainProject, 1018);
						break;
					case CommandType.InvertSelection :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditInvertSelection);
						// Animation is switched on and started with the inverting-selection text
						// before the inversion runs, so progress shows during it.
						AnimationFormManager.Current.ShouldAnimate = true;
						AnimationFormManager.Current.StartAnimation(TextManager.Current["InvertingSelection"], this);
						try
						{
							LayoutController.FeatureManager.InvertSelection(ApplicationModel.ProjectManager.CurrentProject as IDomainProject);
						}
						finally
						{
                            // StopAnimation sits in finally, so the animation ends even if
                            // InvertSelection throws.
                            AnimationFormManager.Current.StopAnimation();						}
						break;
					case CommandType.SelectByAttribute :
						// SelectByAttribute answers its own result and records no mark.
						return SelectByAttribute( data );
					case CommandType.PostCalculationProcessor :
						OpenPostCalculationProcessor();
						return true;
					case CommandType.ScenarioSummary :
						// The summary opens for the active scenario of the current graphical
						// project. The command answers the action's Execute result and records no
						// tracking mark.
						return ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetOpenScenarioSummaryReportAction(CurrentGraphicalProject.DomainDataSet.ScenarioManager.ActiveScenarioID).Execute();
					case CommandType.ReportOptions :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportReportOptions);
						DisplayReportOptions();
						break;
					case CommandType.Report :
						// Report records no mark here, and data passes straight to DisplayReport.
						DisplayReport( data );
						break;
					case CommandType.PageSetup :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FilePageSetup);
						PrintSetup();
						break;
					case CommandType.PrintPreview :
						// Only an explicit false selects the scaled mark; null, a non-bool value
						// or true all count as fit to page. For example, data = false marks
						// FilePrintPreviewScaled, while data = "x" marks
						// FilePrintPreviewFitToPage.
						if ( ( data == null || !(data is bool) ) || (bool)data )
							ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FilePrintPreviewFitToPage);
						else
							ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FilePrintPreviewScaled);
						DisplayPrintPreview( data );
						break;
					case CommandType.Print :
						// Only an object[] payload is tracked. Its second item must be a bool:
						// true means fit to page and false means scaled, so new object[] { x, true
						// } marks FilePrintFitToPage. A shorter array or a non-bool item throws
						// before printing. Any other payload prints with no mark.
						if ( data != null && data is object[] )
						{
							if ( ! (bool)((object[]) data)[1] )
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FilePrintScaled);
							else
								ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FilePrintFitToPage);
						}
						// The whole payload, whether an array or not, goes to the print-network
						// action, and its Execute result is the answer.
						return ApplicationModel.GetActionFactory<Syrofen.Drawing.Control.Support.Actions.GraphicalActionFactory>().GetPrintNetworkAction(  data ).Execute();
					case CommandType.TimeSeriesFieldData :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ComponentsTimeSeriesFieldData);
						DisplayTimeSeriesFieldData();
						break;
					case CommandType.CompactDatabase :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsCompactDatabase);
						// The compaction helper's result is returned as the command's answer.
						return CompactTheDatabase( data );
					case CommandType.SubmodelsImport :
						// Submodel import records no mark, while export below does.
						return SubmodelImport( data );
					case CommandType.SubmodelsExport :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileExportSubmodels);
						return SubmodelExport( data );
					case CommandType.CopyCalculationFilesToProjectDirectory :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsCopyResultsToProjectDirectory);
						CopyCalculationFilesToProjectDirectory();
						break;
					case CommandType.CopyCalculationFilesFromProjectDirectory :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsUpdateResultsFromProjectDirectory);
						CopyCalculationFilesFromProjectDirectory();
						break;
					case CommandType.ExternalTools :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsCustomizeExternalTools);
						// The external-tools action's Execute result is the answer.
						return ApplicationModel.GetActionFactory<Syrofen.Drawing.Control.Support.Actions.GraphicalActionFactory>().GetOpenExternalToolsAction().Execute();
					case CommandType.CreatePrototypeFromElement :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewPrototypes);
						// data must be a CreatePrototypeEventArgs or null; any other type throws
						// before the prototype is created.
						CreatePrototypeFromElement( (CreatePrototypeEventArgs)data );
						break;
					case CommandType.BatchSplitPipeTool :
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsBatchPipeSplit);
						// The command answers true after RunBatchSplitPipeTool, whatever the tool
						// did, as long as it does not throw.
						RunBatchSplitPipeTool();
						return true;
					case CommandType.MergeNodesInCloseProximityTool :
                        // data is cast to ElementIdentifier, so the caller must send one. No
                        // tracking mark is recorded.
                        OpenMergeNodesInCloseProximityTool((ElementIdentifier)data);
						break;
					case CommandType.PublishIModel:
					case CommandType.CreateRepository:
					case CommandType.UpdateRepository:
					case CommandType.PublishMapMobileIModel:
					case CommandType.FlexTableExport:
					{
						// The publishing and export actions (parts 126, 128 and 129) answer these.
						object dataExchangeResult = null;
						// dataExchangeResult starts at null, so the command answers null unless
						// ExecuteDataExchangeCommand assigns it through the ref parameter.
						ExecuteDataExchangeCommand(type, data, ref dataExchangeResult);
						return dataExchangeResult;
					}
                    case CommandType.SavePackageFile:
                        // The save-package action receives data unchanged, and its Execute result
                        // is the answer.
                        return ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetSavePackageFileAction(data).Execute();
					case CommandType.Help:
					case CommandType.DisplayHelpItem:
						// data must be a boxed int or GraphicalHelpType (the ribbon's help commands
						// give one). Null or any other type throws before the help item is shown.
						DisplayHelpItem((int)data);
						return true;
					default :
						// Unhandled types go to the base class while still inside the try. The
						// base call therefore also runs within this tracking bracket, and its
						// result is returned as is.
						return base.ExecuteCommand (type, data);
				}
			}
			finally
			{
				// Closes the bracket opened before the switch on every exit path.
				ApplicationModel.LicensedFeatureSet.EndFeatureTracking();
			}
			// Reached only by cases that break, so all of them answer null.
			return null;
		}
	}
}
