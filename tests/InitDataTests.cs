/*
 * Runs the iOS migration, InitData_ios.initData, against save files in a fresh folder. Each test
 * checks what lands in UserData, in the PlayerPrefs store reached through SaveData, and in the ES2
 * file. Every test starts with launch, which changes the process's current folder and clears
 * static singletons, so the assembly runs its tests one at a time. Old saves are written with
 * ES2.Save before initData runs, as a device would hold them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class InitDataTests
{
    // One launch of the app as on a device: the save folder is the current folder, and the
    // singletons and the PlayerPrefs read from its file start anew. No folder: a new empty one.
    private static UserData launch(string folder = null)
    {
        Directory.SetCurrentDirectory(folder ?? Directory.CreateTempSubdirectory().FullName);
        // Clearing each singleton's static field makes the next Instance read build a new object,
        // as a fresh process would; without it, state from an earlier test would carry over.
        foreach (Type type in new[] { typeof(UserData), typeof(SaveData), typeof(InitData_android), typeof(InitData_ios) })
        {
            typeof(Singleton<>).MakeGenericType(type).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        // PlayerPrefs caches its file on first read, so its cache is cleared too; ES2 rereads its
        // file on every call and needs no reset.
        typeof(PlayerPrefs).GetField("prefs", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        return Singleton<UserData>.Instance;
    }

    private static string stored(SaveData.SAVE_DATA type)
    {
        return Singleton<SaveData>.Instance.getData(type);
    }

    /// <summary>
    /// Writes a few old-format tags, with dictionaries holding only some entries, so the test can
    /// see the missing ones filled in.
    /// </summary>
    private static void writeOldSave()
    {
        ES2.Save(GameData.CHAR_ID.CHAR_STUDENT, "character");
        ES2.Save(1234, "totalScore");
        ES2.Save(false, "music");
        ES2.Save("ABC", "inviteCode");
        ES2.Save(new Dictionary<GameData.ICON_ID, bool> { [GameData.ICON_ID.ICON_PET_SHOP] = true }, "IconNew");
        ES2.Save(new Dictionary<GameData.CHAR_ID, bool> { [GameData.CHAR_ID.CHAR_STUDENT] = true }, "UserCharacter");
        ES2.Save(new Dictionary<GameData.PET_ID, string> { [GameData.PET_ID.PET_DOG] = "1/3" }, "PetInfo");
        ES2.Save(new Dictionary<GameData.MAP_ID, bool> { [GameData.MAP_ID.MAP_BEACH] = true }, "MapInfo");
        ES2.Save(new Dictionary<GameData.BONUS_TYPE, bool> { [GameData.BONUS_TYPE.BONUS_COIN] = true }, "bonusItem");
    }

    [Fact]
    public void migratesAnExistingSave()
    {
        UserData ud = launch();
        writeOldSave();

        Singleton<InitData_ios>.Instance.initData();

        Assert.Equal(GameData.CHAR_ID.CHAR_STUDENT, ud.selectedCharID);
        // CHAR_STUDENT is the third member, so it is stored as its number "2".
        Assert.Equal("2", stored(SaveData.SAVE_DATA.SELETED_CHARACTER));
        Assert.Equal("1234", stored(SaveData.SAVE_DATA.TOTAL_SCORE));
        Assert.Equal("False", stored(SaveData.SAVE_DATA.IS_ON_BGM));
        Assert.Equal("ABC", stored(SaveData.SAVE_DATA.INVITE_CODE));
        Assert.True(ud.bonusDictionary[GameData.BONUS_TYPE.BONUS_COIN]);
        Assert.True(ud.iconDictionary[GameData.ICON_ID.UNLOCK_MODE_WAVE]);

        // Entries missing from the loaded dictionaries are filled in, and reach SaveData.
        Assert.False(ud.charDictionary[GameData.CHAR_ID.CHAR_SALESMAN]);
        Assert.Equal("0/0", ud.petDictionary[GameData.PET_ID.PET_EMPTY]);
        Assert.True(ud.mapDictionary[GameData.MAP_ID.MAP_CITY]);
        Assert.Equal(1, ud.conditionDictionary[GameData.CHAR_CONDITION.ARRIVE_ATTENDANCE]);
        // MAP_BEACH, loaded from the old save, comes first and the added MAP_CITY after it, giving
        // "1:True,0:True".
        Assert.Equal("1:True,0:True", stored(SaveData.SAVE_DATA.USER_MAP));
        Assert.Equal("1:1/3,0:0/0", stored(SaveData.SAVE_DATA.USER_PET));
        Assert.True(ES2.Load<bool>("updateNewData"));
    }

    [Fact]
    public void startsAFreshSave()
    {
        UserData ud = launch();

        Singleton<InitData_ios>.Instance.initData();

        // With no ES2 file at all, a new player gets 100 coins, written to both stores.
        Assert.Equal(100, ES2.Load<int>("coinCount"));
        Assert.Equal("100", stored(SaveData.SAVE_DATA.COIN_COUNT));
        Assert.Equal("1", stored(SaveData.SAVE_DATA.COIN_INCENTIVE));
        Assert.Equal("1", stored(SaveData.SAVE_DATA.THIEF_SCORE));
        // Keys come out in the order the dictionary enumerates them, not sorted by number.
        Assert.Equal("1:True,2:False,0:False,3:False", stored(SaveData.SAVE_DATA.USER_CHARACTER));
        Assert.Equal("0:0/0,1:1/0", stored(SaveData.SAVE_DATA.USER_PET));
        Assert.Equal("0:True,1:False", stored(SaveData.SAVE_DATA.USER_MAP));
        Assert.Equal("0:False", stored(SaveData.SAVE_DATA.BONUS_ITEM));
        Assert.Equal(GameData.PET_ID.PET_EMPTY, ud.selectedPetID);
        Assert.Equal("0:True,1:False,2:False,3:False,4:False,5:False,6:True", stored(SaveData.SAVE_DATA.ICON_NEW));
    }

    [Theory]
    [InlineData(0, -1, 1)]
    [InlineData(-1, 1, 1)]
    [InlineData(0, 0, 0)]
    public void countsAttendanceOncePerDay(int years, int days, int added)
    {
        UserData ud = launch();
        // Across the three cases, lastLaunch is yesterday, one day past the same date a year ago,
        // or today.
        DateTime lastLaunch = DateTime.Today.AddYears(years).AddDays(days);
        ES2.Save(lastLaunch.DayOfYear, "LateDay");
        ES2.Save(lastLaunch.Year, "LateYear");
        ES2.Save(new Dictionary<GameData.CHAR_CONDITION, int> { [GameData.CHAR_CONDITION.ARRIVE_ATTENDANCE] = 5, [GameData.CHAR_CONDITION.WEEK_ATTENDANCE] = 2 }, "ConditionInfo");

        Singleton<InitData_ios>.Instance.initData();

        // The test expects WEEK_ATTENDANCE to rise only when today is a Saturday, so this
        // expectation depends on the day the test runs.
        int weekAdded = DateTime.Today.DayOfWeek == DayOfWeek.Saturday ? added : 0;
        // In the (0,0,0) case a launch already made today adds nothing, so ARRIVE_ATTENDANCE stays
        // 5; the other two cases give 6.
        Assert.Equal(5 + added, ud.conditionDictionary[GameData.CHAR_CONDITION.ARRIVE_ATTENDANCE]);
        Assert.Equal("0:" + (5 + added) + ",1:" + (2 + weekAdded), stored(SaveData.SAVE_DATA.CONDITION));
        Assert.Equal(ud.conditionDictionary, ES2.LoadDictionary<GameData.CHAR_CONDITION, int>("ConditionInfo"));
        // Whether or not a day was added, the last-launch day, year and weekday name all move to
        // today.
        Assert.Equal(DateTime.Today.DayOfYear, ES2.Load<int>("LateDay"));
        Assert.Equal(DateTime.Today.Year, ES2.Load<int>("LateYear"));
        Assert.Equal(DateTime.Today.DayOfWeek.ToString(), ES2.Load<string>("LateWeek"));
    }

    [Fact]
    public void laterLaunchLoadsSaveData()
    {
        UserData migrated = launch();
        writeOldSave();
        Singleton<InitData_ios>.Instance.initData();

        // Passing the same folder reuses the files the first launch wrote, so this second initData
        // loads the saved data into a new UserData.
        UserData loaded = launch(Directory.GetCurrentDirectory());
        Singleton<InitData_ios>.Instance.initData();

        Assert.NotSame(migrated, loaded);
        // Equal JSON means every public field of UserData came back with the value it had after
        // the migration.
        Assert.Equal(JsonConvert.SerializeObject(migrated), JsonConvert.SerializeObject(loaded));
    }

    [Fact]
    public void reloadsTheBonusItemList()
    {
        UserData ud = launch();
        Dictionary<GameData.BONUS_TYPE, bool> bonus = ud.bonusDictionary;
        Singleton<InitData_ios>.Instance.updateBonusItemList();
        // With no bonusItem tag, the list object is left in place rather than replaced.
        Assert.Same(bonus, ud.bonusDictionary);

        ES2.Save(new Dictionary<GameData.BONUS_TYPE, bool> { [GameData.BONUS_TYPE.BONUS_COIN] = true }, "bonusItem");
        Singleton<InitData_ios>.Instance.updateBonusItemList();
        Assert.True(ud.bonusDictionary[GameData.BONUS_TYPE.BONUS_COIN]);
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void switchesUnlockIconsOnOnce(bool hasUnlockFirst, bool switchedOn)
    {
        UserData ud = launch();
        Dictionary<GameData.ICON_ID, bool> icons = new Dictionary<GameData.ICON_ID, bool> { [GameData.ICON_ID.UNLOCK_MAP] = false };
        if (hasUnlockFirst)
        {
            icons[GameData.ICON_ID.UNLOCK_FIRST] = true;
        }
        ES2.Save(icons, "IconNew");

        Singleton<InitData_ios>.Instance.initData();

        // Without UNLOCK_FIRST, the saved false for UNLOCK_MAP is switched on, along with
        // UNLOCK_MODE_THIEF. With UNLOCK_FIRST both stay off, and the file holds UNLOCK_FIRST as
        // true either way.
        Assert.Equal(switchedOn, ud.iconDictionary[GameData.ICON_ID.UNLOCK_MAP]);
        Assert.Equal(switchedOn, ud.iconDictionary[GameData.ICON_ID.UNLOCK_MODE_THIEF]);
        Assert.True(ES2.LoadDictionary<GameData.ICON_ID, bool>("IconNew")[GameData.ICON_ID.UNLOCK_FIRST]);
    }

    [Theory]
    [InlineData(true, 5000, GameData.PET_ID.PET_EMPTY, false)]
    [InlineData(false, 5000, GameData.PET_ID.PET_DOG, false)]
    [InlineData(false, 4999, GameData.PET_ID.PET_EMPTY, true)]
    public void selectsThePet(bool petStored, int totalScore, GameData.PET_ID pet, bool petShopIcon)
    {
        UserData ud = launch();
        ES2.Save(totalScore, "totalScore");
        if (petStored)
        {
            ES2.Save(GameData.PET_ID.PET_EMPTY, "selectedpet");
        }

        Singleton<InitData_ios>.Instance.initData();

        // A stored pet is kept even at 5000 points. With no pet stored, 5000 or more picks
        // PET_DOG, while 4999 leaves PET_EMPTY and marks the pet shop icon new.
        Assert.Equal(pet, ud.selectedPetID);
        Assert.Equal(Convert.ToInt32(pet).ToString(), stored(SaveData.SAVE_DATA.SELETED_PETID));
        Assert.Equal(petShopIcon, ud.iconDictionary[GameData.ICON_ID.ICON_PET_SHOP]);
    }
}
