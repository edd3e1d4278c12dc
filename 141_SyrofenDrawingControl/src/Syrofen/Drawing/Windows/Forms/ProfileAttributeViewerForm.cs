/*
 * Hosts a profile attribute viewer inside the graph viewer window. The constructor hands every
 * argument but the last two to the base form and keeps those two as read-only properties. The
 * factory override supplies the profile control as the form's graph control.
 */
using Syrofen.Drawing.Control.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Mapping.Adapting;
using Syrofen.Drawing.Windows.Forms.Components;

namespace Syrofen.Drawing.Windows.Forms
{
    /// <summary>
    /// The profile window: the graph window over a profile's attribute viewer control.
    /// </summary>
    public class ProfileAttributeViewerForm : GraphViewerForm
    {
        /// <summary>
        /// Only isTempProfile and profileListViewEditorModel stay in this class. The base
        /// constructor runs first, so neither property is set while it runs.
        /// </summary>
        public ProfileAttributeViewerForm(ProfileAttributeViewerFormModelBase formmodel, ProfileAttributeElement element, ScenarioAnimationOptionsControlModel scenarioAnimationOptionsControlModel, bool enableAddButton, bool focusDataTable, bool loadOptionsForm, IScenarioEventChannel scenarioEventChannel, SupportElementEventChannel supportEventChannel, string helpId, bool isTempProfile, ProfileListViewEditorModel profileListViewEditorModel)
            : base(formmodel, element, scenarioAnimationOptionsControlModel, enableAddButton, focusDataTable, loadOptionsForm, scenarioEventChannel, supportEventChannel, helpId)
        {
            IsTempProfile = isTempProfile;
            ProfileListViewEditorModel = profileListViewEditorModel;
        }

        /// <summary>Whether the profile shown is a temporary one, not kept in the model.</summary>
        public bool IsTempProfile { get; private set; }

        public ProfileListViewEditorModel ProfileListViewEditorModel { get; private set; }

        /// <summary>
        /// A new ProfileAttributeViewerControl is made on each call; no instance is cached.
        /// </summary>
        protected override GraphViewerControl NewGraphViewerControl()
        {
            return new ProfileAttributeViewerControl();
        }
    }
}
