/*
 * Drives the main FM radio page. A slider holds the tuned frequency, and each change to it retunes
 * a RadioDevice, redraws a segmented frequency readout, looks up a matching station name or show
 * in the lists from MyRadioStorage, and publishes a now-playing entry to the phone's media
 * history. Preset buttons and the scan button only move slider1.Value and let the ValueChanged
 * handler do the retuning. Mode radio buttons, power state and frequency are written to
 * PhoneApplicationService.State when the page is left and read back in OnNavigatedTo.
 * OnNavigatedTo also reloads the lists and accepts a station passed in the query string under the
 * same MyRadioStation key that the media entries carry.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Navigation;
using System.Device.Location;
using System.IO;
using Microsoft.Phone.Shell;

namespace MyRadio
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Holds PhoneApplicationService.Current, whose State dictionary carries the mode flags,
        /// power flag and frequency from OnNavigatedFrom to OnNavigatedTo; the radio-button click
        /// handlers write their own flag into it as well.
        /// </summary>
        PhoneApplicationService phoneAppService;


        // Declare Global variables
        private MyRadioStorage myLists;
        private Stations myStations;
        /// <summary>
        /// Tuner used by the slider, power toggle and navigation code. OnNavigatedTo replaces it
        /// with new instances before switching power on or off, so later setFreq calls from
        /// ValueChanged go to whichever instance was assigned last.
        /// </summary>
        private RadioDevice myRadioDevice;
        /// <summary>
        /// The media entry, image URI and resource stream are rebuilt from scratch each time a
        /// now-playing or recent-play entry is published; no value carries over from one publish to
        /// the next.
        /// </summary>
        private Microsoft.Devices.MediaHistoryItem mhItem;
        private Uri uri;
        private System.Windows.Resources.StreamResourceInfo sri;

        // Constructor
        public MainPage()
        {
            // Must run first, because the ApplicationBar buttons, slider1, RadioPower and the
            // segment elements used below are created by it.
            InitializeComponent();

            phoneAppService = PhoneApplicationService.Current;

            // Response to a theme change
            Visibility v1 = (Visibility)Resources["PhoneLightThemeVisibility"];
            // The icons at ApplicationBar indexes 0 to 3 switch between the Lite and Dark image
            // sets. The bar must hold at least four buttons at those indexes, each an
            // ApplicationBarIconButton, or the cast throws. OnNavigatedTo runs the same block
            // again, so the icons are set anew on every arrival.
            Visibility v2 = (Visibility)Resources["PhoneDarkThemeVisibility"];
            if (v1 == Visibility.Visible) //Light theme
            {
                ((ApplicationBarIconButton)ApplicationBar.Buttons[0]).IconUri = new Uri("/Images/LiteRadioButtonOne.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[1]).IconUri = new Uri("/Images/LiteRadioButtonTwo.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[2]).IconUri = new Uri("/Images/LiteRadioButtonThree.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[3]).IconUri = new Uri("/Images/LiteRadioButtonFour.png", UriKind.Relative);
            }
            else if (v2 == Visibility.Visible) //Dark theme
            {
                ((ApplicationBarIconButton)ApplicationBar.Buttons[0]).IconUri = new Uri("/Images/DarkRadioButtonOne.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[1]).IconUri = new Uri("/Images/DarkRadioButtonTwo.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[2]).IconUri = new Uri("/Images/DarkRadioButtonThree.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[3]).IconUri = new Uri("/Images/DarkRadioButtonFour.png", UriKind.Relative);
            }
            else //Neither light or dark set light colors
            {
                ((ApplicationBarIconButton)ApplicationBar.Buttons[0]).IconUri = new Uri("/Images/LiteRadioButtonOne.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[1]).IconUri = new Uri("/Images/LiteRadioButtonTwo.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[2]).IconUri = new Uri("/Images/LiteRadioButtonThree.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[3]).IconUri = new Uri("/Images/LiteRadioButtonFour.png", UriKind.Relative);
            }

            //Stations
            myLists = new MyRadioStorage();
            myStations = new Stations();
            // Created before any slider change can reach ValueChanged here, so that handler has a
            // device to call setFreq on.
            myRadioDevice = new RadioDevice();

            //Set the on/off button
            if (RadioPower.IsChecked == true && RadioPower.IsChecked.HasValue)
            {
                // RadioPower's checked state at this point comes only from the XAML; saved power
                // state is applied later in OnNavigatedTo and overwrites this content.
                RadioPower.Content = AppResources.mpRadioOn;

                mhItem = new Microsoft.Devices.MediaHistoryItem();
                uri = new Uri("RadioBoxMHLG.png", UriKind.Relative);
                sri = System.Windows.Application.GetResourceStream(uri);
                mhItem.ImageStream = sri.Stream;
                mhItem.Source = "";
                mhItem.Title = "FM " + slider1.Value.ToString("#00.0");
                mhItem.PlayerContext.Add("MyRadioStation", slider1.Value.ToString("#00.0") + " FM");

                // Assigning NowPlaying replaces whatever entry was shown as now playing before.
                Microsoft.Devices.MediaHistory.Instance.NowPlaying = mhItem;
            }
            else
            {
                RadioPower.Content = AppResources.mpRadioOff;
            }

            // Call the setSegment methods to show the start frequency
            string setFreq;
            // The frequency is split into single characters, and each character is drawn by one
            // setSegment position.
            string digit;

            // The "000.0" format pads to three integer digits so every index is fixed. For 98.5
            // the string is "098.5", which gives 5 to position 0, 8 to position 1, 9 to position 2
            // and 0 to position 3, and that last value collapses its segments. Index 3 holds the
            // decimal separator and is skipped.
            setFreq = slider1.Value.ToString("000.0");
            digit = setFreq.Substring(4, 1);
            setSegment(Convert.ToInt32(digit), 0);
            digit = setFreq.Substring(2, 1);
            setSegment(Convert.ToInt32(digit), 1);
            digit = setFreq.Substring(1, 1);
            setSegment(Convert.ToInt32(digit), 2);
            digit = setFreq.Substring(0, 1);
            setSegment(Convert.ToInt32(digit), 3);

        }

        /// <summary>
        /// Central tuning path. Every change to slider1.Value lands here, whether it comes from
        /// dragging, presets, scan or OnNavigatedTo. It refreshes the label, redraws the digits,
        /// retunes and republishes now-playing, in that order.
        /// </summary>
        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // slider1 can be null if ValueChanged fires while InitializeComponent is still
            // applying the XAML value, before the named field is assigned.
            if (slider1 != null) // The slider must be loaded
            {
                // In Stations mode the label shows the name of the first station whose frequency
                // matches the slider to one decimal place.
                if (rbtnStations.IsChecked == true && rbtnStations.IsChecked.HasValue)
                {
                    foreach (Station station in myLists.myStations)
                    {
                        // Both sides use the same "000.0" format, so values that differ only past
                        // the first decimal, such as 101.3 and 101.30000001, compare equal.
                        if (station.Freq.ToString("000.0") == slider1.Value.ToString("000.0"))
                        {
                            textBlock1.Text = station.StationName;
                            break;
                        }
                        else
                        {
                            // Each non-matching station clears the label, and the break on a match
                            // keeps later entries from clearing it again. The result is the first
                            // match's name or empty. With an empty list the loop never runs and
                            // the label keeps its previous text.
                            textBlock1.Text = "";
                        }
                    }
                }

                // Shows mode does the same lookup in the show list. It does not check whether the
                // show is airing now; checkShowTime is used only by the scan button.
                if (rbtnShows.IsChecked == true && rbtnShows.IsChecked.HasValue)
                {
                    foreach (Show show in myLists.myShows)
                    {
                        if (show.Freq.ToString("000.0") == slider1.Value.ToString("000.0"))
                        {
                            // Title, day string and start time are joined with single spaces.
                            // btnScan_Click later tests whether this label contains a show's title
                            // to skip the show currently displayed.
                            textBlock1.Text = show.Title + " " + show.DayOfWeek + " " + show.StartTime;
                            break;
                        }
                        else
                        {
                            textBlock1.Text = "";
                        }
                    }
                }

                string setFreq;
                string digit;

                // The digits are redrawn before tuning, so the readout follows the slider even if
                // the tuner call below throws.
                setFreq = slider1.Value.ToString("000.0");
                digit = setFreq.Substring(4, 1);
                setSegment(Convert.ToInt32(digit), 0);
                digit = setFreq.Substring(2, 1);
                setSegment(Convert.ToInt32(digit), 1);
                digit = setFreq.Substring(1, 1);
                setSegment(Convert.ToInt32(digit), 2);
                digit = setFreq.Substring(0, 1);
                setSegment(Convert.ToInt32(digit), 3);

                // Any exception from parsing, the tuner or building the media entry is swallowed.
                // A failed retune leaves the slider and digits at the new value and shows no
                // message.
                try
                {
                    // Formatting with "#00.0" and parsing back rounds to one decimal. 101.27
                    // becomes "101.3" and then 101.3, and 88.04 becomes "88.0" and then 88.
                    setFreq = slider1.Value.ToString("#00.0");
                    // setFreq is called whatever the state of the power toggle.
                    myRadioDevice.setFreq(Convert.ToDouble(setFreq));

                    mhItem = new Microsoft.Devices.MediaHistoryItem();
                    uri = new Uri("RadioBoxMHLG.png", UriKind.Relative);
                    sri = System.Windows.Application.GetResourceStream(uri);
                    mhItem.ImageStream = sri.Stream;
                    mhItem.Source = "";
                    mhItem.Title = "FM " + slider1.Value.ToString("#00.0");
                    mhItem.PlayerContext.Add("MyRadioStation", slider1.Value.ToString("#00.0"));

                    // Each slider move replaces the now-playing entry, so dragging across many
                    // values publishes many entries in turn.
                    Microsoft.Devices.MediaHistory.Instance.NowPlaying = mhItem;
                }
                catch (Exception)
                {
                    //do nothing
                }
            }
        }

        // The setSegment method will put numbers into the
        // my on playing window for the radio frequency
        private void setSegment(int digit, int position)
        {
            // Lights one digit of the readout by showing or collapsing its segment elements.
            // Position 0 uses the P-suffixed set, 1 the O set, 2 the T set, and 3 only BH and CH.
            // As the callers pass them, position 0 receives the tenths digit, 1 the units, 2 the
            // tens and 3 the hundreds. A position outside 0 to 3 changes nothing.
            switch (position) // Point in window 0-Left, 1-Center, 2-Right
            {
                case 0: // Display left segment
                    // Segment patterns follow the usual seven-segment lettering, with A at the
                    // top, B to F running clockwise from the upper right, and G across the middle.
                    // A 1 lights only B and C, and an 8 lights all seven.
                    switch (digit)
                    {
                        case 0: AP.Visibility = Visibility.Visible;
                                BP.Visibility = Visibility.Visible;
                                CP.Visibility = Visibility.Visible;
                                DP.Visibility = Visibility.Visible;
                                EP.Visibility = Visibility.Visible;
                                FP.Visibility = Visibility.Visible;
                                GP.Visibility = Visibility.Collapsed;
                                break;
                        case 1: AP.Visibility = Visibility.Collapsed;
                                BP.Visibility = Visibility.Visible;
                                CP.Visibility = Visibility.Visible;
                                DP.Visibility = Visibility.Collapsed;
                                EP.Visibility = Visibility.Collapsed;
                                FP.Visibility = Visibility.Collapsed;
                                GP.Visibility = Visibility.Collapsed;
                                break;
                        case 2: AP.Visibility = Visibility.Visible;
                                BP.Visibility = Visibility.Visible;
                                CP.Visibility = Visibility.Collapsed;
                                DP.Visibility = Visibility.Visible;
                                EP.Visibility = Visibility.Visible;
                                FP.Visibility = Visibility.Collapsed;
                                GP.Visibility = Visibility.Visible;
                                break;
                        case 3: AP.Visibility = Visibility.Visible;
                                BP.Visibility = Visibility.Visible;
                                CP.Visibility = Visibility.Visible;
                                DP.Visibility = Visibility.Visible;
                                EP.Visibility = Visibility.Collapsed;
                                FP.Visibility = Visibility.Collapsed;
                                GP.Visibility = Visibility.Visible;
                                break;
                        case 4: AP.Visibility = Visibility.Collapsed;
                                BP.Visibility = Visibility.Visible;
                                CP.Visibility = Visibility.Visible;
                                DP.Visibility = Visibility.Collapsed;
                                EP.Visibility = Visibility.Collapsed;
                                FP.Visibility = Visibility.Visible;
                                GP.Visibility = Visibility.Visible;
                                break;
                        case 5: AP.Visibility = Visibility.Visible;
                                BP.Visibility = Visibility.Collapsed;
                                CP.Visibility = Visibility.Visible;
                                DP.Visibility = Visibility.Visible;
                                EP.Visibility = Visibility.Collapsed;
                                FP.Visibility = Visibility.Visible;
                                GP.Visibility = Visibility.Visible;
                                break;
                        case 6: AP.Visibility = Visibility.Visible;
                                BP.Visibility = Visibility.Collapsed;
                                CP.Visibility = Visibility.Visible;
                                DP.Visibility = Visibility.Visible;
                                EP.Visibility = Visibility.Visible;
                                FP.Visibility = Visibility.Visible;
                                GP.Visibility = Visibility.Visible;
                                break;
                        case 7: AP.Visibility = Visibility.Visible;
                                BP.Visibility = Visibility.Visible;
                                CP.Visibility = Visibility.Visible;
                                DP.Visibility = Visibility.Collapsed;
                                EP.Visibility = Visibility.Collapsed;
                                FP.Visibility = Visibility.Collapsed;
                                GP.Visibility = Visibility.Collapsed;
                                break;
                        case 8: AP.Visibility = Visibility.Visible;
                                BP.Visibility = Visibility.Visible;
                                CP.Visibility = Visibility.Visible;
                                DP.Visibility = Visibility.Visible;
                                EP.Visibility = Visibility.Visible;
                                FP.Visibility = Visibility.Visible;
                                GP.Visibility = Visibility.Visible;
                                break;
                        case 9: AP.Visibility = Visibility.Visible;
                                BP.Visibility = Visibility.Visible;
                                CP.Visibility = Visibility.Visible;
                                DP.Visibility = Visibility.Collapsed;
                                EP.Visibility = Visibility.Collapsed;
                                FP.Visibility = Visibility.Visible;
                                GP.Visibility = Visibility.Visible;
                                break;
                        // Any value outside 0 to 9 blanks the whole digit.
                        default:AP.Visibility = Visibility.Collapsed;
                                BP.Visibility = Visibility.Collapsed;
                                CP.Visibility = Visibility.Collapsed;
                                DP.Visibility = Visibility.Collapsed;
                                EP.Visibility = Visibility.Collapsed;
                                FP.Visibility = Visibility.Collapsed;
                                GP.Visibility = Visibility.Collapsed;
                                break;
                    }
                    break;
                // Same digit table, applied to the O-suffixed elements.
                case 1: // Display Middle segment
                    switch (digit)
                    {
                        case 0: AO.Visibility = Visibility.Visible;
                                BO.Visibility = Visibility.Visible;
                                CO.Visibility = Visibility.Visible;
                                DO.Visibility = Visibility.Visible;
                                EO.Visibility = Visibility.Visible;
                                FO.Visibility = Visibility.Visible;
                                GO.Visibility = Visibility.Collapsed;
                                break;
                        case 1: AO.Visibility = Visibility.Collapsed;
                                BO.Visibility = Visibility.Visible;
                                CO.Visibility = Visibility.Visible;
                                DO.Visibility = Visibility.Collapsed;
                                EO.Visibility = Visibility.Collapsed;
                                FO.Visibility = Visibility.Collapsed;
                                GO.Visibility = Visibility.Collapsed;
                                break;
                        case 2: AO.Visibility = Visibility.Visible;
                                BO.Visibility = Visibility.Visible;
                                CO.Visibility = Visibility.Collapsed;
                                DO.Visibility = Visibility.Visible;
                                EO.Visibility = Visibility.Visible;
                                FO.Visibility = Visibility.Collapsed;
                                GO.Visibility = Visibility.Visible;
                                break;
                        case 3: AO.Visibility = Visibility.Visible;
                                BO.Visibility = Visibility.Visible;
                                CO.Visibility = Visibility.Visible;
                                DO.Visibility = Visibility.Visible;
                                EO.Visibility = Visibility.Collapsed;
                                FO.Visibility = Visibility.Collapsed;
                                GO.Visibility = Visibility.Visible;
                                break;
                        case 4: AO.Visibility = Visibility.Collapsed;
                                BO.Visibility = Visibility.Visible;
                                CO.Visibility = Visibility.Visible;
                                DO.Visibility = Visibility.Collapsed;
                                EO.Visibility = Visibility.Collapsed;
                                FO.Visibility = Visibility.Visible;
                                GO.Visibility = Visibility.Visible;
                                break;
                        case 5: AO.Visibility = Visibility.Visible;
                                BO.Visibility = Visibility.Collapsed;
                                CO.Visibility = Visibility.Visible;
                                DO.Visibility = Visibility.Visible;
                                EO.Visibility = Visibility.Collapsed;
                                FO.Visibility = Visibility.Visible;
                                GO.Visibility = Visibility.Visible;
                                break;
                        case 6: AO.Visibility = Visibility.Visible;
                                BO.Visibility = Visibility.Collapsed;
                                CO.Visibility = Visibility.Visible;
                                DO.Visibility = Visibility.Visible;
                                EO.Visibility = Visibility.Visible;
                                FO.Visibility = Visibility.Visible;
                                GO.Visibility = Visibility.Visible;
                                break;
                        case 7: AO.Visibility = Visibility.Visible;
                                BO.Visibility = Visibility.Visible;
                                CO.Visibility = Visibility.Visible;
                                DO.Visibility = Visibility.Collapsed;
                                EO.Visibility = Visibility.Collapsed;
                                FO.Visibility = Visibility.Collapsed;
                                GO.Visibility = Visibility.Collapsed;
                                break;
                        case 8: AO.Visibility = Visibility.Visible;
                                BO.Visibility = Visibility.Visible;
                                CO.Visibility = Visibility.Visible;
                                DO.Visibility = Visibility.Visible;
                                EO.Visibility = Visibility.Visible;
                                FO.Visibility = Visibility.Visible;
                                GO.Visibility = Visibility.Visible;
                                break;
                        case 9: AO.Visibility = Visibility.Visible;
                                BO.Visibility = Visibility.Visible;
                                CO.Visibility = Visibility.Visible;
                                DO.Visibility = Visibility.Collapsed;
                                EO.Visibility = Visibility.Collapsed;
                                FO.Visibility = Visibility.Visible;
                                GO.Visibility = Visibility.Visible;
                                break;
                        default: AO.Visibility = Visibility.Collapsed;
                                 BO.Visibility = Visibility.Collapsed;
                                 CO.Visibility = Visibility.Collapsed;
                                 DO.Visibility = Visibility.Collapsed;
                                 EO.Visibility = Visibility.Collapsed;
                                 FO.Visibility = Visibility.Collapsed;
                                 GO.Visibility = Visibility.Collapsed;
                                break;
                    }
                    break;

                // Same digit table again, applied to the T-suffixed elements.
                case 2: // Display Right segment
                    switch (digit)
                    {
                        case 0: AT.Visibility = Visibility.Visible;
                                BT.Visibility = Visibility.Visible;
                                CT.Visibility = Visibility.Visible;
                                DT.Visibility = Visibility.Visible;
                                ET.Visibility = Visibility.Visible;
                                FT.Visibility = Visibility.Visible;
                                GT.Visibility = Visibility.Collapsed;
                                break;
                        case 1: AT.Visibility = Visibility.Collapsed;
                                BT.Visibility = Visibility.Visible;
                                CT.Visibility = Visibility.Visible;
                                DT.Visibility = Visibility.Collapsed;
                                ET.Visibility = Visibility.Collapsed;
                                FT.Visibility = Visibility.Collapsed;
                                GT.Visibility = Visibility.Collapsed;
                                break;
                        case 2: AT.Visibility = Visibility.Visible;
                                BT.Visibility = Visibility.Visible;
                                CT.Visibility = Visibility.Collapsed;
                                DT.Visibility = Visibility.Visible;
                                ET.Visibility = Visibility.Visible;
                                FT.Visibility = Visibility.Collapsed;
                                GT.Visibility = Visibility.Visible;
                                break;
                        case 3: AT.Visibility = Visibility.Visible;
                                BT.Visibility = Visibility.Visible;
                                CT.Visibility = Visibility.Visible;
                                DT.Visibility = Visibility.Visible;
                                ET.Visibility = Visibility.Collapsed;
                                FT.Visibility = Visibility.Collapsed;
                                GT.Visibility = Visibility.Visible;
                                break;
                        case 4: AT.Visibility = Visibility.Collapsed;
                                BT.Visibility = Visibility.Visible;
                                CT.Visibility = Visibility.Visible;
                                DT.Visibility = Visibility.Collapsed;
                                ET.Visibility = Visibility.Collapsed;
                                FT.Visibility = Visibility.Visible;
                                GT.Visibility = Visibility.Visible;
                                break;
                        case 5: AT.Visibility = Visibility.Visible;
                                BT.Visibility = Visibility.Collapsed;
                                CT.Visibility = Visibility.Visible;
                                DT.Visibility = Visibility.Visible;
                                ET.Visibility = Visibility.Collapsed;
                                FT.Visibility = Visibility.Visible;
                                GT.Visibility = Visibility.Visible;
                                break;
                        case 6: AT.Visibility = Visibility.Visible;
                                BT.Visibility = Visibility.Collapsed;
                                CT.Visibility = Visibility.Visible;
                                DT.Visibility = Visibility.Visible;
                                ET.Visibility = Visibility.Visible;
                                FT.Visibility = Visibility.Visible;
                                GT.Visibility = Visibility.Visible;
                                break;
                        case 7: AT.Visibility = Visibility.Visible;
                                BT.Visibility = Visibility.Visible;
                                CT.Visibility = Visibility.Visible;
                                DT.Visibility = Visibility.Collapsed;
                                ET.Visibility = Visibility.Collapsed;
                                FT.Visibility = Visibility.Collapsed;
                                GT.Visibility = Visibility.Collapsed;
                                break;
                        case 8: AT.Visibility = Visibility.Visible;
                                BT.Visibility = Visibility.Visible;
                                CT.Visibility = Visibility.Visible;
                                DT.Visibility = Visibility.Visible;
                                ET.Visibility = Visibility.Visible;
                                FT.Visibility = Visibility.Visible;
                                GT.Visibility = Visibility.Visible;
                                break;
                        case 9: AT.Visibility = Visibility.Visible;
                                BT.Visibility = Visibility.Visible;
                                CT.Visibility = Visibility.Visible;
                                DT.Visibility = Visibility.Collapsed;
                                ET.Visibility = Visibility.Collapsed;
                                FT.Visibility = Visibility.Visible;
                                GT.Visibility = Visibility.Visible;
                                break;
                        default: AT.Visibility = Visibility.Collapsed;
                                 BT.Visibility = Visibility.Collapsed;
                                 CT.Visibility = Visibility.Collapsed;
                                 DT.Visibility = Visibility.Collapsed;
                                 ET.Visibility = Visibility.Collapsed;
                                 FT.Visibility = Visibility.Collapsed;
                                 GT.Visibility = Visibility.Collapsed;
                                break;
                    }
                    break;

                // Only segments B and C exist here, which is enough to draw a 1. Frequencies of
                // 100.0 and above show the leading 1, and a 0 or any other value leaves both
                // segments dark.
                case 3: //Display the decimal point
                    switch (digit)
                    {
                        case 1: BH.Visibility = Visibility.Visible;
                                CH.Visibility = Visibility.Visible;
                                break;
                        default:BH.Visibility = Visibility.Collapsed;
                                CH.Visibility = Visibility.Collapsed;
                                break;
                    }
                    break;
            } // End of Switch - case
        
    }   // End of setSegment

        // The getStationButton method will get the preset frequency from the 
        // saved list and return it.

        private double getStationButton(int button)
        {
            // Returns the frequency of the first station whose MyRadioPushButton converts to the
            // requested number, or 0.0 when none does. The preset handlers treat any value above
            // 0.0 as a hit.
            double presetFrequency = 0.0; // This is the return value from the method

        // Searches the list that OnNavigatedTo last loaded into myLists, so presets changed in
        // storage take effect after the next arrival on this page.
        foreach (Station station in myLists.myStations)
        {
            try
            {
                // A value that Convert.ToInt16 cannot convert throws. The catch skips only that
                // station, and the loop goes on to the next one.
                if (Convert.ToInt16(station.MyRadioPushButton) == button)
                {
                    presetFrequency = station.Freq;
                    // Stopping at the first hit means that when two stations share a button
                    // number, the one earlier in the list wins. btnScan_Click sorts this same list
                    // by frequency in place, which can change that order.
                    break;
                }
            }
            catch (Exception)
            {
                //do nothing
            }
        }
            return presetFrequency;
        }   // End of getStationButton


        /// <summary>
        /// Preset 1 looks up the station assigned to button number 1.
        /// </summary>
        private void StationPushButton1_Click(object sender, EventArgs e)
        {
            // Get the radio on location from the file and
            // re-cast that button as a Station settings and tell the tuner to go to that station.
            // Without a matching preset the slider is left unchanged. Setting it retunes the radio
            // through ValueChanged.
            double presetFrequency = getStationButton(1);
            if (presetFrequency > 0.0)
            {
                slider1.Value = presetFrequency;
            }
        }

        /// <summary>
        /// Preset 2, the same pattern with button number 2. A result of 0.0 or below counts as no
        /// preset, and the slider stays put.
        /// </summary>
        private void StationPushButton2_Click(object sender, EventArgs e)
        {
            // Get the radio on location from the file and
            // re-cast that button as a Station settings and tell the tuner to go to that station.
            double presetFrequency = getStationButton(2);
            if (presetFrequency > 0.0)
            {
                slider1.Value = presetFrequency;
            }
        }

        /// <summary>
        /// Preset 3, the same pattern with button number 3.
        /// </summary>
        private void StationPushButton3_Click(object sender, EventArgs e)
        {
            // Get the radio on location from the file and
            // re-cast that button as a Station settings and tell the tuner to go to that station.
            double presetFrequency = getStationButton(3);
            if (presetFrequency > 0.0)
            {
                slider1.Value = presetFrequency;
            }
        }

        /// <summary>
        /// Preset 4, the same pattern with button number 4.
        /// </summary>
        private void StationPushButton4_Click(object sender, EventArgs e)
        {
            // Get the radio on location from the file and
            // re-cast that button as a Station settings and tell the tuner to go to that station.
            double presetFrequency = getStationButton(4);
            if (presetFrequency > 0.0)
            {
                slider1.Value = presetFrequency;
            }
        }

        // Navigate to the next page and populate the lists
        private void MyStationsMenu_Click(object sender, EventArgs e)
        {
            // Leaving runs OnNavigatedFrom, and coming back runs OnNavigatedTo, which reloads both
            // lists from MyRadioStorage. The lists therefore reflect whatever storage holds on
            // return.
            this.NavigationService.Navigate(new Uri("/MyRadio;component/StationList.xaml", UriKind.Relative));
        }

        private void MyShowsMenu_Click(object sender, EventArgs e)
        {
            // Same round trip, through the show list page.
            this.NavigationService.Navigate(new Uri("/MyRadio;component/ShowList.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Saves the three mode radio buttons, the power toggle and the slider value under fixed
        /// keys, and OnNavigatedTo reads the same keys back. The IsChecked values are nullable
        /// booleans and are read back with a bool cast.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            phoneAppService.State["MyTunerRbtn"] = rbtnTuner.IsChecked;
            phoneAppService.State["MyShowsRbtn"] = rbtnShows.IsChecked;
            phoneAppService.State["MyStationsRbtn"] = rbtnStations.IsChecked;
            phoneAppService.State["MyRadioPower"] = RadioPower.IsChecked;
            // The raw slider double is stored, not the rounded text, and OnNavigatedTo assigns it
            // back to the slider unchanged.
            phoneAppService.State["MyRadioStation"] = slider1.Value;

            base.OnNavigatedFrom(e);
        }

        /// <summary>
        /// Runs on every arrival, the first one included. It reloads the lists, resets the app bar
        /// icons, restores the mode flags, picks the frequency and then switches the tuner on or
        /// off. Each slider assignment here fires ValueChanged, so retuning and label lookup happen
        /// as each value is set.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

            object stateValue;
            string myRadioStation = "";
            bool myRadioState = false;
            // A fresh MyRadioStorage replaces the constructor's. Both lists load before any slider
            // assignment below, so the ValueChanged lookups see the current data.
            myLists = new MyRadioStorage();

            myLists.GetShowList();
            myLists.GetStationList();

            if (NavigationContext.QueryString.ContainsKey("MyRadioStation"))
            {
                myRadioStation = NavigationContext.QueryString["MyRadioStation"];
                // myRadioState only records that the key was present; the text itself is parsed
                // later, where it is used.
                myRadioState = true;
            }
            // go and fetch the global state and populate the variables with them
            // if the state doesn't exist the variables remain empty

            Visibility v1 = (Visibility)Resources["PhoneLightThemeVisibility"];
            Visibility v2 = (Visibility)Resources["PhoneDarkThemeVisibility"];
            if (v1 == Visibility.Visible) //Light theme
            {
                ((ApplicationBarIconButton)ApplicationBar.Buttons[0]).IconUri = new Uri("/Images/LiteRadioButtonOne.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[1]).IconUri = new Uri("/Images/LiteRadioButtonTwo.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[2]).IconUri = new Uri("/Images/LiteRadioButtonThree.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[3]).IconUri = new Uri("/Images/LiteRadioButtonFour.png", UriKind.Relative);
            }
            else if (v2 == Visibility.Visible) //Dark theme
            {
                ((ApplicationBarIconButton)ApplicationBar.Buttons[0]).IconUri = new Uri("/Images/DarkRadioButtonOne.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[1]).IconUri = new Uri("/Images/DarkRadioButtonTwo.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[2]).IconUri = new Uri("/Images/DarkRadioButtonThree.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[3]).IconUri = new Uri("/Images/DarkRadioButtonFour.png", UriKind.Relative);

            }
            else //Neither light or dark set light colors
            {
                ((ApplicationBarIconButton)ApplicationBar.Buttons[0]).IconUri = new Uri("/Images/LiteRadioButtonOne.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[1]).IconUri = new Uri("/Images/LiteRadioButtonTwo.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[2]).IconUri = new Uri("/Images/LiteRadioButtonThree.png", UriKind.Relative);
                ((ApplicationBarIconButton)ApplicationBar.Buttons[3]).IconUri = new Uri("/Images/LiteRadioButtonFour.png", UriKind.Relative);
            }

            // See if the radio buttons are set or not;
            if (phoneAppService.State.ContainsKey("MyTunerRbtn"))
            {
                // Each mode flag is restored only if it was saved. An unsaved flag keeps its XAML
                // value.
                if (phoneAppService.State.TryGetValue("MyTunerRbtn",
                 out stateValue))
                    rbtnTuner.IsChecked = (bool)stateValue;
            }
            if (phoneAppService.State.ContainsKey("MyShowsRbtn"))
            {
                if (phoneAppService.State.TryGetValue("MyShowsRbtn",
                 out stateValue))
                    rbtnShows.IsChecked = (bool)stateValue;
            }
            if (phoneAppService.State.ContainsKey("MyStationsRbtn"))
            {
                if (phoneAppService.State.TryGetValue("MyStationsRbtn",
                 out stateValue))
                    rbtnStations.IsChecked = (bool)stateValue;
            }
            else
            {
                // When no Stations flag was saved and no mode is checked, Tuner becomes the
                // default mode. This check runs only on that branch.
                if (rbtnStations.IsChecked != true && rbtnShows.IsChecked != true && rbtnTuner.IsChecked != true)
                {
                    rbtnTuner.IsChecked = true;
                }
            }

            // See which station was tuned;
            if (phoneAppService.State.ContainsKey("MyRadioStation"))
            {
                if (phoneAppService.State.TryGetValue("MyRadioStation",
                 out stateValue))
                {
                    // A station from the query string wins over the saved frequency, but only when
                    // a saved frequency exists. With no saved frequency the slider starts at
                    // 102.3, and the query value matters only if the power block below runs.
                    if (myRadioStation == "")
                    {
                        slider1.Value = (double)stateValue;
                    }
                    else
                    {
                        // This conversion sits outside any try, so a query value that is not a
                        // plain number throws from OnNavigatedTo.
                        slider1.Value = Convert.ToDouble(myRadioStation);
                    }
                }
            }
            else
            {
                slider1.Value = 102.3;
            }
            // See if the radio is playing or not;
            if (phoneAppService.State.ContainsKey("MyRadioPower"))
            {
                // Power is restored only when a saved flag exists. On an arrival with no state,
                // the tuner is left as the constructor created it.
                if (phoneAppService.State.TryGetValue("MyRadioPower",
                 out stateValue))
                {
                    // Setting IsChecked in code does not run RadioPower_Click, so the content, the
                    // tuner and the media entry are all set by hand in both branches.
                    RadioPower.IsChecked = (bool)stateValue;
                    if (RadioPower.IsChecked == true && RadioPower.IsChecked.HasValue)
                    {
                        RadioPower.Content = AppResources.mpRadioOn;
                        // A new RadioDevice is switched on at the restored frequency, and the
                        // now-playing entry is republished to match.
                        myRadioDevice = new RadioDevice();
                        myRadioDevice.RadioOn(slider1.Value);

                        mhItem = new Microsoft.Devices.MediaHistoryItem();
                        uri = new Uri("RadioBoxMHLG.png", UriKind.Relative);
                        sri = System.Windows.Application.GetResourceStream(uri);
                        mhItem.ImageStream = sri.Stream;
                        mhItem.Source = "";
                        mhItem.Title = "FM " + slider1.Value.ToString("#00.0");
                        mhItem.PlayerContext.Add("MyRadioStation", slider1.Value.ToString("#00.0"));
                        Microsoft.Devices.MediaHistory.Instance.NowPlaying = mhItem;
                     }
                    else
                    {
                        RadioPower.Content = AppResources.mpRadioOff;
                        myRadioDevice = new RadioDevice();
                        // Saved power was off, so the tuner is switched off. If a station came in
                        // the query string, the code then tries to tune it and switch on, flipping
                        // the toggle to match.
                        myRadioDevice.RadioOff();
                        if (myRadioState == true)
                        {
                            try
                            {
                                myRadioDevice = new RadioDevice();
                                // Setting the slider fires ValueChanged on the device created just
                                // above, and RadioOn then starts that device at the same value.
                                slider1.Value = Convert.ToDouble(myRadioStation);
                                myRadioDevice.RadioOn(slider1.Value);
                                RadioPower.Content = AppResources.mpRadioOn;
                                RadioPower.IsChecked = true;
                            }
                            catch (Exception)
                            {
                                // If parsing or the tuner throws, the toggle, its content and a
                                // new device are all put back to off, so the page does not claim
                                // to be playing.
                                RadioPower.Content = AppResources.mpRadioOff;
                                RadioPower.IsChecked = false;
                                myRadioDevice = new RadioDevice();
                                myRadioDevice.RadioOff();
                            }
                        }
                    }
                }
            }

            base.OnNavigatedTo(e);
        }




        /// <summary>
        /// Toggles the radio. On starts the tuner at the current slider value and publishes a
        /// now-playing entry with the large image. Off stops the tuner and writes a recent-play
        /// entry with the small image, so the station is added to the phone's history instead of
        /// being shown as now playing.
        /// </summary>
        private void RadioPower_Click(object sender, RoutedEventArgs e)
        {
            if (RadioPower != null)
            {
                if (RadioPower.IsChecked.Value == true)
                {
                    RadioPower.Content = AppResources.mpRadioOn;
                    // RadioOn uses the slider value as it stands, without the one-decimal rounding
                    // that ValueChanged applies before setFreq.
                    myRadioDevice.RadioOn(slider1.Value);

                    mhItem = new Microsoft.Devices.MediaHistoryItem();
                    uri = new Uri("RadioBoxMHLG.png", UriKind.Relative);
                    sri = System.Windows.Application.GetResourceStream(uri);
                    mhItem.ImageStream = sri.Stream;
                    mhItem.Source = "";
                    mhItem.Title = "FM " + slider1.Value.ToString("#00.0") ;
                    mhItem.PlayerContext.Add("MyRadioStation", slider1.Value.ToString("#00.0"));
                    Microsoft.Devices.MediaHistory.Instance.NowPlaying = mhItem;
                }
                else
                {
                    RadioPower.Content = AppResources.mpRadioOff;
                    myRadioDevice.RadioOff();

                    mhItem = new Microsoft.Devices.MediaHistoryItem();
                    uri = new Uri("RadioBoxMHSM.png", UriKind.Relative);
                    sri = System.Windows.Application.GetResourceStream(uri);
                    mhItem.ImageStream = sri.Stream;
                    mhItem.Source = "";
                    mhItem.Title = "FM " + slider1.Value.ToString("#00.0") + " FM";
                    mhItem.PlayerContext.Add("MyRadioStation", slider1.Value.ToString("#00.0"));
                     // WriteRecentPlay adds to the history list and leaves the NowPlaying property
                     // as it was.
                     Microsoft.Devices.MediaHistory.Instance.WriteRecentPlay(mhItem);
                }
            }
        }

        /// <summary>
        /// Saves only this button's flag; the other two flags are saved in OnNavigatedFrom. Tuner
        /// mode shows no name, so the label is cleared.
        /// </summary>
        private void rbtnTuner_Click(object sender, RoutedEventArgs e)
        {
            phoneAppService.State["MyTunerRbtn"] = rbtnTuner.IsChecked;
            textBlock1.Text = "";
        }

        /// <summary>
        /// Switching to Stations mode saves its flag and at once shows the name for the current
        /// frequency, using the same first-match lookup as slider1_ValueChanged.
        /// </summary>
        private void rbtnStations_Click(object sender, RoutedEventArgs e)
        {
            phoneAppService.State["MyStationsRbtn"] = rbtnStations.IsChecked;
            // The label is cleared before the loop, so unlike the ValueChanged lookup, an empty
            // station list leaves the label blank.
            textBlock1.Text = "";
            foreach (Station station in myLists.myStations)
            {
                if (station.Freq.ToString("000.0") == slider1.Value.ToString("000.0"))
                {
                    textBlock1.Text = station.StationName;
                    break;
                }
                else
                {
                    textBlock1.Text = "";
                }
            }
        }

        private void rbtnShows_Click(object sender, RoutedEventArgs e)
        {
            // Switching to Shows mode saves its flag and shows the title, day string and start
            // time of the first show on the current frequency.
            phoneAppService.State["MyShowsRbtn"] = rbtnShows.IsChecked;
            // The label is cleared before the loop, so an empty show list leaves it blank.
            textBlock1.Text = "";
            foreach (Show show in myLists.myShows)
            {
                if (show.Freq.ToString("000.0") == slider1.Value.ToString("000.0"))
                {
                    textBlock1.Text = show.Title + " " + show.DayOfWeek + " " + show.StartTime;
                    break;
                }
                else
                {
                    textBlock1.Text = "";
                }
            }
        }

        /// <summary>
        /// Scan moves to the next entry up in the active mode by setting slider1.Value, and
        /// ValueChanged does the retuning. Stations and Shows wrap from the highest entry to the
        /// lowest. Tuner steps by 0.2 and wraps from above 107.7 to 84.7.
        /// </summary>
        private void btnScan_Click(object sender, RoutedEventArgs e)
        {
            if (rbtnStations.IsChecked == true && rbtnStations.IsChecked.HasValue)
            {
                int foundGreater = 0;
                // Sorting in place orders the shared station list by frequency. The first greater
                // frequency found is then the next one up, and First() is the lowest.
                myLists.myStations.Sort((FreqA, FreqB) => FreqA.Freq.CompareTo(FreqB.Freq));
                // An empty list only gets a message. The loop then has nothing to visit,
                // foundGreater stays 0 and nothing is tuned.
                if (myLists.myStations.Count < 1)
                {
                    textBlock1.Text = AppResources.mpNoStationsInList;
                }
                foreach (Station station in myLists.myStations)
                {
                    // Stations on the current frequency are skipped. foundGreater counts the
                    // stations below the current frequency seen so far, and finding one above
                    // resets it and stops the loop.
                    if (station.Freq.ToString("#00.0") != slider1.Value.ToString("#00.0"))
                    {
                        if (station.Freq > slider1.Value)
                        {
                            slider1.Value = station.Freq;
                            foundGreater = 0;
                            break;
                        }
                        // Example with 88.1, 95.5 and 101.1. At 95.5 the loop counts 88.1, skips
                        // 95.5 and tunes to 101.1. At 101.1 it counts 88.1 and 95.5, ends with
                        // foundGreater at 2 and wraps to 88.1.
                        foundGreater++;
                    }
                }
                // There are no stations or we are at the highest station in the list
                // both mean I need to start over
                if (foundGreater > 0)
                {
                    // Reached only when foundGreater is positive, which needs at least one
                    // station, so First() has an element. If every station matches the current
                    // frequency, foundGreater stays 0 and the slider does not move.
                    Station firstStation = myLists.myStations.First();
                    slider1.Value = firstStation.Freq;
                }

            }   //End of if for stations
            else
            {
                if (rbtnShows.IsChecked == true && rbtnShows.IsChecked.HasValue)
                {
                    int foundGreater = 0;
                    // foundShow records whether any airing show was seen or tuned, and it decides
                    // the message at the end.
                    int foundShow = 0;

                    // The show list is sorted by frequency in place as well, but here a candidate
                    // must also be airing now according to checkShowTime.
                    myLists.myShows.Sort((FreqA, FreqB) => FreqA.Freq.CompareTo(FreqB.Freq));
                    if (myLists.myShows.Count < 1)
                    {
                        textBlock1.Text = AppResources.mpNoShowsInList;
                    }
                    foreach (Show show in myLists.myShows)
                    {
                        // A show is a candidate only if its frequency differs from the current one
                        // and the label does not already contain its title, so the show now on
                        // display is passed over.
                        if (show.Freq.ToString("#00.0") != slider1.Value.ToString("#00.0") &
                            textBlock1.Text.Contains(show.Title) == false)
                        {
                            // The first higher-frequency show that is airing gets tuned, and the
                            // loop stops. A lower show, or a higher one that is not airing,
                            // increments foundGreater, so either of those allows the wrap below.
                            if (show.Freq > slider1.Value && checkShowTime(show) == true)
                            {
                                slider1.Value = show.Freq;
                                foundGreater = 0;
                                foundShow = 1;
                                break;
                            }
                            foundGreater++;
                        }
                        else
                        {
                            // The current or displayed show is not moved to, but if it is airing
                            // it still counts, so the no-show message stays away while it plays.
                            if (checkShowTime(show) == true)
                            {
                                foundShow = 1;
                            }
                        }
                    }
                    // There are no shows or we are at the highest show in the list
                    // both mean I need to start over
                    if (foundGreater > 0)
                    {
                        // First() has an element here because foundGreater > 0 needs at least one
                        // visited show. The wrap tunes the lowest show only if it is airing;
                        // otherwise the slider stays where it was.
                        Show firstShow = myLists.myShows.First();
                        if (checkShowTime(firstShow) == true)
                        {
                            slider1.Value = firstShow.Freq;
                            foundShow = 1;
                        }
                    }
                    // Every slider move above also sets foundShow, so this message appears only
                    // when the slider did not move. For an empty list the count test keeps the
                    // earlier message.
                    if (foundShow < 1 && myLists.myShows.Count > 0)
                    {
                        //there wasn't a show playing at this time of day
                        textBlock1.Text = AppResources.mpNoShowAtThisTime;
                    }
                }   //End of if for Shows
                else
                {
                    if (rbtnTuner.IsChecked == true && rbtnTuner.IsChecked.HasValue)
                    {
                        double myFreq = slider1.Value;
                        // Tuner mode steps up by 0.2. 101.1 goes to 101.3, 107.7 goes to 107.9
                        // because the test is strictly greater, and 107.9 wraps to 84.7.
                        if (myFreq > 107.7)
                        {
                            slider1.Value = 84.7;
                        }
                        else
                        {
                            // The sum can carry floating-point error. ValueChanged rounds to one
                            // decimal before setFreq, and the digit display formats the value the
                            // same way.
                            slider1.Value = myFreq + .2;
                        }
                    }
                }
            } // End of if scanning shows
        }

        // This method will check against the time and date of the program.

        private bool checkShowTime(Show checkThisShow)
        {
            // Returns true when today's weekday appears in the show's DayOfWeek string and the
            // current hour and minute fall between StartTime and StopTime. Both times must parse
            // with Convert.ToDateTime under the current culture, and only their Hour and Minute
            // fields are used.
            bool foundShow = false;
            DateTime now = System.DateTime.Now;
            DateTime myShowStop;
            DateTime myShowStart;
            bool dayFound = false;

            myShowStart = Convert.ToDateTime(checkThisShow.StartTime);
            myShowStop = Convert.ToDateTime(checkThisShow.StopTime);

            // Day codes are matched as case-sensitive substrings. Monday needs M, Tuesday TU,
            // Wednesday W, Thursday TH and Friday F, while Saturday needs the string to end with
            // Sa and Sunday needs it to start with Su. "SuTUTHSa" matches Sunday, Tuesday,
            // Thursday and Saturday, and "MWF" matches Monday, Wednesday and Friday.
            switch (now.DayOfWeek)
            {
                case DayOfWeek.Friday:
                    if (checkThisShow.DayOfWeek.Contains("F") == true)
                    {
                        dayFound = true;
                    }
                    break;

                case DayOfWeek.Monday:
                    if (checkThisShow.DayOfWeek.Contains("M") == true)
                    {
                        dayFound = true;
                    }
                    break;
                case DayOfWeek.Saturday:
                    if (checkThisShow.DayOfWeek.EndsWith("Sa") == true)
                    {
                        dayFound = true;
                    }
                    break;
                case DayOfWeek.Sunday:
                    if (checkThisShow.DayOfWeek.StartsWith("Su") == true)
                    {
                        dayFound = true;
                    }
                    break;
                case DayOfWeek.Thursday:
                    if (checkThisShow.DayOfWeek.Contains("TH") == true)
                    {
                        dayFound = true;
                    }
                    break;
                case DayOfWeek.Tuesday:
                    if (checkThisShow.DayOfWeek.Contains("TU") == true)
                    {
                        dayFound = true;
                    }
                    break;
                case DayOfWeek.Wednesday:
                    if (checkThisShow.DayOfWeek.Contains("W") == true)
                    {
                        dayFound = true;
                    }
                    break;
                // All seven DayOfWeek values have their own case above, so DateTime.Now never
                // reaches this default.
                default: dayFound = false;
                    break;

            }
            // Now compare the day of the show with the day in the entry.

            if (dayFound == true)
            {
                // The test is inclusive at both ends. Minutes are checked when start or stop falls
                // in the same hour as now. For a 9:30-11:00 show, 10:45 and 11:00 match, while
                // 9:05 and 11:50 do not.
                if (myShowStart.Hour <= now.Hour && myShowStop.Hour >= now.Hour)
                {
                    // Hours and minutes are compared without dates, so a show whose stop hour
                    // comes before its start hour, such as 23:00 to 01:00, fails the hour test at
                    // every time of day.
                    if (myShowStart.Hour == now.Hour || myShowStop.Hour == now.Hour)
                    {
                        // Each half passes on the hour alone when its boundary lies in another
                        // hour. For a 10:15 to 10:45 show at 10:30, both minute tests run and
                        // pass; at 10:50 the stop test fails.
                        if ((myShowStart.Hour < now.Hour || myShowStart.Minute <= now.Minute) && (myShowStop.Hour > now.Hour || myShowStop.Minute >= now.Minute))
                        {
                            foundShow = true;
                        }
                    }
                    else
                    {
                        // Now lies strictly between the start and stop hours, so the minutes
                        // cannot put it outside the show.
                        foundShow = true;
                    }
                }
            }
            else
            {
                foundShow = false;
            }
            return foundShow;
        }

    }   // End of of the page.

}  // End of the namespace.
