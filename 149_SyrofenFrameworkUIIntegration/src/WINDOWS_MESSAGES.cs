/*
 * Win32 window message numbers for activation, menus, painting, mouse clicks, the non-client area,
 * sizing, moving and system keys.
 */
namespace Syrofen.Framework.UI.Integration
{
    internal struct WINDOWS_MESSAGES
    {
        public const int WM_ACTIVATEAPP     = 0x001C;
        public const int WM_ENTERMENULOOP   = 0x0211;
        public const int WM_ERASEBKGND      = 0x0014;
        /// <summary>
        /// Some entries are written with fewer hex digits; 0x232 is the same value as 0x0232.
        /// </summary>
        public const int WM_EXITSIZEMOVE    = 0x232;
        public const int WM_GETMINMAXINFO   = 0x0024;
        public const int WM_LBUTTONUP       = 0x0202;
        public const int WM_LBUTTONDBLCLICK = 0x0203;
        public const int WM_MOVE            = 0x0003;
        /// <summary>
        /// NC-prefixed messages concern the non-client area, the frame and title bar outside the
        /// client area.
        /// </summary>
        public const int WM_NCLBUTTONDBLCLK = 0x00A3;    
        public const int WM_NCPAINT         = 0x0085;    
        public const int WM_NCACTIVATE      = 0x0086;   
        public const int WM_NCCALCSIZE      = 0x0083;
        public const int WM_NCRBUTTONDOWN   = 0x00A4;   
        public const int WM_NCRBUTTONUP     = 0x00A5; 
        public const int WM_PAINT           = 0x000F;
        public const int WM_PARENTNOTIFY    = 0x210;
        public const int WM_RBUTTONDOWN     = 0x204;        
        public const int WM_SIZE            = 0x0005;
        public const int WM_SIZING          = 0x0214;
        public const int WM_SYSCHAR         = 0x0106;
        public const int WM_SYSCOMMAND      = 0x0112;
        public const int WM_SYSKEYDOWN      = 0x0104;
        public const int WM_SYSKEYUP        = 0x0105;
        public const int WM_UNINITMENUPOPUP = 0x0125;
        /// <summary>
        /// WM_WINDOWPOSCHANGING is sent before a size or position change takes effect and lets a
        /// handler alter its WINDOWPOS; WM_WINDOWPOSCHANGED follows the change.
        /// </summary>
        public const int WM_WINDOWPOSCHANGED= 0x0047;                    
        public const int WM_WINDOWPOSCHANGING = 0x0046;                 
    }
}
