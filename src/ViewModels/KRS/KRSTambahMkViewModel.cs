/*
 * A view model that lists the courses a student can add to a study plan and adds them. LoadData
 * picks one of two service lists depending on the constructor flag, marks the entries that match
 * the suggested courses, and publishes the result as two collections. SearchCommand narrows the
 * visible collection from the full one. Add saves through the service, reloads the list and sets a
 * static flag on KRSViewModel. IsBusy, IsSaving and IsDoneLoadingAndEmpty are plain flags the view
 * reads while these methods run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Models.KRS;
using Xamarin.Forms;
using simaknext.Services.KRS;
using System.Collections.ObjectModel;
using PropertyChanged;


namespace simaknext.ViewModels.KRS
{
    public class KRSTambahMkViewModel : INotifyPropertyChanged
    {
        private readonly bool _isSupportingCourse;
        private readonly List<MataKuliahDisarankanItem> _mkDisarankan;
        private readonly IKRSService _krsService;


        public KRSTambahMkViewModel(IKRSService krsService, List<MataKuliahDisarankanItem> mkDisarankan, bool isSupportingCourse)
        {
            _krsService = krsService;
            _isSupportingCourse = isSupportingCourse;
            // A null suggestion list becomes empty, so LoadData then takes the plain sorted path
            // with no courses marked as suggested.
            _mkDisarankan = mkDisarankan ?? new List<MataKuliahDisarankanItem>();

            // IsBusy starts true, so the view shows a loading state before the first LoadData call
            // finishes.
            IsBusy = true;
            IsSaving = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsBusy { get; set; }

        public bool IsDoneLoadingAndEmpty { get; set; }

        public bool IsSaving { get; set; }

        public ObservableCollection<MataKuliahTersediaItem> MataKuliahTersedia { get; set; }

        public string SearchText { get; set; }

        public ObservableCollection<MataKuliahTersediaItem> MataKuliahTersediaUnfiltered { get; set; }

        public ObservableCollection<MataKuliahTersediaItem> MataKuliahTersediaFiltered { get; set; }

        public async Task LoadData()
        {
            IsBusy = true;
            IsDoneLoadingAndEmpty = false;
            List<MataKuliahTersediaItem> tersedia;
            try
            {
                // On Android only, the fetch starts after a one-second wait.
                if (Device.RuntimePlatform == Device.Android)
                {
                    await Task.Delay(1000);
                }

                List<MataKuliahTersediaItem> all;
                // The constructor flag decides which service list is fetched, and the same flag is
                // used for every reload.
                if (_isSupportingCourse)
                {
                    all = await _krsService.GetDaftarMataKuliahSc();
                }
                else
                {
                    // all = list mata kuliah di serverDB yang berhasil di retrieve
                    all = await _krsService.GetDaftarMataKuliah();
                }
                
                // kalo data2 mata kuliah wajib sd null (kalo di Sem Aktif Sd null), maka samain aja tampilan mata kuliahnya dengan supporting course mode
                if (_mkDisarankan.Count == 0)
                {
                    // With no suggestions, every item keeps the IsDisarankan and
                    // KeteranganDisarankan values it came with from the service.
                    tersedia = all.OrderBy(x => x.Kode).ToList();
                }
                else
                {
                    // intinya: kode satu mata kuliah di data-data: all, dan yang disarankan (_mkDisarankan), serta flag "IsDisarankan" wajib SAMA!
                    tersedia = (from mk in all // jadi left joinnya dari all ke _mkDisarankan
                               join saran in _mkDisarankan on mk.Kode equals saran.Kode into joined1
                               from j in joined1.DefaultIfEmpty()
                               select new
                               {
                                   mk,
                                   saran = j
                               } into joined
                               orderby joined.mk.Kode
                               select new MataKuliahTersediaItem
                               {
                                   // Example: if all holds codes A, B and C and the suggestions
                                   // hold B, the result has three rows sorted by code, and only B
                                   // has IsDisarankan set and carries B's Keterangan. If B appears
                                   // twice in the suggestions, B is listed twice.
                                   KurikulumId = joined.mk.KurikulumId,
                                   Kode = joined.mk.Kode,
                                   Nama = joined.mk.Nama,
                                   SksNama = joined.mk.SksNama,
                                   SksAngka = joined.mk.SksAngka,
                                   StatusMataKuliahId = joined.mk.StatusMataKuliahId,
                                   StatusMataKuliah = joined.mk.StatusMataKuliah,
                                   IsTugasAkhir = joined.mk.IsTugasAkhir,
                                   DiplomaProgramKeahlianId = joined.mk.DiplomaProgramKeahlianId,
                                   IsDisarankan = joined.saran != null,
                                   KeteranganDisarankan = joined.saran?.Keterangan
                               }).ToList();
                }
            }
            catch (Exception)
            {
                // On any failure the list becomes empty, so IsDoneLoadingAndEmpty ends up true.
                // The alert is posted to the main thread and is not awaited.
                tersedia = new List<MataKuliahTersediaItem>();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Gagal memuat data", "OK");
                });
            }

            // Both collections are rebuilt from the same list. After any reload, including the one
            // inside Add, the visible list is unfiltered whatever SearchText holds.
            MataKuliahTersedia = new ObservableCollection<MataKuliahTersediaItem>(tersedia);
            MataKuliahTersediaUnfiltered = new ObservableCollection<MataKuliahTersediaItem>(tersedia);
            IsBusy = false;
            if (!tersedia.Any())
            {
                IsDoneLoadingAndEmpty = true;
            }
            else
            {
                IsDoneLoadingAndEmpty = false;
            }
        }

        /// <summary>
        /// Each read returns a new Command that reloads the data.
        /// </summary>
        public Command RefreshMkCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await LoadData();
                });
            }
        }

        /// <summary>
        /// DependsOn ties change notification for this command to SearchText.
        /// </summary>
        [DependsOn(nameof(SearchText))]
        public Command SearchCommand
        {
            get
            {
                return new Command(() =>
                {
                    if (string.IsNullOrWhiteSpace(SearchText))
                    {
                        // Blank or whitespace text shows the very same instance as
                        // MataKuliahTersediaUnfiltered again.
                        MataKuliahTersedia = MataKuliahTersediaUnfiltered;
                        return;
                    }

                    // The match is case-insensitive and checks for a substring in either Nama or
                    // Kode. For example, "ma" matches a course named "Matematika".
                    MataKuliahTersediaFiltered = new ObservableCollection<MataKuliahTersediaItem>(MataKuliahTersediaUnfiltered.Where(i => i.Nama.ToLower().Contains(SearchText.ToLower()) || i.Kode.ToLower().Contains(SearchText.ToLower())));
                    MataKuliahTersedia = MataKuliahTersediaFiltered;
                });
            }
        }

        /// <summary>
        /// parameter is used only for the Kode and Nama in the alert texts, while newKrsParam is
        /// what gets saved.
        /// </summary>
        public async Task Add(MataKuliahTersediaItem parameter, KrsMahasiswaWrite newKrsParam)
        {
            IsSaving = true;
            try
            {
                await _krsService.Add(newKrsParam);
                await LoadData();
                await Application.Current.MainPage.DisplayAlert("Sukses", parameter.Kode + " - " + parameter.Nama + " sudah ditambahkan ke KRS", "OK");
                // The flag is set only after the save, the reload and the success alert have all
                // finished. A failure skips it and shows the exception message instead.
                KRSViewModel.NeedToRefresh = true;
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Gagal Menambahkan " + parameter.Kode + " - " + parameter.Nama, ex.Message, "OK");
            }

            // Exceptions are caught above, so IsSaving is reset on both success and failure.
            IsSaving = false;
        }
    }
}
