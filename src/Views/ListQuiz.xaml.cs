/*
 * Lists quizzes through a container-resolved view model. A background refresh starts on appearance
 * only while IsInitializing is true. A tap passes the quiz's MoodleUrl to the view model's
 * OpenBrowser.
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
    public partial class ListQuiz : ContentPage
    {
        public ListQuiz()
        {
            InitializeComponent();
            BindingContext = TinyIoCContainer.Current.Resolve<ListQuizViewModel>();
        }

        protected override void OnAppearing()
        {
            var viewModel = (ListQuizViewModel)BindingContext;
            if (viewModel.IsInitializing)
            {
                Task.Run(async () => await viewModel.RefreshList());
            }
        }

        private async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped item is cast to CourseQuiz, so the list must hold that type.
            await ((ListQuizViewModel)BindingContext).OpenBrowser(((CourseQuiz)e.Item).MoodleUrl);
        }
    }
}
