/*
 * Builds the list-cell template for a dashboard assignment entry: a padded, shadowless card whose
 * colour, texts, status icon and deadline are all bound to a CourseAssignment item. The factory
 * lambda runs once per cell, so every cell gets its own controls.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using simaknext.Models;
using FormsPlugin.Iconize;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using System.Net.Http;
using Plugin.FirebasePushNotification;

namespace simaknext.Views;

public partial class Dashboard : ContentPage
{
    internal static DataTemplate CreateAssignmentItemTemplate()
    {
        return new DataTemplate(() =>
        {
            var card = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(10)
            };
            // The background colour comes from each item rather than being fixed.
            card.SetBinding(VisualElement.BackgroundColorProperty, nameof(CourseAssignment.WarnaBackgroundHome));

            var tap = new TapGestureRecognizer();
            // A tap on the card passes the item's MoodleUrl as the command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(CourseAssignment.MoodleUrl));
            card.GestureRecognizers.Add(tap);

            var courseLabel = new Label { FontAttributes = FontAttributes.Bold };
            courseLabel.SetBinding(Label.TextProperty, nameof(CourseAssignment.NamaMk));

            var assignmentLabel = new Label();
            assignmentLabel.SetBinding(Label.TextProperty, nameof(CourseAssignment.NamaTugas));

            var statusIcon = new IconLabel { VerticalOptions = LayoutOptions.Center };
            // Glyph text and colour are both bound, so the icon and its colour change together per
            // item.
            statusIcon.SetBinding(Label.TextProperty, nameof(CourseAssignment.IconStatus));
            statusIcon.SetBinding(Label.TextColorProperty, nameof(CourseAssignment.WarnaIconStatus));

            var deadlineLabel = new Label { VerticalOptions = LayoutOptions.Center };
            deadlineLabel.SetBinding(Label.TextProperty, nameof(CourseAssignment.JamDeadline));

            // The course sits above the assignment, with the icon and deadline side by side
            // beneath.
            card.Content = new StackLayout
            {
                Children =
                {
                    courseLabel,
                    assignmentLabel,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { statusIcon, deadlineLabel }
                    }
                }
            };

            // The card is wrapped in a ViewCell because a list template must return a Cell.
            return new ViewCell { View = card };
        });
    }
}
