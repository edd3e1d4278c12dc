/*
 * Sets up the worksheet editor for gutter channels by overriding the base editor model's choice
 * lists: the rating element field names, the values it can solve for (discharge or spread) and the
 * one friction method offered, Mannings. Both constructors pass every argument straight to the
 * base, the second adding the isReportTable flag. It also keeps a rating curve element manager
 * that is set and read only through a property.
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
	/// Editor model of the channel worksheets of type Gutter.
	/// </summary>
	public class GutterElementEditorModel : FlowMasterElementEditorModel
	{
		/// <summary>
		/// Null until assigned through GutterRatingCurveElementManager, since neither constructor
		/// sets it.
		/// </summary>
		private RatingCurveElementManager m_ratingCurveElementManager;

		public GutterElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel)
		{
		}

		public GutterElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel, bool isReportTable)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel, isReportTable)
		{
		}

		public new GutterWorksheetElement CurrentElement
		{
			// Casts the base's current element, so any other element type throws
			// InvalidCastException while null passes through as null.
			get { return (GutterWorksheetElement)base.CurrentElement; }
		}

		/// <summary>
		/// The curves of the rating curve opened from this worksheet.
		/// </summary>
		public RatingCurveElementManager GutterRatingCurveElementManager
		{
			get { return m_ratingCurveElementManager; }
			set { m_ratingCurveElementManager = value; }
		}

		public override string[] RatingElementFieldNames
		{
			// A new array on each read, so a caller may change the one it gets without affecting
			// later reads.
			get { return new string[] { "ChannelSlope", "Discharge", "GutterWidth", "GutterCrossSlope", "RoadCrossSlope", "Spread", "RoughnessCoefficient" }; }
		}

		protected override WorksheetSolveFor[] SolveForChoices
		{
			get { return new WorksheetSolveFor[] { WorksheetSolveFor.Discharge, WorksheetSolveFor.Spread }; }
		}

		protected override SelectedFrictionMethod[] FrictionMethodChoices
		{
			get { return new SelectedFrictionMethod[] { SelectedFrictionMethod.Mannings }; }
		}
	}
}
