/*
 * Drives the show list and the add/edit page through the app bar, then checks the page's controls
 * and the lines written to MyShowList.txt. A saved line holds the frequency with three integer
 * digits, the days joined by "-", the start time, the stop time and the title, such as
 * "094.7;M-W-F;start;stop;title".
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Devices;
using Microsoft.Phone.Shell;
using Xunit;

namespace MyRadio.Tests
{
    /// <summary>
    /// The show list and the show add/edit page.
    /// </summary>
    public class ShowTests : PhoneTest
    {
        /// <summary>
        /// Built from DateTime.Today in the current culture, as AllDay's times are, so the expected
        /// lines match in any locale.
        /// </summary>
        private static readonly string Midnight = DateTime.Today.ToShortTimeString();

        private static readonly string LastMinute = DateTime.Today.AddMinutes(1439).ToShortTimeString();

        [Fact]
        public void ShowListShowsTheShowsAndDeletesOneAfterConfirmation()
        {
            SaveShows(AllDay(94.7, "Sam and Sam", "M"), AllDay(94.7, "Alex Kay", "F"));
            Start();
            Do("appbar my shows");
            Assert.Equal(new[] { "Sam and Sam", "Alex Kay" }, Named<ListBox>("MyShowList").ItemsSource.Cast<Show>().Select(s => s.Title));

            // Index 1 picks the second show. The dialog names that show and hides the app bar
            // until it closes.
            Do("select MyShowList 1", "appbar Delete");
            Assert.Equal("Are You Sure You Want To Delete Show Alex Kay?", Text("DeleteMsg"));
            Assert.False(Page.ApplicationBar.IsVisible);

            Do("tap DeleteBtn");
            // Only the remaining show is written back, with 94.7 padded to "094.7".
            Assert.Equal(new[] { "094.7;M;" + Midnight + ";" + LastMinute + ";Sam and Sam" }, Saved("MyShowList.txt"));
            Assert.True(Page.ApplicationBar.IsVisible);
        }

        [Fact]
        public void CancelAndBackCloseTheDeleteDialogWithoutDeleting()
        {
            SaveShows(AllDay(94.7, "Sam and Sam", "M"));
            Start();
            Do("appbar my shows", "select MyShowList 0", "appbar Delete", "tap CancelBtn");
            Assert.Equal(Visibility.Collapsed, Named<Canvas>("DeleteDialog").Visibility);
            Assert.True(Page.ApplicationBar.IsVisible);

            // Back with the dialog open only closes the dialog, and the page stays the show list.
            Do("appbar Delete", "back");
            Assert.IsType<ShowList>(Page);
            Assert.Equal(Visibility.Collapsed, Named<Canvas>("DeleteDialog").Visibility);
            Assert.Single(Saved("MyShowList.txt"));
        }

        [Fact]
        public void AddingAShowSavesItsTimesAndDays()
        {
            Start();
            // Pressing Ok before any field is filled leaves the add page open.
            Do("appbar my shows", "appbar Add", "appbar Ok", "set txtbxShowName Sam and Sam");
            Assert.IsType<ShowAddEditPage>(Page);

            Do("set txtbxShowFreq 94.7",
                "pick tpShowStartTime 00:00", "pick tpShowStopTime 23:59", "tap chkBxMon", "tap chkBxWed", "tap chkBxFri", "appbar Ok");

            Assert.IsType<ShowList>(Page);
            // Ticking Mon, Wed and Fri gives "M-W-F". Adding a show also records a media history
            // item named for its frequency.
            Assert.Equal(new[] { "094.7;M-W-F;" + Midnight + ";" + LastMinute + ";Sam and Sam" }, Saved("MyShowList.txt"));
            Assert.Equal("FM 94.7", MediaHistory.Instance.AcquiredItems.Single().Title);
        }

        /// <summary>
        /// The error text and the Ok button's IsEnabled change together, and the trailing spaces
        /// must match. 94.7 is already saved yet raises no error, while a leading zero or a
        /// trailing letter does.
        /// </summary>
        [Theory]
        [InlineData("94.4", "无效的频率            ")]
        [InlineData("094.5", "无效的频率            ")]
        [InlineData("107.9", "频率不是在84.7-107.7之间               ")]
        [InlineData("94.7x", "无效的频率            ")]
        [InlineData("94.7", "")]
        public void AddChecksTheFrequencyButNotForDuplicates(string frequency, string error)
        {
            SaveShows(AllDay(94.7, "Sam and Sam", "M"));
            Start();
            Do("appbar my shows", "appbar Add", "set txtbxShowName Sam", "set txtbxShowFreq " + frequency);

            Assert.Equal(error, Text("ErrorShowFreq"));
            Assert.Equal(error == "", Page.ApplicationBar.Buttons.Cast<ApplicationBarIconButton>().Single(b => b.Text == "Ok").IsEnabled);
        }

        [Theory]
        [InlineData("Sam and Sam")]
        [InlineData("Sam & Max #1 + 100%")]
        public void EditingAShowChangesItsTimeAndDaysInPlace(string title)
        {
            // "Su-TU-Sa" ticks the Sun, Tues and Sat boxes, as the next assertions show.
            SaveShows(AllDay(94.7, title, "Su-TU-Sa"));
            Start();
            Do("appbar my shows", "select MyShowList 0", "appbar Edit");
            // In edit mode the title sits in a label and the name box is hidden.
            Assert.Equal(title, Text("ModeEditShowName"));
            Assert.Equal(Visibility.Collapsed, Named<TextBox>("txtbxShowName").Visibility);
            Assert.Equal(new bool?[] { true, false, true, false, false, false, true },
                new[] { "Sun", "Mon", "Tues", "Wed", "Thur", "Fri", "Sat" }.Select(day => Named<CheckBox>("chkBx" + day).IsChecked));

            // Ticking Mon after the others still writes "Su-M-TU-Sa", because days are saved in
            // week order on the same single line.
            Do("pick tpShowStartTime 06:30", "tap chkBxMon", "appbar Ok");

            string start = DateTime.Today.AddHours(6.5).ToShortTimeString();
            // The second title's &, #, + and % characters come back unchanged.
            Assert.Equal(new[] { "094.7;Su-M-TU-Sa;" + start + ";" + LastMinute + ";" + title }, Saved("MyShowList.txt"));
        }
    }
}
