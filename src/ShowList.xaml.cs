/*
 * Shows the stored show list and lets the user add, edit or delete a show. The list comes from a
 * MyRadioStorage instance loaded in the constructor and rebuilt on every navigation to the page.
 * Add and edit navigate to ShowAddEditPage with the mode in the query string, and for edit also
 * the frequency and title. Delete opens a confirmation panel and hides the application bar. While
 * that panel is open, Back closes it; confirming removes the matching show, saves and reloads.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using Microsoft.Phone.Shell;

namespace MyRadio
{
    public partial class ShowList : PhoneApplicationPage
    {
        MyRadioStorage mystore = new MyRadioStorage();

        public ShowList()
        {
            InitializeComponent();
            mystore.GetShowList();
            MyShowList.ItemsSource = mystore.myShows;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // A new store replaces the old one on every arrival, so changes saved while this page
            // was off screen appear in the list.
            mystore = new MyRadioStorage();
            mystore.GetShowList();
            MyShowList.ItemsSource = mystore.myShows;
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // While the delete panel is open, Back is cancelled and only closes the panel and
            // clears the selection.
            if (DeleteDialog.Visibility == Visibility.Visible)
            {
                e.Cancel = true;
                DeleteDialog.Visibility = Visibility.Collapsed;
                ApplicationBar.IsVisible = true;
                MyShowList.SelectedItem = null;
            }
        }

        private void EditShow_Click(object sender, EventArgs e)
        {
            Show show;
            string bName = "";
            string bFreq = "";
            show = (Show)MyShowList.SelectedItem;

            if (show != null)
            {
                // Formatted with three integer digits and one decimal, so 98.5 is sent as "098.5"
                // and 101.3 as "101.3".
                bFreq = show.Freq.ToString("000.0");
                // The title is escaped because it is placed directly into the query string.
                bName = Uri.EscapeDataString(show.Title);

                string parms = "/MyRadio;component/ShowAddEditPage.xaml?F=EDIT&Freq=" + bFreq + "&Show=" + bName;
                NavigationService.Navigate(new Uri(parms, UriKind.Relative));
            }
        }

        private void AddShow_Click(object sender, EventArgs e)
        {
            string parms = "/MyRadio;component/ShowAddEditPage.xaml?F=ADD";
            NavigationService.Navigate(new Uri(parms, UriKind.Relative));
        }

        private void DeleteMenu_Click(object sender, EventArgs e)
        {
            Show show = (Show)MyShowList.SelectedItem;

            if (show != null)
            {
                DeleteMsg.Text = "Are You Sure You Want To Delete Show " + show.Title + "?";

                ApplicationBar.IsVisible = false;
                // Opaque red background for the confirmation panel.
                SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(255, 246, 9, 9));
                DeleteDialog.Background = brush;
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
            Show show = (Show)MyShowList.SelectedItem;

            // Removes only the first show whose frequency and title both equal the selected one,
            // and stops right away so the loop does not go on over the changed collection.
            foreach (Show shw in mystore.myShows)
            {
                if ((show.Freq == shw.Freq) && (show.Title == shw.Title))
                {
                    mystore.myShows.Remove(shw);
                    break;
                }
            }

            // Saving and then reloading makes the list show exactly what storage now holds.
            mystore.SaveShowList();
            mystore.GetShowList();
            MyShowList.ItemsSource = mystore.myShows;
            DeleteDialog.Visibility = Visibility.Collapsed;
            ApplicationBar.IsVisible = true;
        }
    }
}
