namespace Syrofen.FlowMaster.Domain
{
    /// <summary>
    /// Defines the behavior of all FlowMaster folder element objects. 
    /// </summary>
    /// <remarks>Use <see cref="IFolderElement"/> when you need to
    /// return a set of FlowMaster folder elements. Do not externally reference a method of this 
    /// interface. It is for internal use only.
    /// </remarks>
    public interface IFolderElement
    {
        /// <summary>
        /// Returns the ID of the folder that the specified element is contained in.
        /// </summary>
        int ParentFolderID { get; }
    }
}
