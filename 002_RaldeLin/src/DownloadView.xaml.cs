/*
 * Shows a download's state in four XAML elements: a message label, a progress bar, a percentage
 * label and a "progress kb/total kb" label. Three bindable properties drive it, and each change
 * callback writes straight into those elements. Total draws nothing itself. Its callback only
 * caches the value in a field. The Progress callback reads that field when it redraws the bar and
 * both progress labels, so a new Total appears only with the next Progress change.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownloadView : ContentView
    {
        /// <summary>
        /// Two-way bound string whose change callback copies the new value into the label's Text.
        /// </summary>
        public static readonly BindableProperty DownloadMessageProperty =
           BindableProperty.Create("DownloadMessage", typeof(string), typeof(DownloadView), "", BindingMode.TwoWay, null,
               propertyChanged: OnDownloadMessagePropertyChanged);

        public static readonly BindableProperty TotalProperty =
            BindableProperty.Create("Total", typeof(int), typeof(DownloadView), 0, BindingMode.TwoWay, null,
                propertyChanged: OnTotalPropertyChanged);

        public static readonly BindableProperty ProgressProperty =
            BindableProperty.Create("Progress", typeof(int), typeof(DownloadView), 0, BindingMode.TwoWay, null,
                propertyChanged: OnProgressPropertyChanged);

        /// <summary>
        /// Cached Total, written only by OnTotalPropertyChanged and read by
        /// OnProgressPropertyChanged in place of GetValue.
        /// </summary>
        int _Total;

        public static void OnDownloadMessagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as DownloadView)
            .label.Text = (string)newValue;

        }

        /// <summary>
        /// Each view divides by its own Total. Set it before Progress, because the labels only
        /// refresh on a Progress change.
        /// </summary>
        public static void OnTotalPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as DownloadView)._Total = (int)newValue;
        }

        public static void OnProgressPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Multiplying by 1.0 makes the divisions below floating point. For example, Progress
            // 512 with Total 2048 gives a bar of 0.25, "25%" and "512 kb/2048 kb". Before a Total
            // (0) the bar and percentage show 0.
            var numberValue = ((int)newValue) * 1.0;
            var downloadView = (bindable as DownloadView);
            int total = downloadView._Total;
            downloadView.progressBar.Progress = total == 0 ? 0 : numberValue / total;
            // The int cast truncates the percentage, so Progress 1023 of Total 2048 shows 49%, not
            // 50%.
            downloadView.lblProgress.Text = $"{(total == 0 ? 0 : (int)((numberValue * 100) / total))}%";
            // This label has no zero check and prints both raw numbers, so Progress 512 before any
            // Total reads "512 kb/0 kb".
            downloadView.lblProgressNember.Text = $"{numberValue} kb/{total} kb";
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
