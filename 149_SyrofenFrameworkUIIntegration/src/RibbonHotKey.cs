using System;
using System.Collections.Generic;
using Telerik.Windows.Controls;
using System.Windows.Input;
using Syrofen.Support.Support;

namespace Syrofen.Framework.UI.Integration
{
  /// <summary>
  /// This implementation of RibbonHotKey makes up for Telerik not implementing support for defining
  /// combinations of ctrl, alt and shift on RadRibbonButton. Since only the HotKeyManager can bind such
  /// hot keys to RadRibbonButtons and since HotKeyManager stores a RadRibbonButton reference in a 
  /// reference collection together with a HotKey, making sure every RibbonHotKey is a unique instance
  /// is crucial. In this concrete implementation, factory methods supply the caller with unique
  /// instances of RibbonKeyHot based on the key parameters provided to the factory method. Since some
  /// key combinations get to be defined often and since the factory methods return an instance to a
  /// cached unique RibbonHotKey, it is possible to say:
  /// 
  ///     if (e.Handled == false && e.HotKey == RibbonHotKey.Ctrl5) {...}
  /// 
  /// This will check for 
  ///   - whether the event has been handled at all
  ///   - whether the ctrl key is down
  ///   - whether the trigger key is the number 5
  /// </summary>
  public class RibbonHotKey
  {
    #region "Fields"

    private static IDictionary<string, RibbonHotKey> m_hotKeyCache = null;

    private string m_toStringRepresentation = string.Empty;

    #endregion "Fields"

    #region "Properties"

    /// <summary>
    /// Maps to the "__none__" signature, which keeps it apart from every real key in the cache.
    /// </summary>
    public static RibbonHotKey None { get { return GetRibbonHotKey(ModifierKeys.None,      Key.None); } } // default for RibbonButtons

    /// <summary>
    /// F3 is omitted here and exposed below as internal only.
    /// </summary>
    public static RibbonHotKey F1   { get { return NewFunctionKeyHotKey(Key.F1); } }
    public static RibbonHotKey F2   { get { return NewFunctionKeyHotKey(Key.F2); } }
    public static RibbonHotKey F4   { get { return NewFunctionKeyHotKey(Key.F4); } }
    public static RibbonHotKey F5   { get { return NewFunctionKeyHotKey(Key.F5); } }
    public static RibbonHotKey F6   { get { return NewFunctionKeyHotKey(Key.F6); } }
    public static RibbonHotKey F7   { get { return NewFunctionKeyHotKey(Key.F7); } }
    public static RibbonHotKey F8   { get { return NewFunctionKeyHotKey(Key.F8); } }
    public static RibbonHotKey F9   { get { return NewFunctionKeyHotKey(Key.F9); } }

    public static RibbonHotKey Ctrl0 { get { return NewCtrlKeyHotKey(Key.D0); } }
    public static RibbonHotKey Ctrl1 { get { return NewCtrlKeyHotKey(Key.D1); } }
    public static RibbonHotKey Ctrl2 { get { return NewCtrlKeyHotKey(Key.D2); } }
    public static RibbonHotKey Ctrl3 { get { return NewCtrlKeyHotKey(Key.D3); } }
    public static RibbonHotKey Ctrl4 { get { return NewCtrlKeyHotKey(Key.D4); } }
    public static RibbonHotKey Ctrl5 { get { return NewCtrlKeyHotKey(Key.D5); } }
    public static RibbonHotKey Ctrl6 { get { return NewCtrlKeyHotKey(Key.D6); } }
    public static RibbonHotKey Ctrl7 { get { return NewCtrlKeyHotKey(Key.D7); } }
    public static RibbonHotKey Ctrl8 { get { return NewCtrlKeyHotKey(Key.D8); } }
    public static RibbonHotKey Ctrl9 { get { return NewCtrlKeyHotKey(Key.D9); } }

