/*
 * Code-behind for a content view that resolves its view model from the TinyIoC container and
 * starts loading its list in the background during construction.
 */
using simaknext.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JadwalKuliah : ContentView {
        public JadwalKuliah() {
            InitializeComponent();
            BindingContext = TinyIoC.TinyIoCContainer.Current.Resolve<JadwalKuliahViewModel>();
            var vm = BindingContext as JadwalKuliahViewModel;
            if (vm != null) {
                // Runs on a thread-pool thread and discards the task, so the constructor returns
                // without waiting for RefreshList.
                _ = Task.Run(async () => { await vm.RefreshList(); });
            }
        }
    }
}
