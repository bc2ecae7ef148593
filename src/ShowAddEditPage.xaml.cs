/*
 * Adds or edits one radio show: its frequency, title, start and stop times and the days it airs.
 * The constructor makes the page its own DataContext and loads the show list. Loaded reads the F
 * query value and, for EDIT, finds the show by frequency and title and fills the controls. The
 * MyText and MyStationName setters keep two error flags, and these decide whether the Ok button is
 * enabled. Ok either updates the matched show or appends a new one, then saves the list through
 * MyRadioStorage and navigates back.
 */
using System;
using System.Linq;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Navigation;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Resources;
using Microsoft.Devices;
using System.ComponentModel;


namespace MyRadio
{
    public partial class ShowAddEditPage : PhoneApplicationPage, INotifyPropertyChanged
    {
        #region Notification

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged so that bindings re-read the property. Only the MyText setter
        /// calls it, so a change to MyStationName raises no notification.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        #endregion

        /// <summary>
        /// Each page instance gets its own MyRadioStorage. Loaded searches its myShows list, Ok
        /// changes that list, and SaveShowList stores it.
        /// </summary>
        MyRadioStorage ShowStorage = new MyRadioStorage();
        

        #region Properties

        private string _myStationName;

        private string _myText;
        private int TimeChangeFlag = 0;
        // Both flags start true, so Ok stays disabled until a name and a valid frequency are entered.
        private bool ErrorFlagShowName = true;
        private bool ErrorFlagShowFreq = true;
        private MediaHistoryItem mhItem;
        private Uri uri;
        private StreamResourceInfo sri;
        /// <summary>
        /// Holds the ValueString a time picker had when it last unloaded. While it is empty, Loaded
        /// runs its setup. Once it is set, the ValueChanged handlers accept only a change whose old
        /// time string equals it.
        /// </summary>
        string OldTime = "";
        string Mode = "";

        #endregion
        bool Sun;
        bool Mon;
        bool Tues;
        bool Wed;
        bool Thur;
        bool Fri;
        bool Sat;

        /// <summary>
        /// Working copy of the show. In EDIT mode its Freq and Title keep the values found in
        /// Loaded, and Ok uses them as the key to find the stored show again.
        /// </summary>
        Show editShow;



