/*
 * Drives a post-calculation processing dialog: it holds one processor element and its data,
 * collects target elements from the map, and runs a calculation engine over one or more scenarios
 * before reporting the outcome to the user. The constructor stores its inputs and then picks the
 * data's active scenario through GetScenarioWithResults. The two editor models and the
 * multi-select are built on first access. LoadIDs and Dispose dispose the editor models and set
 * them back to null. Selection starts in DoSelectionBeforeFormOpen and ends in one of the
 * EndSelection overloads, which load the IDs, fire the stored callback once, clear it and call Ok.
 * CalculateAndStoreResults switches the active scenario for each run, restores it in a finally
 * block, then notifies listeners and reports per-scenario results.
 */
using System;
using System.Collections.Generic;
using System.Text;

//#_[ Using
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms;
using System.Globalization;
//#_]


namespace Syrofen.Mapping.Application
{
	//#_[ Namespace Body
	public class PostCalculationProcessorFormModel : SyrofenFormModel
	{

		#region Attributes

		private IDomainProject m_domainProject;
		/// <summary>
		/// Built lazily by its property and disposed in Dispose.
		/// </summary>
		private PostCalculationProcessorSingleElementEditorModel m_postCalculationProcessorSingleElementEditorModel;
		/// <summary>
		/// Built lazily; LoadIDs disposes it and sets it to null, so the next property access
		/// builds a new one against the reloaded element.
		/// </summary>
		private PostCalculationProcessorSelectedElementsListViewEditorModel m_postCalculationProcessorSelectedElementsListViewEditorModel;

		private PostCalculationProcessorElement m_postCalculationProcessorElement;
		private IPostCalculationProcessorData m_postCalculationProcessorData;
		/// <summary>
		/// Created on first access of MultipleSelect and seeded from the list view editor's
		/// selected IDs; EndSelection sets it to null so the next selection gets a fresh instance.
		/// </summary>
		private IMultipleSelectEx m_multipleSelect;
		/// <summary>
		/// Passed unchanged to the multi-select, the pick-assist form model and the
		/// selected-elements form model, so all three filter by the same element types.
		/// </summary>
		private HmIDCollection m_validElementTypeIds;

		/// <summary>
		/// Set by DoSelectionBeforeFormOpen, invoked with the element's ID count when a selection
		/// ends, then cleared so it fires at most once per selection.
		/// </summary>
		private ResultingSelectionCountDelegate m_endSelectionCallback; 
		#endregion

		/// <summary>
		/// Raised through OnShowUDXManager, which the single-element editor model receives as a
		/// callback.
		/// </summary>
		public event CommandDelegate ShowUDXManager;
		public event CommandDelegate ShowScenarioSelector;

		/// <summary>
		/// All fields must be assigned before GetScenarioWithResults runs, because that method
		/// reads the element and the project's data set.
		/// </summary>
		public PostCalculationProcessorFormModel(IApplicationModel applicationModel
												, IDomainProject domainProject
												, PostCalculationProcessorElement postCalculationProcessorElement
												, IPostCalculationProcessorData postCalculationProcessorData
											    , HmIDCollection validElementTypeIds)
			: base("PostCalculationProcessorFormModel", applicationModel)
		{
			m_domainProject = domainProject;
			m_postCalculationProcessorElement = postCalculationProcessorElement;
			m_validElementTypeIds = validElementTypeIds;
			m_postCalculationProcessorData = postCalculationProcessorData;

			// The data argument is called directly here, so construction needs a non-null data
			// object even though CalculateAndStoreResults checks for null data.
			postCalculationProcessorData.SetActiveScenarioID(GetScenarioWithResults());
		}

		public override string HelpId
		{
			get { return "9072"; }
		}

		public IWin32Window OwnerWindow
		{
			// The framework's owner window is cast to IWin32Window; it parents the message boxes
			// and the pick-assist form.
			get { return (IWin32Window)ApplicationModel.UserInterface.OwnerWindow; }
		}

		
		public virtual bool ShowAssistToolbar
		{
			get { return true; }
		}

