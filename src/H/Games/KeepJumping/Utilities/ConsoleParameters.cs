/*
 * Global ForceTutorial flag that any code can read or set.
 */
namespace H.Games.KeepJumping.Utilities
{
    public static class ConsoleParameters
    {
        public static bool ForceTutorial { get; set; }
    }
}
