/*
 * Adapts the shared FlowMaster worksheet editor model to pressure pipe worksheets, which relate
 * the pressures and elevations at two ends. Both constructors forward every argument to
 * FlowMasterElementEditorModel, the second adding the report-table flag. Only the rating curve
 * fields and the solve-for unknowns are narrowed; friction methods come from the base. The rating
 * curve manager is only stored here.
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
	/// Editor model of the pipe worksheets of type PressurePipe.
	/// </summary>
	public class PressurePipeElementEditorModel : FlowMasterElementEditorModel
	{
		/// <summary>
		/// Null until a caller assigns PressurePipeRatingCurveElementManager; this class never
		/// fills it itself.
		/// </summary>
		private RatingCurveElementManager m_ratingCurveElementManager;

		public PressurePipeElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel)
		{
		}

		/// <summary>
		/// Same as the constructor above, plus the report-table flag for the base.
		/// </summary>
		public PressurePipeElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel, bool isReportTable)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel, isReportTable)
		{
		}

		public new PressurePipeWorksheetElement CurrentElement
		{
			// A null current element stays null; an element of another type throws
			// InvalidCastException.
			get { return (PressurePipeWorksheetElement)base.CurrentElement; }
		}

		/// <summary>
		/// The curves of the rating curve opened from this worksheet.
		/// </summary>
		public RatingCurveElementManager PressurePipeRatingCurveElementManager
		{
			get { return m_ratingCurveElementManager; }
			set { m_ratingCurveElementManager = value; }
		}

		public override string[] RatingElementFieldNames
		{
			// Ten fields. KinematicViscosity and SpecificWeight feed the curve but are not among
			// the SolveForChoices.
			get { return new string[] { "Pressure1", "Pressure2", "Elevation1", "Elevation2", "Length", "RoughnessCoefficient", "Diameter", "Discharge", "KinematicViscosity", "SpecificWeight" }; }
		}

		protected override WorksheetSolveFor[] SolveForChoices
		{
			// Eight unknowns: each end's pressure and elevation can be solved for separately.
			get { return new WorksheetSolveFor[] { WorksheetSolveFor.Discharge, WorksheetSolveFor.Pressure1, WorksheetSolveFor.Pressure2, WorksheetSolveFor.Elevation1, WorksheetSolveFor.Elevation2, WorksheetSolveFor.Length, WorksheetSolveFor.RoughnessCoefficient, WorksheetSolveFor.Diameter }; }
		}
	}
}
