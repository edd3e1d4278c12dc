/*
 * Declares two read-write flags for entitlement license options, with no behavior.
 */
using System.Xml.Serialization;

namespace Syrofen.Framework.Application
{
    public interface IEntitlementLicenseOptions
    {
        bool EnableEntitlements { get; set; }
        bool ShowEntitlementOptionsOnStartup { get; set; }
    }
}
