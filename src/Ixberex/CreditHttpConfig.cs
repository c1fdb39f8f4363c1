using System;

namespace Ixberex
{
    public static class CreditHttpConfig
    {
        public const string wxAppid = "wx_app_id";

        /// <summary>The credit server, from the setting CREDIT_SERVER_URL.</summary>
        public static string serverUrl = Environment.GetEnvironmentVariable("CREDIT_SERVER_URL") ?? "";

        /// <summary>Seconds a request may take.</summary>
        public static int timeout = 10;
    }
}
