/*
 * Routes UI requests for a graphical parent form to the models and dialogs that serve them. The
 * constructor hooks this instance into the parent form model and fills in the editor form model
 * factory with this object's contour callbacks, layout controller and options. Title builders pick
 * localized text keys by which pieces of data are present. The DXF layer settings method runs a
 * dialog and then a loader. File opening sends a path by its extension to plain opening, database
 * import or a subclass handler, and always finishes by running the open-completed handling and
 * posting user notifications.
 */
namespace Syrofen.Drawing.Control.Application {
	#region Using Directives

		using Support.DXF;
		using System;
		using System.Collections;
		using System.Collections.Generic;
		using System.ComponentModel;
		using System.Drawing;
		using System.Globalization;
		using System.IO;
		using System.Windows.Forms;
		using System.Xml.Serialization;
		using Forms;
		using Framework.Adapting;
		using Framework.Application;
		using Framework.Manager;
		using Framework.Support;
		using Framework.Support.Export;
		using Framework.Support.Export.DXFWriter;
		using Framework.Windows.Forms.Components;
		using Framework.Windows.Forms.Forms;
		using Framework.Windows.Forms.Library;
		using Framework.Windows.Forms.Support;
		using Mapping.Adapting;
		using Mapping.Application;
		using Mapping.Forms;
		using Mapping.Support;
		using Microsoft.Win32;
		using Syrofen.Drawing.Control.Forms;
		using Domain;
		using Support;
		using Windows.Forms;
		using Components;
        using Syrofen.Domain;
        using Syrofen.Support.Support;
        using Syrofen.Drawing.Domain;
        using Syrofen.Drawing;
		using Syrofen.Mapping;
		using Syrofen.Maps.Domain;
		using Syrofen.Framework.Windows.Forms.Application;
		using Syrofen.Drawing.Control.Support;
		using Syrofen.Drawing.Support;
		using Syrofen.Drawing.Windows.Forms;
		using Syrofen.UserDataExtensions.Application;

	#endregion

	public abstract partial class GraphicalParentFormUIModelBase : SyrofenParentFormUIModelBase, IGraphicalParentFormUIModel, IGraphicalUIAdapter, IParentFormHelper, IPresentationSettingsHelper {

		#region Events

			public event OpenCompletedHandler OpenCompleted;
			public event ImportCompleted ImportCompleted;

			/// <summary>
			/// OnOpenFailed is called on each failure path of OpenFileWithSpecifiedExtension that
			/// is caught by extension checks, before the status becomes false.
			/// </summary>
			public event OpenFailedHandler OpenFailed;
            public event BeforeImportEventHandler BeforeImport;
            public event AfterImportEventHandler AfterImport;

		#endregion

		#region Constructors

