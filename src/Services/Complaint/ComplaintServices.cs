/*
 * Complaint tickets on the server: create one, reply to one, close one, and read the student's
 * list or one ticket's detail.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using simaknext.Constants;
using simaknext.Models.Complaint;
using simaknext.Services.RequestProvider;

namespace simaknext.Services.Complaint
{
    // A refused request throws with the server's message, so the posts answer true when they
    // return.
    public class ComplaintServices : IComplaintServices
    {
        private readonly IRequestProvider _requestProvider;

        public ComplaintServices(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        /// <summary>
        /// The JSON field names come from the parameter names Subjek and Deskripsi, so renaming the
        /// parameters changes the request body.
        /// </summary>
        public async Task<bool> PostComplaint(string Subjek, string Deskripsi)
        {
            await _requestProvider.PostAsync(Rest.RestUrl + "pengaduan", new { Subjek, Deskripsi });
            return true;
        }

        public async Task<bool> PostTanggapan(int tiketId, string Isi)
        {
            // The ticket id goes in the path; the body has one field, Isi, named after the
            // parameter.
            await _requestProvider.PostAsync(Rest.RestUrl + $"pengaduan/{tiketId}/tanggapan", new { Isi });
            return true;
        }

        public async Task<bool> SetStatusSelesai(int tiketId)
        {
            // Marks the ticket done with a post that has no body.
            await _requestProvider.PostAsync(Rest.RestUrl + $"pengaduan/{tiketId}/selesai", null);
            return true;
        }

        public Task<List<Tiket>> GetListTiketSayaAsync()
        {
            // Reads the student's tickets without their replies; the replies come from
            // GetDetailTiketAsync.
            return _requestProvider.GetAsync<List<Tiket>>(Rest.RestUrl + "pengaduan");
        }

        public Task<TiketDetail> GetDetailTiketAsync(int tiketId)
        {
            return _requestProvider.GetAsync<TiketDetail>(Rest.RestUrl + $"pengaduan/{tiketId}");
        }
    }
}
