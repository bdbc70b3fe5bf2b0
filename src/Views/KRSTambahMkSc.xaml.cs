/*
 * Lists supporting courses that can be added to the study plan. It resolves the same view model as
 * KRSTambahMkWajib, but with isSupportingCourse set to true, and loads it once, on the first
 * appearance. A tapped course goes to KRSTambahMkWajib.PilihKelasLaluTambah, which asks for a
 * class and then adds the course.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Models.KRS;
using simaknext.ViewModels.KRS;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KRSTambahMkSc : ContentPage
    {
        private bool _firstTime = true;

        public KRSTambahMkSc(List<MataKuliahDisarankanItem> mkDisarankan)
        {
            InitializeComponent();
            // The names mkDisarankan and isSupportingCourse must match the view model
            // constructor's parameter names for the container to pass these values.
            BindingContext = TinyIoCContainer.Current.Resolve<KRSTambahMkViewModel>(new NamedParameterOverloads
            {
                { "mkDisarankan", mkDisarankan },
                { "isSupportingCourse", true }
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
            // The tapped item is cast to MataKuliahTersediaItem, so the list must hold rows of
            // that type.
            await KRSTambahMkWajib.PilihKelasLaluTambah((KRSTambahMkViewModel)BindingContext, (MataKuliahTersediaItem)e.Item);
        }
    }
}
