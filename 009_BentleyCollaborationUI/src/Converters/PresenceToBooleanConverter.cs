/*
 * Maps a bound PresenceItem to true for a single binding when the item is online and not shown as
 * offline.
 */
using System;
using System.Globalization;
using System.Windows.Data;


using Bentley.Collaboration.Core.Models;
using PresenceType = Bentley.Collaboration.Core.Models.PresenceItemType;


namespace Bentley.Collaboration.UI.Converters
{
    class PresenceToBooleanConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            bool isEnable = false;
            try
            {
                // Null, or any value that is not a PresenceItem, gives false.
                if (value == null || !(value is PresenceItem))
                {
                    return false;
                }
                PresenceItem presenceItem = (PresenceItem)value;
                // Both conditions are needed, so any other Type, or Online with Show set to
                // Offline, leaves the result false; an exception is logged and also gives false.
                if (presenceItem.Type == PresenceType.Online && presenceItem.Show != ShowType.Offline)
                {
                    isEnable = true;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute Convert () in PresenceToBooleanConverter", ex);
            }
            return isEnable;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
