/*
 * A popup for lecture self-attendance. The schedule item is passed to a container-resolved view
 * model under the parameter name "jadwal", and that view model becomes the binding context.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using simaknext.Models;
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PresensiMandiriKuliah : PopupPage
    {
        public PresensiMandiriKuliah(JadwalItem jadwal)
        {
            InitializeComponent();
            // The key "jadwal" must match the view model constructor's parameter name for the item
            // to reach it.
            BindingContext = TinyIoCContainer.Current.Resolve<PresensiMandiriKuliahViewModel>(new NamedParameterOverloads
            {
                { "jadwal", jadwal }
            });
        }

        private async void ClosePopup(object sender, EventArgs e)
        {
            // Pops the topmost popup through the Rg.Plugins.Popup navigation extension, which
            // closes this popup while it is the one on top.
            await Navigation.PopPopupAsync();
        }
    }
}
