/*
 * Plays background music and sound effects through DirectX AudioVideoPlayback. Music follows two
 * paths: a single track in music, swapped by ChangeAudio and restarted by MusicFinished whenever
 * it ends, and a set of named tracks in myMusics, where PlayMusic lets one track play and pauses
 * the others. Effects are loaded fresh on each call and dispose themselves when they end. Play,
 * Pause and Stop act on music, so ChangeAudio has to run before any of them.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX.AudioVideoPlayback;
using ResourcesManager;
using GameBase;

namespace CoreLayer
{
    public static class AudioManager
    {
        /// <summary>
        /// The track used by ChangeAudio, Play, Pause, Stop and MusicFinished; it stays null until
        /// the first ChangeAudio.
        /// </summary>
        private static Audio music;

        /// <summary>
        /// Tracks keyed by file name; once added, an entry stays loaded.
        /// </summary>
        private static Dictionary<string, Audio> myMusics;

        static AudioManager()
        {
            myMusics = new Dictionary<string, Audio>();
            music = null;
        }

        /// <summary>
        /// Leaves the new track paused at audioVolume, so Play has to be called to hear it; Volume
        /// is in hundredths of a decibel, so the default -1000 is 10 dB below full.
        /// </summary>
        public static void ChangeAudio(string audioName, int audioVolume = -1000)
        {
            if (music != null)
                music.Stop();
            else
            {
                music = LoadResources.LoadAudioFromStream("Music\\" + audioName, true);
                music.Volume = audioVolume;
                music.Pause();
                Initialize();
                return;
            }
            // Unhooked before Dispose so the old instance no longer calls MusicFinished, which
            // would act on the new track.
            music.Ending -= MusicFinished;
            music.Dispose();
            music = LoadResources.LoadAudioFromStream("Music\\" + audioName, true);
            music.Volume = audioVolume;
            music.Pause();
            Initialize();
        }

        public static void Play()
        {
            if(Global.IsMusicOn)
            music.Play();
        }

        public static void Pause()
        {
            music.Pause();
        }

        public static void Stop()
        {
            music.Stop();
        }
        public static void PlayFX(string fxName, int volume = 0)
        {
            // Each call loads a new instance, so the same effect can overlap itself; the lambda
            // captures FX so it can dispose that instance when it ends.
            Audio FX = LoadResources.LoadAudioFromStream("Fx\\" + fxName, true);
            FX.Volume = volume;
            FX.Ending += (sender, e) => FX.Dispose();
            FX.Play();
        }

        public static void PlayMusic(string fileName, int volume, bool needsLoop)
        {
            // Only the first request for a name loads it, so later calls ignore their volume and
            // needsLoop.
            if (!myMusics.ContainsKey(fileName))
            {
                Audio myMusic = LoadResources.LoadAudioFromStream("Music\\" + fileName,
                    needsLoop);
                myMusic.Volume = volume;
                myMusic.Play();
                myMusics.Add(fileName, myMusic);
            }
            // Resumes the requested track and pauses the rest, so only one dictionary track is
            // heard at a time.
            foreach (var audio in myMusics)
            {
                if (audio.Key != fileName)
                    audio.Value.Pause();
                else
                    audio.Value.Play();
            }
        }

        public static void ChangeVolume(string fileName, int volume)
        {
            // Throws KeyNotFoundException for a name that PlayMusic has not loaded.
            myMusics[fileName].Volume = volume;
        }

        private static void MusicFinished(Object sender, EventArgs e)
        {
            // Rewinding and calling Play loops the track, and the loop still obeys
            // Global.IsMusicOn.
            music.CurrentPosition = 0;
            Play();
        }

        private static void Initialize()
        {
            music.Ending += MusicFinished;
        }
    }
}
