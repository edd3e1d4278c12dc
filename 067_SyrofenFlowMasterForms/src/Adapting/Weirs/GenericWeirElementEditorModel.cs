/*
 * Editor model for generic weir worksheets. It narrows the base CurrentElement to
 * GenericWeirWorksheetElement and declares three lists: the fields a rating table may vary, the
 * quantities the worksheet may solve for, and its friction methods. It also holds a rating curve
 * manager that other code sets. All remaining behavior comes from FlowMasterElementEditorModel.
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

namespace Syrofen.FlowMaster.Adapting.Weirs
{
	/// <summary>
	/// Editor model of the weir worksheets of type GenericWeir.
	/// </summary>
	public class GenericWeirElementEditorModel : FlowMasterElementEditorModel
	{
		/// <summary>
		/// Stays null until another piece of code assigns it through the property; nothing here
		/// sets it.
		/// </summary>
		private RatingCurveElementManager m_ratingCurveElementManager;

		public GenericWeirElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel)
		{
		}

		/// <summary>
		/// Same as the first constructor, but it also passes the isReportTable flag to the base.
		/// </summary>
		public GenericWeirElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel, bool isReportTable)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel, isReportTable)
		{
		}

		public new GenericWeirWorksheetElement CurrentElement
		{
			// This cast throws if the base's current element is of another type.
			get { return (GenericWeirWorksheetElement)base.CurrentElement; }
		}

		/// <summary>
		/// The curves of the rating curve opened from this worksheet.
		/// </summary>
		public RatingCurveElementManager GenericWeirRatingCurveElementManager
		{
			get { return m_ratingCurveElementManager; }
			set { m_ratingCurveElementManager = value; }
		}

		public override string[] RatingElementFieldNames
		{
			// Unlike the other weir lists, this one has no TailwaterElevation entry. Each call
			// returns a new array.
			get { return new string[] { "Discharge", "HeadwaterElevation", "CrestElevation", "WeirCoefficient", "CrestLength" }; }
		}

		protected override WorksheetSolveFor[] SolveForChoices
		{
			// Five quantities can be solved for, WeirCoefficient among them.
			get { return new WorksheetSolveFor[] { WorksheetSolveFor.Discharge, WorksheetSolveFor.HeadwaterElevation, WorksheetSolveFor.CrestElevation, WorksheetSolveFor.CrestLength, WorksheetSolveFor.WeirCoefficient }; }
		}

		protected override SelectedFrictionMethod[] FrictionMethodChoices
		{
			// Manning's is the only friction method offered.
			get { return new SelectedFrictionMethod[] { SelectedFrictionMethod.Mannings }; }
		}
	}
}
