/*
 * Starts the program by handing control to ProgramEntry.Run.
 */
namespace Launcher
{
    internal static class Program
    {
        public static void Main()
        {
            ProgramEntry.Run();
        }
    }
}
