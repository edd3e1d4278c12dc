/*
 * Extends the profile list model so each profile has a companion ProfileAttributeElement, held in
 * the project's ProfileAttributeElementManager. Adding a profile creates its attribute element at
 * once. Deleting one runs a cleanup of attribute elements whose profile is gone. Updates and
 * profile-modified events rebuild each affected element's dictionary of selected element ids and
 * type ids. GetProfileAttributeElement is the lookup shared by these paths, and it creates a
 * missing attribute element on demand.
 */
using System;
using System.Linq;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
    public class ProfileAttributeListViewEditorModel : ProfileListViewEditorModel
    {
        public ProfileAttributeListViewEditorModel(FieldDelegate fielddelegate, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IProjectEventChannel projecteventchannel, IApplicationModel applicationModel, IFeatureManager afeaturemanager)
            : base(fielddelegate, amanager, anpm, achannel, aundomanager, projecteventchannel, applicationModel, afeaturemanager)
        {
        }

        public override int AddProfile()
        {
            // The base AddNew creates the profile; the returned position is then used as an index
            // into the manager's element list to fetch the new selection set.
            int position = AddNew();

            ISelectionSet profile = (ISelectionSet)m_manager.Elements()[position];

            // The attribute element is keyed by the profile's id, which is what
            // GetProfileAttributeElement compares when it looks elements up later.
            ProfileAttributeElement profileAtt = new ProfileAttributeElement(profile.Id,
                ProfileAttributeManager, profile, m_manager.DomainDataSet);

            ProfileAttributeManager.Add(profileAtt);

            return position;
        }

        /// <summary>
        /// Called once the profile at the given list index has been removed; deletes the
        /// attribute elements whose profile no longer exists.
        /// </summary>
        public override void DeleteProfile(int selectedIndex)
        {
            // The index is not used here; Cleanup works over the attribute manager as a whole.
            ProfileAttributeManager.Cleanup();
        }

        public override void UpdateProfile()
        {
            // The profile is resolved by the id at the current list position, so Position must
            // point at a valid row.
            ISelectionSet profile = (ISelectionSet)m_manager.Element(this.ElementIdAt(this.Position));
            ProfileAttributeElement profileAtt = GetProfileAttributeElement(profile.Id);
            profileAtt.InitializeSelectedElementIDsElementTypeIDsDictionary();
        }

        public ISelectionSet GetProfileSelectionSetAtCurrentPosition()
        {
            return (ISelectionSet)m_manager.Element(this.ElementIdAt(this.Position));
        }

        public ProfileAttributeElement GetProfileAttributeElement(int aelementId)
        {
            ProfileAttributeElement profileAttributeElement = null;

            // Linear scan that compares each attribute element's profile id, so its cost grows
            // with the number of profiles.
            for (int index = 0; index < ProfileAttributeManager.Count; ++index)
            {
                profileAttributeElement = (ProfileAttributeElement)ProfileAttributeManager.ElementAt(index);

                if (profileAttributeElement.ProfileSelectionSetElement.Id == aelementId)
                {
                    return profileAttributeElement;
                }
            }

            // When nothing matches, an attribute element is created and registered for this id, so
            // the next call for the same id finds it instead of creating another.
            ProfileAttributeElement profileAtt = new ProfileAttributeElement(aelementId,
                ProfileAttributeManager, (ISelectionSet)m_manager.Element(aelementId), m_manager.DomainDataSet);

            int position = ProfileAttributeManager.Add(profileAtt);

            return ProfileAttributeManager.ElementAt(position) as ProfileAttributeElement;
        }

        protected override void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e)
        {
            if (e.ElementTypeID == (int)ModelingElementType.Profile)
            {
                switch (e.ElementChangeType)
                {
                    // Only modifications are handled here, and the method returns without calling
                    // the base handler for them; other change types and other element types fall
                    // through to the base.
                    case ElementChangeType.ElementsModified:
                        // When the list is empty nothing is rebuilt; otherwise each modified id
                        // has its dictionary rebuilt, and the lookup creates attribute elements
                        // for any ids that lacked one.
                        if (Count > 0)
                        {
                            for (int i = 0; i < e.ElementIds.Count; i++)
                            {
                                ProfileAttributeElement profileAtt = GetProfileAttributeElement(e.ElementIds[i]);

                                if (profileAtt != null)
                                {
                                    profileAtt.InitializeSelectedElementIDsElementTypeIDsDictionary();
                                }
                            }
                        }
                        return;
                }
            }

            base.HandleElementsChanged(asender, e);
        }

        public ProfileAttributeElementManager ProfileAttributeManager
        {
            // Read from the current project on every access, so it follows project switches; the
            // cast throws if the project is not a DomainProjectBase.
            get { return ((DomainProjectBase)Project).ProfileAttributeElementManager; }
        }
    }
}
