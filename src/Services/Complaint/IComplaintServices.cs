/*
 * Ticket-based complaints: open a ticket from subject and description, add replies, mark one
 * finished, and list or read tickets by id.
 */
using simaknext.Models.Complaint;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace simaknext.Services.Complaint
{
    public interface IComplaintServices
    {
        /// <summary>
        /// Write calls report success as a bool rather than returning the new ticket.
        /// </summary>
        Task<bool> PostComplaint(string Subjek, string Deskripsi);
        Task<bool> PostTanggapan(int tiketId, string Isi);
        Task<bool> SetStatusSelesai(int tiketId);
        Task<List<Tiket>> GetListTiketSayaAsync();
        Task<TiketDetail> GetDetailTiketAsync(int tiketId);
    }

}