			/// <summary>
			/// Wiring order matters: the editor form model factory is filled in completely before
			/// Initialize may run at the end, so Initialize sees every callback and service already
			/// set.
			/// </summary>
			public GraphicalParentFormUIModelBase(SyrofenParentFormModel parentformmodel, bool isComClient) : base(parentformmodel) {

				m_isComClient = isComClient;
				// Registers this instance on the parent form model so the model can reach its UI
				// model.
				GraphicalParentFormModel.ParentFormUIModel = this;

				// A progress indicator is created only when a user interface exists; without one
				// the model's ProgressIndicator is not assigned here.
				if (ApplicationModel.UserInterface != null) {
					GraphicalParentFormModel.ProgressIndicator = new ProgressIndicatorForm(true, ApplicationModel.UserInterface.OwnerWindow);
				}

				// The editor form model factory and UDXProject receive the collection from the
				// same abstract DomainElementTypeIds property, so they work with the same element
				// type ids.
				GraphicalParentFormModel.GraphicalEditorFormModelFactory.DomainElementTypeIDs = this.DomainElementTypeIds;
				UDXProject.DomainElementTypeIds = this.DomainElementTypeIds;

				// Each block from here on assigns only a slot that is still null, so a value
				// already present on the factory is kept rather than replaced.
				if (GraphicalParentFormModel.GraphicalEditorFormModelFactory.FeatureManager == null) {
					GraphicalParentFormModel.GraphicalEditorFormModelFactory.FeatureManager = LayoutController.FeatureManager;
				}

				if (GraphicalParentFormModel.GraphicalEditorFormModelFactory.LayoutController == null) {
					GraphicalParentFormModel.GraphicalEditorFormModelFactory.LayoutController = LayoutController;
				}

				if (GraphicalParentFormModel.GraphicalEditorFormModelFactory.GraphicalGlobalUserOptions == null) {
					// The explicit cast throws InvalidCastException if the lazily created global
					// options do not implement IGraphicalGlobalUserOptions.
					GraphicalParentFormModel.GraphicalEditorFormModelFactory.GraphicalGlobalUserOptions = (IGraphicalGlobalUserOptions)GraphicalParentFormModel.LazyGlobalUserOptions;
				}

				if (GraphicalParentFormModel.GraphicalEditorFormModelFactory.GraphicalParentFormModel == null) {
					GraphicalParentFormModel.GraphicalEditorFormModelFactory.GraphicalParentFormModel = GraphicalParentFormModel;
				}

                if (GraphicalParentFormModel.GraphicalEditorFormModelFactory.InitializeFieldsDelegate == null) {
					// The factory calls back into this instance's InitializeContourFields whenever
					// it needs contour fields set up.
					GraphicalParentFormModel.GraphicalEditorFormModelFactory.InitializeFieldsDelegate = new InitializeFieldsDelegate(this.InitializeContourFields);
				}

				if (GraphicalParentFormModel.GraphicalEditorFormModelFactory.InitializeFieldsList == null) {
					GraphicalParentFormModel.GraphicalEditorFormModelFactory.InitializeFieldsList = new InitializeFieldsList(InitializeFieldsList);
				}

				// Lets the factory ask this UI model which contour element types apply.
				if (GraphicalParentFormModel.GraphicalEditorFormModelFactory.GetContourElementTypesDelegate == null) {
					GraphicalParentFormModel.GraphicalEditorFormModelFactory.GetContourElementTypesDelegate = new GetContourElementTypesDelegate(this.GetContourElementTypes);
				}

				if (GraphicalParentFormModel.SyrofenEditorModelFactory.ParentFormUIModel == null) {
					GraphicalParentFormModel.SyrofenEditorModelFactory.ParentFormUIModel = this;
				}

				// Initialize runs during construction only in the COM client case; otherwise the
				// constructor does not call it.
				if (IsComClient) {
					Initialize();
				}

			}

        #endregion

		#region Methods

            /// <summary>
            /// Each call returns a new delegate bound to this instance's notification double-click
            /// handler.
            /// </summary>
            public ZoomToElementHandler NewZoomToElementHandler() {
                return new ZoomToElementHandler(SyrofenParentFormUIModel_UserNotificationDoubleClicked);
            }

            public override void InitializeOnStartUp() {

				// The modeless collection form registry is given the project manager before base
				// startup runs, so it is ready for anything the base startup opens.
				ModelessCollectionFormRegistry.Current.Initialize(ApplicationModel.ProjectManager);

				base.InitializeOnStartUp();

			}
	
		#endregion

		#region Abstracts and properties

			public abstract ScenarioManagerUserControlModel ScenarioManagerControlModel { get; }

			protected abstract GraphViewerFormModelBase NewGraphViewerFormModel( GraphElement graphElement, GraphRequestedEventArgs eventargs );

            protected abstract ScenarioAnimationOptionsControlModel NewScenarioAnimationOptionsControlModel();

			protected abstract QuickGraphViewerFormModelBase NewQuickGraphViewerFormModel( GraphElement graphElement, GraphRequestedEventArgs eventargs );

			protected abstract bool ImportPresentationSettingsFromXmlFile( string fileName );

