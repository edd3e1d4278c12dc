using System;
using System.Windows.Input;
using Syrofen.Support.Support;

namespace Syrofen.Framework.UI.Integration
{
  internal class RibbonHotKeyHelper
  {
    #region "Constructors"

    private RibbonHotKeyHelper()
    {
    }

    #endregion "Constructors"

    #region "Static Methods"

    internal static string ToString(ModifierKeys modifierKey, Key triggerKey)
    {
      // This check must come before the validity test, because a None key would otherwise be
      // rejected as not valid and return an empty string.
      if (GetIsNoneHotKey(modifierKey, triggerKey)) {
        return "__none__";
      }

      if (!GetIsValidShortCut(modifierKey, triggerKey)) {
        return string.Empty;
      }

      // Bare function keys print only the key name, for example "F5".
      if (modifierKey == 0) {
        return KeyToString(triggerKey);
      }

      // The resource formats the modifier and the key together, for example Ctrl with "5".
      return TextManager.Current["hfui_RibbonHotKey", ModifierKeyToString(modifierKey), KeyToString(triggerKey)];
    }



    internal static Boolean GetIsValidShortCut(ModifierKeys modifierKey, Key triggerKey)
    {
      // A key value of 0 is Key.None and is never valid, whatever the modifier.
      if (triggerKey == 0) {
        return false;
      }

      // Unmodified keys are valid only from F1 to F24, so a bare letter such as A returns false.
      if (modifierKey == 0 && (Int32)triggerKey >= (Int32)Key.F1 && (Int32)triggerKey <= (Int32)Key.F24) {
        return true;
      }

      // In the Unit Converter, "ctrl" and "alt" are used as shortcut keys as well. In that case users are likely to 
      // use hotkeys that don't have modifiers: pressing alt+c for the metric system and then ctrl for us
      // customary should work out.
      if (modifierKey == ModifierKeys.Alt) {
        if (triggerKey == Key.LeftAlt || triggerKey == Key.RightAlt) {
          return true;
        }
      }

      if (modifierKey == ModifierKeys.Control) {
        return true;
      }

      if (modifierKey == ModifierKeys.Alt) {
        return true;
      }

      if (modifierKey == ModifierKeys.Shift) {
        return true;
      }

      // This is the only multi-modifier combination accepted, in line with
      // CheckModifierKeyArgument.
      if (modifierKey == (ModifierKeys.Control | ModifierKeys.Shift)) {
        return true;
      }

      return false;
    }



    private static Boolean GetIsNoneHotKey(ModifierKeys modifierKey, Key triggerKey)
    {
      return modifierKey == 0 && triggerKey == Key.None;
    }



    private static string ModifierKeyToString(ModifierKeys modifierKey)
    {
      switch (modifierKey) {
        case ModifierKeys.Alt:
          return TextManager.Current["hfui_AltKey"];

        case ModifierKeys.Control:
          return TextManager.Current["hfui_ControlKey"];

        case ModifierKeys.Shift:
          // Supposedly, also used by the Unit Converter on OS X ... 
          return TextManager.Current["hfui_ShiftKey"];

        case ModifierKeys.Control | ModifierKeys.Shift:
          return TextManager.Current["hfui_ControlShift"];

        // Other combinations are rejected earlier, so this branch is reached only if that check
        // changes.
        default:
          return string.Empty;
      }
    }



    private static string KeyToString(Key key)
    {
      switch (key) {
        // We could convert the key names to a string by trimming the "D" off the beginning of the key's
        // name, but that may not work in another culture. D1 could be rendered as "un" in french –– in whic case
        // rendering the hot key name[-1] could lead to unpredictable results.
        // Writing the digit into the hot key representation but Key enum
        // values are D0, D1, D2. - If we need this for a Ribbon control in 
        // the Darwin UI, we will have to do some string manipulation 
        // somewhere to make the keys look right.
        case Key.D0:
          return "0";

        case Key.D1:
          return "1";

        case Key.D2:
          return "2";

        case Key.D3:
          return "3";

        case Key.D4:
          return "4";

        case Key.D5:
          return "5";

        case Key.D6:
          return "6";

        case Key.D7:
          return "7";

        case Key.D8:
          return "8";

        case Key.D9:
          return "9";

        // For other keys the enum name is used, for example "F4" or "A".
        default:
          return key.ToString();
      }
    }

    #endregion "Static Methods"
  }
}
