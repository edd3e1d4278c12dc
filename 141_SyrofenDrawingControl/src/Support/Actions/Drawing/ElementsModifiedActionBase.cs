using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Control.Support.Actions.Drawing
{
    /// <summary>
    /// Define methods and properties for the action that is performed when elements geometry is modified in a graphical context.
    /// </summary>
    public abstract class ElementsModifiedActionBase : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of a ElementsModifiedActionBase that derives from <see cref="ActionBase{TResult, TQueryModel}"/>
        /// </summary>
        /// <param name="name">Name of the action.</param>
        /// <param name="queryApplicationState">Interface used to query the application state.</param>
        /// <param name="arguments">Argments that holds data about the elements being modified.</param>
        public ElementsModifiedActionBase(string name, IQueryGraphicalApplicationState queryApplicationState, DomainElementsChangedEventArgs arguments)
            : base(name, queryApplicationState)
        {
            // The arguments are kept unchanged for the life of the action; derived actions read
            // the project, element type, changed attribute ids and element ids from them when they
            // run.
            this.Arguments = arguments;
        }

        #endregion

        #region Properties
     
        /// <summary>
        /// Gets the <see cref="DomainElementsChangedEventArgs"/> associated with this action.
        /// </summary>
        protected DomainElementsChangedEventArgs Arguments { get; private set; }

        #endregion
    }
}
