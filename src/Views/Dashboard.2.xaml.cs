using System;
using simaknext.ViewModels;
using simaknext.Services;
using Xamarin.Forms;
using Xamarin.Essentials;
using simaknext.ValueConverters;
using simaknext.Models;
using System.Linq;
using Akavache;

namespace simaknext.Views
{
    public partial class Dashboard : ContentPage
    {
        DashboardViewModel _viewModel;
        public Dashboard()
        {
            InitializeComponent();
            // The template has to be set before the view model is bound, because the date items
            // come from that binding.
            DateSelect.ItemTemplate = CreateDateSelectTemplate();
            _viewModel = new DashboardViewModel();
            BindingContext = _viewModel;
        }

        private DataTemplate CreateDateSelectTemplate()
        {
            // The factory runs once for each rendered item, so every date button gets its own tap
            // recognizer wired to DateSelectTapped.
            return new DataTemplate(() =>
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += DateSelectTapped;
                // Binding "." passes the whole date item as the command parameter. The handler
                // itself reads the sender's BindingContext instead.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                var dayName = new Label
                {
                    FontSize = 12,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                dayName.SetBinding(Label.TextProperty, "DayName");
                dayName.SetBinding(Label.TextColorProperty, "TextColor");

                var dayNumber = new Label
                {
                    FontSize = 16,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                dayNumber.SetBinding(Label.TextProperty, "DayNumber");
                dayNumber.SetBinding(Label.TextColorProperty, "TextColor");

                var frame = new Frame
                {
                    CornerRadius = 10,
                    Padding = new Thickness(5),
                    HasShadow = false,
                    WidthRequest = 40,
                    HeightRequest = 50,
                    Content = new StackLayout
                    {
                        Spacing = 3,
                        Children = { dayName, dayNumber }
                    }
                };
                frame.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
                frame.GestureRecognizers.Add(tap);

                return new ContentView
                {
                    Padding = new Thickness(0, 0, 10, 0),
                    Content = frame
                };
            });
        }

        private void DateSelectTapped(object sender, EventArgs e)
        {
            // The sender is the Frame that owns the tap recognizer, so its BindingContext is the
            // date item the template was built for.
            var obj = (sender as View).BindingContext as ButtonTanggalDashboard;
            // If no item is marked selected, the tap is ignored and nothing loads.
            var prevSelected = DateSelect.ItemsSource.Cast<ButtonTanggalDashboard>().ToList().Where(x => x.IsSelected == true).FirstOrDefault();
            if (prevSelected == null)
                return;
            // Tapping the date that is already selected does nothing, so the same day's data is
            // not fetched again.
            if (prevSelected.SelectedDayName == obj.SelectedDayName)
                return;
            // The load is not awaited, so this handler returns before the day's data has finished
            // loading.
            MainThread.InvokeOnMainThreadAsync(() => { _viewModel.LoadOnDateSelected(obj); });
        }
    }
}
