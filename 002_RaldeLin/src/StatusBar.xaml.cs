/*
 * Shows a bar with left and right images whose sources come from two bindable string properties,
 * and each property's change callback sets its image's source and makes it visible. The
 * constructor sets the top padding per platform, asking a dependency service on iOS. A second left
 * image is set by a plain method instead.
 */
using Xamarin.Forms;

namespace RaldeLin
{
    public partial class StatusBar : ContentView
    {
     
        /// <summary>
        /// The callback runs only when the value changes, so the empty default leaves the image
        /// untouched until another value arrives.
        /// </summary>
        public static readonly BindableProperty LeftIconProperty =
            BindableProperty.Create("LeftIcon", typeof(string), typeof(StatusBar),
            "", BindingMode.OneWay,null, OnLeftIconPropertyChanged);



        public static readonly BindableProperty RightIconProperty =
            BindableProperty.Create("RightIcon", typeof(string), typeof(StatusBar),
            "", BindingMode.OneWay,null, OnRightIconPropertyChanged);


        public static void OnLeftIconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            StatusBar statusBar = (StatusBar)bindable;
            // Relies on implicit string-to-ImageSource conversion, and the image becomes visible
            // even for null or empty input.
            statusBar.iLeft.Source=(string)newValue;
            statusBar.iLeft.IsVisible = true; ;


        }

        public static void OnRightIconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            StatusBar statusBar = (StatusBar)bindable;
            statusBar.iRight.Source = (string)newValue;
            statusBar.iRight.IsVisible = true; ;


        }

        public string LeftIcon
        {
            get { return (string)GetValue(LeftIconProperty); }
            set
            {
                SetValue(LeftIconProperty, value);
              
            }
        }
        public string RightIcon
        {
            get { return (string)GetValue(RightIconProperty); }
            set
            {
                SetValue(RightIconProperty, value);
              
            }
        }

        public StatusBar()
        {
            InitializeComponent();
            // For example, iOS screens reported by the service get 28 units of top padding and
            // others get 8, Android gets 0, and any other platform keeps the XAML value.
            if (Device.RuntimePlatform == Device.iOS)
            {

                // Requires an IRaldeLin implementation registered for iOS; the call is made during
                // construction, before the view is shown.
                if (DependencyService.Get<IRaldeLin>().IsiPhoneXScreen())
                {
                    sLayout.Padding = new Thickness(0, 28, 0, 0);
                }
                else
                {
                    sLayout.Padding = new Thickness(0, 8, 0, 0);
                }
            }
            if (Device.RuntimePlatform == Device.Android)
            {

                sLayout.Padding = new Thickness(0, 0, 0, 0);

            }

        }
        /// <summary>
        /// This is not bindable, and nothing here hides the image again.
        /// </summary>
        public void SetLeft2Icon(string source)
        {
            iLeft2.Source = source;
            iLeft2.IsVisible = true;
        }

     
    }
}
