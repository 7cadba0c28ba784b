/*
 * Copies the player's progress from ES2 keys into the shared UserData singleton, and mirrors most
 * values into SaveData through setData. Missing keys get defaults, and some of those defaults are
 * written back to ES2. Attendance counters are updated against today's date. The work runs once
 * per install: initData checks the "updateNewData" flag first, and it sets that flag only after
 * every step, including InitData_android.updateAllSaveData, has finished. Once the flag exists,
 * every later call goes to InitData_android.initData instead. updateBonusItemList only reloads the
 * bonus dictionary from ES2.
 */
using UnityEngine;
using System;

public class InitData_ios : Singleton<InitData_ios>
{
    public void initData()
    {
        Debug.Log("INIT IOS DATA !!!!!");

        // ud is the live UserData singleton, so every assignment below changes the in-memory game
        // state directly, not a copy.
        UserData ud = Singleton<UserData>.Instance;

        // The flag is saved only as the final step of this method. Its presence means the ES2 copy
        // has already run, so control goes to the Android path and none of the steps below
        // execute.
        if (ES2.Exists("updateNewData"))
        {
            Debug.Log("UPDATE IOS SAVE DATA");

            Singleton<InitData_android>.Instance.initData();
            return;
        }

        // This runs before any SaveData.setData call in this method.
        Singleton<InitData_android>.Instance.initSaveData();
        Debug.Log("IOS SAVE INIT");

        // The default is assigned even when no key is stored, but SaveData is written only when a
        // stored value exists.
        ud.selectedCharID = GameData.CHAR_ID.CHAR_SALESMAN;
        if (ES2.Exists("character"))
        {
            ud.selectedCharID = ES2.Load<GameData.CHAR_ID>("character");
            Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.SELETED_CHARACTER, Convert.ToInt32(ud.selectedCharID).ToString());
            Debug.Log("IOS SAVE CHARACTER");
        }

