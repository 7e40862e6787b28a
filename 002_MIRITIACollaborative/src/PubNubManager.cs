/*
 * Connects the collaborative messaging contract of CollaborativeManager to a single PubNub client,
 * created by either Initialization overload; while that client is null, most overrides fall back
 * to the base implementation or return false, an empty value or nothing. Most calls that must
 * return a result register success and error delegates, then spin on a local bWait flag until one
 * of them clears it, turning PubNub's asynchronous callbacks into blocking return values. Incoming
 * payloads go through ReturnMsgCallback, which splits off the payload and its timetoken, and then
 * ParseMessage, which routes by MsgID to DoReceiveMessage, DoReceiveTopoPoint or
 * DoReceiveUserPosition. Subscribe and the connect and disconnect callbacks keep the inherited
 * Channels list in step with server confirmations, and every error delegate feeds
 * ErrorMsgCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Widget;
using PubNubMessaging.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MIRITIA.Cloud;

namespace MIRITIA.Collaborative
{
    public class PubNubManager : CollaborativeManager
    {
        #region 상수 선언부
        /// <summary>
        /// Both Initialization overloads pass this key and the subscribe key below straight into
        /// the Pubnub constructor.
        /// </summary>
        private const string PublishKey = "<PUBNUB_PUBLISH_KEY>";
        private const string SubscribeKey = "<PUBNUB_SUBSCRIBE_KEY>";
        #endregion

        #region 멤버 변수 선언부
        // 발행자 인스턴스
        private Pubnub m_PubNub;
        #endregion
                
        #region 생성자, 소멸자
        // 생성자
        public PubNubManager()
        {
            // With the client null, every member that checks m_PubNub takes its fallback branch
            // until Initialization runs.
            m_PubNub = null;
        }
        #endregion

        #region 프로퍼티 선언부
        /// <summary>
        /// 사용자 ID를 설정 또는 가져옴
        /// </summary>
        public override string UserID
        {
            // Until a client exists the getter returns the empty string, even if m_Settings
            // already holds an ID.
            get
            {
                if(m_PubNub != null)
                {
                    return m_Settings.UserID;
                }
                else
                {
                    return "";
                }
            }
            // Before initialization the assignment is dropped; afterwards SessionUUID is
            // reassigned even when the ID is unchanged, so the client's session identity follows
            // m_Settings.UserID.
            set
            {
                if(m_PubNub != null)
                {
                    if(m_Settings.UserID != value)
                    {
                        m_Settings.UserID = value;
                    }

                    m_PubNub.SessionUUID = m_Settings.UserID;
                }
            }
        }
        #endregion

        #region Collaborative체계 초기화
        /// <summary>
        /// Collaborative체계 초기화
        /// </summary>
        public override void Initialization()
        {
            // The null check turns repeated calls into no-ops, so the first call wins; this
            // overload leaves m_Settings and SessionUUID as they are.
            if (m_PubNub == null)
            {
                //Collaborative객체 생성
                m_PubNub = new Pubnub(PublishKey, SubscribeKey);
                // UploadFileAndShare turns this flag off around a cloud upload and then sets it
                // back to true.
                m_PubNub.EnableResumeOnReconnect = true;
            }
        }

        /// <summary>
        /// Collaborative체계 초기화
        /// </summary>
        /// <param name="user_name">사용자 이름</param>
        /// <param name="user_code">사용자 코드</param>
        public override void Initialization(string user_name, string user_code)
        {
            // Only the first call stores the name and code; later calls with other credentials are
            // ignored, and the UserID setter is the way to change the ID afterwards.
            if (m_PubNub == null)
            {
                //설정 정보
                m_Settings.UserID = user_name;
                m_Settings.UserCode = user_code;

                //Collaborative객체 생성
                m_PubNub = new Pubnub(PublishKey, SubscribeKey);
                // The session identity is set to the same value that the UserID getter will
                // report.
                m_PubNub.SessionUUID = user_name;
                m_PubNub.EnableResumeOnReconnect = true;
            }
        }

        /// <summary>
        /// Unsubscribes through the library directly, not through the blocking Unsubscribe
        /// overload, so Dispose does not wait for disconnect confirmations before
        /// EndPendingRequests.
        /// </summary>
        public override void Dispose()
        {
            if (m_PubNub != null)
            {
                int nLen = Channels.Count;
                string chann = "";
                for (int i = nLen - 1; i >= 0; i--)
                {
                    // DisconnectStatusMsgCallback can remove entries from Channels while this loop
                    // runs, so each index is checked against the current count before it is read.
                    if (i >= 0 && i < Channels.Count)
                    {
                        chann = Channels[i];
                        m_PubNub.Unsubscribe<string>(chann, ReturnMsgCallback, ConnectStatusMsgCallback, DisconnectStatusMsgCallback, ErrorMsgCallback);
                    }
                }
                m_PubNub.EndPendingRequests();
            }
        }
        #endregion

        #region 채널 가입
        /// <summary>
        /// 채널 가입
        /// </summary>
        /// <param name="channel">채널명</param>
        /// <returns></returns>
        public override bool Subscribe(string channel)
        {
            // An uninitialized manager reports failure without contacting the server.
            if(m_PubNub != null)
            {
                bool bResult = false;
                // A channel already in Channels is not requested again, and bResult stays false;
                // for example, a second Subscribe("room") returns false.
                if (Channels.IndexOf(channel) < 0)
                {
                    bool bWait = true;

                    // Whichever delegate runs first releases the wait below. If the message
                    // delegate runs before the connect delegate, bResult is still false when the
                    // method returns.
                    m_PubNub.Subscribe<string>(channel,
                        delegate(string result)
                        {
                            try
                            {
                                // Handle new messages stored in the subscribed Channel.
                                ReturnMsgCallback(result);
                                bWait = false;
                            }
                            catch
                            {
                                bWait = false;
                            }
                        }, delegate(string ConnectResult)
                        {
                            // Executed each time a subscribe channel successfully connects.
                            List<object> lstResult = JsonConvert.DeserializeObject<List<object>>(ConnectResult);
                            if (lstResult != null)
                            {
                                if (lstResult.Count >= 3)
                                {
                                    // Json.NET reads JSON integers into object slots as Int64, so
                                    // the unboxing cast matches; an array such as [1, x, "room"]
                                    // marks "room" as subscribed.
                                    if((System.Int64)lstResult[0] == 1)
                                    {
                                        // 인자1
                                        // 0 : Not Subscribed, 
                                        // 1 : Subscribed

                                        // 인자2
                                        // *** 인자3(채널명) 유무에 따라 서로 다름

                                        // 인자3
                                        // 항상 채널명

                                        bResult = true; //채널 추가 성공
                                        // Subscribe records the channel here with its own
                                        // delegate; ConnectStatusMsgCallback does the same job for
                                        // the Unsubscribe path.
                                        Channels.Add((string)lstResult[2]);
                                        DoConnected();
                                    }
                                }
                            }
                            // The wait is released even for a status other than 1 or an array
                            // shorter than three elements, and the method then returns false.
                            bWait = false;
                        }, delegate(PubnubClientError err)
                        {
                            // Executed when an error occurs connecting to the channel.
                            bWait = false;
                            // The flag is cleared before the error is reported, so the blocked
                            // caller resumes whatever ErrorMsgCallback raises.
                            ErrorMsgCallback(err);
                        });

                    while (bWait);
                }
                return bResult;
            }
            else return false;
        }

        /// <summary>
        /// Each Unsubscribe call blocks until a callback answers, and a confirmed disconnect
        /// removes that channel from Channels. Walking from the end keeps the indices not yet
        /// visited valid, and the bounds check covers entries removed in other ways.
        /// </summary>
        public override void Unsubscribe()
        {
            if(m_PubNub != null)
            {
                int nLen = Channels.Count;
                string chann = "";
                for (int i = nLen - 1; i >= 0; i--)
                {
                    if (i >= 0 && i < Channels.Count)
                    {
                        chann = Channels[i];

                        Unsubscribe(chann);
                    }
                }
            }
        }

        /// <summary>
        /// Empty names are skipped; channel must not be null, because its Length is read first.
        /// </summary>
        public override void Unsubscribe(string channel)
        {
            if(m_PubNub != null && channel.Length > 0)
            {
                bool bWait = true;

                m_PubNub.Unsubscribe<string>(channel,
                    delegate(string result)
                    {
                        // Messages that arrive during the unsubscribe do not release the wait;
                        // only the connect, disconnect and error delegates do.
                        return;
                    }, delegate(string ConnectResult)
                    {
                        // A connect-status answer also ends the wait, and with status 1
                        // ConnectStatusMsgCallback puts the channel into Channels.
                        ConnectStatusMsgCallback(ConnectResult);
                        bWait = false;
                    }, delegate(string DisconnectResult)
                    {
                        // Executed each time a channel is successfully unsubscribed.
                        DisconnectStatusMsgCallback(DisconnectResult);
                        // The wait is released whatever the status; only status 1 removes the
                        // channel and raises DoDisconnected.
                        bWait = false;
                    }, delegate(PubnubClientError err)
                    {
                        // Executed when an error occurs unsubscribing from the channel.
                        bWait = false;
                        ErrorMsgCallback(err);
                    });

                while (bWait);
            }
        }
        #endregion

        #region 인입자 채널 가입
        private void PresenceSubscribe(string channel)
        {
            if(m_PubNub != null)
            {
                //Pubnub.Presence 함수는 현재 미사용 해결불가 버그있음
                m_PubNub.Presence<string>(channel,
                                    PresenceMsgCallBack,
                                    PresenceConnectStatusMsgCallback,
                                    ErrorMsgCallback);
            }
        }
        #endregion

        #region 메시지 발행
        /// <summary>
        /// 메시지 발행
        /// </summary>
        /// <param name="channel">채널명</param>
        /// <param name="message">보내고자하는 메시지</param>
        public override bool Publish(string channel, string message)
        {
            if(m_PubNub != null)
            {
                // The client keeps this flag between calls, so each publish path in this class
                // sets it before publishing; the message strings are already JSON text.
                m_PubNub.EnableJsonEncodingForPublish = false;
                // Unlike SendMessage, this returns the library call's immediate result without
                // waiting for a callback. ReturnMsgCallback also receives the acknowledgement,
                // which raises no receive event unless it contains MsgID 100, 101 or 102.
                bool bResult = m_PubNub.Publish<string>(channel,
                                            message,
                                            true,
                                            ReturnMsgCallback,
                                            ErrorMsgCallback);
                return bResult;
            }
            else return false;
        }
        #endregion

        #region 채팅 메시지 전송
        public override bool SendMessage(string channel, string message)
        {
            // A plain chat message carries no attachment, an empty link and an empty file name.
            return SendMessage(channel, message, Collaborative_MessageAttachType.None, "", "");
        }

        /// <summary>
        /// 채팅 메시지 전송
        /// </summary>
        /// <param name="channel">채널명</param>
        /// <param name="message">내용</param>
        /// <param name="attachtype">첨부문서 종류 </param>
        /// <param name="link">첨부문서 경로</param>
        /// <param name="attachFileName">첨부파일 이름</param>
        public override bool SendMessage(string channel, string message, Collaborative_MessageAttachType attachtype, string link, string attachFileName)
        {
            if(m_PubNub != null)
            {
                bool bWait = true;
                bool bResult = false;
                //메시지
                Collaborative_TextMessage textMessage = new Collaborative_TextMessage();
                // The ID comes through the UserID property, so it is the m_Settings value once the
                // client exists.
                textMessage.UserID = UserID;
                textMessage.UserCode = UserCode;
                textMessage.Message = message;
                textMessage.Link = link;
                // The enum is stored as its numeric short value in the serialized message.
                textMessage.AttachType = (short)attachtype;
                textMessage.FileName = attachFileName;

                //메시지 객체를 JSON 문자열로 변환
                string strMessage = JsonConvert.SerializeObject(textMessage);

                // strMessage is already serialized by Json.NET, so library-side encoding is
                // switched off.
                m_PubNub.EnableJsonEncodingForPublish = false;
                //메시지 전송 메서드
                m_PubNub.Publish<string>(channel,
                                strMessage,
                                true,
                                delegate (string result)
                                {
                                    // bResult is set and the wait released before
                                    // ReturnMsgCallback parses the acknowledgement, so the caller
                                    // can resume while that parsing is still running.
                                    bResult = true;
                                    bWait = false;
                                    ReturnMsgCallback(result);
                                },
                                delegate (PubnubClientError err)
                                {
                                    bWait = false;
                                    bResult = false;
                                    ErrorMsgCallback(err);
                                });

                while (bWait);

                // True only when the success delegate ran first; an error leaves it false.
                return bResult;
            }
            else return base.SendMessage(channel, message);
        }
        #endregion

        #region 클라우드 파일 업로드하면서  메시지 전송
        /// <summary>
        /// 클라우드 파일 업로드하면서  메시지 전송
        /// </summary>
        /// <param name="activity">Activity</param>
        /// <param name="message">전송 메시지</param>
        /// <param name="cloudType">클라우드 파일 서버 종류</param>
        /// <param name="localFileName">작업폴더에 저장된 파일명(경로 포함)</param>
        /// <param name="remoteFileName">클라우드 서버에 업로드 후의 경로 및 파일명</param>
        /// <param name="attachtype">메시지 첨부문서 종류</param>
        public override bool ShareFileToCloud(Android.App.Activity activity, string message, CloudServerType cloudType
                                                                            , string localFileName, string remoteFileName, Collaborative_MessageAttachType attachtype=Collaborative_MessageAttachType.None)
        {
            // The activity and cloudType arguments are not forwarded; after a successful upload
            // the file is announced on MessageChannel.
            return UploadFileAndShare(localFileName, remoteFileName, message, attachtype);
        }

        //// 클라우드 파일 업로드하면서  메시지 전송
        private bool UploadFileAndShare(string sLocalFileName, string sRemoteFileName, string sMessage, Collaborative_MessageAttachType attachtype)
        {
            try
            {
                // Resume-on-reconnect is off while the blocking upload runs and is set back on as
                // soon as it returns.
                m_PubNub.EnableResumeOnReconnect = false;
                string sAddr = "";
                //클라우드 파일 업로드
                bool bLoadResult = CloudService.UploadFileAndShare(sLocalFileName, sRemoteFileName, out sAddr);
                m_PubNub.EnableResumeOnReconnect = true;
                // A message goes out only after a successful upload that returned an address; the
                // address becomes Link and the remote name becomes FileName. For example, an
                // upload returning true with an empty address yields false and sends nothing.
                if (bLoadResult && sAddr.Length > 0)
                {
                    //파일업로드가 성공했다면 주소를 첨부하여 메시지 전송
                    return this.SendMessage(this.MessageChannel, sMessage, attachtype, sAddr, sRemoteFileName);
                }
                return false;
            }
            catch
            {
                // Any exception from the upload or the send, including the one thrown when the
                // client was never created, becomes false.
                return false;
            }
        }
        #endregion

        #region 사용자 위치를 전송
        /// <summary>
        /// 사용자 위치를 전송
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="userpos">사용자 위치 정보</param>
        public override void SendUserPosition(string channel, Collaborative_UserPos userpos)
        {
            // Positions are published without waiting for a callback and with false as the third
            // argument, where the chat paths pass true; ParseMessage drops echoes of this user's
            // own positions.
            if(m_PubNub != null)
            {
                //메시지
                string strMessage = JsonConvert.SerializeObject(userpos);

                m_PubNub.EnableJsonEncodingForPublish = false;
                //사용자 위치 정보 전송
                m_PubNub.Publish<string>(channel,
                                strMessage,
                                false,
                                ReturnMsgCallback,
                                ErrorMsgCallback);
            }
            else base.SendUserPosition(channel, userpos);
        }
                
        #endregion

        #region 체널 이름 유효 확인
        /// <summary>
        /// 체널 이름 유효 확인
        /// </summary>
        /// <param name="channel">채널이름</param>
        /// <returns>True: 유호</returns>
        public override bool IsValidName(string channel)
        {
            // Valid means at most 92 characters and none of , : . * / \ — for example, "room-1"
            // passes, while "room.1" and any 93-character name fail; a null name throws.
            return (channel.Length <= 92 && 
                    !(channel.Contains(",") || channel.Contains(":") || channel.Contains(".")
                    || channel.Contains("*") || channel.Contains("/") || channel.Contains("\\")));
        }
        #endregion

        #region 채널 그룹 메서드
        /// <summary>
        /// 공용 채널 그룹에 채널 추가
        /// </summary>
        /// <param name="group"></param>
        /// <param name="channel"></param>
        public override bool AddChannelToGroup(string group, string channel)
        {
            // The channel string is split on commas, so "a,b" adds two channels to the group in
            // one request.
            if(m_PubNub != null)
            {
                bool bWait = true;
                bool bResult = false;

                m_PubNub.AddChannelsToChannelGroup<string>(channel.Split(','), group,
                                                    delegate (string result) {
                                                        try
                                                        {
                                                            // The base class's DoAddChannelToGroupMsgCallback
                                                            // decides success from the raw response; if it
                                                            // throws, bResult stays false but the wait is still
                                                            // released.
                                                            bResult = DoAddChannelToGroupMsgCallback(result);
                                                            bWait = false;
                                                        }
                                                        catch
                                                        {
                                                            bWait = false;
                                                        }
                                                    },
                                                    delegate (PubnubClientError err) {
                                                        // PubNub error code and description
                                                        bWait = false;
                                                        ErrorMsgCallback(err);
                                                    });

                while (bWait) ;

                return bResult;
            }
            else return base.AddChannelToGroup(group, channel);
        }

        /// <summary>
        /// Uses the same comma split but does not wait; the response goes to
        /// AddChannelToGroupMsgCallback, the handler the add path uses.
        /// </summary>
        public override void RemoveChannelToGroup(string group, string channel)
        {
            if(m_PubNub != null)
            {
                m_PubNub.RemoveChannelsFromChannelGroup<string>(channel.Split(','), group, AddChannelToGroupMsgCallback, ErrorMsgCallback);
            }
            else base.AddChannelToGroup(group, channel);
        }

        public override List<string> GetChannelsForChannelGroup(string group)
        {
            if(m_PubNub != null)
            {
                bool bWait = true;
                List<string> channels = new List<string>();

                m_PubNub.GetChannelsForChannelGroup<string>(group, delegate (string result) {
                    // A payload such as channels ["a","b"] yields the list a, b. A missing
                    // payload, a missing channel list or an error delegate yields an empty list.
                    PubNubListChannelsGroup channelsGroup = JsonConvert.DeserializeObject<PubNubListChannelsGroup>(result);
                    if(channelsGroup != null && channelsGroup.payload != null && channelsGroup.payload.channels != null)
                    {
                        foreach (string channel in channelsGroup.payload.channels)
                        {
                            channels.Add(channel);
                        }
                    }
                    bWait = false;
                }, 
                delegate (PubnubClientError err)
                {
                    bWait = false;
                    ErrorMsgCallback(err);
                });
                while (bWait) ;

                return channels;
            }
            else return base.GetChannelsForChannelGroup(group);
        }

        public override bool ChannelGroupExists(string group)
        {
            if(m_PubNub != null)
            {
                bool bWait = true;
                bool bExists = false;

                m_PubNub.GetChannelsForChannelGroup<string>(group, delegate (string result) {
                    PubNubListChannelsGroup channelsGroup = JsonConvert.DeserializeObject<PubNubListChannelsGroup>(result);
                    // A group counts as existing when the response parses with a non-null payload,
                    // even if its channel list is empty; an error leaves false.
                    bExists = channelsGroup != null && channelsGroup.payload != null;
                    bWait = false;
                },
                delegate (PubnubClientError err)
                {
                    bWait = false;
                    ErrorMsgCallback(err);
                });
                while (bWait) ;

                return bExists;
            }
            else return base.ChannelGroupExists(group);
        }
        #endregion

        #region PubNub 수신 메서드
        /// <summary>
        /// 채널의 과거 메시지 읽기
        /// </summary>
        public override ArrayList History(string channel, CollaborativeHistoryType type)
        {
            if(m_PubNub != null)
            {
                // Any type other than Message or Point leaves this at 0 and is routed to
                // GetAllHistory.
                long timeStartAt  = 0;

                //마지막으로 받았던 메시지 시각을 확인
                if(type == CollaborativeHistoryType.Message)
                {
                    timeStartAt = LastDownloadMessageTimeToken;
                }
                else if(type == CollaborativeHistoryType.Point)
                {
                    timeStartAt = LastDownloadPointMessageTimeToken;
                }

                // A zero timetoken means nothing of that kind has been downloaded yet, so the full
                // available history is requested.
                if(timeStartAt == 0)
                {
                    return GetAllHistory(channel, type);
                }
                else
                {
                    //지정한 시각 이후로 수신한 과거 메시지를 읽음
                    switch (type)
                    {
                        case CollaborativeHistoryType.Message:
                            {
                                return GetHistoryMessage(channel, timeStartAt);
                            }
                        case CollaborativeHistoryType.Point:
                            {
                                return GetHistoryPoint(channel, timeStartAt);
                            }
                        default:
                            {
                                return base.History(channel, type);
                            }
                    }
                }
            }
            else return base.History(channel, type);
        }

        /// <summary>
        /// 사용가능한 이력을 모두 읽어오기
        /// </summary>
        /// <param name = "channel" > 채널명</param>
        /// <param name = "type" >수신종류</param>
        private ArrayList GetAllHistory(string channel, CollaborativeHistoryType type)
        {
            if(m_PubNub != null && channel.Length > 0)
            {
                bool bWait = true;
                ArrayList history = new ArrayList();
                // Passes 100 where GetHistoryMessage passes 20, and blocks until either delegate
                // clears bWait.
                m_PubNub.DetailedHistory<string>(channel, 100, true,
                    delegate(string result)
                    {
                        bWait = false;
                    }, delegate(PubnubClientError err)
                    {
                        bWait = false;
                        ErrorMsgCallback(err);
                    }
                );

                while (bWait);

                return history;
            }
            else return base.History(channel, type);
        }

        /// <summary>
        /// 지정한 시각 이후로 수신한 과거 메시지를 읽음
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="fromTimeStamp"></param>
        private ArrayList GetHistoryMessage(string channel, long fromTimeStamp)
        {
            if(m_PubNub != null && channel.Length > 0)
            {
                bool bWait = true;
                ArrayList history = new ArrayList();
                // The unread flag is cleared before the request; ParseMessage sets it again when a
                // chat message from another user is parsed.
                m_bMessageToRead = false;
                m_PubNub.DetailedHistory<string>(channel, 20, true,
                    delegate(string result)
                    {
                        bWait = false;
                    }, delegate(PubnubClientError err)
                    {
                        bWait = false;
                        ErrorMsgCallback(err);
                    }
                );

                while (bWait);

                return history;
            }
            else return base.History(channel, CollaborativeHistoryType.Message);
        }

        /// <summary>
        /// 지정한 시각 이후로 수신한 과거 메시지를 읽음
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="fromTimeStamp"></param>
        private ArrayList GetHistoryPoint(string channel, long fromTimeStamp)
        {
            if(m_PubNub != null && channel.Length > 0)
            {
                bool bWait = true;
                ArrayList history = new ArrayList();
                // This overload takes a start timetoken and two boolean flags rather than a count.
                m_PubNub.DetailedHistory<string>(channel, fromTimeStamp, 
                    delegate(string result)
                    {
                        bWait = false;
                    }, delegate(PubnubClientError err)
                    {
                        bWait = false;
                        ErrorMsgCallback(err);
                    },
                    true, true
                );

                while (bWait);

                return history;
            }
            else return base.History(channel, CollaborativeHistoryType.Point);
        }

        /// <summary>
        /// Unixtime 값을 날짜/시각으로 변환
        /// </summary>
        /// <param name="unixTimeStamp"></param>
        /// <returns></returns>
        public override DateTime UnixTimeStampToDateTime(long unixTimeStamp)
        {
            // Both conversions call static helpers on Pubnub, so they work before Initialization.
            return Pubnub.TranslatePubnubUnixNanoSecondsToDateTime(unixTimeStamp);
        }

        /// <summary>
        /// 날짜/시각 값을 Unixtime으로 변환
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public override long DateTimeToUnixTimeStamp(DateTime date)
        {
            return Pubnub.TranslateDateTimeToPubnubUnixNanoSeconds(date);
        }

        //지정한 채널에 현재 연결중인 사용자 목록을 확인
        public override List<CollaborativeUser> HereNow(string channel)
        {
            // Blocks until the here-now response or an error arrives; an empty channel name goes
            // to the base implementation.
            if(m_PubNub != null && channel.Length > 0)
            {
                bool bWait = true;
                List<CollaborativeUser> users = new List<CollaborativeUser>();
                m_PubNub.HereNow<string>(channel,
                    delegate(string result)
                    {
                        PubNubHereNow historyMessages = JsonConvert.DeserializeObject<PubNubHereNow>(result);
                        if(historyMessages != null && historyMessages.uuids != null)
                        {
                            foreach(string uuid in historyMessages.uuids)
                            {
                                // Each uuid is split on '$'; "alpha$7" becomes
                                // CollaborativeUser("alpha", "7"), and a uuid without '$' is
                                // skipped.
                                string[] items = uuid.Split('$');
                                if(items.Length >= 2)
                                {
                                    CollaborativeUser user = new CollaborativeUser(items[0], items[1]);
                                    users.Add(user);
                                }
                            }
                        }
                        bWait = false;
                    },
                    delegate(PubnubClientError err)
                    {
                        bWait = false;
                        ErrorMsgCallback(err);
                    }
                );
                while(bWait);

                return users;
            }
            else return base.HereNow(channel);
        }

        #endregion

        #region PubNub Callback 메서드
        /// <summary>
        /// 수신 메시지를 분석하여 해당 클래스로 분리하는 메서드
        /// </summary>
        /// <param name="json">수신 메시지</param>
        /// <param name="timestamp">메시지 전송 시각</param>
        private void ParseMessage(string json, long timestamp)
        {
            try
            {
                // Matching is a substring search on the compact JSON that ReturnMsgCallback
                // produces, so the key must appear as "MsgID":100 with no space; the checks run in
                // the order 100, 101, 102.
                if (json.IndexOf("\"MsgID\":" + 100) >= 0)
                {
                    // 채팅 메시지 분리
                    Collaborative_TextMessage textMassage = JsonConvert.DeserializeObject<Collaborative_TextMessage>(json);
                    if (textMassage != null)
                    {
                        // Own chat messages still reach DoReceiveMessage but reset the unread flag
                        // to false; only messages from another ID set it to true.
                        this.m_bMessageToRead = (textMassage.UserID != this.UserID);
                        DoReceiveMessage(textMassage, timestamp);
                    }
                }
                else if (json.IndexOf("\"MsgID\":" + 101) >= 0)
                {
                    Collaborative_TopoPoint topopoint = JsonConvert.DeserializeObject<Collaborative_TopoPoint>(json);

                    //자신이 보낸 없는 경우만 메시지를 수신
                    if (topopoint != null && topopoint.UserID != this.UserID)
                    {
                        // Topo points from this user's own ID are dropped, so peers' points are
                        // the only ones raised.
                        DoReceiveTopoPoint(topopoint, timestamp);
                    }
                }
                else if (json.IndexOf("\"MsgID\":" + 102) >= 0)
                {
                    // 사용자 위치 메시지 분리
                    Collaborative_UserPos userpos = JsonConvert.DeserializeObject<Collaborative_UserPos>(json);
                    if (userpos != null && userpos.UserID != this.UserID)
                    {
                        DoReceiveUserPosition(userpos, timestamp);
                    }
                }
            }
            catch
            {
                //소켓 끊김오류가 종종 발생하는데 로직상 별 문제가 없으므로 무시함
            }
        }

        /// <summary>
        /// 메시지 수신 이벤트 처리
        /// </summary>
        /// <param name="result"></param>
        private void ReturnMsgCallback(string result)
        {
            //수신 메시지
            List<object> msg = JsonConvert.DeserializeObject<List<object>>(result);
            // The result is a JSON array whose first element is the payload and whose second is
            // its timetoken; for example, [{"MsgID":100,…}, "1234", "room"] leads to
            // ParseMessage(json, 1234).
            if (msg != null && msg.Count > 0)
            {
                //본문에 있는 채팅 메시지
                var jsonmsg = msg[0];
                if (jsonmsg != null)
                {
                    try
                    {
                        // The payload object is serialized back to a string so that ParseMessage
                        // can search it and deserialize it into the matching message class.
                        string json = JsonConvert.SerializeObject(jsonmsg);

                        //채팅 메시지를 분리
                        ParseMessage(json, System.Convert.ToInt64(msg[1]));
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// 오류 메시지 처리 이벤트 처리
        /// </summary>
        /// <param name="result"></param>
        private void ErrorMsgCallback(PubnubClientError result)
        {
            // Every error delegate in this class ends here, so these two status codes become
            // connection events instead of command errors.
            if (result.StatusCode == 109)
            {
                //PubNub 통신 접속 끊김. PubNub는 default로 자동 재접속 시도함.
                DoLostConnection();
            }
            else if(result.StatusCode == 110)
            {
                //PubNub서버에 재접속함을 알림
                DoReconnect();
            }
            else
            {
                DoCommandError(result.Message);
            }
        }

        /// <summary>
        /// PubNub 채널 접속상태 변화 전송 메시지 처리 이벤트
        /// </summary>
        /// <param name="result"></param>
        private void ConnectStatusMsgCallback(string result)
        {
            // Same status-array rule as the connect delegate in Subscribe; a malformed array, such
            // as a first element that is not an integer, throws inside the try and is ignored.
            try
            {
                List<object> lstResult = JsonConvert.DeserializeObject<List<object>>(result);
                if (lstResult != null)
                {
                    if (lstResult.Count >= 3)
                    {
                        if((System.Int64)lstResult[0] == 1)
                        {
                            // 인자1
                            // 0 : Not Subscribed, 
                            // 1 : Subscribed

                            // 인자2
                            // *** 인자3(채널명) 유무에 따라 서로 다름
                            
                            // 인자3
                            // 항상 채널명

                            Channels.Add((string)lstResult[2]);
                            DoConnected();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// PubNub 채널 접속상태 변화 수신 메시지 처리 이벤트
        /// </summary>
        /// <param name="result"></param>
        private void DisconnectStatusMsgCallback(string result)
        {
            try
            {
                // Status 1 removes the channel by name; removing a name that is not in Channels
                // leaves the list unchanged, but DoDisconnected is still raised.
                List<object> lstResult = JsonConvert.DeserializeObject<List<object>>(result);
                if (lstResult != null)
                {
                    if (lstResult.Count >= 3)
                    {
                        if((System.Int64)lstResult[0] == 1)
                        {
                            // 인자1
                            // 0: Not Successful
                            // 1: Successfully unsubscribed from specified channel(s).

                            // 인자2
                            // *** 인자3(채널명) 유무에 따라 서로 다름

                            // 인자3
                            // 항상 채널명

                            Channels.Remove((string)lstResult[2]);
                            DoDisconnected();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 인입자 채널 매세지 수신 메시지 처리 이벤트
        /// </summary>
        /// <param name="result"></param>
        private void PresenceConnectStatusMsgCallback(string result)
        {
        }

        /// <summary>
        /// Join and leave notices of the presence channel. Like the connect handler above it does
        /// nothing: PresenceSubscribe, which passes it, has no callers.
        /// </summary>
        private void PresenceMsgCallBack(string result)
        {
        }

        /// <summary>
        /// 채널 그룹에 채널 추가한 후에 호출되는 응답 메서드
        /// </summary>
        /// <param name="result"></param>
        private void AddChannelToGroupMsgCallback(string result)
        {
            // The boolean verdict from the base class is discarded here, because
            // RemoveChannelToGroup does not wait for a result.
            DoAddChannelToGroupMsgCallback(result);
        }

        #endregion
    }
}
