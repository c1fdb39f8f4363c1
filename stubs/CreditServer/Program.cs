// Stand-in for the game's credit server and remote-config service (not a rebuild): in-memory, loopback only.
using CreditServerStub;

int port = 5080;
string settings = Path.Combine(AppContext.BaseDirectory, "settings.json");
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--port")
        port = int.Parse(args[i + 1]);
    else if (args[i] == "--settings")
        settings = args[i + 1];
}
var server = new CreditServer(settings);
server.Start(port);
Console.WriteLine("listening on " + server.Url);
Thread.Sleep(Timeout.Infinite);
