/*
 * Shows one AppVersionInfo record's version, history and upload time in three labels. Setting
 * VersionInfoData, directly or through a one-way binding, fires the static change callback, which
 * casts the view and the new value and passes the record to SetVersionInfo to fill the labels.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VersionRecordView : ContentView
    {
        public static readonly BindableProperty VersionInfoDataProperty =
             BindableProperty.Create(
                 propertyName: "VersionInfoData",
                 returnType: typeof(AppVersionInfo),
                 declaringType: typeof(VersionRecordView),
                 defaultValue: null,
                 defaultBindingMode: BindingMode.OneWay,
                 propertyChanged: OnVersionInfoDataPropertyChanged);

        public static void OnVersionInfoDataPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The casts assume the property is only declared on this view and only holds
            // AppVersionInfo values.
            VersionRecordView versionRecordView = (VersionRecordView)bindable;
            AppVersionInfo appVersionInfo = (AppVersionInfo)newValue;

            versionRecordView.SetVersionInfo(appVersionInfo);
        }

        public AppVersionInfo VersionInfoData
        {
            get 
            {
                return (AppVersionInfo)GetValue(VersionInfoDataProperty);
            }
            set 
            {
                SetValue(VersionInfoDataProperty, value);
            }
        }

        public VersionRecordView()
        {
            // Creates the XAML-named labels that SetVersionInfo writes to.
            InitializeComponent();
        }

        public void SetVersionInfo(AppVersionInfo appVersionInfo)
        {
            // A null record returns early, so the labels keep the previous record's text.
            if(appVersionInfo == null)
            {
                return;
            }

            lblVersion.Text = appVersionInfo.app_version;
            lblVersionInfo.Text = appVersionInfo.history;
            lblDateTime.Text = appVersionInfo.upload_time;

        }



    }
}
