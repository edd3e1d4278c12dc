// The stored field names of the water schema's logical control support types
// (138's IdahoSchema.txt: IdahoControl, IdahoControlCondition, IdahoControlAction, and the
// IdahoLogicalControlSet collection) that ControlSetElementManager and ControlSetManagerUndoableAction read by name (member.ToString()).
namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    public enum IdahoLogicalControlDatastoreField
    {
        ControlType,
        IdahoControl_ControlCondition,
        IdahoControl_ControlAction,
        LogicalType_HasElse,
        LogicalType_ElseAction,
    }

    public enum IdahoLogicalControlConditionDatastoreField
    {
        ConditionType,
        IdahoControlCondition_DefineDescription,
        IdahoControlCondition_Description,
    }

    public enum IdahoLogicalControlActionDatastoreField
    {
        ControlActionType,
        IdahoControlAction_DefineDescription,
        IdahoControlAction_Description,
    }

    public enum LogicalControlCollectionDatastoreField
    {
        ElementID,
        LogicalControlCollection_IdahoLogicalControlID,
    }
}
