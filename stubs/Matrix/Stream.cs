// Stand-in for the MatriX XMPP SDK (Matrix.dll), which can't be had: the stream error element as
// the collaboration core (007) calls it.
using Matrix.Xml;

namespace Matrix.Xmpp.Stream
{
    public enum ErrorCondition
    {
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

    public class Error : XmppXElement
    {
        public Error() : base("http://etherx.jabber.org/streams", "error")
        {
        }

        /// <summary>
        /// The stub keeps the condition in a "condition" attribute holding the member name, such as
        /// BadFormat, whereas RFC 6120 stream errors carry it as a child element.
        /// </summary>
        public ErrorCondition Condition
        {
            get { return GetAttribute("condition") == null ? ErrorCondition.UnknownCondition : GetAttributeEnum<ErrorCondition>("condition"); }
            set { SetAttribute("condition", value.ToString()); }
        }

        public string Text
        {
            get { return GetTag("text"); }
            set { SetTag("text", value); }
        }
    }
}
