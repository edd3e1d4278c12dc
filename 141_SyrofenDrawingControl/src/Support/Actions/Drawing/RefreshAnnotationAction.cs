/*
 * Refreshes the drawing's annotation for the current project. It records a feature-tracking mark
 * first, then leaves early when no project is open or when the parent form has not finished lazy
 * initialization outside unit tests. Otherwise it shows a wait animation and a wait cursor,
 * refreshes contours for the scenarios in use, and redraws the layout. A finally block restores
 * the cursor and the earlier animation setting.
 */
using System.Linq;
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Support.Actions;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

using Syrofen.Framework.Application;
using ResourceManager = Syrofen.Support.Support.GraphicResourceManager;

namespace Syrofen.Drawing.Control.Support.Actions.Drawing
{
    /// <summary>
    /// Encapsulates the action of refreshing annotation in the drawing.
    /// </summary>
    public class RefreshAnnotationAction : UIActionBase<bool, IQueryGraphicalApplicationState>
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of a RefreshAnnotationAction that derives from <see cref="UIActionBase{TResult, TQueryModel}"/>
        /// </summary>
        /// <param name="queryApplicationState">Interface used to query the application state.</param>
        public RefreshAnnotationAction(IQueryGraphicalApplicationState queryApplicationState)
            : base("RefreshAnnotationAction",
                queryApplicationState,
                TextManager.Current["ViewRefreshDrawing"],
                TextManager.Current["ViewRefreshDrawing"],
                (Icon) ResourceManager.Current["refresh"])
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Executes action to refresh annotation in the drawing.
        /// </summary>
        /// <param name="queryApplicationState">Interface used to query the application state.</param>
        /// <returns>Value indicating whether this action's underlying implementation was executed.</returns>
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            IApplicationModel hammerAppModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // The mark is recorded before the project checks, so it is counted even when nothing
            // is refreshed.
            hammerAppModel.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

            //Do not perform on no project
            if (project == null || !project.IsOpen)
                return true;

            IGraphicalUIAdapter uiAdapter = queryApplicationState.QueryUIAdapter<IGraphicalUIAdapter>();
            IParentFormHelper parentFormHelper = uiAdapter.QueryParentFormHelper<IParentFormHelper>();

            // Before lazy initialization the refresh is skipped, but under a unit test it goes
            // ahead anyway.
            if (!parentFormHelper.IsLazyInitializationDone &&
                !TestUnitPermission.IsTestUnitRunning())
                return true;

            // The previous setting is saved so the finally block can put it back after forcing
            // animation on.
            var shouldAnimate = AnimationFormManager.Current.ShouldAnimate;
            if (!TestUnitPermission.IsTestUnitRunning())
            {
                AnimationFormManager.Current.ShouldAnimate = true;
                AnimationFormManager.Current.StartAnimation(TextManager.Current["PleaseWait"], hammerAppModel.UserInterface.OwnerWindow);
            }

            // The try/finally resets the cursor and stops the animation even if a refresh throws.
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();
                int[] scenarioIds;
                // These scenario ids limit the contour refresh to scenarios currently in use.
                featureManager.GetScenariosInUse(project, out scenarioIds);

                // This is checked again because the unit-test path can reach here before lazy
                // initialization, and the contour model may still be null afterwards.
                if (parentFormHelper.IsLazyInitializationDone)
                {
                    if (parentFormHelper.ContourUserControlModel != null)
                        parentFormHelper.ContourUserControlModel.RefreshAllContours(false, scenarioIds);
                }

                LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();

                // The whole drawing is redrawn whether or not contours were refreshed.
                layoutController.RefreshDrawing();
            }
            finally
            {
                Cursor.Current = Cursors.Default;

                // This mirrors the start condition, so a unit-test run, which never started the
                // animation, does not stop it.
                if (!TestUnitPermission.IsTestUnitRunning())
                {
                    AnimationFormManager.Current.StopAnimation();
                    AnimationFormManager.Current.ShouldAnimate = shouldAnimate;
                }
            }

            // The result is true on every path, including the early exits, so it does not show
            // whether a refresh happened.
            return true;
        }

        protected override Guid FeatureTrackingMark
        {
            get
            {
                // This id is the value recorded through FeatureTrackingMark at the start of
                // ExecuteImpl.
                return FeatureTrackingGUIDs.ViewRefreshDrawing;
            }
        }

        #endregion
    }
}
