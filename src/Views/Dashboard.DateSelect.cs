/*
 * Builds the data template for each date cell: a rounded, fixed-size frame that stacks a day-name
 * label over a day-number label. Every visual property comes from bindings to the item's DayName,
 * DayNumber, TextColor and BackgroundColor, and a tap sends the item to DateSelectTapped.
 */
using System;
using simaknext.ViewModels;
using simaknext.Services;
using Xamarin.Forms;
using Xamarin.Essentials;
using simaknext.ValueConverters;
using simaknext.Models;
using System.Linq;

namespace simaknext.Views
{
    public partial class Dashboard : ContentPage
    {
        private DataTemplate CreateDateSelectTemplate()
        {
            // The lambda runs once for each view the template creates, so each cell gets its own
            // recognizer, labels and frame.
            return new DataTemplate(() =>
            {
                var tap = new TapGestureRecognizer();
                // The handler is attached inside the lambda, so each new cell is wired without
                // extra setup.
                tap.Tapped += DateSelectTapped;
                // Binding "." passes the whole date item as the command parameter, which
                // DateSelectTapped reads.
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
                // Both labels bind to the same TextColor, so one item value colors the whole
                // cell's text.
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
                // The background is bound on the frame, not the outer view, so the 10-unit right
                // padding stays uncolored and shows as a gap between cells.
                frame.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
                frame.GestureRecognizers.Add(tap);

                return new ContentView
                {
                    Padding = new Thickness(0, 0, 10, 0),
                    Content = frame
                };
            });
        }
    }
}
