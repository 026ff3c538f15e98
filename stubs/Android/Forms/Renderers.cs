// Stands in for the renderer bases of Xamarin.Forms.Platform.Android that 003's renderers derive
// from (EntryRenderer, EditorRenderer, ListViewRenderer, ScrollViewRenderer, FormsEditText and
// the event args): each holds its element and native control, tells OnElementChanged, and passes
// on text layout and scroll requests.
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using Android.Content;

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }

        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement)
        {
        }
    }

    public class FormsEditText : global::Android.Widget.EditText
    {
        public FormsEditText(Context context) : base(context)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.ViewGroup, IVisualElementRenderer
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TView Element { get; private set; }

        public TNativeView Control { get; private set; }

        VisualElement IVisualElementRenderer.Element
        {
            get { return Element; }
        }

        /// <summary>
        /// Unlike Xamarin.Forms, where a subclass creates its native view in OnElementChanged and
        /// hands it over with SetNativeControl, this stub creates Control here, once and before
        /// OnElementChanged, and keeps that same control for every later element.
        /// </summary>
        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            }
            Element = (TView)element;
            if (Control == null)
            {
                Control = CreateNativeControl();
                AddView(Control);
            }
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
            Element.PropertyChanged += OnElementPropertyChanged;
        }

        protected abstract TNativeView CreateNativeControl();

        /// <summary>
        /// The body is empty here, while in Xamarin.Forms the base OnElementChanged also raises the
        /// renderer's ElementChanged event.
        /// </summary>
        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    /// <summary>
    /// The native text follows the element's text.
    /// </summary>
    public abstract class TextRenderer<TView> : ViewRenderer<TView, FormsEditText> where TView : InputView
    {
        protected TextRenderer(Context context) : base(context)
        {
        }

        protected override FormsEditText CreateNativeControl()
        {
            return new FormsEditText(Context);
        }

        /// <summary>
        /// Only the text reaches the native view here, while the Xamarin.Forms EntryRenderer and
        /// EditorRenderer also carry placeholder, colours, font and keyboard over to it.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            Control.Text = e.NewElement?.Text;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == InputView.TextProperty.PropertyName)
            {
                Control.Text = Element.Text;
            }
        }
    }

    public class EntryRenderer : TextRenderer<Entry>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }
    }

    public class EditorRenderer : TextRenderer<Editor>
    {
        public EditorRenderer(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// Scroll requests of the list view scroll the native list.
    /// </summary>
    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
    {
        public ListViewRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// This stub never gives the native list an adapter, so it shows no rows, unlike the
        /// Xamarin.Forms ListViewRenderer.
        /// </summary>
        protected override global::Android.Widget.ListView CreateNativeControl()
        {
            return new global::Android.Widget.ListView(Context);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            if (e.OldElement != null)
            {
                e.OldElement.ScrollToRequested -= onScrollToRequested;
            }
            if (e.NewElement != null)
            {
                e.NewElement.ScrollToRequested += onScrollToRequested;
            }
        }

        private void onScrollToRequested(object sender, ScrollToRequestedEventArgs e)
        {
            var items = (Element.ItemsSource as IEnumerable)?.Cast<object>().ToList();
            if (items != null)
            {
                Control.ScrollTo(items.IndexOf(((ITemplatedItemsListScrollToRequestedEventArgs)e).Item), items.Count, e.ShouldAnimate);
            }
        }
    }

    /// <summary>
    /// A scroll view holds one native child, the container of its content.
    /// </summary>
    public class ScrollViewRenderer : global::Android.Views.ViewGroup, IVisualElementRenderer
    {
        public ScrollViewRenderer(Context context) : base(context)
        {
        }

        public VisualElement Element { get; private set; }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = element;
            if (ChildCount == 0)
            {
                AddView(new global::Android.Views.View(Context));
            }
            OnElementChanged(new VisualElementChangedEventArgs(oldElement, element));
        }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e)
        {
        }
    }
}
