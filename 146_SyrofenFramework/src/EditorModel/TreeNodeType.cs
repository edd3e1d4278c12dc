/*
 * Kinds of tree node: manager, element, fields folder, field and scenario.
 */
namespace Syrofen.Framework.EditorModel
{
    public enum TreeNodeType
    {
        Manager,
        Element,
        FieldsFolder,
        Field,
        Scenario
    };
}
