/// <summary>
/// Groups the enums for the game's IDs and settings; the save code stores their members' numbers,
/// not their names.
/// </summary>
public class GameData
{
    /// <summary>
    /// Member order fixes each ID's number, so CHAR_STUDENT is 2, and reordering members changes
    /// what older saves load as.
    /// </summary>
    public enum CHAR_ID
    {
        CHAR_NON,
        CHAR_SALESMAN,
        CHAR_STUDENT,
        CHAR_MAX
    }

    public enum ICON_ID
    {
        ICON_PET_SHOP,
        UNLOCK_MODE,
        UNLOCK_MAP,
        UNLOCK_MODE_THIEF,
        UNLOCK_MODE_VOLT,
        UNLOCK_MODE_WAVE,
        UNLOCK_FIRST
    }

    public enum PET_ID
    {
        PET_EMPTY,
        PET_DOG
    }

    public enum CHAR_CONDITION
    {
        ARRIVE_ATTENDANCE,
        WEEK_ATTENDANCE
    }

    public enum MAP_ID
    {
        MAP_CITY,
        MAP_BEACH
    }

    public enum MODE_ID
    {
        NORMAL
    }

    public enum BONUS_TYPE
    {
        BONUS_COIN
    }
}