            private ChartType m_openGraphChartType;
            public abstract LayoutControllerBase LayoutController { get; }

			protected abstract IContourElementType[] InitializeContourElementTypes( IDomainDataSet domainDataSet );

			protected abstract Syrofen.Support.Support.FieldCollection GetFieldsAvailbleForContouring();

			protected abstract Syrofen.Support.Support.HmIDCollection ValidGraphElementTypeIDs { get; }

			protected abstract Syrofen.Support.Support.HmIDCollection DomainElementTypeIds { get; }

			protected abstract SyrofenEditorModelFactory EditorModelFactory { get; }

			protected abstract SyrofenEditorFormModelFactory EditorFormModelFactory { get; }

			protected abstract int[] GetElementTypesSupportedByActiveTopology();

		#endregion

		#region Fields

			#region Queries

		        private MultiPickAssistWithQueriesForm m_formReportBySelection = null;

			#endregion

			#region Control Proxies

				private QuickGraphViewerForm m_quickGraphViewerForm = null;
				private ScenarioManagerUserControlModel m_toolStripScenarioManagerControlModel = null;
				private RssReaderUserControlProxy m_rssReaderProxy = null;
				private DrawingNavigatorUserControlProxy m_drawingNavigatorUserControlProxy = null;
				private PropertyGridUserControlProxy m_propertyGridUserControlProxy = null;
				private ScenarioManagerUserControlProxy m_scenarioManagerUserControlProxy = null;
	            private AlternativeManagerUserControlProxy m_alternativeManagerUserControlProxy = null;
				private CalculationOptionsTreeUserControlProxy m_calculationOptionsUserControlProxy = null;
				private SyrofenDockingUserControlProxy m_proxyStatistics = null;
				private SyrofenDockingUserControlProxy m_proxyDTM = null;
				private ElementSymbologyUserControlProxy m_elementSymbologyUserControlProxy = null;
				private FlexTableManagerUserControlProxy m_flexTableManagerUserControlProxy = null;
				private ScenarioAnimationUserControlProxy m_scenarioAnimationUserControlProxy = null;
				private SelectionSetManagerUserControlProxy m_selectionSetManagerUserControlProxy = null;
				private BackgroundLayerUserControlProxy m_backgroundLayerUserControlProxy = null;
				private ComputeCenterUserControlProxy m_computeCenterUserControlProxy = null;
				private UserNotificationUserControlProxy m_proxyUserNotificationUserControl = null;
				private GraphListViewUserControlProxy m_graphListViewUserControlProxy = null;
				private QueryControlProxy m_proxyQuery = null;
				private ProfileUserControlProxy m_profilemanagerProxy = null;
				private AerialViewControlProxy m_aerialViewControlProxy = null;
				private ContourProxy m_proxyContour = null;
				private WorkspaceManagerProxy m_workspaceManagerProxy = null;
				private TooltipsCustomizationManagerProxy m_tooltipsManagerProxy = null;
				private ViewAssociationsManagerProxy m_viewAssociationsManagerProxy = null;
				private PrototypeControlProxy m_proxyPrototypes = null;
				private NamedViewControlProxy m_proxyNamedViews = null;

			#endregion
 
			#region Contour Fields

				private IDictionary m_contourElementTypesMap = new Hashtable();
                private IList m_listContourFields;

			#endregion

			#region Graph Viewers
	
				private const int GRAPH_MAXSELECTIONSIZEBEFOREWARNING = 10;
	
				private ExternalReferencesForm m_formExternalReferences = null;
				private GraphViewerForm m_graphViewerFormAddTo = null;
				private GraphElement m_graphElementAddTo = null;
				private bool m_isLockedDown = false;

			#endregion

			#region Editors/Support

		        private bool m_wereEngineeringLibrariesRegistered = false;
		        private bool m_boolIsInitializingControls;
		        private IDomainElementEditorModel m_InitialIrregularSectionEditorParentDomainEditorModel;
		        private IDomainElementEditorModel m_CollectionEditorParentDomainEditorModel;

