using System.Collections;

namespace Syrofen.Domain.DataObjects.Water
{
    /// <summary>
    /// Minor loss lookup offered by the Jet connection only.
    /// </summary>
    public interface IIdahoDataConnectionSearch
    {
        /// <summary>
        /// Gets the unified minor loss values.
        /// </summary>
        /// <param name="domainElementTypeID">The domain element type ID.</param>
        /// <param name="physicalAltId">The physical alternative ID.</param>
        /// <returns>The minor loss values keyed by domain element ID.</returns>
        IDictionary GetUnifiedMinorLossValues(int domainElementTypeID, int physicalAltId);
    }
}
