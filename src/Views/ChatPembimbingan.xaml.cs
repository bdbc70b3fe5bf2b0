/*
 * Opens the chat with one supervisor. The supervisor item goes to a view model resolved from the
 * container, and that view model becomes the binding context. The message list starts loading on a
 * background thread, so the constructor returns before it is filled. While the page is shown, each
 * pushed message is handed to the view model's TerimaPesan on the main thread.
 */
using System.Threading.Tasks;
using simaknext.Constants;
using simaknext.Models.Pembimbingan;
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatPembimbingan : ContentPage
    {
        private readonly ChatPembimbinganViewModel _viewModel;

        public ChatPembimbingan(PembimbingItem pembimbing)
        {
            InitializeComponent();
            // The key "pembimbing" must match the view model constructor's parameter name, or the
            // container cannot pass the item in.
            _viewModel = TinyIoCContainer.Current.Resolve<ChatPembimbinganViewModel>(new NamedParameterOverloads
            {
                {"pembimbing", pembimbing}
            });
            BindingContext = _viewModel;
            Task.Run(async () => await _viewModel.RefreshList());
        }

        // App publishes the messages pushed while it runs; they reach the chat while it is shown.
        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<Application, PesanPembimbingan>(this, MCKey.NewRemoteMessage,
                (sender, pesan) => Device.BeginInvokeOnMainThread(() => _viewModel.TerimaPesan(pesan)));
        }

        protected override void OnDisappearing()
        {
            // Pairs with the subscription made in OnAppearing, so the view model gets pushed
            // messages only while this page is on screen.
            MessagingCenter.Unsubscribe<Application, PesanPembimbingan>(this, MCKey.NewRemoteMessage);
        }
    }
}
