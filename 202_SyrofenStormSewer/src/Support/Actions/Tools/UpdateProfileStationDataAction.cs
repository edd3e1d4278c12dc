/*
 * Recomputes station data for engineering profiles. With a positive profile ID that exists in the
 * data set, it updates only that profile. Otherwise it updates every profile in the profile
 * manager; this includes the default of -1. In both cases it reads the element IDs stored in the
 * profile's selection set field. It passes them to a profile builder made by the storm sewer
 * editor form model factory, and the library call updates that profile's station data through the
 * builder.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.Support.Actions.Tools
{
    public class UpdateProfileStationDataAction : Framework.Support.Actions.ActionBase<bool, IQueryApplicationState>
    {
	    public UpdateProfileStationDataAction(IQueryApplicationState queryApplicationState) :
            base("UpdateProfileStationDataAction", queryApplicationState)
        {
            // -1 selects the path that updates all profiles.
            ProfileID = -1;
        }

        public UpdateProfileStationDataAction(IQueryApplicationState queryApplicationState,int id) :
            base("UpdateProfileStationDataAction", queryApplicationState)
        {
            // An ID that is zero, negative or missing from the data set also falls back to
            // updating every profile.
            ProfileID = id;
        }

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {    
            IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IDomainDataSet dataSet = project.DomainDataSet;

            if (ProfileID > 0 && dataSet.Exists(ProfileID))
            {
                // These casts require a GraphicalApplicationModel whose factory is a
                // StormSewerEditorFormModelFactory; any other type throws InvalidCastException.
                StormSewerEditorFormModelFactory factory = (StormSewerEditorFormModelFactory)((GraphicalApplicationModel)applicationModel).EditorFormModelFactory;
                IEngineeringProfileBuilder builder = factory.NewEngineeringProfileBuilder(project,
                   GetElementIds(applicationModel, ProfileID), ProfileID, false);

                ProfileStationDataLibrary.UpdateProfileStationData(ProfileID, dataSet, builder);
            }
            else
            {

                // Each profile is rebuilt from its own stored selection set, not from the current
                // selection.
                HmIDCollection ids = dataSet.ProfileManager.ElementIDs();
                IField selSetField = dataSet.ProfileManager.SelectionSetField("SelectionSetElementIDs");

                for (int i=0; i<ids.Count;i++)
                {
                    int id=ids[i];
                    // Reads the same selection set field that GetElementIds uses, with the loop's
                    // profile ID.
                    HmIDCollection idCollection = (HmIDCollection)selSetField.GetValue(id);

                    StormSewerEditorFormModelFactory factory = (StormSewerEditorFormModelFactory)((GraphicalApplicationModel)applicationModel).EditorFormModelFactory;
                    IEngineeringProfileBuilder builder = factory.NewEngineeringProfileBuilder(project,
                       idCollection, id, false);

                    // ids[i] equals id, so the builder and the update refer to the same profile.
                    ProfileStationDataLibrary.UpdateProfileStationData(ids[i], dataSet, builder);
                }
            }
            
            // Returns true on both paths; failures surface only as exceptions.
            return true;
        }

        /// <summary>
        /// Gets the Element Ids of the profile in the selection set field
        /// </summary>
        /// <param name="applicationModel"> IApplicationModel be passed in</param>
        private HmIDCollection GetElementIds(IDomainApplicationModel applicationModel, int id)
        {
            // Uses the project manager's current project; the as cast gives null when the project
            // is not an IDomainProject.
            IDomainProject project = applicationModel.ProjectManager.CurrentProject as IDomainProject;
            ISelectionSetManager profMgr = project.DomainDataSet.ProfileManager;
            IField selSetField = profMgr.SelectionSetField("SelectionSetElementIDs");
            return (HmIDCollection)selSetField.GetValue(id);
        }

        /// <summary>
        /// Set only by the constructors and read in ExecuteImpl.
        /// </summary>
        private int ProfileID { get; set; }
    }
}
