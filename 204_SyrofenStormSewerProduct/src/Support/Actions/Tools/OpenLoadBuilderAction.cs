/*
 * Runs the load builder tool against the current project's domain data. License feature tracking
 * is started inside the try and stopped in the finally. ContextManager.Context is set to the load
 * builder mark and reset by the form's closed handler. When no data set was supplied, a standard
 * one is created for this run only and disposed afterwards. If the model has no manholes, wet
 * wells, pressure junctions or property connections, the action only warns. Otherwise it opens the
 * load builder form, then announces an alternatives change and marks the project dirty.
 */
using System;

using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Forms;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Calculations.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Drawing.Domain;
using Syrofen.LoadBuilder.StormSewer.Forms;
using Syrofen.LoadBuilder.StormSewer.Application;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
    public class OpenLoadBuilderAction : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        /// <summary>
        /// A null data set is allowed; ExecuteImpl then creates and disposes its own on each run.
        /// </summary>
        public OpenLoadBuilderAction(IQueryGraphicalApplicationState queryApplicationState, IDataSet dataSet) 
            : base("OpenLoadBuilderAction", queryApplicationState)
        {
            DataSet = dataSet;
        }

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            // Set to true when the body completes on either the warning path or the load builder
            // path, and false if any exception is caught.
            bool goodData = false;
            // Records whether the data set was created here, so the finally block disposes only
            // that one and leaves a supplied data set alone.
            bool justCreatedDataSet = false;

            IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            try
            {
                if (DataSet == null)
                {
                    justCreatedDataSet = true;
                    // The data tools type is registered before the standard data set is
                    // constructed.
                    LoadBuilderLibrary.SetDataToolsType(typeof(StandardDataTools));
                    DataSet = new StandardDataSet();
                }
                applicationModel.LicensedFeatureSet.StartFeatureTracking(project, FeatureTrackingGUIDs.ToolsLoadBuilder);
                ContextManager.Context = FeatureTrackingGUIDs.ToolsLoadBuilder;

                IDomainDataSet domainDataSet = project.DomainDataSet;

                // The warning appears only when all four managers are empty; one element of any of
                // these kinds is enough to open the load builder.
                if (domainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Count == 0 &&
                    domainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).Count == 0 &&
                    domainDataSet.DomainElementManager((int)DomainElementType.PressureJunctionElementManager).Count == 0 &&
                    domainDataSet.DomainElementManager((int)DomainElementType.PropertyConnectionElementManager).Count == 0)
                {
                    MessageBoxLibrary.ShowWarning(applicationModel.UserInterface.OwnerWindow, 
                        TextManager.Current["zendadex.info.NoManhoesWetWellsOrJunctionsInModel"],
                        applicationModel.Description.Label);
                }
                else
                {
                    LoadBuilderSewerParentFormModel parentModel = new LoadBuilderSewerParentFormModel(applicationModel);
                    LoadBuilderSewerParentForm parentForm = new LoadBuilderSewerParentForm(parentModel);

                    // The input context ties the project's domain data to the load builder data
                    // set and the scenario event channel.
                    InputDataContext inputDataContext = new InputDataContext(domainDataSet, DataSet, false, applicationModel, applicationModel.ScenarioEventChannel);

                    inputDataContext.SetDemandDomainElementTypeIDs(new HmIDCollection(new int[] { 1, 12, 13 }),
                                new HmIDCollection(new int[] { 3, 14 }));

                    inputDataContext.SetPropertyConnectionDomainElementTypeIDs(810,
                                       new HmIDCollection(new int[] { 3, 4 }), 
                                       new HmIDCollection(new int[] { 2, 1, 15, 9, 800 }));

                    // When the form closes, drawing is synchronized only if the input context
                    // reports it should, and the context set above is then reset.
                    parentForm.FormClosed += delegate(object sender, System.Windows.Forms.FormClosedEventArgs e)
                    {
                        if (inputDataContext.ShouldSynchronizeDrawing)
                        {
                            applicationModel.GetActionFactory<Syrofen.Drawing.Control.Support.Actions.GraphicalActionFactory>().GetSynchronizeDrawingAction(
                                new ProgressIndicatorForm(false, applicationModel.UserInterface.OwnerWindow)).Execute();
                        }

                        ContextManager.ResetContext();

                    };
                    parentForm.OpenLoadBuilder(inputDataContext, applicationModel.UserInterface.OwnerWindow);

                    // The form is disposed as soon as OpenLoadBuilder returns.
                    parentForm.Dispose();
                    parentModel = null;
                    parentForm = null;

                    // After every completed load builder session, an alternatives change with an
                    // empty list is sent and the project is marked dirty, whether or not anything
                    // was edited.
                    applicationModel.ScenarioEventChannel.NotifyAlternativesChanged(
                                        this, domainDataSet.ScenarioManager.ActiveScenarioID, new System.Collections.ArrayList());
                    ((ProjectBase)project).MakeDirty();
                }

                goodData = true;
            }
            catch (System.Exception e)
            {
                goodData = false;
            }
            finally
            {
                // A data set created by this run is disposed and cleared, so the next run starts
                // from null and creates a fresh one; a supplied data set is kept.
                if (justCreatedDataSet)
                {
                    DataSet.Dispose();
                    DataSet = null;
                }
                // Stops feature tracking on every exit path, pairing with the start above.
                applicationModel.LicensedFeatureSet.StopFeatureTracking(project, FeatureTrackingGUIDs.ToolsLoadBuilder);
            }
            return goodData;
        }
        private IDataSet DataSet
        {
            get;
            set;
        }
    }
}
