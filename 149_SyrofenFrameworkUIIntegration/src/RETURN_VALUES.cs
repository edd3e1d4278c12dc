/*
 * Win32 BOOL-style integers: zero is FALSE and one is TRUE.
 */
namespace Syrofen.Framework.UI.Integration
{
    internal struct RETURN_VALUES
    {
        public const int FALSE = 0;
        public const int TRUE = 1;
    }
}
