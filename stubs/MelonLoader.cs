// Stand-in for MelonLoader, the game's mod loader: its two log calls write to the console.
namespace MelonLoader
{
    public static class MelonLogger
    {
        public static void Msg(string text) => System.Console.WriteLine(text);
    }

    public static class MelonDebug
    {
        public static void Msg(string text) => System.Console.WriteLine(text);
    }
}
