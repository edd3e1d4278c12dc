/*
 * Combines the edit-field and attribute-definition contracts and adds a read-only unit label.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Reporting.Presentation.XtraReports
{
    public interface IXRAttributeModel : IEditField, IAttributeDefinition { string UnitLabel { get; } }
}
