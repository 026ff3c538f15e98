using System;
using System.Globalization;
using Xamarin.Forms;

namespace RaldeLin
{
    /// <summary>
    /// Messages from anyone else: a create_by that is set and is not the signed-in user's.
    /// </summary>
    public class AppTalkMessageVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string createBy = value as string;
            return !string.IsNullOrEmpty(createBy) && !SelfTalkMessageVisibleConverter.IsSelf(createBy);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
