/*
 * String keys for design standard message fields. Every one except DisplayMessage returns the name
 * of a property on DesignStandardMessageBase, such as "Level" or "ElementId".
 */
using System;

namespace Syrofen.DesignStandards
{
    public struct DesignStandardMessagesFieldName
    {
        public static String NotificationLevel { get { return "Level"; } }
        public static String StandardLabel { get { return "StandardLabel"; } }
        public static String ElementTypeID { get { return "ElementType"; } }
        public static String DomainElementTypeIDString { get { return "DomainElementTypeIDString"; } }
        public static String ElementID { get { return "ElementId"; } }
        public static String ElementLabel { get { return "Label"; } }
        public static String DisplayMessage { get { return "CustomDisplayMessage"; } }
    }
}
