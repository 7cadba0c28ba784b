// The start: plays the Unity player's part for one launch of the iOS build. The current folder
// stands for the device's save folder.
public static class Program
{
    public static void Main()
    {
        Singleton<InitData_ios>.Instance.initData();
        Singleton<InitData_ios>.Instance.updateBonusItemList();
    }
}
