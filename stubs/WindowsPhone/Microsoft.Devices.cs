// Stand-in for the Windows Phone SDK's device services (Microsoft.Devices): the media history hub and the
// FM radio tuner. Neither drives hardware; each keeps what it is given, so a run or a test can read it back.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Devices
{
    public class MediaHistory
    {
        /// <summary>
        /// The recent-play and acquired items written so far, oldest first.
        /// </summary>
        internal readonly List<MediaHistoryItem> RecentPlays = new List<MediaHistoryItem>();
        internal readonly List<MediaHistoryItem> AcquiredItems = new List<MediaHistoryItem>();

        static MediaHistory()
        {
            Instance = new MediaHistory();
        }

        public static MediaHistory Instance { get; internal set; }

        public MediaHistoryItem NowPlaying { get; set; }

        public void WriteRecentPlay(MediaHistoryItem item)
        {
            RecentPlays.Add(item);
        }

        public void WriteAcquiredItem(MediaHistoryItem item)
        {
            AcquiredItems.Add(item);
        }
    }

    public class MediaHistoryItem
    {
        public MediaHistoryItem()
        {
            PlayerContext = new Dictionary<string, string>();
        }

        public Stream ImageStream { get; set; }

        public string Source { get; set; }

        public string Title { get; set; }

        public IDictionary<string, string> PlayerContext { get; private set; }
    }
}

namespace Microsoft.Devices.Radio
{
    public enum RadioRegion
    {
        UnitedStates,
        Japan,
        Europe
    }

    public enum RadioPowerMode
    {
        On,
        Off
    }

    public class FMRadio
    {
        static FMRadio()
        {
            Instance = new FMRadio();
        }

        public FMRadio()
        {
            PowerMode = RadioPowerMode.Off;
        }

        public static FMRadio Instance { get; internal set; }

        public RadioRegion CurrentRegion { get; set; }

        public RadioPowerMode PowerMode { get; set; }

        public double Frequency { get; set; }

        /// <summary>
        /// What the tuner reads off the air; set by the phone, not by the app.
        /// </summary>
        public double SignalStrength { get; internal set; }
    }
}
