/*
 * Backs a gutter cross-section viewer form. It holds the current gutter through a GutterNavigator,
 * a collection field definition whose Value is the property-grid list model, and a cross-section
 * control model with its plotter. Navigation, element edits, scenario switches and compute or
 * rebuild notifications rebuild this state, then raise RefreshGutterSectionsRequested or
 * ResetGutterSectionsRequested for the form. RegenerateSections derives new sections from the
 * active terrain model and writes them to the project. The constructor subscribes to project and
 * application channels, and Dispose unsubscribes from them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Adapting;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.CrossSections.GutterSections;
using Syrofen.StormSewer.Support.Tools;
using Syrofen.StormSewer.Support.Tools.GutterNavigation;
using Syrofen.StormSewerProduct.EditorModel.Domain.GutterSections;
using Syrofen.StormSewerProduct.Forms.Domain;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.StormSewerProduct.Application.Scenarios;
using Syrofen.StormSewerProduct.Support.DTM;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewerProduct.Application.Domain {
	/// <summary>Encapsulates gutter data and behavior for the <see cref="GutterSectionsViewerForm"/>.</summary>
	public class GutterSectionViewerFormModel : SyrofenFormModel {
        #region Constructors
        /// <summary>Constructs a new instance of the <see cref="GutterSectionViewerFormModel"/> class, attaching itself to the specified project.</summary>
        /// <param name="amodel">The base application model.</param>
        /// <param name="project">The domain project containing the data that this form is displaying.</param>
        /// <param name="cfd">The collection field definition of the gutter section data.</param>
        /// <param name="id">The ID of the element.</param>
        public GutterSectionViewerFormModel(IApplicationModel amodel, IDomainProject project, CollectionDomainFieldDefinition cfd, int id)
            : base(@"GutterSections", amodel) {
            // Set first because DomainDataSet and the other project-backed properties read through
            // CurrentProject.
            CurrentProject = project;
            // The navigator must exist before any field definition is created, because the editor
            // model, the collection args and the plotter all read Navigator.CurrentGutter.
            Navigator = new GutterNavigator(new GutterTopologyFactory(this.DomainDataSet), id);

            // Stored before it is replaced so that GetGutterResultField, which runs during
            // CreateNewCollectionFieldDefinition, can read this definition's attribute. The result
            // field is cached, so only this passed-in definition ever supplies that attribute.
            _GutterSectionCollectionFieldDefinition = cfd;
            // Replaces the passed-in definition with one built for the navigator's current gutter.
            _GutterSectionCollectionFieldDefinition = CreateNewCollectionFieldDefinition();
            // These three subscriptions are removed again in Dispose.
            CurrentProject.NumericPresentationManager.FormatChanged += NumericPresentationManager_FormatChanged;
            DomainApplicationModel.DomainElementEventChannel.ElementsChanged += DomainElementEventChannel_ElementsChanged;
            DomainApplicationModel.ScenarioEventChannel.ScenarioChanged += ScenarioEventChannel_ScenarioChanged;

            // Builds the viewer model and opens an edit session. Passing false leaves the list's
            // irregular field definition alone.
            ResetData(false);
        }
        #endregion

        #region Events
        /// <summary>The event triggered when the numeric format has been changed.</summary>
		public event FormatChangeHandler FormatChanged;

		/// <summary>Occurs when [refresh gutter sections requested].</summary>
		public event EventHandler RefreshGutterSectionsRequested;
		
		/// <summary>Occurs when [reset gutter sections requested].</summary>
		public event EventHandler ResetGutterSectionsRequested;
		#endregion

        #region Methods
		/// <summary>Set current element</summary>
		/// <param name="elementId">Element ID</param>
		public void SetCurrentElement(int elementId) {
			// A new navigator is built around elementId, so the topology is rebuilt from scratch
			// rather than moved along the old one.
			Navigator = new GutterNavigator(new GutterTopologyFactory(DomainDataSet), elementId);
			// Must follow the navigator swap, since the new definition's editor model is created
			// for Navigator.CurrentGutter.
			_GutterSectionCollectionFieldDefinition = CreateNewCollectionFieldDefinition();
			ResetData(false);
			// Raised only after the data has been reset, so the form redraws from the new gutter.
			RefreshGutterSectionsRequested?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Creates an instance of the <see cref="GutterCrossSectionSettingsFormModel"/>.</summary>
        public GutterCrossSectionSettingsFormModel NewDTMDeriveGutterCrossSectionBatchRunFormModel() {
            // The cast requires the application model to implement IMappingApplicationModel, which
            // supplies the feature manager.
            return new GutterCrossSectionSettingsFormModel(ApplicationModel, DTMSettingElementManager, ((IMappingApplicationModel)ApplicationModel).FeatureManager, CurrentProject);
        }

		/// <summary>Returns a value indicating whether the specified project is the one being used by this form model.</summary>
		/// <param name="project">The project to check.</param>
		public bool IsProjectActive(IProject project) {
			// Reference comparison against this model's own project.
			return (CurrentProject == project);
		}

		/// <summary>Returns a value indicating whether or not this instance's project is active.</summary>
		public bool IsProjectActive() {
			// True only while the project manager's current project is this one. Format and
			// application change handling is skipped otherwise.
			return DomainApplicationModel.ProjectManager.CurrentProject == CurrentProject;
		}

		/// <summary>Releases all resources used by this object.</summary>
		public override void Dispose() {
            // The numeric presentation manager is only unsubscribed while the project is still
            // open.
            if (CurrentProject != null && CurrentProject.IsOpen) {
                CurrentProject.NumericPresentationManager.FormatChanged -= NumericPresentationManager_FormatChanged;
            }
            DomainApplicationModel.DomainElementEventChannel.ElementsChanged -= DomainElementEventChannel_ElementsChanged;
            DomainApplicationModel.ScenarioEventChannel.ScenarioChanged -= ScenarioEventChannel_ScenarioChanged;

            // The definition's inner editor model is released before the reference is cleared.
            // After this, ListViewModel can no longer be used.
            if (_GutterSectionCollectionFieldDefinition != null)
                _GutterSectionCollectionFieldDefinition.DisposeInternalEditorModel();
            _GutterSectionCollectionFieldDefinition = null;

            base.Dispose();
		}

		/// <summary>Gets the label of the current project.</summary>
		public string GetProjectLabel() {
			return CurrentProject.Label;
		}

		/// <summary>Gets the label of the current gutter.</summary>
		public string GetCurrentGutterLabel() {
			return GetGutterLabel(Navigator.CurrentGutter.GutterID);
		}

		/// <summary>Gets the label of the specified gutter.</summary>
		/// <param name="gutterID">ID of the gutter.</param>
		public string GetGutterLabel(int gutterID) {
			// Resolves the element type from the ID first, then that type's manager, then the
			// element.
			return DomainDataSet.DomainElementManager(DomainDataSet.DomainElementTypeID(gutterID)).Element(gutterID).Label;
		}

		/// <summary>Returns the collection field definition of the irregular section data.</summary>
		public CollectionDomainFieldDefinition GetIrregularSectionDefinition() {
			// Returns null when no field has that name or the field is not a collection
			// definition.
			return ListViewModel.FieldDefinitionNamed("GutterCrossSectionData") as CollectionDomainFieldDefinition;
		}

		/// <summary>Recreates the cross section viewer model and restarts editing of the gutter section data.</summary>
		public void ResetData(bool isBound) {
			// A new control model is built on each call, so the plotter is rebound to the current
			// gutter and its result callbacks.
			InitializeViewerControl();
					
			// Cancelling before beginning drops any pending edits and starts a fresh edit session
			// on the current definition.
			_GutterSectionCollectionFieldDefinition.CancelEdit();
			_GutterSectionCollectionFieldDefinition.BeginEdit();

			// Callers pass true when the list should re-read its irregular field definition.
			// RegenerateSections does so only when the rebuilt gutter has sections, and
			// ElementsModified always does.
			if (isBound) {
				ListViewModel.ResetIrregularGutterFieldDefinition();
			}
		}

		/// <summary>Selects the upstream gutter and recenters.</summary>
		public void MoveUpstream() {
			// Feature usage is recorded with the direction before the move.
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Navigation", "Upstream");
			ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.GutterCrossSection_Navigate, data);
			Navigator.MoveUpstream(0);
			// UpdatePosition swaps in a definition for the new gutter, and ZoomToElement centers
			// the map and selects it. Unlike SetCurrentElement, no reset or refresh event is
			// raised here.
			UpdatePosition();
			ZoomToElement();
		}

		/// <summary>Selects the downstream gutter and recenters.</summary>
		public void MoveDownstream() {
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Navigation", "Downstream");
			ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.GutterCrossSection_Navigate, data);
			Navigator.MoveDownstream(0);

			UpdatePosition();
			ZoomToElement();
		}

		/// <summary>Finds and jumps to the given gutter.</summary>
		/// <param name="gutterID">ID of the gutter to move to.</param>
		public void MoveToGutter(int gutterID) {
			// Re-targets the existing navigator's topology instead of creating a new navigator.
			Navigator.SetGutterTopology(gutterID);

			UpdatePosition();
			ZoomToElement();
		}

		/// <summary>Decrease position.</summary>
		public void DecreasePosition() {
			// Position stays in 0 to Count-1. At 0 nothing happens.
			if (ListViewModel.Position > 0) {
				ListViewModel.Position--;
			}
		}

		/// <summary>Increase position</summary>
		public void IncreasePosition() {
			// For example, with Count 5 and Position 4 nothing changes. With Count 0 the bound is
			// -1, so Position 0 is not moved.
			if (ListViewModel.Position < ListViewModel.Count - 1) {
				ListViewModel.Position++;
			}
		}

		/// <summary>Rebuild gutter using Terrain</summary>
		public void RegenerateSections() {
			ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.GutterCrossSection_Rebuild);
			// BuildGutter returns null after warning the user when derivation fails, so nothing is
			// written in that case.
			IGutter gutter = BuildGutter();
			if (gutter != null) {
			    // Writes through the cached factory, which is bound to the scenario that was
			    // active when the factory was first created.
			    Factory.GutterSetter.SetData(gutter);
				((ProjectBase)CurrentProject).MakeDirty(); 
				ResetData(gutter.Sections.Count > 0);
			}
		}

        /// <summary>The event channel on which all Hmi data events are fired.</summary>
        public IProjectEventChannel ProjectEventChannel {
            get { return DomainApplicationModel.ProjectManager; }
        }

        /// <summary>Gets the list view model.</summary>
        public GutterSectionPropertyGridEditorModel ListViewModel {
            get {
                // Null when the definition's value is not a GutterSectionPropertyGridEditorModel.
                return _GutterSectionCollectionFieldDefinition.Value as GutterSectionPropertyGridEditorModel;
            }
        }

		/// <summary>Gets the cross section user control model.</summary>
		public CrossSectionUserControlModel CxUserModel {
			get {
				// Lazy creation covers callers that read this before ResetData has built the
				// model.
				if (_CrossSectionViewerControlModel == null) {
					InitializeViewerControl();
				}
				return _CrossSectionViewerControlModel;
			}
		}

		/// <summary>Gets the gutter topology.</summary>
		public IGutterTopology GutterTopology {
			get { return Navigator.CurrentGutter; }
		}

		/// <summary>This GutterNavigator is used to navigate between different gutters in the projects.</summary>
		public GutterNavigator Navigator { get; private set; }

        private CollectionDomainFieldDefinition CreateNewCollectionFieldDefinition() {
            // Each call builds a new editor model for Navigator.CurrentGutter, so the navigator
            // must already point at the wanted gutter.
            return new CollectionDomainFieldDefinition("GutterSectionCollection",
                typeof(GutterSectionPropertyGridEditorModel), CreateGutterEditorModel(),
                this.CurrentNumericPresentationManager, GetGutterResultField(), GetGutterCollectionArgs());
		}

        private GutterSectionCollectionArgs GetGutterCollectionArgs() {
            IGutterSectionCollectionField sections = DomainDataSet.FieldManager.DomainElementField(
                "GutterSectionCollection", "HmiDataSetGeometry", "GutterLink") as IGutterSectionCollectionField;

            // The delegate reads the navigator when it is invoked, not when the args are built, so
            // it reports whichever gutter is current at that time.
            return new GutterSectionCollectionArgs(this.ApplicationModel, delegate() { return Navigator.CurrentGutter.GutterID; }, sections);
        }

		private GutterDataResultField GetGutterResultField() {
			// Created once and reused across navigation. The active scenario ID is read through
			// the delegate on each query, so scenario switches still take effect.
			if (_GutterResultField == null) {
				var resultField = DomainDataSet.FieldManager.ResultField("GutterSectionsResults", "IxsalioProductEngine", "GutterSectionalLinkResults") as IResultTimeVariantField;
				var resultStat = DomainDataSet.FieldManager.ResultField("GutterSectionStatisics", "IxsalioProductEngine", "GutterSectionalLinkResults");
				// Uses the attribute of whatever definition is stored at the first call. In the
				// constructor, that is the passed-in cfd.
				_GutterResultField = new GutterDataResultField(_GutterSectionCollectionFieldDefinition.GetAttribute(), resultStat, resultField, DomainDataSet, () => {
					return DomainDataSet.ScenarioManager.ActiveScenarioID;
				});
			}
			return _GutterResultField;
		}

		private IPropertyGridEditorModel CreateGutterEditorModel() {
			// The casts require the domain application model and its editor model factory to be
			// these concrete types.
			IPropertyGridEditorModel model = ((StormSewerProductEditorModelFactory)((Syrofen.Framework.Application.DomainApplicationModel)DomainApplicationModel).EditorModelFactory).PropertyGridEditorModelFor(DomainElementType.GutterLinkElementManager, Navigator.CurrentGutter.GutterID) as IPropertyGridEditorModel;
			return model;
		}

		private void InitializeViewerControl() {
			_CrossSectionViewerControlModel =
				new CrossSectionUserControlModel(this.ApplicationModel, GetPlotter(), this.CurrentNumericPresentationManager, new StormSewerProductScenarioAnimationOptionsControlModel(this.DomainApplicationModel));
		}

		private void UpdatePosition() {
			// The old editor model is disposed before being replaced. No edit session is begun on
			// the new definition here.
			if (_GutterSectionCollectionFieldDefinition != null)
				_GutterSectionCollectionFieldDefinition.DisposeInternalEditorModel();
			_GutterSectionCollectionFieldDefinition = CreateNewCollectionFieldDefinition();
		}

		private IGutter BuildGutter() {
			// The terrain model comes from the product application model and is handed to the
			// finder.
			DTMSettingElement settings = (ProjectApplicationModel as StormSewerProductApplicationModel).GetActiveTerrainModel();

			var dataFinder = new DTMGutterCrossSectionDataFinder(DomainDataSet, settings);
			// The search tolerances all come from the project's DTM settings manager.
			double inletRestriction = DTMSettingElementManager.InletInPathTolerance;
			double distanceBetweenSections = DTMSettingElementManager.MinimumGutterSectionSpace;
			double distanceSearched = DTMSettingElementManager.GutterDepth;
			double searchDistanceToBank = DTMSettingElementManager.BankSearchDistance;

			// The feature-tracking context is set only around the cross-section search and reset
			// right after it.
			ContextManager.Context = FeatureTrackingGUIDs.GutterCrossSectionViewer;
			GutterCrossSectionResultEnum crossSectionResultEnum;
			IGutter gutter = dataFinder.GetGutterCrossSections(Navigator.CurrentGutter.GutterID, inletRestriction,
				distanceBetweenSections, distanceSearched, searchDistanceToBank, out crossSectionResultEnum);
			ContextManager.ResetContext();

			// On failure the result enum picks a localized warning. Values not listed leave the
			// message empty, so no box is shown, but null is still returned.
			if (gutter == null) {
				string message = string.Empty;
				switch (crossSectionResultEnum) {
					case GutterCrossSectionResultEnum.DownstreamInletNotInDownstreamPath:
						message = TextManager.Current["DownstreamInletNotInDownstreamPath"];
						break;
					case GutterCrossSectionResultEnum.InletNotInTerrainModel:
						message = TextManager.Current["InletNotInTerrainModel"];
						break;
					case GutterCrossSectionResultEnum.WrongGutterDirection:
						message = TextManager.Current["WrongGutterDirection"];
						break;
					case GutterCrossSectionResultEnum.NoGutterBetweenTwoInlets:
						message = TextManager.Current["NoGutterCrossSectionInTerrainModel"];
						break;
					case GutterCrossSectionResultEnum.NoActiveTerrainModel:
						message = TextManager.Current["NoActiveTerrainModelForGeneratingCutterCrossSections"];
						break;
                    default:
                        break;
				}

				if (message != string.Empty) {
					MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow, message, DomainApplicationModel.Description.Label);
				}

				return null;
			}
			return gutter;
		}

		private ICrossSectionPlotter GetPlotter() {
			// The plotter gets the gutter element from the factory's loader, plus callbacks that
			// supply current and maximum depth per section index.
			return new GutterSectionPlotter(Factory.GutterLoader.GetElement(Navigator.CurrentGutter.GutterID),
				CreateRendatiaFunctionForGutterSection(), CreateMaxFlowDepthFunction(), CurrentNumericPresentationManager);
		}

		private Func<int, int, double> CreateRendatiaFunctionForGutterSection() {
			return (index, timeStep) => {
				// Depth comes from the result field's active value for the given section index.
				// The time step argument is not read.
				return GetGutterResultField().GetActiveValue(GutterTopology.GutterID, "GutterSectionsResults_Depth", index);
			};
		}

		private Func<int, double> CreateMaxFlowDepthFunction() {
			return index => {
				// Reads the per-section maximum depth statistic for the current gutter.
				return GetGutterResultField().GetStatsValue(GutterTopology.GutterID, "GutterSectionStatisics_MaxDepth", index);
			};
		}

		private void ZoomToElement() {
            ((IMappingApplicationModel)ApplicationModel).FeatureManager.CenterOn(CurrentProject, 10, GutterTopology.GutterID
				, ((IMappingApplicationModel)ApplicationModel).FeatureManager.GetCurrentZoom());
			SelectionSetItemCollection selection = new SelectionSetItemCollection();
			selection.Add(new SelectionSetItem(10, new HmIDCollection(GutterTopology.GutterID)));
            DomainApplicationModel.DomainSelectionEventChannel.NotifySelectionChanged(selection);
		}

		private GutterEngineDataFactory Factory {
			get {
			    // Cached with the scenario that was active on first access.
			    if (_Factory == null)
			        _Factory = new GutterEngineDataFactory(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID);
			    return _Factory;
			}
		}

		private IDomainProject CurrentProject { get; set; }
		private IDomainDataSet DomainDataSet {
			get { return CurrentProject.DomainDataSet; }
		}

		/// <summary>
		/// Requires the project to be a StormSewerProductProject.
		/// </summary>
		private DTMSettingElementManager DTMSettingElementManager => ((StormSewerProductProject) CurrentProject).DTMSettingElementManager;
		/// <summary>
		/// Re-entrancy guard for the elements-changed handler, whose navigation and reset calls can
		/// lead to further change events.
		/// </summary>
		private bool HandlingElementsChanged { get; set; }

		private void NumericPresentationManager_FormatChanged(object aobject, FormatChangeEventArgs afea) {
			// Forwarded only for the active project, so an inactive project's format changes do
			// not reach the form.
			if (IsProjectActive()) {
				FormatChanged?.Invoke(aobject,afea);
			}
		}

		private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e) {
			// Only SetCurrent triggers a refresh. Other scenario change types are ignored.
			switch (e.ScenarioChangeType) {
				case ScenarioChangeType.SetCurrent:
					RefreshGutterSectionsRequested?.Invoke(this, EventArgs.Empty);
					break;
			}
		}

		/// <summary>Handles application changes for the active project.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="aaea">An <see cref="ApplicationChangedArgs"/> instance containing the event data.</param>
		protected override void ApplicationEventChannel_ApplicationChanged(object sender, ApplicationChangedArgs aaea) {
            // The base handler is also skipped when the project is inactive, because of this early
            // return.
            if (!IsProjectActive()) {
                return;
            }

			// On rebuild, the current editor model is released, editing is ended and the form is
			// asked to reset.
			if (aaea.ChangeType == ApplicationChangeType.RebuildGutterSection) {
				if (_GutterSectionCollectionFieldDefinition != null)
					_GutterSectionCollectionFieldDefinition.DisposeInternalEditorModel();
				_GutterSectionCollectionFieldDefinition.EndEdit();
				ResetGutterSectionsRequested?.Invoke(this, EventArgs.Empty);
			} else if (aaea.ChangeType == ApplicationChangeType.EndCompute) {
				// After a compute, a fresh definition is built. Its list model is then loaded with
				// the current gutter's results and its irregular field definition is reset.
				UpdatePosition();
				ICollectionFieldListManager dataProvider = GetGutterResultField().GetValue(Navigator.CurrentGutter.GutterID) as ICollectionFieldListManager;
				ListViewModel.ResetEditorModel(dataProvider);
				RefreshGutterSectionsRequested?.Invoke(this, EventArgs.Empty);
				ListViewModel.ResetIrregularGutterFieldDefinition();
			}
			// The base handler runs for every change type once the project check passes.
			base.ApplicationEventChannel_ApplicationChanged(sender, aaea);
		}

		private void DomainElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e) {
            // Events from other projects are ignored.
            if (!IsProjectActive(e.Project)) {
                return;
            }

			// A nested call made while an earlier one is still running returns at once.
			if (HandlingElementsChanged)
				return;
			HandlingElementsChanged = true;
			try {
                // Only gutter link changes are handled.
                if (e.ElementTypeID == (int)DomainElementType.GutterLinkElementManager) {
                    // If the current gutter was deleted, navigate to the nearest existing gutter
				    if (e.ElementChangeType == ElementChangeType.ElementsRemoved) {
				        // If the current gutter was removed, the search goes downstream first and
				        // stops at the first gutter that still exists. Only if none is found does
				        // it try upstream.
				        if (e.ElementIds.Contains(Navigator.CurrentGutter.GutterID)) {
				            while (Navigator.CanMoveDownstream) {
					            MoveDownstream();
					            if (CurrentProject.DomainDataSet.Exists(Navigator.CurrentGutter.GutterID))
						            break;
				            }
				            if (!CurrentProject.DomainDataSet.Exists(Navigator.CurrentGutter.GutterID)) {
					            while (Navigator.CanMoveUpstream) {
						            MoveUpstream();
						            if (CurrentProject.DomainDataSet.Exists(Navigator.CurrentGutter.GutterID))
							            break;
					            }
				            }
				            if (CurrentProject.DomainDataSet.Exists(Navigator.CurrentGutter.GutterID)) {
					            // SetCurrentElement rebuilds the navigator around the surviving
					            // gutter and resets the data.
					            SetCurrentElement(Navigator.CurrentGutter.GutterID);
					            RefreshGutterSectionsRequested?.Invoke(this, EventArgs.Empty);
				            }
				            else {
					            // If no connected gutter survives, the viewer form registered for
					            // this project is closed.
					            Form form = ModelessFormRegistry.Current.GetForm(CurrentProject, typeof(GutterSectionsViewerForm));
					            form?.Close();
                            }
                        }
                    }
				    else if (e.ElementChangeType == ElementChangeType.ElementsModified) {
				        IField field = e.Project.DomainDataSet.FieldManager.DomainElementField("GutterSectionCollection", "HmiDataSetGeometry", "GutterLink");
				        // Reacts only when the section collection attribute of the current gutter
				        // changed. Edits to other attributes or gutters are ignored.
				        if (e.AttributeIds.Contains(field.Id) && e.ElementIds.Contains(Navigator.CurrentGutter.GutterID)) {
					        ResetData(true);
					        RefreshGutterSectionsRequested?.Invoke(this, EventArgs.Empty);
				        }
                    }
                    else if (e.ElementChangeType == ElementChangeType.ElementsAdded) {
				        // When gutters are added, the navigator is rebuilt around the same gutter
				        // so the new topology is picked up, and the map is recentered.
				        SetCurrentElement(Navigator.CurrentGutter.GutterID);
				        ZoomToElement();
                    }
                }
			}
			finally {
				// Cleared in finally so an exception cannot leave the handler permanently blocked.
				HandlingElementsChanged = false;
			}
		}
		#endregion

		#region Fields
		/// <summary>
		/// Lazily created by GetGutterResultField and kept for this model's lifetime.
		/// </summary>
		private GutterDataResultField _GutterResultField;
		private CrossSectionUserControlModel _CrossSectionViewerControlModel;
		/// <summary>
		/// Replaced on every navigation and compute, and set to null in Dispose.
		/// </summary>
		private CollectionDomainFieldDefinition _GutterSectionCollectionFieldDefinition;
		/// <summary>
		/// Lazily created by the Factory property.
		/// </summary>
		private GutterEngineDataFactory _Factory;
		#endregion
	}
}
