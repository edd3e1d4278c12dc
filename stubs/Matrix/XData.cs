// Stand-in for the MatriX XMPP SDK (Matrix.dll), which can't be had: data forms (XEP-0004) as the
// collaboration core (007) calls them.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Matrix.Xml;

namespace Matrix.Xmpp.XData
{
    public enum FormType
    {
        Form,
        Submit,
        Cancel,
        Result
    }

    public enum FieldType
    {
        Unknown = 0,
        Boolean = 1,
        Fixed = 2,
        Hidden = 3,
        JidMulti = 4,
        JidSingle = 5,
        ListMulti = 6,
        ListSingle = 7,
        TextMulti = 8,
        TextPrivate = 9,
        TextSingle = 10
    }

    public class Field : XmppXElement
    {
        private static readonly string[] s_typeNames = { null, "boolean", "fixed", "hidden", "jid-multi", "jid-single", "list-multi", "list-single", "text-multi", "text-private", "text-single" };

        public Field() : base("jabber:x:data", "field")
        {
        }

        public string Var
        {
            get { return GetAttribute("var"); }
            set { SetAttribute("var", value); }
        }

        public string Label
        {
            get { return GetAttribute("label"); }
            set { SetAttribute("label", value); }
        }

        public FieldType Type
        {
            get { int i = System.Array.IndexOf(s_typeNames, GetAttribute("type")); return i < 0 ? FieldType.Unknown : (FieldType)i; }
            set { SetAttribute("type", s_typeNames[(int)value]); }
        }

        public void AddValue(string value)
        {
            Add(new XElement(Name.Namespace + "value", value));
        }
    }

    public class Item : XmppXElement
    {
        public Item() : base("jabber:x:data", "item")
        {
        }

        public IEnumerable<Field> Fields
        {
            get { return Elements().OfType<Field>(); }
        }
    }

    public class Data : XmppXElement
    {
        public Data() : base("jabber:x:data", "x")
        {
        }

        public Data(FormType type) : this()
        {
            Type = type;
        }

        public FormType Type
        {
            get { return GetAttributeEnum<FormType>("type"); }
            set { SetAttribute("type", value.ToString().ToLower()); }
        }

        public void AddField(Field field)
        {
            Add(field);
        }

        public IEnumerable<Item> GetItems()
        {
            return Elements().OfType<Item>();
        }
    }
}
