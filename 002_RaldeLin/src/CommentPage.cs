/*
 * Loads the comment page layout, shows or hides the feedback input, then binds a view model built
 * from the page and app identifiers.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
    public partial class CommentPage : BasePage
    {
        public CommentPage(string appId, string initAppName, string appName, bool isFeedbackVisible)
        {
            // Runs first so that gInputFeedback exists before its visibility is set.
            InitializeComponent();
            pageName = "CommentPage";

            gInputFeedback.IsVisible = isFeedbackVisible;

            this.BindingContext = new CommentViewModel(this, appId, initAppName, appName);
        }
    }
}
