/*
 * Adapts the shared worksheet editor model to combination inlets on grade. The current worksheet
 * is typed as the on-grade element, and three lists steer the base class: the inputs a rating
 * table or curve may vary, the solve-for unknowns, and the friction methods. Everything else, from
 * field definitions to Solve and the change notifications, comes from
 * FlowMasterElementEditorModel.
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
	/// Editor model of the inlet worksheets of type CombinationInletOnGrade.
	/// </summary>
	public class CombinationInletOnGradeElementEditorModel : FlowMasterElementEditorModel
	{
		private RatingCurveElementManager m_ratingCurveElementManager;

		/// <summary>
		/// This signature is the one NewElementEditorModel finds by reflection when it copies the
		/// model onto the same position.
		/// </summary>
		public CombinationInletOnGradeElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel)
		{
		}

		public CombinationInletOnGradeElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel, bool isReportTable)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel, isReportTable)
		{
		}

		public new CombinationInletOnGradeWorksheetElement CurrentElement
		{
			// The property is hidden, not overridden, so base-class code keeps using the untyped
			// WorksheetElement.
			get { return (CombinationInletOnGradeWorksheetElement)base.CurrentElement; }
		}

		/// <summary>
		/// The curves of the rating curve opened from this worksheet.
		/// </summary>
		public RatingCurveElementManager CombinationInletOnGradeRatingCurveElementManager
		{
			get { return m_ratingCurveElementManager; }
			set { m_ratingCurveElementManager = value; }
		}

		public override string[] RatingElementFieldNames
		{
			// Where the worksheet has these fields, the base adds the library picker to
			// RoughnessCoefficient and formats Efficiency and Clogging as percentages. Here, each
			// name maps in order to its WorksheetSolveFor id or to -1.
			get { return new string[] { "Discharge", "Slope", "GutterWidth", "GutterCrossSlope", "RoadCrossSlope", "RoughnessCoefficient", "LocalDepression", "LocalDepressionWidth", "Efficiency", "GrateWidth", "GrateLength", "GrateType", "Clogging", "CurbOpeningLength", "InterceptedFlow", "GrateFlowOption" }; }
		}

		protected override WorksheetSolveFor[] SolveForChoices
		{
			// Efficiency is listed with the curb length and with EqualOpeningLengths, and only
			// these reach the solve-for pick list.
			get { return new WorksheetSolveFor[] { WorksheetSolveFor.Efficiency, WorksheetSolveFor.CurbOpeningLength, WorksheetSolveFor.EqualOpeningLengths }; }
		}

		protected override SelectedFrictionMethod[] FrictionMethodChoices
		{
			// Manning's is the only friction method offered, in place of the base's five.
			get { return new SelectedFrictionMethod[] { SelectedFrictionMethod.Mannings }; }
		}
	}
}
