/*
 * Translates between the names shown in the change log UI and the names the data uses.
 * GetActualFieldName swaps six domain label keys for their HMI field names and passes any other
 * value through. ActionsMap turns a localized change-type caption back into its fixed action name,
 * such as "Added" or "AlternativeMerged".
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.ChangeLog.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Library
{
  public static class ChangeLogLibrary
  {
    private static IDictionary<string, string> _actionsMap;

    /// <summary>
    /// Returns the input unchanged unless it is one of the six keys below. For example,
    /// "domainGeometryFieldLabel" gives "HMIGeometry" and "Foo" gives "Foo". A null input matches
    /// no case and comes back as null.
    /// </summary>
    public static string GetActualFieldName(string field)
    {
      string actualFieldName = field;

      switch (field)
      {
        case "domainTopologyStartNodeIDLabel":
          actualFieldName = "HMITopologyStartNodeID";
          break;
        case "domainTopologyStopNodeIDLabel":
          actualFieldName = "HMITopologyStopNodeID";
          break;
        case "domainTopologyDownstreamLinkIDLabel":
          actualFieldName = "HMITopologyDownstreamLinkID";
          break;
        case "domainActiveTopologyIsActive":
          actualFieldName = "HMIActiveTopologyIsActive";
          break;
        case "domainTopologyReferenceNodeLinkIDLabel":
          actualFieldName = "HMITopologyReferenceNodeLinkID";
          break;
        case "domainGeometryFieldLabel":
          actualFieldName = "HMIGeometry";
          break;
      }
      return actualFieldName;
    }

    /// <summary>
    /// Keys are the captions from TextManager.Current and values are the fixed action names, so a
    /// caption shown in a list maps back to its stored action. The map is built on the first read
    /// and kept in the static field, so the captions are read only once. Dictionary.Add throws if
    /// two captions have the same text.
    /// </summary>
    public static IDictionary<string, string> ActionsMap
    {
      get
      {
        if (_actionsMap == null)
        {
          _actionsMap = new Dictionary<string, string>();
          _actionsMap.Add(TextManager.Current["ChangeType_Added"], "Added");
          _actionsMap.Add(TextManager.Current["ChangeType_Deleted"], "Deleted");
          _actionsMap.Add(TextManager.Current["ChangeType_Modified"], "Modified");
          _actionsMap.Add(TextManager.Current["ChangeType_Restored"], "Restored");
          _actionsMap.Add(TextManager.Current["ChangeType_TrackingTurnedOff"], "TrackingTurnedOff");
          _actionsMap.Add(TextManager.Current["ChangeType_AlternativeAdded"], "AlternativeAdded");
          _actionsMap.Add(TextManager.Current["ChangeType_AlternativeDeleted"], "AlternativeDeleted");
          _actionsMap.Add(TextManager.Current["ChangeType_AlternativeRestored"], "AlternativeRestored");
          _actionsMap.Add(TextManager.Current["ChangeType_AlternativeModified"], "AlternativeModified");
          _actionsMap.Add(TextManager.Current["ChangeType_AlternativeParentChanged"], "AlternativeParentChanged");
          _actionsMap.Add(TextManager.Current["ChangeType_AlternativeMerged"], "AlternativeMerged");
        }

        return _actionsMap;
      }
    }
  }
}
