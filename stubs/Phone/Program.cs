// Stand-in for the phone's start of the app: launches MyRadio at the start page (or the page and query given as
// the first argument, as a media history tile does), then takes one action a line from standard input.
using System;

namespace Phone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            PhoneDriver phone = new PhoneDriver(Console.Out);
            try
            {
                phone.Launch(args.Length > 0 ? args[0] : "/MainPage.xaml");
                string line;
                while (phone.Running && (line = Console.ReadLine()) != null)
                {
                    phone.Do(line);
                }
                if (phone.Running)
                {
                    phone.Close();
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("The app ended on an unhandled exception: " + e.GetType().Name + ": " + e.Message);
                return 1;
            }
        }
    }
}
