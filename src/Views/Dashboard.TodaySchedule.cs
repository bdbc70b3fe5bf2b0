/*
 * Builds the ListView item template for today's schedule, in which each row is a ViewCell wrapping
 * a rounded white card. Each time a cell is created, two config flags are read, and they choose
 * what the card holds. If either flag is "ON", the card shows a two-row grid with start and end
 * time blocks, the course details and a tap-to-attend button. Otherwise it shows only the course
 * detail grid. Every binding path names a property of the row's item, and a tap passes that item
 * to PresensiMandiriClicked.
 */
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
		/// Assigns a fresh template to TodayScheduleList, and every view below is created anew for
		/// each cell, so no view is shared between rows.
		/// </summary>
		private void SetTodayScheduleTemplate()
		{
			// Uneven rows let each cell size to whichever layout it got.
			TodayScheduleList.HasUnevenRows = true;
			TodayScheduleList.BackgroundColor = Color.Transparent;
			// The ListView calls this factory whenever it needs a new cell, so the config lookups
			// further down run once per created cell, not once per page.
			TodayScheduleList.ItemTemplate = new DataTemplate(() =>
			{
				Label namaMkLabel = new Label() { TextColor = Color.FromHex("#292929"), Margin = new Thickness(0, 0, 0, 5) };
				namaMkLabel.SetBinding(Label.TextProperty, "NamaMK");

				Label kodeKelas = new Label() { TextColor = Color.FromHex("#4D4D4D"), FontSize = 12 };
				kodeKelas.SetBinding(Label.TextProperty, "FormatKodeKelasParalel");

				StackLayout namaMkStack = new StackLayout()
				{
					Children = { namaMkLabel, kodeKelas },
					Spacing = 0,
					Margin = new Thickness(0, 5, 0, 5)
				};
				// Column 0 of detailGrid never receives a child, so its 60-unit width stays as
				// empty space left of the course text.
				Grid.SetColumn(namaMkStack, 1);
				Grid.SetColumnSpan(namaMkStack, 2);

				Image image = new Image()
				{
					WidthRequest = 25,
					HeightRequest = 25,
					Margin = new Thickness(0, -2.5, 0, 0)
				};
				image.Source = ImageSource.FromFile("iconlocation.png");
				// The binding on the next line sets the same Text property, so the literal "Ruang"
				// is replaced by the item's bound Ruang value.
				Label ruangLabel = new Label() { TextColor = Color.FromHex("#4D4D4D"), FontSize = 16, Margin = new Thickness(0, 5, 0, 0), Text="Ruang" };
				ruangLabel.SetBinding(Label.TextProperty, "Ruang");

				StackLayout ruangStack = new StackLayout()
				{
					Children = { image, ruangLabel },
					Orientation = StackOrientation.Horizontal,
					Spacing = 10,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Start,
					Margin = new Thickness(0, 0, 0, 0)
				};
				Grid.SetColumn(ruangStack, 1);
				Grid.SetColumnSpan(ruangStack, 2);

				Label tipeKelasLabel = new Label() { 
					TextColor = Color.White,
					BackgroundColor = Color.FromRgb(100,100,100),
					FontSize = 12,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					Margin = new Thickness(0, 5, 0, 5)};
				tipeKelasLabel.SetBinding(Label.TextProperty, "FormatTipeKelas");
				// This second binding replaces the grey background from the initializer with the
				// item's WarnaTipeKelas, so the badge colour follows the class type.
				tipeKelasLabel.SetBinding(Label.BackgroundColorProperty, "WarnaTipeKelas");
				tipeKelasLabel.VerticalOptions = LayoutOptions.Start;
				tipeKelasLabel.WidthRequest = 77;
				tipeKelasLabel.HeightRequest = 25;

				StackLayout tipeKelasStack = new StackLayout()
				{
					Children = { tipeKelasLabel },
					Spacing = 5,
					HorizontalOptions = LayoutOptions.End,
					Margin = new Thickness(10,0,0,0)
				};
				// detailGrid has no row definitions, so this row span runs over rows Grid adds on
				// demand.
				Grid.SetColumn(tipeKelasStack, 2);
				Grid.SetRowSpan(tipeKelasStack, 2);

				Grid detailGrid = new Grid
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
							namaMkStack, ruangStack, tipeKelasStack
					}
				};

				// The start-time block shares the same fixed 45-unit width and red background as
				// the end-time label, so the two line up in the 55-unit time column of jadwal.
				Label jamMulaiLabel = new Label {
					TextColor = Color.White,
					FontSize = 16, VerticalTextAlignment = TextAlignment.Start,
					HorizontalTextAlignment = TextAlignment.Center,
					Text="",
					BackgroundColor = Color.FromRgb(194, 71,99),
					WidthRequest = 45,
				};
				// The backslash escapes the colon for the custom format, so a TimeSpan of 8 hours
				// 5 minutes renders as "08:05".
				jamMulaiLabel.SetBinding(Label.TextProperty, new Binding("JamMulai", stringFormat: "{0:hh\\:mm}"));
				StackLayout jamMulaiStack = new StackLayout()
				{
					Children = { jamMulaiLabel },
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0,
					Margin = new Thickness(0, 0, 0, 0),
				};
				Grid.SetColumn(jamMulaiStack, 0);
				ContentView jamMulaiView = new ContentView
				{
					Content = jamMulaiStack
				};
				// jamMulaiView and dividerView share cell 0,0, so the "|" divider is drawn over the
				// start-time block.
				Grid.SetRow(jamMulaiView, 0);
				Grid.SetColumn(jamMulaiView, 0);
				Label line = new Label
				{
					Margin = new Thickness(19.5, 0, 0, 0),
					Text = "|",
					FontSize = 9,
					TextColor = Color.FromHex("#4D4D4D"),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.Center,
				};
				ContentView dividerView = new ContentView
				{
					Content = line,
				};
				Grid.SetRow(dividerView, 0);
				Grid.SetColumn(dividerView, 0);
				Grid.SetRowSpan(dividerView, 1);

				Label jamSelesaiLabel = new Label
				{
					TextColor = Color.White,
					BackgroundColor = Color.FromRgb(194, 71, 99),
					WidthRequest = 45,
					FontSize = 16,
					VerticalTextAlignment = TextAlignment.End,
					HorizontalTextAlignment = TextAlignment.Center
				};
				jamSelesaiLabel.SetBinding(Label.TextProperty, new Binding("JamSelesai", stringFormat: "{0:hh\\:mm}"));
				StackLayout jamSelesaiStack = new StackLayout()
				{
					Children = { jamSelesaiLabel },
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.End,
					Spacing = 0,
					Margin = new Thickness(0, 0, 0, 0)
				};
				Grid.SetColumn(jamSelesaiStack, 0);
				Grid.SetRow(jamSelesaiStack, 1);
				// The caption is made of two white spans. The background is bound to
				// WarnaTipeKelas, as is the surrounding frame below, so the label and its frame
				// show one colour.
				MyLabel presensiLabel = new MyLabel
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
				presensiLabel.SetBinding(MyLabel.BackgroundColorProperty, "WarnaTipeKelas");
				IconImageSource presensiIcon = new IconImageSource()
				{
					Icon = "fas-laptop",
					Size = 25,
					Color = Color.White,
				};

				Image presensiImage = new IconImage
				{
					Source = presensiIcon,
					HeightRequest= 25,
					WidthRequest= 25,
					Margin = new Thickness(15, 0, 0, 0)
				};
				// The icon is handed to MyLabel through its Image property and is not added to any
				// layout here.
				presensiLabel.Image = presensiImage;

				// Padding 0 lets the label fill the fixed 121 by 40 frame. The 20-unit left margin
				// plus the 121 width comes to 141, which fits inside the 157-unit third column of
				// jadwal.
				Frame presensiButton = new Frame
				{
					Content = presensiLabel,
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
				presensiButton.SetBinding(VisualElement.IsVisibleProperty, "IsPresensiMandiri");
				presensiButton.GestureRecognizers.Add(tap);
				presensiButton.SetBinding(Frame.BackgroundColorProperty, "WarnaTipeKelas");
				Grid.SetColumn(presensiButton, 2);
				// Spanning both rows with VerticalOptions Start keeps the button at the top of the
				// card beside the course details.
				Grid.SetRowSpan(presensiButton, 2);

				// A missing key yields null, which becomes "OFF". The test below is an exact,
				// case-sensitive match, so only the string "ON" enables the attendance layout.
				var pelaksanaanPresensi = (SimakConfig.Instance.GetData("ab_PelaksanaanPresensi") ?? "OFF").ToString();
				var presensiKaryawan = (SimakConfig.Instance.GetData("ab_PresensiKaryawan") ?? "OFF").ToString();
				// The columns are 55 units for the times, a star column for the details and 157
				// units for the button. The two star rows split the height equally, with the start
				// time in row 0 and the end time in row 1. detailGrid and jamSelesaiStack get
				// their cells from the tuple adds here, while the other children keep the attached
				// positions set earlier.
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
							{detailGrid, 1, 0 }, jamMulaiView, dividerView, { jamSelesaiStack, 0, 1 }, presensiButton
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
				// Either flag alone is enough to select jadwal. With both off, the card shows
				// detailGrid by itself, without time blocks or the attendance button.
				if (pelaksanaanPresensi == "ON" || presensiKaryawan == "ON")
				{
					absensi.Content = jadwal;
				}
				else
				{
					absensi.Content = detailGrid;
				}

				// This transparent outer frame has the same corner radius as the card. Its bottom
				// margin adds to the card's own 5-unit margin, leaving 10 units below each row.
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
	/// A plain property holder with four string properties and no logic.
	/// </summary>
	public class Person
	{
		public string Name { set; get; }
		public string Nim { set; get; }
		public string Angkatan { set; get; }
		public string Role { set; get; }
	}
}
