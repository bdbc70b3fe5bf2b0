/*
 * Backs the add-course popup for course registration, where a constructor flag chooses between the
 * supporting-course and required-course service calls for both listing and adding. LoadData
 * fetches the courses available in the active semester into two collections: one bound for display
 * and one kept as the unfiltered source. SearchCommand swaps the displayed collection between that
 * source and a filtered copy. LoadData must have completed successfully before SearchCommand runs,
 * since filtering reads the unfiltered collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using PropertyChanged;
using simaknext.Models;
using simaknext.Models.Perwalian;
using simaknext.Services.Perwalian;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class PerwalianTambahMkViewModel
    {
        private readonly IPerwalianService _perwalianService;
        /// <summary>
        /// Set once in the constructor, this flag selects the Sc or Wajib service methods in both
        /// LoadData and AddMataKuliah.
        /// </summary>
        private bool IsSupportingCourse;

        public SemesterInfo SemesterAktif { get; set; }
        public bool IsBusy { get; set; }
        public bool IsSending { get; set; }

        public PerwalianTambahMkViewModel(IPerwalianService perwalianService, SemesterInfo semesterAktif, bool isSupportingCourse)
        {
            this._perwalianService = perwalianService;
            this.SemesterAktif = semesterAktif;
            IsSupportingCourse = isSupportingCourse;
            IsBusy = true;
            IsSending = false;
        }

        public ObservableCollection<MataKuliahTersediaItem> MataKuliahTersedia { get; set; }
        public string SearchText { get; set; }
        public ObservableCollection<MataKuliahTersediaItem> MataKuliahTersediaUnfiltered { get; set; }
        public ObservableCollection<MataKuliahTersediaItem> MataKuliahTersediaFiltered { get; set; }

        public async Task LoadData()
        {
            List<MataKuliahTersediaItem> results;

            // Exceptions are not caught here and reach the caller, while the finally below still
            // clears IsBusy.
            try
            {
                if (IsSupportingCourse)
                {
                    results = await _perwalianService.GetMataKuliahScTersediaSayaAsync(SemesterAktif.TahunSemesterId);
                }
                else
                {
                    results = await _perwalianService.GetMataKuliahWajibTersediaSayaAsync(SemesterAktif.TahunSemesterId);
                }

                MataKuliahTersedia = new ObservableCollection<MataKuliahTersediaItem>(results);
                // A second collection is built from the same results so that the displayed one can
                // be replaced by a filtered copy while the full list stays intact.
                MataKuliahTersediaUnfiltered = new ObservableCollection<MataKuliahTersediaItem>(results);
            }
            finally
            {
                // Also after a failed load, so the popup stops showing loading.
                this.IsBusy = false;
            }
        }


        public Command SearchCommand => new Command(() =>
        {
            // Blank search text restores the full list by pointing MataKuliahTersedia at the
            // unfiltered collection itself, not at a copy.
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                MataKuliahTersedia = MataKuliahTersediaUnfiltered;
            }
            else
            {
                // Matching is a case-insensitive substring test on Nama; for example, the search
                // "dasar" keeps a course named "Basis Data Dasar".
                MataKuliahTersediaFiltered = new ObservableCollection<MataKuliahTersediaItem>(MataKuliahTersediaUnfiltered.Where(i => i.Nama.ToLower().Contains(SearchText.ToLower())));
                MataKuliahTersedia = MataKuliahTersediaFiltered;
            }
        });

        public async Task AddMataKuliah(MataKuliahTersediaItem item)
        {
            IsSending = true;

            try
            {
                if (IsSupportingCourse)
                {
                    await _perwalianService.AddMataKuliahSc(item);
                }
                else
                {
                    await _perwalianService.AddMataKuliahWajib(item);
                }
            }
            catch (Exception e)
            {
                // An exception with a null or empty message gets a generic text instead, so the
                // alert always has content.
                var msg = string.IsNullOrEmpty(e.Message)
                    ? "Terjadi kesalahan saat mengirim data"
                    : e.Message;
                await Application.Current.MainPage.DisplayAlert("Kesalahan", msg, "OK");
            }

            // This is cleared after both success and a handled failure; the added item stays in
            // the displayed list here.
            IsSending = false;
        }

    }
}
