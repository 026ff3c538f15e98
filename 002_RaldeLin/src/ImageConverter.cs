using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RaldeLin
{
    /// <summary>
    /// Turns an icon or screenshot url into an ImageSource. The bytes come from the Base64 icon
    /// cache when it holds this url's version; otherwise they are downloaded, and a url carrying a
    /// version ("...?v=3") is stored in the cache for the next time.
    /// </summary>
    public class ImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string url = value as string;
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            return ImageSource.FromStream(cancellationToken => load(url));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static async Task<Stream> load(string url)
        {
            IRaldeLin raldeLin = DependencyService.Get<IRaldeLin>();
            string base64String = raldeLin.GetAppIconData(url);
            if (!string.IsNullOrEmpty(base64String))
            {
                return new MemoryStream(System.Convert.FromBase64String(base64String));
            }

            byte[] bytes;
            using (HttpClient client = new HttpClient())
            {
                bytes = await client.GetByteArrayAsync(url);
            }
            // The cache keys on the part before "?" and keeps the version after "=".
            if (url.Contains("?") && url.Split('?')[1].Contains("="))
            {
                raldeLin.SetAppIconData(url, System.Convert.ToBase64String(bytes));
            }
            return new MemoryStream(bytes);
        }
    }
}
