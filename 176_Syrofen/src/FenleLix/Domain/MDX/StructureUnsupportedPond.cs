/*
 * Storage element for structure names that the StorageStructure switch has no case for. It keeps
 * the element name, registers no attributes or children, and always reports a footprint of 100.0.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class StructureUnsupportedPond : Element, IStorageStructure
    {

        public StructureUnsupportedPond(string name)
            : base(name)
        {
        }

        public double GetAreaFootPrint()
        {
            return 100.0;
        }

        protected override void InitializeAttributeDefinitions()
        {
        }

        protected override void InitializeChildElements() { }
    }
}
