/*
 * Shows an authorization page whose binding context is an AuthorizeViewModel, built from an app id
 * or from a status and message; back presses are handed to that view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AuthorizePage : BasePage
	{
        public AuthorizePage (string appId)
		{
			InitializeComponent ();
            pageName = "AuthorizePage";
            this.BindingContext = new AuthorizeViewModel(this, appId);
		}

        public AuthorizePage (int status, string message)
        {
            InitializeComponent ();
            this.BindingContext = new AuthorizeViewModel(this, status, message);
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            ((AuthorizeViewModel)this.BindingContext).OnBackButtonPressed();
            // Returning true marks the back press as handled, so Xamarin.Forms does not pop the
            // page itself.
            return true;
        }
	}
}
