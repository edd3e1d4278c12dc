using System.Data.OleDb;
using System.Windows.Forms;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewerProduct.Support.EditorModel;
using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polygons;
using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;

namespace Syrofen.StormSewerProduct.Support.DTM
{
	/// <summary>
	/// Public class for the settings for catchment delineation
	/// </summary>
	public class CatchmentDelineationSetting
	{
		/// <summary>
		/// Distances are in meters and angles in radians; these field values are the defaults a new
		/// setting starts with.
		/// </summary>
		private double m_searchStep = 2; //meter
		private double m_angleStep = 0.15; //rad
		private double m_distanceBetween2PointsToStopSearch = 0.05; //meter
		private double m_minimumLowPointDepthForDownstreamTrace = 0.05;//meter
		/// <summary>
		/// 0.1965 rad is about 11.3 degrees; at sharper bends the search step is reduced.
		/// </summary>
		private double m_bendAngleToReduceStep = 0.1965; //rad;
		/// <summary>
		/// Boundary simplification is off by default, so the perpendicular distance below has no
		/// effect until it is turned on.
		/// </summary>
		private bool m_runSimplifyBoundary = false;
		private double m_maxPerpendicularDistanceInSimplifyBoundary = 0.2; //meter
		private double m_gapToleranceBetweenCatchments = 0.05; //meter

		/// <summary>
		/// The default size of the steps to take from an inlet or manhole to search for low points.
		/// </summary>
		public double SearchStep
		{
			get
			{
				return m_searchStep;
			}

			// No range check: zero or negative values are stored as given.
			set
			{
				m_searchStep = value;
			}
		}
		
		/// <summary>
		/// The default angle in the angular sweep going around for processing the low points.
		/// </summary>
		public double AngleStep
		{
			get
			{
				return m_angleStep;
			}

			set
			{
				m_angleStep = value;
			}
		}

        /// <summary>
        /// The default necessary distance between 2 points on the navigation path to stop searching for low points in that path.
        /// </summary>
        public double DistanceBetween2PointsToStopSearch
        {
            get
            {
                return m_distanceBetween2PointsToStopSearch;
            }

            set
            {
                m_distanceBetween2PointsToStopSearch = value;
            }
        }

		/// <summary>
		/// The minimum low point depth to be considered a low point connected to a specific inlet or manhole during downstream trace.
		/// </summary>
		public double MinimumLowPointDepthForDownstreamTrace
		{
			get
			{
				return m_minimumLowPointDepthForDownstreamTrace;
			}

			set
			{
				m_minimumLowPointDepthForDownstreamTrace = value;
			}
		}

		/// <summary>
		/// This is the bend angle threshold when the search step should reduce to the step to ensure high accuracy.
		/// </summary>
		public double BendAngleToReduceStep
		{
			get
			{
				return m_bendAngleToReduceStep;
			}

			set
			{
				m_bendAngleToReduceStep = value;
			}
		}

		/// <summary>
		/// Whether to run simplification on the catchment boundaries to remove the ununified zigzag boundaries
		/// </summary>
		public bool RunSimplifyBoundary
		{
			get
			{
				return m_runSimplifyBoundary;
			}

			set
			{
				m_runSimplifyBoundary = value;
			}
		}

		/// <summary>
		/// When simplifying the raw boundaries the max perpendicular distance
		/// </summary>
		public double MaxPerpendicularDistanceInSimplifyBoundary
		{
			get
			{
				return m_maxPerpendicularDistanceInSimplifyBoundary;
			}

			set
			{
				m_maxPerpendicularDistanceInSimplifyBoundary = value;
			}
		}


		/// <summary>
		/// The gap tolerance between the delineated catchment boundaries
		/// </summary>
		public double GapToleranceBetweenCatchments
		{
			get
			{
				return m_gapToleranceBetweenCatchments;
			}

			set
			{
				m_gapToleranceBetweenCatchments = value;
			}
		}
	}
}
