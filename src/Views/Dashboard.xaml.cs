/*
 * Sets up the dashboard page: it builds item templates for its lists, takes its view model from
 * the TinyIoC container, and on first appearance starts background loads of schedule, tasks,
 * quizzes and announcements for today's date. Tap handlers read the item stored as the
 * CommandParameter of the tapped element's first gesture recognizer, then pass it to the view
 * model or open a popup. Vertical scrolling fades a top name label in and out.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using simaknext.ViewModels;
using simaknext.Models;
using TinyIoC;
using Rg.Plugins.Popup.Extensions;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dashboard : ContentPage
    {
        /// <summary>
        /// Static, so it is shared by every instance. Each constructor resets it to true, so the
        /// next OnAppearing on any Dashboard reloads once, and later appearances skip the loads
        /// until another Dashboard is constructed.
        /// </summary>
        private static bool _firstTime;

        private DateTime _tanggal;

        public Dashboard()
        {
            _firstTime = true;
            
            InitializeComponent();
            DateSelect.ItemTemplate = CreateDateSelectTemplate();
            TugasList.ItemTemplate = CreateTugasCardTemplate();
            QuizList.ItemTemplate = new DataTemplate(() => new TugasDataTemplate { root = this }.LoadDataTemplate());
            SetTodayScheduleTemplate();
            this.BindingContext = TinyIoCContainer.Current.Resolve<DashboardViewModel>();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            _tanggal = DateTime.Today;
        }

        protected override void OnAppearing()
        {
            if (_firstTime)
            {
                if (BindingContext is DashboardViewModel dashboardViewModel)
                {
                    // The four loads run as separate tasks that are never awaited. They proceed
                    // concurrently and OnAppearing returns without waiting, so their completion
                    // order is not fixed and exceptions inside them are not observed here.
                    Task.Run(async () =>
                    {
                        await dashboardViewModel.LoadJadwal(_tanggal);
                    });

                    Task.Run(async () =>
                    {
                        await dashboardViewModel.LoadTugas(_tanggal);
                    });

                    Task.Run(async () =>
                    {
                        await dashboardViewModel.LoadQuiz(_tanggal);
                    });

                    Task.Run(async () =>
                    {
                        await dashboardViewModel.LoadPengumuman();
                    });

                    // Brings the middle date button into view without animation. For example, 7
                    // buttons gives 7 / 2 = 3, the fourth entry.
                    var middle = dashboardViewModel.ButtonTanggal.Count / 2;
                    DateSelect.ScrollTo(middle, position: ScrollToPosition.MakeVisible, animate: false);
                }

                _firstTime = false;
            }
        }

        private async void PengumumanCardTapped(object sender, EventArgs e)
        {
            if (BindingContext is DashboardViewModel dashboardViewModel)
            {
                var pengumumanItem = (PengumumanItem)((TapGestureRecognizer)((Grid)sender).GestureRecognizers[0]).CommandParameter;
                
                await dashboardViewModel.NavigatePengumumanDetail(pengumumanItem);
            }
        }

        private async void TugasCardTapped(object sender, EventArgs e)
        {
            if (BindingContext is DashboardViewModel dashboardViewModel)
            {
                var url = (string)((TapGestureRecognizer)((Frame)sender).GestureRecognizers[0]).CommandParameter;

                await dashboardViewModel.OpenBrowser(url);
            }
        }

        private async void DateSelectTapped(object sender, EventArgs e)
        {
            if (BindingContext is DashboardViewModel dashboardViewModel)
            {
                var buttonTanggalDashboard = (ButtonTanggalDashboard)((TapGestureRecognizer)((Frame)sender).GestureRecognizers[0]).CommandParameter;
                // Returns early when no date is currently selected or when the tapped date equals
                // the selected one, so SwitchTanggal runs only for a real change of date.
                var prevSelected = dashboardViewModel.ButtonTanggal.FirstOrDefault(x => x.Selected);
                if (prevSelected == null)
                    return;
                if (prevSelected.Tanggal == buttonTanggalDashboard.Tanggal)
                    return;

                dashboardViewModel.SwitchTanggal(buttonTanggalDashboard);
            }
        }

        private async void MainScroll_OnScrolled(object sender, ScrolledEventArgs e)
        {
            // Beyond 50 units of vertical scroll the name fades to fully visible over 100 ms. At
            // 50 or less it fades out again.
            if (e.ScrollY > 50)
            {
                await TopName.FadeTo(1, 100, Easing.Linear);
            }
            else
            {
                await TopName.FadeTo(0, 100, Easing.Linear);
            }
        }

        private async void PresensiMandiriClicked(object sender, EventArgs e)
        {
            var jadwal = (JadwalItem)((TapGestureRecognizer)((Frame)sender).GestureRecognizers[0]).CommandParameter;

            // A class type starting with "U" opens the exam attendance popup. A null type or any
            // other value opens the lecture popup.
            if (jadwal.TipeKelas?.StartsWith("U") ?? false) 
                await Navigation.PushPopupAsync(new PresensiMandiriUjian(jadwal));
            else
                await Navigation.PushPopupAsync(new PresensiMandiriKuliah(jadwal));
        }
    }
}
