/*
 * Manages the "Areas" collection; the ElementManager base calls GetNewElement for each new child,
 * so every child is an Area.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class Areas : ElementManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Areas()
            : base("Areas")
        {
        }

        #region Implementation

        protected override Element GetNewElement()
        {
            return new Area();
        }

        #endregion
    }
}
