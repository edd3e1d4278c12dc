/*
 * Drives a tip window that shows the surface value under the mouse, read from the TIN identified
 * by tinID. The constructor creates the editor model over a shared data element, subscribes to
 * mouse moves and project changes, and reports that a form opened. Each mouse move writes the
 * location and looked-up value into that data element, then raises DataUpdated. ProjectChanged is
 * raised when the project event carries an open project that IsAssociatedProject rejects. Dispose
 * deletes the TIN, unsubscribes from both events, stops mouse tracking and reports the form
 * closed.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Framework.Application;
using Syrofen.SurfaceModeling;

namespace Syrofen.Mapping.Application
{
	public class ContourTipWindowFormModel : SyrofenFormModel
	{
		ContourDefinition m_contourDefinition;
		ContourTipDataElement m_contourTipDataElement;
		IMouseMoveEx m_mouseMove;
		ContourTipWindowEditorModel m_editorModel;
		/// <summary>
		/// The form owns this TIN: Dispose deletes it through SurfaceModelingLibrary.
		/// </summary>
		int m_tinID;

		public event EventHandler DataUpdated;
		public event EventHandler ProjectChanged;

		public ContourTipWindowFormModel(IApplicationModel applicationModel, ContourDefinition contourDefinition, IMouseMoveEx mouseMove, int tinID)
			: base("ContourTipWindowFormModel", applicationModel)
		{
			m_contourDefinition = contourDefinition;
			m_mouseMove = mouseMove;
			m_tinID = tinID;
			// The editor model receives the same data element that MouseMoved writes into, so it
			// sees each new location and value without being told.
			m_editorModel = new ContourTipWindowEditorModel(ContourDefinition, "ContourTipWindowEditorModel", DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, ContourTipDataElement);
			ContourMouseMove.MouseMoved += new MouseMoveEventHandler(MouseMoved);
			ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.FormOpened);
			DomainApplicationModel.ProjectManager.ProjectChanged += ProjectManager_ProjectChanged;
		}

		public override void Dispose()
		{
			SurfaceModelingLibrary.DeleteTin(TinID);
			// Removing a newly built delegate still detaches the handler, because delegates with
			// the same target and method compare equal.
			ContourMouseMove.MouseMoved -= new MouseMoveEventHandler(MouseMoved);
			ContourMouseMove.StopMouseMove();

			ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.FormClosed);
			DomainApplicationModel.ProjectManager.ProjectChanged -= ProjectManager_ProjectChanged;

			base.Dispose();
		}

		public ContourTipWindowEditorModel ContourTipWindowEditorModel
		{
			get
			{
				return m_editorModel;
			}
		}

		public IApplicationModel PorjectApplicationModel
		{
			get
			{
				return ApplicationModel;
			}
		}

		private void OnDataUpdated()
		{
			if (DataUpdated != null)
			{
				DataUpdated(this, EventArgs.Empty);
			}
		}

		private void OnProjectChanged()
		{
			if (ProjectChanged != null)
			{
				ProjectChanged(this, EventArgs.Empty);
			}
		}

		private ContourTipDataElement ContourTipDataElement
		{
			get
			{
				if (m_contourTipDataElement == null)
				{
					m_contourTipDataElement = new ContourTipDataElement();
					// Starts with no value, so nothing is shown until the first successful lookup.
					m_contourTipDataElement.HasValue = false;
				}

				return m_contourTipDataElement;
			}
		}

		private IMouseMoveEx ContourMouseMove
		{
			get
			{
				return m_mouseMove;
			}
		}

		private ContourDefinition ContourDefinition
		{
			get
			{
				return m_contourDefinition;
			}
		}

		private int TinID
		{
			get
			{
				return m_tinID;
			}
		}

		void MouseMoved(object sender, MouseMoveEventArgs e)
		{
			double xLocation = e.X;
			double yLocation = e.Y;
			ContourTipDataElement.XLocation = xLocation;
			ContourTipDataElement.YLocation = yLocation;

			double zValue = 0;
			// When the lookup fails, HasValue becomes false but ParameterValue keeps its previous
			// number, so readers must check HasValue first.
			bool returnValue = SurfaceModelingLibrary.GetZFromTin(TinID, xLocation, yLocation, ref zValue);
			if (returnValue)
			{
				ContourTipDataElement.HasValue = true;
				ContourTipDataElement.ParameterValue = zValue;
			}
			else
			{
				ContourTipDataElement.HasValue = false;
			}

			// Raised on every mouse move, whether or not a value was found.
			OnDataUpdated();
		}

		private void ProjectManager_ProjectChanged(object aobject, ProjectEventArgs apea)
		{
			// A null or closed project is ignored, as is any project that IsAssociatedProject
			// accepts.
			if(apea.Project != null && apea.Project.IsOpen && !IsAssociatedProject(apea.Project))
			{
				OnProjectChanged();
			}
		}
	}
}
