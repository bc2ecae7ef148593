using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Diagnostics;
using System.Net.NetworkInformation;
using Microsoft.Devices.Radio;
using System.IO.IsolatedStorage;
using System.Windows.Resources;
using System.Windows.Navigation;


namespace MyRadio
{
    public partial class App : Application
    {
        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions.
            UnhandledException += Application_UnhandledException;

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
            }

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();
        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // Launch starts with empty State, so the persisted settings have to be copied back
            // before any page reads them.
            loadState();
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            // Activation after tombstoning also runs this, which overwrites State with the stored
            // copies, and those are only as current as the last saveState.
            loadState();
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // Settings are saved here as well as on closing, because a deactivated app may be
            // ended without Closing ever firing.
            saveState();
            
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            saveState();
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        /// <summary>
        /// This copies tuner settings from transient page state into isolated storage. A key is
        /// written only when it is present, so settings that are absent keep their last saved
        /// values.
        /// </summary>
        private void saveState()
        {
            PhoneApplicationService phoneSetting = PhoneApplicationService.Current;
            IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;
            
            // Device Settings
            if (phoneSetting.State.ContainsKey("MyTunerRbtn")){
                appSettings["MyTunerRbtn"] = phoneSetting.State["MyTunerRbtn"];
            }
            if (phoneSetting.State.ContainsKey("MyShowsRbtn"))
            {
                appSettings["MyShowsRbtn"] = phoneSetting.State["MyShowsRbtn"];
            }
            if (phoneSetting.State.ContainsKey("MyStationsRbtn"))
            {
                appSettings["MyStationsRbtn"] = phoneSetting.State["MyStationsRbtn"];
            }
            if (phoneSetting.State.ContainsKey("MyRadioPower"))
            {
                appSettings["MyRadioPower"] = phoneSetting.State["MyRadioPower"];
            }
            if (phoneSetting.State.ContainsKey("MyRadioStation"))
            {
                appSettings["MyRadioStation"] = phoneSetting.State["MyRadioStation"];
            }
        }

        /// <summary>
        /// This is the reverse of saveState. Each value is restored only if it exists with the
        /// expected type: Boolean for the button and power flags, and Double for the station. A
        /// value stored under another type is skipped.
        /// </summary>
        private void loadState()
        {
            PhoneApplicationService phoneSetting = PhoneApplicationService.Current;
            IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;
            
            // Load Device Settings
            Boolean DevSettingBoolean;
            if (appSettings.TryGetValue<Boolean>("MyTunerRbtn", out DevSettingBoolean))
            {
                phoneSetting.State["MyTunerRbtn"] = DevSettingBoolean;
            }
            if (appSettings.TryGetValue<Boolean>("MyShowsRbtn", out DevSettingBoolean))
            {
                phoneSetting.State["MyShowsRbtn"] = DevSettingBoolean;
            }
            if (appSettings.TryGetValue<Boolean>("MyStationsRbtn", out DevSettingBoolean))
            {
                phoneSetting.State["MyStationsRbtn"] = DevSettingBoolean;
            }
            if (appSettings.TryGetValue<Boolean>("MyRadioPower", out DevSettingBoolean))
            {
                phoneSetting.State["MyRadioPower"] = DevSettingBoolean;
            }
            Double DevSettingDouble;
            if (appSettings.TryGetValue<Double>("MyRadioStation", out DevSettingDouble))
            {
                phoneSetting.State["MyRadioStation"] = DevSettingDouble;
            }
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