		        private HmIDCollection m_supportedModelessCollectionEditorDomainElementTypes = null;
		        private IDictionary m_ModelessCollectionEditorFormMap = new Hashtable();

			#endregion

			#region Editors/Support

		        private Graphics m_graphics = null;
		        public ISparklineRenderer SparklineRendererFactory = new Sparkline();

			#endregion

		        /// <summary>
		        /// The constructor argument 5 is only the starting capacity; the Hashtable grows as
		        /// entries are added.
		        /// </summary>
		        private IDictionary m_scenarioComparisons = new Hashtable(5);
		        private bool m_sqliteNotified = false;
		        private bool m_graphDeletedFromGraphList = false;
				protected const int REPORT_MAXSELECTIONSIZEBEFOREWARNING = 100;
				private object[] m_recentFileMenuItems = null;
				private bool m_isLazyInitializationDone = false;
				private bool m_isComClient = false;
				private bool m_initialized = false;

		#endregion

		#region IGraphicalUIAdapter Members

				#region Business Logic

					/// <summary>
					/// Returns the dialog result whatever the outcome. settings stays null unless
					/// the user presses OK and a loader exists. For example, Cancel gives Cancel
					/// with null settings, and OK with no loader gives OK with null settings.
					/// </summary>
					public DialogResult GetUserDXFLayerSettings(
						out IDXFExportSettings settings)
					{
						settings = null;

						DXFLayerInfoEditorFormModel editorFormModel = 
							new DXFLayerInfoEditorFormModel(this.DomainApplicationModel);
                        
                        DXFLayerInfoEditorForm form = new DXFLayerInfoEditorForm(editorFormModel);

						try {

							DialogResult result = FormLibrary.ShowDialog(
								form, this.DomainApplicationModel.UserInterface.OwnerWindow, false);
	                
							if (result == DialogResult.OK) {

								IDXFLayerSettingsLoader layerSettingsLoader = 
									this.NewDXFLayerSettingsLoader();
	                        
								if (layerSettingsLoader != null) {
	                            
									// The current ShouldAnimate value is saved and animation is
									// forced on for the load. The finally block stops the
									// animation and restores the saved value even if loading
									// throws.
									bool oldShouldAnimate = AnimationFormManager.Current.ShouldAnimate;
									AnimationFormManager.Current.ShouldAnimate = true;
	                            
									AnimationFormManager.Current.StartAnimation(
										TextManager.Current["RetrievingLayerSettings", new string[0]], this);

									try {
										
										// The loader is given the significant digit count and the
										// link, node and polygon choices the user made in the
										// dialog model.
										settings = 
											layerSettingsLoader.GetDXFLayerSettings(
												editorFormModel.Settings.SignificantDigits,
												editorFormModel.Links,
												editorFormModel.Nodes,
												editorFormModel.Polygons);
									}
									finally {
										AnimationFormManager.Current.StopAnimation();
										AnimationFormManager.Current.ShouldAnimate = oldShouldAnimate;
									}
								}
							}

							return result;
						}
						finally {
							// The dialog is disposed on every exit, including when ShowDialog or
							// the loader throws.
							form.Dispose();
						}
					}

					public void UpdateProgressTask(string task) {

						AnimationFormManager.Current.UpdateAnimationTask(task);
					}

