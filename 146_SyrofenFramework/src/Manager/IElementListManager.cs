namespace Syrofen.Framework.Manager
{
    ///<summary>
    //Defines a child tpe that is owned by a IElementListManager
    //</summary>
    public interface IElementListManagerElement : Syrofen.Support.Support.IEditLabeled
    {
        /// <summary>
        /// Identifier kept apart from the element's position in its manager's list.
        /// </summary>
        int ID { get; }
    }

    /// <summary>
    /// A very light weight collection of 'something'
    /// </summary>
    public partial interface IElementListManager
        : Syrofen.Support.Support.IListManager
    {
        int Count { get; }
        int Add();    
        void Delete(int index);
        ElementListManagerElementCollection Elements();
    }
}
