using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using NordeRix.LoggingUtility;

namespace NordeRix.DataAnalytics.GoogleAnalytics
{
    /// <summary>
    /// Queues command events for the GA4 measurement protocol. SendEvents posts them only to the
    /// endpoint the NORDERIX_GA4_ENDPOINT setting names; without one they are dropped unsent.
    /// </summary>
    public static class Ga4Helper
    {
        public static string Endpoint = Environment.GetEnvironmentVariable("NORDERIX_GA4_ENDPOINT");

        private static readonly List<object> Events = new List<object>();
        private static string _clientId;
        private static string _measurementId;
        private static string _apiSecret;
        private static Dictionary<string, object> _userProperties = new Dictionary<string, object>();

        public static void InitializeGA4Tracking(string clientId, string measurementId, string apiSecret, string productVersion, string productName, string productVersionFamilyPackage)
        {
            _clientId = clientId;
            _measurementId = measurementId;
            _apiSecret = apiSecret;
            _userProperties = new Dictionary<string, object>
            {
                { "product_version", new { value = productVersion } },
                { "product_name", new { value = productName } },
                { "package_version", new { value = productVersionFamilyPackage } },
            };
        }

        public static void SendCommandEventToGa(string command, string result, string parameter)
        {
            Events.Add(new { name = "command", @params = new { command, result, parameter } });
        }

        public static void SendEvents()
        {
            List<object> events = new List<object>(Events);
            Events.Clear();
            if (events.Count == 0 || string.IsNullOrEmpty(Endpoint))
            {
                return;
            }
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    client.UploadString(Endpoint + "?measurement_id=" + Uri.EscapeDataString(_measurementId ?? "") + "&api_secret=" + Uri.EscapeDataString(_apiSecret ?? ""),
                        JsonConvert.SerializeObject(new { client_id = _clientId, user_properties = _userProperties, events }));
                }
            }
            catch (Exception e)
            {
                FileLogigng.WriteLine("Sending the analytics events failed:", e, FileLogigng.LogLevel.Warning);
            }
        }
    }
}
