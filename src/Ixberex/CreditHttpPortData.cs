/*
 * Answer shapes that LitJson fills from the credit server's JSON, so field names and types must
 * match the JSON keys exactly. Each call has a nested class holding its DataReceive, which adds a
 * typed data field to the shared code and msg. Where data is an object or a list, the call also
 * has SubData or Mission classes. Mission_Submit_Multi reuses Mission_Submit.SubData, so the two
 * calls share one answer shape.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// The credit server's answers: {code, msg, data}, code 0 = ok.
    /// </summary>
    public class CreditHttpPortData
    {
        public class Receive
        {
            /// <summary>
            /// code and msg are declared once here and inherited by every DataReceive and by
            /// UserDataReceive.
            /// </summary>
            public int code;
            public string msg;
        }

        public class UserData
        {
            public string id;
            public int current_coin;
        }

        public class UserDataReceive : Receive
        {
            /// <summary>
            /// This is the answer to each user call shown: guest and social registration, social
            /// binding and user info.
            /// </summary>
            public UserData data;
        }

        public class Record
        {
            public string id;
            public string mission_id;
            public int bonus;
        }

        public class Health_Check
        {
            public class DataReceive : Receive
            {
                /// <summary>
                /// The health answer's data is a plain string, not an object.
                /// </summary>
                public string data;
            }
        }

        public class Get_Mission_Info
        {
            public class Mission
            {
                public string id;
                public string name;
                public string limit_type;
                /// <summary>
                /// bonus is long here, while every other coin field is int, so only this one holds
                /// a JSON value above int range.
                /// </summary>
                public long bonus;
            }

            public class DataReceive : Receive
            {
                /// <summary>
                /// data is a list here, unlike the object-shaped answers, so an answer without a
                /// data key leaves it null rather than empty.
                /// </summary>
                public List<Mission> data;
            }
        }

        public class Mission_Submit
        {
            public class SubData
            {
                public int current_coin;
                public int coin_delta;
                public Record record;
            }

            public class DataReceive : Receive
            {
                public SubData data;
            }
        }

        public class Mission_Submit_Multi
        {
            public class DataReceive : Receive
            {
                public Mission_Submit.SubData data;
            }
        }

        public class Mission_Query
        {
            public class SubData
            {
                public int total;
                public List<Record> records;
            }

            public class DataReceive : Receive
            {
                public SubData data;
            }
        }

        public class Withdraw_Request
        {
            public class SubData
            {
                public int current_coin;
            }

            public class DataReceive : Receive
            {
                public SubData data;
            }
        }

        public class Get_Withdraw_Info
        {
            /// <summary>A withdraw mission; no field of it is read here.</summary>
            public class Mission
            {
            }

            public class SubData
            {
                public float today_exchange_rate;
                public List<Mission> missions;
            }

            public class DataReceive : Receive
            {
                public SubData data;
            }
        }

        public class Bind_Invitation
        {
            public class SubData
            {
                public int current_coin;
                public int award;
            }

            public class DataReceive : Receive
            {
                public SubData data;
            }
        }

        public class Get_Invitation_Record
        {
            public class SubData
            {
                public int total;
            }

            public class DataReceive : Receive
            {
                public SubData data;
            }
        }
    }
}
