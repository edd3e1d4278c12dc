using Syrofen.Mapping.Support;
using Syrofen.Domain;
using Syrofen.Drawing.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;

using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Syrofen.Drawing.Control.Application
{
    /// <summary>
    /// Shared logic for profile panels: highlighting the current profile in the drawing, and
    /// checking and repairing it against the network.
    /// </summary>
    public abstract class ProfileUserControlModelBase : SyrofenDockingUserControlModel
    {
        protected GraphicalParentFormUIModelBase m_graphicalParentFormUIModel;

        protected IListViewEditorModel m_profileListViewEditorModel = null;
        protected bool m_boolSupportsEngineeringProfiles = false;
        protected bool m_highlighted = false;

        /// <summary>
        /// Alpha applied to the after-draw colour so the highlight is partly transparent over the
        /// drawing.
        /// </summary>
        protected const byte DefaultAfterDrawAlpha = 192;

        /// <summary>
        /// Highlights are drawn on and removed from this one layer, so clearing it removes only the
        /// profile highlight.
        /// </summary>
        private const int ProfileDrawingLayer = 1006;

        protected abstract IPropertyGridEditorModel NewPropertyGridEditorModel
        {
            get;
        }

        protected abstract HmIDCollection ProfileWaypointsCollection
        {
            get;
            set;
        }

        protected abstract void UpdateProfileSelectionSetFieldDefinition(Syrofen.Support.Support.HmIDCollection ids);

        protected abstract HmIDCollection GetCurrentProfileIDsCollection();

        protected abstract IListViewEditorModel NewProfileListViewEditorModel();

        protected ProfileUserControlModelBase(IParentFormUIModel parentFormUIModel)
            : base("ProfileUserControlModelBase", (IDomainApplicationModel)parentFormUIModel.ApplicationModel)
        {
            m_graphicalParentFormUIModel = (GraphicalParentFormUIModelBase)parentFormUIModel;
        }

        public IFeatureManager FeatureManager
        {
            get { return m_graphicalParentFormUIModel.LayoutController.FeatureManager; }
        }

        public Syrofen.Framework.Application.IDomainProject CurrentProject
        {
            get { return (Syrofen.Framework.Application.IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject; }
        }

        public bool SupportsEngineeringProfiles
        {
            get
            {
                return m_boolSupportsEngineeringProfiles;
            }
            set
            {
                m_boolSupportsEngineeringProfiles = value;
            }
        }

        public Syrofen.Framework.Application.ScenarioAnimationOptionsControlModel ScenarioAnimationOptionsControlModel
        {
            get { return (Syrofen.Framework.Application.ScenarioAnimationOptionsControlModel)GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewScenarioAnimationOptionsControlModel(); }
        }

        public object OwnerWindow
        {
            get { return ApplicationModel.UserInterface.OwnerWindow; }
        }

        public override Syrofen.Framework.Adapting.IPropertyGridEditorModel GetActiveSelectionEditorModel()
        {
            // A new property editor is built on every call, and only when a row is selected.
            if (ListViewEditorModel.Count > 0 && ListViewEditorModel.Position > -1) return NewPropertyGridEditorModel;
            return null;
        }

        /// <summary>
        /// Project events are ignored here.
        /// </summary>
        public override void HandleProjectChanged(Syrofen.Framework.Application.ProjectEventArgs e)
        {
            return;
        }

        public override void HandleProjectClosed(Syrofen.Framework.Application.ProjectEventArgs e)
        {
            return;
        }

        public override void HandleProjectOpened(Syrofen.Framework.Application.ProjectEventArgs e)
        {
            return;
        }

        public void HighlightProfileSelection()
        {
            // A negative position means no row is selected, so there is nothing to highlight.
            if (ListViewEditorModel.Position < 0) return;
            HmIDCollection profileIdCollection = GetCurrentProfileIDsCollection();

            Syrofen.Support.Support.DrawingColor profileHighlightColor =
                ((IGraphicalGlobalUserOptions)DomainApplicationModel.UserOptions).AfterDrawDefaultColor;

            // Only the alpha of the user's after-draw colour is changed; its RGB is kept.
            profileHighlightColor.Alpha = DefaultAfterDrawAlpha;

            AfterDrawHelper.AfterDrawElementsInDrawing(CurrentProject, FeatureManager, profileIdCollection,
                ProfileDrawingLayer,
                    profileHighlightColor);

            // Remembers the highlight so ValidateProfileSelection can redraw it after a repair.
            m_highlighted = true;
        }

        public void ClearProfileHighlight()
        {
            FeatureManager.RemoveAfterDraw(CurrentProject, ProfileDrawingLayer);
            m_highlighted = false;
        }

        /// <summary>
        /// Returns true if the current profile is valid, or was repaired with the user's consent;
        /// false if nothing is selected, the user declines, or the repair fails.
        /// </summary>
        public bool ValidateProfileSelection()
        {
            if (ListViewEditorModel.Position == -1) return false;

            HmIDCollection profileIdCollection = GetCurrentProfileIDsCollection();
            HmIDCollection validProfileIds = ValidateIds(profileIdCollection);

            // An empty profile or any dropped ID counts as broken. Because ValidateIds also drops
            // IDs that are not connected, a profile with all its elements present can still be
            // flagged.
            if (profileIdCollection.Count == 0 || validProfileIds.Count < profileIdCollection.Count)
            {
                DialogResult dr = MessageBox.Show(TextManager.Current["BrokenProfileRepair_Message"],
                        TextManager.Current["BrokenProfileRepair_Caption"], MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1);
                if (dr == DialogResult.Yes)
                {
                    //filter out the broken elements in the profileWayPoints collection
                    HmIDCollection validProfileWaypoints = new HmIDCollection(ProfileWaypointsCollection.Count);
                    // Waypoints are kept in their original order, minus any that did not survive
                    // validation.
                    foreach (int id in ProfileWaypointsCollection)
                        if (validProfileIds.Contains(id)) validProfileWaypoints.Add(id);

                    validProfileIds = RepairBrokenProfile(validProfileIds,
                        validProfileWaypoints);
                    // An empty result means no path could be rebuilt; the stored profile is left
                    // unchanged in that case.
                    if (validProfileIds.Count > 0)
                    {
                        UpdateProfileSelectionSetFieldDefinition(validProfileIds);
                        // The IDs are written before the waypoints, and both setters act on the
                        // row at the current position.
                        ProfileWaypointsCollection = validProfileWaypoints;
                    }
                    else // the profile could not be repaired for some reason.
                    {
                        MessageBox.Show((IWin32Window)this.OwnerWindow,
                            TextManager.Current["ProfileCouldnotBeFixed_Message"],
                            TextManager.Current["ProfileCouldnotBeFixed_Caption"],
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                else
                    return false;
            }

            // If the profile was highlighted, draw it again so the highlight shows the repaired
            // IDs.
            if (m_highlighted)
            {
                HighlightProfileSelection();
            }

            return true;
        }

        protected IDomainDataSet CurrentDomainDataSet
        {
            get { return CurrentProject.DomainDataSet; }
        }

        protected GraphicalParentFormModelBase GraphicalParentFormModel
        {
            get { return (GraphicalParentFormModelBase)m_graphicalParentFormUIModel.SyrofenParentFormModel; }
        }

        protected IListViewEditorModel ListViewEditorModel
        {
            get
            {
                // Created on first use through the subclass factory, so the list type depends on
                // the subclass.
                if (m_profileListViewEditorModel == null)
                {
                    m_profileListViewEditorModel = NewProfileListViewEditorModel();
                }
                return m_profileListViewEditorModel;
            }
        }

        /// <summary>
        /// This function updates the waypoints and Ids for a profile if elements referenced by the profile have been deleted.
        /// </summary>
        /// <param name="validIds">The old Ids for the profile (some might be invalid)</param>
        /// <param name="validProfileWaypoints">The profile waypoints (some might be invalid) from the orginal profile.</param>
        /// <returns>The repaired profile as a profile Ids</returns>
        private HmIDCollection RepairBrokenProfile(HmIDCollection validIds, HmIDCollection validProfileWaypoints)
        {
            //if the profile has waypoints associate with it then there is our first case
            if (validProfileWaypoints.Count >= 2) validIds = ReconnectBrokenWaypoints(validProfileWaypoints);
            else //we do not have any waypoints that are valid so we need to choose an appropriate replacement for just the start and stop elements.
                if (validIds.Count > 0)
                {
                    // Uses the first topology alternative to look up link end nodes.
                    int alternativeId = CurrentDomainDataSet.AlternativeManager("HMIDataSetTopology").Elements()[0].Id;
                    int startId = validIds[0];
                    int stopId = validIds[validIds.Count - 1];

                    //if the profile was a node then we should use this node as the start, as a link we have to get the start node which is not the first
                    if (!IsNode(validIds[0]))
                    {
                        // For a link, the repair starts from the link's start node.
                        startId = (int)CurrentDomainDataSet.AlternativeManager("HMIDataSetTopology").AlternativeField("HMITopologyStartNodeID",
                            CurrentDomainDataSet.DomainElementTypeID(validIds[0]), alternativeId).GetValue(validIds[0]);
                    }

                    //if the profile stop element was a node then we should use this node, as a link we have to get the stop node which is not the last one.
                    if (!IsNode(validIds[validIds.Count - 1]))
                    {
                        stopId = (int)CurrentDomainDataSet.AlternativeManager("HMIDataSetTopology").AlternativeField("HMITopologyStopNodeID",
                            CurrentDomainDataSet.DomainElementTypeID(validIds[validIds.Count - 1]), alternativeId).GetValue(validIds[validIds.Count - 1]);
                    }
                    // using startId and stopId repair the profile
                    validIds = ReconnectBrokenWaypoints(new HmIDCollection(new int[] { startId, stopId }));
                }

            //finally an else case the two waypoints from a stale profile might not be valid anymore
            //in this case the fix is to return a valid empty HmIDCollection, which by convention means delete the profile there are no waypoints.
            return validIds;
        }


        /// <summary>
        /// This function re-builds the profile waypoints (fixes a stale profile that has waypoints that are no longer valid)
        /// </summary>
        /// <param name="profileWaypoints">The existing profile waypoints (their Ids) specified by the user</param>
        /// <returns>The profileIds that make in the profileWaypoints valid in the network</returns>
        private HmIDCollection ReconnectBrokenWaypoints(HmIDCollection profileWaypoints)
        {
            IProfileShortestPathHelper profileShortestPathHelp =
                GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewProfileShortestPathHelper();

            HmIDCollection revisedProfile = new HmIDCollection();
            int[] profileToKeep = null;
            int newWayPoint = -1;
            // Queries each consecutive pair of waypoints. After the first segment, the leading ID
            // of each result is dropped because it repeats the end of the path so far. Fewer than
            // two waypoints gives an empty result.
            for (int i = 0; i < profileWaypoints.Count - 1; i++)
            {
                int[] waypoints = new int[]{profileWaypoints[i], profileWaypoints[i + 1]};
                HmIDCollection interimProfile = profileShortestPathHelp.RunShortestPathQuery(waypoints);
                if (interimProfile.Count == 0) //if we could not connect the profile then return nothing
                {
                    // Stops at the first gap and returns an empty result, so the profile is
                    // reported as not repairable.
                    return new HmIDCollection();
                }
                else
                {
                    if (i != 0) interimProfile.RemoveAt(0);
                    revisedProfile.AddRange(interimProfile);
                    // While the path has no repeated IDs, its prefix up to waypoint i is saved as
                    // the point to fall back to.
                    if (!HasDuplicateValues(revisedProfile))
                    {
                        newWayPoint = profileWaypoints[i];
                        profileToKeep = new int[revisedProfile.IndexOf(newWayPoint) + 1];
                        revisedProfile.CopyTo(profileToKeep, 0, 0, profileToKeep.Length);
                    }
                    else
                    {
                        // When the new segment loops back over earlier IDs, the path is cut back
                        // to that prefix and re-run straight to the next waypoint. This assumes an
                        // earlier step saved a prefix; if the first segment already repeats,
                        // profileToKeep is still null.
                        revisedProfile = new HmIDCollection(profileToKeep);
                        waypoints = new int[] { newWayPoint, profileWaypoints[i + 1] }; ;
                        interimProfile = profileShortestPathHelp.RunShortestPathQuery(waypoints);
                        if (interimProfile.Count == 0) //if we could not connect the profile then return nothing
                        {
                            return new HmIDCollection();
                        }
                        else
                        {
                            if (i != 0) interimProfile.RemoveAt(0);
                            revisedProfile.AddRange(interimProfile);
                        }
                    }
                }
            }
            return revisedProfile;
        }

        /// <summary>
        /// This function checks the HmIDCollection for element Ids.
        /// </summary>
        /// <param name="ids">A Collection Ids to check for validity</param>
        /// <returns>A collection of the valid ids (elements still exist and if there is more than one they are connected)</returns>
        private HmIDCollection ValidateIds(HmIDCollection ids)
        {
            HmIDCollection validElements = new HmIDCollection();

            // Zero means there is no previous element, so the first ID is only checked for
            // existence.
            int previousElementId = 0;

            //check that each of the 'n' elements are valid and then validate that the i'th element is connected to the i-1 'th' one
            foreach (int elementId in ids)
            {
                if (ValidateId(elementId, previousElementId)) validElements.Add(elementId);
                // The previous ID advances even when the current one was rejected, so each element
                // is always compared with its raw predecessor.
                previousElementId = elementId;
            }

            return validElements;
        }

        /// <summary>
        /// Validates that the passed ID is valid in the network (element exists) and is connected to the previousElementId passed in.
        /// </summary>
        /// <param name="elementId">The element Id to check</param>
        /// <param name="previousElementId">The previous element Id to check.</param>
        /// <returns><code>true</code> if the elementId is valid, <code>false</code> otherwise.</returns>
        private bool ValidateId(int elementId, int previousElementId)
        {
            //ids below 1 are not valid.
            if (elementId < 1) return false;

            //if the elementId does not exist in the network return false (the Id is not valid).
            if (!CurrentDomainDataSet.Exists(elementId)) return false;



            //now check two consecutive Ids to see if they are valid represntations of a network, i.e. they topologically make sense as a waypoint collection.
            if (previousElementId > 0 && CurrentDomainDataSet.Exists(previousElementId))
            {
                int elementIdDomainTypeId = CurrentDomainDataSet.DomainElementTypeID(elementId);
                int previousElementIdDomainTypeId = CurrentDomainDataSet.DomainElementTypeID(previousElementId);

                DomainElementShapeType currentElementShapeType =
                    CurrentDomainDataSet.DomainDataSetType().DomainElementType(elementIdDomainTypeId).DomainElementShapeType();
                DomainElementShapeType previousElementShapeType =
                    CurrentDomainDataSet.DomainDataSetType().DomainElementType(previousElementIdDomainTypeId).DomainElementShapeType();

                //links always have to connect to nodes
                if (IsLinkShape(currentElementShapeType) && IsLinkShape(previousElementShapeType))
                {
                    return false;
                }
                else if (IsNodeShape(currentElementShapeType) && IsNodeShape(previousElementShapeType))
                {
                    //nodes only connect to nodes via boundary elements and junction nodes
                    if (previousElementIdDomainTypeId == 5
                        || previousElementIdDomainTypeId == 800)
                    {
                        IField boundaryType = CurrentDomainDataSet.DomainElementManager(previousElementIdDomainTypeId).DomainElementField("BoundaryConditionType", "BoundaryCondition");
                        IField boundaryValueElementID = CurrentDomainDataSet.DomainElementManager(previousElementIdDomainTypeId).DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
                        int currentNodeBoundaryType = (int)boundaryType.GetValue(previousElementId);
                        if (currentNodeBoundaryType == 4)
                        {
                            int nodeId = 0;
                            object value = boundaryValueElementID.GetValue(previousElementId);
                            // A null or non-int boundary value leaves nodeId at 0, which fails the
                            // check.
                            if (value != null && value is int) nodeId = (int)value;
                            if (nodeId > 0 && nodeId == elementId) return true;
                        }
                    }
                    //we can not connect these two nodes.
                    return false;
                }
            }

            //otherwise we made it to the bottom return true
            return true;
        }

        private bool IsNodeShape(DomainElementShapeType shapeType)
        {
            return shapeType == DomainElementShapeType.PointUndirected || shapeType == DomainElementShapeType.Point;
        }

        private bool IsLinkShape(DomainElementShapeType shapeType)
        {
            return shapeType == DomainElementShapeType.Polyline;
        }


        /// <summary>
        /// Checks for repeated IDs with a linear scan, so the cost grows with the square of the
        /// count; fine for profile-sized paths.
        /// </summary>
        private bool HasDuplicateValues(HmIDCollection ahmIDCollection)
        {
            int[] arr = new int[ahmIDCollection.Count];
            ahmIDCollection.CopyTo(arr);
            int[] rka = new int[arr.Length];

            for (int i = 0; i < arr.Length; i++)
            {
                if (Array.IndexOf(rka, arr[i], 0, i) >= 0) return true;
                rka[i] = arr[i];
            }

            return false;
        }

        /// <summary>
        /// Unlike IsNodeShape, this looks up the element's type itself, so the ID must exist in the
        /// data set.
        /// </summary>
        private bool IsNode(int id)
        {
            int elementTypeId = CurrentDomainDataSet.DomainElementTypeID(id);
            switch (CurrentDomainDataSet.DomainDataSetType().DomainElementType(elementTypeId).DomainElementShapeType())
            {
                case DomainElementShapeType.Point:
                    return true;
                case DomainElementShapeType.PointUndirected:
                    return true;
                default:
                    return false;
            }
        }

    }
}
