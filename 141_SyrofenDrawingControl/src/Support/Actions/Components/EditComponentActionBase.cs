using Syrofen.Framework.Support.Actions;

namespace Syrofen.Drawing.Control.Support.Actions.Components
{
    /// <summary>
    /// Define methods and properties for the action that is performed when user opts to edit component information.
    /// </summary>
    public abstract class EditComponentActionBase : FeatureTrackingActionBase<int, IQueryGraphicalApplicationState>
    {
        /// <summary>
        /// The id an editor returns when it closes without a chosen element.
        /// </summary>
        protected const int NEW_ELEMENT_ID = -1;

        #region Constructors

        /// <summary>
        /// Creates a new instance of a EditComponentActionBase that derives from <see cref="FeatureTrackingActionBase{TResult, TQueryModel}"/>
        /// </summary>
        /// <param name="name">Name of the action.</param>
        /// <param name="queryApplicationState">Interface used to query the application state.</param>
        /// <param name="id">The id of the element being edited.</param>
        public EditComponentActionBase(string name, IQueryGraphicalApplicationState queryApplicationState, int id)
            : base(name, queryApplicationState)
        {
            // The element id is set once here and cannot be changed by derived actions, so the
            // whole edit works on one element.
            ElementId = id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the id of the element being edited.
        /// </summary>
        protected int ElementId { get; private set; }

        #endregion
    }
}
