/*
 * The answer of a successful login; LoginLDAP caches it under "LOGIN".
 */
namespace simaknext.Models
{
    public class LoginMahasiswa
    {
        public string Nim { get; set; }
        public string Nama { get; set; }
        public string Token { get; set; }
    }
}