		public PostCalculationProcessorSingleElementEditorModel PostCalculationProcessorSingleElementEditorModel
		{
			get
			{
				if (m_postCalculationProcessorSingleElementEditorModel == null)
				{
					// The editor receives the On... forwarders rather than the events themselves,
					// so handlers subscribed after this model is built are still reached.
					m_postCalculationProcessorSingleElementEditorModel = new PostCalculationProcessorSingleElementEditorModel(PostCalculationProcessorElement,
                                                                                                                              PostCalculationProcessorData,
                                                                                                                              DomainProject.NumericPresentationManager,
                                                                                                                              OnShowUDXManager,
                                                                                                                              OnShowScenarioSelector);
				}
				return m_postCalculationProcessorSingleElementEditorModel;
			}
		}
		
		public PostCalculationProcessorSelectedElementsListViewEditorModel PostCalculationProcessorSelectedElementsListViewEditorModel
		{
			get
			{
				if (m_postCalculationProcessorSelectedElementsListViewEditorModel == null)
				{
					// Built against the element's selected-elements manager; LoadIDs discards this
					// instance after new IDs are loaded.
					m_postCalculationProcessorSelectedElementsListViewEditorModel = new PostCalculationProcessorSelectedElementsListViewEditorModel(PostCalculationProcessorElement, 
                                                                                                                                                     PostCalculationProcessorElement.PostCalculationProcessorSelectedElementsManager, 
                                                                                                                                                     DomainProject.NumericPresentationManager);
				}
				return m_postCalculationProcessorSelectedElementsListViewEditorModel;
			}
		}
		
		public IMultipleSelectEx MultipleSelect
		{
			get
			{
				if (m_multipleSelect == null)
				{
					// Accessing this also builds the list view editor model, because
					// NewMultipleSelect reads its selected IDs.
					m_multipleSelect = NewMultipleSelect();
				}
				return m_multipleSelect;
			}
		}
		
		public virtual bool ShowSelectedElementsToolbar
		{
			get { return true; }
		}

		/// <summary>
		/// Repeats the constructor's scenario choice; call it after the element's ScenarioID or
		/// ScenarioIDs change.
		/// </summary>
		public void UpdateActiveScenarioID()
		{
			PostCalculationProcessorData.SetActiveScenarioID(GetScenarioWithResults());
		}

		public void ResetSelectedStartAndStopTimes()
		{
			// Both times are set to 0.
			PostCalculationProcessorElement.StartTime = 0;
			PostCalculationProcessorElement.StopTime = 0;
		}

		public PostCalculationProcessorSelectedElementsFormModel NewPostCalculationProcessorSelectedElementsFormModel()
		{
			return new PostCalculationProcessorSelectedElementsFormModel(DomainApplicationModel, DomainProject, PostCalculationProcessorElement, PostCalculationProcessorData, ValidElementTypeIDs);
		}
		
		public override void Ok()
		{
			// The element stops being treated as new before the base class completes the dialog.
			PostCalculationProcessorElement.IsNew = false;
			base.Ok();
		}
		
		public MultiPickAssistWithQueriesFormModel NewMultiPickAssistWithQueriesFormModel()
		{
			return new MultiPickAssistWithQueriesFormModel(MappingApplicationModel.FeatureManager, MultipleSelect, ValidElementTypeIDs);
		}

		public void BeginSelection()
		{
			// Listeners are told drawing selection has started; EndSelection sends the matching
			// end notice.
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartDrawingSelection);
			MappingApplicationModel.FeatureManager.DoMultipleSelect(MultipleSelect, false, String.Empty);
		}
		
		public void EndSelection(MultiSelectExSelectionEndedEventArgs e)
		{
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndDrawingSelection);
			// A cancelled selection leaves the element's IDs unchanged, but the callback, Ok and
			// the multi-select reset still run, and the callback receives the existing count.
			if (!e.Cancelled)
			{
				HmIDCollection selectedIDCollection = new HmIDCollection();
				// Each selection set item holds IDs for one element type; they are flattened into
				// one collection, e.g. items with 3 and 2 IDs give 5 IDs.
				for (int s = 0; s < e.Ids.Count; s++)
				{
					SelectionSetItem ssItem = e.Ids[s];
					selectedIDCollection.AddRange(ssItem.Ids);
				}

				LoadIDs(selectedIDCollection);
			}

