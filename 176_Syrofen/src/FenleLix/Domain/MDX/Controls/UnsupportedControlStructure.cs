/*
 * An Element with a caller-given name that registers no attributes and no child elements, so it
 * carries nothing of its own.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX.Controls
{
    public class UnsupportedControlStructure : Element
    {
        #region Constructors
        public UnsupportedControlStructure(string name)
            : base(name)
        {
        }

        protected override void InitializeAttributeDefinitions()
        { }



        protected override void InitializeChildElements()
        { }

        #endregion
    }
}
