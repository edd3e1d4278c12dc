/*
 * Feeds the irregular channel rating element the section geometry that its plain worksheet values
 * don't hold. The constructor stores five geometry collections next to the arguments it forwards
 * to the base; the element factory makes a bare IrregularRatingElement, and PrepareRatingElement
 * then assigns those same five collections to it.
 */
using System.Collections;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Domain.RatingElements.Channels;

namespace Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements
{
	/// <summary>
	/// Rating curve of an irregular section worksheet: its points also take the section's
	/// geometry (points, and segments with their roughness).
	/// </summary>
	public class IrregularRatingCurveElementEditorModel : RatingCurveElementEditorModelBase
	{
		/// <summary>
		/// Five geometry collections, stored as given and assigned to each prepared element without
		/// change or checks.
		/// </summary>
		private DoubleCollection m_stations;
		private DoubleCollection m_elevations;
		private DoubleCollection m_roughnessCollection;
		private DoubleCollection m_startingStations;
		private DoubleCollection m_endingStations;

		/// <summary>
		/// The geometry arguments are kept here, and every other argument is forwarded to the base.
		/// </summary>
		public IrregularRatingCurveElementEditorModel(FlowMasterElementEditorModel worksheetElementEditorModel, ArrayList plotFieldIDs, ArrayList selectableFieldIDs, string name, int elementTypeID,
			RatingCurveElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undoManager,
			WorksheetSolveFor solveFor, DoubleCollection stations, DoubleCollection elevations, DoubleCollection roughnessCollection,
			DoubleCollection startingStations, DoubleCollection endingStations, SelectedFrictionMethod frictionMethod)
			: base(worksheetElementEditorModel, plotFieldIDs, selectableFieldIDs, name, elementTypeID, manager, npm, channel, undoManager, solveFor, frictionMethod)
		{
			m_stations = stations;
			m_elevations = elevations;
			m_roughnessCollection = roughnessCollection;
			m_startingStations = startingStations;
			m_endingStations = endingStations;
		}

		protected override RatingElementBase NewRatingElement()
		{
			return new IrregularRatingElement();
		}

		/// <summary>
		/// Assigns all five stored collections to the element, so each element prepared from this
		/// model holds the same collection objects.
		/// </summary>
		protected override void PrepareRatingElement(RatingElementBase ratingElement)
		{
			// The cast throws InvalidCastException for any other element type; the element from
			// NewRatingElement above is always an IrregularRatingElement.
			IrregularRatingElement element = (IrregularRatingElement)ratingElement;
			element.Stations = m_stations;
			element.Elevations = m_elevations;
			element.RoughnessCollection = m_roughnessCollection;
			element.StartingStations = m_startingStations;
			element.EndingStations = m_endingStations;
		}
	}
}
