/*
 * Manages the "DepthAreas" collection. It adds no attributes or children of its own, and the
 * ElementManager base calls GetNewElement to create each child, which is always a DepthArea.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class DepthAreas : ElementManager
    {
        /// <summary>
        /// The constructor
        /// </summary>
        public DepthAreas()
            : base("DepthAreas")
        {
        }

        #region Implementation

        protected override Element GetNewElement()
        {
            return new DepthArea();
        }

        #endregion

        #region Initialize

        protected override void InitializeAttributeDefinitions()
        {
            //Has no attributes
        }

        protected override void InitializeChildElements()
        {
            //Has no children
        }

        #endregion
    }
}
