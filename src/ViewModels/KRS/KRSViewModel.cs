/*
 * Manages the KRS page: the chosen courses, their schedule and the suggested courses that are
 * handed to the add pages. LoadData refills all three lists and sets the empty flag. Deleting an
 * entry or changing its class calls the KRS service and then reloads. PilihKelas is static and
 * takes the service as an argument. It returns null on cancel or failure, so callers just stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Models.KRS;
using PropertyChanged;
using simaknext.Services.KRS;
using simaknext.Services.Navigation;
using Xamarin.Forms;

namespace simaknext.ViewModels.KRS
{
    [AddINotifyPropertyChangedInterface]
    public class KRSViewModel
    {
        private readonly IKRSService _krsService;
        private readonly INavigationService _navigationService;

        // Set after the KRS changed elsewhere; the KRS page reloads when it next appears.
        public static bool NeedToRefresh { get; set; }

        public KRSViewModel(IKRSService krsService, INavigationService navigationService)
        {
            _krsService = krsService;
            _navigationService = navigationService;
            IsInitializing = true;
            // Starts as an empty list rather than null, so the add commands have a list to pass
            // before the first load finishes.
            MkDisarankan = new List<MataKuliahDisarankanItem>();
        }

        public List<KrsDipilihItem> KrsDipilih { get; set; }
        public List<JadwalItem> Jadwal { get; set; }
        public List<MataKuliahDisarankanItem> MkDisarankan { get; set; }

        /// <summary>
        /// Sums SksAngka over the chosen courses; entries of 3, 2 and 4 give 9, and a null list
        /// gives 0.
        /// </summary>
        public int JumlahSks => KrsDipilih?.Sum(k => k.SksAngka) ?? 0;

        public bool IsInitializing { get; set; }
        public bool IsBusy { get; set; }
        public bool IsDoneLoadingAndEmpty { get; set; }

        public Command RefreshCommand => new Command(async () => await LoadData());

        public Command TambahMkWajibCommand => new Command(async () => await _navigationService.NavigateAsync("KRSTambahMkWajib", MkDisarankan, true));

        public Command TambahMkScCommand => new Command(async () => await _navigationService.NavigateAsync("KRSTambahMkSc", MkDisarankan, true));

        public Command DeleteCommand => new Command<KrsDipilihItem>(async item =>
        {
            try
            {
                // If the delete throws, the list is not reloaded and the alert title names the
                // course by code and name.
                await _krsService.Delete(item.Id);
                await LoadData();
            }
            catch (Exception e)
            {
                await Application.Current.MainPage.DisplayAlert("Gagal Menghapus " + item.Kode + " - " + item.Nama, e.Message, "OK");
            }
        });

        public Command GantiKelasCommand => new Command<KrsDipilihItem>(async item =>
        {
            // The class is picked first; null means the user cancelled or the lookup failed, and
            // PilihKelas has already shown any error.
            var kelas = await PilihKelas(_krsService, item.KurikulumId, item.StatusMataKuliahId, item.DiplomaProgramKeahlianId);
            if (kelas == null)
            {
                return;
            }
            try
            {
                // The update resends the course's curriculum, status and program ids, with only
                // KelasParalel changed.
                await _krsService.Update(item.Id, new KrsMahasiswaWrite
                {
                    KurikulumId = item.KurikulumId,
                    StatusMataKuliahId = item.StatusMataKuliahId,
                    DiplomaProgramKeahlianId = item.DiplomaProgramKeahlianId,
                    KelasParalel = kelas
                });
                await LoadData();
            }
            catch (Exception e)
            {
                await Application.Current.MainPage.DisplayAlert("Gagal Mengganti Kelas " + item.Kode + " - " + item.Nama, e.Message, "OK");
            }
        });

        public async Task LoadData()
        {
            IsBusy = true;
            try
            {
                KrsDipilih = await _krsService.GetKrsSaya();
                // Rows are ordered by their Hari values, then by JamMulai within the same day; two
                // rows on one day at 10:00 and 08:00 come out as 08:00 then 10:00.
                Jadwal = (await _krsService.GetJadwalSaya()).OrderBy(j => j.Hari).ThenBy(j => j.JamMulai).ToList();
                MkDisarankan = await _krsService.GetMataKuliahDisarankan();
                // Only the chosen courses decide the empty state.
                IsDoneLoadingAndEmpty = !KrsDipilih.Any();
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Gagal memuat data", "OK");
                });
            }
            // Both flags are cleared after a failure too, so the page leaves its first-load state
            // either way.
            IsBusy = false;
            IsInitializing = false;
        }

        public static async Task<string> PilihKelas(IKRSService krsService, int kurikulumId, int statusMkId, int? diplomaProgramKeahlianId)
        {
            try
            {
                var pilihan = await krsService.GetPilihanKelas(kurikulumId, statusMkId, diplomaProgramKeahlianId);
                // Groups the offered schedule rows by parallel class and labels each group with
                // all of its times. For example, two rows for class A become one entry whose key
                // is "Kelas A - " followed by both FormatHariJam texts, and whose value is A.
                var kelas = pilihan.ListJadwal.GroupBy(j => j.KelasParalel)
                    .ToDictionary(g => $"Kelas {g.Key} - {string.Join(", ", g.Select(j => j.FormatHariJam))}", g => g.Key);
                var jawaban = await Application.Current.MainPage.DisplayActionSheet("Pilih Kelas", "Batal", null, kelas.Keys.ToArray());
                // A cancel tap, or any answer that is not one of the labels, yields null.
                return jawaban != null && kelas.TryGetValue(jawaban, out var kelasParalel) ? kelasParalel : null;
            }
            catch (Exception e)
            {
                await Application.Current.MainPage.DisplayAlert("Error", e.Message, "OK");
                return null;
            }
        }
    }
}
