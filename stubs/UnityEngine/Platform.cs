// Stand-in for the engine's Screen, Time, Application, Debug and the script attributes the game uses.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, IPhonePlayer, Android }

    public enum SystemLanguage { English, Russian }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage = DeviceLanguage();

        /// The device's language, taken from the machine's UI culture: Russian for "ru", English otherwise.
        internal static SystemLanguage DeviceLanguage()
        {
            return System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;
        }
        public static string persistentDataPath = ".";
        public static int targetFrameRate = -1;

        public static void Quit() { Engine.SetFocus(false); Engine.quitRequested = true; }
        /// <summary>
        /// This stub only logs the address, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

}
