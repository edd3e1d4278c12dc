/*
 * Adapts curb-inlet-on-grade worksheets to the shared FlowMaster element editor model, which does
 * the editing. The overrides here give the base three things for this inlet kind: its ten rating
 * field names, Efficiency and CurbOpeningLength as the solve-for targets, and Manning's as the
 * only friction method. CurrentElement re-exposes the base's current element under its concrete
 * type, and a rating curve manager is held for callers to set and read.
 */
using System;
using Syrofen.Domain;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.FlowMaster.Adapting.Inlets
{
	/// <summary>
	/// Editor model of the inlet worksheets of type CurbInletOnGrade.
	/// </summary>
	public class CurbInletOnGradeElementEditorModel : FlowMasterElementEditorModel
	{
		/// <summary>
		/// Null until a caller assigns it through the property below; nothing else in the class
		/// writes it.
		/// </summary>
		private RatingCurveElementManager m_ratingCurveElementManager;

		public CurbInletOnGradeElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel)
		{
		}

		/// <summary>
		/// Same as the first constructor, but it also passes isReportTable on to the base.
		/// </summary>
		public CurbInletOnGradeElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel, bool isReportTable)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel, isReportTable)
		{
		}

		public new CurbInletOnGradeWorksheetElement CurrentElement
		{
			// The cast throws InvalidCastException if the base's current element is another
			// worksheet type; a null element passes through as null.
			get { return (CurbInletOnGradeWorksheetElement)base.CurrentElement; }
		}

		/// <summary>
		/// The curves of the rating curve opened from this worksheet.
		/// </summary>
		public RatingCurveElementManager CurbInletOnGradeRatingCurveElementManager
		{
			get { return m_ratingCurveElementManager; }
			set { m_ratingCurveElementManager = value; }
		}

		public override string[] RatingElementFieldNames
		{
			// A new array is built on each read, so a caller that changes it cannot affect later
			// reads. Both solve-for targets below appear among these names.
			get { return new string[] { "Discharge", "Slope", "GutterWidth", "GutterCrossSlope", "RoadCrossSlope", "RoughnessCoefficient", "Efficiency", "CurbOpeningLength", "LocalDepression", "LocalDepressionWidth" }; }
		}

		protected override WorksheetSolveFor[] SolveForChoices
		{
			get { return new WorksheetSolveFor[] { WorksheetSolveFor.Efficiency, WorksheetSolveFor.CurbOpeningLength }; }
		}

		protected override SelectedFrictionMethod[] FrictionMethodChoices
		{
			get { return new SelectedFrictionMethod[] { SelectedFrictionMethod.Mannings }; }
		}
	}
}
