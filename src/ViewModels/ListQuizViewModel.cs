using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Models;
using simaknext.Services.Alert;
using simaknext.Services.ELearning;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class ListQuizViewModel
    {
        private readonly IELearningService _eLearningService;
        private readonly IAlertService _alertService;

        public ListQuizViewModel(IELearningService eLearningService, IAlertService alertService)
        {
            _eLearningService = eLearningService;
            _alertService = alertService;
            IsInitializing = true;
        }

        public List<CourseQuiz> Quiz { get; set; }

        public bool IsInitializing { get; set; }
        public bool IsBusy { get; set; }
        public bool IsDoneLoadingAndEmpty { get; set; }

        public Command RefreshCommand => new Command(async () => await RefreshList());

        public async Task RefreshList()
        {
            IsBusy = true;
            try
            {
                Quiz = await _eLearningService.GetAllQuiz(DateTime.Today);
                IsDoneLoadingAndEmpty = !Quiz.Any();
            }
            catch (Exception e)
            {
                Device.BeginInvokeOnMainThread(async () => await _alertService.ShowAlert("Error", e.Message));
            }
            IsBusy = false;
            IsInitializing = false;
        }

        public async Task OpenBrowser(string url)
        {
            await Launcher.TryOpenAsync(url);
        }
    }
}