			OnEndSelection(PostCalculationProcessorElement.ElementIDs.Count);

			// Cleared after its single call so a later selection end does not invoke it again.
			EndSelectionCallback = null;
			Ok();

			//clear multi select
			m_multipleSelect = null;
			// Passing an empty collection clears the map selection; the multi-select was set to
			// null just above, so the next MultipleSelect access creates a new one.
			MappingApplicationModel.FeatureManager.SelectElements(DomainProject, new SelectionSetItemCollection(), true);
		}
		
		public void LoadIDs(HmIDCollection ids)
		{
			// The list view editor is discarded rather than updated; a new one is built from the
			// element on next access.
			PostCalculationProcessorElement.LoadIDs(ids);
			if (m_postCalculationProcessorSelectedElementsListViewEditorModel != null)
			{
				m_postCalculationProcessorSelectedElementsListViewEditorModel.Dispose();
			}
			m_postCalculationProcessorSelectedElementsListViewEditorModel = null;
		}
		
		public override void Dispose()
		{
			// Both editor models are disposed and set to null before the base class disposes, so a
			// later property access would build fresh ones.
			if (m_postCalculationProcessorSingleElementEditorModel != null)
			{
				m_postCalculationProcessorSingleElementEditorModel.Dispose();
			}
			m_postCalculationProcessorSingleElementEditorModel = null;
			if (m_postCalculationProcessorSelectedElementsListViewEditorModel != null)
			{
				m_postCalculationProcessorSelectedElementsListViewEditorModel.Dispose();
			}
			m_postCalculationProcessorSelectedElementsListViewEditorModel = null;
			base.Dispose();
		}
		
		public void CalculateAndStoreResults()
		{
			// A null owner window is handed to the progress form.
			CalculateAndStoreResults(null);
		}

		public PostCalculationProcessScenarioSelectorFormModel NewPostCalculationProcessScenarioSelectorFormModel()
		{
			// The selector works on the element's own ScenarioIDs collection.
			return new PostCalculationProcessScenarioSelectorFormModel(DomainApplicationModel , PostCalculationProcessorElement.ScenarioIDs);
		}

		public void CalculateAndStoreResults(object ownerWindow)
		{
			// Results are keyed by scenario ID, and Dictionary.Add throws on a repeated key, so
			// the scenario list must hold distinct IDs.
			IDictionary<int, KeyValuePair<SelectionSetItemCollection , PostCalculationProcessorEngine.ErrorCode>> ScenarioResults = new Dictionary<int, KeyValuePair<SelectionSetItemCollection , PostCalculationProcessorEngine.ErrorCode>>();
			// The engine receives GetEngineErrorMessage to turn its codes into text, and it is
			// disposed when the using block exits, including through the early return below.
			using(PostCalculationProcessorEngine engine = new PostCalculationProcessorEngine(GetEngineErrorMessage))
			{
				double[] timeStepsInSeconds;
				// Without data, a one-element array holding 0 stands in for the time steps.
				if (PostCalculationProcessorData != null)
				{
					timeStepsInSeconds = PostCalculationProcessorData.GetTimeStepsInSeconds();
				}
				else
				{
					// This data is normally stored in the UI layer
					// It was moved out to improve testing support
					// Create a dummy 
					timeStepsInSeconds = new double[1];
				}

				// If this is a new selection process need to store legacy scenarios otherwise migrate scenario
				HmIDCollection scenarios = new HmIDCollection();
				// ScenarioID -1 with a non-empty list runs every listed scenario; otherwise only
				// ScenarioID runs. E.g. ScenarioID -1 with IDs {4, 7} runs 4 then 7; ScenarioID 5
				// runs just 5; -1 with an empty list runs -1.
				if (PostCalculationProcessorElement.ScenarioID == -1 && PostCalculationProcessorElement.ScenarioIDs.Count > 0)
				{
					scenarios.AddRange(PostCalculationProcessorElement.ScenarioIDs);
				}
				else
				{
					scenarios.Add(PostCalculationProcessorElement.ScenarioID);
				}

				//set the current Active scenario to a valid scenario for the post calc processor calculation so the enum flags are respected
				int storeActiveScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;

				// A lone -2 stops here with the invalid-input-field message, before usage
				// tracking, the progress form or any change to the active scenario.
				if (scenarios.Count == 1 && scenarios[0] == -2)
				{

					MessageBoxLibrary.ShowInfo(OwnerWindow, GetEngineErrorMessage(PostCalculationProcessorEngine.ErrorCode.InvalidInputField)
										, ApplicationDescription.Label);
					return;
				}
				// Usage is tracked only once the calculation is actually going to run.
				TrackPostCalculationProcessUsage();

				// The progress form is tied to this engine; the finally block closes forms through
				// FormManager whether the runs finish or throw.
				EyeCandyProgressForm progressForm = new EyeCandyProgressForm(engine, ownerWindow);
				try
				{
					// Each scenario becomes active before its engine run, and its processed
					// elements and error code are stored under its ID for reporting.
					for (int i = 0; i < scenarios.Count; i++)
					{
						DomainDataSet.ScenarioManager.ActiveScenarioID = scenarios[i];
						SelectionSetItemCollection processedElements;
						PostCalculationProcessorEngine.ErrorCode engineErrorCode = engine.CalculateAndStoreResults(scenarios[i],
								PostCalculationProcessorElement,
								DomainDataSet,
								timeStepsInSeconds,
								out processedElements);
						ScenarioResults.Add(scenarios[i], new  KeyValuePair<SelectionSetItemCollection , PostCalculationProcessorEngine.ErrorCode>(processedElements, engineErrorCode));
					}
				}
				finally
				{
					//restore the current active scenario
					DomainDataSet.ScenarioManager.ActiveScenarioID = storeActiveScenarioId;
					// This runs after the original active scenario is restored, so the restore
					// happens even when an engine run throws.
					FormManager.Current.CloseAll();
				}
			}

			// By now the active scenario has been restored, so the notification names the original
			// active scenario, not the ones just processed.
			NotifyScenarioComputed();

			CompleteAndReportResults(ScenarioResults);
		}
		
		public virtual void DoSelectionBeforeFormOpen(ResultingSelectionCountDelegate callback)
		{
			// The callback is stored first because both the immediate path and the interactive
			// path end in an EndSelection that invokes it.
			EndSelectionCallback = callback;
			ElementIdentifier[] elementIdentifiers;
			MappingApplicationModel.FeatureManager.GetSelectedElementIdentifiers(DomainProject, out elementIdentifiers);
			// An existing map selection is used as is: no pick form is shown and no interactive
			// selection starts.
			if ((elementIdentifiers != null) && (elementIdentifiers.Length != 0))
			{
				EndSelection(elementIdentifiers);
				return;
			}

			// The handler is attached before the pick form opens and selection begins, so the
			// selection-ended event reaches EndSelection.
			MultipleSelect.SelectionEnded += new MultiSelectExSelectionEndedEventHandler(MultipleSelect_SelectionEnded);
			MultiPickAssistWithQueriesFormModel multiPickAssistFormModel = NewMultiPickAssistWithQueriesFormModel();
			MultiPickAssistWithQueriesForm multiPickAssistWithQueriesForm = new MultiPickAssistWithQueriesForm(multiPickAssistFormModel);
			FormLibrary.Show(multiPickAssistWithQueriesForm, OwnerWindow);

			BeginSelection();
		}

		public void OpenUDXManager()
		{
			// The request is passed straight to the data object; this model does not handle it.
			PostCalculationProcessorData.OpenUDXManager();
		}
		#region Internal Methods
		/// <summary>
		/// Exposes the base application model to code in the same assembly.
		/// </summary>
		internal IApplicationModel InternalApplicationModel
		{
			get { return ApplicationModel; }
		}

		#endregion
		#region Properties

		private PostCalculationProcessorElement PostCalculationProcessorElement
		{
			get { return m_postCalculationProcessorElement; }
		}
		
		private HmIDCollection ValidElementTypeIDs
		{
			get { return m_validElementTypeIds; }
		}
	
		/// <summary>
		/// Assumes the application model also implements IMappingApplicationModel; the cast throws
		/// otherwise.
		/// </summary>
		protected IMappingApplicationModel MappingApplicationModel
		{
			get { return (IMappingApplicationModel)ApplicationModel; }
		}
		
		private IDomainProject DomainProject
		{
			get { return m_domainProject; }
		}
		
		private IDomainDataSet DomainDataSet
		{
			// Read through the project each time instead of being cached.
			get { return DomainProject.DomainDataSet; }
		}

		protected ResultingSelectionCountDelegate EndSelectionCallback
		{
			get { return m_endSelectionCallback; }
			set { m_endSelectionCallback = value; }
		}

		private IPostCalculationProcessorData PostCalculationProcessorData
		{
			get { return m_postCalculationProcessorData; }
		}
		
		#endregion

		private void TrackPostCalculationProcessUsage()
		{
			// "Yes" only when the element lists more than one scenario ID; the stored integers are
			// cast to the element's enums so the tracked value is the enum name.
			string multipleScenarios = PostCalculationProcessorElement.ScenarioIDs.Count > 1 ? "Yes" : "No";
			string statisticType = ((PostCalculationProcessorElement.PostCalculationProcessorStatisticType)PostCalculationProcessorElement.StatisticType).ToString();
			string operation = ((PostCalculationProcessorElement.PostCalculationProcessorOperation)PostCalculationProcessorElement.Operation).ToString();
			// The casts to object force a plain reference null check, bypassing any == overload on
			// the field types; a missing field is tracked as an empty string.
			string resultProperty = ((object)PostCalculationProcessorElement.InputField != null) ? PostCalculationProcessorElement.InputField.Name : String.Empty;
			string userOutputProperty = ((object)PostCalculationProcessorElement.OutputField != null) ? PostCalculationProcessorElement.OutputField.Label : String.Empty;
			string elementCount = PostCalculationProcessorElement.ElementIDs.Count.ToString();

			// The capacity of 4 is only an initial size; the dictionary grows to hold the six
			// entries added below.
			IDictionary<string, string> additionalDataFields = new Dictionary<string, string>(4);
			additionalDataFields.Add("Multiple Scenarios", multipleScenarios);
			additionalDataFields.Add("Statistic Type", statisticType);
			additionalDataFields.Add("Result Property", resultProperty);
			additionalDataFields.Add("User Output Property", userOutputProperty);
			additionalDataFields.Add("Operation", operation);
			additionalDataFields.Add("Element Count", elementCount);
			LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.AnalysisPostCalcProcessor, additionalDataFields);
		}

		private int GetScenarioWithResults()
		{
			// A multi-scenario element (ScenarioID -1 with listed IDs) yields the first listed
			// scenario that has results. E.g. IDs {3, 8} where only 8 has results yields 8; if
			// neither has results, 3 is returned.
			if (PostCalculationProcessorElement.ScenarioID == -1 && PostCalculationProcessorElement.ScenarioIDs.Count > 0)
			{
				//	Note Scenario begin and end are reserved scenarios that only exist in certain circumstances and never have results stored. 
				//	To more reliably find a scenario that has results iterate through scenario IDs and check for results.
				INumericalEngine engine = DomainDataSet.NumericalEngine(DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
				for (int i = 0; i < PostCalculationProcessorElement.ScenarioIDs.Count; i++)
				{
					int scenarioID = PostCalculationProcessorElement.ScenarioIDs[i];
					if (engine.ResultDataConnection.HasResults(scenarioID))
					{
						return scenarioID;
					}
				}

				//	Last gasp call it the first scenario if none of the scenarios have results. Not an error state because the scenario
				//	expects the user to perform a calculation first.
				return PostCalculationProcessorElement.ScenarioIDs[0];
			}

			// A positive ID or -2 is returned unchanged; 0, other negatives and -1 with an empty
			// list fall back to the data set's active scenario.
			if (PostCalculationProcessorElement.ScenarioID > 0 || PostCalculationProcessorElement.ScenarioID == -2)
			{
				return PostCalculationProcessorElement.ScenarioID;
			}

			return DomainDataSet.ScenarioManager.ActiveScenarioID;
		}

		#region Private Methods
		
		private IMultipleSelectEx NewMultipleSelect()
		{
			// The multi-select starts from a copy of the IDs currently selected in the list view
			// editor, building that editor if needed.
			return new StandardMultiSelectEx(DomainDataSet, new HmIDCollection(PostCalculationProcessorSelectedElementsListViewEditorModel.SelectedElementIDs), ValidElementTypeIDs);
		}
		
		#endregion

		#region Event Handlers
		
		protected void MultipleSelect_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
		{
			// Routes the multi-select's end event into the shared end-of-selection handling.
			EndSelection(e);
		}
		
		private void OnEndSelection(int selectionCount)
		{
			// The callback is optional; without one, the count is dropped.
			if (EndSelectionCallback != null)
			{
				EndSelectionCallback(selectionCount);
			}
		}

		#endregion

		#region Virtual Methods

		/// <summary>
		/// Used for an existing map selection: identifiers become plain IDs and follow the same
		/// load, callback and Ok steps as the event path, but no drawing-end notice is sent and the
		/// map selection is not cleared.
		/// </summary>
		protected void EndSelection(ElementIdentifier[] elementIdentifiers)
		{
			HmIDCollection elementIds = new HmIDCollection();
			for (int i = 0; i < elementIdentifiers.Length; i++)
				elementIds.Add(elementIdentifiers[i].ID);			

			LoadIDs(elementIds);
			OnEndSelection(PostCalculationProcessorElement.ElementIDs.Count);

			EndSelectionCallback = null;
			Ok();
		}

		#endregion

		#region CalculateAndStoreResults Helper Functions
		/// <summary>
		/// Single-result reporting: on success, listeners are told the output property changed on
		/// each affected element type and a completion message is shown; otherwise the error text
		/// is shown.
		/// </summary>
		private void CompleteAndReportResults(SelectionSetItemCollection affectedElements, PostCalculationProcessorEngine.ErrorCode errorCode)
		{
			string message;
			if (ProcessEngineErrorCode(errorCode, out message))
			{
				if (PostCalculationProcessorElement.OutputField != null)
				{
					// Only the output field's property ID is reported as changed.
					HmIDCollection changedPropertyIds = new HmIDCollection(1);
					changedPropertyIds.Add(PostCalculationProcessorElement.OutputField.Id);
					for (int i = 0; i < affectedElements.Count; i++)
					{
						DomainApplicationModel.DomainElementEventChannel.NotifyElementsModified(affectedElements[i].ElementTypeId, affectedElements[i].Ids, changedPropertyIds, DomainProject);
					}
				}

				// The message receives two invariant-culture numbers: the count of processed IDs
				// and the element's total ID count.
				MessageBoxLibrary.ShowInfo(OwnerWindow, TextManager.Current["pcp.CalculationCompletedMessage", new[] { affectedElements.CountIds().ToString(CultureInfo.InvariantCulture), PostCalculationProcessorElement.ElementIDs.Count.ToString(CultureInfo.InvariantCulture) }]
												  , ApplicationDescription.Label);
			}
			else
			{
				MessageBoxLibrary.ShowInfo(OwnerWindow, message
												  , ApplicationDescription.Label);
			}

		}

		private void NotifyScenarioComputed()
		{
			DomainApplicationModel.ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.Computed, DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);
		}

		/// <summary>
		/// Collects one success line per scenario and shows them together; on the first failing
		/// scenario it shows only that failure and stops.
		/// </summary>
		private void CompleteAndReportResults(IDictionary<int , KeyValuePair<SelectionSetItemCollection , PostCalculationProcessorEngine.ErrorCode>> results)
		{
			StringBuilder errorResult = new StringBuilder();
			// Set when a failing scenario is found; the collected summary is shown only when it
			// stays false.
			bool wasSuccessful = false;
			foreach (KeyValuePair<int, KeyValuePair<SelectionSetItemCollection, PostCalculationProcessorEngine.ErrorCode>> legacyScenario in results)
			{
				string message;
				if (ProcessEngineErrorCode(legacyScenario.Value.Value, out message))
				{
					SelectionSetItemCollection affectedElements = legacyScenario.Value.Key;
					// Modification notices are sent only for the scenario matching the data's
					// active scenario, so other scenarios' results do not raise element-changed
					// events.
					if (PostCalculationProcessorElement.OutputField != null && legacyScenario.Key ==  PostCalculationProcessorData.GetActiveScenarioID())
					{
						HmIDCollection changedPropertyIds = new HmIDCollection(1);
						changedPropertyIds.Add(PostCalculationProcessorElement.OutputField.Id);
						for (int i = 0; i < affectedElements.Count; i++)
						{
							DomainApplicationModel.DomainElementEventChannel.NotifyElementsModified(affectedElements[i].ElementTypeId, affectedElements[i].Ids, changedPropertyIds, DomainProject);
						}
					}

					// Each successful scenario adds its label, processed ID count and total
					// element count, followed by a blank line.
					errorResult.AppendLine(TextManager.Current["pcp.CalculationCompletedMessage2", new[] { PostCalculationProcessorData.ScenarioLabelFor(legacyScenario.Key), affectedElements.CountIds().ToString(CultureInfo.InvariantCulture), PostCalculationProcessorElement.ElementIDs.Count.ToString(CultureInfo.InvariantCulture)}]);
					errorResult.AppendLine();
				}
				else
				{
					wasSuccessful = true;
					// With several scenarios, the failure text is prefixed with the scenario label
					// so the user knows which run failed.
					if (results.Count > 1)
					{
						// there is no extant useful collection of resources to determine specific error messages so roll a custom message here

						string scenarioLabel = PostCalculationProcessorData.ScenarioLabelFor(legacyScenario.Key);
						// Stop when any errors are encountered
						MessageBoxLibrary.ShowInfo(OwnerWindow, TextManager.Current["pcp.FailedMessageWithScenarioLabel", new[] {scenarioLabel, message }]
														, ApplicationDescription.Label);
					}
					else
					{
						MessageBoxLibrary.ShowInfo(OwnerWindow, message
													  , ApplicationDescription.Label);
					}

					// Leaving the loop here discards any success lines already collected for
					// earlier scenarios.
					break;
				}
			}

			if (!wasSuccessful)
			{
				// The closing text is appended only to the success summary.
				errorResult.AppendLine(TextManager.Current["pcp.CalculationCompletedMessage3"]);

				MessageBoxLibrary.ShowInfo(OwnerWindow, errorResult.ToString()
												 , ApplicationDescription.Label);
			}
		}

		/// <summary>
		/// Maps each listed engine code to its text resource; any other value falls to the
		/// unspecified-error text.
		/// </summary>
		private string GetEngineErrorMessage(PostCalculationProcessorEngine.ErrorCode errorCode)
		{
			switch (errorCode)
			{
				case PostCalculationProcessorEngine.ErrorCode.Success:
					return TextManager.Current["pcp.Success"];
				case PostCalculationProcessorEngine.ErrorCode.InvalidDomainDataSet:
					return TextManager.Current["pcp.InvalidDomainDataSetError"];
				case PostCalculationProcessorEngine.ErrorCode.InvalidInputField:
					return TextManager.Current["pcp.InvalidInputFieldError"];
				case PostCalculationProcessorEngine.ErrorCode.InvalidOutputField:
					return TextManager.Current["pcp.InvalidOutputFieldError"];
				case PostCalculationProcessorEngine.ErrorCode.InvalidStartTime:
					return TextManager.Current["pcp.InvalidStartTimeError"];
				case PostCalculationProcessorEngine.ErrorCode.InvalidStopTime:
					return TextManager.Current["pcp.InvalidStopTimeError"];
				case PostCalculationProcessorEngine.ErrorCode.NoCommonSupportedElementTypes:
					return TextManager.Current["pcp.NoCommonSupportedElementTypesError"];
				case PostCalculationProcessorEngine.ErrorCode.NoTargetElements:
					return TextManager.Current["pcp.NoTargetElementsError"];
				case PostCalculationProcessorEngine.ErrorCode.StartTimeGreaterThanStopTime:
					return TextManager.Current["pcp.StartTimeGreaterThanStopTimeError"];
				case PostCalculationProcessorEngine.ErrorCode.InputOutputDifferentDimensions:
					return TextManager.Current["pcp.InputOutputDifferentDimensions"];
				default:
					return TextManager.Current["pcp.UnspecifiedError"];
			}
		}

		/// <summary>
		/// Returns true with a null message only for Success; every other code returns false with
		/// the text from GetEngineErrorMessage, and unlisted codes get the text returned for -1.
		/// </summary>
		private bool ProcessEngineErrorCode(PostCalculationProcessorEngine.ErrorCode errorCode, out string message)
		{
			message = null;
			switch (errorCode)
			{
				case PostCalculationProcessorEngine.ErrorCode.Success:
					return true;
				case PostCalculationProcessorEngine.ErrorCode.InvalidDomainDataSet:
					message = GetEngineErrorMessage(PostCalculationProcessorEngine.ErrorCode.InvalidDomainDataSet);
					break;
				case PostCalculationProcessorEngine.ErrorCode.InvalidInputField:
					message = GetEngineErrorMessage(PostCalculationProcessorEngine.ErrorCode.InvalidInputField);
					break;
				case PostCalculationProcessorEngine.ErrorCode.InvalidOutputField:
					message = GetEngineErrorMessage(PostCalculationProcessorEngine.ErrorCode.InvalidOutputField);
					break;
				case PostCalculationProcessorEngine.ErrorCode.InvalidStartTime:
					message = GetEngineErrorMessage(PostCalculationProcessorEngine.ErrorCode.InvalidStartTime);
					break;
				case PostCalculationProcessorEngine.ErrorCode.InvalidStopTime:
					message = GetEngineErrorMessage(PostCalculationProcessorEngine.ErrorCode.InvalidStopTime);
					break;
				case PostCalculationProcessorEngine.ErrorCode.NoCommonSupportedElementTypes:
					message = GetEngineErrorMessage(PostCalculationProcessorEngine.ErrorCode.NoCommonSupportedElementTypes);
					break;
				case PostCalculationProcessorEngine.ErrorCode.NoTargetElements:
					message = GetEngineErrorMessage(PostCalculationProcessorEngine.ErrorCode.NoTargetElements);
					break;
				case PostCalculationProcessorEngine.ErrorCode.StartTimeGreaterThanStopTime:
					message = GetEngineErrorMessage(PostCalculationProcessorEngine.ErrorCode.StartTimeGreaterThanStopTime);
					break;
				case PostCalculationProcessorEngine.ErrorCode.InputOutputDifferentDimensions:
					message = GetEngineErrorMessage(PostCalculationProcessorEngine.ErrorCode.InputOutputDifferentDimensions);
					break;
				default:
					message = GetEngineErrorMessage((PostCalculationProcessorEngine.ErrorCode)(-1));
					break;
			}
			return false;
		}

		/// <summary>
		/// Checking for subscribers at call time lets the editor trigger this even when nothing has
		/// subscribed.
		/// </summary>
		private void OnShowUDXManager()
		{
			if (ShowUDXManager != null)
			{
				ShowUDXManager();
			}
		}

		private void OnShowScenarioSelector()
		{
			// Same subscriber check as OnShowUDXManager, for the scenario selector request.
			if (ShowScenarioSelector != null)
			{
				ShowScenarioSelector();
			}
		}
		#endregion     
	}
	//#_]
}
