/*
 * Holds a catchment's unit hydrograph as a list of geometry points, together with the catchment ID
 * and a convolution time step. It has no behavior beyond storing these values. The point list is
 * created on first access, so callers can add points to it directly and never receive null.
 */
namespace Syrofen.Domain.ModelingObjects.Montana.Support.Components.Hydrology
{
    #region Using Directives

    using System.Collections.Generic;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    #endregion
    /// <summary>
    /// The <c>GenericUnitHydrographCurve</c> class represents a unit hydrograph curve of a catchment.
    /// </summary>
    public class GenericUnitHydrographCurve
    {
		#region Fields

        private int m_intCatchmentID;
		private double m_doubleConvolutionTimeStep;
        private IList<GeometryPoint> m_points;

        #endregion

		#region Constructors and Dispose

		/// <summary>
		/// The constructor of <c>GenericUnitHydrographCurve</c> instance
		/// </summary>
        public GenericUnitHydrographCurve()
		{
		}
		#endregion

        #region Properties

        public int CatchmentID
        {
            get { return m_intCatchmentID; }
            set { m_intCatchmentID = value; }
        }

        public double ConvolutionTimeStep
        {
            get { return m_doubleConvolutionTimeStep; }
            set { m_doubleConvolutionTimeStep = value; }
        }

        public IList<GeometryPoint> Points
        {
            get
            {
                // Created lazily, so the list always exists even if nothing was ever assigned.
                if (m_points == null)
                {
                    m_points = new List<GeometryPoint>();
                }

                return m_points;
            }
        }
        #endregion
    }
}
