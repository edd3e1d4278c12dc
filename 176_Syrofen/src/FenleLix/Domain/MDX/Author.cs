/*
 * Describes the tool that wrote the exchange file as an "Author" element with four string
 * attributes, Product, Manufacturer, Version and User, each defaulting to empty. It has no child
 * elements, and MDXFile adds it beside Site.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class Author : Element
    {
        public const string PRODUCT = "Product";
        public const string MANUFACTURER = "Manufacturer";
        public const string VERSION = "Version";
        public const string USER = "User";
        public const string DATE = "Date";

        public Author() : base("Author") {}

        protected override void InitializeAttributeDefinitions()
        {
                AddStringAttribute(PRODUCT, "");
                AddStringAttribute(MANUFACTURER, "");
                AddStringAttribute(VERSION, "");
                AddStringAttribute(USER, "");
        }

        protected override void InitializeChildElements(){}
    }
}
