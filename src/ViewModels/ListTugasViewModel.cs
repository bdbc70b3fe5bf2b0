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
    public class ListTugasViewModel
    {
        private readonly IELearningService _eLearningService;
        private readonly IAlertService _alertService;

        public ListTugasViewModel(IELearningService eLearningService, IAlertService alertService)
        {
            _eLearningService = eLearningService;
            _alertService = alertService;
            IsInitializing = true;
        }

        public List<CourseAssignment> Tugas { get; set; }

        public bool IsInitializing { get; set; }
        public bool IsBusy { get; set; }
        public bool IsDoneLoadingAndEmpty { get; set; }

        public Command RefreshCommand => new Command(async () => await RefreshList());

        public async Task RefreshList()
        {
            IsBusy = true;
            try
            {
                Tugas = await _eLearningService.GetAllAssignment(DateTime.Today);
                IsDoneLoadingAndEmpty = !Tugas.Any();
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
