/*
 * Extends the shared rating table model with the geometry of an irregular section. The constructor
 * takes five collections alongside the usual arguments, and the PrepareRatingElement override
 * copies them onto the rating element it is given. Unlike the other rating table models, this one
 * keeps state.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements.Channels;
using Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements;

namespace Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements
{
	/// <summary>
	/// Rating table of an irregular section worksheet: its rows also take the section's
	/// geometry (points, and segments with their roughness).
	/// </summary>
	public class IrregularRatingTableElementEditorModel : RatingTableElementEditorModelBase
	{
		/// <summary>
		/// Hold the references passed to the constructor; nothing in this class copies, changes or
		/// replaces them afterwards.
		/// </summary>
		private DoubleCollection m_stations;
		private DoubleCollection m_elevations;
		private DoubleCollection m_roughnessCollection;
		private DoubleCollection m_startingStations;
		private DoubleCollection m_endingStations;

		/// <summary>
		/// The geometry collections come between solveFor and the worksheet model here, but they
		/// are not forwarded to the base; only the five common arguments and a new manager are.
		/// </summary>
		public IrregularRatingTableElementEditorModel(ArrayList selectableFieldIDs, string name, int elementTypeID, WorksheetSolveFor solveFor,
			DoubleCollection stations, DoubleCollection elevations, DoubleCollection roughnessCollection, DoubleCollection startingStations,
			DoubleCollection endingStations, FlowMasterElementEditorModel worksheetElementEditorModel)
			: base(selectableFieldIDs, name, elementTypeID, solveFor, worksheetElementEditorModel, new IrregularRatingTableElementManager())
		{
			// The stored collections stay untouched until PrepareRatingElement runs, and they are
			// the only data it uses.
			m_stations = stations;
			m_elevations = elevations;
			m_roughnessCollection = roughnessCollection;
			m_startingStations = startingStations;
			m_endingStations = endingStations;
		}

		/// <summary>
		/// Overrides the base hook; it is the only place in this class where the geometry reaches a
		/// rating element.
		/// </summary>
		protected override void PrepareRatingElement(object ratingElement)
		{
			// The cast throws an InvalidCastException if the object is not an
			// IrregularRatingElement.
			IrregularRatingElement element = (IrregularRatingElement)ratingElement;
			// Assigns all five collections on every call, so each prepared element receives the
			// same geometry that was given at construction.
			element.Stations = m_stations;
			element.Elevations = m_elevations;
			element.RoughnessCollection = m_roughnessCollection;
			element.StartingStations = m_startingStations;
			element.EndingStations = m_endingStations;
		}
	}
}
