/*
 * Sets up the worksheet editor for trapezoidal channels by overriding the rating element field
 * names, which include both side slopes, and the solve-for choices. Those choices run from
 * discharge through bottom width to the left, right or equal side slopes. Friction method choices
 * come from the base, since this class doesn't override them. Both constructors forward every
 * argument to the base, the second adding isReportTable, and a rating curve element manager is
 * held for other code to set and read.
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

namespace Syrofen.FlowMaster.Adapting.Channels
{
	/// <summary>
	/// Editor model of the channel worksheets of type Trapezoidal.
	/// </summary>
	public class TrapezoidalElementEditorModel : FlowMasterElementEditorModel
	{
		/// <summary>
		/// Remains null until assigned through TrapezoidalRatingCurveElementManager; neither
		/// constructor sets it.
		/// </summary>
		private RatingCurveElementManager m_ratingCurveElementManager;

		public TrapezoidalElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel)
		{
		}

		public TrapezoidalElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel, bool isReportTable)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel, isReportTable)
		{
		}

		public new TrapezoidalWorksheetElement CurrentElement
		{
			// A base current element of any other type makes this cast throw InvalidCastException;
			// null is returned as null.
			get { return (TrapezoidalWorksheetElement)base.CurrentElement; }
		}

		/// <summary>
		/// The curves of the rating curve opened from this worksheet.
		/// </summary>
		public RatingCurveElementManager TrapezoidalRatingCurveElementManager
		{
			get { return m_ratingCurveElementManager; }
			set { m_ratingCurveElementManager = value; }
		}

		public override string[] RatingElementFieldNames
		{
			// Returned as a new array on every read, so a caller that edits it leaves later reads
			// unchanged.
			get { return new string[] { "BottomWidth", "ChannelSlope", "NormalDepth", "KinematicViscosity", "Discharge", "RoughnessCoefficient", "LeftSideSlope", "RightSideSlope" }; }
		}

		protected override WorksheetSolveFor[] SolveForChoices
		{
			// Of the eight choices, EqualSideSlopes is the only one offered here that the other
			// channel editors in this document don't list.
			get { return new WorksheetSolveFor[] { WorksheetSolveFor.Discharge, WorksheetSolveFor.NormalDepth, WorksheetSolveFor.ChannelSlope, WorksheetSolveFor.RoughnessCoefficient, WorksheetSolveFor.BottomWidth, WorksheetSolveFor.LeftSideSlope, WorksheetSolveFor.RightSideSlope, WorksheetSolveFor.EqualSideSlopes }; }
		}
	}
}
