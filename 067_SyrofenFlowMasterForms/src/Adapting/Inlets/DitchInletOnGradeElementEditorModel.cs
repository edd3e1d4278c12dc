/*
 * Adapts ditch-inlet-on-grade worksheets to the shared FlowMaster element editor model. The
 * overrides give the base this kind's twelve rating field names, Efficiency and GrateLength as the
 * solve-for targets, and Manning's as the single friction method. CurrentElement narrows the
 * base's current element to the ditch-on-grade type, and a rating curve manager is held for
 * callers to set and read.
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
	/// Editor model of the inlet worksheets of type DitchInletOnGrade.
	/// </summary>
	public class DitchInletOnGradeElementEditorModel : FlowMasterElementEditorModel
	{
		/// <summary>
		/// Null until assigned through the property below; the class itself never fills it.
		/// </summary>
		private RatingCurveElementManager m_ratingCurveElementManager;

		public DitchInletOnGradeElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel)
		{
		}

		/// <summary>
		/// Overload that also forwards isReportTable to the base constructor.
		/// </summary>
		public DitchInletOnGradeElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel, bool isReportTable)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel, isReportTable)
		{
		}

		public new DitchInletOnGradeWorksheetElement CurrentElement
		{
			// Throws InvalidCastException if the base's current element is not a ditch-on-grade
			// worksheet; null passes through.
			get { return (DitchInletOnGradeWorksheetElement)base.CurrentElement; }
		}

		/// <summary>
		/// The curves of the rating curve opened from this worksheet.
		/// </summary>
		public RatingCurveElementManager DitchInletOnGradeRatingCurveElementManager
		{
			get { return m_ratingCurveElementManager; }
			set { m_ratingCurveElementManager = value; }
		}

		public override string[] RatingElementFieldNames
		{
			// A fresh array on each read, so changes made by a caller do not carry over.
			// Efficiency and GrateLength, the two solve-for targets below, are among these names.
			get { return new string[] { "RoughnessCoefficient", "Slope", "LeftSideSlope", "RightSideSlope", "BottomWidth", "Discharge", "Efficiency", "GrateWidth", "GrateLength", "GrateType", "Clogging", "GrateFlowOption" }; }
		}

		protected override WorksheetSolveFor[] SolveForChoices
		{
			get { return new WorksheetSolveFor[] { WorksheetSolveFor.Efficiency, WorksheetSolveFor.GrateLength }; }
		}

		protected override SelectedFrictionMethod[] FrictionMethodChoices
		{
			get { return new SelectedFrictionMethod[] { SelectedFrictionMethod.Mannings }; }
		}
	}
}