    public static RibbonHotKey CtrlA { get { return NewCtrlKeyHotKey(Key.A);  } }
    public static RibbonHotKey CtrlF { get { return NewCtrlKeyHotKey(Key.F);  } }
    public static RibbonHotKey CtrlN { get { return NewCtrlKeyHotKey(Key.N);  } }
    public static RibbonHotKey CtrlO { get { return NewCtrlKeyHotKey(Key.O);  } }
    public static RibbonHotKey CtrlS { get { return NewCtrlKeyHotKey(Key.S);  } }
    public static RibbonHotKey CtrlY { get { return NewCtrlKeyHotKey(Key.Y);  } }
    public static RibbonHotKey CtrlZ { get { return NewCtrlKeyHotKey(Key.Z);  } }
    public static RibbonHotKey CtrlF4 { get { return NewCtrlKeyHotKey(Key.F4);  } }

    public static RibbonHotKey Alt0 { get { return NewAltKeyHotKey(Key.D0); } }
    public static RibbonHotKey Alt1 { get { return NewAltKeyHotKey(Key.D1); } }
    public static RibbonHotKey Alt2 { get { return NewAltKeyHotKey(Key.D2); } }
    public static RibbonHotKey Alt3 { get { return NewAltKeyHotKey(Key.D3); } }
    public static RibbonHotKey Alt4 { get { return NewAltKeyHotKey(Key.D4); } }
    public static RibbonHotKey Alt5 { get { return NewAltKeyHotKey(Key.D5); } }
    public static RibbonHotKey Alt6 { get { return NewAltKeyHotKey(Key.D6); } }
    public static RibbonHotKey Alt7 { get { return NewAltKeyHotKey(Key.D7); } }
    public static RibbonHotKey Alt8 { get { return NewAltKeyHotKey(Key.D8); } }
    public static RibbonHotKey Alt9 { get { return NewAltKeyHotKey(Key.D9); } }
    public static RibbonHotKey AltF4 { get { return NewAltKeyHotKey(Key.F4); } }

    public static RibbonHotKey CtrlShift0 { get { return NewCtrlShiftHotKey(Key.D0); } }
    public static RibbonHotKey CtrlShift1 { get { return NewCtrlShiftHotKey(Key.D1); } }
    public static RibbonHotKey CtrlShift2 { get { return NewCtrlShiftHotKey(Key.D2); } }
    public static RibbonHotKey CtrlShift3 { get { return NewCtrlShiftHotKey(Key.D3); } }
    public static RibbonHotKey CtrlShift4 { get { return NewCtrlShiftHotKey(Key.D4); } }
    public static RibbonHotKey CtrlShift5 { get { return NewCtrlShiftHotKey(Key.D5); } }
    public static RibbonHotKey CtrlShift6 { get { return NewCtrlShiftHotKey(Key.D6); } }
    public static RibbonHotKey CtrlShift7 { get { return NewCtrlShiftHotKey(Key.D7); } }
    public static RibbonHotKey CtrlShift8 { get { return NewCtrlShiftHotKey(Key.D8); } }
    public static RibbonHotKey CtrlShift9 { get { return NewCtrlShiftHotKey(Key.D9); } }

    /// <remarks>
    /// Returns false for hot keys of "None".
    /// </remarks>
    public Boolean IsValidShortCut
    {
      get
      {
        return RibbonHotKeyHelper.GetIsValidShortCut(ModifierKey, TriggerKey);
      }
    }

    /// <summary>
    /// These pair Alt with the Alt key itself; GetIsValidShortCut accepts them as a special case.
    /// </summary>
    internal static RibbonHotKey LeftAlt { get { return GetRibbonHotKey(ModifierKeys.Alt, Key.LeftAlt); } }
    internal static RibbonHotKey RightAlt { get { return GetRibbonHotKey(ModifierKeys.Alt, Key.RightAlt); } }
    internal static RibbonHotKey AltF { get { return GetRibbonHotKey(ModifierKeys.Alt, Key.F); } }
    internal static RibbonHotKey F3 { get { return NewFunctionKeyHotKey(Key.F3); } }



    /// <summary>
    /// Instances are cached per signature, so each distinct modifier and key pair gets one ID;
    /// HotKeyManager tells keys apart by instance.
    /// </summary>
    internal Int32 HotKeyID { get; private set; }

    private Key TriggerKey { get; set; }
    private ModifierKeys ModifierKey { get; set; }

    private static IDictionary<string, RibbonHotKey> HotKeyCache {
      get {
        if (m_hotKeyCache == null) {
          m_hotKeyCache = new Dictionary<string, RibbonHotKey>();
        }

        return m_hotKeyCache;
      }
    }

