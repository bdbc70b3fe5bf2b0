// Stands in for the campus server's database: the state in memory, seeded from seed.json.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace CampusApi
{
    public class Store
    {
        private readonly ConcurrentDictionary<string, string> _tokens = new ConcurrentDictionary<string, string>();

        public Store(string seedPath)
        {
            Data = JsonNode.Parse(File.ReadAllText(seedPath)).AsObject();
        }

        public JsonObject Data { get; }

        // Take it around every change of Data.
        public readonly Lock Lock = new Lock();

        // Hands out a fresh token for the student.
        public string Login(string nim)
        {
            var token = Guid.NewGuid().ToString("N");
            _tokens[token] = nim;
            return token;
        }

        // The student of the request's bearer token, or null.
        public string NimOf(HttpContext context)
        {
            var header = context.Request.Headers.Authorization.ToString();
            if (!header.StartsWith("Bearer "))
            {
                return null;
            }
            return _tokens.TryGetValue(header.Substring(7).Trim(), out var nim) ? nim : null;
        }

        public JsonArray Table(string name)
        {
            lock (Lock)
            {
                if (Data[name] is not JsonArray table)
                {
                    table = new JsonArray();
                    Data[name] = table;
                }
                return table;
            }
        }

        public IEnumerable<JsonObject> Rows(string table, string nim)
        {
            lock (Lock)
            {
                return Table(table).OfType<JsonObject>().Where(r => r["Nim"]?.ToString() == nim).ToList();
            }
        }

        public int NextId(string table)
        {
            lock (Lock)
            {
                return Table(table).OfType<JsonObject>().Select(r => (int?)r["Id"] ?? 0).DefaultIfEmpty(0).Max() + 1;
            }
        }

        public static IResult Fail(string message, int status = 400)
        {
            return Results.Json(new { message }, statusCode: status);
        }
    }
}
