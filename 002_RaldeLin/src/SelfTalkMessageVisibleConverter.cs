using System;
using System.Globalization;
using Xamarin.Forms;

namespace RaldeLin
{
    /// <summary>
    /// A message is the user's own when create_by ends with "(empno)" of the signed-in user, the
    /// form "name(empno)" that sending writes.
    /// </summary>
    public class SelfTalkMessageVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return IsSelf(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public static bool IsSelf(string createBy)
        {
            return !string.IsNullOrEmpty(createBy) && createBy.EndsWith("(" + RaldeLinUtility.GetCommonData().empno + ")");
        }
    }
}
