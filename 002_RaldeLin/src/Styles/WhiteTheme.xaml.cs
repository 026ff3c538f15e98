/*
 * Code-behind whose constructor builds the instance from its ahead-of-time compiled XAML markup.
 */
using Xamarin.Forms.Xaml;

namespace RaldeLin.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WhiteTheme
    {
        public WhiteTheme()
        {
            InitializeComponent();
        }
    }
}
