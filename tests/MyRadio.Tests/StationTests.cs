/*
 * Drives the station list and the add/edit page, checking the controls and MyStationList.txt. Each
 * saved line holds the frequency padded to three integer digits, the name and the preset, such as
 * "089.5;Alpha;1". A preset chosen here is what the tuner's numbered app bar buttons tune to.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Devices;
using Microsoft.Phone.Shell;
using Xunit;

namespace MyRadio.Tests
{
    /// <summary>
    /// The station list and the station add/edit page.
    /// </summary>
    public class StationTests : PhoneTest
    {
        /// <summary>
        /// Looked up on every read, since Page changes as tests navigate. Single fails when no
        /// button, or more than one, has the text.
        /// </summary>
        private ApplicationBarIconButton Ok
        {
            get { return Page.ApplicationBar.Buttons.Cast<ApplicationBarIconButton>().Single(b => b.Text == "Ok"); }
        }

        [Fact]
        public void StationListShowsTheStationsAndDeletesOneAfterConfirmation()
        {
            SaveStations("89.5;Alpha;1", "101.1;Bravo;2");
            Start();
            Do("appbar my stations");
            Assert.Equal(new[] { "Alpha", "Bravo" }, Named<ListBox>("MyStationList").ItemsSource.Cast<Station>().Select(s => s.StationName));

            Do("select MyStationList 0", "appbar delete");
            Assert.Equal(Visibility.Visible, Named<Canvas>("DeleteDialog").Visibility);
            Assert.Equal("Are You Sure You Want To Delete Station Alpha?", Text("DeleteMsg"));
            Assert.False(Page.ApplicationBar.IsVisible);

            Do("tap DeleteBtn");
            // Deleting the first station rewrites the file with the rest in order.
            Assert.Equal(new[] { "101.1;Bravo;2" }, Saved("MyStationList.txt"));
            Assert.Equal(Visibility.Collapsed, Named<Canvas>("DeleteDialog").Visibility);
            Assert.True(Page.ApplicationBar.IsVisible);
        }

        [Fact]
        public void CancelAndBackCloseTheDeleteDialogWithoutDeleting()
        {
            SaveStations("89.5;Alpha;1");
            Start();
            Do("appbar my stations", "select MyStationList 0", "appbar delete", "tap CancelBtn");
            Assert.Equal(Visibility.Collapsed, Named<Canvas>("DeleteDialog").Visibility);
            Assert.True(Page.ApplicationBar.IsVisible);

            // Back with the dialog open closes the dialog, stays on the list and clears the
            // selection.
            Do("appbar delete", "back");
            Assert.IsType<StationList>(Page);
            Assert.Equal(Visibility.Collapsed, Named<Canvas>("DeleteDialog").Visibility);
            Assert.Null(Named<ListBox>("MyStationList").SelectedItem);
            Assert.Equal(new[] { "089.5;Alpha;1" }, Saved("MyStationList.txt"));
        }

        [Fact]
        public void AddingAStationSavesItAndItsPresetTunesToIt()
        {
            Start();
            Do("appbar my stations", "appbar add", "set txtBxFrequency 98.5");
            // A frequency alone keeps Ok disabled; a name is needed too.
            Assert.False(Ok.IsEnabled);

            Do("set txtBxStationName WXYZ", "tap radioButton3", "appbar Ok");

            Assert.IsType<StationList>(Page);
            Assert.Equal(new[] { "098.5;WXYZ;3" }, Saved("MyStationList.txt"));
            Assert.Equal("FM 98.5", MediaHistory.Instance.AcquiredItems.Single().Title);

            // Going back to the tuner and pressing app bar button 3 tunes the slider to the
            // station that holds preset 3.
            Do("back", "appbar 3");
            Assert.Equal(98.5, Named<Slider>("slider1").Value);
        }

        /// <summary>
        /// Unlike shows, a frequency that is already saved is rejected here. 107.9 gets its own
        /// text, distinct from the malformed cases, and 107.7 is accepted.
        /// </summary>
        [Theory]
        [InlineData("98.4", "无效的频率            ")]
        [InlineData("098.5", "无效的频率            ")]
        [InlineData("107.9", "不是在84.7 和 107.7 之间        ")]
        [InlineData("98.5x", "无效的频率            ")]
        [InlineData("94.7", "Station Already In Station List Use Edit")]
        [InlineData("107.7", "")]
        public void AddChecksTheFrequency(string frequency, string error)
        {
            SaveStations("94.7;Alpha;1");
            Start();
            Do("appbar my stations", "appbar add", "set txtBxStationName WXYZ", "set txtBxFrequency " + frequency);

            Assert.Equal(error, Text("ErrorStationFreq"));
            Assert.Equal(error == "", Ok.IsEnabled);
        }

        [Fact]
        public void PresetsHeldByOtherStationsAreDisabledAndNoPushButtonClearsTheChoice()
        {
            SaveStations("89.5;Alpha;1", "94.7;Bravo;3");
            Start();
            Do("appbar my stations", "appbar add");
            // Presets 1 and 3 are disabled because saved stations hold them.
            Assert.False(Named<RadioButton>("radioButton1").IsEnabled);
            Assert.False(Named<RadioButton>("radioButton3").IsEnabled);

            Do("set txtBxStationName WXYZ", "set txtBxFrequency 98.5", "tap radioButton2", "tap chkBxNoPushBtn");
            // Ticking chkBxNoPushBtn unchecks the preset just chosen.
            Assert.False(Named<RadioButton>("radioButton2").IsChecked);

            Do("appbar Ok");
            // With no preset, the third field is saved as a single space.
            Assert.Equal("098.5;WXYZ; ", Saved("MyStationList.txt").Last());
        }

        [Fact]
        public void EditingAStationChangesNameAndPresetButNotTheFrequency()
        {
            SaveStations("89.5;Alpha;1", "94.7;Bravo;2");
            Start();
            Do("appbar my stations", "select MyStationList 0", "appbar edit");
            // Edit mode shows the frequency in a label, checks the station's own preset and
            // disables the preset another station holds.
            Assert.Equal("89.5", Text("EditModeFreq"));
            Assert.True(Named<RadioButton>("radioButton1").IsChecked);
            Assert.False(Named<RadioButton>("radioButton2").IsEnabled);
            Assert.Equal("", Text("ErrorStationFreq"));

            // The 90.1 typed into txtBxFrequency is not saved. The record keeps 089.5 and its
            // place in the file.
            Do("set txtBxFrequency 90.1", "set txtBxStationName Zulu", "tap radioButton3", "appbar Ok");

            Assert.Equal(new[] { "089.5;Zulu;3", "094.7;Bravo;2" }, Saved("MyStationList.txt"));
        }
    }
}
