using Bentley.Ogc;

namespace Bentley.Geospatial
{

    /// ***********************************************************************
    /// This concrete implementation of the IOgcOperation interface provides a bare minimum 
    /// implementation of a IOgcDescribedObject.  Rather than using this concrete implementation directly,
    /// it is expected that clients would derive their own concrete implementation and
    /// overriede the appropriate virtual methods with those appropriate to your application
    /// ***********************************************************************
    public class COperation : CDescribedObject, IOgcOperation
    {
        /// ***********************************************************************
        /// Copy constructor.
        /// ***********************************************************************
        protected COperation(COperation operation) 
		    : base (operation) 
		{
        }

        /// ***********************************************************************
        /// Constructor.
        /// ***********************************************************************
        public COperation()
        {
        }

        /// ***********************************************************************
        /// <summary>
		/// Creates a copy of this object.
        /// </summary>
        /// <returns>
		/// A copy of this object.
        /// </returns>
		/// ***********************************************************************
        public override object Clone()
        {
            //This must be overriden by derived classes
            return new COperation(this);
        }

        /// ***********************************************************************
        /// Determines if Operation can be Invoked.
        /// ***********************************************************************
        /// <returns><c>True</c> if Operation can be Invoked, <c>False</c> otherwise.</returns>
        public virtual bool CanBeInvoked()
        {
            // The base operation can never be invoked; a derived class has to override this
            // together with Invoke.
            return false;
        }

        /// ***********************************************************************
        /// Invokes the Operation.
        /// ***********************************************************************
        /// <summary>
        /// This call will cause the operation to occur. 
        /// </summary>
        /// <returns>
        /// <c>True</c> if operation was started <c>False</c> otherwise.
        /// </returns>
        public virtual bool Invoke()
        {
            // Does nothing and reports that no operation was started.
            return false;
        }
    }
}
