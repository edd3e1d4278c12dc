/*
 * Specializes the irregular section editor model for irregular channel worksheets. On top of the
 * section and segment tables from its base, it narrows CurrentElement to the irregular worksheet
 * type and names the nine worksheet fields passed to rating elements. It also offers four
 * solve-for targets and stores the open- and closed-channel weighted roughness methods picked by
 * index in a dialog. Unlike the inlet models, it declares no friction method choices, so whatever
 * the base provides applies.
 */
using System;
using Syrofen.Domain;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.FlowMaster.Adapting
{
	/// <summary>
	/// Editor model of the channel worksheets of type Irregular.
	/// </summary>
	public class IrregularElementEditorModel : IrregularElementEditorModelBase
	{
		/// <summary>
		/// Null until a caller assigns it through the property below; the class never sets it
		/// itself.
		/// </summary>
		private RatingCurveElementManager m_ratingCurveElementManager;

		public IrregularElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel)
		{
		}

		public IrregularElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel, bool isReportTable)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel, isReportTable)
		{
		}

		public new IrregularWorksheetElement CurrentElement
		{
			// Throws InvalidCastException if the current element is not an irregular worksheet.
			get { return (IrregularWorksheetElement)base.CurrentElement; }
		}

		/// <summary>
		/// The curves of the rating curve opened from this worksheet.
		/// </summary>
		public RatingCurveElementManager IrregularRatingCurveElementManager
		{
			get { return m_ratingCurveElementManager; }
			set { m_ratingCurveElementManager = value; }
		}

		public override string[] RatingElementFieldNames
		{
			get { return new string[] { "RoughnessCoefficient", "ChannelSlope", "NormalDepth", "Discharge", "WaterSurfaceElevation", "KinematicViscosity", "SelectedOpenChannelWeightedRoughnessMethod", "SelectedClosedChannelWeightedRoughnessMethod", "IsOpenChannel" }; }
		}

		/// <summary>
		/// Stores the method picked in the weighted roughness dialog, whose list index is the
		/// method's value; no pick (-1) keeps the method.
		/// </summary>
		public void SelectOpenChannelWeightedRoughnessMethod(int methodIndex)
		{
			// Enum.IsDefined checks the number against the enum's declared values. An index with
			// no matching member, such as -1, leaves the current method unchanged instead of
			// storing an undefined value.
			if (Enum.IsDefined(typeof(SelectedWeightedRoughnessMethod), methodIndex))
				CurrentElement.SelectedOpenChannelWeightedRoughnessMethod = (SelectedWeightedRoughnessMethod)methodIndex;
		}

		/// <summary>
		/// Follows the same index rule as the open-channel method, applied to the closed-channel
		/// setting.
		/// </summary>
		public void SelectClosedChannelWeightedRoughnessMethod(int methodIndex)
		{
			if (Enum.IsDefined(typeof(SelectedWeightedRoughnessMethod), methodIndex))
				CurrentElement.SelectedClosedChannelWeightedRoughnessMethod = (SelectedWeightedRoughnessMethod)methodIndex;
		}

		protected override WorksheetSolveFor[] SolveForChoices
		{
			// Four targets, each of which is also listed among the rating field names above.
			get { return new WorksheetSolveFor[] { WorksheetSolveFor.Discharge, WorksheetSolveFor.NormalDepth, WorksheetSolveFor.ChannelSlope, WorksheetSolveFor.RoughnessCoefficient }; }
		}
	}
}
