// Placeholder so App.xaml.cs compiles before this feature lands; the feature deletes this file.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Models.KRS;
using simaknext.Models;
using Xamarin.Forms;

namespace simaknext.Views
{
    public class Perwalian : ContentPage { public Perwalian(SemesterInfo semesterAktif) { } }
    public class KRSPengumuman : ContentPage { }
    public class KRS : ContentPage { }
    public class KRSTambahMkWajib : ContentPage { }
    public class KRSTambahMkSc : ContentPage { }
}

namespace simaknext.ViewModels
{
    public class PerwalianViewModel { }
}

namespace simaknext.ViewModels.KRS
{
    public class KRSPengumumanViewModel { }
    public class KRSViewModel { public static bool NeedToRefresh { get; set; } }
}

namespace simaknext.Services.Perwalian
{
    public interface IPerwalianService
    {
        Task<SemesterInfo> GetCurrentSemesterPerwalian();
        Task<List<Models.Perwalian.MataKuliahTersediaItem>> GetMataKuliahScTersediaSayaAsync(int tahunSemesterId);
        Task<List<Models.Perwalian.MataKuliahTersediaItem>> GetMataKuliahWajibTersediaSayaAsync(int tahunSemesterId);
        Task AddMataKuliahSc(Models.Perwalian.MataKuliahTersediaItem item);
        Task AddMataKuliahWajib(Models.Perwalian.MataKuliahTersediaItem item);
    }

    public class PerwalianService : IPerwalianService
    {
        public Task<SemesterInfo> GetCurrentSemesterPerwalian() => throw new NotImplementedException();
        public Task<List<Models.Perwalian.MataKuliahTersediaItem>> GetMataKuliahScTersediaSayaAsync(int tahunSemesterId) => throw new NotImplementedException();
        public Task<List<Models.Perwalian.MataKuliahTersediaItem>> GetMataKuliahWajibTersediaSayaAsync(int tahunSemesterId) => throw new NotImplementedException();
        public Task AddMataKuliahSc(Models.Perwalian.MataKuliahTersediaItem item) => throw new NotImplementedException();
        public Task AddMataKuliahWajib(Models.Perwalian.MataKuliahTersediaItem item) => throw new NotImplementedException();
    }
}

namespace simaknext.Services.KRS
{
    public class KRSService : IKRSService
    {
        public Task<MahasiswaKrs> GetDataMahasiswa() => throw new NotImplementedException();
        public Task<TahunSemesterKrs> GetPengaturanJadwal() => throw new NotImplementedException();
        public Task<BlokirKrs> GetBlokir() => throw new NotImplementedException();
        public Task<string> GetPengumuman() => throw new NotImplementedException();
        public Task<List<KrsDipilihItem>> GetKrsSaya() => throw new NotImplementedException();
        public Task<List<global::Models.KRS.JadwalItem>> GetJadwalSaya() => throw new NotImplementedException();
        public Task<List<global::Models.KRS.MataKuliahTersediaItem>> GetDaftarMataKuliah() => throw new NotImplementedException();
        public Task<List<global::Models.KRS.MataKuliahTersediaItem>> GetDaftarMataKuliahSc() => throw new NotImplementedException();
        public Task<List<MataKuliahDisarankanItem>> GetMataKuliahDisarankan() => throw new NotImplementedException();
        public Task<PilihanKelas> GetPilihanKelas(int kurikulumId, int statusMkId, int? diplomaProgramKeahlianId) => throw new NotImplementedException();
        public Task Add(KrsMahasiswaWrite krs) => throw new NotImplementedException();
        public Task Update(int id, KrsMahasiswaWrite krs) => throw new NotImplementedException();
        public Task Delete(int id) => throw new NotImplementedException();
    }
}
