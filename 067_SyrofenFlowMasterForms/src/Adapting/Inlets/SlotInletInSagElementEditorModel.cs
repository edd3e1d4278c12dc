/*
 * Adapts slot-inlet-in-sag worksheets to the shared FlowMaster element editor model. The overrides
 * give the base this kind's ten rating field names, Spread and SlotLength as the solve-for
 * targets, and Manning's as the only friction method. CurrentElement narrows the base's current
 * element to the slot-in-sag type, and a rating curve manager is held for callers to set and read.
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
	/// Editor model of the inlet worksheets of type SlotInletInSag.
	/// </summary>
	public class SlotInletInSagElementEditorModel : FlowMasterElementEditorModel
	{
		/// <summary>
		/// Stays null until a caller assigns it through the property below.
		/// </summary>
		private RatingCurveElementManager m_ratingCurveElementManager;

		public SlotInletInSagElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel)
		{
		}

		public SlotInletInSagElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel, bool isReportTable)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel, isReportTable)
		{
		}

		/// <summary>
		/// Declared with new, so it hides the base member: access through the base type skips this
		/// cast.
		/// </summary>
		public new SlotInletInSagWorksheetElement CurrentElement
		{
			// Throws InvalidCastException if the current element is not a slot-in-sag worksheet.
			get { return (SlotInletInSagWorksheetElement)base.CurrentElement; }
		}

		/// <summary>
		/// The curves of the rating curve opened from this worksheet.
		/// </summary>
		public RatingCurveElementManager SlotInletInSagRatingCurveElementManager
		{
			get { return m_ratingCurveElementManager; }
			set { m_ratingCurveElementManager = value; }
		}

		public override string[] RatingElementFieldNames
		{
			// Rebuilt on every read, so the caller owns the returned array. Both solve-for
			// targets, Spread and SlotLength, appear in it.
			get { return new string[] { "Discharge", "Spread", "GutterWidth", "GutterCrossSlope", "RoadCrossSlope", "SlotWidth", "SlotLength", "LocalDepression", "LocalDepressionWidth", "Depth" }; }
		}

		protected override WorksheetSolveFor[] SolveForChoices
		{
			get { return new WorksheetSolveFor[] { WorksheetSolveFor.Spread, WorksheetSolveFor.SlotLength }; }
		}

		protected override SelectedFrictionMethod[] FrictionMethodChoices
		{
			get { return new SelectedFrictionMethod[] { SelectedFrictionMethod.Mannings }; }
		}
	}
}
