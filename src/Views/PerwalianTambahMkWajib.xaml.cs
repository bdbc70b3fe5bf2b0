/*
 * Popup pages for adding courses and for showing first-run help. The two add-course popups differ
 * only in the isSupportingCourse flag they pass when resolving the same view model from the
 * TinyIoC container. Each popup loads its list once its opening animation finishes. When an item
 * is tapped, the popup adds that course, closes itself, and then broadcasts "ListPerwalianRefresh"
 * so subscribers can reload their list. The help popup records that help was seen before it
 * closes.
 */
namespace simaknext.Views
{
    using System;
    using System.Threading.Tasks;
    using Models;
    using Rg.Plugins.Popup.Extensions;
    using Rg.Plugins.Popup.Pages;
    using TinyIoC;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class PerwalianTambahMkWajib : PopupPage
    {
        /// <summary>
        /// Set on the first accepted tap so that more taps are ignored while the add runs and the
        /// popup closes.
        /// </summary>
        private bool _isSending = false;

        public PerwalianTambahMkWajib(SemesterInfo semesterAktif)
        {
            InitializeComponent();
            // TinyIoC matches these keys to the view model's constructor parameter names, so the
            // keys must match those names exactly.
            BindingContext = TinyIoCContainer.Current.Resolve<ViewModels.PerwalianTambahMkViewModel>(new NamedParameterOverloads
            {
                {"semesterAktif", semesterAktif},
                { "isSupportingCourse", false }
            });
        }
        /// <summary>
        /// Data loads only after the popup's appearing animation completes, not in the constructor.
        /// </summary>
        protected override async Task OnAppearingAnimationEndAsync()
        {

            if (BindingContext is ViewModels.PerwalianTambahMkViewModel viewModel)
            {
                await viewModel.LoadData();
            }
        }


        async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (_isSending) return;
            if (BindingContext is ViewModels.PerwalianTambahMkViewModel viewModel)
            {

                // Taps on anything other than an available-course item are ignored and leave
                // _isSending false.
                if (e.Item is Models.Perwalian.MataKuliahTersediaItem item)
                {
                    _isSending = true;
                    await viewModel.AddMataKuliah(item);
                    await Navigation.PopPopupAsync();
                    // The refresh message is sent only after the popup is popped, so listeners
                    // update the page beneath it.
                    MessagingCenter.Send(this, "ListPerwalianRefresh");
                }
            }
        }
        async void ClosePopup(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }
    }

    public partial class PerwalianTambahMkSc : PopupPage
    {
        private bool _isSending = false;

        public PerwalianTambahMkSc(SemesterInfo semesterAktif)
        {
            InitializeComponent();
            // Same view model as the required-course popup, but flagged for supporting courses.
            BindingContext = TinyIoCContainer.Current.Resolve<ViewModels.PerwalianTambahMkViewModel>(new NamedParameterOverloads
            {
                {"semesterAktif", semesterAktif },
                { "isSupportingCourse", true }
            });

        }
        protected override async Task OnAppearingAnimationEndAsync()
        {

            if (BindingContext is ViewModels.PerwalianTambahMkViewModel viewModel)
            {
                await viewModel.LoadData();
            }
        }

        async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (_isSending) return;
            if (BindingContext is ViewModels.PerwalianTambahMkViewModel viewModel)
            {

                if (e.Item is Models.Perwalian.MataKuliahTersediaItem item)
                {
                    _isSending = true;
                    await viewModel.AddMataKuliah(item);
                    await Navigation.PopPopupAsync();
                    MessagingCenter.Send(this, "ListPerwalianRefresh");
                }
            }
        }
        async void ClosePopup(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }
    }



    public partial class PerwalianInitialHelpScreen : PopupPage
    {

        public PerwalianInitialHelpScreen()
        {
            InitializeComponent();
        }
        async void ClosePopup(object sender, EventArgs e)
        {
            // Persisted before the popup closes, so the flag survives an app restart.
            Application.Current.Properties["HelpSeen"] = true;
            await Application.Current.SavePropertiesAsync();
            await Navigation.PopPopupAsync();
        }
    }

}
