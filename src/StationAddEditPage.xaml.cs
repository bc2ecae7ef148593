/*
 * Adds a new station or edits a stored one, choosing the mode from the query-string value F, ADD
 * or EDIT, where EDIT also passes Freq. The station list is loaded once in the constructor. On
 * load the page fills its fields and disables push buttons 1 to 4 already held by other stations.
 * The page is its own data context, and the MyText and MyStationName setters validate frequency
 * and name, keep two error flags and enable Ok only when both are clear. Ok writes the station
 * into the list, saves and goes back, and an added station also gets a media history entry.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.ComponentModel;
using Microsoft.Devices;
using System.Windows.Resources;
using System.Text.RegularExpressions;
using System.Windows.Controls.Primitives;
using Microsoft.Phone.Shell;


namespace MyRadio
{
    public partial class StationAddEditPage : PhoneApplicationPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the station list loaded in the constructor; every lookup, duplicate check and save
        /// on this page goes through this one instance.
        /// </summary>
        MyRadioStorage stationStorage = new MyRadioStorage();
        /// <summary>
        /// In EDIT, a copy of the stored station whose frequency matches Freq; in ADD, the station
        /// built when Ok is pressed.
        /// </summary>
        Station editStation;
        /// <summary>
        /// Both flags start true, so the setters enable Ok only after a valid frequency and a name
        /// have each been set at least once.
        /// </summary>
        bool ErrorFlagStationFreq = true;
        bool ErrorFlagStationName = true;
        /// <summary>
        /// Stays empty if F is missing or unknown, in which case Ok neither saves nor navigates.
        /// </summary>
        string Mode = "";

        public StationAddEditPage()
        {
            // Any exception while building the page or loading the list is caught and ignored
            // here.
            try
            {
                InitializeComponent();
                this.DataContext = this;

                stationStorage.GetStationList();
            }
            catch (Exception) { }
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            string bMode = "";
            string bFrequency = "";
            double iFreq = 0.0;
            
            // Without F the page loads with no mode set and no fields filled.
            if (NavigationContext.QueryString.TryGetValue("F", out bMode))
            {
                switch (bMode)
                {
                    case "ADD":
                        Mode = "ADD";
                        setRadioPushButtonsForAdd();
                        // In ADD the editable frequency box stays and the read-only frequency text
                        // is hidden.
                        EditModeFreq.Visibility = Visibility.Collapsed;
                    break;

                    case "EDIT":
                        Mode = "EDIT";
                        if (NavigationContext.QueryString.TryGetValue("Freq", out bFrequency))
                        {

                            iFreq = Convert.ToDouble(bFrequency);

                            editStation = new Station();

                            // Stations are matched by exact equality with the parsed frequency; if
                            // none matches, editStation stays a new Station and the fields stay
                            // blank.
                            foreach (Station station in stationStorage.myStations)
                            {
                                if (station.Freq == iFreq)
                                {
                                    editStation.Freq = station.Freq;
                                    editStation.StationName = station.StationName;
                                    editStation.MyRadioPushButton = station.MyRadioPushButton;
                                    // With the "#00.0" format 98.5 shows as "98.5" and 101.3 as
                                    // "101.3".
                                    txtBxFrequency.Text = editStation.Freq.ToString("#00.0");
                                    EditModeFreq.Visibility = Visibility.Visible;
                                    EditModeFreq.Text = editStation.Freq.ToString("#00.0");
                                    // In EDIT the frequency cannot be changed: the box is hidden
                                    // and the value is shown as text.
                                    txtBxFrequency.Visibility = Visibility.Collapsed;
                                    txtBlkFrequency.Text = "Station Frequency";
                                    txtBxStationName.Text = editStation.StationName;

                                    // Runs after editStation.Freq is set, because it compares
                                    // every station against that value.
                                    setRadioPushButtons();

                                    // "0" selects the no-push-button box, and any value other than
                                    // "1" to "4" does the same through the default case.
                                    if (editStation.MyRadioPushButton == "0")
                                    {
                                        chkBxNoPushBtn.IsChecked = true;
                                    }
                                    else
                                    {
                                        chkBxNoPushBtn.IsChecked = false;
                                        switch (editStation.MyRadioPushButton)
                                        {
                                            case "1":
                                                radioButton1.IsChecked = true;
                                                break;

                                            case "2":
                                                radioButton2.IsChecked = true;
                                                break;

                                            case "3":
                                                radioButton3.IsChecked = true;
                                                break;

                                            case "4":
                                                radioButton4.IsChecked = true;
                                                break;

                                            default:
                                                chkBxNoPushBtn.IsChecked = true;
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }
        private void setRadioPushButtonsForAdd()
        {
            // Each of buttons 1 to 4 held by any stored station is unchecked and disabled, so a
            // new station can take only a free button.
            foreach (Station station in stationStorage.myStations)
            {
                switch (station.MyRadioPushButton)
                {
                    case "1":
                        radioButton1.IsChecked = false;
                        radioButton1.IsEnabled = false;
                        break;

                    case "2":
                        radioButton2.IsChecked = false;
                        radioButton2.IsEnabled = false;
                        break;

                    case "3":
                        radioButton3.IsChecked = false;
                        radioButton3.IsEnabled = false;
                        break;

                    case "4":
                        radioButton4.IsChecked = false;
                        radioButton4.IsEnabled = false;
                        break;
                }
            }
        }
        private void setRadioPushButtons()
        {
            foreach (Station station in stationStorage.myStations)
            {
                switch (station.MyRadioPushButton)
                {
                    case "1":
                        // Same as the ADD version, except that the edited station's own button,
                        // found by equal frequency, stays enabled so it can be kept.
                        if (station.Freq != editStation.Freq)
                        {
                            radioButton1.IsChecked = false;
                            radioButton1.IsEnabled = false;
                        }
                        break;

                    case "2":
                        if (station.Freq != editStation.Freq)
                        {
                            radioButton2.IsChecked = false;
                            radioButton2.IsEnabled = false;
                        }
                        break;

                    case "3":
                        if (station.Freq != editStation.Freq)
                        {
                            radioButton3.IsChecked = false;
                            radioButton3.IsEnabled = false;
                        }
                        break;

                    case "4":
                        if (station.Freq != editStation.Freq)
                        {
                            radioButton4.IsChecked = false;
                            radioButton4.IsEnabled = false;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        private void chkBxNoPushBtn_Checked(object sender, RoutedEventArgs e)
        {
            // The null checks let this run when some controls are not yet assigned, as when the
            // event fires during InitializeComponent.
            if (chkBxNoPushBtn != null)
            {
                // Checking the box clears all four radio buttons, and each radio click in turn
                // unchecks the box, so the two choices exclude each other.
                if ((bool)chkBxNoPushBtn.IsChecked)
                {
                    if (radioButton1 != null) { radioButton1.IsChecked = false; }
                    if (radioButton2 != null) { radioButton2.IsChecked = false; }
                    if (radioButton3 != null) { radioButton3.IsChecked = false; }
                    if (radioButton4 != null) { radioButton4.IsChecked = false; }
                }
            }
        }

        private void radioButton1_Click(object sender, RoutedEventArgs e)
        {
            chkBxNoPushBtn.IsChecked = false;
        }

        private void radioButton2_Click(object sender, RoutedEventArgs e)
        {
            chkBxNoPushBtn.IsChecked = false;
        }

        private void radioButton3_Click(object sender, RoutedEventArgs e)
        {
            chkBxNoPushBtn.IsChecked = false;
        }

        private void radioButton4_Click(object sender, RoutedEventArgs e)
        {
            chkBxNoPushBtn.IsChecked = false;
        }

        private void txtBxFrequency_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        private void ContentPanel_BindingValidationError(object sender, ValidationErrorEventArgs e)
        {
            // The red border and the message show only while a binding error is active and hide
            // when the error is removed.
            errorBorder.Opacity = (e.Action == ValidationErrorEventAction.Removed) ? 0 : 100;
            ErrorStationFreq.Text = (e.Action == ValidationErrorEventAction.Removed) ? "" : "无效的频率.  值应该在84.7 和 107.7之间                     ";
            // Visibility is set in both cases; on removal it is the emptied text that makes the
            // message disappear.
            ErrorStationFreq.Visibility = Visibility.Visible;
        }

        private void ApplicationBarIconButton_Ok_Click(object sender, EventArgs e)
        {
            // EDIT updates the stored station with the same frequency in place: the name from the
            // text box and the push button from the radio buttons.
            if (Mode == "EDIT")
            {
                foreach (Station station in stationStorage.myStations)
                {
                    if (station.Freq == editStation.Freq)
                    {
                        station.StationName = txtBxStationName.Text;

                        // Buttons are read in order 1 to 4; with none checked a single space is
                        // stored, which the loaded handler later shows as no push button through
                        // its default case.
                        if ((bool)radioButton1.IsChecked)
                        {
                            editStation.MyRadioPushButton = "1";
                        }
                        else if ((bool)radioButton2.IsChecked)
                        {
                            editStation.MyRadioPushButton = "2";
                        }
                        else if ((bool)radioButton3.IsChecked)
                        {
                            editStation.MyRadioPushButton = "3";
                        }
                        else if ((bool)radioButton4.IsChecked)
                        {
                            editStation.MyRadioPushButton = "4";
                        }
                        else
                        {
                            editStation.MyRadioPushButton = " ";
                        }

                        // The name is set on the stored object directly, while the push button
                        // goes through editStation first.
                        station.MyRadioPushButton = editStation.MyRadioPushButton;
                        break;
                    }
                }

                // Saved after the loop whether or not a station matched.
                stationStorage.SaveStationList();

                NavigationService.GoBack();
            }

            // Not an else: after GoBack in EDIT this check still runs, but Mode is EDIT so it is
            // skipped.
            if (Mode == "ADD")
            {
                editStation = new Station();

                editStation.StationName = txtBxStationName.Text;
                editStation.Freq = Convert.ToDouble(txtBxFrequency.Text);
                editStation.MyRadioPushButton = " ";

                // Each button counts only if enabled and checked; the checks are independent, so
                // if several pass the highest number wins.
                if ((radioButton1.IsEnabled) && ((bool)radioButton1.IsChecked))
                {
                    editStation.MyRadioPushButton = "1";
                }
                if ((radioButton2.IsEnabled) && ((bool)radioButton2.IsChecked))
                {
                    editStation.MyRadioPushButton = "2";
                }
                if ((radioButton3.IsEnabled) && ((bool)radioButton3.IsChecked))
                {
                    editStation.MyRadioPushButton = "3";
                }
                if ((radioButton4.IsEnabled) && ((bool)radioButton4.IsChecked))
                {
                    editStation.MyRadioPushButton = "4";
                }

                // The station is added and saved before the media history step, so a failure there
                // cannot undo the save.
                stationStorage.myStations.Add(editStation);
                stationStorage.SaveStationList();
                
                Microsoft.Devices.MediaHistoryItem mhItem;
                Uri uri;
                StreamResourceInfo sri;

                // Any failure while building or writing the media history item is ignored.
                try
                {
                    mhItem = new Microsoft.Devices.MediaHistoryItem();
                    uri = new Uri("RadioBoxMHSM.png", UriKind.Relative);
                    sri = Application.GetResourceStream(uri);
                    mhItem.ImageStream = sri.Stream;
                    mhItem.Source = "";
                    // With the "#00.0" format 98.5 gives "FM 98.5" and 101.3 gives "FM 101.3".
                    mhItem.Title = "FM " + editStation.Freq.ToString("#00.0");
                    // The player context carries the formatted frequency under the key
                    // MyRadioStation.
                    mhItem.PlayerContext.Add("MyRadioStation", editStation.Freq.ToString("#00.0"));
                    Microsoft.Devices.MediaHistory.Instance.WriteAcquiredItem(mhItem);
                }
                catch (Exception) {}

                // Navigates back whether or not the history entry was written.
                NavigationService.GoBack();
            }
        }
       

        private void ApplicationBarIconButton_Cancel_Click(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property when any handler is attached.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private string _myStationName;
        public string MyStationName
        {
            get { return _myStationName; }
            set
            {
                // Any new value, including empty text, clears the name flag; nothing in this
                // setter sets it back to true.
                if (_myStationName != value)
                {
                    _myStationName = value;
                    OnPropertyChanged("MyStationName");
                    ErrorFlagStationName = false;

                    if (!ErrorFlagStationFreq && !ErrorFlagStationName)
                    {
                        // The Ok button is found by its Text being "Ok"; if that text changes,
                        // every enable and disable on this page stops finding it.
                        foreach (ApplicationBarIconButton appBarBtn in ApplicationBar.Buttons)
                        {
                            if (appBarBtn.Text == "Ok")
                            {
                                appBarBtn.IsEnabled = true;
                            }
                        }
                    }
                }
            }
        }

        private string _myText;
        public string MyText
        {
            get { return _myText; }
            set
            {
                Regex re;
                Match m;

                try
                {
                    // An unchanged value skips all checks and leaves flags and messages as they
                    // are.
                    if (_myText != value)
                    {
                        // Checks run in order: pattern, length, range, then duplicate in ADD only.
                        // The first failure shows a message, thickens the border, sets the
                        // frequency flag and disables Ok, yet still stores the value and raises
                        // PropertyChanged before returning.
                        ErrorStationFreq.Text = "";
                        // The pattern is anchored, so the whole text must match. The tenths digit
                        // must be odd: "98.5" and "101.3" match, "98.4", "98.5x" and "101.15" do
                        // not.
                        re = new Regex("^([1][0-9][0-9][.][13579]|[0-9][0-9][.][13579])$");
                        m = re.Match(value);

                        if (!m.Success)
                        {
                            ErrorStationFreq.Text = "无效的频率            ";
                            txtBxFrequency.BorderThickness = new Thickness(5);
                            ErrorFlagStationFreq = true;
                            foreach (ApplicationBarIconButton appBarBtn in ApplicationBar.Buttons)
                            {
                                if (appBarBtn.Text == "Ok")
                                {
                                    appBarBtn.IsEnabled = false;
                                }
                            }
                            
                            _myText = value;
                            OnPropertyChanged("MyText");
                            return;
                        }
                        
                        // A valid value up to 99.9 has at most four characters, like "98.5".
                        // Longer text such as "098.5" or "98.55" already fails the pattern.
                        if ((Convert.ToDouble(value) <= 99.9) && (value.Length > 4))
                        {
                            ErrorStationFreq.Text = "无效的频率            ";
                            txtBxFrequency.BorderThickness = new Thickness(5);
                            ErrorFlagStationFreq = true;
                            foreach (ApplicationBarIconButton appBarBtn in ApplicationBar.Buttons)
                            {
                                if (appBarBtn.Text == "Ok")
                                {
                                    appBarBtn.IsEnabled = false;
                                }
                            }

                            _myText = value;
                            OnPropertyChanged("MyText");
                            return;
                        }

                        // Bounds are inclusive: 84.7 and 107.7 pass, while 84.5 and 107.9 match
                        // the pattern but fail here.
                        if ((Convert.ToDouble(value) > 107.7) || (Convert.ToDouble(value) < 84.7))
                        {
                            ErrorStationFreq.Text = "不是在84.7 和 107.7 之间        ";
                            txtBxFrequency.BorderThickness = new Thickness(5);
                            ErrorFlagStationFreq = true;
                            foreach (ApplicationBarIconButton appBarBtn in ApplicationBar.Buttons)
                            {
                                if (appBarBtn.Text == "Ok")
                                {
                                    appBarBtn.IsEnabled = false;
                                }
                            }

                            _myText = value;
                            OnPropertyChanged("MyText");
                            return;
                        }

                        // Only ADD checks for duplicates; in EDIT the frequency box is hidden.
                        if (Mode == "ADD")
                        {
                            if (checkFreq(Convert.ToDouble(value)))
                            {
                                ErrorStationFreq.Text = "Station Already In Station List Use Edit";
                                txtBxFrequency.BorderThickness = new Thickness(5);
                                ErrorFlagStationFreq = true;
                                foreach (ApplicationBarIconButton appBarBtn in ApplicationBar.Buttons)
                                {
                                    if (appBarBtn.Text == "Ok")
                                    {
                                        appBarBtn.IsEnabled = false;
                                    }
                                }

                                _myText = value;
                                OnPropertyChanged("MyText");
                                return;
                            }
                        }

                        // This point is reached only if every check passed, so the error state is
                        // cleared, and Ok is enabled once a name has been entered too.
                        txtBxFrequency.BorderThickness = new Thickness(0);
                        ErrorFlagStationFreq = false;
                        ErrorStationFreq.Text = "";
                        // Ok is enabled only if the name flag has been cleared as well.
                        if (!(ErrorFlagStationFreq) && !(ErrorFlagStationName))
                        {
                            foreach (ApplicationBarIconButton appBarBtn in ApplicationBar.Buttons)
                            {
                                if (appBarBtn.Text == "Ok")
                                {
                                    appBarBtn.IsEnabled = true;
                                }
                            }
                            
                        }
                        _myText = value;
                        OnPropertyChanged("MyText");
                   }                  
                }
                catch(Exception) 
                {
                    // Any exception from the checks thickens the border and sets the frequency
                    // flag, but the value is not stored and the Ok button is left as it was.
                    txtBxFrequency.BorderThickness = new Thickness(5);
                    ErrorFlagStationFreq = true;
                }
            }
        }
        
        /// <summary>
        /// Returns true when any stored station has exactly this frequency, stopping at the first
        /// match; if enumeration throws, it returns false.
        /// </summary>
        private bool checkFreq(double stationFreq){

            bool retVal = false;
            try
            {
                foreach (Station station in stationStorage.myStations)
                {
                    if (station.Freq == stationFreq)
                    {
                        retVal = true;
                        break;
                    }
                }

                return retVal;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
 }
