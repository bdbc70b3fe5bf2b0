// Placeholder so App.xaml.cs compiles before this feature lands; the feature deletes this file.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using simaknext.Models.Complaint;
using simaknext.Models.Pembimbingan;
using Xamarin.Forms;

namespace simaknext.Views
{
    public class Pembimbingan : ContentPage { }
    public class ChatPembimbingan : ContentPage { public ChatPembimbingan(PembimbingItem pembimbing) { } }
    public class BuatPengaduan : ContentPage { }
    public class DetailPengaduan : ContentPage { public DetailPengaduan(Tiket tiket) { } }
}

namespace simaknext.ViewModels
{
    public class ChatPembimbinganViewModel { }
    public class BuatPengaduanViewModel { }
    public class DetailPengaduanViewModel { }
    public class ListPengaduanViewModel
    {
        public static bool NeedToRefresh { get; set; }
        public Task RefreshList() => Task.CompletedTask;
        public Task NavigateTiketDetail(Tiket tiket) => Task.CompletedTask;
    }
}

namespace simaknext.Services.Pembimbingan
{
    public interface IPembimbinganService { Task<List<GroupedPembimbingItem>> GetAllPembimbingSayaAsync(); }
    public class PembimbinganService : IPembimbinganService { public Task<List<GroupedPembimbingItem>> GetAllPembimbingSayaAsync() => throw new NotImplementedException(); }
}

namespace simaknext.Services.Complaint
{
    public class ComplaintServices : IComplaintServices
    {
        public Task<bool> PostComplaint(string Subjek, string Deskripsi) => throw new NotImplementedException();
        public Task<bool> PostTanggapan(int tiketId, string Isi) => throw new NotImplementedException();
        public Task<bool> SetStatusSelesai(int tiketId) => throw new NotImplementedException();
        public Task<List<Tiket>> GetListTiketSayaAsync() => throw new NotImplementedException();
        public Task<TiketDetail> GetDetailTiketAsync(int tiketId) => throw new NotImplementedException();
    }
}
