/*
 * Opens the gutter section viewer for the current project, showing the element given to the
 * constructor. The project's modeless form registry allows one viewer per project: if none is
 * open, a new form is shown and feature tracking runs from its creation until it closes; otherwise
 * the open form switches to the element. Execution always returns true.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewerProduct.Application.Domain;
using Syrofen.StormSewerProduct.Forms.Domain;

namespace Syrofen.StormSewerProduct.Support.Actions.Collections
{
	public class OpenGutterSectionViewerAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
	{
		#region Constructors

		/// <summary>
		/// Only stores its arguments, which ExecuteImpl later passes to the form model or to the
		/// form that is already open.
		/// </summary>
		public OpenGutterSectionViewerAction(IQueryGraphicalApplicationState queryApplicationState, CollectionDomainFieldDefinition cfd, int elementId)
			: base("OpenGutterSectionViewerAction", queryApplicationState)
		{
			CollectionDomainFieldDefinition = cfd;
			ElementId = elementId;
		}

		#endregion

		#region FeatureTrackingActionBase Members

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
			IDomainDataSet dataset = project.DomainDataSet;

			GutterSectionViewerFormModel formModel = new GutterSectionViewerFormModel( applicationModel, project, CollectionDomainFieldDefinition, ElementId );

			// The registry is checked by project and form type, so each project keeps at most one
			// viewer.
			if( !ModelessFormRegistry.Current.IsFormOpen( project, typeof( GutterSectionsViewerForm ) ) )
			{
				ModelessFormRegistry.Current.ShowForm( project, typeof( GutterSectionsViewerForm ), delegate
				{
					// Tracking starts here and stops in FormClosed, so each form instance opens
					// and closes its own tracking span.
					applicationModel.LicensedFeatureSet.StartFeatureTracking( project, FeatureTrackingMark );

					GutterSectionsViewerForm gutterSectionForm = new GutterSectionsViewerForm( formModel );

					gutterSectionForm.FormClosed += delegate
					{
						applicationModel.LicensedFeatureSet.StopFeatureTracking( project, FeatureTrackingMark );
					};

					return gutterSectionForm;
				}, applicationModel.UserInterface.OwnerWindow );
			}
			else
			{
				// The form that is already open is reused and moved to ElementId rather than a
				// second form being opened.
				GutterSectionsViewerForm gutterSectionForm = ModelessFormRegistry.Current.GetForm( project, typeof( GutterSectionsViewerForm ) ) as GutterSectionsViewerForm;
				gutterSectionForm.SetCurrentElement( ElementId );
				// Tracking is not started again, because the span opened with the form is still
				// running.
				applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
			}

			return true;
		}

		protected override Guid FeatureTrackingMark
		{
			get
			{
				return FeatureTrackingGUIDs.GutterCrossSectionViewer;
			}
		}

		#endregion

		#region Properties

		private CollectionDomainFieldDefinition CollectionDomainFieldDefinition
		{
			get;
			set;
		}

		private int ElementId
		{
			get;
			set;
		}

		#endregion
	}
}
