/*
 * Stream-level error conditions, named after the XMPP stream errors, each pinned to an explicit
 * number from 0 to 23 so that stored or compared values stay fixed if members are reordered.
 */
namespace Bentley.Collaboration.Core.Models
{
    public enum ErrorConditionType
    {
        /// <summary>
        /// Sits at -1, outside the 0 to 23 range, so an unset field holds 0 (BadFormat), not this
        /// value.
        /// </summary>
        UnknownCondition = -1,
        BadFormat = 0,
        BadNamespacePrefix = 1,
        Conflict = 2,
        ConnectionTimeout = 3,
        HostGone = 4,
        HostUnknown = 5,
        ImproperAddressing = 6,
        InternalServerError = 7,
        InvalidFrom = 8,
        InvalidId = 9,
        InvalidNamespace = 10,
        InvalidXml = 11,
        NotAuthorized = 12,
        PolicyViolation = 13,
        RemoteConnectionFailed = 14,
        ResourceConstraint = 15,
        RestrictedXml = 16,
        SeeOtherHost = 17,
        SystemShutdown = 18,
        UndefinedCondition = 19,
        UnsupportedEncoding = 20,
        UnsupportedStanzaType = 21,
        UnsupportedVersion = 22,
        XmlNotWellFormed = 23
    }
}
