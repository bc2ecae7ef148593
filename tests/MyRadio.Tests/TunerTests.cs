/*
 * Launches MainPage, the tuner screen, and checks the seven-segment display, slider1, the mode
 * buttons, the power toggle, FMRadio.Instance and MediaHistory.Instance. State carries between
 * launches through the store, ApplicationSettings and PhoneApplicationService state. Tests
 * therefore close and restart the phone, or send deactivate and activate. Scan depends on the
 * mode: next saved station, next show on the air, or a fixed step.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Devices;
using Microsoft.Devices.Radio;
using Microsoft.Phone.Shell;
using Xunit;

namespace MyRadio.Tests
{
    /// <summary>
    /// The tuner screen (MainPage): launch and state, power, tuning, modes, scan and presets.
    /// </summary>
    public class TunerTests : PhoneTest
    {
        /// <summary>
        /// Indexed by DayOfWeek, where Sunday is 0, so on a Wednesday this is "W", the code used in
        /// show days.
        /// </summary>
        private static readonly string Today = new[] { "Su", "M", "TU", "W", "TH", "F", "Sa" }[(int)DateTime.Now.DayOfWeek];

        /// <summary>
        /// Every other day joined by "-", so a show given these days is never on the air today.
        /// </summary>
        private static readonly string NotToday = string.Join("-", new[] { "Su", "M", "TU", "W", "TH", "F", "Sa" }.Where(day => day != Today));

        /// <summary>
        /// The slider holds the tuned frequency whether or not the radio is on.
        /// </summary>
        private double Frequency
        {
            get { return Named<Slider>("slider1").Value; }
        }

        [Fact]
        public void FirstLaunchShowsTheTunerAt102_3()
        {
            Start();

            Assert.Equal("102.3", Display());
            Assert.Equal(102.3, Frequency);
            Assert.True(Named<RadioButton>("rbtnTuner").IsChecked);
            Assert.Equal("Radio Off", Named<ToggleButton>("RadioPower").Content);
            Assert.Equal(RadioPowerMode.Off, FMRadio.Instance.PowerMode);
        }

        [Fact]
        public void ClosingSavesModePowerAndFrequencyAndTheNextLaunchRestoresThem()
        {
            Start();
            // The frequency, mode and power set in one launch must all come back in the next.
            Do("set slider1 98.5", "tap rbtnStations", "tap RadioPower");
            Phone.Close();
            Start();

            Assert.Equal("98.5", Display());
            Assert.True(Named<RadioButton>("rbtnStations").IsChecked);
            Assert.False(Named<RadioButton>("rbtnTuner").IsChecked);
            Assert.Equal("Radio On", Named<ToggleButton>("RadioPower").Content);
            Assert.Equal(RadioPowerMode.On, FMRadio.Instance.PowerMode);
            Assert.Equal(98.5, FMRadio.Instance.Frequency);
        }

        [Fact]
        public void DeactivateSavesTheStateAndActivateReadsItBack()
        {
            Start();
            Do("set slider1 98.5", "deactivate");
            // Deactivate stores the frequency under "MyRadioStation". Overwriting it before
            // activate proves the display is read back from settings.
            Assert.Equal(98.5, IsolatedStorageSettings.ApplicationSettings["MyRadioStation"]);

            IsolatedStorageSettings.ApplicationSettings["MyRadioStation"] = 90.1;
            Do("activate");

            Assert.Equal("90.1", Display());
        }

        [Fact]
        public void PowerToggleSwitchesTheRadioAndWritesMediaHistory()
        {
            Start();
            Do("tap RadioPower");

            Assert.Equal("Radio On", Named<ToggleButton>("RadioPower").Content);
            Assert.Equal(RadioPowerMode.On, FMRadio.Instance.PowerMode);
            Assert.Equal(RadioRegion.Europe, FMRadio.Instance.CurrentRegion);
            Assert.Equal(102.3, FMRadio.Instance.Frequency);
            // Powering on sets now-playing to "FM" plus the frequency and keeps the frequency as
            // text in PlayerContext under the key a relaunch URI uses.
            Assert.Equal("FM 102.3", MediaHistory.Instance.NowPlaying.Title);
            Assert.Equal("102.3", MediaHistory.Instance.NowPlaying.PlayerContext["MyRadioStation"]);

            Do("tap RadioPower");

            Assert.Equal("Radio Off", Named<ToggleButton>("RadioPower").Content);
            Assert.Equal(RadioPowerMode.Off, FMRadio.Instance.PowerMode);
            // Powering off leaves one recent play whose title gains a trailing " FM".
            Assert.Equal("FM 102.3 FM", MediaHistory.Instance.RecentPlays.Single().Title);
        }

        [Fact]
        public void SliderRetunesTheRadioAndShowsTheDigits()
        {
            Start();
            Do("tap RadioPower", "set slider1 94.7");

            Assert.Equal("94.7", Display());
            Assert.Equal(94.7, FMRadio.Instance.Frequency);
            Assert.Equal("FM 94.7", MediaHistory.Instance.NowPlaying.Title);
        }

        [Fact]
        public void SliderShowsTheStationOrShowOnTheFrequency()
        {
            SaveStations("94.7;WXLC;1");
            Show show = AllDay(98.5, "Morning", "M-W");
            SaveShows(show);
            Start();

            Do("tap rbtnStations", "set slider1 94.7");
            // In stations mode the label names the station on the slider's frequency, and it
            // empties when no station is saved there.
            Assert.Equal("WXLC", Text("textBlock1"));
            Do("set slider1 95.1");
            Assert.Equal("", Text("textBlock1"));

            Do("tap rbtnShows", "set slider1 98.5");
            // In shows mode the label shows title, days and start time; the show's days are not
            // checked against today here.
            Assert.Equal("Morning M-W " + show.StartTime, Text("textBlock1"));
        }

        [Fact]
        public void ModeButtonsShowWhatIsOnTheFrequencyAndRememberTheMode()
        {
            SaveStations("102.3;WXLC;1");
            Show show = AllDay(102.3, "Alex Kay", "M");
            SaveShows(show);
            Start();

            Do("tap rbtnStations");
            Assert.Equal("WXLC", Text("textBlock1"));
            // Each mode button stores its own flag in PhoneApplicationService state.
            Assert.Equal(true, PhoneApplicationService.Current.State["MyStationsRbtn"]);

            Do("tap rbtnShows");
            Assert.Equal("Alex Kay M " + show.StartTime, Text("textBlock1"));
            Assert.Equal(true, PhoneApplicationService.Current.State["MyShowsRbtn"]);
            Assert.False(Named<RadioButton>("rbtnStations").IsChecked);

            Do("tap rbtnTuner");
            Assert.Equal("", Text("textBlock1"));
            Assert.Equal(true, PhoneApplicationService.Current.State["MyTunerRbtn"]);
        }

        [Fact]
        public void ScanInStationsModeGoesToTheNextHigherStationThenWraps()
        {
            // The stations are saved out of frequency order. Scan still moves to the next higher
            // one and then wraps to the lowest, not to the next in the file.
            SaveStations("101.1;Bravo;1", "89.5;Alpha;2");
            Start();
            Do("set slider1 94.7", "tap rbtnStations", "tap btnScan");
            Assert.Equal(101.1, Frequency);
            Assert.Equal("Bravo", Text("textBlock1"));

            Do("tap btnScan");
            Assert.Equal(89.5, Frequency);
            Assert.Equal("Alpha", Text("textBlock1"));
        }

        [Fact]
        public void ScanInStationsModeWithNoStationsSaysSo()
        {
            Start();
            Do("tap rbtnStations", "tap btnScan");

            Assert.Equal("No Stations In List", Text("textBlock1"));
            Assert.Equal(102.3, Frequency);
        }

        [Fact]
        public void ScanInShowsModeGoesToTheNextShowOnTheAirThenWraps()
        {
            // The third show is above 101.1 but is not on today, so scanning past 101.1 wraps to
            // 89.5 instead.
            SaveShows(AllDay(101.1, "Bravo", Today), AllDay(89.5, "Alpha", Today), AllDay(105.1, "Charlie", NotToday));
            Start();
            Do("set slider1 94.7", "tap rbtnShows", "tap btnScan");
            Assert.Equal(101.1, Frequency);

            Do("tap btnScan");
            Assert.Equal(89.5, Frequency);
        }

        [Fact]
        public void ScanInShowsModeSaysWhenNoShowIsSavedOrOnTheAir()
        {
            Start();
            Do("tap rbtnShows", "tap btnScan");
            // With no shows at all, the message differs from the one for shows that exist but are
            // not on now.
            Assert.Equal("No Show With This Frequency", Text("textBlock1"));

            // One show on another day, one at another hour of today.
            string otherHour = DateTime.Now.AddHours(2).ToShortTimeString();
            // The second show starts and stops two hours from now, so it is not on the air at this
            // time.
            SaveShows(AllDay(89.5, "Alpha", NotToday), new Show { Freq = 90.1, Title = "Bravo", DayOfWeek = Today, StartTime = otherHour, StopTime = otherHour });
            // The shows are saved after launch, so the test opens the show list and returns before
            // scanning.
            Do("appbar my shows", "back", "tap btnScan");

            Assert.Equal("No Show At This Time", Text("textBlock1"));
            Assert.Equal(102.3, Frequency);
        }

        [Fact]
        public void ScanInTunerModeStepsUpAndWrapsAtTheTopOfTheBand()
        {
            Start();
            Do("tap btnScan");
            // Tuner mode steps by 0.2: 102.3 becomes 102.5.
            Assert.Equal("102.5", Display());

            Do("set slider1 107.7", "tap btnScan");
            // 107.7 plus 0.2 is compared at six places. One more step past 107.9 wraps to 84.7.
            Assert.Equal(107.9, Frequency, 6);
            Do("tap btnScan");
            Assert.Equal(84.7, Frequency);
        }

        [Fact]
        public void PresetButtonTunesToTheStationHoldingItAndNoStationMeansNoMove()
        {
            // No station holds preset 4, since the second station's preset is a space.
            SaveStations("89.5;Alpha;2", "101.1;Bravo; ");
            Start();
            Do("appbar 2");
            Assert.Equal(89.5, Frequency);

            Do("appbar 4");
            Assert.Equal(89.5, Frequency);
        }

        [Fact]
        public void MediaHistoryTileStartsTheRadioAtItsFrequency()
        {
            Start();
            Phone.Close();
            // The query key is the one that powering on writes to PlayerContext. Launching with it
            // tunes to 94.7 and turns the radio on.
            Start("/MainPage.xaml?MyRadioStation=94.7");

            Assert.Equal(94.7, Frequency);
            Assert.True(Named<ToggleButton>("RadioPower").IsChecked);
            Assert.Equal(RadioPowerMode.On, FMRadio.Instance.PowerMode);
            Assert.Equal(94.7, FMRadio.Instance.Frequency);
        }
    }
}
