/*
 * Base for the UI tests. The constructor empties the application's isolated store, and a test then
 * seeds station and show files through MyRadioStorage. Start then builds a PhoneDriver and
 * launches a page. Do hands scripted lines such as "tap X" to the driver in order. Named, Text and
 * Display read controls of the current page, and Saved reads back what the app wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using Microsoft.Phone.Controls;
using Phone;
using Xunit;

// The phone's services (application, radio, media history, settings) are single instances.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyRadio.Tests
{
    /// <summary>
    /// Each test starts with an empty phone store and drives the app through the phone stand-in, as the start does.
    /// </summary>
    public abstract class PhoneTest
    {
        /// <summary>
        /// Keys are one digit's lit segments in A-to-G order, and the empty key reads an unlit
        /// place as nothing.
        /// </summary>
        private static readonly Dictionary<string, string> Digits = new Dictionary<string, string>
        {
            { "ABCDEF", "0" }, { "BC", "1" }, { "ABDEG", "2" }, { "ABCDG", "3" }, { "BCFG", "4" },
            { "ACDFG", "5" }, { "ACDEFG", "6" }, { "ABC", "7" }, { "ABCDEFG", "8" }, { "ABCFG", "9" }, { "", "" }
        };

        protected PhoneDriver Phone;

        /// <summary>
        /// Runs once before any test instance, so the variable is already set when the constructor
        /// first opens the store.
        /// </summary>
        static PhoneTest()
        {
            // The tests' phone store lives apart from the user's.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "MyRadio.Tests"));
        }

        protected PhoneTest()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            foreach (string file in store.GetFileNames())
            {
                store.DeleteFile(file);
            }
        }

        protected PhoneApplicationPage Page
        {
            get { return Phone.Page; }
        }

        protected void Start(string uri = "/MainPage.xaml")
        {
            // Each call makes a new driver, so calling Start after Phone.Close acts as a relaunch
            // over the same store.
            Phone = new PhoneDriver(TextWriter.Null);
            Phone.Launch(uri);
        }

        protected void Do(params string[] lines)
        {
            foreach (string line in lines)
            {
                Phone.Do(line);
            }
        }

        protected T Named<T>(string name)
        {
            return Assert.IsAssignableFrom<T>(Page.FindName(name));
        }

        protected string Text(string name)
        {
            return Named<System.Windows.Controls.TextBlock>(name).Text;
        }

        /// <summary>
        /// Each line is "frequency;name;preset", such as "89.5;Alpha;1"; a line with fewer than
        /// three fields throws.
        /// </summary>
        protected static void SaveStations(params string[] lines)
        {
            MyRadioStorage storage = new MyRadioStorage();
            foreach (string[] fields in lines.Select(l => l.Split(';')))
            {
                storage.myStations.Add(new Station { Freq = double.Parse(fields[0]), StationName = fields[1], MyRadioPushButton = fields[2] });
            }
            storage.SaveStationList();
        }

        protected static void SaveShows(params Show[] shows)
        {
            MyRadioStorage storage = new MyRadioStorage();
            storage.myShows.AddRange(shows);
            storage.SaveShowList();
        }

        /// <summary>
        /// A show on the air all day on the given days.
        /// </summary>
        protected static Show AllDay(double freq, string title, string days)
        {
            // The stop time is 1439 minutes after midnight, the day's last minute, written in the
            // current culture's short time format.
            return new Show { Freq = freq, Title = title, DayOfWeek = days, StartTime = DateTime.Today.ToShortTimeString(), StopTime = DateTime.Today.AddMinutes(1439).ToShortTimeString() };
        }

        protected static string[] Saved(string file)
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            using (StreamReader reader = new StreamReader(store.OpenFile(file, FileMode.Open)))
            {
                // RemoveEmptyEntries drops the blank piece after a final newline, so a one-record
                // file gives one line.
                return reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        /// <summary>
        /// Reads the tuner screen's seven-segment display, such as "102.3" or "98.5".
        /// </summary>
        protected string Display()
        {
            Func<string, bool> lit = name => Named<UIElement>(name).Visibility == Visibility.Visible;
            // Each element's name is a segment letter plus a place, such as "AT". Joining the lit
            // letters in A-to-G order always yields a Digits key.
            Func<string, string> digit = place => Digits[string.Concat("ABCDEFG".Where(segment => lit(segment + place)))];
            // Example: 102.3 lights BH and CH, ABCDEF at T, ABDEG at O and ABCDG at P, giving
            // "102.3". For 98.5, BH and CH stay dark.
            return (lit("BH") && lit("CH") ? "1" : "") + digit("T") + digit("O") + "." + digit("P");
        }
    }
}
