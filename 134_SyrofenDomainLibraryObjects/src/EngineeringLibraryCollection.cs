using System.Collections;

namespace Syrofen.Domain.LibraryObjects
{
    #region EngineeringLibraryCollection

    /// <summary>
    /// EngineeringLibraryCollection class.
    /// </summary>
    public sealed class EngineeringLibraryCollection : CollectionBase
    {
        #region Constructors

        /// <summary>
        /// EngineeringLibraryCollection constructor.
        /// </summary>
        public EngineeringLibraryCollection()
        {
        }
        #endregion


        #region Properties

        /// <summary>
        /// Returns the engineering library from the specified index position.
        /// </summary>
        public IEngineeringLibrary this[int index]
        {
            // Throws InvalidCastException if a non-library item was added through the untyped
            // IList interface.
            get { return (IEngineeringLibrary)this.List[index]; }
        }
        #endregion


        #region Methods

        /// <summary>
        /// Adds an engineering library to the collection.
        /// </summary>
        /// 
        public void Add(IEngineeringLibrary alibrary)
        {
            // Null and duplicate entries are accepted; CollectionBase does not check for either.
            this.List.Add(alibrary);
        }
        #endregion
    }

    #endregion
}
