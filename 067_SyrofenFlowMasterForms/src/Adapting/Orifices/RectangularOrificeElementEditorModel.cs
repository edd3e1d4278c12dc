/*
 * Adapts the shared FlowMaster worksheet editor model to rectangular orifice worksheets, whose
 * opening has a width and a height. Both constructors forward every argument to
 * FlowMasterElementEditorModel, the second adding the report-table flag. The overrides narrow the
 * rating curve fields, the solve-for unknowns and the friction methods to this type. The rating
 * curve manager is only held here, for a caller to set and read.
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

namespace Syrofen.FlowMaster.Adapting.Orifices
{
	/// <summary>
	/// Editor model of the orifice worksheets of type RectangularOrifice.
	/// </summary>
	public class RectangularOrificeElementEditorModel : FlowMasterElementEditorModel
	{
		/// <summary>
		/// Null until a caller assigns RectangularOrificeRatingCurveElementManager; this class
		/// never fills it itself.
		/// </summary>
		private RatingCurveElementManager m_ratingCurveElementManager;

		public RectangularOrificeElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel)
		{
		}

		/// <summary>
		/// Same as the constructor above, plus the report-table flag for the base.
		/// </summary>
		public RectangularOrificeElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel, bool isReportTable)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel, isReportTable)
		{
		}

		public new RectangularOrificeWorksheetElement CurrentElement
		{
			// A null current element stays null through this cast; an element of another type
			// throws InvalidCastException.
			get { return (RectangularOrificeWorksheetElement)base.CurrentElement; }
		}

		/// <summary>
		/// The curves of the rating curve opened from this worksheet.
		/// </summary>
		public RatingCurveElementManager RectangularOrificeRatingCurveElementManager
		{
			get { return m_ratingCurveElementManager; }
			set { m_ratingCurveElementManager = value; }
		}

		public override string[] RatingElementFieldNames
		{
			// Seven fields, one more than the other orifices because the opening takes two
			// dimensions. A new array is built on every read.
			get { return new string[] { "Discharge", "HeadwaterElevation", "CentroidElevation", "TailwaterElevation", "DischargeCoefficient", "OpeningWidth", "OpeningHeight" }; }
		}

		protected override WorksheetSolveFor[] SolveForChoices
		{
			// Six unknowns: width and height can each be solved for on its own, the other
			// dimension then being an input.
			get { return new WorksheetSolveFor[] { WorksheetSolveFor.Discharge, WorksheetSolveFor.HeadwaterElevation, WorksheetSolveFor.CentroidElevation, WorksheetSolveFor.OpeningWidth, WorksheetSolveFor.OpeningHeight, WorksheetSolveFor.DischargeCoefficient }; }
		}

		protected override SelectedFrictionMethod[] FrictionMethodChoices
		{
			// Manning's is the only friction method offered.
			get { return new SelectedFrictionMethod[] { SelectedFrictionMethod.Mannings }; }
		}
	}
}
