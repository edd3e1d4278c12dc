/*
 * Handles several user actions on the graphical parent form: compacting a domain database file,
 * opening element and graph windows in response to selections, routing double-clicked
 * notifications to commands, and editing contour definitions. Multi-select tools end through the
 * selection-ended handlers, which flatten the picked ids and open either a report dialog or a
 * graph window. Graph viewer forms are tracked by the graph list control through GetForm and
 * RegisterGraphForm, which lets later requests reuse an open form instead of creating a new one.
 * Some handlers store state in instance fields for later steps, such as the graph being extended,
 * its hidden viewer form and a graph-deleted flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Syrofen.Domain.DataExchange;
using System.Drawing.Design;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Application;
using Syrofen.Mapping;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Forms.Components;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Mapping.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using CommandType = Syrofen.Framework.Application.CommandType;
using AlternativeEditedEventArgs=Syrofen.Framework.Windows.Forms.Grid.Components.AlternativeEditedEventArgs;

namespace Syrofen.Drawing.Control.Application
{
	#region GraphicalParentFormUIModelBase Class
	public abstract partial class GraphicalParentFormUIModelBase : SyrofenParentFormUIModelBase, IGraphicalParentFormUIModel
	{
		#region Properties

		/// <summary>
		/// Compacts a domain database, taking the file from the argument or from an open-file
		/// dialog, and returns true once the user has confirmed the compact. The result stays true
		/// even when Compact throws an ApplicationException, which is shown to the user here. The
		/// result is false on cancel or when the file format is not recognized.
		/// </summary>
		private bool CompactExternalFile(object objFileName)
		{
			bool bolStatus = false;
			IFileProxy fileProxy = null;
			// A proxy is built from the argument only if the argument is a non-null string naming
			// an existing file.
			if (objFileName != null
				&& objFileName is string && File.Exists((string) objFileName))
			{
				fileProxy = new LocalFileProxy((string)objFileName, false);

			}

            DialogResult result = DialogResult.OK;
            using (OpenFileWrapper fileDialog = new OpenFileWrapper())
            {

                fileDialog.CheckFileExists = true;
                fileDialog.CheckPathExists = true;
                string strDefaultExt = Syrofen.Framework.Application.DomainApplicationModel.GetCurrentDatabaseFileExtension();
                fileDialog.DefaultExt = strDefaultExt;
                // The filter is the localized label followed by a pattern built from the current
                // extension, so an extension "xyz" adds " (*.xyz)|*.xyz".
                fileDialog.Filter = TextManager.Current
                                    ["DatasourceFilterLabel",
                                     ApplicationModel.Description.Label] +
                                    string.Format(CultureInfo.InvariantCulture, " (*.{0})|*.{0}", strDefaultExt);

                fileDialog.ShowReadOnly = false;
                fileDialog.Title = TextManager.Current
                                   ["CompactDatabaseTitle",
                                    ApplicationModel.Description.Label];

                fileDialog.HasAProjectAssociated = false;

                // The file dialog is shown whenever no proxy was built from the argument, so a
                // non-null argument that failed the checks above also falls back to the dialog.
                if (fileProxy == null)
                    result = fileDialog.ShowPrompt((IWin32Window)ApplicationModel.UserInterface.OwnerWindow, true);

                if (result == DialogResult.OK && fileProxy == null)
                    fileProxy = fileDialog.FileProxy;
            }

			// The compact goes ahead only when the dialog was confirmed, or skipped, and the
			// chosen file is a recognized domain data source.
			if(result == DialogResult.OK && IsGenericDomainDataSource(fileProxy.LocalFileName))
			{
                // Deleted records are retained by default, and this default is kept whenever a
                // file argument was passed, because the prompt below appears only for a null
                // argument.
                bool retainDeletedGISIDRecords = true;
                DialogResult promptResult = DialogResult.OK;
                // A non-null argument that failed the file checks still shows the file dialog but
                // skips this prompt, so it compacts with the retain default.
                if (objFileName == null)
                {
                    DatabaseCompactPromptForm dlg = new DatabaseCompactPromptForm();
                    promptResult = dlg.ShowDialog((IWin32Window)ApplicationModel.UserInterface.OwnerWindow);
                    if (promptResult == DialogResult.OK)
                    {
                        retainDeletedGISIDRecords = dlg.RetainDeletedGISIDRecords;
                    }
                }

				if(promptResult == DialogResult.OK)
				{
					// Set before the compact runs, so the return value reflects the user's
					// confirmation rather than the outcome of Compact.
					bolStatus = true;
					Cursor.Current = Cursors.WaitCursor;
					// The element editor is cleared before the file is compacted, and a
					// SelectionChanged notification in the finally block restores the selection
					// state afterwards.
					this.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ClearedElementEditorModel);
					// Falls back to a plain GenericDataSource when the factory result does not
					// implement IDataSourceConnection.
					IDataSourceConnection ddsConnection = NewDataSource() as IDataSourceConnection;
					if (ddsConnection == null)
						ddsConnection = new GenericDataSource();

					bool cursorChanged = false;

					try
					{
						// cursorChanged records that animation was off before this call, so the
						// finally block can switch it back off and leave the earlier setting
						// unchanged.
						if(!AnimationFormManager.Current.ShouldAnimate)
							cursorChanged = true;

						AnimationFormManager.Current.ShouldAnimate = true;
						AnimationFormManager.Current.StartAnimation(TextManager.Current["PleaseWait"], this);
						ddsConnection.SetConnectionProperty(ConnectionProperty.ConnectionType, Syrofen.Framework.Application.DomainApplicationModel.GetDataSourceConnectionType());
						ddsConnection.SetConnectionProperty(ConnectionProperty.FileName, fileProxy.LocalFileName);
						ddsConnection.SetConnectionProperty(ConnectionProperty.EnableSchemaUpdate, ShouldSchemaUpdate());

						// Starts from the complete task set and then adjusts the purge task. When
						// records are retained the purge task is removed; otherwise it is added.
						CompactOperationContext operationContext = CompactOperationContext.CompleteOperations;

						if (retainDeletedGISIDRecords)
							operationContext.RemoveTask(CompactOperationTask.PurgeDeletedGISIDs);
						else
							operationContext.AddTask(CompactOperationTask.PurgeDeletedGISIDs);

						ddsConnection.Compact(operationContext);
					}
					catch(ApplicationException ae)
					{
						ShowException(ae);
					}
					finally
					{
                        // The connection is closed only if Compact left it open, and the file
                        // changes are flushed through the proxy after that.
                        if (ddsConnection.IsOpen())
                        { 
						    ddsConnection.Close();
                        }
						fileProxy.FlushFileChanges();
						AnimationFormManager.Current.StopAnimation();
						if(cursorChanged)
							AnimationFormManager.Current.ShouldAnimate = false;
						Cursor.Current = Cursors.Default;
						ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.SelectionChanged);
					}
				}
			}
			else
			{
				// When the dialog was cancelled no file name exists, so no warning is shown. A
				// warning appears only for a chosen file whose format is not recognized.
				if(fileProxy != null && fileProxy.LocalFileName != null &&  fileProxy.LocalFileName != "" && !IsGenericDomainDataSource(fileProxy.LocalFileName))
				{
					this.ShowWarning(TextManager.Current["domainDatabaseFormatNotRecognized"]);
				}
				bolStatus = false;
			}
			return bolStatus;
		}

		/// <summary>
		/// Builds a path in the same directory with the same base name and the Sqlite extension, so
		/// "C:\data\model.mdb" becomes "C:\data\model" plus a dot and that extension. For a bare
		/// file name, GetDirectoryName returns an empty string and the result is just the base name
		/// with the new extension.
		/// </summary>
		private string GetSQLiteFileNameFromMDB(string mdbFileName)
		{
			string file = Path.Combine(Path.GetDirectoryName(mdbFileName), Path.GetFileNameWithoutExtension(mdbFileName));
			file = file + "." + Syrofen.Framework.Application.DomainApplicationModel.GetDatabaseFileExtension(Syrofen.Domain.ConnectionType.Sqlite);
			return file;
		}

	    /// <summary>
	    /// A direct cast, so it throws InvalidCastException if ApplicationModel does not implement
	    /// IDomainApplicationModel.
	    /// </summary>
	    private IDomainApplicationModel DomainApplicationModel
		{
			get
			{
				return (IDomainApplicationModel) ApplicationModel;
			}
		}

	    private IDomainElementEditorModel InitialCollectionEditorParentDomainEditorModel
		{
			get
			{
				return m_CollectionEditorParentDomainEditorModel;
			}
			set
			{
				m_CollectionEditorParentDomainEditorModel = value;
			}
		}

	    /// <summary>
	    /// Read-only view of the map field; callers change entries through the returned dictionary
	    /// itself.
	    /// </summary>
	    private IDictionary ContourElementTypesMap
		{
			get
			{
				return this.m_contourElementTypesMap;
			}
		}

	    private ExternalReferencesForm ExternalReferencesForm
		{
			get
			{
				return this.m_formExternalReferences;
			}
			set
			{
				this.m_formExternalReferences = value;
			}
		}

		#endregion

		#region Drawing related events

		/// <summary>
		/// Ends interactive mode before anything else, so the mode is left even when the selection
		/// was cancelled or empty.
		/// </summary>
		private void ReportBySelection_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
		{
			this.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this,
			                                                          ApplicationChangeType.InteractiveModeEnded);
			if (e.Cancelled == false && e.Ids.Count > 0)
			{
				// Flattens the per-type selection items into one id collection, so the element
				// type of each id is not kept.
				HmIDCollection elementIds = new HmIDCollection();
				for (int i = 0; i < e.Ids.Count; i++)
				{
					SelectionSetItem selectedIdsForClassItem = e.Ids[i];
					for (int j = 0; j < selectedIdsForClassItem.Ids.Count; j++)
					{
						elementIds.Add(selectedIdsForClassItem.Ids[j]);
					}
				}

				// Closes any earlier report-by-selection form and drops the reference to it before
				// opening the results dialog.
				if (this.m_formReportBySelection != null)
					this.m_formReportBySelection.Close();
				this.m_formReportBySelection = null;

				// The report text is measured with this model's Graphics.MeasureString, passed as
				// a delegate.
				IReportInteraction reportInteraction = new ReportInteraction(this.ApplicationModel, 
                    (((this.ApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet)), TextManager.Current["MultipleElementReport", Assembly.GetAssembly(typeof(IReportSectionDefinition))], 
					new MeasureStringDelegate(this.Graphics.MeasureString));
				ElementResultsEditorFormModel formModel = new ElementResultsEditorFormModel(this.ApplicationModel, 
					elementIds, reportInteraction, TextManager.Current["ElementDetailsEditor"]);
				ElementResultsEditorForm resultsForm = new ElementResultsEditorForm(formModel);
				FormLibrary.ShowDialog(resultsForm, this.ApplicationModel.UserInterface.OwnerWindow, false);
			}
				
		}


		#endregion

		#region Alternative Tree View Control

		protected virtual void AlternativeTreeViewControl_AlternativeEdited(AlternativeEditedEventArgs e)
		{
		}

		#endregion

		/// <summary>
		/// Points the property grid at the active selection of the docking control that was just
		/// activated. The SpatialView platform is skipped, and so are a locked-down state, a grid
		/// that disallows model changes and a project that exists but is closed.
		/// </summary>
		protected virtual void UserControlProxy_ProxyActivated(UserControl userControl)
		{
			if (this.LayoutController.FeatureManager.PlatformType !=
				Syrofen.Framework.Support.PlatformType.SpatialView)
			{
				if (this.IsLockedDown)
					return;

				if (this.PropertyGridControl.AllowModelChange == false)
					return;

				if (base.ParentFormModel.CurrentProject != null && base.ParentFormModel.CurrentProject.IsOpen == false)
					return;

				// Both the property grid control and the notification list control are excluded,
				// even though each is a docking control, so activating them leaves the grid's
				// current model unchanged.
				bool isOpen = (base.ParentFormModel.CurrentProject != null && base.ParentFormModel.CurrentProject.IsOpen);
				if ((userControl is SyrofenDockingUserControl
					&& !(userControl is PropertyGridUserControl) && !(userControl is UserNotificationDockingListViewControl))
					&& isOpen)
				{
					if (((SyrofenDockingUserControl)userControl).SupportsActiveSelectionChanged)
					{
						this.PropertyGridControl.ElementEditorModel = 
							((SyrofenDockingUserControl)userControl).GetActiveSelectionEditorModel();
					}
				}
			}
		}

		protected virtual void LoadCalculationUserNotifications()
		{
		}

		/// <summary>
		/// An id of -2 reloads calculation notifications, and ids of 1 or more are looked up in the
		/// domain data set. Zero, -1 and other negative ids do nothing.
		/// </summary>
		protected virtual void SyrofenParentFormUIModel_UserNotificationDoubleClicked(int aintElementId)
		{
			if(aintElementId == -2)
			{
				LoadCalculationUserNotifications();
			}
			else if (aintElementId >= 1)
			{
				IDomainDataSet dds = (this.ParentFormModel.CurrentProject as IDomainProject).DomainDataSet;
				if(dds.Exists(aintElementId))
				{
					// The modeling type of the id selects the action taken. Types not handled by
					// this switch do nothing.
					switch (dds.ModelingElementType(aintElementId))
					{
						// Regular elements are selected on the drawing, which replaces the current
						// selection according to the true flag, and the view is centered on them
						// at the current zoom. The element manager is checked first, so an id
						// without a manager entry is ignored silently.
						case ModelingElementType.All :
							int intDomainElementTypeID = dds.DomainElementTypeID(aintElementId);
							IDomainElementManager manager = dds.DomainElementManager(intDomainElementTypeID);
							if (manager != null && manager.Exists(aintElementId))
							{
								SelectionSetItemCollection commandSelection = new SelectionSetItemCollection();
								commandSelection.Add(new SelectionSetItem(intDomainElementTypeID, new HmIDCollection(new int[] { aintElementId })));
								this.LayoutController.FeatureManager.SelectElements(this.ParentFormModel.CurrentProject as IDomainProject, commandSelection, true);
								this.LayoutController.FeatureManager.CenterOn(this.ParentFormModel.CurrentProject as IDomainProject, intDomainElementTypeID, aintElementId, this.LayoutController.FeatureManager.GetCurrentZoom());
							}
							break;
						case ModelingElementType.SupportElement :
							// Each support element type opens its own editor or command, and types
							// missing from this list do nothing. The three coating types share one
							// editor and pass the id along, as the line options do.
							switch ((SupportElementType) dds.SupportElementTypeID(aintElementId))
							{
								case SupportElementType.RoutingScenarios :
									this.ExecuteCommand(CommandType.EditRoutingScenarios);
									break;
								case SupportElementType.UserSettings :
									this.ExecuteCommand(CommandType.Options);
									break;
                                case SupportElementType.CrossRef:
									this.ExecuteCommand(CommandType.EditModelingOptionsBasic);
									break;
                                case SupportElementType.CrossRef3D:
                                    this.ExecuteCommand(CommandType.NetworkTraversal);
                                    break;
                                case SupportElementType.Oaneqn:
                                    this.ExecuteCommand(CommandType.OpenChannelCalc);
                                    break;
                                case SupportElementType.ExtendedPeriodAssistant:
                                    ExecuteCommand(CommandType.ExtendedPeriod);
                                    break;
								case SupportElementType.OptionsForLines :
									ExecuteCommand(CommandType.EditElement, aintElementId);
									break;
								case SupportElementType.UserDefinedUnitCollection :
									ExecuteCommand(CommandType.EditUnitsCollection);
									break;
								case SupportElementType.LibraryLineType :
									ExecuteCommand(CommandType.LibraryPipeSize);
									break;
								case SupportElementType.LibraryLinkType :
									ExecuteCommand(CommandType.LibraryConveyanceSystemsEditor);
									break;
								case SupportElementType.LibraryCablePath:
									this.ExecuteCommand(CommandType.LibraryCablePathEditor);
									break;
								case SupportElementType.LibraryStructuralCoatingType:
								case SupportElementType.LibraryHydraulicCoatingType:
								case SupportElementType.LibraryCoatingSurface:
									this.ExecuteCommand(CommandType.LibraryHydraulicCoatingEditor, aintElementId);
									break;
								case SupportElementType.GlobalOptions :
									this.ExecuteCommand(CommandType.Options);
									break;
								case SupportElementType.GeneralOptions :
									this.ExecuteCommand(CommandType.SetAlternativeOptions);
									break;
								case SupportElementType.AutoCalibrationOptions :
									this.ExecuteCommand(CommandType.ModelCalibration);
									break;
                                case SupportElementType.OpenChannelCalc:
                                    this.ExecuteCommand(CommandType.PSXCalc);
                                    break;
								case SupportElementType.RelativeProject :
									this.ExecuteCommand(CommandType.EditRelativeProjects);
									break;
								case SupportElementType.ScenarioBook:
									this.ExecuteCommand(CommandType.ScenarioBook);
									break;
								case SupportElementType.DesktopReport:
									this.ExecuteCommand(CommandType.EditDesktopReport);
									break;

                                case SupportElementType.CctvOptions:
                                    // Unlike OptionsForLines, this EditElement call passes no
                                    // element id.
                                    this.ExecuteCommand(CommandType.EditElement);
                                    break;

								case SupportElementType.StructuralCoatingOptions:
									this.ExecuteCommand(CommandType.LibraryStructuralCoatingEditor);
									break;
								case SupportElementType.FileAttachments:
									this.ExecuteCommand(CommandType.AddFiles);
									break;
								case SupportElementType.DXFExportOptions:
									this.ExecuteCommand(CommandType.ExportDxf);
									break;
								case SupportElementType.ImageLayer:
									this.ExecuteCommand(CommandType.BackgroundImageLayersDock);
									break;
							}
							break;
						// Among alternatives, only the DefaultExisting type opens an editor.
						case ModelingElementType.Alternative :
							AlternativeType alternativeType = (AlternativeType) dds.AlternativeTypeID(aintElementId);
							switch (alternativeType)
							{
								case AlternativeType.DefaultExisting :
									this.ExecuteCommand(CommandType.EditDefaultExisting);
									break;
							}
							break;
						case ModelingElementType.CalculationOptions:
							// Stops at the first engine type whose calculation options manager has
							// more than three supported fields and contains the id. If none
							// matches, euType still holds the last type tried, so it is non-null
							// whenever the collection is non-empty.
							NumericalEngineTypeCollection euTypes = this.CurrentGraphicalProject.DomainDataSet.DomainDataSetType().NumericalEngineTypes();
							INumericalEngineType euType = null;
							for (int i = 0; i < euTypes.Count; i++)
							{
								euType = euTypes[i];
								ICalculationOptionsManager calculationOptionsManager =
									this.CurrentGraphicalProject.DomainDataSet.ScenarioManager.CalculationOptionsManager(euType.Name);
								if(calculationOptionsManager.SupportedFields().Count > 3 )
								{
									if(calculationOptionsManager.Exists(aintElementId))
									{
										break;
									}
								}
							}
							if( euType != null)
							{
								((CalculationOptionsManagerTreeViewControl)this.CalculationOptionsManagerProxy.WrappedControl).SelectCalculationOptions(euType.Name, aintElementId);
							}
							break;
					}
				}
				else
				{
					ShowWarning(
						TextManager.Current["ElementUnavailable", aintElementId.ToString(CultureInfo.InvariantCulture)]);
				}
			}
		}

		/// <summary>
		/// The position in the event is an index into the project's graph element manager, and the
		/// element found there is shown.
		/// </summary>
		protected virtual void ParentFormUIModel_SelectionEdited(object aobject, SelectionEditedEventArgs e)
		{
			int intPosition = e.Position;
			GraphElementManager graphElementManager = ((ProjectBase) base.ParentFormModel.CurrentProject).GraphElementManager;
			GraphElement graphElement = (GraphElement) graphElementManager.ElementAt(intPosition);

			this.DisplayExistingGraph(graphElement);
		}

		private void DisplayExistingGraph(GraphElement graphelement)
		{
			DisplayExistingGraph(graphelement, false);
		}

		/// <summary>
		/// Reuses the viewer form that the graph list control already holds for this graph,
		/// refreshing it only when forceUpdate is set; otherwise it creates and registers a new
		/// form.
		/// </summary>
		private void DisplayExistingGraph(GraphElement graphelement, bool forceUpdate)
		{
			GraphViewerForm graphviewerForm = 
				(GraphViewerForm)m_graphListViewUserControlProxy.WrappedControl.GetForm(graphelement);
			if (graphviewerForm != null)
			{
				if (forceUpdate)
					graphviewerForm.UpdateGraph(graphelement.SelectedElementIDsElementTypeIDs, null, null);
				// Removing each handler before adding it keeps exactly one subscription, even when
				// the same open form is shown again.
				graphviewerForm.AddToElementRequested -= new AddToElementRequestedEventHandler(graphForm_AddToElementRequested);
				graphviewerForm.AddToElementRequested += new AddToElementRequestedEventHandler(graphForm_AddToElementRequested);
				graphviewerForm.AddElementRequested -= new AddElementRequestedEventHandler(graphForm_AddElementRequested);
				graphviewerForm.AddElementRequested += new AddElementRequestedEventHandler(graphForm_AddElementRequested);
				FormLibrary.RestoreWindow(graphviewerForm);
			}
			else
			{
				object ownerObject = m_graphListViewUserControlProxy.WrappedControl.GraphListViewUserControlModel.OwnerWindow;
				// The three false flags and the final string literal are passed through to
				// NewGraphViewerForm as given.
				graphviewerForm = NewGraphViewerForm(
					NewGraphViewerFormModel(graphelement, new GraphRequestedEventArgs(graphelement.SelectedElementIDsElementTypeIDs)),
					graphelement,
					NewScenarioAnimationOptionsControlModel(),
				false, false, false, base.ParentFormModel.ScenarioEventChannel, DomainApplicationModel.SupportElementEventChannel, "35080");
				graphviewerForm.ShowInTaskbar = true;
				graphviewerForm.AddToElementRequested -= new AddToElementRequestedEventHandler(graphForm_AddToElementRequested);
				graphviewerForm.AddToElementRequested += new AddToElementRequestedEventHandler(graphForm_AddToElementRequested);
				graphviewerForm.AddElementRequested -= new AddElementRequestedEventHandler(graphForm_AddElementRequested);
				graphviewerForm.AddElementRequested += new AddElementRequestedEventHandler(graphForm_AddElementRequested);
				// Registration lets later GetForm calls for this graph element find this form
				// instead of creating another one.
				m_graphListViewUserControlProxy.WrappedControl.RegisterGraphForm(graphviewerForm, graphelement);
				FormLibrary.Show(graphviewerForm, ownerObject);
			}
		}

		/// <summary>
		/// Display is handed off to the factory's display-graph action, with the factory methods
		/// for the animation model and the viewer form model passed in as delegates.
		/// </summary>
		protected virtual void ParentFormUIModel_NewGraphRequested(object sender, GraphRequestedEventArgs e)
		{

			(ApplicationModel.GetActionFactory<GraphicalActionFactory>()
				.GetDisplayGraphAction(e, DomainElementTypeIds, NewScenarioAnimationOptionsControlModel, NewGraphViewerFormModel)).Execute();
		}

		/// <summary>
		/// Starts a multi-select that accepts only valid graph element types and begins with an
		/// empty selection. The target graph and its open viewer form are stored in fields, and the
		/// form is hidden while the user picks.
		/// </summary>
		protected virtual void ParentFormUIModel_AddToGraphRequested(object aobject, GraphRequestedEventArgs e)
		{
			HmIDCollection validElementTypeIds = new HmIDCollection(ValidGraphElementTypeIDs);
			IMultipleSelectEx multipleSelect = new StandardMultiSelectEx(
				(ApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet,
				new HmIDCollection(new HmIDCollection()), validElementTypeIds);
			multipleSelect.SelectionEnded += new MultiSelectExSelectionEndedEventHandler(AddToElement_SelectionEnded);
			MultiPickAssistWithQueriesFormModel formModel = new MultiPickAssistWithQueriesFormModel(this.LayoutController.FeatureManager, multipleSelect, validElementTypeIds);
			MultiPickAssistWithQueriesForm pickForm = new MultiPickAssistWithQueriesForm(formModel);
			FormLibrary.Show(pickForm, ApplicationModel.UserInterface.OwnerWindow);
			// Interactive mode starts here; the selection-ended handlers end it.
			ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this,
			                                                          ApplicationChangeType.InteractiveModeStarted);
			m_graphElementAddTo = e.GraphElement;
			m_graphViewerFormAddTo = (GraphViewerForm)m_graphListViewUserControlProxy.WrappedControl.GetForm(e.GraphElement);
			if (m_graphViewerFormAddTo != null)
				m_graphViewerFormAddTo.Hide();
			this.LayoutController.FeatureManager.DoMultipleSelect(multipleSelect, false, string.Empty);
		}

		/// <summary>
		/// Finds the viewer form for the deleted graph, either from a GraphElement sender or from
		/// the first index in the event args. It then disconnects that form from the graph.
		/// </summary>
		protected void ParentFormUIModel_DeleteGraphRequested(object sender, ItemsChangedEventArgs e)
		{
			GraphViewerForm graphviewerForm = null;
			if (sender is GraphElement)
			{
				graphviewerForm = (GraphViewerForm)m_graphListViewUserControlProxy.WrappedControl.GetForm((GraphElement)sender);
			}
			else
			{
				// An index outside the manager's range leaves no form to disconnect, but the
				// deleted flag below is still set.
				int intPosition = (int)e.ItemIndices[0];
				GraphElementManager graphElementManager = ((ProjectBase) base.ParentFormModel.CurrentProject).GraphElementManager;
				if (intPosition > -1 && intPosition < graphElementManager.Count)
				{
					GraphElement graphElement = (GraphElement)graphElementManager.ElementAt(intPosition);
					graphviewerForm = (GraphViewerForm)m_graphListViewUserControlProxy.WrappedControl.GetForm(graphElement);
				}
			}
			if (graphviewerForm != null)
			{
				graphviewerForm.DisconnectElement();
			}
			// The flag is set whether or not a form was found.
			m_graphDeletedFromGraphList = true;
		}

		/// <summary>
		/// Wires the field-initialization delegates and the min/max event, and shows the editor
		/// modally between BeginOnEdit and EndOnEdit on the contours control. It then unhooks
		/// everything so the form model keeps no references to this object, and returns the dialog
		/// result.
		/// </summary>
		protected virtual DialogResult HandleContourEdited(ContourDefinitionEditorFormModel formModel)
		{
			formModel.InitializeFieldsDelegate = new InitializeFieldsDelegate(InitializeContourFields);
			formModel.InitializeFieldsList = new InitializeFieldsList(InitializeFieldsList);
			formModel.ContourDefinitionSingleElementEditorModel.CalculatedMinMax += new CalculateMinMaxDelegate(ContourDefinitionSingleElementEditorModel_CalculatedMinMax);
			ContourDefinitionEditorForm form = new ContourDefinitionEditorForm(formModel);
			ContoursProxy.WrappedControl.BeginOnEdit(form);
			DialogResult results = FormLibrary.ShowDialog(form, ContoursProxy.WrappedControl, false);
			ContoursProxy.WrappedControl.EndOnEdit(form);
			// Removing with a new delegate instance works because delegate equality compares the
			// target and the method.
			formModel.ContourDefinitionSingleElementEditorModel.CalculatedMinMax -= new CalculateMinMaxDelegate(ContourDefinitionSingleElementEditorModel_CalculatedMinMax);
			formModel.InitializeFieldsDelegate = null;
			formModel.InitializeFieldsList = null;
			
			// Leaking handles.
			form.Dispose();

			return results;
		}

		/// <summary>
		/// Turns the selection into element identifiers that keep each id's element type, and opens
		/// a graph of the chart type held in m_openGraphChartType. No graph opens when nothing was
		/// picked.
		/// </summary>
		protected virtual void OpenNewGraph_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
		{
			if (!e.Cancelled)
			{
				IList idsList = new ArrayList();
				for (int i = 0; i < e.Ids.Count; i++)
				{
					SelectionSetItem selectedIdsForClassItem = e.Ids[i];
					for (int j = 0; j < selectedIdsForClassItem.Ids.Count; j++)
					{
						idsList.Add(new ElementIdentifier(selectedIdsForClassItem.ElementTypeId, selectedIdsForClassItem.Ids[j]));
					}
				}
				if (idsList.Count > 0)
				{
					ElementIdentifier[] ids = (ElementIdentifier[]) ((ArrayList) idsList).ToArray(typeof (ElementIdentifier));
					GraphRequestedEventArgs eventArgs = new GraphRequestedEventArgs(m_openGraphChartType);
					this.DisplayGraph(ref eventArgs, ids, m_openGraphChartType);
				}
			}
			// Interactive mode ends even when the pick was cancelled.
			ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this,
			                                                          ApplicationChangeType.InteractiveModeEnded);
		}

		/// <summary>
		/// Plain accessor for the stored parent editor model of the irregular section editor.
		/// </summary>
		private IDomainElementEditorModel InitialIrregularSectionEditorParentDomainEditorModel
		{
			get
			{
				return this.m_InitialIrregularSectionEditorParentDomainEditorModel;
			}
			set
			{
				this.m_InitialIrregularSectionEditorParentDomainEditorModel = value;
			}
		}
	}
    #endregion
}
