namespace Syrofen.Framework.Windows.Forms.Forms
{
    /// <summary>
    /// Win32 list-view message and style constants used by the forms in this namespace.
    /// </summary>
    public static class FormsTools
    {
        public const int LVM_FIRST = 0x1000;
        public const int LVM_SETEXTENDEDLISTVIEWSTYLE = LVM_FIRST + 54;
        public const int LVM_GETEXTENDEDLISTVIEWSTYLE = LVM_FIRST + 55;
        public const int LVS_EX_LABELTIP = 0x00004000;
    }
}
