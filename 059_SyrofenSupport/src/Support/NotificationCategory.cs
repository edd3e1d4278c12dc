namespace Syrofen.Support.Support
{
    /// <summary>
    /// The kind of element a drainage import (163) files a notification or a table's user-defined
    /// data under: its nodes, inlets and conduits. The values are the storm-sewer domain element
    /// types that the import gives each kind (manhole 1, catch basin 2, conduit 3), as the import
    /// hands them on as element type ids.
    /// </summary>
    public enum NotificationCategory
    {
        Node = 1,
        Inlet = 2,
        Conduit = 3,
    }
}
