using System;
using System.Globalization;
using Xamarin.Forms;

namespace RaldeLin
{
    /// <summary>
    /// Colours a site check result: grey while empty or "OK", the warning red for "ERROR" or any
    /// other message.
    /// </summary>
    public class ErrorTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = value as string;
            if (string.IsNullOrEmpty(result) || result.Equals("OK"))
            {
                return Color.FromHex("#808080");
            }
            return Color.FromHex("#E31835");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
