// Stand-in for the game's server, which these machines lack: it serves the player files and
// answers the form pages that PlayerInfoMaster posts to, on 127.0.0.1. It works on a copy of the
// sample player files made at start, so the tracked ones stay as they are, and routes by the end
// of the path:
//   GET  .../Players/MAIL/UserAccount.xml   the player's file, or 404
//   POST .../php/NAME.php                   with the form's EmailName; 404 for an unknown player or page
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

public sealed class GameServer : IDisposable {
    readonly HttpListener _listener = new HttpListener();
    readonly string _players;

    public GameServer(int port, string samplePlayers) {
        _players = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N"));
        foreach (string file in Directory.GetFiles(samplePlayers, "*", SearchOption.AllDirectories)) {
            string copy = Path.Combine(_players, Path.GetRelativePath(samplePlayers, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        _listener.Start();
        Task.Run(Serve);
    }

    /// <summary>The folder of this run's player files.</summary>
    public string Players => _players;

    public static void Main(string[] args) {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
        using var server = new GameServer(port, Path.Combine(AppContext.BaseDirectory, "Players"));
        Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/, player files in " + server.Players);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Dispose() {
        _listener.Close();
        Directory.Delete(_players, true);
    }

    async Task Serve() {
        while (_listener.IsListening) {
            HttpListenerContext context;
            try {
                context = await _listener.GetContextAsync();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) {
                return;
            }
            int status = 200;
            string answer;
            lock (_listener) {
                answer = Answer(context.Request, ref status);
            }
            Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " -> " + status + " " + answer.Split('\n')[0]);
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    string AccountFile(string mail) => Path.Combine(_players, mail ?? string.Empty, "UserAccount.xml");

    string Answer(HttpListenerRequest request, ref int status) {
        string[] path = request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
        string last = path.LastOrDefault() ?? string.Empty;
        if (request.HttpMethod == "GET" && last == "UserAccount.xml" && path.Length >= 2 && File.Exists(AccountFile(path[^2]))) {
            return File.ReadAllText(AccountFile(path[^2]));
        }
        if (request.HttpMethod != "POST" || !last.EndsWith(".php")) {
            status = 404;
            return "Not found";
        }
        Dictionary<string, string> form = Form(new StreamReader(request.InputStream).ReadToEnd());
        form.TryGetValue("EmailName", out string mail);
        if (!File.Exists(AccountFile(mail))) {
            status = 404;
            return "Unknown player";
        }
        XDocument account = XDocument.Load(AccountFile(mail));
        string answer;
        switch (Path.GetFileNameWithoutExtension(last)) {
            case "InitializePokezLibrary":
                account.Root.Element("PokezLibrary").SetAttributeValue("CurrentRegion", 0);
                answer = "Initialized";
                break;
            case "CheckForLastLibVersion":
                return "UpToDate";
            case "pokezSaveRegionInfo":
                account.Root.Element("PokezLibrary").SetAttributeValue("CurrentRegion", form["CurrentRegion"]);
                answer = "Region saved";
                break;
            case "wordsGameUpdate":
                account.Root.Element("WordsGameInfo").SetAttributeValue("CurrentLevel", form["NewLvl"]);
                account.Root.Element("Skills").SetAttributeValue("MagicLevel", form["MlvlAfter"]);
                account.Root.Element("Skills").SetAttributeValue("CurrentMagicExperience", form["CurrentExp"]);
                account.Root.Element("Skills").SetAttributeValue("TotalMagicExperienceForLevelup", form["CurrentExpTillLvl"]);
                answer = "Skills and game are updated";
                break;
            case "shufflePuzzleGameUpdate":
                foreach (string field in new[] { "CurrentLevel", "BronzeLevel", "SilverLevel", "GoldLevel", "PlatinumLevel", "MasterLevel" }) {
                    account.Root.Element("ShufflePuzzleInfo").SetAttributeValue(field, form[field]);
                }
                answer = "Skills and game are updated";
                break;
            default:
                status = 404;
                return "Unknown page";
        }
        account.Save(AccountFile(mail));
        return answer;
    }

    static Dictionary<string, string> Form(string body) {
        var form = new Dictionary<string, string>();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
            string[] parts = pair.Split('=', 2);
            form[Decode(parts[0])] = parts.Length > 1 ? Decode(parts[1]) : string.Empty;
        }
        return form;
    }

    static string Decode(string text) => Uri.UnescapeDataString(text.Replace('+', ' '));
}
