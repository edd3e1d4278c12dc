using System.Collections;
using Bentley.Ogc;

namespace Bentley.Geospatial
{
    /// ***********************************************************************
    /// This concrete implementation of the IOgcOperationCollection interface provides a bare minimum 
    /// implementation of a IOgcDescribedObject.  Rather than using this concrete implementation directly,
    /// it is expected that clients would derive their own concrete implementation and
    /// override the appropriate virtual methods you with thos appropriate to your application
    /// ***********************************************************************
    public class COperationCollection : CDescribedObject, IOgcOperationCollection
    {        
        /// ***********************************************************************
	    /// Copy constructor
	    /// ***********************************************************************
        protected COperationCollection(
            COperationCollection operations) : base(operations)
		{
			// The copy has its own list, but the operation objects in it are shared with the
			// source, not cloned.
			m_operations            = new ArrayList();
            uint ii = 0;
            // The test before the do-while skips the loop for an empty source, which would
            // otherwise read index 0 and throw.
            if (ii < operations.CountOperations())
            {
                do
                {
                    m_operations.Add(operations.GetOperation(ii));
                    ++ii;
                }
                while (ii < operations.CountOperations());
            }

			// The cache is not shared with the source; it is built again from the list the first
			// time Operations is read.
			m_operationsCache       = null;                
            m_cacheDirty            = true;
        }

        /// ***********************************************************************
        /// Constructor.
        /// ***********************************************************************
        public COperationCollection()
        {
			m_operations			= new ArrayList();
			m_operationsCache       = null;
			m_cacheDirty			= true;
        }

        /// ***********************************************************************
        /// Gets the operations.
        /// ***********************************************************************
        public virtual IOgcOperation[] Operations
        {
			get
			{
				BuildCacheIfRequired();
				// For an empty collection this returns null, not an empty array. Callers get the
				// same cached array until the collection changes, so writing into it changes what
				// later readers see.
				return m_operationsCache;
			}
        }

        /// ***********************************************************************
        /// Gets the number of operations present.
        /// ***********************************************************************
        public virtual uint CountOperations()
        {
            return (uint)m_operations.Count;
        }

		/// ***********************************************************************
        /// <summary>
		/// Gets the operation that appears at a specified location in the 
		/// collection.
        /// </summary>
        /// <param name="Index">
		/// The Index parameter defines the ordinal location of the layer in 
		/// the collection of layers. Zero is the first operation in the 
		/// collection.
		/// 
		/// The Index parameter must be greater than or equal to zero, but less 
		/// than the total number of operations in the rule base.
        /// </param>
        /// <returns>IOgcOperation</returns>
        /// ***********************************************************************
        public virtual IOgcOperation GetOperation(uint Index)
        {
            // An index at or past CountOperations throws from the list, since the int index is out
            // of range.
            return (IOgcOperation)m_operations[(int)Index];
        }

		/// ***********************************************************************
        /// <summary>
		/// Adds the mapLayer to the end of the collection.
        /// </summary>
        /// <param name="mapLayer">
		/// The mapLayer to add to the collection.
        /// </param>
        /// <returns>bool</returns>
		/// ***********************************************************************
        public virtual bool AddOperation(IOgcOperation mapLayer)
        {
            // Null and duplicate operations are both stored as given; no check is made.
            m_operations.Add(mapLayer);
			// Marks the cache dirty so the next Operations read includes the new entry.
			this.m_cacheDirty = true;
            this.AdviseContentModified();
			return true;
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
            return new COperationCollection(this);
        }

		/// ***********************************************************************
        /// Builds the cache if required.
        /// ***********************************************************************
        private void BuildCacheIfRequired()
        {
            // The array is rebuilt only after a change, so repeated reads cost nothing while the
            // list stays the same.
            if (m_cacheDirty)
            {
                m_operationsCache = null;
                
                // An empty list leaves the cache null instead of making an empty array.
                if (this.CountOperations() > 0)
                {
                    m_operationsCache = new IOgcOperation[this.CountOperations()];
                    uint ii = 0;
                    if (ii < this.CountOperations())
                    {
                        do
                        {
                            m_operationsCache[ii] = this. GetOperation(ii);
                            ++ii;
                        }
                        while (ii < this.CountOperations());
                    }
                }

                // Cleared only once the array is fully built, so a failure part way leaves the
                // cache marked dirty.
                m_cacheDirty = false;
            }
        }
        
        /// <summary>
		/// Member field.
		/// </summary> 
		/// The ordered collection of operations
		protected ArrayList m_operations;

		/// <summary>
        /// Member field.
        /// </summary> 
		/// The operations collection as in array
		private IOgcOperation [] m_operationsCache;

		/// <summary>
		/// Member field.
		/// </summary> 
		/// Dirty flag indicating whether or not the cache past
		/// the operations needs to be refreshed.
		private bool m_cacheDirty;
    }
}
