// Stands in for the game's server: runs GameServer on http://127.0.0.1:PORT/ (PORT from argv, default 8765).
int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
var server = new GameServer(port);
server.Start();
Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");
Thread.Sleep(Timeout.Infinite);
