/*
 * Edit model for the graph settings of a pump performance study. It builds field definitions from
 * the study's fields and forwards edit-session calls to each one that implements
 * IPerformanceStudyFieldDefinition. The element being edited is recorded in m_editid, which is -1
 * when no edit is open. This makes BeginEdit a no-op while the same element is already open, and
 * EndEdit or CancelEdit reopen the way for a fresh BeginEdit.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Water.Forms.Adapting.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpPerformance
{
	/// <summary>
	/// Summary description for PerformanceStudyGraphEditorModel.
	/// </summary>
	public class PerformanceStudyGraphEditorModel : PumpPerformanceStudyEditorModel
	{
		#region Constructors

		/// <summary>
		/// ctor
		/// </summary>
		public PerformanceStudyGraphEditorModel (int studyID,
			IModelingElementManager manager, 
			NumericPresentationManager npm,
			SupportElementEventChannel channel,
			UndoManager undomanager,
			Syrofen.Framework.Application.IApplicationModel aapplicationmodel,
			Syrofen.Framework.Application.IDomainProject project,
			PerformanceStudy performanceStudy)
			: base(studyID, manager, npm, channel, undomanager, aapplicationmodel, project, performanceStudy)
		{
		}
		
		#endregion

		#region Public Methods

		public override void BeginEdit ()
		{
			// A repeated BeginEdit for the element already being edited returns early, so field
			// definitions are not restarted mid-edit.
			if (m_editid == ElementId)
				return;

			m_editid = ElementId;

			// Only field definitions of the study-specific interface take part in the edit
			// session; others are skipped.
			foreach (IFieldDefinition fd in FieldDefinitions)
			{
				if (fd is IPerformanceStudyFieldDefinition)
					((IPerformanceStudyFieldDefinition)fd).BeginEdit();
			}
		}

		public override void EndEdit ()
		{
			// Ok is sent to each participating field before the edit id is cleared, so that every
			// field applies its pending value.
			foreach (IFieldDefinition fd in FieldDefinitions)
			{
				if (fd is IPerformanceStudyFieldDefinition)
					((IPerformanceStudyFieldDefinition)fd).Ok();
			}

			// Resetting to -1 lets the next BeginEdit proceed even for the same element.
			m_editid = -1;
		}

		public override void CancelEdit ()
		{
			// Same loop as EndEdit but calls Cancel, so the participating fields discard their
			// pending values.
			foreach (IFieldDefinition fd in FieldDefinitions)
			{
				if (fd is IPerformanceStudyFieldDefinition)
					((IPerformanceStudyFieldDefinition)fd).Cancel();
			}

			m_editid = -1;
		}
		#endregion

		#region Protected Methods

		protected override void InitializeFieldDefinitions()
		{
			// Without a study, no field definitions are created and the model stays empty.
			if (PerformanceStudy == null)
				return;

			IEditField field;

			field = PerformanceStudy.IncludeSystemHeadCurvesField;
			FieldDefinitions.Add(
				new PerformanceStudyDomainFieldDefinition(this,
				field, field.Name, "PerformanceStudy_NumberOfIntervals",
				field.DefaultValue));

			field = PerformanceStudy.SystemHeadCurveTimesField;
			// System head curve times are edited as a collection through a nested table model
			// type, and GetSystemHeadFieldReadOnly decides when they are read-only.
			FieldDefinitions.Add(new PumpPerformanceSystemHeadCurvesCollectionFieldDefinition(field.Name,
				typeof(Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpPerformance.
				SystemHeadCurveTimesCollectionTableModel), this, NumericPresentationManager, field, field.Name));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetSystemHeadFieldReadOnly);

			field = PerformanceStudy.SpecifyVerticalAxisLimitsField;
			FieldDefinitions.Add(
				new PerformanceStudyDomainFieldDefinition(this,
				field, field.Name, "PerformanceStudy_SpecifyVerticalAxisLimits",
				field.DefaultValue) );

			// Both head limits use the fixed-real-with-thousands formatter from the numeric
			// presentation manager for display.
			field = PerformanceStudy.MinimumSystemHeadField;
			FieldDefinitions.Add(
				new PerformanceStudyUnitizedDomainFieldDefinition (this,
				field, field.Name, "PerformanceStudy_MinimumSystemHead",
				field.DefaultValue,
				NumericPresentationManager[(NumericFormatterLibrary.
					GetNumericFormatterName(StandardNumericFormatters.FixedRealWithThousands))]) );

			field = PerformanceStudy.MaximumSystemHeadField;
			FieldDefinitions.Add(
				new PerformanceStudyUnitizedDomainFieldDefinition (this,
				field, field.Name, "PerformanceStudy_MaximumSystemHead",
				field.DefaultValue,
				NumericPresentationManager[(NumericFormatterLibrary.
					GetNumericFormatterName(StandardNumericFormatters.FixedRealWithThousands))]) );

			field = PerformanceStudy.NumberOfIntervalsField;
			FieldDefinitions.Add(
				new PerformanceStudyDomainFieldDefinition(this,
				field, field.Name, "PerformanceStudy_NumberOfIntervals",
				field.DefaultValue));
		}
		#endregion

		#region Properties

		public override int EditId
		{
			// Returns -1 when no edit session is open.
			get {return m_editid; }
		}

		#endregion

		#region Private Objects
		private int m_editid = -1;
		#endregion
	}
}
