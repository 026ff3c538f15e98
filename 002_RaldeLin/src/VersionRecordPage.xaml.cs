/*
 * Sets up a compiled-XAML page whose bindings come from a view model built for one app's id and
 * name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VersionRecordPage : BasePage
    {
        public VersionRecordPage(string appId, string appName)
        {
            InitializeComponent();
            this.pageName = "VersionInfoPage";
            // The view model receives this page along with both constructor arguments.
            BindingContext = new VersionRecordViewModel(this, appId, appName);
        }
    }
}
