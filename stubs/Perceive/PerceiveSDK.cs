// Stand-in for the Perceive automation SDK (PerceiveSDK, Perceive.Situation, PerceiveHUD), the embedded
// UI-automation assembly that no registry serves. It keeps the terminal state it is given; it drives nothing.
using System.Collections.Generic;

namespace Perceive
{
    public class Perception
    {
    }
}

namespace Perceive.Situation
{
    public delegate string SDKEventCallBack(string cmd, List<string> args);
}

namespace PerceiveHUD
{
    public class PerceiveHUDWindow
    {
        public delegate string TerminalEventCallback(string cmd, List<string> args);
    }
}

namespace PerceiveSDK
{
    public static class Interface
    {
        static bool initialized;
        static bool terminalShown;
        static bool serverStarted;
        static readonly List<string> terminalCommands = new List<string>();
        static readonly List<string> terminalLines = new List<string>();
        static readonly List<Perceive.Situation.SDKEventCallBack> sdkListeners = new List<Perceive.Situation.SDKEventCallBack>();
        static readonly List<PerceiveHUD.PerceiveHUDWindow.TerminalEventCallback> terminalListeners = new List<PerceiveHUD.PerceiveHUDWindow.TerminalEventCallback>();

        public static void Initialize()
        {
            initialized = true;
        }

        public static bool IsActive()
        {
            return initialized && terminalShown;
        }

        public static void PrintToTerminal(string text)
        {
            terminalLines.Add(text);
        }

        public static void InitializeTerminalCommands(List<string> commands)
        {
            terminalCommands.Clear();
            if (commands != null)
            {
                terminalCommands.AddRange(commands);
            }
        }

        public static void StartAutomationServer()
        {
            serverStarted = true;
        }

        public static void ShowTerminal()
        {
            terminalShown = true;
        }

        public static void AttachSDKListener(Perceive.Situation.SDKEventCallBack callback)
        {
            sdkListeners.Add(callback);
        }

        public static void AddEventListener(PerceiveHUD.PerceiveHUDWindow.TerminalEventCallback callback)
        {
            terminalListeners.Add(callback);
        }
    }
}
