// ===================================================
// This script is attached to PlayerInfoMaster object.
// Attention, this script has a singleton.
// 
// THIS SCRIPT HOLDS ALL THE PLAYERS INFO.
// ===================================================
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

public enum SaveType
{
    WordGameSaved,
    MagicLevel,
}

[DisallowMultipleComponent]
public class PlayerInfoMaster : MonoBehaviour {
    public RegisteredInfo MyRegisteredInfo;                                                 // Holds player's registered infos.
    public LoginInfo MyLoginInfo;                                                           // Holds player's login infos.
    public LastLoginInfo MyLastLoginInfo;                                                   // Holds player's lastlogin infos.
    public Skills MySkills;                                                                 // Holds player's skill infos.
    public WordsGameInfo MyWordsGameInfo;                                                   // Holds player's words game infos.
    public ShufflePuzzleInfo MyShufflePuzzleInfo;                                           // Holds player's Shuffle Puzzle infos.
    public PokezInfo MyPokezInfo;                                                           // Holds player's pokez infos.

    public int AmountOfLevelsToCompleteToUnlockNextEpisode = 5;                             // Holds the amount of levels to complete to unlock next episode.
    public int AmountOfLevelsToCompleteToUnlockEpisode4 = 10;                               // Holds the amount of levels to complete to unlock episode 4.

    public int UnlockedShufflePuzzleEpisode;                                                // Holds the UnlockedShufflePuzzleEpisode. This amount of episodes will be unlocked. For example if this is 1, episode 2 isn't unlocked. If it's 2, episode 2 & 3 is unlocked.
    public int CompletedShufflePuzzleEpisode;                                               // Holds the completed shuffle puzzle episode. If this is 2, episode 1 & 2 are completed.
    public int CurrentSelectedRegionIndex;                                                  // Holds the current selected region index of the region menu. We use indexes in regions, always give the correspondeing index.

    private static PlayerInfoMaster _instance;                                              // Static instance of PlayerInfoMaster which allows it to be accessed by any other script.

