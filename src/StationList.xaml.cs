/*
 * Lists the saved stations and lets the user delete one through a confirmation panel or open the
 * add/edit page. The page reloads the list from storage each time it is shown, so changes saved on
 * the add/edit page appear on return. A delete removes the selected station from the in-memory
 * list, saves the file and then reloads it. Stations are identified by frequency, both when
 * deleting and in the Freq value passed to the edit page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Windows.Media;

namespace MyRadio
{
    public partial class StationList : PhoneApplicationPage
    {
        private MyRadioStorage StationStore = new MyRadioStorage();

        public StationList()
        {
            InitializeComponent();

            StationStore.GetStationList();
            MyStationList.ItemsSource = StationStore.myStations;
        }

        /// <summary>
        /// While the delete panel is open, Back closes it, shows the app bar again and clears the
        /// selection instead of leaving the page.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            if (DeleteDialog.Visibility == Visibility.Visible)
            {
                e.Cancel = true;
                DeleteDialog.Visibility = Visibility.Collapsed;
                ApplicationBar.IsVisible = true;
                MyStationList.SelectedItem = null;
            }
            return;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // A new storage object and list on every visit make the page bind to what is on disk
            // at that moment.
            StationStore = new MyRadioStorage();
            StationStore.GetStationList();
            MyStationList.ItemsSource = StationStore.myStations;
        }

        private void DeleteMenu_Click(object sender, EventArgs e)
        {
            Station deleteStation = (Station)MyStationList.SelectedItem;
            if (deleteStation != null)
            {

                DeleteMsg.Text = "Are You Sure You Want To Delete Station " + deleteStation.StationName + "?";
                // The app bar stays hidden while the panel is shown; Cancel, Delete and Back each
                // show it again.
                ApplicationBar.IsVisible = false;
                SolidColorBrush myBrush = new SolidColorBrush(new Color { A = 255, B = 9, R = 246, G = 9});
                DeleteDialog.Background = myBrush;
                DeleteDialog.Visibility = Visibility.Visible;
            }

        }

        private void CancelDeleteBtn_Click(object sender, EventArgs e)
        {
            DeleteDialog.Visibility = Visibility.Collapsed;
            ApplicationBar.IsVisible = true;
        }

        private void DeleteDeleteBtn_Click(object sender, EventArgs e)
        {
            Station _station = (Station)MyStationList.SelectedItem;
            // Removes the first station whose frequency equals the selected one. The break leaves
            // the loop right after Remove, because a foreach cannot continue once its list has
            // changed.
            foreach (Station s in StationStore.myStations)
            {
                if (_station.Freq == s.Freq)
                {
                    StationStore.myStations.Remove(s);
                    break;
                }
            }

            // The file is rewritten and read back, and ItemsSource is given the new list, because
            // List<T> raises no change notifications for the control to see the removal.
            StationStore.SaveStationList();

            StationStore.GetStationList();
            MyStationList.ItemsSource = StationStore.myStations;

            DeleteDialog.Visibility = Visibility.Collapsed;
            ApplicationBar.IsVisible = true;
        }

        private void EditStationBtn_Click(object sender, EventArgs e)
        {

            Station _station;

            string myQueryString;
            string freq = "";
            _station = (Station)MyStationList.SelectedItem;
            if (_station != null)
            {
               // The frequency is the key for editing, so 94.7 is sent as Freq=094.7 with F=EDIT,
               // while adding sends F=ADD with no frequency.
               freq = _station.Freq.ToString("000.0");
               myQueryString = "/MyRadio;component/StationAddEditPage.xaml?F=EDIT&Freq=" + freq;
               NavigationService.Navigate(new Uri(myQueryString, UriKind.Relative));

            }
        }

        private void AddStationBtn_Click(object sender, EventArgs e)
        {
            string myQueryString;

            myQueryString = "/MyRadio;component/StationAddEditPage.xaml?F=ADD";


            NavigationService.Navigate(new Uri(myQueryString, UriKind.Relative));

        }

    } 
}
