/*
 * Code-behind for a Xamarin.Forms page that gets its view model from the TinyIoC container, loads
 * that view model's data in the background each time the page appears, then updates the title and
 * may show a help popup on the UI thread. List cells get a "Hapus" context action only while the
 * view model's IsMasaPengisian is true, and that action hands the cell's item to the view model's
 * Delete. The remaining handlers open popups built from SemesterAktif or collapse and expand the
 * help text.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using simaknext.Models;
using simaknext.Models.Perwalian;
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Perwalian : ContentPage
    {
        public Perwalian(SemesterInfo semesterAktif)
        {
            InitializeComponent();
            // Help text starts collapsed, which matches the chevron-down state that ToggleHelpText
            // assumes.
            HelpTextContainer.IsVisible = false;
            // The key "semesterAktif" must match the view model constructor's parameter name, or
            // TinyIoC cannot apply the override.
            BindingContext = TinyIoCContainer.Current.Resolve<PerwalianViewModel>(new NamedParameterOverloads
            {
                {"semesterAktif", semesterAktif}
            });

            // Only iOS and Android get a platform-specific deletion hint; other platforms keep the
            // text from XAML.
            if (Device.RuntimePlatform == Device.iOS)
            {
                HeaderGrid.Padding = new Thickness(10, 10, 10, 20);
                DeletionTips.Text = "Swipe kiri untuk menghapus mata kuliah";
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                DeletionTips.Text = "Klik-tahan untuk menghapus mata kuliah";
            }
        }

        protected override void OnAppearing()
        {
            if (!(BindingContext is PerwalianViewModel viewModel))
                return;
            // LoadData runs on a thread-pool thread, so the title and popup changes after it are
            // sent back through BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                await viewModel.LoadData();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (viewModel.DataAkademik != null)
                    {
                        this.Title = $"Perwalian Semester {viewModel.DataAkademik.SemesterMahasiswa}";
                    }
                    // The popup appears when "HelpSeen" is missing or not true, and only while
                    // IsMasaPengisian is true.
                    if ((!Application.Current.Properties.ContainsKey("HelpSeen") ||
                        (bool) Application.Current.Properties["HelpSeen"] != true) &&
                        viewModel.IsMasaPengisian)
                    {
                        await Navigation.PushPopupAsync(new PerwalianInitialHelpScreen());
                    }
                });
            });
        }

        private void OnViewCellBindingContextChanged(object sender, EventArgs e)
        {
            // Without a page view model the method returns before clearing the cell's existing
            // actions.
            if (BindingContext == null)
                return;

            var viewCell = (ViewCell) sender;
            // Clearing first stops a cell that is rebound to another item from collecting
            // duplicate delete entries, and removes deletion once IsMasaPengisian turns false.
            viewCell.ContextActions.Clear();
            if (!(viewCell.BindingContext is MataKuliahDiambilItem datum))
                return;

            if (!(BindingContext is PerwalianViewModel parentVm))
                return;

            if (parentVm.IsMasaPengisian)
            {
                var deleteAction = new MenuItem
                {
                    Text = "Hapus",
                    IsDestructive = true,
                    CommandParameter = datum
                };
                deleteAction.Clicked += ListDelete;
                viewCell.ContextActions.Add(deleteAction);
            }
        }

        public void ListDelete(object sender, EventArgs e)
        {
            // The item arrives through CommandParameter, which was set to the cell's
            // MataKuliahDiambilItem when the action was built.
            var item = ((MenuItem) sender).CommandParameter;
            if (!(BindingContext is PerwalianViewModel parentVm))
                return;
            parentVm.Delete(item);
        }

        private async void ShowPopupMkWajib(object sender, EventArgs e)
        {
            if (BindingContext is PerwalianViewModel vm)
            {
                // Each popup gets only vm.SemesterAktif, not the view model itself.
                await Navigation.PushPopupAsync(new PerwalianTambahMkWajib(vm.SemesterAktif));
            }
        }

        private async void ShowPopupMkSc(object sender, EventArgs e)
        {
            if (BindingContext is PerwalianViewModel vm)
            {
                await Navigation.PushPopupAsync(new PerwalianTambahMkSc(vm.SemesterAktif));
            }
        }

        public void ToggleHelpText(object sender, EventArgs e)
        {
            // IsVisible holds the state, and the icon text only mirrors it.
            if (HelpTextContainer.IsVisible)
            {
                HelpTextToggleIcon.Text = "ion-chevron-down";
                HelpTextContainer.IsVisible = false;
            }
            else
            {
                HelpTextToggleIcon.Text = "ion-chevron-up";
                HelpTextContainer.IsVisible = true;
            }
        }
    }
}
