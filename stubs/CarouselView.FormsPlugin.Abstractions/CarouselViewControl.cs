// Stand-in for the CarouselView.FormsPlugin control (the real plugin is not to be had here):
// only the members MainPage.xaml and PhotoListPage.xaml set. It holds the selected position and
// runs PositionSelectedCommand whenever the position changes, as the plugin's renderer does on a swipe.
// It shows the page at the position, made from ItemTemplate with the item as its binding context;
// like the renderer, which reads ItemsSource again when it lays out, it looks again whenever its
// binding context reports a change (the list may have been filled in place).
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation
    {
        Horizontal,
        Vertical
    }

    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl),
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).showPage());

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl));

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).OnPositionSelected((int)n));

        public static readonly BindableProperty PositionSelectedCommandProperty =
            BindableProperty.Create(nameof(PositionSelectedCommand), typeof(ICommand), typeof(CarouselViewControl));

        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(CarouselViewOrientation), typeof(CarouselViewControl), CarouselViewOrientation.Horizontal);

        public static readonly BindableProperty InterPageSpacingProperty =
            BindableProperty.Create(nameof(InterPageSpacing), typeof(int), typeof(CarouselViewControl), 0);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public ICommand PositionSelectedCommand
        {
            get => (ICommand)GetValue(PositionSelectedCommandProperty);
            set => SetValue(PositionSelectedCommandProperty, value);
        }

        public CarouselViewOrientation Orientation
        {
            get => (CarouselViewOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public int InterPageSpacing
        {
            get => (int)GetValue(InterPageSpacingProperty);
            set => SetValue(InterPageSpacingProperty, value);
        }

        INotifyPropertyChanged context;
        object shown;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (context != null)
            {
                context.PropertyChanged -= contextChanged;
            }
            context = BindingContext as INotifyPropertyChanged;
            if (context != null)
            {
                context.PropertyChanged += contextChanged;
            }
        }

        void contextChanged(object sender, PropertyChangedEventArgs e)
        {
            showPage();
        }

        void showPage()
        {
            object item;
            try
            {
                item = ItemsSource?.Cast<object>().ElementAtOrDefault(Position);
            }
            catch (System.InvalidOperationException)
            {
                // Being filled on another thread: read again at its next change.
                return;
            }
            if (item == shown)
            {
                return;
            }
            shown = item;
            var page = item == null ? null : (View)ItemTemplate?.CreateContent();
            if (page != null)
            {
                page.BindingContext = item;
            }
            Content = page;
        }

        void OnPositionSelected(int position)
        {
            showPage();
            var command = PositionSelectedCommand;
            if (command != null && command.CanExecute(position))
                command.Execute(position);
        }
    }
}
