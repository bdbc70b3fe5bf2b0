// Stand-in for the Plugin.Segmented package (not served here): only the members simaknext calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Plugin.Segmented.Event;
using Xamarin.Forms;

namespace Plugin.Segmented.Event
{
    public class SegmentSelectEventArgs : EventArgs
    {
        public int NewValue { get; set; }
    }
}

namespace Plugin.Segmented.Control
{
    public class SegmentedControlOption : Element
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SegmentedControlOption));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }

    [ContentProperty(nameof(Children))]
    public class SegmentedControl : View
    {
        public static readonly BindableProperty SelectedSegmentProperty =
            BindableProperty.Create(nameof(SelectedSegment), typeof(int), typeof(SegmentedControl), 0,
                propertyChanged: (b, o, n) => ((SegmentedControl)b).SegmentChanged());

        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(SegmentedControl), Color.Default);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SegmentedControl), Color.Default);

        public static readonly BindableProperty SelectedTextColorProperty =
            BindableProperty.Create(nameof(SelectedTextColor), typeof(Color), typeof(SegmentedControl), Color.Default);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SegmentedControl), -1.0);

        // Shown yet? The first display raises OnSegmentSelected once, as the renderer does.
        private bool _shown;
        private Element _watched;

        public SegmentedControl()
        {
            var children = new ObservableCollection<SegmentedControlOption>();
            children.CollectionChanged += (s, e) =>
            {
                foreach (SegmentedControlOption option in e.NewItems ?? new SegmentedControlOption[0])
                {
                    option.Parent = this;
                }
            };
            Children = children;
        }

        public event EventHandler<SegmentSelectEventArgs> OnSegmentSelected;

        public IList<SegmentedControlOption> Children { get; }

        public int SelectedSegment
        {
            get => (int)GetValue(SelectedSegmentProperty);
            set => SetValue(SelectedSegmentProperty, value);
        }

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public Color SelectedTextColor
        {
            get => (Color)GetValue(SelectedTextColorProperty);
            set => SetValue(SelectedTextColorProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var option in Children)
            {
                SetInheritedBindingContext(option, BindingContext);
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            WatchForPage();
        }

        /// <summary>
        /// Changes made before the page first appears raise no event. PageAppearing then raises one
        /// for the current segment, and each later change raises another.
        /// </summary>
        private void SegmentChanged()
        {
            if (_shown)
            {
                OnSegmentSelected?.Invoke(this, new SegmentSelectEventArgs { NewValue = SelectedSegment });
            }
        }

        // Finds the page this control is on (ancestors may get their parents later) and waits for it to appear.
        private void WatchForPage()
        {
            if (_watched != null)
            {
                _watched.PropertyChanged -= AncestorChanged;
                _watched = null;
            }
            if (_shown)
            {
                return;
            }
            Element top = this;
            while (top.Parent != null && !(top is Page))
            {
                top = top.Parent;
            }
            if (top is Page page)
            {
                page.Appearing -= PageAppearing;
                page.Appearing += PageAppearing;
            }
            else if (top != this)
            {
                _watched = top;
                top.PropertyChanged += AncestorChanged;
            }
        }

        private void AncestorChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Parent))
            {
                WatchForPage();
            }
        }

        private void PageAppearing(object sender, EventArgs e)
        {
            ((Page)sender).Appearing -= PageAppearing;
            if (!_shown)
            {
                _shown = true;
                SegmentChanged();
            }
        }
    }
}