        if (ES2.Exists("totalScore"))
        {
            // When "totalScore" is absent, TotalScore keeps whatever UserData already held. That
            // value is what the 5000 threshold for the pet choice below compares against.
            ud.TotalScore = ES2.Load<int>("totalScore");
            Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.TOTAL_SCORE, ud.TotalScore.ToString());
            Debug.Log("IOS SAVE TOTAL SCORE");
        }

        if (ES2.Exists("bestScore"))
        {
            ud.BestScore = ES2.Load<int>("bestScore");
            Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.BEST_SCORE, ud.BestScore.ToString());
            Debug.Log("IOS SAVE BEST SCORE");
        }

        if (ES2.Exists("IconNew"))
        {
            ud.iconDictionary = ES2.LoadDictionary<GameData.ICON_ID, bool>("IconNew");

            // A stored dictionary without UNLOCK_FIRST gets the five unlock icons switched on
            // once. UNLOCK_FIRST is then added and the dictionary saved again, so later loads skip
            // this block.
            if (!ud.iconDictionary.ContainsKey(GameData.ICON_ID.UNLOCK_FIRST))
            {
                ud.iconDictionary[GameData.ICON_ID.UNLOCK_MODE] = true;
                ud.iconDictionary[GameData.ICON_ID.UNLOCK_MAP] = true;
                ud.iconDictionary[GameData.ICON_ID.UNLOCK_MODE_THIEF] = true;
                ud.iconDictionary[GameData.ICON_ID.UNLOCK_MODE_VOLT] = true;
                ud.iconDictionary[GameData.ICON_ID.UNLOCK_MODE_WAVE] = true;

                ud.iconDictionary[GameData.ICON_ID.UNLOCK_FIRST] = true;
                ES2.Save(ud.iconDictionary, "IconNew");
            }
        }
        else
        {
            // On a fresh install, every ICON_ID starts false. Only UNLOCK_FIRST is set true, so
            // the one-time unlock block above never runs for this dictionary.
            foreach (GameData.ICON_ID type in Enum.GetValues(typeof(GameData.ICON_ID)))
            {
                ud.iconDictionary[type] = false;
            }

            ud.iconDictionary[GameData.ICON_ID.UNLOCK_FIRST] = true;
            ES2.Save(ud.iconDictionary, "IconNew");
        }

        Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.ICON_NEW, Singleton<SaveData>.Instance.getDictionaryToString(ud.iconDictionary));
        Debug.Log("IOS SAVE ICON NEW");

        // Choice of pet: a stored value always wins. With none stored, a TotalScore of 7200 gives
        // PET_DOG, while 3000 gives PET_EMPTY and flags the pet shop icon.
        if (ES2.Exists("selectedpet"))
        {
            ud.selectedPetID = ES2.Load<GameData.PET_ID>("selectedpet");
        }
        else if (ud.TotalScore >= 5000)
        {
            ud.selectedPetID = GameData.PET_ID.PET_DOG;
        }
        else
        {
            ud.selectedPetID = GameData.PET_ID.PET_EMPTY;
            ud.updateIconNew(GameData.ICON_ID.ICON_PET_SHOP, true);
        }
        Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.SELETED_PETID, Convert.ToInt32(ud.selectedPetID).ToString());
        Debug.Log("IOS SAVE SELECTED PET");

        if (ES2.Exists("playCount"))
        {
            ud.PlayCount = ES2.Load<int>("playCount");
            Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.PLAY_COUNT, ud.PlayCount.ToString());
            Debug.Log("IOS SAVE PLAY COUNT");
        }

        // Music and sound default to on, while vibration and swap default to off. Each value is
        // written to SaveData whether it was loaded or defaulted.
        if (ES2.Exists("music"))
        {
            ud.bMusic = ES2.Load<bool>("music");
        }
        else
        {
            ud.bMusic = true;
        }
        Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.IS_ON_BGM, ud.bMusic.ToString());
        Debug.Log("IOS SAVE MUSIC");

        if (ES2.Exists("sound"))
        {
            ud.bSound = ES2.Load<bool>("sound");
        }
        else
        {
            ud.bSound = true;
        }
        Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.IS_ON_EFFECT, ud.bSound.ToString());
        Debug.Log("IOS SAVE SOUND");

        if (ES2.Exists("vibration"))
        {
            ud.bVibration = ES2.Load<bool>("vibration");
        }
        else
        {
            ud.bVibration = false;
        }
        Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.IS_ON_VIBRATOR, ud.bVibration.ToString());
        Debug.Log("IOS SAVE VIBRATOR");

        if (ES2.Exists("swap"))
        {
            ud.bSwap = ES2.Load<bool>("swap");
        }
        else
        {
            ud.bSwap = false;
        }
        Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.IS_ON_SWAP, ud.bSwap.ToString());
        Debug.Log("IOS SAVE SWAP");

        if (ES2.Exists("coinCount"))
        {
            ud.coinCount = ES2.Load<int>("coinCount");
        }
        else
        {
            // The starting balance of 100 is saved to ES2 at once, so it is not granted a second
            // time.
            ud.coinCount = 100;
            ES2.Save(ud.coinCount, "coinCount");
        }
        Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.COIN_COUNT, ud.coinCount.ToString());
        Debug.Log("IOS SAVE COIN COUNT");

        if (ES2.Exists("coinIncentive"))
        {
            ud.coinIncentive = ES2.Load<int>("coinIncentive");
        }
        else
        {
            // The counter is zeroed before updateCoinIncentive runs, so that call always starts
            // from 0 on this path.
            ud.coinIncentive = 0;
            ud.updateCoinIncentive();
        }

        Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.COIN_INCENTIVE, ud.coinIncentive.ToString());
        Debug.Log("IOS SAVE COIN INCENTIVE");

        if (ES2.Exists("UserCharacter"))
        {
            ud.charDictionary = ES2.LoadDictionary<GameData.CHAR_ID, bool>("UserCharacter");
        }
        else
        {
            foreach (GameData.CHAR_ID type in Enum.GetValues(typeof(GameData.CHAR_ID)))
            {
                // CHAR_NON and CHAR_MAX get no entry when the dictionary is first built.
                if (type != GameData.CHAR_ID.CHAR_NON && type != GameData.CHAR_ID.CHAR_MAX)
                {
                    if (type == GameData.CHAR_ID.CHAR_SALESMAN)    //   처음일때는 CHAR_SALESMAN만 활성화
                    {
                        ud.charDictionary[type] = true;
                    }
                    else
                    {
                        ud.charDictionary[type] = false;
                    }
                }
            }
            ES2.Save(ud.charDictionary, "UserCharacter");
        }

        // Every CHAR_ID, including CHAR_NON and CHAR_MAX, ends up as a key. Indexer reads on
        // charDictionary therefore cannot throw KeyNotFoundException, even with an older saved
        // dictionary that lacks newer characters.
        foreach (GameData.CHAR_ID type in Enum.GetValues(typeof(GameData.CHAR_ID)))
        {
            if (!ud.charDictionary.ContainsKey(type))
            {
                ud.charDictionary[type] = false;
            }
        }

        Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.USER_CHARACTER, Singleton<SaveData>.Instance.getDictionaryToString(ud.charDictionary));
        Debug.Log("IOS SAVE USER CHARACTER");

        if (ES2.Exists("PetInfo"))
        {
            ud.petDictionary = ES2.LoadDictionary<GameData.PET_ID, string>("PetInfo");
        }
        else
        {
            // Each PET_ID gets an entry: PET_DOG is stored as "1/0" and every other pet as "0/0".
            foreach (GameData.PET_ID type in Enum.GetValues(typeof(GameData.PET_ID)))
            {
                if (type == GameData.PET_ID.PET_DOG)
                {
                    ud.petDictionary[type] = "1/0";
                }
                else
                {
                    ud.petDictionary[type] = "0/0";
                }

                Debug.Log("PET UNLOCK = " + ud.petDictionary[type]);
            }
            ES2.Save(ud.petDictionary, "PetInfo");
        }
        Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.USER_PET, Singleton<SaveData>.Instance.getDictionaryToString(ud.petDictionary));

        // Adds any ICON_ID or PET_ID missing from a loaded dictionary, so that indexer reads
        // elsewhere find a key.
        foreach (GameData.ICON_ID type in Enum.GetValues(typeof(GameData.ICON_ID)))
        {
            if (!ud.iconDictionary.ContainsKey(type))
            {
                ud.iconDictionary[type] = false;
            }
        }

        foreach (GameData.PET_ID type in Enum.GetValues(typeof(GameData.PET_ID)))
        {
            if (!ud.petDictionary.ContainsKey(type))
            {
                ud.petDictionary[type] = "0/0";
            }
        }

        Debug.Log("IOS SAVE PET INFO");

        if (ES2.Exists("ConditionInfo"))
        {
            // Without "ConditionInfo", conditionDictionary keeps its current contents, and the
            // loop below adds any missing keys.
            ud.conditionDictionary = ES2.LoadDictionary<GameData.CHAR_CONDITION, int>("ConditionInfo");
        }

        // Every CHAR_CONDITION must have a key before the attendance ++ below, because the ++
        // reads the value first and would throw on a missing key.
        foreach (GameData.CHAR_CONDITION type in Enum.GetValues(typeof(GameData.CHAR_CONDITION)))
        {
            if (!ud.conditionDictionary.ContainsKey(type))
            {
                ud.conditionDictionary[type] = 0;
            }
        }
        Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.CONDITION, Singleton<SaveData>.Instance.getDictionaryToString(ud.conditionDictionary));
        Debug.Log("IOS SAVE CONDITION INFO");

        // The values "", -1 and -1 mean no previous session. A lateYear of -1 makes isNewDay true
        // on the first run.
        ud.lateWeek = "";
        if (ES2.Exists("LateWeek"))
        {
            ud.lateWeek = ES2.Load<string>("LateWeek");
            Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.LATE_WEEK, ud.lateWeek);
            Debug.Log("IOS SAVE LATE WEEK");
        }

        ud.lateDay = -1;
        if (ES2.Exists("LateDay"))
        {
            ud.lateDay = ES2.Load<int>("LateDay");
            Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.LATE_DAY, ud.lateDay.ToString());
            Debug.Log("IOS SAVE LATE DAY");
        }

        ud.lateYear = -1;
        if (ES2.Exists("LateYear"))
        {
            ud.lateYear = ES2.Load<int>("LateYear");
            Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.LATE_YEAR, ud.lateYear.ToString());
            Debug.Log("IOS SAVE LATE YEAR");
        }

        // MAP_CITY is the fallback selection. The map dictionary itself is completed further down,
        // once attendance has been handled.
        ud.selectedMapID = GameData.MAP_ID.MAP_CITY;
        if (ES2.Exists("selectedMapID"))
        {
            ud.selectedMapID = ES2.Load<GameData.MAP_ID>("selectedMapID");
            Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.SELECTED_MAP, Convert.ToInt32(ud.selectedMapID).ToString());
            Debug.Log("IOS SAVE SELECTED MAP");
        }

        if (ES2.Exists("MapInfo"))
        {
            ud.mapDictionary = ES2.LoadDictionary<GameData.MAP_ID, bool>("MapInfo");
            Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.USER_MAP, Singleton<SaveData>.Instance.getDictionaryToString(ud.mapDictionary));
            Debug.Log("IOS SAVE MAP INFO");
        }

        ud.selectedModeID = GameData.MODE_ID.NORMAL;
        if (ES2.Exists("selectedModeID"))
        {
            ud.selectedModeID = ES2.Load<GameData.MODE_ID>("selectedModeID");
            Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.SELECTED_MODE, Convert.ToInt32(ud.selectedModeID).ToString());
            Debug.Log("IOS SAVE SELECTED MODE");
        }

        ud.TimeScore = 0;
        if (ES2.Exists("timeScore"))
        {
            ud.TimeScore = ES2.Load<int>("timeScore");
            Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.TIME_SCORE, ud.TimeScore.ToString());
            Debug.Log("IOS SAVE TIME SCORE");
        }

        ud.WaveScore = 0;
        if (ES2.Exists("waveScore"))
        {
            ud.WaveScore = ES2.Load<int>("waveScore");
            Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.WAVE_SCORE, ud.WaveScore.ToString());
            Debug.Log("IOS SAVE WAVE SCORE");
        }

        // ThiefScore defaults to 1, while the other mode scores default to 0. As with them,
        // SaveData is written only when a stored value exists.
        ud.ThiefScore = 1;
        if (ES2.Exists("thiefScore"))
        {
            ud.ThiefScore = ES2.Load<int>("thiefScore");
            Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.THIEF_SCORE, ud.ThiefScore.ToString());
            Debug.Log("IOS SAVE THIEF SCORE");
        }

        // The string "-1" is the default invite code when none is stored.
        ud.inviteCode = "-1";
        if (ES2.Exists("inviteCode"))
        {
            ud.inviteCode = ES2.Load<string>("inviteCode");
            Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.INVITE_CODE, ud.inviteCode);
            Debug.Log("IOS SAVE INVITE CODE");
        }

        ud.VoltScore = 0;
        if (ES2.Exists("voltScore"))
        {
            ud.VoltScore = ES2.Load<int>("voltScore");
            Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.VOLT_SCORE, ud.VoltScore.ToString());
            Debug.Log("IOS SAVE VOLT SCORE");
        }

        //-------------------------------------------------------------
        //	전날 게임종료후 지금 이어할때, 출석 체크.
        string now_WeekDate = DateTime.Today.DayOfWeek.ToString();
        // now_Day is the day of the year (1 to 366), not of the month.
        int now_Day = DateTime.Today.DayOfYear;
        int now_Year = DateTime.Today.Year;
        Debug.Log("NOW WEEK = " + now_WeekDate);
        Debug.Log("NOW DAY = " + now_Day);
        Debug.Log("NOW YEAR = " + now_Year);

        // The year is compared first because DayOfYear restarts each year. For example, lateYear 2
        // with lateDay 365 against now_Year 3 with now_Day 1 counts as a new day, even though 1 is
        // less than 365. Same year and same day gives false.
        bool isNewDay = now_Year > ud.lateYear || (now_Year == ud.lateYear && now_Day > ud.lateDay);

        // ARRIVE_ATTENDANCE rises by at most one per calendar day, because today's values become
        // the stored "late" values below.
        if (ud.lateDay < 0 || isNewDay)
        {   //	1일 경과 출석
            Debug.Log("1day bonus!!!!!");
            ud.conditionDictionary[GameData.CHAR_CONDITION.ARRIVE_ATTENDANCE]++;
        }

        // DayOfWeek.ToString() returns the enum member name, so the comparison with "Saturday"
        // does not depend on the device language. Reopening the game on the same Saturday does not
        // add a second week bonus.
        if (isNewDay && now_WeekDate == "Saturday")
        {   //	토요일 출석
            Debug.Log("1week bonus!!!!!");

            ud.conditionDictionary[GameData.CHAR_CONDITION.WEEK_ATTENDANCE]++;
        }

        ud.lateDay = now_Day;
        ud.lateWeek = now_WeekDate;
        ud.lateYear = now_Year;

        // Fills in map entries that are missing, whether no dictionary was stored or a stored one
        // lacks some maps. MAP_CITY defaults to unlocked and every other map to locked. Entries
        // already present are left unchanged.
        foreach (GameData.MAP_ID type in Enum.GetValues(typeof(GameData.MAP_ID)))
        {
            if (!ud.mapDictionary.ContainsKey(type))
            {
                if (type == GameData.MAP_ID.MAP_CITY)
                {
                    ud.mapDictionary[type] = true;
                }
                else
                {
                    ud.mapDictionary[type] = false;
                }
            }
        }

        // The current date and the incremented counters are saved to ES2, so the next comparison
        // is made against today.
        ES2.Save(now_WeekDate, "LateWeek");
        ES2.Save(now_Day, "LateDay");
        ES2.Save(now_Year, "LateYear");
        ES2.Save(ud.conditionDictionary, "ConditionInfo");

        // The best character is read into UserData only. No SaveData field is written for it here.
        ud.bestCharID = GameData.CHAR_ID.CHAR_NON;
        if (ES2.Exists("bestCharacterID"))
        {
            ud.bestCharID = ES2.Load<GameData.CHAR_ID>("bestCharacterID");
            Debug.Log("IOS SAVE BEST CHARACTER");
        }

        if (ES2.Exists("bonusItem"))
        {
            ud.bonusDictionary = ES2.LoadDictionary<GameData.BONUS_TYPE, bool>("bonusItem");
        }
        else
        {
            // Fresh installs start with every BONUS_TYPE set to false, and that dictionary is
            // saved to ES2.
            foreach (GameData.BONUS_TYPE type in Enum.GetValues(typeof(GameData.BONUS_TYPE)))
            {
                ud.bonusDictionary[type] = false;
            }
            ES2.Save(ud.bonusDictionary, "bonusItem");
        }

        Debug.Log("IOS SAVE BONUS ITEM");

        Singleton<SaveData>.Instance.setData(SaveData.SAVE_DATA.BONUS_ITEM, Singleton<SaveData>.Instance.getDictionaryToString(ud.bonusDictionary));

        // This is called only after every UserData field above has been loaded or defaulted.
        Singleton<InitData_android>.Instance.updateAllSaveData();

        // The flag is saved last. If any earlier step throws, the flag is never written, and the
        // whole ES2 copy runs again on the next call.
        ES2.Save(true, "updateNewData");
    }

    public void updateBonusItemList() 
    {
        // When "bonusItem" is absent, the bonus dictionary already in memory is left unchanged.
        if (ES2.Exists("bonusItem"))
        {
            Singleton<UserData>.Instance.bonusDictionary = ES2.LoadDictionary<GameData.BONUS_TYPE, bool>("bonusItem");
        }
    }
}
