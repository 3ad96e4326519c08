/*
 * Lets an outside automation interface and a hotkey-opened terminal find and run the application's
 * commands by reflection, and lets the application run test cases from a file. Views and tools are
 * registered by name in static dictionaries, which the private constructor creates, so GetInstance
 * must run before any static member touches them. A command name is looked up on the
 * "MainViewModel" view first, then on the view named by ViewName, then among the registered tools.
 * ContextSwitch sets ViewName and MenuName, and these decide which commands and visual elements
 * are offered. Initialize sets the flag that the terminal and listener setup methods check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
namespace talnenia.Common
{
    public sealed class AutomationController
    {
        /// <summary>
        /// Creates the shared static dictionaries along with the instance lists. Because the
        /// constructor runs only once through GetInstance, they are never reset later.
        /// </summary>
        private AutomationController()
        {
            automatedViews = new List<AutomatedView>();
            automatedItems = new List<AutomatedItem>();
            testCases = new List<TestCase>();
            // Automated mode starts on and nothing in this class turns it off, so the guards that
            // check it pass here.
            automatedMode = true;
            RegisteredViews = new Dictionary<string, object>();
            RegisteredTools = new Dictionary<string, object>();
            VisualElements = new Dictionary<string, List<VisualElement>>();
        }

        public static AutomationController GetInstance()
        {
            // Locking on the type object makes the check and the creation one step, so two threads
            // calling at once still get a single instance.
            lock (typeof(AutomationController))
            {
                if (instance == null)
                {
                    instance = new AutomationController();
                }
                return instance;
            }
        }

        public bool AutomatedMode { get { return automatedMode; } }

        public static void RegisterTool(object toolObject, string toolName)
        {
            // Duplicate names are kept rather than replaced by adding underscores. Registering
            // "Zoom" three times stores the keys "Zoom", "Zoom_" and "Zoom__".
            while (RegisteredTools.ContainsKey(toolName))
            {
                toolName += "_";
            }
            RegisteredTools.Add(toolName, toolObject);
        }

        public static void RegisterView(object viewObject, string viewName)
        {
            // Unlike tools, a view registered again under the same name replaces the earlier
            // object.
            if (RegisteredViews.ContainsKey(viewName))
            {
                RegisteredViews.Remove(viewName);
            }
            RegisteredViews.Add(viewName, viewObject);
        }

        public void AttachView(object parentView, string viewName)
        {
            if (!automatedMode)
            {
                return;
            }
            // The new view is scanned on its own, and then every attached view is scanned again,
            // including the new one. Each scan rewrites that view's JSON file.
            automatedViews.Add(new AutomatedView() { View = parentView, Name = viewName });
            GetAutomatadItems(parentView, viewName);
            foreach (var viewObject in automatedViews)
            {
                GetAutomatadItems(viewObject.View, viewObject.Name);
            }
        }

        public void ViewCompleted(string viewName)
        {
        }

        public void ProcessSDKResult(string result)
        {
            if (!automatedMode)
            {
                return;
            }
            // Results are written only after "?logcaptures" has turned logging on and a command
            // run through ExecuteControlCommand has set JSONOutputFile.
            if (!LogJSONResults || JSONOutputFile == null)
            {
                return;
            }
            string folderPath = TalneniaFolderPaths.AppDataFolder + "Testing\\Results";

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            // The file name is the last executed command's property name plus the current file
            // time. For example, after running "Refresh" the result goes to
            // Testing\Results\Refresh-<filetime>.json under the app data folder.
            string resultFile = folderPath + '\\' + JSONOutputFile + '-' + DateTime.Now.ToFileTime().ToString() + ".json";
            System.IO.File.WriteAllText(resultFile, result);
            PerceiveSDK.Interface.PrintToTerminal($"Completed test {JSONOutputFile}, results saved to {resultFile}");
        }

        public void ExecuteTestCases()
        {
            // testCasesStarted is set only after an executor starts. If the call finds no test
            // cases, the flag stays false, so a later call loads the file again.
            if (!automatedMode || testCasesStarted)
            {
                return;
            }
            LoadTestCases();
            // The null check covers a file whose JSON deserializes to null, such as the literal
            // "null".
            if (testCases == null || testCases.Count == 0)
            {
                return;
            }

            // The executor receives the live automatedViews list, so views attached after this
            // call are in the same list it holds.
            testCaseExecutor = new Automation.TestExecutor(testCases, automatedViews);
            testCaseExecutor.StartExecuting();
            testCasesStarted = true;
        }

        private void LoadTestCases()
        {
            var testCaseFile = TalneniaFolderPaths.AppDataFolder + "Testing\\test_cases.json";
            // If the file is missing or empty, testCases keeps its current value, which is the
            // empty list from the constructor until a load succeeds.
            if (File.Exists(testCaseFile))
            {
                string json = System.IO.File.ReadAllText(testCaseFile);
                if (!String.IsNullOrEmpty(json))
                {
                    testCases = Newtonsoft.Json.JsonConvert.DeserializeObject<List<TestCase>>(json);
                }
            }
        }

        private void GetAutomatadItems(object currentView, string viewName)
        {
            PropertyInfo[] properties = currentView.GetType().GetProperties();
            foreach (PropertyInfo property in properties)
            {

                // The match is on the simple type name, so a generic command type whose Name
                // carries an arity suffix (for example "DelegateCommand`1") is not picked up.
                if (property.PropertyType.Name == "DelegateCommand")
                {
                    automatedItems.Add(new AutomatedItem() { Name = property.Name, Target = (AutomatedTarget.Command).ToString() });
                }
            }
            SaveAutomatedItems(viewName);
            // Clearing after each save keeps each view's JSON file limited to that view's own
            // commands.
            automatedItems.Clear();
        }

        private void SaveAutomatedItems(string viewName)
        {
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(automatedItems, Newtonsoft.Json.Formatting.Indented);
            string folderPath = TalneniaFolderPaths.AppDataFolder + "Testing";
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            File.WriteAllText(folderPath + "\\" + viewName + ".json", json);
        }

        public static string ExecuteControlCommand(string Cmd, object parameter = null)
        {
            // The parameter is copied to a local so the lambdas queued below capture it.
            object PropertyParameter = parameter;
            if (!RegisteredViews.ContainsKey("MainViewModel"))
            {
                return "No main view found. Commands are not available.";
            }

            PropertyInfo[] properties = RegisteredViews["MainViewModel"].GetType().GetProperties();
            foreach (PropertyInfo property in properties)
            {
                // Names are compared case-insensitively by upper-casing both sides, so "refresh"
                // matches a property named "Refresh". Any property with a matching name is taken,
                // not only command-typed ones.
                if (property.Name.ToUpper() == Cmd.ToUpper())
                {
                    // This also sets the base name for the next result file written by
                    // ProcessSDKResult.
                    JSONOutputFile = property.Name;
                    PropertyInfo commandProperty = RegisteredViews["MainViewModel"].GetType().GetProperty(property.Name);
                    System.Windows.Input.ICommand command = (System.Windows.Input.ICommand)commandProperty.GetValue(RegisteredViews["MainViewModel"]);
                    // The command is queued on the UI dispatcher at Background priority. The
                    // "Executed" reply is therefore returned before the command has actually run.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                      System.Windows.Threading.DispatcherPriority.Background,
                      new Action(() => { command.Execute(PropertyParameter); }));
                    return $"Executed {Cmd}";
                }
            }
            if (!RegisteredViews.ContainsKey(ViewName))
            {
                return $"No view found for {ViewName}. Commands are not available.";
            }

            properties = RegisteredViews[ViewName].GetType().GetProperties();
            foreach (PropertyInfo property in properties)
            {
                if (property.Name.ToUpper() == Cmd.ToUpper())
                {
                    JSONOutputFile = property.Name;
                    PropertyInfo commandProperty = RegisteredViews[ViewName].GetType().GetProperty(property.Name);
                    System.Windows.Input.ICommand command = (System.Windows.Input.ICommand)commandProperty.GetValue(RegisteredViews[ViewName]);
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                      System.Windows.Threading.DispatcherPriority.Background,
                      new Action(() => { command.Execute(PropertyParameter); }));
                    return $"Executed {Cmd}";
                }
            }

            // Tools are checked last, so a view property with the same name takes precedence.
            // Unlike view commands, a tool runs at once on the calling thread, and its return
            // value is sent back as text.
            foreach (var toolKey in RegisteredTools.Keys)
            {
                if (Cmd.ToUpper() == toolKey.ToUpper())
                {
                    dynamic tool = RegisteredTools[toolKey];
                    return tool.Execute().ToString();
                }
            }
            return $"Unable to find {Cmd} on {ViewName}. This command might not be available yet on this view.";
        }

        public static List<string> GetViewCommandsList(bool uppercase = false)
        {
            List<string> list = new List<string>();
            // The empty catch makes a failure return whatever was gathered so far. If
            // "MainViewModel" is not registered, the indexer throws before anything is added, and
            // even the tools are left out.
            try
            {
                PropertyInfo[] properties = RegisteredViews["MainViewModel"].GetType().GetProperties();
                foreach (PropertyInfo property in properties)
                {
                    if (property.PropertyType.Name == "DelegateCommand")
                    {
                        list.Add(uppercase ? property.Name.ToUpper() : property.Name);
                    }
                }
                if (RegisteredViews.ContainsKey(ViewName))
                {
                    properties = RegisteredViews[ViewName].GetType().GetProperties();
                    foreach (PropertyInfo property in properties)
                    {
                        if (property.PropertyType.Name == "DelegateCommand")
                        {
                            list.Add(uppercase ? property.Name.ToUpper() : property.Name);
                        }
                    }
                }
                // The missing-view message goes to the terminal. The main view and tool entries
                // are still returned.
                if (!RegisteredViews.ContainsKey(ViewName))
                {
                    PerceiveSDK.Interface.PrintToTerminal($"Unable to find {ViewName} under {MenuName}. Commands Unavailable.");
                }
                foreach (var toolKey in RegisteredTools.Keys)
                {
                    list.Add(uppercase ? toolKey.ToUpper() : toolKey);
                }
            }
            catch { }
            return list;
        }

        public static List<VisualElement> GetVisualElements(string ElementType = null, bool uppercase = false)
        {
            List<VisualElement> list = new List<VisualElement>();
            // Elements are built once for each view name and then served from the cache. A view
            // registered or changed after the first call is not reflected. An unregistered view
            // yields an empty list that is not cached.
            if (RegisteredViews.ContainsKey(ViewName) && !VisualElements.ContainsKey(ViewName))
            {
                var properties = RegisteredViews[ViewName].GetType().GetProperties();
                foreach (var property in properties)
                {
                    VisualElement element = new VisualElement();
                    element.Name = property.Name;
                    // When GetValue returns null, the declared property type is used instead of
                    // the runtime type.
                    element.Type = RegisteredViews[ViewName].GetType().GetProperty(property.Name)
                        .GetValue(RegisteredViews[ViewName])?.GetType() ?? property.PropertyType;
                    list.Add(element);
                }

                // A companion entry named after the view plus "View" is added too. For example,
                // "Settings" also pulls in the properties of "SettingsView".
                if (RegisteredViews.ContainsKey(ViewName + "View"))
                {
                    var tprops = RegisteredViews[ViewName + "View"].GetType().GetProperties();
                    foreach (var tprop in tprops)
                    {
                        VisualElement element = new VisualElement();
                        element.Name = tprop.Name;
                        // As in the loop above, a null property value falls back to the declared
                        // type.
                        element.Type = RegisteredViews[ViewName + "View"].GetType().GetProperty(tprop.Name)
                            .GetValue(RegisteredViews[ViewName + "View"])?.GetType() ?? tprop.PropertyType;
                        list.Add(element);
                    }
                }
                VisualElements.Add(ViewName, list);
            }
            else if (VisualElements.ContainsKey(ViewName))
            {
                list = VisualElements[ViewName];

            }
            return list;
        }

        public static string GetAvailableVisualElements()
        {
            string list = "";

            var visualElements = GetVisualElements(null, false);
            foreach (var visual in visualElements)
            {
                // Entries are separated by carriage returns and show the runtime type name, for
                // example "Title: String".
                list += $"{visual.Name}: {visual.Type.Name}\r";
            }
            return list;
        }

        public static string GetAvailableViewCommands()
        {
            string list = "";

            var commands = GetViewCommandsList(false);
            foreach (var cmd in commands)
            {
                // Each entry is tagged ":command" and ends with a carriage return.
                list += $"{cmd}:command\r";
            }
            return list;
        }

        public static string SDKCallback(string Cmd, List<string> Args = null)
        {
            // "?list" answers with a JSON array of command names. Anything else is run as a
            // command, with the argument list passed through as the command parameter.
            if (Cmd == "?list")
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(GetViewCommandsList(false));
            }
            return ExecuteControlCommand(Cmd, Args);
        }

        public static string TerminalCallback(string Cmd, List<string> Args = null)
        {
            string response = "";
            int matchedArgs = 0;

            switch (Cmd)
            {
                case "?list controls":
                    {
                        try
                        {
                            response += GetAvailableViewCommands();
                        }
                        catch
                        {
                            response = "No commands available.";
                        }
                    }
                    break;
                case "?list all":
                    {
                        try
                        {
                            response += GetAvailableVisualElements();
                        }
                        catch
                        {
                            response = "No visuals available.";
                        }
                    }
                    break;
                case "?context":
                    {
                        // Every argument must be either "view" or "menu". For Args ["view", "x"],
                        // matchedArgs is 1 against a count of 2, so the usage text replaces the
                        // reply. ["view", "view"] also fails, because Contains counts once.
                        if (Args.Contains("view"))
                        {
                            matchedArgs++;
                            response += $"Current Context View: {ViewName}\r";
                        }
                        if (Args.Contains("menu"))
                        {
                            matchedArgs++;
                            response += $"Current Context Menu: {MenuName}\r";
                        }
                        if (Args.Count == 0 || matchedArgs != Args.Count)
                        {
                            response = "Invalid use of ?context. Please specify view/menu.\r";
                            response += "Example: ?context view => Shows the current view.\r";
                        }
                    }
                    break;
                case "?logcaptures":
                    {
                        LogJSONResults = !LogJSONResults;
                        if (LogJSONResults)
                        {
                            response = $"Log Captures ON.\rCapture Results will be output to {TalneniaFolderPaths.AppDataFolder}Testing\\Results";
                        }
                        else
                        {
                            response = "Log Captures OFF.";
                        }
                    }
                    break;
                case "?help":
                    // The arguments are joined with the literal marker " *NewLine* ".
                    response = String.Join($" *NewLine* ", Args.ToArray());
                    break;
                case "?test":
                    response = $"Current Context {MenuName} => {ViewName}";
                    break;
                default:
                    {
                        // The list is upper-cased, so only a command typed in upper case matches
                        // here. On success the reply stays empty, and the result text from
                        // ExecuteControlCommand is dropped.
                        if (GetViewCommandsList(true).Contains(Cmd))
                        {
                            ExecuteControlCommand(Cmd, null);
                        }
                        else
                        {
                            response = "Specified command does not exist on the current View. " +
                                "Try using ?list to find a view's available commands.";
                        }
                    }
                    break;
            }
            return response;
        }

        public static void ContextSwitch(string _viewName, string _menuName)
        {
            ViewName = _viewName;
            MenuName = _menuName;
            // The terminal's command list is refreshed only after Initialize has run and the
            // interface reports active, so it follows the new view's commands.
            if (InterfaceInitialized && PerceiveSDK.Interface.IsActive())
            {
                PerceiveSDK.Interface.PrintToTerminal($"Current Context: {ViewName} => {MenuName}");
                PerceiveSDK.Interface.InitializeTerminalCommands(GetViewCommandsList(false));
            }
        }

        public static void AutomationCallback(object[] args)
        {

        }

        public static void StartAutomationServer()
        {
            PerceiveSDK.Interface.StartAutomationServer();
        }

        public static Assembly PluginResolveHandler(object source, ResolveEventArgs args)
        {
            AssemblyName asm = new AssemblyName(args.Name);
            // Returning null for names ending in "resources" lets the default probing handle
            // resource lookups.
            if (asm.Name.EndsWith("resources"))
            {
                return null;
            }
            // Only a request for the assembly named "SDK" is served, by loading it from the value
            // held in the referenced member. Every other name falls through to null.
            if (asm.Name == "SDK")
            {
                return System.Reflection.Assembly.Load(global::OGMLNLOBEINJCDPGLLHPLCCGIAEGOCCCFLFC.DNFOJAINNPAJIGNCMAPEBPGDHJHOODPLAPGI.SDK);
            }
            return null;
        }

        public static void Initialize()
        {
            // The handler must be attached before code that needs the "SDK" assembly is loaded,
            // since that assembly is resolved only through this hook.
            System.AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(PluginResolveHandler);
            InterfaceInitialized = true;
        }

        public static void InitializeAutomationSDK()
        {
            PerceiveSDK.Interface.Initialize();
        }

        public static void InitializeTerminalHUD()
        {
            if (InterfaceInitialized)
            {
                // The terminal opens with Ctrl+Shift+D.
                var terminalHotKey = new System.Windows.Input.KeyGesture(System.Windows.Input.Key.D, System.Windows.Input.ModifierKeys.Control | System.Windows.Input.ModifierKeys.Shift);
                var terminalHotKeyBinding = new System.Windows.Input.KeyBinding(new TerminalCommand(e => ShowTerminal()), terminalHotKey);
                // When there is no main window yet, the hotkey is not bound, but the terminal
                // command list is still sent.
                System.Windows.Application.Current.MainWindow?.InputBindings.Add(terminalHotKeyBinding);
                PerceiveSDK.Interface.InitializeTerminalCommands(GetViewCommandsList(false));
            }
        }

        public static void InitializeSDKEventListener()
        {
            if (InterfaceInitialized)
            {
                PerceiveSDK.Interface.AttachSDKListener(new Perceive.Situation.SDKEventCallBack(SDKCallback));
            }
        }

        public static void ShowTerminal()
        {
            // The flag keeps the terminal callback from being attached more than once across
            // repeated opens.
            if (!TerminalCallbackInitialized)
            {
                PerceiveSDK.Interface.AddEventListener(new PerceiveHUD.PerceiveHUDWindow.TerminalEventCallback(TerminalCallback));
                TerminalCallbackInitialized = true;
            }
            PerceiveSDK.Interface.ShowTerminal();
        }

        public class VisualElement
        {
            public string Name { get; set; }
            public Type Type { get; set; }
        }

        /// <summary>
        /// Adapts a delegate to ICommand so it can be used in a KeyBinding. CanExecute always
        /// returns true and CanExecuteChanged is never raised, so the binding stays enabled.
        /// </summary>
        public class TerminalCommand : System.Windows.Input.ICommand
        {
            public TerminalCommand(Action<object> action)
            {
                ExecuteAction = action;
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                ExecuteAction(parameter);
            }

            public event EventHandler CanExecuteChanged;
            Action<object> ExecuteAction;
        }

        /// <summary>
        /// ViewName and MenuName are set only by ContextSwitch. ViewName picks the second view
        /// searched for commands and the key used for visual elements.
        /// </summary>
        public static string ViewName;
        public static string MenuName;
        /// <summary>
        /// All three dictionaries are assigned in the instance constructor, so they are null until
        /// GetInstance has run once.
        /// </summary>
        public static Dictionary<string, object> RegisteredViews;
        public static Dictionary<string, object> RegisteredTools;
        public static Dictionary<string, List<VisualElement>> VisualElements;
        public static bool LogJSONResults = false;
        /// <summary>
        /// Holds the property name of the command most recently matched by ExecuteControlCommand.
        /// It stays null until a view command has run, which keeps ProcessSDKResult from writing
        /// anything.
        /// </summary>
        public static string JSONOutputFile;

        private static AutomationController instance;
        private bool automatedMode;
        private bool testCasesStarted;

        private Automation.TestExecutor testCaseExecutor;
        /// <summary>
        /// Holds every view passed to AttachView, in order. It is rescanned on each attach and
        /// handed to the test executor.
        /// </summary>
        private List<AutomatedView> automatedViews;
        /// <summary>
        /// Used only as scratch space during a single view scan, and cleared after each save.
        /// </summary>
        private List<AutomatedItem> automatedItems;
        private List<TestCase> testCases;
        static bool TerminalCallbackInitialized = false;
        /// <summary>
        /// Set only by Initialize. The terminal HUD and SDK listener setup do nothing until it is
        /// true.
        /// </summary>
        static bool InterfaceInitialized = false;
    }
}
