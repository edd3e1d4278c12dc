/*
 * Builds a field definition from a field and a name, passing null as the base's first argument.
 */
using Syrofen;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.XtraReports.Adapting
{
    public class XRFieldDefinition : FieldDefinition
    {
        public XRFieldDefinition(IField field, string name) : base(null, field, name) { }
    }
}