        public string MyStationName
        {
            get
            {

                return _myStationName;
            }
            set
            {
                if (_myStationName != value)
                {
                    // Any change clears the name error and enables Ok unless a frequency error is
                    // set.
                    _myStationName = value;
                    ErrorFlagShowName = false;
                    if (!ErrorFlagShowFreq & !ErrorFlagShowName)
                    {
                        // The Ok button is found by its Text. If that button's text changes,
                        // neither this setter nor the frequency setter can enable or disable it
                        // any more.
                        foreach (ApplicationBarIconButton ab in ApplicationBar.Buttons)
                        {
                            if (ab.Text == "Ok")
                            {
                                ab.IsEnabled = true;
                            }
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Checks a typed frequency before storing it. A rejected value sets the frequency flag,
        /// sets the border thickness to 5 and disables Ok. An accepted value clears the border and
        /// enables Ok only if the name flag is also clear. The value is stored and PropertyChanged
        /// is raised whether it passed or not.
        /// </summary>
        public string MyText
        {
            get
            {

                return _myText;
            }
            set
            {

                try
                {
                    ErrorShowFreq.Text = "";

                    if (_myText != value)
                    {
                        // The pattern is anchored, so the whole input must match. Three digits
                        // need a leading 1, and the tenths digit must be odd. For example, 101.1
                        // and 88.5 pass, while 88.4 and 88.5x fail.
                        Regex regex = new Regex(@"^([1][0-9][0-9][.][13579]|[0-9][0-9][.][13579])$");
                        Match match;
                        match = regex.Match(value);
                        if (!match.Success)
                        {
                            ErrorShowFreq.Text = "无效的频率            ";
                            txtbxShowFreq.BorderThickness = new Thickness(5);
                            ErrorFlagShowFreq = true;
                            foreach (ApplicationBarIconButton ab in ApplicationBar.Buttons)
                            {
                                if (ab.Text == "Ok")
                                {
                                    ab.IsEnabled = false;
                                }
                            }
                        }

                        else if (Convert.ToDouble(value) <= 99.9 & value.Length > 4)
                        {
                            ErrorShowFreq.Text = "无效的频率            ";
                            txtbxShowFreq.BorderThickness = new Thickness(5);
                            ErrorFlagShowFreq = true;
                            foreach (ApplicationBarIconButton ab in ApplicationBar.Buttons)
                            {
                                if (ab.Text == "Ok")
                                {
                                    ab.IsEnabled = false;
                                }
                            }
                        }
                        else if (Convert.ToDouble(value) > 107.7 | Convert.ToDouble(value) < 84.7)
                        {
                            ErrorShowFreq.Text = "频率不是在84.7-107.7之间               ";
                            txtbxShowFreq.BorderThickness = new Thickness(5);
                            ErrorFlagShowFreq = true;
                            foreach (ApplicationBarIconButton ab in ApplicationBar.Buttons)
                            {
                                if (ab.Text == "Ok")
                                {
                                    ab.IsEnabled = false;
                                }
                            }
                        }

                        else
                        {
                            txtbxShowFreq.BorderThickness = new Thickness(0);
                            ErrorFlagShowFreq = false;

                            // The name flag starts true and only the MyStationName setter clears
                            // it, so a valid frequency alone does not enable Ok.
                            if (!ErrorFlagShowFreq & !ErrorFlagShowName)
                            {
                                foreach (ApplicationBarIconButton ab in ApplicationBar.Buttons)
                                {
                                    if (ab.Text == "Ok")
                                    {
                                        ab.IsEnabled = true;
                                    }
                                }
                            }

                        }

                        _myText = value;
                        OnPropertyChanged("MyText");

                    }
                }
                catch (Exception)
                {
                    txtbxShowFreq.BorderThickness = new Thickness(5);
                    ErrorFlagShowFreq = true;
                }

            }
        }


        public ShowAddEditPage()
        {
            InitializeComponent();
            // With the page as DataContext, bindings that have no explicit source resolve against
            // MyText and MyStationName, and they receive the notifications from OnPropertyChanged.
            DataContext = this;
            ShowStorage.GetShowList();

        }


        /// <summary>
        /// Sets up the page from the query string. A show is looked up only when both Freq and Show
        /// are present. If no stored show matches, editShow stays an empty Show and the controls
        /// keep their defaults.
        /// </summary>
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {

            string RadioMode = "";
            string tmpFreq = "";
            double editFreq = 0.0;
            string tmpTitle = "";

            // Loaded can run again when the page is shown again. Once a time picker's Unloaded has
            // put its value into OldTime, this setup is skipped, so the user's edits and editShow
            // are kept.
            if (OldTime == "")
            {
                // ADD is the default, so a missing or unrecognised F value still makes Ok save a
                // new show.
                Mode = "ADD";
                if (NavigationContext.QueryString.TryGetValue("F", out RadioMode))
                {
                    switch (RadioMode)
                    {
                        case "ADD":

                            Mode = "ADD";
                            ModeEditShowName.Visibility = Visibility.Collapsed;
                            ModeEditShowFreq.Visibility = Visibility.Collapsed;
                            txtbxShowName.Visibility = Visibility.Visible;
                            txtbxShowFreq.Visibility = Visibility.Visible;
                            editShow = new Show();
                            break;
                        case "EDIT":
                            Mode = "EDIT";
                            if (NavigationContext.QueryString.TryGetValue("Freq", out tmpFreq))
                            {
                                if (NavigationContext.QueryString.TryGetValue("Show", out tmpTitle))
                                {
                                    editFreq = Convert.ToDouble(tmpFreq);
                                    // The query string arrives unescaped, so this only turns a
                                    // literal "%20" in a title into a space.
                                    tmpTitle = tmpTitle.Replace("%20", " ");
                                    editShow = new Show();
                                    foreach (var show in ShowStorage.myShows)
                                    {
                                        if (show.Freq == editFreq & show.Title == tmpTitle)
                                        {
                                            editShow.Freq = show.Freq;
                                            editShow.DayOfWeek = show.DayOfWeek;
                                            editShow.Title = show.Title;
                                            editShow.StartTime = show.StartTime;
                                            editShow.StopTime = show.StopTime;

                                            tpShowStartTime.Value = Convert.ToDateTime(show.StartTime);
                                            tpShowStopTime.Value = Convert.ToDateTime(show.StopTime);
                                            txtBlkFreq.Text = "Show Station Frequency";
                                            txtBlkShowName.Text = "Show Name";
                                            txtbxShowName.Text = show.Title;
                                            // The format #00.0 gives at least two integer digits
                                            // and one decimal: 88.5 shows as 88.5, 101.1 as 101.1
                                            // and 9.5 as 09.5.
                                            txtbxShowFreq.Text = show.Freq.ToString("#00.0");
                                            ModeEditShowName.Text = txtbxShowName.Text;
                                            ModeEditShowFreq.Text = txtbxShowFreq.Text;
                                            // Name and frequency form the lookup key, so edit mode
                                            // shows them read-only. Only the times and days can be
                                            // changed.
                                            txtbxShowName.Visibility = Visibility.Collapsed;
                                            txtbxShowFreq.Visibility = Visibility.Collapsed;
                                            ModeEditShowName.Visibility = Visibility.Visible;
                                            ModeEditShowFreq.Visibility = Visibility.Visible;

                                            popDaysOfWeek(editShow.DayOfWeek);
                                            break;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the boxes named in a day string built by bldDayWeekString; for example, "Su-M-F"
        /// checks Sunday, Monday and Friday. It only checks boxes and never clears one. Each code
        /// is unique as a substring, and TU and TH keep Tuesday and Thursday apart.
        /// </summary>
        private void popDaysOfWeek(String DayWeek)
        {
            // When Sunday is present it is always written first, so StartsWith is enough.
            if (DayWeek.StartsWith("Su"))
            {
                chkBxSun.IsChecked = true;
            }
            if (DayWeek.Contains("Sa"))
            {
                chkBxSat.IsChecked = true;
            }
            if (DayWeek.Contains("M"))
            {
                chkBxMon.IsChecked = true;
            }
            if (DayWeek.Contains("TU"))
            {
                chkBxTues.IsChecked = true;
            }
            if (DayWeek.Contains("W"))
            {
                chkBxWed.IsChecked = true;
            }
            if (DayWeek.Contains("TH"))
            {
                chkBxThur.IsChecked = true;
            }
            if (DayWeek.Contains("F"))
            {
                chkBxFri.IsChecked = true;
            }
        }
        #region DateTime button logic
        /// <summary>
        /// Copies the new start time into editShow and the picker only when the old time's short
        /// string equals OldTime. While OldTime is empty, no change is applied here. Ok reads
        /// editShow only in edit mode; add mode reads the pickers directly.
        /// </summary>
        private void tpShowStartTime_ValueChanged(object sender, DateTimeValueChangedEventArgs e)
        {
            string tmpOld = e.OldDateTime.Value.ToShortTimeString();
            if (tmpOld == OldTime)
            {
                editShow.StartTime = e.NewDateTime.Value.ToShortTimeString();
                tpShowStartTime.Value = e.NewDateTime.Value;
                TimeChangeFlag = TimeChangeFlag +1;
            }
        }

        /// <summary>
        /// Follows the same rule as the start picker, applied to StopTime.
        /// </summary>
        private void tpShowStopTime_ValueChanged(object sender, DateTimeValueChangedEventArgs e)
        {
            string tmpOld = e.OldDateTime.Value.ToShortTimeString();
            if (tmpOld == OldTime)
            {
                editShow.StopTime = e.NewDateTime.Value.ToShortTimeString();
                tpShowStopTime.Value = e.NewDateTime.Value;
                TimeChangeFlag = TimeChangeFlag + 1;
            }
        }

        /// <summary>
        /// Saves the picker's displayed value on unload; both the ValueChanged check and the Loaded
        /// guard depend on it. Both pickers write the same OldTime field, so the last picker to
        /// unload sets it.
        /// </summary>
        private void tpShowStartTime_Unloaded(object sender, RoutedEventArgs e)
        {
            OldTime = tpShowStartTime.ValueString;
        }

        private void tpShowStopTime_Unloaded(object sender, RoutedEventArgs e)
        {
            OldTime = tpShowStopTime.ValueString;
        }
        #endregion
        #region Days of Week check box code
        private void chkBxSun_Click(object sender, RoutedEventArgs e)
        {
            if (chkBxSun.IsChecked == true)
            {
                Sun = true;
            }
            else
            {
                Sun = false;
            }
        }

        private void chkBxMon_Click(object sender, RoutedEventArgs e)
        {
            if (chkBxMon.IsChecked == true)
            {
                Mon = true;
            }
            else
            {
                Mon = false;
            }
        }

        private void chkBxTues_Click(object sender, RoutedEventArgs e)
        {
            if (chkBxTues.IsChecked == true)
            {
                Tues = true;
            }
            else
            {
                Tues = false;
            }
        }

        private void chkBxWed_Click(object sender, RoutedEventArgs e)
        {
            if (chkBxWed.IsChecked == true)
            {
                Wed = true;
            }
            else
            {
                Wed = false;
            }
        }

        private void chkBxThur_Click(object sender, RoutedEventArgs e)
        {
            if (chkBxThur.IsChecked == true)
            {
                Thur = true;
            }
            else
            {
                Thur = false;
            }
        }

        private void chkBxFri_Click(object sender, RoutedEventArgs e)
        {
            if (chkBxFri.IsChecked == true)
            {
                Fri = true;
            }
            else
            {
                Fri = false;
            }
        }

        private void chkBxSat_Click(object sender, RoutedEventArgs e)
        {
            if (chkBxSat.IsChecked == true)
            {
                Sat = true;
            }
            else
            {
                Sat = false;
            }
        }
        #endregion
        /// <summary>
        /// Joins the checked days in the fixed order Su, M, TU, W, TH, F, Sa, putting a hyphen
        /// before each entry after the first. Monday, Wednesday and Saturday give "M-W-Sa", and no
        /// checked day gives an empty string. popDaysOfWeek depends on these codes.
        /// </summary>
        private String bldDayWeekString()
        {
            StringBuilder tmpString = new StringBuilder();
            if (chkBxSun.IsChecked == true)
            {
                tmpString.Append("Su");
            }
            if (chkBxMon.IsChecked == true)
            {
                if (tmpString.Length > 0)
                {
                    tmpString.Append("-M");
                }
                else
                {
                    tmpString.Append("M");
                }
            }
            if (chkBxTues.IsChecked == true)
            {
                if (tmpString.Length > 0)
                {
                    tmpString.Append("-TU");
                }
                else
                {
                    tmpString.Append("TU");
                }
            }
            if (chkBxWed.IsChecked == true)
            {
                if (tmpString.Length > 0)
                {
                    tmpString.Append("-W");
                }
                else
                {
                    tmpString.Append("W");
                }
            }
            if (chkBxThur.IsChecked == true)
            {
                if (tmpString.Length > 0)
                {
                    tmpString.Append("-TH");
                }
                else
                {
                    tmpString.Append("TH");
                }
            }
            if (chkBxFri.IsChecked == true)
            {
                if (tmpString.Length > 0)
                {
                    tmpString.Append("-F");
                }
                else
                {
                    tmpString.Append("F");
                }
            }
            if (chkBxSat.IsChecked == true)
            {
                if (tmpString.Length > 0)
                {
                    tmpString.Append("-Sa");
                }
                else
                {
                    tmpString.Append("Sa");
                }
            }
            return tmpString.ToString();

        }
        /// <summary>
        /// Saves the show and returns to the previous page. The two Mode checks are separate ifs,
        /// but Mode holds one value, so at most one branch runs.
        /// </summary>
        private void ApplicationBarIconButtonOk_Click(object sender, EventArgs e)
        {

            if (Mode == "EDIT")
            {
                // Matches on the Freq and Title kept from Loaded and replaces only the times and
                // days. If nothing matches, the list is saved unchanged.
                foreach (var show in ShowStorage.myShows)
                {
                    if (show.Freq == editShow.Freq & show.Title == editShow.Title)
                    {
                        show.StartTime = editShow.StartTime;
                        show.StopTime = editShow.StopTime;
                        show.DayOfWeek = bldDayWeekString();
                        break;
                    }
                }
                ShowStorage.SaveShowList();
                NavigationService.GoBack();
            }
            if (Mode == "ADD")
            {
                editShow = new Show();
                // Ok is enabled only while both error flags are clear. The time pickers are read
                // through .Value.Value, which throws if a picker holds no time.
                editShow.Freq = Convert.ToDouble(txtbxShowFreq.Text);
                editShow.Title = txtbxShowName.Text;
                editShow.StartTime = tpShowStartTime.Value.Value.ToShortTimeString();
                editShow.StopTime = tpShowStopTime.Value.Value.ToShortTimeString();
                editShow.DayOfWeek = bldDayWeekString();
                // The show is appended as is, so the list can hold two shows with the same
                // frequency and title. Edit lookups then stop at the first of them.
                ShowStorage.myShows.Add(editShow);

                ShowStorage.SaveShowList();

                try
                {
                    // Records the station in the phone's media history with a title such as "FM
                    // 88.5" and an image from the app package. The formatted frequency goes under
                    // the PlayerContext key MyRadioStation. Exceptions are ignored, since the show
                    // is already saved, and navigation still happens.
                    mhItem = new MediaHistoryItem();
                    uri = new Uri("RadioBoxMHSM.png", UriKind.Relative);
                    sri = Application.GetResourceStream(uri);
                    mhItem.ImageStream = sri.Stream;
                    mhItem.Source = "";
                    mhItem.Title = "FM " + editShow.Freq.ToString("#00.0");
                    mhItem.PlayerContext.Add("MyRadioStation", editShow.Freq.ToString("#00.0"));
                    MediaHistory.Instance.WriteAcquiredItem(mhItem);
                }
                catch (Exception)
                {
                }
                NavigationService.GoBack();
            }
                
        }

        private void ApplicationBarIconButtonCancel_Click(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }

        /// <summary>
        /// Reacts to binding validation. Removed hides the error border and empties the message,
        /// and any other action shows both. The text block stays visible either way, so an empty
        /// message shows nothing.
        /// </summary>
        private void ContentPanel_BindingValidationError(object sender, ValidationErrorEventArgs e)
        {
            errorBorder.Opacity = (e.Action == ValidationErrorEventAction.Removed) ? 0 : 100;
            ErrorShowFreq.Text = (e.Action == ValidationErrorEventAction.Removed) ? "" : "无效的频率.  值应该在84.7 和 107.7之间                     ";
            ErrorShowFreq.Visibility = Visibility.Visible;
        }
        private void txtbxShowFreq_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

    }
}
