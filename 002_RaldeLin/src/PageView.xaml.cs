/*
 * Passes a PageData object on to the AppListView child whenever the PageData bindable property
 * changes. The change callback hands the object's mainDetailViewModel and data members to
 * AppListView.SetData through setData.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageView : ContentView
    {
        public static readonly BindableProperty PageDataProperty =
          BindableProperty.Create("PageData", typeof(PageData), typeof(PageView), null, BindingMode.TwoWay, null,
              propertyChanged: OnPageDataPropertyChanged);

        public static void OnPageDataPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            var pageView = bindable as PageView;
            // A null value makes no SetData call, so clearing the property does not reset the
            // list.
            if(newValue != null )
            {
                PageData pageData = (PageData)newValue;
                setData(pageView, pageData);
            }

        }

        public PageData PageData
        {
            get
            {
                return (PageData)GetValue(PageDataProperty);
            }
            set
            {
                SetValue(PageDataProperty, value);
            }
        }

        private static void setData(PageView pageView, PageData pageData)
        {
            pageView.AppListView.SetData(pageData.mainDetailViewModel, pageData.data);
        }

        public PageView()
        {
            InitializeComponent();
        }
    }
}