    /// <summary>This is primarily used to generate unique hot keys.</summary>
    private static Int32 InstanceID { get; set; }

    #endregion "Properties"

    #region "Constructors"

    /// <remarks>Access modifier is internal for unit testing only. All public access should go 
    /// through RibbonHotKey.New...HotKey() factory methods which will supply a cached instance from 
    /// RibbonHotKey.HotKeyCache."</remarks>
    internal RibbonHotKey(ModifierKeys modifierKey, Key triggerKey)
    {
      ModifierKey = modifierKey;
      TriggerKey = triggerKey;
      // This runs after the fields are set, so an unsupported combination throws from the
      // constructor, and it never enters the cache because the Add in GetRibbonHotKey is never
      // reached.
      CheckModifierKeyArgument(ModifierKey);

      // The counter is static and shared by all instances; IDs increase in creation order and are
      // never reused.
      HotKeyID = InstanceID++;
    }
    
    #endregion "Constructors"

    #region "Public Methods"

    public override string ToString()
    {
      // The text is built once and then reused. If the helper returns an empty string for a
      // combination that is not valid, it is rebuilt on every call.
      if (m_toStringRepresentation != string.Empty) {
        return m_toStringRepresentation;
      }

      m_toStringRepresentation = RibbonHotKeyHelper.ToString(ModifierKey, TriggerKey);

      return m_toStringRepresentation;
    }

    #endregion "Public Methods"

    #region "Private Methods"

    private static RibbonHotKey NewFunctionKeyHotKey(Key key)
    {
      return GetRibbonHotKey(ModifierKeys.None, key);
    }



    private static RibbonHotKey NewCtrlKeyHotKey(Key key)
    {
      return GetRibbonHotKey(ModifierKeys.Control, key);
    }



    private static RibbonHotKey NewAltKeyHotKey(Key key)
    {
      return GetRibbonHotKey(ModifierKeys.Alt, key);
    }



    private static RibbonHotKey NewCtrlShiftHotKey(Key key)
    {
      return GetRibbonHotKey(ModifierKeys.Control | ModifierKeys.Shift, key);
    }



    /// <summary>Sets the cache (if it isn't already) and then returns the requested hot key.</summary>
    private static RibbonHotKey GetRibbonHotKey(ModifierKeys modifierKeys, Key key)
    {
      // The cache key is the display string, which comes from TextManager for modifier
      // combinations. Two combinations that render the same share one instance, and a combination
      // that is not valid renders as an empty string, so all such combinations share a single
      // entry.
      string signature = RibbonHotKeyHelper.ToString(modifierKeys, key);

      // Built lazily and never evicted. The check and add are not synchronized, so this is meant
      // for use from a single thread, such as the UI thread.
      if (!HotKeyCache.ContainsKey(signature)) {
        HotKeyCache.Add(signature, new RibbonHotKey(modifierKeys, key));
      }

      return HotKeyCache[signature];
    }



    /// <summary>
    /// Verifies whether the argument is either one of the modifier keys or a modifier key 
    /// combination supported by RibbonHotKey.
    /// </summary>
    private void CheckModifierKeyArgument(ModifierKeys modifierKey)
    {
      if (modifierKey == ModifierKeys.Alt) {
        return;
      }

      if (modifierKey == ModifierKeys.Control) {
        return;
      }

      if (modifierKey == ModifierKeys.Shift) {
        return;
      }

      if ((Int32)modifierKey == 0) {
        return;
      }

      // Only the exact pair Ctrl+Shift is accepted; any combination that includes Alt or Windows
      // is rejected.
      if (((Int32)modifierKey & (Int32)ModifierKeys.Control) > 0 && ((Int32)modifierKey & (Int32)ModifierKeys.Shift) > 0 &&
              (modifierKey & ModifierKeys.Alt) == 0 && (modifierKey & ModifierKeys.Windows) == 0) {
        return;
      }

      throw new ArgumentException("RibbonHotKey does not support the specified modifier key or modifier key combination (modifierKey: " + modifierKey.ToString() + ")");
    }

    #endregion "Private Methods"
  }
}
