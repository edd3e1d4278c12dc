// Stand-in for DevExpress.LookAndFeel.UserLookAndFeel: the visual style of a DevExpress window. The
// stand-in's windows are plain WinForms, so the style is only remembered.
namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle
    {
        Flat,
        UltraFlat,
        Style3D,
        Office2003,
        WindowsXP,
        Skin
    }

    public class UserLookAndFeel
    {
        LookAndFeelStyle m_style = LookAndFeelStyle.Skin;
        bool m_useWindowsXPTheme;

        public LookAndFeelStyle Style
        {
            get { return m_style; }
            set { m_style = value; }
        }

        public bool UseWindowsXPTheme
        {
            get { return m_useWindowsXPTheme; }
            set { m_useWindowsXPTheme = value; }
        }

        public void SetWindowsXPStyle()
        {
            Style = LookAndFeelStyle.WindowsXP;
            UseWindowsXPTheme = true;
        }
    }
}
