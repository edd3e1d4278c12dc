/*
 * Win32 WM_SYSCOMMAND command values for close, maximize, minimize, move, the keyboard menu,
 * restore and size.
 */
namespace Syrofen.Framework.UI.Integration
{
    internal struct SYSTEM_COMMAND_CONSTANTS
    {
        public const uint SC_CLOSE     = 0xF060;
        public const uint SC_MAXIMIZE  = 0xF030;
        public const uint SC_MINIMIZE  = 0xF020;
        public const uint SC_MOVE      = 0xF010;
        public const uint SC_KEYMENU   = 0xF100;
        public const uint SC_RESTORE   = 0xF120;
        public const uint SC_SIZE      = 0xF000;
    }
}