					/// <summary>
					/// Builds the property grid caption from the editor model's own label plus the
					/// element's Label and ElementID field values. When there is no ElementID
					/// field, the editor model's Position is used as the id text.
					/// </summary>
					public string GetPropertyGridTitle(PropertyEditorModelChangedArgs e) {
		                    
						string title = string.Empty;

						if (e.EditorModel != null) {
							
							IBindingFieldDefinition labelField = e.EditorModel.FieldDefinitionNamed("Label") as IBindingFieldDefinition;
							IBindingFieldDefinition elementIDField = e.EditorModel.FieldDefinitionNamed("ElementID") as IBindingFieldDefinition;

							string label = string.Empty;
							string elementID = string.Empty;

							if(labelField != null) {
								label = (string)labelField.Value;
							}

							if(elementIDField != null) {
								// The field value is unboxed as int and formatted with the
								// invariant culture. An ElementID of 42 becomes "42" regardless of
								// the user's locale.
								elementID = ((int)elementIDField.Value).ToString(CultureInfo.InvariantCulture);
							}

							if(elementID == string.Empty) {
								elementID = e.EditorModel.Position.ToString(CultureInfo.InvariantCulture);
							}

							// With label "P-1" and id "42", the first key is used with the
							// arguments {editor label, "P-1", "42"}. If only the label is present,
							// the second key is used. Otherwise only the editor label is shown.
							if( label != string.Empty && elementID != string.Empty) {
								title = 
									TextManager.Current["hdcf.GraphicalParentFormDockControlPropertiesTextPropertiesEditorModelLabelStringLabelStringId", new string[] { e.EditorModel.Label, label, elementID }];
							}
							else if( label != string.Empty && elementID == string.Empty) {
								title = 
									TextManager.Current["hdcf.GraphicalParentFormDockControlPropertiesTextPropertiesEditorModelLabelStringLabel", new string[] { e.EditorModel.Label, label }];
							}
							else {
								title = 
									TextManager.Current["hdcf.GraphicalParentFormDockControlPropertiesTextPropertiesEditorModelLabel", new string[] { e.EditorModel.Label }];
							}
						}
						else {
							// A null editor model means nothing is selected, so the no-selection
							// text is used.
							title =
								TextManager.Current["hdcf.GraphicalParentFormDockControlPropertiesTextPropertiesNoSelection", new string[] { }];
						}

						return title;
					}

					public string GetQuickGraphTitle(TitleUpdateRequestedEventArgs e) {
		                
						string graphTitle = string.Empty;

						// A positive ElementID means a real element. Its Label is read through the
						// field manager for that element type, and the type name is localized
						// through StandardDomainElementTypeName.
						if( e != null && e.ElementID > 0) {
							IField labelField = 
								CurrentGraphicalProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Data, e.ElementType);

							string label = string.Empty;
							string elementId = string.Empty;

							if(labelField != null) {
								label = (string)labelField.GetValue(e.ElementID);
							}

							// In this branch the id text always comes from a positive number, so
							// it is never empty.
							elementId = e.ElementID.ToString(CultureInfo.InvariantCulture);
							string elementType = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(e.ElementType), new string[0]];

							if(label != string.Empty && elementId != string.Empty) {
								graphTitle = 
									TextManager.Current["hdcf.GraphicalParentFormDockControlQuickViewTextLabelStringLabelStringId",
									new string[] { elementType, label, elementId}];
							}
							else if(label != string.Empty && elementId == string.Empty) {
								graphTitle = 
									TextManager.Current["hdcf.GraphicalParentFormDockControlQuickViewTextLabelStringLabelStringId",
									new string[] { elementType, label}];
							}
							else {
								graphTitle = 
									TextManager.Current["hdcf.GraphicalParentFormDockControlQuickViewTextLabelStringLabelStringId",
									new string[] { elementType}];
							}

						}
						else if(e != null && e.ElementID == 0 && e.ElementType == 0) {
							
							if(!string.IsNullOrEmpty(e.Label)) {
								graphTitle = 
									TextManager.Current["hdcf.GraphicalParentFormDockControlQuickViewTextLabel",
									new string[] { e.Label}];
							}
							else {
								graphTitle = 
									TextManager.Current["hdcf.GraphicalParentFormDockControlQuickGraphTextNoSelection",
									new string[0] { }];
							}
						}
						else {
							// A null argument, or a non-positive id that does not fit the case
							// above, gives the no-selection text.
							graphTitle = 
								TextManager.Current["hdcf.GraphicalParentFormDockControlQuickGraphTextNoSelection",
								new string[0] { }];
						}

