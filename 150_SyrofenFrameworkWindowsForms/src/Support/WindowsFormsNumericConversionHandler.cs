/*
 * Adapts a NumericConversionHandler to Windows Forms data binding. It copies the storage unit and
 * formatter of the given handler. FormatHandler and ParseHandler return ConvertEventHandlers for a
 * Binding's Format and Parse events, which convert between stored doubles and display strings.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Windows.Forms.Support
{
  public class WindowsFormsNumericConversionHandler : NumericConversionHandler
  {
    public WindowsFormsNumericConversionHandler(NumericConversionHandler anch)
      : base(anch.StorageUnit, anch.Formatter)
    {
    }


    public System.Windows.Forms.ConvertEventHandler FormatHandler()
    {
      return new System.Windows.Forms.ConvertEventHandler(ViewStringFromStorageDouble);
    }


    public System.Windows.Forms.ConvertEventHandler ParseHandler()
    {
      return new System.Windows.Forms.ConvertEventHandler(StorageDoubleFromViewString);
    }



    #region Protected Methods

    #region OBJECT_STRING (ViewStringFromStorageDouble)
    /// <summary>
    /// Acts only when a string is wanted and the value is not DBNull, so database nulls pass
    /// through unchanged. Any other value must be a boxed double, or the cast throws.
    /// </summary>
    protected void ViewStringFromStorageDouble(object aobjectSender,
      System.Windows.Forms.ConvertEventArgs acea)
    {
      if (acea.DesiredType != typeof(string))
        return;

      if (acea.Value == DBNull.Value)
        return;

      acea.Value = Formatter.StringFromDoubleUnit((double)(acea.Value), StorageUnit);
    }
    #endregion

    #region STRING_OBJECT (StorageDoubleFromViewString)
    /// <summary>
    /// Runs only for double or object targets and leaves other targets alone. The value must be a
    /// string, which the one-argument overload turns into the stored double.
    /// </summary>
    protected void StorageDoubleFromViewString(object aobjectSender,
      System.Windows.Forms.ConvertEventArgs acea)
    {
      if ((acea.DesiredType == typeof(double) || acea.DesiredType == typeof(object)))
      {
        acea.Value = StorageDoubleFromViewString((string)(acea.Value));
      }
    }
    #endregion

    #endregion
  }
}
