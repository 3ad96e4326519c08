/*
 * Provides static events that other code raises and handles for Windows updates, tool select-all
 * state and pending actions. It also provides an HTTP layer that posts or gets text through one
 * shared HttpClient. The request methods log failures and return an empty string instead of
 * throwing. GET responses that are not empty are passed through LockBoxFactoryV3.DecodeString
 * before they are returned.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography;
using System.Diagnostics;
using talnenia.Common;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;
using Microsoft.Practices.Prism.Logging;
using talnenia.EntitlementDefinitions;

namespace talnenia.Controller
{
  public static class GlobalSDKEvents
  {
    public delegate void WindowsUpdatedHandler();

    public static event WindowsUpdatedHandler WindowsUpdatedEvent;

    public static void FireWindowsUpdatedEvent()
    {
      // Copying the event to a local first means a handler that unsubscribes between the null
      // check and the call cannot cause a null invocation.
      var handler = WindowsUpdatedEvent;
      handler?.Invoke();
    }

    public delegate bool ToolsSelectedAllHandler(bool? isSelected);

    public static event ToolsSelectedAllHandler ToolsSelectedAllEvent;

    public static bool GetToolsSelectedAllEvent()
    {
      var handler = ToolsSelectedAllEvent;
      // Invoking with null works as a query. With several subscribers, the last one's return value
      // is used. With no subscriber, val stays null and Value throws InvalidOperationException.
      bool? val = handler != null ? handler(null) : (bool?)null;
      return val.Value;
    }

    public static void SetToolsSelectedAllEvent(bool? isSelected)
    {
      var handler = ToolsSelectedAllEvent;
      handler?.Invoke(isSelected);
    }

    public delegate void PendingActionHandler(bool pending);

    public static event PendingActionHandler PendingActionEvent;

    public static void FirePendingActionEvent(bool pending)
    {
      var handler = PendingActionEvent;
      handler?.Invoke(pending);
    }
  }

  public static class CommLayer
  {
    public static readonly HttpClient HttpClient;

    static CommLayer()
    {
      // A certificate passes only when there are no SSL policy errors.
      ServicePointManager.ServerCertificateValidationCallback += (o, certificate, chain, errors) => errors == SslPolicyErrors.None;
      // The |= adds TLS 1.0, 1.1 and 1.2 to whatever protocols are already enabled.
      ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
      ServicePointManager.Expect100Continue = false;
      // The 60-second timeout applies to every request made through this shared client.
      HttpClient = new HttpClient() { Timeout = TimeSpan.FromSeconds(60) };
    }

    internal static async Task<string> PostRequest(string url, string data, string contentType)
    {
      string returnValue = string.Empty;
      try
      {
        StringContent payload = new StringContent(data, System.Text.Encoding.UTF8, contentType);
        HttpResponseMessage response = await HttpClient.PostAsync(url, payload).ConfigureAwait(continueOnCapturedContext: false);
        returnValue = await response.Content.ReadAsStringAsync();
        // PostAsync does not throw on error status codes, so a body that came with an error status
        // is still returned. Only an empty body gets its status code logged.
        if (string.IsNullOrEmpty(returnValue))
        {
          Logging.Log($"Server response code: {response.StatusCode}, {url}, data: {data}",
                      Category.Debug, Priority.High);
        }
      }
      catch (Exception ex)
      {
        Logging.Log("Exception from " + url + ", data: " + data, ex, Category.Exception, Priority.High, true);
      }
      return returnValue;
    }


    internal static async Task<string> GetRequest(string url)
    {
      string returnValue = "";
      try
      {
        // GetStringAsync throws on a non-success status, so such responses end in the catch block
        // and return an empty string.
        returnValue = await HttpClient.GetStringAsync(url).ConfigureAwait(continueOnCapturedContext: false);
        if (!string.IsNullOrEmpty(returnValue))
        {
          // assumption: all responses from server are obfuscated/encrypted.
          returnValue = LockBoxFactoryV3.DecodeString(returnValue);
        }
      }
      catch (Exception ex)
      {
        Logging.Log(CommonUtil.GetCurrentMethodName() + " Exception from " + url, ex, Category.Exception, Priority.High, true);
      }

      return returnValue;
    }
  }

  /// <summary>
  /// Adds nothing to LockBoxFactory beyond a public parameterless constructor.
  /// </summary>
  public class LockBoxFactoryA : LockBoxFactory
  {
    public LockBoxFactoryA()
    {
    }
  }
}
