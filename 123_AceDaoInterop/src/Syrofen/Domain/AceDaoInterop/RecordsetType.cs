namespace Syrofen.Domain.DaoInterop {
/// <summary>
/// The values must stay equal to the engine's open options, because they are handed to it as given.
/// </summary>
public enum RecordsetType : int {
	OpenForwardOnly = 0x08,
	OpenSnapshot = 0x04,
	OpenDynaset = 0x02,
	// the names that the callers use for the same options
	ForwardOnly = OpenForwardOnly,
	Forward = OpenForwardOnly,
	ForwardOnlyReadOnly = OpenForwardOnly,
	ForwardOnlySnapshot = OpenForwardOnly,
	dbOpenForwardOnly = OpenForwardOnly,
	Snapshot = OpenSnapshot,
	dbOpenSnapshot = OpenSnapshot,
	dbOpenStatic = OpenSnapshot,
	Dynaset = OpenDynaset,
	DynaSet = OpenDynaset
} // RecordsetType
} // namespace Syrofen.Domain.DaoInterop
