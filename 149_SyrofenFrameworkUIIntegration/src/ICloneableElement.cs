namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// A common interface for elements that implement a methodology
    /// to clone themselves. How it is implemented and used, is defined
    /// by the foreign code. 
    /// </summary>
    public interface ICloneableElement
    {
        /// <summary>
        /// Requests the container that hosts the present instance of an 
        /// <see cref="ICloneableElement"/> in a cloned state. 
        /// This is just an indication of cloning request, the elements
        /// themselves do not receive any references to the generated clones. 
        /// </summary>
        void AddClone();
    }
}   // Syrofen.Framework.UI.Integration
