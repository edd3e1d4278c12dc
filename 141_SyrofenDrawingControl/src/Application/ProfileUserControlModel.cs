/*
 * Profile user control model that edits profiles stored as selection sets. A
 * ProfileListViewEditorModel lists the profiles, and the SelectionSetElementIDs field holds each
 * profile's element ids. The base class drives highlighting, validation and repair through the
 * overrides here. It creates the list model lazily through NewProfileListViewEditorModel, and
 * fields are looked up through GetField against the current data set's profile manager.
 */
using Syrofen.Mapping.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Drawing.Control.Application
{
    public partial class ProfileUserControlModel : ProfileUserControlModelBase
    {
        /// <summary>
        /// Exposed for callers to set; nothing in this class assigns it.
        /// </summary>
        private ProfileElementEditorModel m_profileElementEditorModel = null;

        public ProfileUserControlModel(IParentFormUIModel parentFormUIModel)
            : base(parentFormUIModel)
        {
        }

        public ProfileListViewEditorModel ProfileListViewEditorModel
        {
            // Casts the lazily created base list model, so this property works only when
            // NewProfileListViewEditorModel returns a ProfileListViewEditorModel or a subtype of
            // it.
            get { return (ProfileListViewEditorModel)ListViewEditorModel; }
        }

        public ScenarioEventChannel ScenarioEventChannel
        {
            get { return DomainApplicationModel.ScenarioEventChannel; }
        }

        public DomainElementEventChannel DomainElementEventChannel
        {
            get { return DomainApplicationModel.DomainElementEventChannel; }
        }

        public SupportElementEventChannel SupportElementEventChannel
        {
            get { return DomainApplicationModel.SupportElementEventChannel; }
        }


        public ProfileElementEditorModel ProfileElementEditorModel
        {
            get { return m_profileElementEditorModel; }
            set { m_profileElementEditorModel = value; }
        }

        public void AddProfile()
        {
        }

        /// <summary>
        /// The new row is added and marked dirty before the id collection is written to
        /// SelectionSetElementIDs, and Commit then stores it.
        /// </summary>
        public void AddNewFromCollection(HmIDCollection ahmIdCollection)
        {
            ProfileListViewEditorModel.AddNew();
            ProfileListViewEditorModel.MakeDirty();
            IBindingFieldDefinition fieldDefinition =
                (IBindingFieldDefinition)ProfileListViewEditorModel.FieldDefinitionNamed("SelectionSetElementIDs");
            fieldDefinition.Value = ahmIdCollection;
            ProfileListViewEditorModel.Commit();
        }

        /// <summary>
        /// The elements of the profile at the list's current position.
        /// </summary>
        protected override HmIDCollection GetCurrentProfileIDsCollection()
        {
            // Reads the field at the list's current position; the base class calls this only after
            // checking that Position is not negative.
            return (HmIDCollection)((IBindingFieldDefinition)ProfileListViewEditorModel.FieldDefinitionNamed("SelectionSetElementIDs")).Value;
        }

        /// <summary>
        /// Removes all the given indices in a single call to the list model.
        /// </summary>
        public void RemoveSelectedProfile(IList alistofIndices)
        {
            ProfileListViewEditorModel.RemoveIndices(alistofIndices);
        }

        public void ViewProfile()
        {
            // Only raises a presentation-change notification; neither the list nor any profile is
            // modified.
            this.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this,
                ApplicationChangeType.PresentationChange);
        }

        public ProfileElementCreatorFormModel NewProfileElementCreatorFormModel()
        {
            return GraphicalParentFormModel.GraphicalEditorFormModelFactory.
                NewProfileElementCreatorFormModel(DomainApplicationModel, FeatureManager);
        }

        protected override IPropertyGridEditorModel NewPropertyGridEditorModel
        {
            get
            {
                // Builds a new editor model on every access, bound to the element id at the list's
                // current position. The base class reaches this only when the list has rows and a
                // position of 0 or more.
                return new ProfilePropertyEditorModel(this.ProfileListViewEditorModel.ElementId, new FieldDelegate(GetField),
                                                            ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ProfileManager,
                                                            DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                                             DomainApplicationModel.SupportElementEventChannel,
                                                   this.DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                                                   this.DomainApplicationModel.ProjectManager,
                                                   this.DomainApplicationModel
                                            );
            }
        }

        protected override HmIDCollection ProfileWaypointsCollection
        {
            get
            {
                // Both accessors find the profile attribute element for the selection set at the
                // list's current position, and both require the list model to be a
                // ProfileAttributeListViewEditorModel.
                ISelectionSet profile = ((ProfileAttributeListViewEditorModel)ListViewEditorModel).GetProfileSelectionSetAtCurrentPosition();
                return ((ProfileAttributeListViewEditorModel)ListViewEditorModel).GetProfileAttributeElement(profile.Id)
                    .ProfileWaypoints;
            }
            set
            {
                ISelectionSet profile = ((ProfileAttributeListViewEditorModel)ListViewEditorModel).GetProfileSelectionSetAtCurrentPosition();
                ProfileAttributeElement profileAttribute =
                    ((ProfileAttributeListViewEditorModel)ListViewEditorModel).GetProfileAttributeElement(profile.Id);
                // The base class sets this after a repair, passing waypoints filtered to the ids
                // that passed validation.
                profileAttribute.ResetProfileWaypoints(value);
            }
        }

        protected override IListViewEditorModel NewProfileListViewEditorModel()
        {
            ProfileListViewEditorModel model = new ProfileListViewEditorModel(new FieldDelegate(GetField), null,
                null, DomainApplicationModel.ModelingElementEventChannel, null,
                 DomainApplicationModel.ProjectManager, DomainApplicationModel, FeatureManager);
            return model;
        }

        protected IField GetField(string aname)
        {
            // Returns null when the current project has no data set.
            if (CurrentDomainDataSet == null) return null;
            IField field = CurrentDomainDataSet.ProfileManager.SelectionSetField(aname);
            return field;
        }

        protected override void UpdateProfileSelectionSetFieldDefinition(HmIDCollection ids)
        {
            // Reached from the base class's repair path after the user accepts the repair. The
            // repaired ids are written and committed through the active editor first, and only
            // then is the list model's UpdateProfile called.
            ProfileElementEditorModel profileElementEditorModel = (ProfileElementEditorModel)GetActiveSelectionEditorModel();
            IBindingFieldDefinition fieldDefinition =
                (IBindingFieldDefinition)profileElementEditorModel.FieldDefinitionNamed("SelectionSetElementIDs");
            fieldDefinition.Value = ids;
            profileElementEditorModel.Commit();
            ProfileListViewEditorModel.UpdateProfile();
        }
    }
}
