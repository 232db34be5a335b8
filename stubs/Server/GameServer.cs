// Stand-in for the game's server, which is not here: a small web service that answers the main menu's
// registration (a POST of action=Giris to /service/BusSimulator.php) with a new player id each time.
// Start it on this machine (--urls http://127.0.0.1:PORT) and point http_proxy at it.
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class GameServer
{
	public static WebApplication Create (string[] args)
	{
		WebApplication app = WebApplication.Create (args);
		int lastId = 0;
		app.MapPost ("/service/BusSimulator.php", (HttpRequest request) =>
			request.Form ["action"] == "Giris" ? Interlocked.Increment (ref lastId).ToString () : "");
		return app;
	}

	public static void Main (string[] args)
	{
		Create (args).Run ();
	}
}
