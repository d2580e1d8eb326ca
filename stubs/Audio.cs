// Stand-in for Managed DirectX's Microsoft.DirectX.AudioVideoPlayback.Audio, a Windows-only sound
// device that no registry serves. It keeps the state of one sound (playing, paused, stopped or
// disposed, volume, position) and writes a line to standard output for each Play, Pause, Stop,
// Dispose and volume change, so that a run shows what would be heard. It decodes and plays nothing.
using System;

namespace Microsoft.DirectX.AudioVideoPlayback
{
    public class Audio : IDisposable
    {
        private readonly string fileName;
        private int volume;
        private string state = "stopped";

        /// <summary>
        /// Raised when the sound reaches its end; nothing is decoded here, so it never comes.
        /// </summary>
#pragma warning disable CS0067
        public event EventHandler Ending;
#pragma warning restore CS0067

        public Audio(string fileName, bool autoRun)
        {
            this.fileName = fileName;
            if (autoRun)
                Play();
        }

        /// <summary>
        /// -10000 is silent, 0 is full.
        /// </summary>
        public int Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                Report("volume");
            }
        }

        public double CurrentPosition { get; set; }

        public void Play()
        {
            state = "playing";
            Report("Play");
        }

        public void Pause()
        {
            state = "paused";
            Report("Pause");
        }

        public void Stop()
        {
            state = "stopped";
            CurrentPosition = 0;
            Report("Stop");
        }

        public void Dispose()
        {
            state = "disposed";
            Report("Dispose");
        }

        private void Report(string action)
        {
            Console.WriteLine("Audio " + action + ": " + fileName + " volume " + volume + " " + state);
        }
    }
}
