// The base of the MDX XML element model's one-of slots (OnlineControl, StorageStructure). Only the
// members its callers use.

namespace Syrofen.FenleLix.Domain.Xml
{
    /// <summary>
    /// An element holding at most one child, whose element name is the choice made; the element for
    /// a choice name is made by InitializeChoiceElement.
    /// </summary>
    public abstract class ElementChoice : Element
    {
        protected ElementChoice(string name) : base(name)
        {
        }

        protected abstract Element InitializeChoiceElement(string choice);

        protected override void InitializeAttributeDefinitions() { }

        protected override void InitializeChildElements() { }

        /// <summary>The element chosen, or null when no choice has been made.</summary>
        public Element GetCurrentChoice()
        {
            foreach (Element child in GetChildren())
                return child;
            return null;
        }

        /// <summary>
        /// Makes the named choice (replacing any other one) and returns its element; the same
        /// element while that choice stays made.
        /// </summary>
        public Element GetChoiceItem(string choice)
        {
            Element current = GetCurrentChoice();
            if (current != null && current.Name == choice)
                return current;

            RemoveChildElements();
            Element element = InitializeChoiceElement(choice);
            AddChildElement(element);
            return element;
        }

        internal override Element GetOrCreateChildForXml(string elementName)
        {
            return GetChoiceItem(elementName);
        }
    }
}
