/*
 * Holds the player's state in memory as public fields that the save code copies to and from
 * SaveData. The two update methods each change one value and rewrite only its SaveData key at
 * once. Like any setData call, that write reaches storage only when PlayerPrefs.Save runs.
 */
using System.Collections.Generic;

public class UserData : Singleton<UserData>
{
    public GameData.CHAR_ID selectedCharID;
    public GameData.CHAR_ID bestCharID;
    public GameData.PET_ID selectedPetID;
    public GameData.MAP_ID selectedMapID;
    public GameData.MODE_ID selectedModeID;

    public int TotalScore;
    public int BestScore;
    public int PlayCount;
    public int TimeScore;
    public int WaveScore;
    public int ThiefScore;
    public int VoltScore;
    public int coinCount;
    public int coinIncentive;
    public int lateDay;
    public int lateYear;

    public bool bMusic;
    public bool bSound;
    public bool bVibration;
    public bool bSwap;

    public string lateWeek;
    public string inviteCode;

    /// <summary>
    /// The dictionaries start empty, so reading a key before a load fills it throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<GameData.ICON_ID, bool> iconDictionary = new Dictionary<GameData.ICON_ID, bool>();
    public Dictionary<GameData.CHAR_ID, bool> charDictionary = new Dictionary<GameData.CHAR_ID, bool>();
    public Dictionary<GameData.PET_ID, string> petDictionary = new Dictionary<GameData.PET_ID, string>();
    public Dictionary<GameData.CHAR_CONDITION, int> conditionDictionary = new Dictionary<GameData.CHAR_CONDITION, int>();
    public Dictionary<GameData.MAP_ID, bool> mapDictionary = new Dictionary<GameData.MAP_ID, bool>();
    public Dictionary<GameData.BONUS_TYPE, bool> bonusDictionary = new Dictionary<GameData.BONUS_TYPE, bool>();

    public void updateIconNew(GameData.ICON_ID type, bool isNew)
    {
        iconDictionary[type] = isNew;
        // ICON_NEW holds every icon under a single key, so the whole dictionary is rewritten as
        // one string.
        Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.ICON_NEW, Singleton<SaveData>.Instance.getDictionaryToString(iconDictionary));
    }

    public void updateCoinIncentive()
    {
        // For example, 1 becomes 2 and is stored as the text "2".
        coinIncentive++;
        Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.COIN_INCENTIVE, coinIncentive.ToString());
    }
}
