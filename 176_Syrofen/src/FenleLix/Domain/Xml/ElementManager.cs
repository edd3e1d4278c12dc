// The base of the MDX XML element model's lists (Pipes, Areas, Networks, ...). Only the members its
// callers use.
using System.Collections.Generic;

namespace Syrofen.FenleLix.Domain.Xml
{
    /// <summary>
    /// An element whose children are a list of items of one kind, each made by GetNewElement.
    /// </summary>
    public abstract class ElementManager : Element
    {
        protected ElementManager(string name) : base(name)
        {
        }

        protected abstract Element GetNewElement();

        protected override void InitializeAttributeDefinitions() { }

        protected override void InitializeChildElements() { }

        /// <summary>Adds a new item to the list and returns it.</summary>
        public Element ApplyNewElement()
        {
            Element element = GetNewElement();
            AddChildElement(element);
            return element;
        }

        public void AddChild(Element element)
        {
            AddChildElement(element);
        }

        public void AddChildren(IEnumerable<Element> elements)
        {
            foreach (Element element in elements)
                AddChildElement(element);
        }

        /// <summary>Every child element of a file is a new item of the list.</summary>
        internal override Element GetOrCreateChildForXml(string elementName)
        {
            return ApplyNewElement();
        }
    }
}
