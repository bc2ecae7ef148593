/*
 * Keeps the saved radio stations and scheduled shows in memory in two public lists and in isolated
 * storage as two semicolon-separated text files, one record per line. Each Save method writes the
 * whole current list over its file, and each Get method reads the file back into a newly created
 * list, so callers load, change the list, then save. BldTestData handles each file separately: a
 * missing file is seeded with sample records and saved, and an existing file is loaded. The
 * frequency is the first field of every line, written with three integer digits and one decimal.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.IO;
using System.IO.IsolatedStorage;

namespace MyRadio
{
    public class MyRadioStorage
    {
      /// <summary>
      /// Both lists are public, and GetStationList and GetShowList replace them rather than
      /// clearing them. Code that kept a reference to the old list, such as a bound ItemsSource,
      /// keeps seeing the old contents until it takes the new list.
      /// </summary>
      public List<Station> myStations = new List<Station>();
      public List<Show> myShows = new List<Show>();

      public void SaveStationList()
        {
            StringBuilder fileString = new StringBuilder();
            string fileName = "MyStationList.txt";

            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

            // FileMode.Create overwrites any earlier file, so the file holds exactly the current
            // list, and an empty list leaves an empty file.
            using (IsolatedStorageFileStream fileStream = store.OpenFile(fileName, FileMode.Create))
            {
                using (StreamWriter fw = new StreamWriter(fileStream))
                {
                    foreach (Station station in myStations)
                    {
                        // Writes one line per station as frequency;name;button, in the field order
                        // GetStationList reads back. For example, 94.7, WXLC and 2 becomes
                        // 094.7;WXLC;2.
                        fileString.Append(station.Freq.ToString("000.0"));
                        fileString.Append(";");
                        fileString.Append(station.StationName);
                        fileString.Append(";");
                        fileString.Append(station.MyRadioPushButton);
                        fw.WriteLine(fileString.ToString());

                        // A fresh builder for each record keeps a line from carrying the previous
                        // station's text.
                        fileString = new StringBuilder();
                    }
                }
                fileStream.Close();
            }


        } 

      public void SaveShowList()
        {
            StringBuilder fileString = new StringBuilder();
            string fileName = "MyShowList.txt";

            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

            using (IsolatedStorageFileStream fileStream = store.OpenFile(fileName, FileMode.Create))
            {
                using (StreamWriter fw = new StreamWriter(fileStream))
                {
                    foreach (Show show in myShows)
                    {
                        // Show lines are frequency;days;start;stop;title, the five positions
                        // GetShowList reads back by index.
                        fileString.Append(show.Freq.ToString("000.0"));
                        fileString.Append(";");
                        fileString.Append(show.DayOfWeek);
                        fileString.Append(";");
                        fileString.Append(show.StartTime);
                        fileString.Append(";");
                        fileString.Append(show.StopTime);
                        fileString.Append(";");
                        fileString.Append(show.Title);
                        fw.WriteLine(fileString.ToString());


                        fileString = new StringBuilder();
                    }
                }
                fileStream.Close();
            }


        } 


      /// <summary>
      /// Only a missing file is seeded; an existing file is loaded instead and is not overwritten
      /// by this method. Seed records are appended to whatever the lists already hold before
      /// saving.
      /// </summary>
      public void BldTestData()
        {

            Show ShowRecord = new Show();
            Station StationRecord = new Station();

            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            if (!store.FileExists("MyShowList.txt"))
            {
                ShowRecord.Freq = 102.3;
                ShowRecord.DayOfWeek = "M-T-W-TH-F";
                // Start and stop are set one hour either side of the current time as short time
                // strings, so the seeded show is on air at the moment it is created.
                ShowRecord.StartTime = DateTime.Now.AddHours(-1).ToShortTimeString();
                ShowRecord.StopTime = DateTime.Now.AddHours(1).ToShortTimeString();
                ShowRecord.Title = "Alex Kay";

                myShows.Add(ShowRecord);

                // A new object is needed for each record because the list stores references;
                // reusing one object would make both entries the same show.
                ShowRecord = new Show();
                ShowRecord.Freq = 94.7;
                ShowRecord.DayOfWeek = "S-M-T-W-TH-F-S";
                ShowRecord.StartTime = DateTime.Now.AddHours(-1).ToShortTimeString();
                ShowRecord.StopTime = DateTime.Now.AddHours(1).ToShortTimeString();
                ShowRecord.Title = "Sam and Sam";
                myShows.Add(ShowRecord);

                SaveShowList();
            }
            else
            {
                GetShowList();
            }
            if (!store.FileExists("MyStationList.txt"))
            {

                StationRecord.Freq = 102.3;
                StationRecord.MyRadioPushButton = "1";
                StationRecord.StationName = "WXLC";

                myStations.Add(StationRecord);

                StationRecord = new Station();
                StationRecord.Freq = 94.7;
                StationRecord.MyRadioPushButton = "2";
                StationRecord.StationName = "WXLC";
                myStations.Add(StationRecord);

                StationRecord = new Station();
                StationRecord.Freq = 89.5;
                StationRecord.MyRadioPushButton = "3";
                StationRecord.StationName = "WXLC";
                myStations.Add(StationRecord);

                StationRecord = new Station();
                StationRecord.Freq = 97.3;
                StationRecord.MyRadioPushButton = "4";
                StationRecord.StationName = "WXLC";
                myStations.Add(StationRecord);

                StationRecord = new Station();
                StationRecord.Freq = 101.3;
                // The fifth station gets a single space as its button value rather than a number.
                StationRecord.MyRadioPushButton = " ";
                StationRecord.StationName = "WXXX";
                myStations.Add(StationRecord);



                SaveStationList();
            }
            else
            {
                GetStationList();
            }


        }

      public void GetShowList()
        {
            char[] delimiterChars = { ';' };
            string s;
            string[] vals;
            string fileName = "MyShowList.txt";
            Show showRecord = new Show();

            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            myShows = new List<Show>();


            // OpenOrCreate creates a missing file empty, so the loop ends at once with an empty
            // list instead of throwing.
            using (var fileStream = store.OpenFile(fileName, FileMode.OpenOrCreate))
            {
                using (StreamReader rd = new StreamReader(fileStream))
                {
                    s = rd.ReadLine();
                    while (s != null)
                    {
                        // A line with fewer than five fields makes the indexing throw
                        // IndexOutOfRangeException, and an unparsable frequency throws
                        // FormatException. Fields beyond the fifth are ignored.
                        vals = s.Split(delimiterChars);

                        showRecord.Freq = Convert.ToDouble(vals[0]);
                        showRecord.DayOfWeek = vals[1];
                        showRecord.StartTime = vals[2];
                        showRecord.StopTime = vals[3];
                        showRecord.Title = vals[4];
                        myShows.Add(showRecord);
                        // A new record after each Add keeps the next line from overwriting the one
                        // just stored.
                        showRecord = new Show();
                        s = rd.ReadLine();
                    }
                }
                fileStream.Close();
            }

        } 

      public void GetStationList()
        {
            char[] delimiterChars = { ';' };
            string s;
            string[] vals;
            string fileName = "MyStationList.txt";
            Station stationRecord = new Station();

            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            myStations = new List<Station>();


            using (var fileStream = store.OpenFile(fileName, FileMode.OpenOrCreate))
            {
                using (StreamReader rd = new StreamReader(fileStream))
                {
                    s = rd.ReadLine();
                    while (s != null)
                    {
                        // Reading follows the same rules as GetShowList, but with three fields.
                        // For example, 094.7;WXLC;2 parses to frequency 94.7, name WXLC and button
                        // 2.
                        vals = s.Split(delimiterChars);

                        stationRecord.Freq = Convert.ToDouble(vals[0]);
                        stationRecord.StationName = vals[1];
                        stationRecord.MyRadioPushButton = vals[2];
                        myStations.Add(stationRecord);
                        stationRecord = new Station();
                        s = rd.ReadLine();
                    }
                }
                fileStream.Close();
            }

        } 
    }
}
