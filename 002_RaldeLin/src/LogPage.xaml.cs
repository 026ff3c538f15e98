/*
 * Lists the log entries from App.Database, and the click handler deletes every entry and then pops
 * back to the previous page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogPage : ContentPage
    {
        public LogPage()
        {
            InitializeComponent();
            // Only Android gets this icon file.
            if(Device.RuntimePlatform == "Android") { tiDelete.Icon = "ic_delete.png"; }
			listView.ItemsSource = App.Database.GetLog();
		}

		async void Handle_Clicked(object sender, System.EventArgs e)
		{
			App.Database.DeleteAllLog();
			await Navigation.PopAsync();
		}
	}
}
