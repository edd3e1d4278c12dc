/*
 * Defines a storm sewer HH modeling element that also carries pond-routing inputs: a pond ID, an
 * inflow hydrograph, a time step, a simulation duration and an initial elevation. Both
 * constructors only pass their arguments on to the base class. Every added value is a plain
 * auto-property with no checks.
 */
namespace Syrofen.Calculations.HandH.Domain
{

    /// <summary>
    /// StormSewer.HHModelingElement class
    /// </summary>
    public class PondRouteHHModelingElement : StormSewerHHModelingElement, IPondRouteHHModelingElement
    {
	    /// <summary>
	    /// Constructor
	    /// </summary>
	    public PondRouteHHModelingElement(int id, int elementTypeID, Syrofen.Domain.IModelingElementManager manager, string label, string notes, Syrofen.Calculations.HHSolver.Domain.DataType ftype)
                : base(id, elementTypeID, manager, label, notes, ftype)
	    {
	    }

		/// <summary>
		/// Constructor
		/// </summary>
		public PondRouteHHModelingElement(Syrofen.Calculations.HHSolver.Domain.DataType fType, Syrofen.Domain.IModelingElementManager manager, int elementTypeID, int ownerId, int id, string label, string notes)
		: base(fType, manager, elementTypeID, ownerId, id, label, notes)
		{
		}

		/// <summary>
		/// Gets/sets the pond ID.
		/// </summary>
		/// <value></value>
		public int PondID
		{
			get;
			set;
		}
        
        /// <summary>
        /// Nothing in this class checks the array's length against TimeStep or SimulationDuration,
        /// and null is accepted.
        /// </summary>
        public double[] InflowHydrograph
        {
            get;
            set;
        }

        public double TimeStep
        {
            get;
            set;
        }

        public double SimulationDuration
        {
            get;
            set;
        }

        
        public double InitialElevation
        {
            get;
            set;
        }
    }
}
