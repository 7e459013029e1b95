/*
 * Plays a capture sound: the static constructor looks once for Audios/Capture.wav under the
 * application base directory and keeps a player only if the file exists, and AudioDisplay plays
 * it.
 */
using System;
using System.IO;
using System.Media;

namespace CmCaptureService
{
    public class CaptureAudioDisplay : ICaptureAudioDisplay
    {
        private static SoundPlayer _capturePlayer;

        static CaptureAudioDisplay()
        {
            _capturePlayer = null;
            var soundPath = Path.Combine(
                         AppDomain.CurrentDomain.BaseDirectory,
                         "Audios",
                         "Capture.wav");
            // Without the file the player stays null, and AudioDisplay then plays nothing.
            if (File.Exists(soundPath))
            {
                _capturePlayer = new SoundPlayer(soundPath);
            }
        }

        /// <summary>
        /// 音频显示设备
        /// </summary>
        /// <returns></returns>
        public bool AudioDisplay()
        {
            if (_capturePlayer != null)
            {
                // SoundPlayer.Play plays asynchronously, so this returns without waiting; the
                // result is true whether or not a sound was played.
                _capturePlayer.Play();
            }
            return true;
        }
    }
}
