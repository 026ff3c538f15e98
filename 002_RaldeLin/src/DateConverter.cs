using System;
using System.Globalization;
using Xamarin.Forms;

namespace RaldeLin
{
    /// <summary>
    /// Formats a millisecond timestamp: with the parameter "TalkRoom" as a message time inside a
    /// room ("HH:mm"), otherwise as a room's last message time in the room list.
    /// </summary>
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            long time = (long)value;
            if ("TalkRoom".Equals(parameter))
            {
                return TimeFormat.GetTalkMessageDateTime(time);
            }
            return TimeFormat.GetTalkRoomDateTime(time);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
