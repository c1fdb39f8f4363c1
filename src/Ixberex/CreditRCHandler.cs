/*
 * Shared base for the remote-config handlers. It defines the JSON reply shape that each subclass
 * parses, and provides a no-op virtual Init that each subclass calls before starting its fetch.
 */
using LitJson;
using Proyecto26;

namespace Ixberex
{
    public class CreditRCHandler
    {
        public class RemoteConfData
        {
            public string app { get; set; }
            public string k { get; set; }
            public string ns { get; set; }
            /// <summary>
            /// Holds the configured value as a string; each subclass parses it in its own format,
            /// such as JSON or a "|"-separated list.
            /// </summary>
            public string v { get; set; }
        }

        public class RemoteConfResponse
        {
            public RemoteConfData data { get; set; }
            public string msg { get; set; }
            /// <summary>
            /// The handlers read data only when this is true.
            /// </summary>
            public bool success { get; set; }
        }

        public virtual void Init(string channelId) { }
    }
}
