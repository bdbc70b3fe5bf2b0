namespace simaknext.Views {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class JadwalKuliah : global::Xamarin.Forms.ContentView {
        
        public JadwalKuliah() {
            {
                this.InitializeComponent();
                this.BindingContext = TinyIoC.TinyIoCContainer.Current.Resolve<simaknext.ViewModels.JadwalKuliahViewModel>();
                var vm = BindingContext as simaknext.ViewModels.JadwalKuliahViewModel;
                if (vm != null) {
                    // Runs on a background thread and is not awaited, so the constructor returns
                    // before the timetable has loaded.
                    _ = System.Threading.Tasks.Task.Run(async () => { await vm.RefreshList(); });
                }
            }
        }
    }
}
