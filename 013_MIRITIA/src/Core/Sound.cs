/*
 * Plays sounds through two static MediaPlayers that share one IsPlaying flag. The path overload
 * keeps a queue: a new path is appended unless it matches the last entry, the head is played, and
 * the Completion handler removes the head and starts the next one. The head stays in the list
 * while it plays. The asset-descriptor overload has no queue: it plays only if nothing is
 * currently playing and otherwise drops the request. Either player's activity therefore blocks the
 * other's asset sounds.
 */
using System;
using System.Collections.Generic;
using Android.Media;
using Android.Util;
using Android.Content.Res;

namespace MIRITIA.Core
{
    public class Sound
    {
        static MediaPlayer player = null;
        static MediaPlayer player2 = null;
        public static bool IsPlaying = false;
        static List<string> lstSounds2 = new List<string>();

        public static void PlaySound(string fileAudio)
        {
            try
            {
                if (lstSounds2.Count > 0 && lstSounds2[lstSounds2.Count - 1] == fileAudio)
                    Log.Debug("PlaySound", "Double sound");
                // A request equal to the last queued path is dropped, so repeated identical calls
                // do not stack up.
                if ((lstSounds2.Count == 0) || (lstSounds2[lstSounds2.Count - 1] != fileAudio))
                    lstSounds2.Add(fileAudio);
                if ((lstSounds2.Count > 0) && (IsPlaying == false))
                {
                    // The player and its Completion handler are created once, so the handler is
                    // never attached twice.
                    if (player == null)
                    {
                        player = new MediaPlayer();

                        player.Completion += delegate
                        {
                            IsPlaying = false;
                            if (lstSounds2.Count > 0)
                                lstSounds2.RemoveAt(0);
                            if (lstSounds2.Count > 0)
                            {
                                IsPlaying = true;
                                player.Reset();
                                player.SetDataSource(lstSounds2[0]);
                                player.Prepare();
                                player.Start();
                            }
                        };
                    }
                    IsPlaying = true;
                    player.Reset();
                    player.SetDataSource(lstSounds2[0]);
                    player.Prepare();
                    player.Start();
                }
            }
            catch
            {
                // On failure the head entry is discarded. Remaining entries wait until the next
                // PlaySound call starts playback again.
                IsPlaying = false;
                if (lstSounds2.Count > 0)
                    lstSounds2.RemoveAt(0);
                Log.Debug("PlaySound", "ERROR");
            };
        }

        public static void PlaySound(AssetFileDescriptor fileDescriptor)
        {
            try
            {
                if (IsPlaying == false)
                {
                    if (player2 == null)
                    {
                        player2 = new MediaPlayer();

                        player2.Completion += delegate
                        {
                            IsPlaying = false;
                        };
                    }
                    IsPlaying = true;
                    player2.Reset();
                    player2.SetDataSource(fileDescriptor.FileDescriptor, fileDescriptor.StartOffset, fileDescriptor.Length);
                    // The descriptor is closed here, after SetDataSource, so the caller must not
                    // use it afterwards.
                    fileDescriptor.Close();
                    player2.Prepare();
                    player2.Start();
                }
            }
            catch (Exception e)
            {
                IsPlaying = false;
                Log.Debug("PlaySound", "ERROR: " + e.Message);
            }
        }

    }
}
