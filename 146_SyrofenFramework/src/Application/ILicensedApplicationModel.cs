using System.Windows.Forms;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Specifies the contract for a licensed application model.
    /// </summary>
    public interface ILicensedApplicationModel
    {
        /// <summary>
        /// Gets registered user
        /// </summary>
        string RegisteredUser { get; }

        /// <summary>
        /// Gets registered company
        /// </summary>
        string RegisteredCompany { get; }

        /// <summary>
        /// Gets model size allowed
        /// </summary>
        int ModelSizeLimit { get; }

        /// <summary>
        /// ExpirationDate is returned as a string, so callers should read it together with
        /// HasExpiration.
        /// </summary>
        bool HasExpiration { get; }
        string ExpirationDate { get; }

        /// <summary>
        /// Tells whether the feature level can be changed from inside the product.
        /// </summary>
        bool SupportsInProductFeatureLevelChange { get; }
    }
}
