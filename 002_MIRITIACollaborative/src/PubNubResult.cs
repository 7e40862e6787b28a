using System.Collections.Generic;

namespace MIRITIA.Collaborative
{
    /// <summary>
    /// publish 후 call된 PubNubMessageCallback 객체
    /// </summary>
    public class PubNubMessageCallback
    {
        //Status 0이면 성공
        public int status { get; set; }
        /// <summary>
        /// Property names are lowercase to match the keys in the service's JSON reply.
        /// </summary>
        public string message { get; set; }
        public string service { get; set; }
        public bool error { get; set; }
    }

    /// <summary>
    /// 인입자 채널 메시지 응답 객체
    /// </summary>
    public class PubNubPresence
    {
        //채널에 접속하는 경우 join, 채널에서 빠져나가는 경우 leave
        public string action { get; set; }
        /// <summary>
        /// Action is "join" or "leave". Occupancy is the number of users in the channel.
        /// </summary>
        public int timestamp { get; set; }
        public string uuid { get; set; }
        public int occupancy { get; set; }
    }

    /// <summary>
    /// 지정한 채널에 현재 연결중인 사용자 목록을 확인 응답 객체
    /// </summary>
    public class PubNubHereNow
    {
        //일반적으로 Status는 동작되지 않음
        public int status { get; set; }
        public string message { get; set; }
        public string service { get; set; }
        /// <summary>
        /// Each entry is a session identity. HereNow expects it in the form name$code.
        /// </summary>
        public List<string> uuids { get; set; }
        public int occupancy { get; set; }
    }

    /// <summary>
    /// Payload 중 channel 목록 객체
    /// </summary>
    public class PubNubListChannels
    {
        /// <summary>
        /// The channel list of a group. It can be null, which callers check for.
        /// </summary>
        public List<string> channels { get; set; }
        public string group { get; set; }
    }

    /// <summary>
    /// 지정한 채널 그룹에 등록된 채널 목록 확인 응답 객체
    /// </summary>
    public class PubNubListChannelsGroup
    {
        public int status { get; set; }
        /// <summary>
        /// A non-null payload is what ChannelGroupExists treats as the group being present.
        /// </summary>
        public PubNubListChannels payload { get; set; }
        public string service { get; set; }
        public bool error { get; set; }
    }

    /// <summary>
    /// namespace, groups 목록을 포함하는 payload 객체
    /// </summary>
    public class PubNubListGroupItem
    {
        public string Namespace { get; set; }
        /// <summary>
        /// Lists the groups under a namespace. The Namespace property is capitalised, unlike the
        /// other properties.
        /// </summary>
        public List<string> groups { get; set; }
    }

    /// <summary>
    /// 모든 채널 그룹 목록 확인 응답 객체
    /// </summary>
    public class PubNubListGroups
    {
        public int status { get; set; }
        public PubNubListGroupItem payload { get; set; }
        public string service { get; set; }
        public bool error { get; set; }
    }
}
