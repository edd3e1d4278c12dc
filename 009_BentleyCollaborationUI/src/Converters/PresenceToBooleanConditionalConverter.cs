/*
 * Decides from a presence item and a conversation control whether something should be enabled. If
 * the control is already running a session of the kind named by the converter parameter, the
 * result is true. Otherwise the presence must be online and not shown as offline.
 */
using System;
using System.Globalization;
using System.Windows.Data;


using Bentley.Collaboration.Core.Models;
using PresenceType = Bentley.Collaboration.Core.Models.PresenceItemType;
using Bentley.Collaboration.UI.Controls;


namespace Bentley.Collaboration.UI.Converters
{
    class PresenceToBooleanConditionalConverter : IMultiValueConverter
    {
        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            bool isEnable = false;
            try
            {
                // Fewer than two values, or a first value that is not a PresenceItem, yields false
                // before the control is examined.
                if (values == null || values.Length < 2 || !(values[0] is PresenceItem))
                {
                    return false;
                }

                var callType = parameter?.ToString();
                // The parameter is compared, ignoring case, with VoiceCall, Whiteboarding and
                // Screenboarding; a second value that is not a ConversationControl skips these
                // checks. With a null parameter and a control present, the Equals call throws, and
                // the catch logs it and returns false.
                if (values[1] is ConversationControl && callType.Equals("VoiceCall", StringComparison.OrdinalIgnoreCase)
                    && ((ConversationControl)values[1]).IsInAudioCall)
                {
                    return true;
                }
                if (values[1] is ConversationControl && callType.Equals("Whiteboarding", StringComparison.OrdinalIgnoreCase)
                    && ((ConversationControl)values[1]).IsInWhiteboarding)
                {
                    return true;
                }
                if (values[1] is ConversationControl && callType.Equals("Screenboarding", StringComparison.OrdinalIgnoreCase)
                    && ((ConversationControl)values[1]).IsInScreenboarding)
                {
                    return true;
                }

                PresenceItem presenceItem = (PresenceItem)values[0];
                // The same rule as PresenceToBooleanConverter: an item of Type Online whose Show
                // is Offline still gives false.
                if (presenceItem.Type == PresenceType.Online && presenceItem.Show != ShowType.Offline)
                {
                    isEnable = true;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute Convert () in PresenceToBooleanConditionalConverter", ex);
            }
            return isEnable;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
