/*
 * Wraps the external-references form so that adding a reference uses a selectable add-reference
 * editor model, which can report when a single-pick selection starts and ends. Each time the base
 * asks for an add-reference editor model, the previous one is unhooked and disposed, and a fresh
 * one is built from the current project. Its two selection events are then relayed to the form's
 * own OnSingleSelectionStarted and OnSingleSelectionEnded notifications.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Control.Application
{
	public class SelectableExternalReferencesFormModel : ExternalReferencesFormModel
	{
		/// <summary>
		/// Holds the latest editor model handed to the base, so that the next call can detach its
		/// handlers and dispose it.
		/// </summary>
		private SelectableAddExternalReferenceEditorModel m_editorModelSelectableAddExternalReference;

		public SelectableExternalReferencesFormModel(IApplicationModel applicationmodel, IMessageHandler ahandlerMessages)
			: base(applicationmodel, ahandlerMessages, true)
		{ }

		public SelectableExternalReferencesFormModel(IApplicationModel applicationmodel, int domainElementTypeId, int domainElementId, IMessageHandler ahandlerMessages)
			: base(applicationmodel, domainElementTypeId, domainElementId, ahandlerMessages, true)
		{ }

		public override void Dispose()
		{
			base.Dispose();
		}

		/// <summary>
		/// Detaches and disposes any earlier instance before building a new one. Without this,
		/// repeated calls would leave old editor models still relaying selection events into this
		/// form.
		/// </summary>
		protected override AddExternalReferenceEditorModel NewAddExternalReferenceEditorModel()
		{
			if (m_editorModelSelectableAddExternalReference != null)
			{
				// Removing a freshly created delegate works because delegates compare equal when
				// they share a target and a method.
				m_editorModelSelectableAddExternalReference.SingleSelectionStarted -= new EventHandler(SelectableAddExternalReference_SingleSelectionStarted);
				m_editorModelSelectableAddExternalReference.SingleSelectionEnded -= new EventHandler(SelectableAddExternalReference_SingleSelectionEnded);
				m_editorModelSelectableAddExternalReference.Dispose();
			}

			// The current project must implement IDomainProject and the application model must
			// implement IMappingApplicationModel, or these casts throw InvalidCastException.
			m_editorModelSelectableAddExternalReference =
				new SelectableAddExternalReferenceEditorModel(AddExternalReferenceManager,
															  DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
															  ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet,
															  ((IMappingApplicationModel)ApplicationModel).FeatureManager,
															  ApplicationModel,
				                                              (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);


			// Handlers are attached only after construction, so events raised inside the
			// constructor are not relayed.
			m_editorModelSelectableAddExternalReference.SingleSelectionStarted += new EventHandler(SelectableAddExternalReference_SingleSelectionStarted);
			m_editorModelSelectableAddExternalReference.SingleSelectionEnded += new EventHandler(SelectableAddExternalReference_SingleSelectionEnded);
			return m_editorModelSelectableAddExternalReference;
		}

		private void SelectableAddExternalReference_SingleSelectionStarted(object sender, EventArgs e)
		{
			OnSingleSelectionStarted();
		}

		private void SelectableAddExternalReference_SingleSelectionEnded(object sender, EventArgs e)
		{
			OnSingleSelectionEnded();
		}
	}
}
