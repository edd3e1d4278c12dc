/*
 * Opens the model builder dialog for the current project and, if the dialog returns true, brings
 * the drawing back in line with the model. Feature-usage tracking is started before the dialog and
 * stopped in a finally block, so the stop runs even when the dialog throws. A true result resets
 * the undo history, synchronizes the drawing, refreshes annotation and then raises application and
 * scenario change notifications, in that order.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support.Actions;
using Syrofen.Mapping.Support;
using Syrofen.ModelBuilder.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Support.Actions
{
	/// <summary>
	/// Runs with the graphical application state and reports a bool result.
	/// </summary>
	public class ModelBuilderAction : UIActionBase<bool, IQueryGraphicalApplicationState>
	{
		#region Class Members

		/// <summary>
		/// Null when the single-argument constructor is used; it is passed unchanged to the dialog.
		/// </summary>
		ISyrofenArcGisHelper m_arcGisHelper;

		#endregion //Class Members

		#region Constructors

		/// <summary>
		/// Chains to the full constructor with no helper.
		/// </summary>
		public ModelBuilderAction(IQueryGraphicalApplicationState queryApplicationState)
			: this(queryApplicationState, null)
		{			
		}

		/// <summary>
		/// Both label arguments use the same text key, and the icon resource is cast to an Icon.
		/// </summary>
		public ModelBuilderAction(IQueryGraphicalApplicationState queryApplicationState, ISyrofenArcGisHelper arcGisHelper)
			: base("ModelBuilderAction", queryApplicationState, TextManager.Current["ToolsModelBuilder"], TextManager.Current["ToolsModelBuilder"], (System.Drawing.Icon)GraphicResourceManager.Current["modelbuilder"])
		{
			m_arcGisHelper = arcGisHelper;
		}

		#endregion //Constructors

		#region Protected Methods

		/// <summary>
		/// Returns true whenever it finishes, even when there is no project or the dialog is
		/// cancelled.
		/// </summary>
		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
			IMappingApplicationModel mappingApplicationModel = queryApplicationState.QueryApplicationModel<IMappingApplicationModel>();

			// With no project open, nothing runs and no tracking is started.
			if (domainProject != null)
			{
				// code supports FT
				try
				{
					mappingApplicationModel.LicensedFeatureSet.StartFeatureTracking(domainProject, FeatureTrackingGUIDs.ToolsModelbuilder);

					IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();
					// A missing feature manager is treated as not needing the manual DLL load.
					bool shouldManuallyLoadBentleyDlls = featureManager == null ? false : featureManager.ShouldManuallyLoadBentleyDlls;

					bool result = false;
					// The finally block restores the default cursor even if the dialog throws.
					System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
					try
					{
						DataExchangeForm modelBuilderLauncher = new DataExchangeForm();
						bool hasGeoDatabaseSupport = featureManager == null ? false : featureManager.HasGeoDatabaseSupport;
						result = modelBuilderLauncher.ShowDialog(mappingApplicationModel.UserInterface.OwnerWindow, domainProject, ArcGISHelper, mappingApplicationModel.SupportsPolygonElementTypes, shouldManuallyLoadBentleyDlls);
						// Copied before Dispose so the value is kept after the form is released.
						ControlsModified = modelBuilderLauncher.ControlsModified;
						modelBuilderLauncher.Dispose();
					}
					finally
					{
						System.Windows.Forms.Cursor.Current = Cursors.Default;
					}
									
					if (result)
					{
						// reset the project's undo manager so that any previous edits to the drawing cannot be undone and cause a synchronization discrepancy.
                        ResetUndoManager(domainProject, featureManager);

						// synchronize the drawing with the model
						GraphicalActionFactory actionFactory = mappingApplicationModel.GetActionFactory<GraphicalActionFactory>();
						// Synchronization runs before the annotation refresh, so annotation is
						// rebuilt from the synchronized drawing.
						actionFactory.GetSynchronizeDrawingAction(new ProgressIndicatorForm(true, mappingApplicationModel.UserInterface.OwnerWindow)).Execute();

						// update the annotation
						actionFactory.GetRefreshAnnotationAction().Execute();

						// Listeners are notified only after synchronization and refresh have
						// finished.
						mappingApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.Content);
						((IDomainApplicationModel)mappingApplicationModel).ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.DrawingNeedsSync, 0);
					}

				}
				finally
				{
					// gracefully cleanup after FT
					mappingApplicationModel.LicensedFeatureSet.StopFeatureTracking(domainProject, FeatureTrackingGUIDs.ToolsModelbuilder);
				}
			}
			
			return true;
		}

        /// <summary>
        /// Clears the project's undo history, then tells the feature manager that the reset
        /// happened.
        /// </summary>
        protected void ResetUndoManager(IDomainProject domainProject, IFeatureManager featureManager)
        {
            domainProject.UndoManager.Reset();
            featureManager.NotifyUndoManagerReset(domainProject);
        }

		#endregion // Protected Methods

		#region Protected Properties

		protected ISyrofenArcGisHelper ArcGISHelper
		{
			get { return m_arcGisHelper; }
		}

		/// <summary>
		/// Set only after the dialog closes.
		/// </summary>
		protected bool ControlsModified { get; private set; }

		#endregion // Protected Properties

		#region FeatureTracking Stuff

		/// <summary>
		/// Returns the same GUID that ExecuteImpl uses to start and stop tracking.
		/// </summary>
		protected override Guid FeatureTrackingMark
		{
			get
			{
				return FeatureTrackingGUIDs.ToolsModelbuilder;
			}
		}

		#endregion
	}
}
