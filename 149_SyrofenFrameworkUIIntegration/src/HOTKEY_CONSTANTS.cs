/*
 * Win32 hot-key message number and modifier bit flags, which combine by bitwise OR.
 */
namespace Syrofen.Framework.UI.Integration
{
    internal struct HOTKEY_CONSTANTS
    {
        public const uint WM_HOTKEY = 0x0312;

        public const int MOD_ALT = 0x0001;
        public const int MOD_CONTROL = 0x0002;                  
        public const int MOD_SHIFT = 0x0004;
        public const int MOD_WIN = 0x0008;
    }
}
