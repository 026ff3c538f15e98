using System;
using System.Globalization;
using Xamarin.Forms;

namespace RaldeLin
{
    /// <summary>
    /// Rows built locally (date headers and the unread marker) have no create_by; only they show
    /// as a centred date row.
    /// </summary>
    public class DateTalkMessageVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
