/*
 * Builds the item template for one assignment card on the dashboard. A padded container holds a
 * fixed-size Frame, and inside it a Grid layers three parts: the course name and assignment title
 * at the top, a status icon at the top right, and a clock-marked deadline at the bottom. Every
 * bound value is a CourseAssignment property, so items shown with this template need that shape as
 * their binding context. Tapping a card calls TugasCardTapped, and the recognizer's
 * CommandParameter holds the item's MoodleUrl.
 */
using FormsPlugin.Iconize;
using simaknext.Models;
using simaknext.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views {
    public partial class Dashboard : ContentPage {
        private DataTemplate CreateTugasCardTemplate() {
            // The factory lambda runs for each card the list creates, so every card gets its own
            // controls and its own tap subscription.
            return new DataTemplate(() => {
                // The 15-unit right padding leaves a gap after each card without changing the
                // card's own size.
                var container = new ContentView {
                    Padding = new Thickness(0, 0, 15, 0)
                };

                var card = new Frame {
                    CornerRadius = 5,
                    Padding = new Thickness(10),
                    WidthRequest = 150,
                    HeightRequest = 110,
                    HasShadow = false
                };
                // The background colour is bound per item instead of taken from a resource, so
                // each card can carry its own tint.
                card.SetBinding(VisualElement.BackgroundColorProperty, nameof(CourseAssignment.WarnaBackgroundHome));

                var tap = new TapGestureRecognizer();
                tap.Tapped += TugasCardTapped;
                // No Command is set, so only the Tapped event fires. The bound MoodleUrl travels
                // on the recognizer as its CommandParameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(CourseAssignment.MoodleUrl));
                card.GestureRecognizers.Add(tap);

                // The three stacks are added without a row or column, so they share the grid's
                // single cell and overlap. Their Start and End options are what place them at the
                // top, the top right and the bottom.
                var grid = new Grid();

                var titleStack = new StackLayout {
                    Spacing = 10
                };

                // The 30-unit right margin keeps the one-line course name from running under the
                // status icon in the top-right corner.
                var courseLabel = new Label {
                    FontSize = 12,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(0, 0, 30, 0)
                };
                courseLabel.SetBinding(Label.TextProperty, nameof(CourseAssignment.NamaMk));
                // Dynamic resources follow later changes to the resource dictionary, for example a
                // theme switch, without rebuilding the card.
                courseLabel.SetDynamicResource(Label.TextColorProperty, "TugasSecondaryText");
                titleStack.Children.Add(courseLabel);

                var assignmentLabel = new Label {
                    FontSize = 16,
                    MaxLines = 3,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                assignmentLabel.SetBinding(Label.TextProperty, nameof(CourseAssignment.NamaTugas));
                assignmentLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryText");
                titleStack.Children.Add(assignmentLabel);

                grid.Children.Add(titleStack);

                var statusStack = new StackLayout {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.End
                };

                var statusIcon = new IconLabel {
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Both the glyph and its colour come from the item, so the model decides the
                // status.
                statusIcon.SetBinding(Label.TextProperty, nameof(CourseAssignment.IconStatus));
                statusIcon.SetBinding(Label.TextColorProperty, nameof(CourseAssignment.WarnaIconStatus));
                statusStack.Children.Add(statusIcon);

                grid.Children.Add(statusStack);

                var deadlineStack = new StackLayout {
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 5
                };

                var deadlineRow = new StackLayout {
                    Orientation = StackOrientation.Horizontal
                };

                // The clock glyph is a fixed Iconize icon key rather than a binding, so every card
                // shows the same icon.
                var clockIcon = new IconLabel {
                    Text = "ion-clock",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 2, 0, 0)
                };
                clockIcon.SetDynamicResource(Label.TextColorProperty, "TugasSecondaryText");
                deadlineRow.Children.Add(clockIcon);

                var deadlineLabel = new Label {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                deadlineLabel.SetBinding(Label.TextProperty, nameof(CourseAssignment.JamDeadline));
                deadlineLabel.SetDynamicResource(Label.TextColorProperty, "TugasSecondaryText");
                deadlineRow.Children.Add(deadlineLabel);

                deadlineStack.Children.Add(deadlineRow);

                grid.Children.Add(deadlineStack);

                card.Content = grid;
                container.Content = card;

                return container;
            });
        }
    }
}
