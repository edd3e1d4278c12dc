// Stand-in for the MatriX XMPP SDK (Matrix.dll), which can't be had: the addresses, event
// arguments and enum-name attribute that the collaboration core (007) calls.
using System;

namespace Matrix
{
    /// <summary>An XMPP address user@server/resource.</summary>
    public class Jid
    {
        public Jid()
        {
        }

        public Jid(string jid)
        {
            if (string.IsNullOrEmpty(jid))
                return;
            int slash = jid.IndexOf('/');
            if (slash >= 0)
            {
                Resource = jid.Substring(slash + 1);
                jid = jid.Substring(0, slash);
            }
            int at = jid.IndexOf('@');
            if (at >= 0)
            {
                User = jid.Substring(0, at);
                jid = jid.Substring(at + 1);
            }
            Server = jid;
        }

        public string User { get; set; }

        public string Server { get; set; }

        public string Resource { get; set; }

        public string Bare
        {
            get { return string.IsNullOrEmpty(User) ? Server : User + "@" + Server; }
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Resource) ? Bare : Bare + "/" + Resource;
        }

        public static implicit operator Jid(string jid)
        {
            return jid == null ? null : new Jid(jid);
        }
    }

    public class EventArgs : System.EventArgs
    {
        public object State { get; set; }
    }

    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs()
        {
        }

        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; set; }
    }

    public class JidEventArgs : EventArgs
    {
        public Jid Jid { get; set; }
    }

    public class StreamErrorEventArgs : EventArgs
    {
        public Matrix.Xmpp.Stream.Error Error { get; set; }
    }
}

namespace Matrix.Attributes
{
    /// <summary>The wire name of an enum member.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class NameAttribute : Attribute
    {
        public NameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
