/*
 * Moves the player's state between the UserData singleton and the string store in SaveData, which
 * PlayerPrefs backs. updateAllSaveData writes every field as text and flushes it with
 * PlayerPrefs.Save. initData reads the same keys back and parses them into UserData, so it only
 * works after a full write. initSaveData empties the store first, so a migration writes into a
 * clean set of keys.
 */
using UnityEngine;
using System;

public class InitData_android : Singleton<InitData_android>
{
    // Clears the SaveData store, so a migration, also one repeated after a stop partway, starts
    // from an empty store.
    public void initSaveData()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Writes each UserData field under its SAVE_DATA key. Enum IDs are stored as their numbers, so
    /// CHAR_STUDENT becomes "2". Ints and bools go through ToString, so a bool becomes "False".
    /// Strings are stored as they are, and dictionaries in the text form from
    /// getDictionaryToString.
    /// </summary>
    public void updateAllSaveData()
    {
        UserData ud = Singleton<UserData>.Instance;
        SaveData sd = Singleton<SaveData>.Instance;

        sd.setData(SaveData.SAVE_DATA.SELETED_CHARACTER, Convert.ToInt32(ud.selectedCharID).ToString());
        sd.setData(SaveData.SAVE_DATA.TOTAL_SCORE, ud.TotalScore.ToString());
        sd.setData(SaveData.SAVE_DATA.BEST_SCORE, ud.BestScore.ToString());
        sd.setData(SaveData.SAVE_DATA.ICON_NEW, sd.getDictionaryToString(ud.iconDictionary));
        sd.setData(SaveData.SAVE_DATA.SELETED_PETID, Convert.ToInt32(ud.selectedPetID).ToString());
        sd.setData(SaveData.SAVE_DATA.PLAY_COUNT, ud.PlayCount.ToString());
        sd.setData(SaveData.SAVE_DATA.IS_ON_BGM, ud.bMusic.ToString());
        sd.setData(SaveData.SAVE_DATA.IS_ON_EFFECT, ud.bSound.ToString());
        sd.setData(SaveData.SAVE_DATA.IS_ON_VIBRATOR, ud.bVibration.ToString());
        sd.setData(SaveData.SAVE_DATA.IS_ON_SWAP, ud.bSwap.ToString());
        sd.setData(SaveData.SAVE_DATA.COIN_COUNT, ud.coinCount.ToString());
        sd.setData(SaveData.SAVE_DATA.COIN_INCENTIVE, ud.coinIncentive.ToString());
        sd.setData(SaveData.SAVE_DATA.USER_CHARACTER, sd.getDictionaryToString(ud.charDictionary));
        sd.setData(SaveData.SAVE_DATA.USER_PET, sd.getDictionaryToString(ud.petDictionary));
        sd.setData(SaveData.SAVE_DATA.CONDITION, sd.getDictionaryToString(ud.conditionDictionary));
        sd.setData(SaveData.SAVE_DATA.LATE_WEEK, ud.lateWeek);
        sd.setData(SaveData.SAVE_DATA.LATE_DAY, ud.lateDay.ToString());
        sd.setData(SaveData.SAVE_DATA.LATE_YEAR, ud.lateYear.ToString());
        sd.setData(SaveData.SAVE_DATA.SELECTED_MAP, Convert.ToInt32(ud.selectedMapID).ToString());
        sd.setData(SaveData.SAVE_DATA.USER_MAP, sd.getDictionaryToString(ud.mapDictionary));
        sd.setData(SaveData.SAVE_DATA.SELECTED_MODE, Convert.ToInt32(ud.selectedModeID).ToString());
        sd.setData(SaveData.SAVE_DATA.TIME_SCORE, ud.TimeScore.ToString());
        sd.setData(SaveData.SAVE_DATA.WAVE_SCORE, ud.WaveScore.ToString());
        sd.setData(SaveData.SAVE_DATA.THIEF_SCORE, ud.ThiefScore.ToString());
        sd.setData(SaveData.SAVE_DATA.INVITE_CODE, ud.inviteCode);
        sd.setData(SaveData.SAVE_DATA.VOLT_SCORE, ud.VoltScore.ToString());
        sd.setData(SaveData.SAVE_DATA.BONUS_ITEM, sd.getDictionaryToString(ud.bonusDictionary));

        // The setData calls only change PlayerPrefs; this call writes them out, so the whole set
        // reaches storage together once every key holds its value.
        PlayerPrefs.Save();
    }

