/*
 * Calls MyRadioStorage, RadioDevice and Stations directly, without pages. The constructor gives
 * each test a fresh FMRadio.Instance, so tuner power, region and frequency never carry over
 * between tests.
 */
using System.Linq;
using Microsoft.Devices.Radio;
using Xunit;

namespace MyRadio.Tests
{
    /// <summary>
    /// The calls that the pages rest on: MyRadioStorage, RadioDevice and Stations.
    /// </summary>
    public class StorageAndDeviceTests : PhoneTest
    {
        public StorageAndDeviceTests()
        {
            FMRadio.Instance = new FMRadio();
        }

        [Fact]
        public void StationsAndShowsAreReadBackFieldByField()
        {
            MyRadioStorage storage = new MyRadioStorage();
            storage.myStations.Add(new Station { Freq = 98.5, StationName = "WXYZ", MyRadioPushButton = "3" });
            storage.myShows.Add(new Show { Freq = 101.1, DayOfWeek = "M-W-F", StartTime = "09:00", StopTime = "11:00", Title = "Sam and Sam" });
            storage.SaveStationList();
            storage.SaveShowList();

            // A second instance reads the files, so the values must round-trip through the store
            // rather than through memory.
            MyRadioStorage read = new MyRadioStorage();
            read.GetStationList();
            read.GetShowList();

            Station station = Assert.Single(read.myStations);
            Assert.Equal((98.5, "WXYZ", "3"), (station.Freq, station.StationName, station.MyRadioPushButton));
            Show show = Assert.Single(read.myShows);
            Assert.Equal((101.1, "M-W-F", "09:00", "11:00", "Sam and Sam"), (show.Freq, show.DayOfWeek, show.StartTime, show.StopTime, show.Title));
            Assert.Equal(new[] { "098.5;WXYZ;3" }, Saved("MyStationList.txt"));
        }

        [Fact]
        public void BldTestDataSeedsOnlyTheMissingFile()
        {
            SaveStations("89.5;Alpha;1");

            MyRadioStorage storage = new MyRadioStorage();
            // The stations file already exists and is kept. The shows file does not exist yet, so
            // BldTestData writes two shows.
            storage.BldTestData();

            Assert.Equal("Alpha", Assert.Single(storage.myStations).StationName);
            Assert.Equal(new[] { "Alex Kay", "Sam and Sam" }, storage.myShows.ConvertAll(s => s.Title));
            Assert.Equal(2, Saved("MyShowList.txt").Length);
        }

        [Fact]
        public void IncFreqStepsATenthAndWrapsPast105()
        {
            RadioDevice radio = new RadioDevice { Freq = 104.9 };

            // 104.9 plus 0.1 is not exactly 105.0 in binary floating point, so only six decimal
            // places are compared.
            Assert.Equal(105.0, radio.IncFreq(), 6);
            // One more step passes 105 and wraps to 89.0, and that value also reaches the tuner.
            Assert.Equal(89.0, radio.IncFreq());
            Assert.Equal(89.0, FMRadio.Instance.Frequency);
        }

        [Fact]
        public void SigStrengthReadsTheTuner()
        {
            // The tuner's reading is set directly, and SigStrength must return it unchanged.
            FMRadio.Instance.SignalStrength = 0.42;

            Assert.Equal(0.42, new RadioDevice().SigStrength());
        }

        [Fact]
        public void RadioOnTunesInEuropeAndSetFreqRetunesOnlyWhileOn()
        {
            RadioDevice radio = new RadioDevice();
            radio.RadioOn(94.66);
            Assert.True(radio.IsRadioOn());
            Assert.Equal(RadioRegion.Europe, FMRadio.Instance.CurrentRegion);
            // Asking for 94.66 leaves the tuner at 94.7.
            Assert.Equal(94.7, FMRadio.Instance.Frequency);

            radio.setFreq(98.5);
            radio.RadioOff();
            // Calling setFreq while the radio is off leaves the tuner at 98.5.
            radio.setFreq(90.1);

            Assert.False(radio.IsRadioOn());
            Assert.Equal(98.5, FMRadio.Instance.Frequency);
        }

        [Fact]
        public void StationButtonMapsOneToFourAndFallsBackTo102_3()
        {
            Stations stations = new Stations();

            // Button 9 lies outside 1 to 4 and falls back to 102.3.
            Assert.Equal(new[] { 94.7, 97.4, 98.4, 102.3, 102.3 }, new[] { 1, 2, 3, 4, 9 }.Select(stations.StationButton));
        }
    }
}
