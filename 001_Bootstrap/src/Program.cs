using System;
using System.Windows;

namespace Bootstrap
{
    static class Program
    {
        /// <summary>
        /// With no arguments the setup window opens; otherwise the command line runs, and the
        /// window runs when Process shows it (returns 1). The Application exists first because
        /// the exit paths (Command.WindowClosed, Command.Bootstrap_Exit) shut it down.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application app = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };

            if (args.Length == 0)
            {
                Command.DisplayWindow();
                return app.Run();
            }

            Command command = new Command(args);
            if (command.Process() == 1)
            {
                return app.Run();
            }

            return 0;
        }
    }
}
