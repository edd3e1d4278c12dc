/*
 * Backs the dialog that adds an external reference, holding the editor model of pending reference
 * rows and the parent external-references form model it reports to. Viewing hands the current
 * row's file proxy to the parent, and UpdateAddExternalReferenceEditorModel drops the first row,
 * if there is one, before appending a new one. Lock and Unlock bracket an interactive pick by
 * sending start and end drawing-selection notifications. Dispose releases the editor model after
 * the base.
 */
using System.Collections;

using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

//Designer code - not in need of PPW
#pragma warning disable 1591

namespace Syrofen.Framework.Application
{
	/// <summary>
	/// This file is not in need of PPW
	/// </summary>
	public class AddExternalReferenceFormModel : SyrofenFormModel
	{
		private ExternalReferencesFormModel m_parentFormModel;
		private AddExternalReferenceEditorModel m_addExternalReferenceEditorModel;
		private IFeaturesSupportedByPlatform m_featuresSupported;

		public AddExternalReferenceFormModel( IApplicationModel applicationmodel, ExternalReferencesFormModel parentFormModel, AddExternalReferenceEditorModel addExternalReferenceEditorModel, IFeaturesSupportedByPlatform featuresSupported ) : base("AddExternalReferencesFormModel", applicationmodel )
		{
			m_parentFormModel               = parentFormModel;
			m_addExternalReferenceEditorModel      = addExternalReferenceEditorModel;
			m_featuresSupported             = featuresSupported;
		}

		public AddExternalReferenceEditorModel AddExternalReferenceEditorModel
		{
			get{ return m_addExternalReferenceEditorModel; }
		}

		public object OwnerWindow
		{
			get{ return ApplicationModel.UserInterface.OwnerWindow; }
		}

		public bool BlockingPickOperation
		{
			// The pick blocks only on a stand-alone platform; every other platform type gives
			// false.
			get{ return (m_featuresSupported.PlatformType == PlatformType.StandAlone ); }
		}

		public void ViewCurrentExternalReference()
		{
			// GetObjectAt can return null for the current position, in which case nothing is
			// shown.
			AddExternalReferenceData addExternalReferenceData = AddExternalReferenceEditorModel.GetObjectAt( AddExternalReferenceEditorModel.Position );
			if( addExternalReferenceData != null )
			{
				ParentFormModel.ViewExternalReference( addExternalReferenceData.FileProxy );
			}
		}

		public void UpdateAddExternalReferenceEditorModel()
		{
			if (AddExternalReferenceEditorModel.Count > 0)
			{
				// RemoveIndices takes a list, here holding only index 0; with one row, that row is
				// removed and AddNew leaves a single fresh row.
				ArrayList indices = new ArrayList(1);
				indices.Add(0);
				AddExternalReferenceEditorModel.RemoveIndices(indices);
			}
			AddExternalReferenceEditorModel.AddNew();
		}

		private ExternalReferencesFormModel ParentFormModel
		{
			get{ return m_parentFormModel; }
		}
		public override void Dispose()
		{
			// The field is nulled after disposal, so a second Dispose call skips the editor model.
			base.Dispose();
			if (m_addExternalReferenceEditorModel != null)
			{
				m_addExternalReferenceEditorModel.Dispose();
				m_addExternalReferenceEditorModel = null;
			}
		}

		public void Lock()
		{
			// Sends StartDrawingSelection; the matching EndDrawingSelection comes from Unlock.
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartDrawingSelection);
		}

		public void Unlock()
		{
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndDrawingSelection);
		}
	}
}
