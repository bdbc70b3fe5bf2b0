/*
 * Lists required courses for the study plan and adds a tapped one after the user picks a class.
 * The view model is resolved with isSupportingCourse set to false, and it loads once, on the first
 * appearance. PilihKelasLaluTambah is static and internal so that KRSTambahMkSc can share it. It
 * asks KRSViewModel.PilihKelas for a class, then passes the course and a write record to the view
 * model's Add.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Models.KRS;
using simaknext.Services.KRS;
using simaknext.ViewModels.KRS;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KRSTambahMkWajib : ContentPage
    {
        private bool _firstTime = true;

        public KRSTambahMkWajib(List<MataKuliahDisarankanItem> mkDisarankan)
        {
            InitializeComponent();
            // These named values must match the view model constructor's parameter names; the
            // false value is what separates this page from the supporting-course page.
            BindingContext = TinyIoCContainer.Current.Resolve<KRSTambahMkViewModel>(new NamedParameterOverloads
            {
                { "mkDisarankan", mkDisarankan },
                { "isSupportingCourse", false }
            });
        }

        protected override void OnAppearing()
        {
            if (_firstTime && BindingContext is KRSTambahMkViewModel viewModel)
            {
                _firstTime = false;
                Task.Run(async () => await viewModel.LoadData());
            }
        }

        private async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            await PilihKelasLaluTambah((KRSTambahMkViewModel)BindingContext, (MataKuliahTersediaItem)e.Item);
        }

        internal static async Task PilihKelasLaluTambah(KRSTambahMkViewModel viewModel, MataKuliahTersediaItem item)
        {
            // A tap made while the view model reports IsSaving does nothing, so no class picker
            // opens during a save.
            if (viewModel.IsSaving)
            {
                return;
            }
            // The class lookup uses the tapped course's curriculum, status and program ids.
            var kelas = await KRSViewModel.PilihKelas(TinyIoCContainer.Current.Resolve<IKRSService>(), item.KurikulumId, item.StatusMataKuliahId, item.DiplomaProgramKeahlianId);
            // A null class ends the flow and nothing is added.
            if (kelas == null)
            {
                return;
            }
            // The write record copies the same three ids that were used for the class lookup, so
            // the chosen class and the added course refer to the same entry.
            await viewModel.Add(item, new KrsMahasiswaWrite
            {
                KurikulumId = item.KurikulumId,
                StatusMataKuliahId = item.StatusMataKuliahId,
                DiplomaProgramKeahlianId = item.DiplomaProgramKeahlianId,
                KelasParalel = kelas
            });
        }
    }
}
