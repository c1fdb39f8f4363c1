// Stand-in for the game's credit server and remote-config service (not a rebuild): loopback only; keeps its
// users and records in the file that the setting CREDIT_SERVER_DATA names (default under the user's local data).
using CreditServerStub;

int port = 5080;
string settings = Path.Combine(AppContext.BaseDirectory, "settings.json");
string data = Environment.GetEnvironmentVariable("CREDIT_SERVER_DATA") ??
    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CreditServer", "data.json");
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--port")
        port = int.Parse(args[i + 1]);
    else if (args[i] == "--settings")
        settings = args[i + 1];
}
Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(data)));
var server = new CreditServer(settings, data);
server.Start(port);
Console.WriteLine("listening on " + server.Url);
Thread.Sleep(Timeout.Infinite);
