/*
 * Lists assignments fetched for today's date through ListViewModel's refresh flow. Load errors are
 * shown with their own message, and an assignment link opens through the system launcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using simaknext.Models;
using simaknext.Services.Alert;
using simaknext.Services.ELearning;
using Xamarin.Essentials;

namespace simaknext.ViewModels
{
    public class ListTugasViewModel : ListViewModel
    {
        private readonly IELearningService _eLearningService;
        private readonly IAlertService _alertService;

        public ListTugasViewModel(IELearningService eLearningService, IAlertService alertService)
        {
            _eLearningService = eLearningService;
            _alertService = alertService;
        }

        public List<CourseAssignment> Tugas { get; set; }

        protected override async Task<bool> Load()
        {
            // DateTime.Today is read at each load, so a refresh after midnight asks for the new
            // day.
            Tugas = await _eLearningService.GetAllAssignment(DateTime.Today);
            return Tugas.Any();
        }

        protected override Task ShowLoadError(Exception e)
        {
            return _alertService.ShowAlert("Error", e.Message);
        }

        public async Task OpenBrowser(string url)
        {
            // The boolean from TryOpenAsync, which is false when nothing can open the url, is
            // ignored.
            await Launcher.TryOpenAsync(url);
        }
    }
}
