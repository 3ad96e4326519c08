/*
 * Drives UI automation against WPF views looked up by name. It runs ICommand properties or
 * non-public instance methods on a view through reflection, and it selects tabs in the main window
 * by walking its logical tree. Commands and tab switches are queued on the application dispatcher
 * at background priority, so they run on the UI thread after the calling method has returned.
 * StartExecuting runs ExecutionThread on a background thread, and StopExecuting aborts that thread
 * if it is still alive.
 */
using talnenia.Common;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
namespace Automation
{
internal class TestExecutor
{
private Thread executionThread;
private List<TestCase> testCases;
private List<AutomatedView> views;
private string status;
public string Status
{
get
{
return status;
}
set
{
status = value;
}
}
/// <summary>
/// Depth-first recursion that descends into every DependencyObject child, not only those of type T,
/// so that matches nested under other elements are found. Children that are not DependencyObjects,
/// such as plain strings, are skipped.
/// </summary>
private static void GetLogicalChildCollection<T>(DependencyObject parent, List<T> logicalCollection) where T : DependencyObject
{
foreach (object obj in LogicalTreeHelper.GetChildren(parent))
{
if (obj is DependencyObject)
{
DependencyObject child = obj as DependencyObject;
if (obj is T)
{
logicalCollection.Add(obj as T);
}
TestExecutor.GetLogicalChildCollection<T>(child, logicalCollection);
}
}
}
public TestExecutor(List<TestCase> tCases, List<AutomatedView> viewList)
{
testCases = tCases;
views = viewList;
}
public void ExecuteControlCommand(object aView, string aControlCommand, object parameter = null)
{
PropertyInfo property = aView.GetType().GetProperty(aControlCommand);
ICommand command = (ICommand)property.GetValue(aView);
Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate()
{
command.Execute(parameter);
}));
}
/// <summary>
/// Only ParamTypes s (the string is passed as it is) and i (parsed with int.Parse) are handled. Any
/// other type returns null without invoking anything.
/// </summary>
public object ExecuteMethod(object aView, string methodName, string Param, ParamTypes ParamType)
{
object result = null;
if (ParamType != ParamTypes.s)
{
if (ParamType == ParamTypes.i)
{
object[] parameters = new object[]
{
int.Parse(Param)
};
result = aView.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(aView, parameters);
}
}
else
{
object[] parameters = new object[]
{
Param
};
result = aView.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(aView, parameters);
}
return result;
}
private void SwitchTab(int index)
{
int i = index;
Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate()
{
List<TabItem> tabItems = new List<TabItem>();
TestExecutor.GetLogicalChildCollection<TabItem>(Application.Current.MainWindow, tabItems);
// The index counts TabItems in logical-tree order across the whole window, so index 2 selects the
// third TabItem found.
tabItems[i].IsSelected = true;
}));
}
private object GetViewByName(string name)
{
foreach (AutomatedView automatedView in views)
{
// The first view with a matching name wins, and null is returned when none matches.
if (automatedView.Name == name)
{
return automatedView.View;
}
}
return null;
}
private void ExecutionThread()
{
}
public void StopExecuting()
{
if (this.executionThread != null && this.executionThread.IsAlive)
{
this.executionThread.Abort();
this.executionThread = null;
}
}
public void StartExecuting()
{
try
{
this.executionThread = new Thread(delegate()
{
this.ExecutionThread();
});
this.executionThread.IsBackground = true;
this.executionThread.Start();
}
catch (Exception)
{
}
}
}
}