    // The later launch: the reverse of updateAllSaveData().
    public void initData()
    {
        UserData ud = Singleton<UserData>.Instance;
        SaveData sd = Singleton<SaveData>.Instance;

        // Every key must hold a value: a missing key reads as an empty string, on which int.Parse
        // and bool.Parse throw a FormatException. That stops the load partway, with the fields
        // before it already changed.
        ud.selectedCharID = (GameData.CHAR_ID)int.Parse(sd.getData(SaveData.SAVE_DATA.SELETED_CHARACTER));
        ud.TotalScore = int.Parse(sd.getData(SaveData.SAVE_DATA.TOTAL_SCORE));
        ud.BestScore = int.Parse(sd.getData(SaveData.SAVE_DATA.BEST_SCORE));
        // An empty string here gives an empty dictionary, since the parser drops empty entries, so
        // a missing dictionary loads without error but with no entries.
        ud.iconDictionary = sd.getStringToDictionary<GameData.ICON_ID, bool>(sd.getData(SaveData.SAVE_DATA.ICON_NEW));
        ud.selectedPetID = (GameData.PET_ID)int.Parse(sd.getData(SaveData.SAVE_DATA.SELETED_PETID));
        ud.PlayCount = int.Parse(sd.getData(SaveData.SAVE_DATA.PLAY_COUNT));
        // bool.Parse accepts the "True" and "False" that bool.ToString wrote, in any letter case.
        ud.bMusic = bool.Parse(sd.getData(SaveData.SAVE_DATA.IS_ON_BGM));
        ud.bSound = bool.Parse(sd.getData(SaveData.SAVE_DATA.IS_ON_EFFECT));
        ud.bVibration = bool.Parse(sd.getData(SaveData.SAVE_DATA.IS_ON_VIBRATOR));
        ud.bSwap = bool.Parse(sd.getData(SaveData.SAVE_DATA.IS_ON_SWAP));
        ud.coinCount = int.Parse(sd.getData(SaveData.SAVE_DATA.COIN_COUNT));
        ud.coinIncentive = int.Parse(sd.getData(SaveData.SAVE_DATA.COIN_INCENTIVE));
        ud.charDictionary = sd.getStringToDictionary<GameData.CHAR_ID, bool>(sd.getData(SaveData.SAVE_DATA.USER_CHARACTER));
        ud.petDictionary = sd.getStringToDictionary<GameData.PET_ID, string>(sd.getData(SaveData.SAVE_DATA.USER_PET));
        ud.conditionDictionary = sd.getStringToDictionary<GameData.CHAR_CONDITION, int>(sd.getData(SaveData.SAVE_DATA.CONDITION));
        // lateWeek and inviteCode are stored as plain text and taken back unparsed.
        ud.lateWeek = sd.getData(SaveData.SAVE_DATA.LATE_WEEK);
        ud.lateDay = int.Parse(sd.getData(SaveData.SAVE_DATA.LATE_DAY));
        ud.lateYear = int.Parse(sd.getData(SaveData.SAVE_DATA.LATE_YEAR));
        // The number is cast straight to the enum, so a number with no member still loads as an
        // undefined MAP_ID value.
        ud.selectedMapID = (GameData.MAP_ID)int.Parse(sd.getData(SaveData.SAVE_DATA.SELECTED_MAP));
        ud.mapDictionary = sd.getStringToDictionary<GameData.MAP_ID, bool>(sd.getData(SaveData.SAVE_DATA.USER_MAP));
        ud.selectedModeID = (GameData.MODE_ID)int.Parse(sd.getData(SaveData.SAVE_DATA.SELECTED_MODE));
        ud.TimeScore = int.Parse(sd.getData(SaveData.SAVE_DATA.TIME_SCORE));
        ud.WaveScore = int.Parse(sd.getData(SaveData.SAVE_DATA.WAVE_SCORE));
        ud.ThiefScore = int.Parse(sd.getData(SaveData.SAVE_DATA.THIEF_SCORE));
        ud.inviteCode = sd.getData(SaveData.SAVE_DATA.INVITE_CODE);
        ud.VoltScore = int.Parse(sd.getData(SaveData.SAVE_DATA.VOLT_SCORE));
        ud.bonusDictionary = sd.getStringToDictionary<GameData.BONUS_TYPE, bool>(sd.getData(SaveData.SAVE_DATA.BONUS_ITEM));
    }
}
