/*
 * Control model for the profile manager list, tying the list view editor model to each profile's
 * stored settings. Waypoints are stored on the ProfileSettingsElement of the selection set at the
 * list's current position, which is created on first access. Canvas profile settings are also
 * created on demand and given default annotation definitions. The property grid model is built for
 * the current row, and validation reads the current profile's StationingData collection. Dispose
 * releases the list model before the base.
 */
#region Using Statements

using System.Data;

using Syrofen.CanvasLibrary.Framework;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewer.Support.Actions.Tools;
using Syrofen.Support.Support;

using ElementIDList = Syrofen.Support.Support.HmIDCollection;

#endregion using statements

namespace Syrofen.StormSewer.Support.Profiling
{
    public class ProfileManagerListViewControlModel : ProfileUserControlModelBase
    {
        /// <summary>
        /// Optional source of default annotations; while it is null, defaults come from the action
        /// factory instead.
        /// </summary>
        private GenericGetOneObjectEventHandler<CanvasAnnotationDefinition[]> m_engineeringProfileDefaultAnnotationDefinitionsDelegate = null;

        public ProfileManagerListViewControlModel(IParentFormUIModel parentFormUIModel)
            : base(parentFormUIModel)
        {
        }

        #region Public Readonly Properties

        public GenericGetOneObjectEventHandler<CanvasAnnotationDefinition[]> EngineeringProfileDefaultAnnotationDefinitionsDelegate
        {
            get
            {
                return m_engineeringProfileDefaultAnnotationDefinitionsDelegate;
            }
            set
            {
                m_engineeringProfileDefaultAnnotationDefinitionsDelegate = value;
            }
        }

        #endregion Public Readonly Properties

        #region Public Properties

        public ProfileElementListViewEditorModel ProfileElementListViewEditorModel
        {
            get
            {
                // The base list model, cast to the profile list model that
                // NewProfileListViewEditorModel creates.
                return ( ProfileElementListViewEditorModel )ListViewEditorModel;
            }
        }

