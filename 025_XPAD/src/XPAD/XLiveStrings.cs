using System;

namespace XPAD
{
    /// <summary>
    /// The strings of the X-Live dialog's language form: read by place, or by the names that its
    /// setup page reads them under, each name standing for the line at its place in Keys (an empty
    /// string when the language file has no such line).
    /// </summary>
    internal class XLiveStrings
    {
        static readonly string[] Keys =
        {
            "Client_Group", "Client_Group_Alias", "Group_Password", "Client_Alias", "User_Password", "XLiveFile",
            "no_files_pending", "msg_group_invalid", "msg_grp_pass", "msg_grp_pass_error", "msg_client_alias",
            "msg_user_pass", "doing_subscribe", "doing_subscribe_detail", "error_title", "password_is_wrong",
            "impossible_to_connect_X-Live", "verify_internet"
        };

        readonly string[] strings;

        XLiveStrings(string[] strings)
        {
            this.strings = strings ?? new string[0];
        }

        public static implicit operator XLiveStrings(string[] strings)
        {
            return new XLiveStrings(strings);
        }

        public string this[int index]
        {
            get { return strings[index]; }
        }

        public string this[string key]
        {
            get
            {
                int index = Array.IndexOf(Keys, key);
                return index >= 0 && index < strings.Length ? strings[index] : "";
            }
        }
    }
}