						return graphTitle;
					}

				#endregion

		#endregion

        /// <summary>
        /// The subclass and this class set the status. It is reset to Unknown at the start of every
        /// open attempt.
        /// </summary>
        public OpenFileStatusType OpenFileStatusType { protected set; get; }

        /// <summary>
        /// Returns true on success. The extension is compared lower-cased, so ".ABC" and ".abc"
        /// match. A null path makes the ToLowerInvariant call throw, and the catch turns that into
        /// false.
        /// </summary>
        public bool OpenFileWithSpecifiedExtension(string astringOpenFileName, bool aboolAsDatabase) {
            bool status = true;
            OpenFileStatusType = OpenFileStatusType.Unknown;
            try {
                string extension = Path.GetExtension(astringOpenFileName).ToLowerInvariant();
                // The current database extension with a leading dot. It is appended to the name
                // when the lead file is to be opened as a database.
                string fullExtension = "." + Syrofen.Framework.Application.DomainApplicationModel.GetCurrentDatabaseFileExtension();

                if (extension == "." + ApplicationModel.Description.LeadFileExtension.ToLowerInvariant()) {
                    // For the lead extension, a file that is not yet open goes to base.OpenFile. A
                    // file reported as already open counts as success only while at least one
                    // project is loaded.
                    if (!aboolAsDatabase) {
                        if (!IsAlreadyOpen(astringOpenFileName)) {
                            if (!base.OpenFile(astringOpenFileName)) {
                                OnOpenFailed();
                                status = false;
                                OpenFileStatusType = OpenFileStatusType.Unknown;
                            }
                        }
                        else {
                            if (ApplicationModel.ProjectManager.Count == 0) {
                                OnOpenFailed();
                                status = false;
                                OpenFileStatusType = OpenFileStatusType.Unknown;
                            }
                            else {
                                status = true;
                                OpenFileStatusType = OpenFileStatusType.Succes;
                            }
                        }
                    }
                    else {
                        // The recursive call receives a path that now ends in the database
                        // extension, so it takes the database import branch. This return still
                        // passes through this call's finally block, so the completion handling
                        // runs in the nested call and again here.
                        return OpenFileWithSpecifiedExtension(astringOpenFileName + fullExtension, false);
                    }
                }
                else {
                    bool etypo = false;
                    // Checks the name against every known database extension. The first match
                    // selects database import.
                    foreach (string etexto in Syrofen.Framework.Application.DomainApplicationModel.GetDatabaseFileExtensions()) {
                        if (extension == "." + etexto) {
                            etypo = true;
                            break;
                        }
                    }
                    if (etypo) {
                        // Database files are imported rather than opened. The status turns Unknown
                        // only when the import reports failure.
                        status = ImportDatabaseImpl(astringOpenFileName, true);
                        if (!status)
                            OpenFileStatusType = OpenFileStatusType.Unknown;
                    }
                    else {
                        // Any other extension is handed to the subclass implementation with the
                        // caller's database flag unchanged, and this call's finally block still
                        // runs afterward.
                        return OpenFileWithSpecifiedExtensionImpl(astringOpenFileName, aboolAsDatabase);
                    }
                }
            }
            catch (Exception e) {
                // Any exception becomes a false result. The error is shown to the user only when
                // no test unit run is active.
                status = false;
                if (!TestUnitPermission.IsTestUnitRunning())
                    ShowException(e);
            }
            finally {
                // Runs on every path, including the early returns. Intermediate notifications are
                // added and posted only when an open project exists afterward.
                OnOpenCompleted();
                if (CurrentGraphicalProject != null && CurrentGraphicalProject.IsOpen) {
                    AddIntermediateUserNotifications(CurrentGraphicalProject);
                    CurrentGraphicalProject.UserNotificationManager.PostMessages();
                }
            }
            return status;
        }
	}
}
