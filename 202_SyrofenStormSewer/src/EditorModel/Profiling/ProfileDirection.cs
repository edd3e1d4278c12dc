namespace Syrofen.StormSewer.EditorModel.Profiling
{
    /// <summary>
    /// The direction a profile is drawn in, as the profile settings' ProfileDirection stores it: 0 draws the
    /// upstream end on the left (ProfileSettingsElement.LeftIsUpstream), 1 the other way (used by
    /// ProfileAxisOptionsEditorModel).
    /// </summary>
    public enum ProfileDirection
    {
        LeftToRight = 0,
        RightToLeft = 1
    }
}