        public IDomainApplicationModel GarvivikApplicationModel
        {
            get
            {
                return DomainApplicationModel;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Built by the storm sewer form factory from this control's list model and parent form UI
        /// model.
        /// </summary>
        public virtual ProfileElementViewerFormModel NewProfileElementViewerFormModel()
        {
            StormSewerEditorFormModelFactory ssEditorFormModelFactory = ( StormSewerEditorFormModelFactory )( ( GraphicalApplicationModel )DomainApplicationModel ).EditorFormModelFactory;

            return ssEditorFormModelFactory.NewProfileElementViewerFormModel( ProfileElementListViewEditorModel, ParentFormUIModel );
        }

        /// <summary>
        /// Disposing the list model detaches its project event handlers before the base is torn
        /// down.
        /// </summary>
        public override void Dispose()
        {
            if ( ProfileElementListViewEditorModel != null )
            {
                ProfileElementListViewEditorModel.Dispose();
            }

            base.Dispose();
        }

        /// <summary>
        /// Returns existing settings untouched; only newly created settings get default
        /// annotations. After adding, the settings are read back from the manager so the returned
        /// object is the stored one.
        /// </summary>
        public ICanvasProfileSettings CanvasProfileSettingsFor( int id )
        {
            ICanvasProfileSettings canvasProfileSettings = ( ( IStormSewerProject )CurrentProject ).CanvasProfileSettingsManager.CanvasProfileSettingsFor( id );
            if ( canvasProfileSettings == null )
            {
                ( ( IStormSewerProject )CurrentProject ).CanvasProfileSettingsManager.Add( id, new CanvasProfileSettings( id, ( IMappingApplicationModel )ApplicationModel, ( IMappingProject )CurrentProject ) );
                canvasProfileSettings = ( ( IStormSewerProject )CurrentProject ).CanvasProfileSettingsManager.CanvasProfileSettingsFor( id );

                //need to set default profile settings
                CanvasAnnotationDefinition[] defaultProfileElementAnnotationDefinitions = null;
                // A set delegate takes precedence over the action factory's default annotation
                // action.
                if ( EngineeringProfileDefaultAnnotationDefinitionsDelegate == null )
                {
                    StormSewerActionFactory ssActionFactory = DomainApplicationModel.GetActionFactory<StormSewerActionFactory>();
                    EngineeringProfileDefaultAnnotationDefinitionsAction action = ssActionFactory.GetEngineeringProfileDefaultAnnotationDefinitionsAction();
                    defaultProfileElementAnnotationDefinitions = action.Execute();
                }
                else
                {
                    defaultProfileElementAnnotationDefinitions = EngineeringProfileDefaultAnnotationDefinitionsDelegate();
                }


                canvasProfileSettings.SetDefaultAnnotationDefinitions( defaultProfileElementAnnotationDefinitions );
            }
            return canvasProfileSettings;
        }

        /// <summary>
        /// Returns the result of ValidateProfile for the profile's stationing data.
        /// </summary>
        public string IsValid()
        {
            int elementID = ProfileElementListViewEditorModel.ElementId;
            IField stationDataField = CurrentProject.DomainDataSet.ProfileManager.SelectionSetField( "StationingData" );

            //The manager's elementID is the elementID of the profile, which may not be in the same order as the fields, so select by elementId
            ICollectionFieldListManager sdManager = ( ICollectionFieldListManager )( stationDataField.GetValue( elementID ) );

            return ProfileStationDataLibrary.ValidateProfile( sdManager, CurrentProject.DomainDataSet );
        }

        #endregion Public Methods

        #region Protected Readonly Properties

        protected override IPropertyGridEditorModel NewPropertyGridEditorModel
        {
            get
            {
                // Each read builds a new property grid model for the element at the list's current
                // position, with a fresh form model.
                return ( ( StormSewerEditorModelFactory )( ( GraphicalApplicationModel )DomainApplicationModel ).EditorModelFactory ).NewProfileElementPropertyEditorModel(this.ProfileElementListViewEditorModel.ElementIdAt( ProfileElementListViewEditorModel.Position ), ParentFormUIModel.StormSewerEditorFormModelFactory.NewProfileElementEditorFormModel());
            }
        }

        /// <summary>
        /// The setter replaces the stored waypoints through ResetProfileWaypoints rather than
        /// assigning the list.
        /// </summary>
        protected override ElementIDList ProfileWaypointsCollection
        {
            get
            {
                return ProfileSettingsElement.ProfileWaypoints;
            }
            set
            {
                ProfileSettingsElement.ResetProfileWaypoints( value );
            }
        }

        /// <summary>
        /// Resolves the selection set at the current list position and then gets or creates its
        /// settings element, so even a read can add a settings element to storage.
        /// </summary>
        protected ProfileSettingsElement ProfileSettingsElement
        {
            get
            {
                ISelectionSet selectionSet = ProfileElementListViewEditorModel.GetProfileSelectionSetAtCurrentPosition();
                return ProfileElementListViewEditorModel.GetProfileSettingsElement( selectionSet.Id );
            }
        }

        public StormSewerParentFormUIModelBase ParentFormUIModel
        {
            get
            {
                // Assumes the parent form UI model passed to the base is a storm sewer one.
                return ( StormSewerParentFormUIModelBase )m_graphicalParentFormUIModel;
            }
        }

        #endregion Protected Readonly Properties

        #region Protected Methods

        protected override IListViewEditorModel NewProfileListViewEditorModel()
        {
            // Created through the storm sewer editor model factory.
            return ( ( StormSewerEditorModelFactory )( ( GraphicalApplicationModel )ApplicationModel ).EditorModelFactory ).NewProfileElementListViewEditorModel();
        }

        protected override ElementIDList GetCurrentProfileIDsCollection()
        {
            // The active selection editor model must be a ProfileElementEditorModel; the ids are
            // read from the table editor model behind its SelectionSetElementIDs field.
            ProfileElementEditorModel profileElementModel = ( GetActiveSelectionEditorModel() as ProfileElementEditorModel );
            HmIDCollectionDomainFieldDefinition hmIDDefinition = ( HmIDCollectionDomainFieldDefinition )profileElementModel.FieldDefinitionNamed( "SelectionSetElementIDs" );
            return ( ( HmIDCollectionReadOnlyTableEditorModelBase )hmIDDefinition.Value ).HmIDCollection;
        }

        protected override void UpdateProfileSelectionSetFieldDefinition( ElementIDList ids )
        {
            ProfileElementEditorModel profileElementModel = ( ProfileElementEditorModel )GetActiveSelectionEditorModel();
            // The new ids are passed to the active profile model, which updates its selection set.
            profileElementModel.UpdateProfile( ids );
        }

        #endregion Protected Methods
    }
}