    public static PlayerInfoMaster Instance {
        get
        {
            // The cached instance comes first, then a scene object with exactly this name, else a
            // new one. Both branches keep the object alive across scene loads.
            if (_instance == null) {
                var findObj = GameObject.Find("PlayerInfoMaster");
                if (findObj == null) {
                    Debug.Log("PlayerInfoMaster not found, creating one right now..");
                    GameObject tempObj = new GameObject("PlayerInfoMaster");   
                    tempObj.AddComponent<PlayerInfoMaster>();
                    _instance = tempObj.GetComponent<PlayerInfoMaster>();
                    DontDestroyOnLoad(tempObj);
                }
                else {                  
                    _instance = findObj.GetComponent<PlayerInfoMaster>();
                    DontDestroyOnLoad(findObj);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Retrieves player info of player with playerMail. 
    /// </summary>
    /// <param name="playerMail"> The player will be chosen based on this mail. </param>
    /// <param name="shouldContinue"> If this is true, the player account just has been created and it should check for libverion. </param>
    /// <param name="shouldLoad"> If this is true, a full fade should be applied to the loading scene. </param>
    public void RetrievePlayer(string playerMail, bool shouldContinue, bool shouldLoad = true) {
        Debug.Log("Retrieving player info");
        MyRegisteredInfo = new RegisteredInfo();
        MyLoginInfo = new LoginInfo();
        MyLastLoginInfo = new LastLoginInfo();
        MySkills = new Skills();
        MyWordsGameInfo = new WordsGameInfo();
        MyShufflePuzzleInfo = new ShufflePuzzleInfo();
        MyPokezInfo = new PokezInfo();
        MyPokezInfo.AllRegions = new List<MonsterRegion>();
        StartCoroutine(DownloadPlayerInfoEnumerator(playerMail, shouldContinue,shouldLoad)); // Loads player info from server with given playerMail.
    }

    /// <summary>
    /// Saves the current pokez region to player's xml file on the server.
    /// </summary>
    public void SaveCurrentRegionState() {
        StartCoroutine(SaveCurrentRegionStateEnumerator());
    }

    /// <summary>
    /// On success the whole profile is reloaded without a fade, so the in-memory regions match the
    /// server.
    /// </summary>
    IEnumerator SaveCurrentRegionStateEnumerator()
    {
        string postDataURL = "https://game-server.example/ShadowGlobe/php/pokezSaveRegionInfo.php?";

        WWWForm form = new WWWForm();
        form.AddField("EmailName", MyLoginInfo.Email);
        form.AddField("CurrentRegion", MyPokezInfo.CurrentRegion);

        WWW data_post = new WWW(postDataURL, form);

        yield return data_post;

        if (data_post.error != null) {
            Debug.LogError("There was an error saving data: " + data_post.error);
        }
        else {
            string serverState = data_post.text;
            Debug.Log(serverState);
            switch (serverState) {
                case "Region saved":
                    RetrievePlayer(MyLoginInfo.Email, false, false); // Update info.                    
                    break;
                default:
                    Debug.LogError("Huh?: " + serverState);
                    break;
            }
        }
    }

    /// <summary>
    /// Runs when the downloaded profile has CurrentRegion -1. The fade starts right away, because
    /// RetrievePlayer only starts the reload and does not wait for it.
    /// </summary>
    IEnumerator InitializePokezLibrary()
    {
        string postDataURL = "https://game-server.example/ShadowGlobe/php/InitializePokezLibrary.php?";

        WWWForm form = new WWWForm();
        form.AddField("EmailName", MyLoginInfo.Email);

        WWW data_post = new WWW(postDataURL, form);

        yield return data_post;

        if (data_post.error != null) {
            Debug.LogError("There was an error saving data: " + data_post.error);
        }
        else {
            string serverState = data_post.text;
            Debug.Log(serverState);
            switch (serverState) {
                case "Initialized":
                    RetrievePlayer(MyLoginInfo.Email, false, false); // Update info.
                    GameManager.Instance.ActivateFullFade(null, null, 2, 1f); // Done!                   
                    break;
                default:
                    Debug.LogError("Huh?: " + serverState);
                    break;
            }
        }
    }

    void CheckForLastLibVersion()
    {
        StartCoroutine(CheckForLastLibVersionEnumerator());
    }

    /// <summary>
    /// On "UpToDate" the profile is reloaded with shouldContinue false, which prevents another
    /// version check. shouldLoad stays true, so that reload ends in the fade.
    /// </summary>
    IEnumerator CheckForLastLibVersionEnumerator()
    {
        string postDataURL = "https://game-server.example/ShadowGlobe/php/CheckForLastLibVersion.php?";

        WWWForm form = new WWWForm();
        form.AddField("EmailName", MyLoginInfo.Email);

        WWW data_post = new WWW(postDataURL, form);

        yield return data_post;

        if (data_post.error != null) {
            Debug.LogError("There was an error saving data: " + data_post.error);
        }
        else {
            string serverState = data_post.text;
            Debug.Log(serverState);
            switch (serverState) {
                case "UpToDate":
                    RetrievePlayer(MyLoginInfo.Email, false); // Update info.                    
                    break;
                default:
                    Debug.LogError("Huh?: " + serverState);
                    break;
            }
        }
    }

    /// <summary>
    /// After a successful load exactly one follow-up runs: library setup when CurrentRegion is -1,
    /// else the version check when shouldContinue is set, else the optional fade. On a request
    /// error nothing follows and no fade runs.
    /// </summary>
    IEnumerator DownloadPlayerInfoEnumerator(string playerMail, bool shouldContinue, bool shouldLoad) {
        WWW www = new WWW("https://game-server.example/ShadowGlobe/Players/" + playerMail + "/UserAccount.xml");

        yield return www;

        if (www.error != null) {
            Debug.LogError("There was an error saving data: " + www.error);
        }
        else {
            byte[] bytes = www.bytes; // Returns the contents of the fetched resource as raw binary data. 
                                      // Don't confuse this parsed representation with raw unparsed response data, 
                                      // which is also possibly available via the following WWW members: text, bytes, responseHeaders
            MemoryStream ms = new MemoryStream(bytes);
            // Malformed XML throws here and ends the coroutine, so none of the follow-up steps
            // run.
            XDocument xd = XDocument.Load(ms);

            LoadPlayerInfo(xd);

            // This must come after LoadPlayerInfo, since CurrentRegion is only known once the file
            // is parsed.
            if (MyPokezInfo.CurrentRegion == -1) {
                StartCoroutine(InitializePokezLibrary());
            }
            else {
                if (shouldContinue) {
                    Debug.Log("Checking for libversion");
                    CheckForLastLibVersion(); // Checks the librversion, first level update needed gets fired.
                }
                else {
                    Debug.Log("Player info updated");
                    if (shouldLoad) {
                        // Activates full fade and loads mainmenu.
                        GameManager.Instance.ActivateFullFade(null, null, 2, 1f); // Done!
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads player info based on the xmldoc which data is provided by the server request.
    /// </summary>
    /// <param name="xd"> The xmldocument holding player info. </param>
    void LoadPlayerInfo(XDocument xd) {
        // Reads the children of the root element by name and ignores unknown names. Every
        // attribute read here is required: a missing one makes Attribute return null and .Value
        // throw, and a non-integer throws in int.Parse. Pokeballs is the only optional attribute;
        // when it is present, the other three ball counts must be present too.
        foreach (XElement pi in xd.Elements()) {
            foreach (XElement piInfo in pi.Elements()) {
                string elementName = piInfo.Name.ToString();
                switch (elementName) {
                    // Setting registered info from correct tag.
                    case "Registered":
                        MyRegisteredInfo.Day = int.Parse(piInfo.Attribute("Day").Value);
                        MyRegisteredInfo.Month = int.Parse(piInfo.Attribute("Month").Value);
                        MyRegisteredInfo.Year = int.Parse(piInfo.Attribute("Year").Value);
                        break;
                    // Setting login info from correct tag.
                    case "Login":
                        MyLoginInfo.Email = piInfo.Attribute("Email").Value;
                        MyLoginInfo.CharacterName = piInfo.Attribute("CharacterName").Value;
                        break;
                    // Setting lastlogin info from correct tag.
                    case "LastLogin":
                        MyLastLoginInfo.Day = int.Parse(piInfo.Attribute("Day").Value);
                        MyLastLoginInfo.Month = int.Parse(piInfo.Attribute("Month").Value);
                        MyLastLoginInfo.Year = int.Parse(piInfo.Attribute("Year").Value);
                        MyLastLoginInfo.Hour = int.Parse(piInfo.Attribute("Hour").Value);
                        MyLastLoginInfo.Minute = int.Parse(piInfo.Attribute("Minute").Value);
                        break;
                    // Setting Skills info. from correct tag.
                    case "Skills":
                        MySkills.MagicLevel = int.Parse(piInfo.Attribute("MagicLevel").Value);
                        MySkills.CurrentMagicExperience = int.Parse(piInfo.Attribute("CurrentMagicExperience").Value);
                        MySkills.TotalMagicExperienceForLevelup = int.Parse(piInfo.Attribute("TotalMagicExperienceForLevelup").Value);
                        break;
                    // Setting word game info from correct tag.
                    case "WordsGameInfo":
                        MyWordsGameInfo.CurrentLevel = int.Parse(piInfo.Attribute("CurrentLevel").Value);
                        break;
                    // Setting shuffle puzzle info from correct tag.
                    case "ShufflePuzzleInfo":
                        MyShufflePuzzleInfo.CurrentLevel = int.Parse(piInfo.Attribute("CurrentLevel").Value);
                        MyShufflePuzzleInfo.BronzeLevel = int.Parse(piInfo.Attribute("BronzeLevel").Value);
                        MyShufflePuzzleInfo.SilverLevel = int.Parse(piInfo.Attribute("SilverLevel").Value);
                        MyShufflePuzzleInfo.GoldLevel = int.Parse(piInfo.Attribute("GoldLevel").Value);
                        MyShufflePuzzleInfo.PlatinumLevel = int.Parse(piInfo.Attribute("PlatinumLevel").Value);
                        MyShufflePuzzleInfo.MasterLevel = int.Parse(piInfo.Attribute("MasterLevel").Value);
                        break;
                    // Setting Pokez info from correct tag.
                    case "PokezLibrary":
                        MyPokezInfo.CurrentLibVersion = int.Parse(piInfo.Attribute("Version").Value);
                        MyPokezInfo.CurrentRegion = int.Parse(piInfo.Attribute("CurrentRegion").Value);
                        MyPokezInfo.CurrentExperience = int.Parse(piInfo.Attribute("CurrentExperience").Value);

                       // Ball info will only get loaded from server if it exists. If it doesn't, set 5 pokeballs as default.
                        if (piInfo.Attribute("Pokeballs") == null) {
                            // Setting new ball info.
                            MyPokezInfo.Pokeballs = 5;
                            MyPokezInfo.Greatballs = 0;
                            MyPokezInfo.Ultraballs = 0;
                            MyPokezInfo.Masterballs = 0;
                        } else {
                            // Setting balls info.
                            MyPokezInfo.Pokeballs = int.Parse(piInfo.Attribute("Pokeballs").Value);
                            MyPokezInfo.Greatballs = int.Parse(piInfo.Attribute("Greatballs").Value);
                            MyPokezInfo.Ultraballs = int.Parse(piInfo.Attribute("Ultraballs").Value);
                            MyPokezInfo.Masterballs = int.Parse(piInfo.Attribute("Masterballs").Value);
                        }

                        // Each child of PokezLibrary is a region named by its element name. Each
                        // child of a region is a monster whose element name becomes its Id.
                        foreach (XElement pokezRegion in piInfo.Elements()) {
                            // Setting Pokez region info from the correct tag.
                            string regionName = pokezRegion.Name.ToString();
                            MonsterRegion monReg = new MonsterRegion();
                            monReg.RegionName = regionName;
                            monReg.TotalToCapture = int.Parse(pokezRegion.Attribute("Total").Value);
                            monReg.Captured = int.Parse(pokezRegion.Attribute("Captured").Value);
                            monReg.RegionMonsters = new List<Monster>();
                            foreach (XElement monster in pokezRegion.Elements()) {
                                Monster mon = new Monster();
                                mon.Id = monster.Name.ToString();
                                mon.Name = monster.Attribute("Name").Value;
                                mon.Captured = int.Parse(monster.Attribute("Captured").Value);
                                mon.EvolutionState = int.Parse(monster.Attribute("EvolutionState").Value);
                                mon.EvolutionsID = monster.Attribute("EvolutionsID").Value;
                                mon.MaxEvolutionsID = monster.Attribute("MaxEvolutionsID").Value;
                                mon.ScoreToUnlock = int.Parse(monster.Attribute("ScoreToUnlock").Value);
                                mon.Type = monster.Attribute("Type").Value;
                                mon.Size = int.Parse(monster.Attribute("Size").Value);
                                monReg.RegionMonsters.Add(mon);
                            }
                            MyPokezInfo.AllRegions.Add(monReg);
                        }
                        break;
                }
            }
        }

        // If it's a new account, levels weren't set correctly, so set them to minimum 1, for game reasons
        if (MyWordsGameInfo.CurrentLevel == 0) {
            MyWordsGameInfo.CurrentLevel = 1;
        }
        if (MySkills.MagicLevel == 0) {
            MySkills.MagicLevel = 1;
        }
        if (MySkills.TotalMagicExperienceForLevelup == 0) {
            MySkills.TotalMagicExperienceForLevelup = 1000;
        }
        Debug.Log("Players info updated");
    }

    /// <summary>
    /// Saves a new info.
    /// </summary>
    /// <param name="saveType"> The type of info to save. </param>
    public void SaveNewInfo(SaveType saveType, int newLvl, int mlvlAfter, int currentExp, int currentExpTillLvl) {
        switch (saveType) {
            case SaveType.WordGameSaved:
                MyWordsGameInfo.CurrentLevel = newLvl;
                MySkills.MagicLevel = mlvlAfter;
                MySkills.CurrentMagicExperience = currentExp;
                MySkills.TotalMagicExperienceForLevelup = currentExpTillLvl;
                StartCoroutine(SaveWordsGameEnumerator(newLvl, mlvlAfter, currentExp, currentExpTillLvl));
                break;
            default:
                Debug.LogError("Probem");
                break;
        }
    }

    /// <summary>
    /// Saves shuffle puzzle info.
    /// </summary>
    public void SaveShufflePuzzleInfo() {
        StartCoroutine(SaveShufflePuzzleInfoEnumerator());
    }

    /// <summary>
    /// Sends the in-memory shuffle puzzle values. A success is only logged and the profile is not
    /// reloaded.
    /// </summary>
    IEnumerator SaveShufflePuzzleInfoEnumerator() {
        string postDataURL = "https://game-server.example/ShadowGlobe/php/shufflePuzzleGameUpdate.php?";

        WWWForm form = new WWWForm();
        form.AddField("EmailName", MyLoginInfo.Email);
        form.AddField("CurrentLevel", MyShufflePuzzleInfo.CurrentLevel);
        form.AddField("BronzeLevel", MyShufflePuzzleInfo.BronzeLevel);
        form.AddField("SilverLevel", MyShufflePuzzleInfo.SilverLevel);
        form.AddField("GoldLevel", MyShufflePuzzleInfo.GoldLevel);
        form.AddField("PlatinumLevel", MyShufflePuzzleInfo.PlatinumLevel);
        form.AddField("MasterLevel", MyShufflePuzzleInfo.MasterLevel);

        WWW data_post = new WWW(postDataURL, form);

        yield return data_post;

        if (data_post.error != null) {
            Debug.LogError("There was an error saving data: " + data_post.error);
        }
        else {
            string serverState = data_post.text;
            Debug.Log(serverState);
            switch (serverState) {
                // The same success text as the words game save is expected here.
                case "Skills and game are updated":
                    Debug.Log("Skills and game are updated");
                    break;
                default:
                    Debug.LogError("Huh?: " + serverState);
                    break;
            }
        }
    }

    /// <summary>
    /// Saves the wordsgame. All parameters are being sent to the server.
    /// </summary>
    /// <param name="newLvl"> The new words game level. </param>
    /// <param name="mlvlAfter"> The magiclevel after completing this word game. </param>
    /// <param name="currentExp"> The current magic experience after completng this word game. </param>
    /// <param name="currentExpTillLvl"> The total magic experience to gain before levelup. </param>
    /// <returns></returns>
    IEnumerator SaveWordsGameEnumerator(int newLvl, int mlvlAfter, int currentExp, int currentExpTillLvl) {
        string postDataURL = "https://game-server.example/ShadowGlobe/php/wordsGameUpdate.php?";

        WWWForm form = new WWWForm();
        form.AddField("EmailName", MyLoginInfo.Email);
        form.AddField("NewLvl", newLvl);
        form.AddField("MlvlAfter", mlvlAfter);
        form.AddField("CurrentExp", currentExp);
        form.AddField("CurrentExpTillLvl", currentExpTillLvl);
        WWW data_post = new WWW(postDataURL, form);

        yield return data_post;

        if (data_post.error != null) {
            Debug.LogError("There was an error saving data: " + data_post.error);
        }
        else {
            string serverState = data_post.text;
            Debug.Log(serverState);
            switch (serverState) {
                case "Skills and game are updated":
                    Debug.Log("Skills and game are updated");
                    break;
                default:
                    Debug.LogError("Huh?: " + serverState);
                    break;
            }
        }
    }
}
