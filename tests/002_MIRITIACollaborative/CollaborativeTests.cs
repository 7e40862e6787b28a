/*
 * Tests PubNubManager, the collaborative messaging layer, with xUnit facts. Each fact builds
 * managers with Initialization, usually subscribes them through Join, and then checks what they
 * report through their events, presence listing and channel-group calls. Survey points travel as
 * the JSON of a Collaborative_TopoPoint and arrive through OnReceiveTopoPoint. Chat goes out
 * through SendMessage and arrives through OnReceiveMessage. Channel and group names come from
 * NewChannel, so one fact's traffic is never seen by another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIRITIA.Collaborative;
using Newtonsoft.Json;
using Xunit;

namespace Surveying.Tests.Collaborative
{
    public class CollaborativeTests
    {
        // The stand-in's broker is shared by the process: each test has channels of its own.
        static string NewChannel() => "site_" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Initialization runs before Subscribe. The assert fails the test at once when the first
        /// subscription is refused, so no later check runs on a manager that is not listening.
        /// </summary>
        static PubNubManager Join(string user, string code, string channel)
        {
            var manager = new PubNubManager();
            manager.Initialization(user, code);
            Assert.True(manager.Subscribe(channel));
            return manager;
        }

        [Fact]
        public void PointMessageReachesTheOtherUserWithItsFields()
        {
            string channel = NewChannel();
            PubNubManager ana = Join("ana", "A1", channel), bob = Join("bob", "B2", channel);
            var got = new List<Collaborative_TopoPoint>();
            // Both handlers add to one list, so the Single below shows two things at once: ana's
            // own point did not come back to her, and bob received it exactly once.
            ana.OnReceiveTopoPoint += (p, t) => got.Add(p);
            bob.OnReceiveTopoPoint += (p, t) => got.Add(p);

            var sent = new Collaborative_TopoPoint { UserID = ana.UserID, UserCode = ana.UserCode, Name = "P5", Code = "FENCE", Descr = "corner", X = 1000.25, Y = 2000.5, Z = 12.75, Lat = 0.7853, Lon = 0.2094, Height = 310.5, GPSData = true };
            Assert.True(ana.Publish(channel, JsonConvert.SerializeObject(sent)));

            // The sender's own point is dropped; the other user reads every field back.
            Collaborative_TopoPoint p = Assert.Single(got);
            // Comparing the serialised JSON checks every property in one step, including the
            // doubles and the GPSData flag, without relying on an Equals for the type.
            Assert.Equal(JsonConvert.SerializeObject(sent), JsonConvert.SerializeObject(p));
        }

        [Fact]
        public void ChatMessagesAreRaisedForEveryoneIncludingTheSender()
        {
            string channel = NewChannel();
            PubNubManager ana = Join("ana", "A1", channel), bob = Join("bob", "B2", channel);
            var got = new List<string>();
            ana.OnReceiveMessage += (m, t) => got.Add("ana:" + m.UserID + ":" + m.Message);
            bob.OnReceiveMessage += (m, t) => got.Add("bob:" + m.UserID + ":" + m.Message);

            Assert.True(ana.SendMessage(channel, "stake P5"));

            // Sorting removes any dependence on which subscriber's handler runs first. Each entry
            // records the receiver, the sender's UserID and the text, so the sender also hears her
            // own chat.
            got.Sort();
            Assert.Equal(new[] { "ana:ana:stake P5", "bob:ana:stake P5" }, got);
        }

        [Fact]
        public void ChannelsFollowSubscribeAndUnsubscribe()
        {
            string channel = NewChannel();
            PubNubManager ana = Join("ana", "A1", channel);
            Assert.True(ana.Connected);
            // A second Subscribe to a channel already joined returns false, and Channels still
            // holds that channel only once.
            Assert.False(ana.Subscribe(channel));
            Assert.Equal(new[] { channel }, ana.Channels);

            ana.Unsubscribe();

            Assert.False(ana.Connected);
        }

        [Fact]
        public void HereNowListsUsersWhoseIdentityHasACode()
        {
            string channel = NewChannel();
            // Identities are written as user$code. HereNow splits them into UserID and UserCode,
            // and the guest, whose identity has no code, is left out of the expected list.
            Join("ana$A1", "A1", channel);
            Join("guest", "", channel);
            PubNubManager bob = Join("bob$B2", "B2", channel);

            var users = bob.HereNow(channel).ConvertAll(u => u.UserID + "/" + u.UserCode);

            users.Sort();
            Assert.Equal(new[] { "ana/A1", "bob/B2" }, users);
        }

        [Fact]
        public void ChannelGroupExistsOnceAChannelIsAddedToIt_AndListsAllItsChannels()
        {
            var manager = new PubNubManager();
            manager.Initialization("ana", "A1");
            string group = NewChannel();
            // A thousand channels go in as one comma-separated string, which makes the listing
            // long enough for a partly filled list to show up in the counts below.
            string[] channels = Enumerable.Range(0, 1000).Select(i => "survey" + i).ToArray();

            Assert.False(manager.ChannelGroupExists(group));
            Assert.True(manager.AddChannelToGroup(group, string.Join(",", channels)));
            Assert.True(manager.ChannelGroupExists(group));
            // The listing replies on a thread of its own: each list must be whole when handed back.
            List<string> listed = null;
            // Each of the twenty calls must return the full count. The last list is then compared
            // in order, so the channels come back in the order they were added.
            for (int i = 0; i < 20; i++)
                Assert.Equal(channels.Length, (listed = manager.GetChannelsForChannelGroup(group)).Count);
            Assert.Equal(channels, listed);
        }

        [Fact]
        public void ChannelNamesRefuseSeparatorsAndLengthOver92()
        {
            var manager = new PubNubManager();
            // Letters, digits, an underscore and a hyphen are accepted and a dot is refused. 93
            // characters is one past the 92 named in the test.
            Assert.True(manager.IsValidName("site_A-01"));
            Assert.False(manager.IsValidName("site.A"));
            Assert.False(manager.IsValidName(new string('x', 93)));
        }
    }
}
