/*
 * Checks how PlayerInfoMaster loads and saves an account against a GameServer run in-process. The
 * constructor starts the server on a free local port over a Players folder beside the test
 * binaries and points GAME_SERVER_URL at it. It then loads scene 0 so that
 * PlayerInfoMaster.Instance exists. Dispose clears the variable and stops the server. Results are
 * read from the master's fields after running the loop, or straight from the stored XML.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// PlayerInfoMaster against the game server stand-in, started here on a free local port.
public class PlayerProfileTests : IDisposable {
    readonly GameServer _server;
    readonly PlayerInfoMaster _master;

    public PlayerProfileTests() {
        // Port 0 lets the OS choose a free port; the listener is stopped so the server can bind
        // that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _server = new GameServer(port, Path.Combine(AppContext.BaseDirectory, "Players"));
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
        PlayerLoop.Reset();
        Scenes.Register();
        PlayerLoop.LoadScene(0);
        PlayerLoop.Run(0.02f);
        _master = PlayerInfoMaster.Instance;
    }

    public void Dispose() {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        _server.Dispose();
    }

    /// <summary>
    /// Reads one element of UserAccount.xml in the account's folder, which is named by its mail
    /// address.
    /// </summary>
    XElement Stored(string mail, string element) => XDocument.Load(Path.Combine(_server.Players, mail, "UserAccount.xml")).Root.Element(element);

    [Fact]
    public void RetrievePlayerLoadsEveryRecordOfTheFile() {
        // With both flags false, an existing account is read and scene 0 stays loaded.
        _master.RetrievePlayer("dodo@example.com", false, false);
        PlayerLoop.Run(0.04f);

        Assert.Equal("Dodo", _master.MyLoginInfo.CharacterName);
        Assert.Equal(2026, _master.MyRegisteredInfo.Year);
        Assert.Equal(45, _master.MyLastLoginInfo.Minute);
        Assert.Equal(4, _master.MySkills.MagicLevel);
        Assert.Equal(1600, _master.MySkills.TotalMagicExperienceForLevelup);
        Assert.Equal(12, _master.MyWordsGameInfo.CurrentLevel);
        Assert.Equal(2, _master.MyShufflePuzzleInfo.GoldLevel);
        Assert.Equal(1, _master.MyPokezInfo.CurrentRegion);
        Assert.Equal(new[] { 8, 3, 1, 0 }, new[] { _master.MyPokezInfo.Pokeballs, _master.MyPokezInfo.Greatballs, _master.MyPokezInfo.Ultraballs, _master.MyPokezInfo.Masterballs });
        MonsterRegion region = Assert.Single(_master.MyPokezInfo.AllRegions);
        Assert.Equal("Island", region.RegionName);
        Assert.Equal(12, region.TotalToCapture);
        Assert.Equal(new[] { "M001", "M004" }, region.RegionMonsters.ConvertAll(m => m.Id));
        Assert.Equal("Splashy", region.RegionMonsters[1].Name);
        Assert.Equal(150, region.RegionMonsters[1].ScoreToUnlock);
        Assert.Equal(0, PlayerLoop.SceneIndex);
    }

    [Fact]
    public void NewAccountGetsDefaultsItsLibraryInitializedAndTheLevelLoads() {
        // For a new account, defaults are created and stored, including library region 0, and the
        // level scene, index 2, follows 1.1 s later.
        _master.RetrievePlayer("new@example.com", true);
        PlayerLoop.Run(0.1f);
        Assert.Equal(1, _master.MyWordsGameInfo.CurrentLevel);
        Assert.Equal(1, _master.MySkills.MagicLevel);
        Assert.Equal(1000, _master.MySkills.TotalMagicExperienceForLevelup);
        Assert.Equal(5, _master.MyPokezInfo.Pokeballs);
        Assert.Equal("0", Stored("new@example.com", "PokezLibrary").Attribute("CurrentRegion").Value);

        PlayerLoop.Run(1.1f);
        Assert.Equal(2, PlayerLoop.SceneIndex);
        Assert.Equal(0, _master.MyPokezInfo.CurrentRegion);
    }

    [Fact]
    public void JustCreatedAccountChecksTheLibraryVersionAndReadsAgain() {
        string log = Engine.Log(() => {
            // For an existing account, the same call checks the library version and reads the
            // player a second time.
            _master.RetrievePlayer("dodo@example.com", true);
            PlayerLoop.Run(0.1f);
        });
        Assert.Contains("Checking for libversion", log);
        Assert.Equal(2, log.Split("Retrieving player info").Length - 1);
        PlayerLoop.Run(1.1f);
        Assert.Equal(2, PlayerLoop.SceneIndex);
    }

    [Fact]
    public void SavesAreStoredOnTheServerAndReadBack() {
        _master.RetrievePlayer("dodo@example.com", false, false);
        PlayerLoop.Run(0.04f);

        // The word game save carries level 13, magic level 5 and 1800 experience. Resetting the
        // region locally and running 0.1 s brings back the stored 3, so the saved state is read
        // again from the server.
        _master.MyPokezInfo.CurrentRegion = 3;
        _master.SaveCurrentRegionState();
        _master.SaveNewInfo(SaveType.WordGameSaved, 13, 5, 40, 1800);
        _master.MyShufflePuzzleInfo.GoldLevel = 4;
        _master.SaveShufflePuzzleInfo();
        Assert.Equal("13", Stored("dodo@example.com", "WordsGameInfo").Attribute("CurrentLevel").Value);
        Assert.Equal("1800", Stored("dodo@example.com", "Skills").Attribute("TotalMagicExperienceForLevelup").Value);
        Assert.Equal("4", Stored("dodo@example.com", "ShufflePuzzleInfo").Attribute("GoldLevel").Value);

        _master.MyPokezInfo.CurrentRegion = 0;
        PlayerLoop.Run(0.1f);
        Assert.Equal(3, _master.MyPokezInfo.CurrentRegion);
        Assert.Equal(5, _master.MySkills.MagicLevel);
        Assert.Equal(4, _master.MyShufflePuzzleInfo.GoldLevel);
    }

    [Fact]
    public void ServerErrorIsLogged() {
        string log = Engine.Log(() => {
            // For an unknown account the server answers 404, which is logged.
            _master.RetrievePlayer("nobody@example.com", false, false);
            PlayerLoop.Run(0.04f);
        });
        Assert.Contains("Error: There was an error saving data: 404", log);
    }
}
