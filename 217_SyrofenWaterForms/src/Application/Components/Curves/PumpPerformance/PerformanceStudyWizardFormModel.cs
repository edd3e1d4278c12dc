/*
 * Wizard model around one PerformanceStudy. Begin snapshots the study's editable support-element
 * field values into a name-keyed memento. One editor model, created lazily, is passed to both page
 * models the wizard builds. Ok commits that editor. Cancel cancels the edit, writes the memento
 * back field by field and begins a new edit. Dispose releases the editor model, and the title is
 * formatted with the pump's label.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Library;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;
using Syrofen.Framework.Windows.Forms.Support.Wizard;

namespace Syrofen.Water.Forms.Application.Components.Curves.PumpPerformance
{
	public class PerformanceStudyWizardFormModel : SyrofenWizardFormModel
	{
		private const int PumpElementTypeID = 68;
		private const int PerformanceStudyElementTypeID = 263;

		private PumpPerformanceStudyEditorModel _performanceStudyEditorModel;

		public PerformanceStudyWizardFormModel(IApplicationModel aapplicationmodel,		
			IDomainProject project, PerformanceStudy performanceStudy, bool isEditing)
			:base("PerformanceStudyWizardFormModel", aapplicationmodel)
		{
			IsEditing = isEditing;
			CurrentProject = project;
			PerformanceStudy = performanceStudy;
			
			Begin();
		}

		public override void Begin()
		{
			// The snapshot is taken before base.Begin, from the field values as they stand at that
			// moment.
			PerformanceStudyMemento = CreateMemento(PerformanceStudy);
			base.Begin();
		}

		public override void Dispose()
		{
			// The editor model is owned here; the page models only receive it.
			if(_performanceStudyEditorModel != null)
				_performanceStudyEditorModel.Dispose();
			_performanceStudyEditorModel = null;
		}

		public PerformanceStudySettingsPageModel NewPerformanceStudySettingsPageModel()
		{
			return new PerformanceStudySettingsPageModel(ApplicationModel, CurrentProject, 
				PerformanceStudyEditorModel, PerformanceStudy);
		}

		public PerformanceStudySummaryPageModel NewPerformanceStudySummaryPageModel()
		{
			return new PerformanceStudySummaryPageModel(ApplicationModel, CurrentProject, 
				PerformanceStudyEditorModel, PerformanceStudy);
		}

		/// <summary>
		/// Commits the shared editor model, so edits made on either page are saved together.
		/// </summary>
		public override void Ok()
		{
			PerformanceStudyEditorModel.Commit();
			
			base.Ok();
		}

		public override void Cancel()
		{
			// Order matters: the pending edit is dropped first, then the stored values are written
			// back, then editing restarts on the restored study.
			PerformanceStudyEditorModel.CancelEdit();
			RestoreFromMemento(PerformanceStudyMemento);
			PerformanceStudyEditorModel.BeginEdit();
			
			base.Cancel();
		}

		public bool IsEditing { get; private set; }

		public PerformanceStudy PerformanceStudy { get; private set; }

		public override string Label
		{
			get
			{
				return TextManager.Current["PerformanceStudyWizardTitle", ElementLabel];
			}
		}

		private IDomainProject CurrentProject { get; set; }

		private string ElementLabel
		{
			get
			{
				// Reads the pump's Label field at PerformanceStudy.PumpID. The result fills the
				// wizard title.
				IField labelField = CurrentProject.DomainDataSet.FieldManager.ModelingElementField("Label", 
					ModelingElementType.DomainElement, PumpElementTypeID);

				return (string)labelField.GetValue(PerformanceStudy.PumpID);
			}
		}

		private PumpPerformanceStudyEditorModel PerformanceStudyEditorModel
		{
			get
			{
				// Created once and reused until Dispose clears it.
				if(_performanceStudyEditorModel == null)
				{
					_performanceStudyEditorModel = new PumpPerformanceStudyEditorModel(
						PerformanceStudy.ID, GetPerformanceStudyManager(), CurrentNumericPresentationManager,
						(ApplicationModel as IDomainApplicationModel).SupportElementEventChannel,
						CurrentProject.UndoManager, ApplicationModel,
						CurrentProject, PerformanceStudy);
				}
				return _performanceStudyEditorModel;
			}
		}

		private IDictionary<string, object> PerformanceStudyMemento { get; set; }

		private ISupportElementManager GetPerformanceStudyManager()
		{
			return CurrentProject.DomainDataSet.SupportElementManager(PerformanceStudyElementTypeID);
		}

		/// <summary>
		/// Only fields that are both support-element fields and editable are stored, keyed by field
		/// name. Values are read at PerformanceStudy.ID.
		/// </summary>
		private IDictionary<string, object> CreateMemento(PerformanceStudy performanceStudy)
		{
			FieldCollection fields = GetPerformanceStudyManager().SupportedFields();

			IDictionary<string, object> memento = DictionaryLibrary.NewDictionary<string, object>(fields.Count);

			foreach(IField field in fields)
			{
				if(field is ISupportElementField && field is IEditField)//Readonly fields are skipped
				{
					memento.Add(field.Name, field.GetValue(PerformanceStudy.ID));
				}
			}
			return memento;
		}

		private void RestoreFromMemento(IDictionary<string, object> memento)
		{	
			// Each stored name is looked up again on the support element manager. A value is
			// written only when that field is editable.
			foreach(KeyValuePair<string, object> pair in memento)
			{
				IField field = GetPerformanceStudyManager().SupportElementField(pair.Key);

				if(field is IEditField)
				{
					((IEditField)field).SetValue(PerformanceStudy.ID, pair.Value);
				}
			}
		}
	}
}
