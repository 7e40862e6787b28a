// Stand-in for the PubNub messaging service and its client (PubNubMessaging.Core). No server is
// reached: a broker shared by every client in this process delivers each published message to the
// subscribers of its channel on this machine, and keeps the channels' history, presence (the
// subscribers' session ids) and channel groups. Callbacks run before the call returns (a channel
// group's listing excepted, which replies on a thread of its own), and the replies are JSON text in
// the forms the callers read.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PubNubMessaging.Core
{
    public class PubnubClientError
    {
        public PubnubClientError(int statusCode, string message, string channel)
        {
            StatusCode = statusCode;
            Message = message;
            Channel = channel;
        }

        public int StatusCode { get; }
        public string Message { get; }
        public string Channel { get; }
    }

    public class Pubnub
    {
        static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        static readonly object gate = new object();
        static readonly List<Subscription> subscriptions = new List<Subscription>();
        static readonly Dictionary<string, List<KeyValuePair<long, JToken>>> history = new Dictionary<string, List<KeyValuePair<long, JToken>>>();
        static readonly Dictionary<string, List<string>> groups = new Dictionary<string, List<string>>();
        static long lastTimeToken;

        sealed class Subscription
        {
            public Pubnub Client;
            public string Channel;
            public bool Presence;
            public Action<string> Deliver;
        }

        readonly string publishKey;
        readonly string subscribeKey;

        public Pubnub(string publishKey, string subscribeKey)
        {
            this.publishKey = publishKey;
            this.subscribeKey = subscribeKey;
            SessionUUID = Guid.NewGuid().ToString();
            EnableJsonEncodingForPublish = true;
        }

        public string SessionUUID { get; set; }
        public bool EnableResumeOnReconnect { get; set; }
        public bool EnableJsonEncodingForPublish { get; set; }

        /// <summary>Timetokens count 100 ns steps since 1970-01-01 UTC.</summary>
        public static DateTime TranslatePubnubUnixNanoSecondsToDateTime(long unixNanoSecondTime)
        {
            return Epoch.AddTicks(unixNanoSecondTime).ToLocalTime();
        }

        public static long TranslateDateTimeToPubnubUnixNanoSeconds(DateTime dotNetUTCDateTime)
        {
            return (dotNetUTCDateTime.ToUniversalTime() - Epoch).Ticks;
        }

        // Channels of one key set are apart from those of another.
        string Key(string name) { return subscribeKey + "/" + name; }

        static long NextTimeToken()
        {
            long now = TranslateDateTimeToPubnubUnixNanoSeconds(DateTime.UtcNow);
            lastTimeToken = Math.Max(now, lastTimeToken + 1);
            return lastTimeToken;
        }

        static void Reply<T>(Action<T> callback, object reply)
        {
            if (callback == null) return;
            string json = reply as string ?? JsonConvert.SerializeObject(reply);
            callback(typeof(T) == typeof(string) ? (T)(object)json : JsonConvert.DeserializeObject<T>(json));
        }

        static string[] Names(string channel)
        {
            return channel.Split(',').Select(c => c.Trim()).Where(c => c.Length > 0).ToArray();
        }

        public bool Subscribe<T>(string channel, Action<T> userCallback, Action<T> connectCallback, Action<PubnubClientError> errorCallback)
        {
            return Join(channel, false, userCallback, connectCallback, errorCallback);
        }

        public bool Presence<T>(string channel, Action<T> userCallback, Action<T> connectCallback, Action<PubnubClientError> errorCallback)
        {
            return Join(channel, true, userCallback, connectCallback, errorCallback);
        }

        bool Join<T>(string channel, bool presence, Action<T> userCallback, Action<T> connectCallback, Action<PubnubClientError> errorCallback)
        {
            string[] names = Names(channel ?? "");
            if (names.Length == 0)
            {
                errorCallback?.Invoke(new PubnubClientError(400, "Missing channel", channel));
                return false;
            }
            foreach (string name in names)
            {
                lock (gate)
                {
                    subscriptions.RemoveAll(s => s.Client == this && s.Channel == Key(name) && s.Presence == presence);
                    subscriptions.Add(new Subscription { Client = this, Channel = Key(name), Presence = presence, Deliver = json => Reply(userCallback, json) });
                }
                Reply(connectCallback, new object[] { 1, presence ? "Presence Connected" : "Connected", presence ? name + "-pnpres" : name });
                if (!presence) AnnouncePresence(name, "join");
            }
            return true;
        }

        public bool Unsubscribe<T>(string channel, Action<T> userCallback, Action<T> connectCallback, Action<T> disconnectCallback, Action<PubnubClientError> errorCallback)
        {
            foreach (string name in Names(channel ?? ""))
            {
                int removed;
                lock (gate) removed = subscriptions.RemoveAll(s => s.Client == this && s.Channel == Key(name) && !s.Presence);
                if (removed > 0)
                {
                    Reply(disconnectCallback, new object[] { 1, "Unsubscribed from " + name, name });
                    AnnouncePresence(name, "leave");
                }
                else
                {
                    Reply(disconnectCallback, new object[] { 0, name + " is not subscribed", name });
                }
            }
            return true;
        }

        /// <summary>Every call has had its reply before it returned, so nothing is left to end.</summary>
        public void EndPendingRequests()
        {
        }

        void AnnouncePresence(string name, string action)
        {
            List<Subscription> listeners;
            int occupancy;
            lock (gate)
            {
                listeners = subscriptions.Where(s => s.Presence && s.Channel == Key(name)).ToList();
                occupancy = subscriptions.Count(s => !s.Presence && s.Channel == Key(name));
            }
            long token = NextTimeToken();
            string json = JsonConvert.SerializeObject(new object[]
            {
                new { action, timestamp = (int)(token / 10000000), uuid = SessionUUID, occupancy },
                token.ToString(),
                name
            });
            foreach (Subscription s in listeners) s.Deliver(json);
        }

        /// <summary>
        /// With EnableJsonEncodingForPublish off the message must already be JSON text. Every
        /// subscriber of the channel gets [message, timetoken, channel]; the publisher gets
        /// [1, "Sent", timetoken].
        /// </summary>
        public bool Publish<T>(string channel, object message, bool storeInHistory, Action<T> userCallback, Action<PubnubClientError> errorCallback)
        {
            JToken body;
            try
            {
                body = EnableJsonEncodingForPublish || !(message is string) ? JToken.FromObject(message) : JToken.Parse((string)message);
            }
            catch (Exception e)
            {
                errorCallback?.Invoke(new PubnubClientError(400, "Invalid JSON: " + e.Message, channel));
                return false;
            }
            if (string.IsNullOrEmpty(channel) || string.IsNullOrEmpty(publishKey))
            {
                errorCallback?.Invoke(new PubnubClientError(400, "Missing channel or publish key", channel));
                return false;
            }

            List<Subscription> receivers;
            long token;
            lock (gate)
            {
                token = NextTimeToken();
                if (storeInHistory)
                {
                    if (!history.TryGetValue(Key(channel), out var list)) history[Key(channel)] = list = new List<KeyValuePair<long, JToken>>();
                    list.Add(new KeyValuePair<long, JToken>(token, body));
                }
                receivers = subscriptions.Where(s => !s.Presence && s.Channel == Key(channel)).ToList();
            }
            string delivery = JsonConvert.SerializeObject(new object[] { body, token.ToString(), channel });
            foreach (Subscription s in receivers) s.Deliver(delivery);
            Reply(userCallback, new object[] { 1, "Sent", token.ToString() });
            return true;
        }

        /// <summary>Reply: [[messages...], first timetoken, last timetoken], oldest first.</summary>
        public bool DetailedHistory<T>(string channel, int count, bool reverse, Action<T> userCallback, Action<PubnubClientError> errorCallback)
        {
            List<KeyValuePair<long, JToken>> items = Stored(channel);
            // reverse reads from the oldest message on; otherwise the newest ones are given.
            items = reverse ? items.Take(count).ToList() : items.Skip(Math.Max(0, items.Count - count)).ToList();
            ReplyHistory(items, false, userCallback);
            return true;
        }

        /// <summary>Messages after start; with includeToken each is {message, timetoken}.</summary>
        public bool DetailedHistory<T>(string channel, long start, Action<T> userCallback, Action<PubnubClientError> errorCallback, bool reverse, bool includeToken)
        {
            // This overload never reads reverse: it always gives up to 100 messages newer than
            // start, oldest first. The service's client uses reverse to choose which way it reads.
            List<KeyValuePair<long, JToken>> items = Stored(channel).Where(i => i.Key > start).Take(100).ToList();
            ReplyHistory(items, includeToken, userCallback);
            return true;
        }

        List<KeyValuePair<long, JToken>> Stored(string channel)
        {
            lock (gate) return history.TryGetValue(Key(channel), out var list) ? list.ToList() : new List<KeyValuePair<long, JToken>>();
        }

        static void ReplyHistory<T>(List<KeyValuePair<long, JToken>> items, bool includeToken, Action<T> userCallback)
        {
            var messages = items.Select(i => includeToken ? (object)new JObject { ["message"] = i.Value, ["timetoken"] = i.Key } : i.Value).ToList();
            long first = items.Count > 0 ? items[0].Key : 0;
            long last = items.Count > 0 ? items[items.Count - 1].Key : 0;
            Reply(userCallback, new object[] { messages, first, last });
        }

        public bool HereNow<T>(string channel, Action<T> userCallback, Action<PubnubClientError> errorCallback)
        {
            List<string> uuids;
            lock (gate) uuids = subscriptions.Where(s => !s.Presence && s.Channel == Key(channel)).Select(s => s.Client.SessionUUID).Distinct().ToList();
            Reply(userCallback, new { status = 200, message = "OK", service = "Presence", uuids, occupancy = uuids.Count });
            return true;
        }

        public bool AddChannelsToChannelGroup<T>(string[] channels, string group, Action<T> userCallback, Action<PubnubClientError> errorCallback)
        {
            if (string.IsNullOrEmpty(group) || channels == null || channels.Length == 0)
            {
                errorCallback?.Invoke(new PubnubClientError(400, "Missing channel or group", group));
                return false;
            }
            lock (gate)
            {
                if (!groups.TryGetValue(Key(group), out var list)) groups[Key(group)] = list = new List<string>();
                foreach (string c in channels) if (!list.Contains(c)) list.Add(c);
            }
            Reply(userCallback, new { status = 200, message = "OK", service = "channel-registry", error = false });
            return true;
        }

        public bool RemoveChannelsFromChannelGroup<T>(string[] channels, string group, Action<T> userCallback, Action<PubnubClientError> errorCallback)
        {
            lock (gate)
            {
                if (groups.TryGetValue(Key(group ?? ""), out var list))
                {
                    list.RemoveAll(c => channels.Contains(c));
                    if (list.Count == 0) groups.Remove(Key(group));
                }
            }
            Reply(userCallback, new { status = 200, message = "OK", service = "channel-registry", error = false });
            return true;
        }

        /// <summary>
        /// A group that holds no channel does not exist, and its reply has no payload. The reply
        /// comes on a thread of its own, as the service's client gives its replies.
        /// </summary>
        public bool GetChannelsForChannelGroup<T>(string group, Action<T> userCallback, Action<PubnubClientError> errorCallback)
        {
            List<string> list;
            lock (gate) list = groups.TryGetValue(Key(group ?? ""), out var l) ? l.ToList() : null;
            new System.Threading.Thread(() =>
            {
                if (list == null)
                    Reply(userCallback, new { status = 200, service = "channel-registry", error = false });
                else
                    Reply(userCallback, new { status = 200, payload = new { channels = list, group }, service = "channel-registry", error = false });
            }) { IsBackground = true }.Start();
            return true;
        }
    }
}
