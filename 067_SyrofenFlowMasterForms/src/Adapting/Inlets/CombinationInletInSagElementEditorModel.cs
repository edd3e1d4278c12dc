/*
 * Adapts the shared worksheet editor model to combination inlets in a sag. It exposes the current
 * worksheet under its own type and supplies three lists that the base class consults: the inlet
 * inputs a rating table or curve may vary, the solve-for unknowns, and the friction methods. Field
 * definitions, committing on each set, and Solve are inherited unchanged.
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
	/// Editor model of the inlet worksheets of type CombinationInletInSag.
	/// </summary>
	public class CombinationInletInSagElementEditorModel : FlowMasterElementEditorModel
	{
		/// <summary>
		/// This is only held for the rating curve view to read back, and it stays null until the
		/// setter assigns it.
		/// </summary>
		private RatingCurveElementManager m_ratingCurveElementManager;

		public CombinationInletInSagElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel)
		{
		}

		/// <summary>
		/// With isReportTable true, the base turns off edit, new and remove, so the worksheets are
		/// only listed.
		/// </summary>
		public CombinationInletInSagElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel, bool isReportTable)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel, isReportTable)
		{
		}

		public new CombinationInletInSagWorksheetElement CurrentElement
		{
			// A hiding property, so it is seen only through this type. The explicit cast fails if
			// the element at the position is not a combination-in-sag worksheet.
			get { return (CombinationInletInSagWorksheetElement)base.CurrentElement; }
		}

		/// <summary>
		/// The curves of the rating curve opened from this worksheet.
		/// </summary>
		public RatingCurveElementManager CombinationInletInSagRatingCurveElementManager
		{
			get { return m_ratingCurveElementManager; }
			set { m_ratingCurveElementManager = value; }
		}

		public override string[] RatingElementFieldNames
		{
			// GrateType and CurbThroatType are also enumerated fields in the base and show as pick
			// lists. As rating inputs, each name here gets an id only if WorksheetSolveFor has a
			// member of that name, otherwise -1.
			get { return new string[] { "Discharge", "Spread", "GutterWidth", "GutterCrossSlope", "RoadCrossSlope", "LocalDepression", "LocalDepressionWidth", "GrateWidth", "GrateLength", "GrateType", "Clogging", "CurbOpeningLength", "OpeningHeight", "CurbThroatType", "ThroatInclineAngle" }; }
		}

		protected override WorksheetSolveFor[] SolveForChoices
		{
			// These three values alone fill the WorksheetSolveFor pick list built by
			// EnumeratedChoices.
			get { return new WorksheetSolveFor[] { WorksheetSolveFor.Spread, WorksheetSolveFor.CurbOpeningLength, WorksheetSolveFor.EqualOpeningLengths }; }
		}

		protected override SelectedFrictionMethod[] FrictionMethodChoices
		{
			// Narrows the base's five friction methods to Manning's, so that pick list holds a
			// single entry.
			get { return new SelectedFrictionMethod[] { SelectedFrictionMethod.Mannings }; }
		}
	}
}
