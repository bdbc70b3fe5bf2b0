/*
 * Declares Pembimbingan calls: a grouped list of PembimbingItem, and reading or sending
 * PesanPembimbingan messages keyed by a pegawaiId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using simaknext.Models.Pembimbingan;

namespace simaknext.Services.Pembimbingan
{
    public interface IPembimbinganService
    {
        Task<List<GroupedPembimbingItem>> GetAllPembimbingSayaAsync();
        Task<List<PesanPembimbingan>> GetPesanAsync(int pegawaiId);
        Task<PesanPembimbingan> KirimPesanAsync(int pegawaiId, string isi);
    }
}
