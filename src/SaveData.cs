/*
 * Stores strings in PlayerPrefs under the name of a SAVE_DATA member, and converts enum-keyed
 * dictionaries to and from one line of text. The rest of the game saves and loads through these
 * four methods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class SaveData : Singleton<SaveData>
{
    /// <summary>
    /// Each member's name is its PlayerPrefs key, so renaming one leaves the old value under a key
    /// that nothing reads.
    /// </summary>
    public enum SAVE_DATA
    {
        SELETED_CHARACTER,
        TOTAL_SCORE,
        BEST_SCORE,
        ICON_NEW,
        SELETED_PETID,
        PLAY_COUNT,
        IS_ON_BGM,
        IS_ON_EFFECT,
        IS_ON_VIBRATOR,
        IS_ON_SWAP,
        COIN_COUNT,
        COIN_INCENTIVE,
        USER_CHARACTER,
        USER_PET,
        CONDITION,
        LATE_WEEK,
        LATE_DAY,
        LATE_YEAR,
        SELECTED_MAP,
        USER_MAP,
        SELECTED_MODE,
        TIME_SCORE,
        WAVE_SCORE,
        THIEF_SCORE,
        INVITE_CODE,
        VOLT_SCORE,
        BONUS_ITEM
    }

    public void setData(SAVE_DATA type, string data)
    {
        PlayerPrefs.SetString(type.ToString(), data);
    }

    public string getData(SAVE_DATA type)
    {
        return PlayerPrefs.GetString(type.ToString());
    }

    // "key:value,key:value", each enum key as its number. Pet values such as "1/0" hold a
    // slash, so neither separator is one.
    public string getDictionaryToString<TKey, TValue>(Dictionary<TKey, TValue> dictionary) where TKey : Enum
    {
        StringBuilder data = new StringBuilder();
        foreach (KeyValuePair<TKey, TValue> pair in dictionary)
        {
            if (data.Length > 0)
            {
                data.Append(',');
            }
            // For MAP_BEACH true followed by MAP_CITY true this yields "1:True,0:True", in the
            // dictionary's enumeration order.
            data.Append(Convert.ToInt32(pair.Key)).Append(':').Append(pair.Value);
        }
        return data.ToString();
    }

    public Dictionary<TKey, TValue> getStringToDictionary<TKey, TValue>(string data) where TKey : Enum
    {
        Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();
        foreach (string pair in data.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] keyValue = pair.Split(':');
            // For "1:1/3", the split gives key 1 and value "1/3". A value holding ':' or ',' would
            // be cut, and a repeated key keeps its last value.
            dictionary[(TKey)Enum.ToObject(typeof(TKey), int.Parse(keyValue[0]))] = (TValue)Convert.ChangeType(keyValue[1], typeof(TValue));
        }
        return dictionary;
    }
}
