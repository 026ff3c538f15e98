/*
 * Sets up a Xamarin.Forms page whose XAML bindings resolve against a view model built from the
 * constructor's arguments and the page itself.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using System.Resources;
using System.Runtime.CompilerServices;

namespace RaldeLin
{
    public partial class PhotoListPage : BasePage
    {
        public PhotoListPage(GALRERIAAppData galreriaAppData, List<string> paths, string favoriteImage, int index)
        {
            InitializeComponent();
            this.pageName = "PhotoListPage";
            // The page hands itself and all four arguments, unchanged, to the view model.
            this.BindingContext = new PhotoListViewModel(this, galreriaAppData, paths, favoriteImage, index);
        }
    }
}
