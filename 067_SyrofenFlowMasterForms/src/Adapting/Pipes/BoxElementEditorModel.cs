/*
 * Adapts the shared FlowMaster worksheet editor model to box section pipe worksheets. Both
 * constructors forward every argument to FlowMasterElementEditorModel, the second adding the
 * report-table flag. It narrows the rating curve fields and the solve-for unknowns but does not
 * override FrictionMethodChoices, so the base's friction methods apply. The rating curve manager
 * is only stored here.
 */
using System;
using Syrofen.Domain;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.FlowMaster.Adapting.Pipes
{
	/// <summary>
	/// Editor model of the pipe worksheets of type Box.
	/// </summary>
	public class BoxElementEditorModel : FlowMasterElementEditorModel
	{
		/// <summary>
		/// Null until a caller assigns BoxRatingCurveElementManager; this class never fills it
		/// itself.
		/// </summary>
		private RatingCurveElementManager m_ratingCurveElementManager;

		public BoxElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel)
		{
		}

		/// <summary>
		/// Same as the constructor above, plus the report-table flag for the base.
		/// </summary>
		public BoxElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel, bool isReportTable)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel, isReportTable)
		{
		}

		public new BoxWorksheetElement CurrentElement
		{
			// A null current element stays null; an element of another type throws
			// InvalidCastException.
			get { return (BoxWorksheetElement)base.CurrentElement; }
		}

		/// <summary>
		/// The curves of the rating curve opened from this worksheet.
		/// </summary>
		public RatingCurveElementManager BoxRatingCurveElementManager
		{
			get { return m_ratingCurveElementManager; }
			set { m_ratingCurveElementManager = value; }
		}

		public override string[] RatingElementFieldNames
		{
			// The depth field is named Depth here, where the circular pipe uses NormalDepth.
			// Height and BottomWidth are rating fields but not among the SolveForChoices.
			get { return new string[] { "RoughnessCoefficient", "ChannelSlope", "Depth", "Height", "BottomWidth", "Discharge", "KinematicViscosity" }; }
		}

		protected override WorksheetSolveFor[] SolveForChoices
		{
			// Seven unknowns with no geometry dimension among them; the three FullFlow entries sit
			// beside the partly full ones.
			get { return new WorksheetSolveFor[] { WorksheetSolveFor.Discharge, WorksheetSolveFor.NormalDepth, WorksheetSolveFor.ChannelSlope, WorksheetSolveFor.RoughnessCoefficient, WorksheetSolveFor.FullFlowCapacity, WorksheetSolveFor.FullFlowSlope, WorksheetSolveFor.FullFlowRoughness }; }
		}
	}
}
