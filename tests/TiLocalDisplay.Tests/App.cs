using calravia.TiLocalDisplay;

namespace TiLocalDisplay.Tests
{
    /// <summary>
    /// The program's own start (Program.Init), run once for all tests.
    /// </summary>
    static class App
    {
        static bool _started;

        public static void Start()
        {
            if (_started)
                return;
            Program.Init();
            _started = true;
        }

        /// <summary>
        /// The start menu, as Program.Main opens it.
        /// </summary>
        public static StartMenu StartMenu()
        {
            Start();
            return new StartMenu();
        }
    }
}
