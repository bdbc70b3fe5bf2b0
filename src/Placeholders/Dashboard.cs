// Placeholder so App.xaml.cs compiles before this feature lands; the feature deletes this file.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using simaknext.Models;
using Xamarin.Forms;

namespace simaknext.Views
{
    public class Dashboard : ContentPage { }
    public class ListPengumuman : ContentPage { }
    public class DetailPengumuman : ContentPage { public DetailPengumuman(PengumumanItem item) { } }
    public class ListTugasKuliah : ContentPage { }
    public class ListQuiz : ContentPage { }
    public class PresensiMandiriKuliah : PopupPage { public PresensiMandiriKuliah(JadwalItem jadwal) { } }
    public class PresensiMandiriUjian : PopupPage { public PresensiMandiriUjian(JadwalItem jadwal) { } }
}

namespace simaknext.ViewModels
{
    public class ListPengumumanViewModel { }
    public class ListTugasViewModel { }
    public class ListQuizViewModel { }
    public class PresensiMandiriKuliahViewModel { }
    public class PresensiMandiriUjianViewModel { }
}

namespace simaknext.Services.Pengumuman
{
    public interface IPengumumanService { Task<List<PengumumanItem>> GetTopNPengumuman(int n); }
    public class PengumumanService : IPengumumanService { public Task<List<PengumumanItem>> GetTopNPengumuman(int n) => throw new NotImplementedException(); }
}

namespace simaknext.Services.ELearning
{
    public class ELearningService : IELearningService
    {
        public Task<List<CourseAssignment>> GetTodayAssignment(DateTime today) => throw new NotImplementedException();
        public Task<List<CourseAssignment>> GetAllAssignment(DateTime startDate) => throw new NotImplementedException();
        public Task<List<CourseQuiz>> GetTodayQuiz(DateTime today) => throw new NotImplementedException();
        public Task<List<CourseQuiz>> GetAllQuiz(DateTime startDate) => throw new NotImplementedException();
    }
}
