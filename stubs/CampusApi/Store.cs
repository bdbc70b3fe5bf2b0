// Stands in for the campus server's database: the state in memory, seeded from seed.json.
global using System.Text.Json.Nodes;
using System.Collections.Concurrent;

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

        public string Login(string nim)
        {
            var token = Guid.NewGuid().ToString("N");
            _tokens[token] = nim;
            return token;
        }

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

        public List<JsonObject> All(string table)
        {
            lock (Lock)
            {
                return Table(table).OfType<JsonObject>().ToList();
            }
        }

        public List<JsonObject> Rows(string table, string nim)
        {
            return All(table).Where(r => r["Nim"]?.ToString() == nim).ToList();
        }

        public List<JsonObject> Rows(string table, HttpContext context)
        {
            return Rows(table, NimOf(context));
        }

        // Adds the row with the table's next Id as its first key.
        public void Add(string table, JsonObject row)
        {
            lock (Lock)
            {
                row.Remove("Id");
                row.Insert(0, "Id", All(table).Select(r => (int?)r["Id"] ?? 0).DefaultIfEmpty(0).Max() + 1);
                Table(table).Add(row);
            }
        }

        // The answer {message}; a refusal has a status other than 200.
        public static IResult Answer(string message, int status = 200)
        {
            return Results.Json(new { message }, statusCode: status);
        }

        public static IResult Fail(string message, int status = 400)
        {
            return Answer(message, status);
        }
    }
}
