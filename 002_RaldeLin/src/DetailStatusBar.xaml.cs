/*
 * Shows a bar with optional left and right icon images and sets its top padding for the device's
 * status bar. Each icon is a string bindable property whose change handler copies the new value
 * into the matching image and makes that image visible. The constructor chooses the padding once,
 * by platform.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailStatusBar : ContentView
    {
        /// <summary>
        /// The default is an empty string, and the change handler runs only when a different value
        /// is set, so an icon that is never set leaves its image untouched.
        /// </summary>
        public static readonly BindableProperty LeftIconProperty =
            BindableProperty.Create(
                "LeftIcon",
                typeof(string),
                typeof(DetailStatusBar),
                "",
                propertyChanged: OnLeftIconPropertyChanged);

        public static readonly BindableProperty RightIconProperty =
            BindableProperty.Create(
                "RightIcon",
                typeof(string),
                typeof(DetailStatusBar),
                "",
                propertyChanged: OnRightIconPropertyChanged);

        public static void OnLeftIconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var dssb = (DetailStatusBar)bindable;

            dssb.iLeft.Source = (string)newValue;
            // The image is made visible for any new value, even an empty one; nothing here hides
            // it again.
            dssb.iLeft.IsVisible = true;
        }

        public static void OnRightIconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var dssb = (DetailStatusBar)bindable;

            dssb.iRight.Source = (string)newValue;
            dssb.iRight.IsVisible = true;
        }

        public string LeftIcon
        {
            get { return (string)GetValue(LeftIconProperty); }
            set { SetValue(LeftIconProperty, value); }
        }

        public string RightIcon
        {
            get { return (string)GetValue(RightIconProperty); }
            set { SetValue(RightIconProperty, value); }
        }

        public DetailStatusBar()
        {
            InitializeComponent();

            if (Device.RuntimePlatform == "iOS")
            {
                // iPhone X-style screens get 28 units of top padding, and other iOS screens get 8.
                if (DependencyService.Get<IRaldeLin>().IsiPhoneXScreen())
                {
                    sLayout.Padding = new Thickness(0, 28, 0, 0);
                }
                else
                {
                    sLayout.Padding = new Thickness(0, 8, 0, 0);
                }
            }
            else if (Device.RuntimePlatform == "Android")
            {
                // Android gets no top padding. Any other platform keeps the layout's own padding.
                sLayout.Padding = new Thickness(0, 0, 0, 0);
            }
        }
    }
}
