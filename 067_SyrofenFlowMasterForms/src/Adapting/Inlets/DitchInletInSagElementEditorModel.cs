/*
 * Adapts ditch-inlet-in-sag worksheets to the shared FlowMaster element editor model. The
 * overrides give the base this kind's eleven rating field names, Spread and GrateLength as the
 * solve-for targets, and Manning's as the single friction method. CurrentElement narrows the
 * base's current element to the ditch-in-sag type, and a rating curve manager is kept for callers
 * to set and read.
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
	/// Editor model of the inlet worksheets of type DitchInletInSag.
	/// </summary>
	public class DitchInletInSagElementEditorModel : FlowMasterElementEditorModel
	{
		/// <summary>
		/// Stays null until a caller assigns it through the property below.
		/// </summary>
		private RatingCurveElementManager m_ratingCurveElementManager;

		public DitchInletInSagElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel)
		{
		}

		public DitchInletInSagElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel, bool isReportTable)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel, isReportTable)
		{
		}

		/// <summary>
		/// Declared with new, so it hides the base member rather than overriding it: code that
		/// reaches the model through its base type gets the untyped element, not this cast.
		/// </summary>
		public new DitchInletInSagWorksheetElement CurrentElement
		{
			// Throws InvalidCastException when the current element is not a ditch-in-sag
			// worksheet.
			get { return (DitchInletInSagWorksheetElement)base.CurrentElement; }
		}

		/// <summary>
		/// The curves of the rating curve opened from this worksheet.
		/// </summary>
		public RatingCurveElementManager DitchInletInSagRatingCurveElementManager
		{
			get { return m_ratingCurveElementManager; }
			set { m_ratingCurveElementManager = value; }
		}

		public override string[] RatingElementFieldNames
		{
			// Rebuilt on every read, so callers may alter the returned array freely. Both
			// solve-for targets, Spread and GrateLength, appear in it.
			get { return new string[] { "Discharge", "Spread", "LeftSideSlope", "RightSideSlope", "BottomWidth", "GrateWidth", "GrateLength", "LocalDepression", "LocalDepressionWidth", "GrateType", "Clogging" }; }
		}

		protected override WorksheetSolveFor[] SolveForChoices
		{
			get { return new WorksheetSolveFor[] { WorksheetSolveFor.Spread, WorksheetSolveFor.GrateLength }; }
		}

		protected override SelectedFrictionMethod[] FrictionMethodChoices
		{
			get { return new SelectedFrictionMethod[] { SelectedFrictionMethod.Mannings }; }
		}
	}
}
