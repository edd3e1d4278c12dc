using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Stores categories as tree elements, addressed by integer ID or by name.
    /// </summary>
    public interface IWorkspaceCategoryManager : ITreeElementManager
    {
        bool HasField( int categoryID, IField field );
        /// <summary>
        /// Returns an int for the added field.
        /// </summary>
        int AddField( int categoryID, IField field );
        bool RemoveField( int categoryID, IField field );
        /// <summary>
        /// Looks the field up by name within the given category.
        /// </summary>
        IField Field( int categoryID, string fieldName );

        /// <summary>
        /// Adds and persists the specified category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <returns>int - id of category that has been added.</returns>
        /// <remarks> GetID() should be used to obtain category if it already exists.
        /// This method really should be getting renamed to AddCategoryElement
        /// because all it adds (and persists) as a node to the manager.  It
        /// doesn't really do a category field impact.
        /// </remarks>
        int AddCategory( string category );

        /// <summary>
        /// Check this first, or use CategoryID, to avoid adding a duplicate name.
        /// </summary>
        bool CategoryExists( string category );

        int CategoryID( string category );

        /// <summary>
        /// Takes both old and new names so that references to the old label can be found.
        /// </summary>
        void UpdateLabel( int id, string oldCategory, string newCategory );

        void Clear();

        void Sort();

        /// <summary>
        /// Brings stored field data in line with schema changes for one element type.
        /// </summary>
        void UpdatedPersistedFieldInformation( int elementTypeId,
            IDataSourceSchemaUpdateResults schemaUpdateResults );

        void CleanUpCategories();
    }
}
