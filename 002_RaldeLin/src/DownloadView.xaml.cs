using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownloadView : ContentView
    {
        public static readonly BindableProperty DownloadMessageProperty =
           BindableProperty.Create("DownloadMessage", typeof(string), typeof(DownloadView), "", BindingMode.TwoWay, null,
               propertyChanged: OnDownloadMessagePropertyChanged);

        public static readonly BindableProperty TotalProperty =
            BindableProperty.Create("Total", typeof(int), typeof(DownloadView), 0, BindingMode.TwoWay, null,
                propertyChanged: OnTotalPropertyChanged);

        public static readonly BindableProperty ProgressProperty =
            BindableProperty.Create("Progress", typeof(int), typeof(DownloadView), 0, BindingMode.TwoWay, null,
                propertyChanged: OnProgressPropertyChanged);

        static int _Total;

        public static void OnDownloadMessagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as DownloadView)
            .label.Text = (string)newValue;

        }

        /// <summary>
        /// Total is held in a static field, so the last value set on any DownloadView is the one
        /// every view divides by. Set it before Progress, because the labels only refresh on a
        /// Progress change.
        /// </summary>
        public static void OnTotalPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            _Total = (int)newValue;
        }

        public static void OnProgressPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Multiplying by 1.0 makes the divisions below floating point. For example, Progress
            // 512 with Total 2048 gives a bar of 0.25, "25%" and "512 kb/2048 kb".
            var numberValue = ((int)newValue) * 1.0;
            var downloadView = (bindable as DownloadView);
            downloadView.progressBar.Progress = numberValue / _Total;
            downloadView.lblProgress.Text = $"{(int)((numberValue * 100) / _Total)}%";
            downloadView.lblProgressNember.Text = $"{numberValue} kb/{_Total} kb";
        }

        public string DownloadMessage
        {
            get
            {
                return (string)GetValue(DownloadMessageProperty);
            }
            set
            {
                SetValue(DownloadMessageProperty, value);
            }
        }

        public int Total
        {
            get
            {
                return (int)GetValue(TotalProperty);
            }
            set
            {
                SetValue(TotalProperty, value);


            }
        }

        public int Progress
        {
            get
            {
                return (int)GetValue(ProgressProperty);
            }
            set
            {
                SetValue(ProgressProperty, value);
            }
        }

        public DownloadView()
        {
            InitializeComponent();
        }
    }
}
