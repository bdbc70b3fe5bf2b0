using System.Collections.Generic;

namespace simaknext.Data
{
    // The server's mobile config (feature flags such as "ab_PelaksanaanPresensi" = "ON"/"OFF"),
    // filled by the version check.
    public class SimakConfig
    {
        private Dictionary<string, string> _data = new Dictionary<string, string>();

        public static SimakConfig Instance { get; } = new SimakConfig();

        public string GetData(string key)
        {
            return key != null && _data.TryGetValue(key, out var value) ? value : null;
        }

        public void SetData(IDictionary<string, string> data)
        {
            _data = new Dictionary<string, string>(data);
        }
    }
}
