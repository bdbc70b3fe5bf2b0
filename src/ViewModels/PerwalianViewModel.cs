/*
 * Drives the Perwalian page for the SemesterAktif passed in. It loads the academic data, the
 * Perwalian schedule and the taken courses, each keyed by the semester's TahunSemesterId. It also
 * reloads whenever either add-course popup sends ListPerwalianRefresh. IsMasaPengisian checks
 * today against the schedule window. Deleting a course and sending the notification each call the
 * service and report the outcome in an alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Models;
using simaknext.Models.Perwalian;
using simaknext.Services.Perwalian;
using simaknext.Views;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class PerwalianViewModel
    {
        private readonly IPerwalianService _perwalianService;

        public PerwalianViewModel(IPerwalianService perwalianService, SemesterInfo semesterAktif)
        {
            _perwalianService = perwalianService;
            SemesterAktif = semesterAktif;
            IsInitializing = true;
            // Both popups send the refresh after an add; MessagingCenter tells them apart by
            // sender type, so each needs its own subscription.
            MessagingCenter.Subscribe<PerwalianTambahMkWajib>(this, "ListPerwalianRefresh", async sender => await LoadData());
            MessagingCenter.Subscribe<PerwalianTambahMkSc>(this, "ListPerwalianRefresh", async sender => await LoadData());
        }

        public SemesterInfo SemesterAktif { get; set; }
        public DataAkademikPerwalian DataAkademik { get; set; }
        public JadwalPerwalian Jadwal { get; set; }
        public List<MataKuliahDiambilItem> MataKuliahDiambil { get; set; }

        /// <summary>
        /// Sums Sks over the taken courses; 3, 3 and 2 give 8, and the result is 0 before the first
        /// load.
        /// </summary>
        public int JumlahSksDiambil => MataKuliahDiambil?.Sum(m => m.Sks) ?? 0;

        /// <summary>
        /// The check uses dates only and is inclusive at both ends. With a window from the 1st to
        /// the 10th, it is true at any hour of the 10th and false on the 11th. It is false while
        /// Jadwal is null.
        /// </summary>
        public bool IsMasaPengisian => Jadwal != null && Jadwal.TanggalMulai.Date <= DateTime.Today && DateTime.Today <= Jadwal.TanggalSelesai.Date;

        public bool IsInitializing { get; set; }
        public bool IsBusy { get; set; }
        public bool IsDoneLoadingAndEmpty { get; set; }

        public Command RefreshMkCommand => new Command(async () => await LoadData());

        public Command KirimNotifikasiPerwalianCommand => new Command(async () =>
        {
            try
            {
                // The text returned by the service is shown as the information message; if the
                // call throws, the exception's message is shown instead.
                var pesan = await _perwalianService.KirimNotifikasiPerwalian(SemesterAktif.TahunSemesterId);
                await Application.Current.MainPage.DisplayAlert("Informasi", pesan, "OK");
            }
            catch (Exception e)
            {
                await Application.Current.MainPage.DisplayAlert("Kesalahan", e.Message, "OK");
            }
        });

        public async Task LoadData()
        {
            IsBusy = true;
            try
            {
                DataAkademik = await _perwalianService.GetDataAkademikAsync(SemesterAktif.TahunSemesterId);
                // Jadwal comes before the list, so the cells already know whether the form is
                // open when they get their delete action.
                Jadwal = await _perwalianService.GetJadwalPerwalianAsync(SemesterAktif.TahunSemesterId);
                MataKuliahDiambil = await _perwalianService.GetMataKuliahDiambilSayaAsync(SemesterAktif.TahunSemesterId);
                // Emptiness is judged by the taken-course list only.
                IsDoneLoadingAndEmpty = !MataKuliahDiambil.Any();
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Error saat memuat data", "OK");
                });
            }
            // Both flags are cleared after a failure too, so the first-load state always ends.
            IsBusy = false;
            IsInitializing = false;
        }

        /// <summary>
        /// As an async void method it cannot be awaited by its caller. The item arrives as object
        /// and is cast to MataKuliahDiambilItem, so callers must pass that type.
        /// </summary>
        public async void Delete(object item)
        {
            var mataKuliah = (MataKuliahDiambilItem)item;
            try
            {
                await _perwalianService.DeleteMataKuliah(mataKuliah.Id);
                // The list is reloaded only after the delete succeeds.
                await LoadData();
            }
            catch (Exception e)
            {
                await Application.Current.MainPage.DisplayAlert("Kesalahan", e.Message, "OK");
            }
        }
    }
}
