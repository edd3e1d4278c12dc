// The commands the CAD host sends to the facade (ApplicationManager.ExecuteCommandByElements and
// ExecuteCommandByElement take them as the host's long command ID). The members are not the host's own
// numbers: of those only the four that 199's component sends as one ID collection (4003, 5016, 5021
// and 6159) are known, and nothing tells which command each is, so every member is numbered in this
// part's range.
namespace Syrofen.Melrevik.AutoCAD.Application
{
    public enum CommandType : long
    {
        EditXY = 200001,
        ViewProperties = 200002,
        Graph = 200003,
        Table = 200004,
        OpenSolver = 200005,
        ConvertLink = 200006,
        OpenOutletStrucSolver = 200007,
        OpenOvertopWeirSolver = 200008,
        SelectionSelect = 200009,
        SelectionDeselect = 200010,
        MoveContentToBack = 200011,
        EditProfilePoint = 200012,
        CreateCalcProfile = 200013,
        CreatePipeFlowdownReport = 200014,
        CreatePrototype = 200015,
        PrototypeUpdate = 200016,
        SetLocation = 200017,
        Profile = 200018,
        ProfileReport = 200019,
        Report = 200020,
        ReverseLink = 200021,
        GraphByType = 200022,
        ViewReport = 200023,
        Alternatives = 200024,
        IsCulvert = 200025,
        HasOvertoppingWeir = 200026
    }
}
