/*
 * Sends license requests to service endpoints given as relative paths and returns the replies.
 * Validate, activate, deactivate, entitlement-initialization and trial calls share one path: the
 * request is turned into JSON text, encoded with LockBoxFactoryV3.EncodeString, posted through
 * Utils.PostToURL as application/json, and any non-empty reply is run through DecodeString.
 * Deactivation also parses the decoded reply into an EntitlementErrorCode. PostNUPRequest works
 * differently: it posts unencoded JSON to a full URL, with a caller-supplied Authorization header,
 * through its own HttpClient. The class has no fields, so calls share no state and need no order.
 */
using System;
using Newtonsoft.Json;
using talnenia.Controller;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using talnenia.EntitlementDefinitions.Entitlements;

namespace SMCommon.Licensing
{
    class LicenseServiceClient
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string ValidateLicense(Newtonsoft.Json.Linq.JObject request)
        {
            String result = "";

            // JObject.ToString() gives the indented JSON text of the request, and that whole text
            // is what gets encoded; the reply goes back through the matching DecodeString, so both
            // directions use the LockBoxFactoryV3 pair.
            String _requestStr = talnenia.EntitlementDefinitions.LockBoxFactoryV3.EncodeString(request.ToString());
            result = talnenia.Controller.Utils.PostToURL("/rmint/v1/validate", _requestStr, "application/json");

            // A null or empty reply skips decoding and is returned unchanged, so callers must
            // treat an empty or null result as no reply.
            if (!string.IsNullOrEmpty(result))
            {
                result = talnenia.EntitlementDefinitions.LockBoxFactoryV3.DecodeString(result);
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string ActivateLicense(Newtonsoft.Json.Linq.JObject request)
        {
            String result = "";

            String _requestStr = talnenia.EntitlementDefinitions.LockBoxFactoryV3.EncodeString(request.ToString());

            // This is the same encode, post and decode sequence as ValidateLicense; only the
            // endpoint path differs.
            result = talnenia.Controller.Utils.PostToURL("/rmint/v1/activateProOnline", _requestStr, "application/json");

            if (!string.IsNullOrEmpty(result))
            {
                result = talnenia.EntitlementDefinitions.LockBoxFactoryV3.DecodeString(result);
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal EntitlementErrorCode DeactivateLicense(Newtonsoft.Json.Linq.JObject request)
        {
            String result = "";

            String _requestStr = talnenia.EntitlementDefinitions.LockBoxFactoryV3.EncodeString(request.ToString());

            result = talnenia.Controller.Utils.PostToURL("/rmint/v1/deregister", _requestStr, "application/json");

            if (!string.IsNullOrEmpty(result))
            {
                result = talnenia.EntitlementDefinitions.LockBoxFactoryV3.DecodeString(result);
            }

            // Any failure in parsing the reply or in reading or casting Code, including an
            // empty reply, falls through to FetchFailed instead of throwing.
            try
            {
                var jsonResult = Newtonsoft.Json.JsonConvert.DeserializeObject<dynamic>(result);

                // The reply must be JSON with a numeric Code member whose value maps onto
                // EntitlementErrorCode.
                return (EntitlementErrorCode)(jsonResult.Code);
            }
            catch { }


            // This is reached only when parsing or casting threw. A reply that parses with a
            // numeric Code is cast without a range check, so a reply with Code 999 returns
            // (EntitlementErrorCode)999 even if no member has that value.
            return EntitlementErrorCode.FetchFailed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string InitializeEntitlements(Newtonsoft.Json.Linq.JObject request)
        {
            String result = "";

            String _requestStr = talnenia.EntitlementDefinitions.LockBoxFactoryV3.EncodeString(request.ToString());
            result = talnenia.Controller.Utils.PostToURL("/rmint/v1/agent3", _requestStr, "application/json");

            if (!string.IsNullOrEmpty(result))
            {
                result = talnenia.EntitlementDefinitions.LockBoxFactoryV3.DecodeString(result);
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string ActivateTrial(dynamic request)
        {
            String result = "";

            string _requestStr = talnenia.EntitlementDefinitions.LockBoxFactoryV3.EncodeString(request.ToString());
            result = talnenia.Controller.Utils.PostToURL("/rmint/v1/ACSrt", _requestStr, "application/json");

            if (!string.IsNullOrEmpty(result))
            {
                result = talnenia.EntitlementDefinitions.LockBoxFactoryV3.DecodeString(result);
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string PostNUPRequest(string url, string data, string authorization)
        {
            string apiresponse = string.Empty;

            // At most one redirect is followed automatically.
            var handler = new HttpClientHandler
            {
                AllowAutoRedirect = true,
                PreAuthenticate = true,
                MaxAutomaticRedirections = 1,
            };

            // Disposing the client also disposes the handler passed to it, so both are created
            // anew on every call.
            using (var client = new HttpClient(handler))
            {
                try
                {
                    // The body is sent as UTF-8 JSON over HTTP/1.1 exactly as given, without
                    // passing through LockBoxFactoryV3.
                    var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(data, System.Text.Encoding.UTF8, "application/json"), Version = System.Net.HttpVersion.Version11 };
                    request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    request.Headers.Add("User-Agent", "[ACCOMMON]");
                    // Headers.Add validates the value, so a malformed authorization string throws
                    // inside the try and the method returns an empty string.
                    request.Headers.Add("Authorization", authorization);
                    request.Headers.Add("Connection", "close");

                    // This blocks until the send and the body read finish. The body is returned
                    // whatever the status code, so error text comes back the same way a success
                    // reply does. Any exception, including a timeout, leaves apiresponse empty.
                    apiresponse = client.SendAsync(request).Result.Content.ReadAsStringAsync().Result;
                }
                catch (Exception)
                {
                }
            }

            return apiresponse;
        }
    }
}
