using System;
using System.Globalization;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RaldeLin
{
    /// <summary>
    /// Finds a talk room's app by app_name in the stored app list and gives its icon url; null when
    /// the app is not in the list.
    /// </summary>
    public class AppNameToIconPathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string appName = value as string;
            string data = DependencyService.Get<IRaldeLin>().GetAppListData();
            if (string.IsNullOrEmpty(appName) || string.IsNullOrEmpty(data))
            {
                return null;
            }
            GALRERIAAppListData galreriaAppListData = JsonConvert.DeserializeObject<GALRERIAAppListData>(data);
            if (galreriaAppListData.data != null)
            {
                foreach (GALRERIAAppData galreriaAppData in galreriaAppListData.data)
                {
                    // The stored list keeps icon_path relative to the download url.
                    if (appName.Equals(galreriaAppData.app_name))
                    {
                        return RaldeLinUtility.GetDownloadUrl() + galreriaAppData.icon_path;
                    }
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
