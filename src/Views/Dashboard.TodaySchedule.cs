using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Segmented.Control;
using simaknext.Data;
using simaknext.Models;
using Rg.Plugins.Popup.Extensions;
using Plugin.Iconize;

namespace simaknext.Views
{
	public partial class Dashboard : ContentPage
	{
		/// <summary>
		/// Each schedule row is built in code, with a layout that depends on the attendance config
		/// flags.
		/// </summary>
		private void SetTodayScheduleTemplate()
		{
			// Uneven rows let each cell size to whichever layout it got.
			TodayScheduleList.HasUnevenRows = true;
			TodayScheduleList.BackgroundColor = Color.Transparent;
			// The factory runs once per cell, so every view, config read and binding below is
			// created per row.
			TodayScheduleList.ItemTemplate = new DataTemplate(() =>
			{
				Label atas2 = new Label() { TextColor = Color.FromHex("#292929"), Margin = new Thickness(0, 0, 0, 5) };
				atas2.SetBinding(Label.TextProperty, "NamaMK");

				Label kodeKelas = new Label() { TextColor = Color.FromHex("#4D4D4D"), FontSize = 12 };
				kodeKelas.SetBinding(Label.TextProperty, "FormatKodeKelasParalel");

				StackLayout atas3 = new StackLayout()
				{
					Children = { atas2, kodeKelas },
					Spacing = 0,
					Margin = new Thickness(0, 5, 0, 5)
				};
				// Name and class code share column 1 with the room line and spread into column 2.
				Grid.SetColumn(atas3, 1);
				Grid.SetColumnSpan(atas3, 2);

				Image image = new Image()
				{
					WidthRequest = 25,
					HeightRequest = 25,
					Margin = new Thickness(0, -2.5, 0, 0)
				};
				image.Source = ImageSource.FromFile("iconlocation.png");
				// The "Ruang" text only shows until the binding context is set, when Ruang
				// replaces it.
				Label atas5 = new Label() { TextColor = Color.FromHex("#4D4D4D"), FontSize = 16, Margin = new Thickness(0, 5, 0, 0), Text="Ruang" };
				atas5.SetBinding(Label.TextProperty, "Ruang");

				StackLayout atas6 = new StackLayout()
				{
					Children = { image, atas5 },
					Orientation = StackOrientation.Horizontal,
					Spacing = 10,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Start,
					Margin = new Thickness(0, 0, 0, 0)
				};
				Grid.SetColumn(atas6, 1);
				Grid.SetColumnSpan(atas6, 2);

				Label atas7 = new Label() { 
					TextColor = Color.White,
					BackgroundColor = Color.FromRgb(100,100,100),
					FontSize = 12,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					Margin = new Thickness(0, 5, 0, 5)};
				atas7.SetBinding(Label.TextProperty, "FormatTipeKelas");
				atas7.SetBinding(Label.BackgroundColorProperty, "WarnaTipeKelas");
				// Keeps the 77x25 badge at its size at the top instead of stretching over both
				// rows.
				atas7.VerticalOptions = LayoutOptions.Start;
				atas7.WidthRequest = 77;
				atas7.HeightRequest = 25;

				StackLayout atas8 = new StackLayout()
				{
					Children = { atas7 },
					Spacing = 5,
					HorizontalOptions = LayoutOptions.End,
					Margin = new Thickness(10,0,0,0)
				};
				// atas has no row definitions, so this row span runs over rows Grid adds on
				// demand.
				Grid.SetColumn(atas8, 2);
				Grid.SetRowSpan(atas8, 2);

				Grid atas = new Grid
				{
					ColumnSpacing = 0,
					RowSpacing = 0,
					VerticalOptions = LayoutOptions.Start,
					Margin = new Thickness(0, 0, 0, 5),
					ColumnDefinitions =
					   {
							new ColumnDefinition { Width = new GridLength(60, GridUnitType.Absolute) },
							new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
							new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					   },
					Children = {
							atas3, atas6, atas8
					}
				};

				Label jadwal1 = new Label {
					TextColor = Color.White,
					FontSize = 16, VerticalTextAlignment = TextAlignment.Start,
					HorizontalTextAlignment = TextAlignment.Center,
					Text="",
					BackgroundColor = Color.FromRgb(194, 71,99),
					WidthRequest = 45,
				};
				// If JamMulai is a TimeSpan, the colon must be escaped, because TimeSpan custom
				// formats do not accept an unescaped literal.
				jadwal1.SetBinding(Label.TextProperty, new Binding("JamMulai", stringFormat: "{0:hh\\:mm}"));
				StackLayout jam = new StackLayout()
				{
					Children = { jadwal1 },
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0,
					Margin = new Thickness(0, 0, 0, 0),
				};
				Grid.SetColumn(jam, 0);
				ContentView content = new ContentView
				{
					Content = jam
				};
				// content and content2 share cell 0,0, so the "|" divider is drawn over the
				// start-time block.
				Grid.SetRow(content, 0);
				Grid.SetColumn(content, 0);
				// A left margin of 19.5 puts the divider near the middle of the 45-wide time
				// labels.
				Label line = new Label
				{
					Margin = new Thickness(19.5, 0, 0, 0),
					Text = "|",
					FontSize = 9,
					TextColor = Color.FromHex("#4D4D4D"),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.Center,
				};
				ContentView content2 = new ContentView
				{
					Content = line,
				};
				Grid.SetRow(content2, 0);
				Grid.SetColumn(content2, 0);
				Grid.SetRowSpan(content2, 1);

				Label jadwal2 = new Label
				{
					TextColor = Color.White,
					BackgroundColor = Color.FromRgb(194, 71, 99),
					WidthRequest = 45,
					FontSize = 16,
					VerticalTextAlignment = TextAlignment.End,
					HorizontalTextAlignment = TextAlignment.Center
				};
				jadwal2.SetBinding(Label.TextProperty, new Binding("JamSelesai", stringFormat: "{0:hh\\:mm}"));
				StackLayout end = new StackLayout()
				{
					Children = { jadwal2 },
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.End,
					Spacing = 0,
					Margin = new Thickness(0, 0, 0, 0)
				};
				Grid.SetColumn(end, 0);
				Grid.SetRow(end, 1);
				MyLabel label = new MyLabel
				{
					FontFamily = "Sofia Pro Bold.ttf#Sofia Pro Bold",
					FormattedText = new FormattedString
					{
						Spans = { 
							new Span {
								Text = "Ikuti", FontSize=15, TextColor = Color.White 
							}, 
							new Span {
								Text = "  PEMBELAJARAN", FontSize=15, TextColor = Color.White, 
							}
						}
					},
					Padding = 10,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
				
                };
				// The button takes its colour from the class-type badge, so both show the same
				// colour.
				label.SetBinding(MyLabel.BackgroundColorProperty, "WarnaTipeKelas");
				IconImageSource presensi = new IconImageSource()
				{
					Icon = "fas-laptop",
					Size = 25,
					Color = Color.White,
				};

				Image image2 = new IconImage
				{
					Source = presensi,
					HeightRequest= 25,
					WidthRequest= 25,
					Margin = new Thickness(15, 0, 0, 0)
				};
				label.Image = image2;

				Frame button2 = new Frame
				{
					Content = label,
					Padding = 0,
					HasShadow = false,
					Margin = new Thickness(20, 0, 0, 0),
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.Start,
					WidthRequest = 121,
					HeightRequest = 40
				};
				TapGestureRecognizer tap = new TapGestureRecognizer();
				tap.Tapped += PresensiMandiriClicked;
				// The tap carries the row's JadwalItem; the button shows only on a row with
				// IsPresensiMandiri.
				tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
				button2.SetBinding(VisualElement.IsVisibleProperty, "IsPresensiMandiri");
				button2.GestureRecognizers.Add(tap);
				button2.SetBinding(Frame.BackgroundColorProperty, "WarnaTipeKelas");
				Grid.SetColumn(button2, 2);
				Grid.SetRowSpan(button2, 2);

				// A missing key counts as "OFF". Only the exact, case-sensitive string "ON"
				// enables the attendance layout.
				var absrc = (SimakConfig.Instance.GetData("ab_PelaksanaanPresensi") ?? "OFF").ToString();
				var absrc2 = (SimakConfig.Instance.GetData("ab_PresensiKaryawan") ?? "OFF").ToString();
				// Column widths: 55 for the times, the rest for details, and 157 to fit the
				// 121-wide button plus its 20 margin.
				Grid jadwal = new Grid
				{
					ColumnSpacing = 1,
					RowSpacing = 10,
					Padding = new Thickness(0, 0, 10, 0),
					ColumnDefinitions =
					   {
							new ColumnDefinition { Width = new GridLength(55, GridUnitType.Absolute) },
							new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
							new ColumnDefinition { Width = new GridLength(157, GridUnitType.Absolute) },
					   },
					RowDefinitions =
					  {
						   new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
						   new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
					  },
					Children = {
							{atas, 1, 0 }, content, content2, { end, 0, 1 }, button2
					}
				};

				Frame absensi = new Frame
				{
					BackgroundColor = Color.White,
					CornerRadius = 8,
					Margin = new Thickness(0, 0, 0, 5),
					Padding = 5,
					HasShadow = false
				};
				// Either flag is enough to show the attendance layout with times and button.
				// Otherwise only the details grid is shown.
				if (absrc == "ON" || absrc2 == "ON")
				{
					absensi.Content = jadwal;
				}
				else
				{
					absensi.Content = atas;
				}

				Frame valueFrame = new Frame
				{
					Padding = new Thickness(0),
					Content = absensi,
					CornerRadius = 8,
					Margin = new Thickness(0, 0, 0, 5),
					HasShadow = false,
					BackgroundColor = Color.Transparent
				};
				// A ListView cell must be a Cell.
				return new ViewCell { View = valueFrame };
			});
		}
	}

	/// <summary>
	/// Plain holder for a user's profile fields, with no validation.
	/// </summary>
	public class Person
	{
		public string Name { set; get; }
		public string Nim { set; get; }
		public string Angkatan { set; get; }
		public string Role { set; get; }
	}
}
