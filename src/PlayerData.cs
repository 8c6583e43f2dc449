/*
 * Holds one player's saved state as a set of section objects: general info, Lone Ranger, Six
 * Pistols, Revenge, settings and purchases. Most number and flag fields use the Anti-Cheat Toolkit
 * obscured types, which keep their values encoded in memory. Keys groups the string key names the
 * same way. A PlayerData is built in one of two ways: empty, where every section keeps its field
 * defaults, or from flat values, where each plain value is converted to its obscured type and
 * copied into a new section. Info also owns static character tables, and LoneRanger converts its
 * level list to and from a comma-separated string.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class PlayerData
{
    /// <summary>
    /// Read-only string names in nested static classes that match the data sections; each value
    /// equals its own identifier.
    /// </summary>
    public class Keys
    {
        public Keys() {}
        public static class Info
        {
            public static readonly string userAuthId = "userAuthId";
            public static readonly string userId = "userId";
            public static readonly string name = "name";
            public static readonly string firstTime = "firstTime";
            public static readonly string giftLastTime = "giftLastTime";
            public static readonly string numWins = "numWins";
            public static readonly string deaths = "deaths";
            public static readonly string score = "score";
            public static readonly string bestScore = "bestScore";
            public static readonly string coins = "coins";
            public static readonly string currentCharacter = "currentCharacter";
            public static readonly string currentItem = "currentItem";
            public static readonly string currentExtra = "currentExtra";
            public static readonly string characters = "characters";
            public static readonly string playerBotKey = "playerBotKey";
        }

        public static class LoneRanger
        {
            public static readonly string loneRangerLevels = "loneRangerLevels";
            public static readonly string loneRangerLevel = "loneRangerLevel";
            public static readonly string loneRangerDeaths = "loneRangerDeaths";
        }

        public static class SixPistols
        {
            public static readonly string tournamentLevel = "tournamentLevel";
            public static readonly string tournamentPlayers = "tournamentPlayers";
            public static readonly string tournamentDeaths = "tournamentDeaths";
            public static readonly string tournamentUseContinue = "tournamentUseContinue";
            public static readonly string tournamentOpen = "tournamentOpen";
            public static readonly string firstTimeTour = "firstTimeTour";
        }
        public static class Revenge
        {
            public static readonly string revengeOpen = "revengeOpen";
            public static readonly string revengePlayerBot = "revengePlayerBot";
            public static readonly string revengeLevel = "revengeLevel";
            public static readonly string revengeLaunchTime = "revengeLaunchTime";
            public static readonly string revengeTimeToShow = "revengeTimeToShow";
            public static readonly string revengeCheck = "revengeCheck";
            public static readonly string revengeMode = "revengeMode";

        }

        public static class Settings
        {
            public static readonly string sfx = "sfx";
            public static readonly string music = "music";
            public static readonly string vibration = "vibration";
            public static readonly string notifications = "notifications";
        }

        public static class InAppPurchases
        {
            public static readonly string removeAds = "removeAds";
        }
    }

    /// <summary>
    /// Both constructors create all six sections, so none of these is null right after
    /// construction.
    /// </summary>
    public PlayerData.Info info;
    public PlayerData.LoneRanger loneRanger;
    public PlayerData.SixPistols sixPistols;
    public PlayerData.Revenge revenge;
    public PlayerData.Settings settings;
    public PlayerData.InAppPurchases inAppPurchases;

    /// <summary>
    /// Every section starts from its field defaults; new Info() also fills the characters list with
    /// totalCharacters slots, of which only the first is unlocked.
    /// </summary>
    public PlayerData()
    {
        this.info = new PlayerData.Info();
        this.loneRanger = new PlayerData.LoneRanger();
        this.sixPistols = new PlayerData.SixPistols();
        this.revenge = new PlayerData.Revenge();
        this.settings = new PlayerData.Settings();
        this.inAppPurchases = new PlayerData.InAppPurchases();
    }

    /// <summary>
    /// Takes every saved value as a flat argument and sets it into newly created section objects.
    /// Fields with no parameter, such as Info.timeToGift, keep their defaults. Lists and PlayerBot
    /// objects are stored by reference, not copied, so later changes to the caller's lists show
    /// through here.
    /// </summary>
    public PlayerData(string userAuthId, string userId, string name, bool firstTime, long giftLastTime, int numWins, int deaths, int bestScore, int coins, int currentCharacter, int currentItem, int currentExtra, string playerBotKey, int tournamentLevel, List<PlayerBot> tournamentPlayers, int tournamentDeaths, bool tournamentUseContinue, bool firstTimeTour, bool tournamentOpen, List<int> loneRangerLevels, int loneRangerLevel, int loneRangerDeaths, bool revengeOpen,List<PlayerBot> revengePlayerBot, int revengeLevel, long revengeLaunchTime, long revengeTimeToShow, bool revengeCheck, int revengeMode, List<PlayerData.CharacterInfo> characters, bool sfx, bool music, bool vibration, bool notifications, bool removeAds)
    {
        // new Info() first builds the default characters list; the characters argument replaces it
        // below.
        this.info = new PlayerData.Info();
        this.info.userAuthId = (ObscuredString)userAuthId;
        this.info.userId = (ObscuredString)userId;
        this.info.name = (ObscuredString)name;
        // Each plain argument converts to its obscured type on assignment, and the same pattern
        // runs through every section.
        this.info.firstTime = (ObscuredBool)firstTime;
        this.info.giftLastTime = (ObscuredLong)giftLastTime;
        this.info.numWins = (ObscuredInt)numWins;
        this.info.bestScore = (ObscuredInt)bestScore;
        this.info.coins = (ObscuredInt)coins;
        this.info.deaths = (ObscuredInt)deaths;
        this.info.currentCharacter = (ObscuredInt)currentCharacter;
        this.info.currentItem = (ObscuredInt)currentItem;
        this.info.currentExtra = (ObscuredInt)currentExtra;
        // Replaces the default list wholesale, so the length is whatever the caller passed, not
        // totalCharacters.
        this.info.characters = characters;
        // playerBotKey and the lists are stored as plain types, not obscured ones.
        this.info.playerBotKey = playerBotKey;
        this.sixPistols = new PlayerData.SixPistols();
        this.sixPistols.tournamentLevel = (ObscuredInt)tournamentLevel;
        this.sixPistols.tournamentPlayers = tournamentPlayers;
        this.sixPistols.tournamentDeaths = (ObscuredInt)tournamentDeaths;
        this.sixPistols.tournamentUseContinue = (ObscuredBool)tournamentUseContinue;
        this.sixPistols.firstTimeTour = (ObscuredBool)firstTimeTour;
        this.sixPistols.tournamentOpen = (ObscuredBool)tournamentOpen;
        this.loneRanger = new PlayerData.LoneRanger();
        this.loneRanger.loneRangerLevels = loneRangerLevels;
        this.loneRanger.loneRangerLevel = (ObscuredInt)loneRangerLevel;
        this.loneRanger.loneRangerDeaths = (ObscuredInt)loneRangerDeaths;
        this.revenge = new PlayerData.Revenge();
        this.revenge.revengeOpen = (ObscuredBool)revengeOpen;
        // Revenge keeps only one bot: the first element of the list, or null when the list is
        // empty. The list itself must not be null, because Count is read on it.
        this.revenge.revengePlayerBot = revengePlayerBot.Count > 0 ? revengePlayerBot[0] : null;
        this.revenge.revengeLevel = (ObscuredInt)revengeLevel;
        this.revenge.revengeLaunchTime = (ObscuredLong)revengeLaunchTime;
        this.revenge.revengeTimeToShow = (ObscuredLong)revengeTimeToShow;
        this.revenge.revengeCheck = (ObscuredBool)revengeCheck;
        this.revenge.revengeMode = (ObscuredInt)revengeMode;
        this.settings = new PlayerData.Settings();
        this.settings.sfx = (ObscuredBool)sfx;
        this.settings.music = (ObscuredBool)music;
        this.settings.vibration = (ObscuredBool)vibration;
        this.settings.notifications = (ObscuredBool)notifications;
        this.inAppPurchases = new PlayerData.InAppPurchases();
        this.inAppPurchases.removeAds = (ObscuredBool)removeAds;

    }

    /// <summary>
    /// General player state plus static per-character lookup tables shared by all instances.
    /// </summary>
    public class Info
    {
        /// <summary>
        /// Number of character slots a new Info creates. Changing it affects only Info objects
        /// constructed afterwards.
        /// </summary>
        public static int totalCharacters = 44;
        /// <summary>
        /// The static constructor sets this to an empty list and adds no entries.
        /// </summary>
        public static List<string> priceCharacters;
        public static List<string> nameCharacters;
        public static List<string> primaryColorCharacters;
        public static List<string> secondColorCharacters;
        public static List<string> textColorCharacters;
        /// <summary>
        /// Obscured fields get their initial values through conversion from plain values.
        /// </summary>
        public ObscuredString userAuthId = (ObscuredString)string.Empty;
        public ObscuredString userId = (ObscuredString)string.Empty;
        public ObscuredString name = (ObscuredString)"Player";
        public ObscuredBool firstTime = (ObscuredBool)true;
        /// <summary>
        /// Neither PlayerData constructor sets this, so it keeps this initial value unless it is
        /// changed elsewhere.
        /// </summary>
        public ObscuredDouble timeToGift = (ObscuredDouble)2.88E+07;
        public ObscuredLong giftLastTime = (ObscuredLong)0L;
        public ObscuredInt numWins = (ObscuredInt)0;
        public ObscuredInt deaths = (ObscuredInt)0;
        public ObscuredInt bestScore = (ObscuredInt)0;
        public ObscuredInt coins = (ObscuredInt)0;
        public ObscuredInt currentCharacter = (ObscuredInt)0;
        public ObscuredInt currentItem = (ObscuredInt)0;
        public ObscuredInt currentExtra = (ObscuredInt)0;
        /// <summary>
        /// The field initializer creates this empty, and it runs before the instance constructor
        /// body fills the list.
        /// </summary>
        public List<PlayerData.CharacterInfo> characters = new List<PlayerData.CharacterInfo>();
        public string playerBotKey = string.Empty;

        /// <summary>
        /// Runs once, before Info is first used, and fills the static tables shared by every
        /// instance.
        /// </summary>
        static Info() {
            PlayerData.Info.priceCharacters = new List<string>();
            // 44 names, matching the initial value of totalCharacters.
            PlayerData.Info.nameCharacters = new List<string>
            {
                "Cornelius",
                "Calamity",
                "Rupig",
                "Reek",
                "Lash-e",
                "Monocle",
                "Mr FYEO",
                "Fluffy",
                "F.Loops",
                "Fezzy",
                "Kovert",
                "Peekeeper",
                "Minime",
                "MaximunMad",
                "Pangry",
                "Crotos",
                "TuMacho",
                "Fatete",
                "JaNin",
                "Mr Gero",
                "BoLim",
                "Papito",
                "Rocket",
                "Roger",
                "CatInFace",
                "Gossip",
                "Wonkru",
                "BadWey",
                "XP98",
                "Seku",
                "D.P.Roberts",
                "Nutty",
                "Bandido",
                "BeWater",
                "Shombi",
                "Gustavo",
                "TwoMuch",
                "LeChief",
                "Tonton",
                "MummyMia",
                "Maverick",
                "PaLmFace",
                "Crystal",
                "Burrito",
            };
            // This list and the two below each hold 47 "#RRGGBB" strings, against 44 names, and
            // many later entries repeat earlier ones. Code that indexes them by character number
            // has to stay within each list's own Count.
            PlayerData.Info.primaryColorCharacters = new List<string> {
                "#FFDA78",
                "#FFA278",
                "#FFFFFF",
                "#9FD1EE",
                "#EE9FE5",
                "#EE9F00",
                "#00EE95",
                "#007F5C",
                "#E7C9B7",
                "#EB4D83",
                "#97BF96",
                "#F0B668",
                "#405862",
                "#6F5C72",
                "#7B6EB6",
                "#69BACE",
                "#A8BFC5",
                "#3B6862",
                "#D3AE9D",
                "#8F8F71",
                "#676767",
                "#e3e0e5",
                "#FFDA78",
                "#FFA278",
                "#FFFFFF",
                "#9FD1EE",
                "#EE9FE5",
                "#EE9F00",
                "#00EE95",
                "#007F5C",
                "#E7C9B7",
                "#EB4D83",
                "#97BF96",
                "#F0B668",
                "#405862",
                "#6F5C72",
                "#7B6EB6",
                "#69BACE",
                "#A8BFC5",
                "#3B6862",
                "#D3AE9D",
                "#A8BFC5",
                "#405862",
                "#7B6EB6",
                "#FFDA78",
                "#FFA278",
                "#FFFFFF",
            };
            PlayerData.Info.secondColorCharacters = new List<string> {
                "#8F7A43",
                "#915C45",
                "#7B7B7B",
                "#526C7B",
                "#7C5377",
                "#7E5400",
                "#007F4F",
                "#00422F",
                "#796960",
                "#7D2946",
                "#50654F",
                "#7E5F37",
                "#212E33",
                "#3B313D",
                "#413B61",
                "#2EA7B6",
                "#707D80",
                "#76958F",
                "#6e5950",
                "#5A5141",
                "#3b3b3b",
                "#1b3e22",
                "#8F7A43",
                "#915C45",
                "#7B7B7B",
                "#526C7B",
                "#7C5377",
                "#7E5400",
                "#007F4F",
                "#00422F",
                "#796960",
                "#7D2946",
                "#50654F",
                "#7E5F37",
                "#212E33",
                "#3B313D",
                "#413B61",
                "#2EA7B6",
                "#707D80",
                "#76958F",
                "#6e5950",
                "#707D80",
                "#212E33",
                "#413B61",
                "#8F7A43",
                "#915C45",
                "#7B7B7B",
            };
            PlayerData.Info.textColorCharacters = new List<string> {
                "#76A76E",
                "#DDC26A",
                "#767676",
                "#A77CA2",
                "#68A179",
                "#A54C4C",
                "#AE6C7A",
                "#686944",
                "#90725E",
                "#C19248",
                "#437647",
                "#A95B72",
                "#66929C",
                "#2F2F2F",
                "#DF6EA8",
                "#48D3D5",
                "#686D76",
                "#FF384B",
                "#96383E",
                "#B7B59C",
                "#2f2f2f",
                "#739771",
                "#76A76E",
                "#DDC26A",
                "#767676",
                "#A77CA2",
                "#68A179",
                "#A54C4C",
                "#AE6C7A",
                "#686944",
                "#90725E",
                "#C19248",
                "#437647",
                "#A95B72",
                "#66929C",
                "#2F2F2F",
                "#DF6EA8",
                "#48D3D5",
                "#686D76",
                "#FF384B",
                "#96383E",
                "#686D76",
                "#66929C",
                "#DF6EA8",
                "#76A76E",
                "#DDC26A",
                "#767676"
            };
        }

        /// <summary>
        /// Slot 0 is unlocked and the other totalCharacters-1 slots are locked, all with zero coins
        /// and level. With totalCharacters = 44 the list gets 44 entries, and only index 0 is
        /// unlocked. If totalCharacters is 1 or less, the loop adds nothing and the list holds only
        /// the unlocked entry.
        /// </summary>
        public Info()
        {
            this.characters.Add(new PlayerData.CharacterInfo(true, 0, 0));
            for (int index = 0; index < PlayerData.Info.totalCharacters-1; ++index)
                this.characters.Add(new PlayerData.CharacterInfo(false, 0, 0));
        }
    }

    /// <summary>
    /// Wraps a character list in a serializable object under the field Items.
    /// </summary>
    [System.Serializable]
    public class ListCharacterInfo
    {
        public List<PlayerData.CharacterInfo> Items = new List<PlayerData.CharacterInfo>();
    }

    /// <summary>
    /// Wraps a PlayerBot list in a serializable object under the field Items.
    /// </summary>
    [System.Serializable]
    public class ListPlayerBot
    {
        public List<PlayerBot> Items = new List<PlayerBot>();
    }

    /// <summary>
    /// One character slot, marked serializable so it can be stored inside ListCharacterInfo.
    /// </summary>
    [System.Serializable]
    public class CharacterInfo
    {
        public bool unlocked;
        public int coins;
        public int level;

        public CharacterInfo(bool unlocked, int coins, int level)
        {
            this.unlocked = unlocked;
            this.coins = coins;
            this.level = level;
        }
    }

    public class LoneRanger
    {
        /// <summary>
        /// Starts as an empty list; the full PlayerData constructor replaces it with the caller's
        /// list.
        /// </summary>
        public List<int> loneRangerLevels = new List<int>();
        public ObscuredInt loneRangerLevel = (ObscuredInt)0;
        public ObscuredInt loneRangerDeaths = (ObscuredInt)0;

        public LoneRanger() { }

        /// <summary>
        /// Parses a comma-separated string into level numbers and skips empty segments, so the
        /// trailing comma written by LoneRangerLevelsString causes no error. For example, "3,5,"
        /// splits into "3", "5" and "", which yields [3, 5]. An empty input returns an empty list.
        /// A null input throws when Length is read, and any non-numeric segment makes int.Parse
        /// throw a FormatException.
        /// </summary>
        public static List<int> LoneRangerLevels(string levelsString)
        {
            if (levelsString.Length <= 0)
                return new List<int>();
            List<int> levels = new List<int>();
            foreach (string s in levelsString.Split(','))
            {
                if (s.Length > 0)
                    levels.Add(int.Parse(s));
            }
            return levels;
        }

        /// <summary>
        /// Writes each level followed by a comma, so [3, 5] becomes "3,5," and an empty list
        /// becomes an empty string; LoneRangerLevels reverses this. The string grows by repeated
        /// concatenation, one new string per level.
        /// </summary>
        public static string LoneRangerLevelsString(List<int> levels)
        {
            if (levels.Count <= 0)
                return string.Empty;
            string levelsString = string.Empty;
            for (int index = 0; index < levels.Count; ++index)
                levelsString = levelsString + levels[index].ToString() + ",";
            return levelsString;
        }
    }

    /// <summary>
    /// Tournament state; the PlayerBot list starts empty, and the full PlayerData constructor
    /// replaces it by reference rather than copying it.
    /// </summary>
    public class SixPistols
    {
        public ObscuredInt tournamentLevel = (ObscuredInt)0;
        public ObscuredInt tournamentDeaths = (ObscuredInt)0;
        public ObscuredBool tournamentOpen = (ObscuredBool)false;
        public ObscuredBool tournamentUseContinue = (ObscuredBool)false;
        public List<PlayerBot> tournamentPlayers = new List<PlayerBot>();
        public ObscuredBool firstTimeTour = (ObscuredBool)true;
    }

    public class Revenge
    {
        /// <summary>
        /// Starts null and stays null when the full constructor receives an empty bot list.
        /// </summary>
        public PlayerBot revengePlayerBot;
        public ObscuredBool revengeOpen = (ObscuredBool)false;
        public ObscuredInt revengeLevel = (ObscuredInt)0;
        public ObscuredLong revengeLaunchTime = (ObscuredLong)0L;
        public ObscuredLong revengeTimeToShow = (ObscuredLong)0L;
        public ObscuredBool revengeCheck = (ObscuredBool)false;
        public ObscuredInt revengeMode = (ObscuredInt)0;
    }

    public class Settings
    {
        /// <summary>
        /// Sound effects, music and vibration default to on, and notifications default to off.
        /// </summary>
        public ObscuredBool sfx = (ObscuredBool)true;
        public ObscuredBool music = (ObscuredBool)true;
        public ObscuredBool vibration = (ObscuredBool)true;
        public ObscuredBool notifications = (ObscuredBool)false;
    }

    public class InAppPurchases
    {
        /// <summary>
        /// Starts false; the full constructor sets it from its removeAds argument.
        /// </summary>
        public ObscuredBool removeAds = (ObscuredBool)false;
    }

}
