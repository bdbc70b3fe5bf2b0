using FormsPlugin.Iconize;
using Xamarin.Forms;

namespace simaknext.Views {

    public partial class Dashboard : ContentPage {

        private sealed partial class TugasDataTemplate {

            /// <summary>
            /// Must be set before LoadDataTemplate runs, because the tap handler is taken from it.
            /// </summary>
            internal Dashboard root;

            internal object LoadDataTemplate() {
                ContentView tugasTemplate = new ContentView();
                // The 15 right padding spaces neighbouring cards.
                tugasTemplate.Padding = new Thickness(0, 0, 15, 0);

                Frame tugasFrameCard = new Frame();
                tugasFrameCard.CornerRadius = 5;
                tugasFrameCard.SetBinding(VisualElement.BackgroundColorProperty, "WarnaBackgroundHome");
                tugasFrameCard.Padding = new Thickness(10);
                // Fixed at 150x110. Longer text is cut by the label limits below.
                tugasFrameCard.WidthRequest = 150;
                tugasFrameCard.HeightRequest = 110;
                tugasFrameCard.HasShadow = false;

                TapGestureRecognizer tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += root.TugasCardTapped;
                // The tap passes the item's MoodleUrl string to TugasCardTapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "MoodleUrl");
                tugasFrameCard.GestureRecognizers.Add(tapGesture);

                // No rows or columns are defined, so all three children share one cell. The text
                // stack sits at the top, the icon at the top right, and the deadline at the
                // bottom.
                Grid grid = new Grid();

                StackLayout ContainerStatus = new StackLayout();
                ContainerStatus.Spacing = 10;

                Label NamaMkLbl = new Label();
                NamaMkLbl.SetBinding(Label.TextProperty, "NamaMk");
                // A dynamic resource, so the colour follows theme changes while the page is shown.
                NamaMkLbl.SetDynamicResource(Label.TextColorProperty, "TugasSecondaryText");
                NamaMkLbl.FontSize = 12;
                NamaMkLbl.MaxLines = 1;
                NamaMkLbl.LineBreakMode = LineBreakMode.TailTruncation;
                // The 30 right margin keeps the course name from running under the status icon.
                NamaMkLbl.Margin = new Thickness(0, 0, 30, 0);
                ContainerStatus.Children.Add(NamaMkLbl);

                Label NamaQuizLbl = new Label();
                NamaQuizLbl.SetBinding(Label.TextProperty, "NamaQuiz");
                NamaQuizLbl.SetDynamicResource(Label.TextColorProperty, "PrimaryText");
                NamaQuizLbl.FontSize = 16;
                // The name gets up to three lines before truncation, since it carries most of the
                // card.
                NamaQuizLbl.MaxLines = 3;
                NamaQuizLbl.LineBreakMode = LineBreakMode.TailTruncation;
                ContainerStatus.Children.Add(NamaQuizLbl);

                grid.Children.Add(ContainerStatus);

                StackLayout stackIcon = new StackLayout();
                stackIcon.VerticalOptions = LayoutOptions.Start;
                stackIcon.HorizontalOptions = LayoutOptions.End;

                IconLabel IconStatus = new IconLabel();
                IconStatus.SetBinding(Label.TextProperty, "IconStatus");
                IconStatus.SetBinding(Label.TextColorProperty, "WarnaIconStatus");
                IconStatus.HorizontalTextAlignment = TextAlignment.Center;
                // Named sizes resolve per platform, so the icon scales with the system's text
                // size.
                IconStatus.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(IconLabel));
                IconStatus.VerticalOptions = LayoutOptions.Start;
                IconStatus.HorizontalOptions = LayoutOptions.FillAndExpand;
                stackIcon.Children.Add(IconStatus);

                grid.Children.Add(stackIcon);

                StackLayout containerJamPengumpulan = new StackLayout();
                containerJamPengumpulan.VerticalOptions = LayoutOptions.End;
                containerJamPengumpulan.HorizontalOptions = LayoutOptions.FillAndExpand;
                containerJamPengumpulan.Spacing = 5;

                StackLayout containerBatas = new StackLayout();
                containerBatas.Orientation = StackOrientation.Horizontal;

                IconLabel iconJam = new IconLabel();
                iconJam.Text = "ion-clock";
                iconJam.SetDynamicResource(Label.TextColorProperty, "TugasSecondaryText");
                iconJam.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(IconLabel));
                iconJam.VerticalOptions = LayoutOptions.Start;
                iconJam.Margin = new Thickness(0, 2, 0, 0);
                containerBatas.Children.Add(iconJam);

                Label BatasWaktuLbl = new Label();
                BatasWaktuLbl.SetBinding(Label.TextProperty, "FormatJamToday");
                BatasWaktuLbl.SetDynamicResource(Label.TextColorProperty, "TugasSecondaryText");
                BatasWaktuLbl.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                // The deadline may wrap to a second line before it is truncated.
                BatasWaktuLbl.MaxLines = 2;
                BatasWaktuLbl.LineBreakMode = LineBreakMode.TailTruncation;
                containerBatas.Children.Add(BatasWaktuLbl);

                containerJamPengumpulan.Children.Add(containerBatas);
                grid.Children.Add(containerJamPengumpulan);

                tugasFrameCard.Content = grid;
                tugasTemplate.Content = tugasFrameCard;
                return tugasTemplate;
            }
        }
    }
}
