/*
 * Lists course assignments through a container-resolved view model. A background refresh starts on
 * appearance only while IsInitializing is true. A tap passes the assignment's MoodleUrl to the
 * view model's OpenBrowser.
 */
using System.Threading.Tasks;
using simaknext.Models;
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListTugasKuliah : ContentPage
    {
        public ListTugasKuliah()
        {
            InitializeComponent();
            // The row template is built by Dashboard.CreateAssignmentItemTemplate, so assignments
            // here are drawn with the same template as that method gives the dashboard.
            TugasList.ItemTemplate = Dashboard.CreateAssignmentItemTemplate();
            BindingContext = TinyIoCContainer.Current.Resolve<ListTugasViewModel>();
        }

        protected override void OnAppearing()
        {
            var viewModel = (ListTugasViewModel)BindingContext;
            if (viewModel.IsInitializing)
            {
                Task.Run(async () => await viewModel.RefreshList());
            }
        }

        private async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped item is cast to CourseAssignment, so the list must hold that type.
            await ((ListTugasViewModel)BindingContext).OpenBrowser(((CourseAssignment)e.Item).MoodleUrl);
        }
    }
}
