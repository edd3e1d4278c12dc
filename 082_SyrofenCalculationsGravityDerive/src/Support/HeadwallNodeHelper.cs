using Syrofen.Domain;

namespace Syrofen.Calculations.GravityDerived.Support
{
    /// <summary>
    /// This is a wrapper class, used to help with Headwall-specific calculation
    /// tasks.
    /// </summary>
    public class HeadwallNodeHelper : CrossSectionNodeHelper
    {
        #region Construction

        /// <summary>
        /// Adds no state of its own.
        /// </summary>
        public HeadwallNodeHelper(IDomainDataSet domainDataSet)
            : base(domainDataSet) { }

        #endregion

        /// <summary>
        /// The base class's cross-section node logic uses this value to pick which linked elements
        /// it handles.
        /// </summary>
        protected override DomainElementType LinkType
        {
            get { return DomainElementType.Headwall; }
        }

    }
}
