// Stands in for the phone's storage of Application.Properties (a JSON file in Host.DataDirectory).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    sealed class PropertiesStore : IDeserializer
    {
        // Type is a System type name (null for a null value); Value its invariant text.
        sealed record Entry(string Type, string Value);

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            var result = new Dictionary<string, object>();
            var path = Host.PropertiesFile;
            try
            {
                if (File.Exists(path))
                {
                    foreach (var (key, e) in JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path)))
                        result[key] = e.Type == null ? null
                            : Convert.ChangeType(e.Value, Type.GetType(e.Type), CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"FormsHost: cannot read {path}: {ex.Message}");
            }
            return Task.FromResult<IDictionary<string, object>>(result);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            var entries = new Dictionary<string, Entry>();
            foreach (var (key, value) in properties)
            {
                if (value == null)
                    entries[key] = new Entry(null, null);
                else if (value is IConvertible && value.GetType().Assembly == typeof(object).Assembly)
                    entries[key] = new Entry(value.GetType().FullName, Convert.ToString(value, CultureInfo.InvariantCulture));
                else
                    Console.WriteLine($"FormsHost: property {key} of type {value.GetType()} is not kept");
            }
            var path = Host.PropertiesFile;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(entries));
            File.Move(path + ".tmp", path, true);
            return Task.CompletedTask;
        }
    }
}
