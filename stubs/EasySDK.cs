// Stand-in for EasySDK: share prints the text it would share; exit quits the application.
public static class EasySDK
{
    public static void CallShare(string text) => System.Console.WriteLine("share: " + text);
    public static void CallExit() => UnityEngine.Application.Quit();
}
