/*
 * Wraps the phone's FMRadio singleton: its methods switch power on or off, set or step the
 * frequency and read signal strength. The Freq property holds this object's own copy of the
 * frequency and is read only by tunerOn and IncFreq. RadioOn and setFreq take the frequency as an
 * argument and leave Freq unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Microsoft.Devices.Radio;


namespace MyRadio
{
    public  class RadioDevice:IRadioDevice
    {
        public double Freq { get; set; }
        public double SigStrengh { get; set; }
        public bool RadioPowerSwitch;


        public RadioDevice()
        {
        }
        public void UpDateSigStrength()
        {
            this.SigStrengh = Microsoft.Devices.Radio.FMRadio.Instance.SignalStrength;

        }


        public void tunerOn()
        {
            FMRadio.Instance.CurrentRegion = RadioRegion.Europe;
            FMRadio.Instance.PowerMode = RadioPowerMode.On;
            // Formatting to one decimal and parsing back rounds the frequency to tenths before it
            // reaches the tuner, so 94.74 becomes 94.7.
            FMRadio.Instance.Frequency = Convert.ToDouble(Freq.ToString("#00.0"));
        }

        public bool RadioOn(double myFreq)
        {
            FMRadio.Instance.CurrentRegion= RadioRegion.Europe;
            FMRadio.Instance.PowerMode = RadioPowerMode.On;
            FMRadio.Instance.Frequency=Convert.ToDouble(myFreq.ToString("#00.0"));
            return true;
        }

        public void setFreq(double myFreq)
        {
            // When the radio is off, the new frequency is dropped rather than remembered.
            if (FMRadio.Instance.PowerMode == RadioPowerMode.On)
            {
                FMRadio.Instance.Frequency = Convert.ToDouble(myFreq.ToString("#00.0"));
            }
        }

        public bool RadioOff()
        {
            // Always returns false, just as RadioOn always returns true, whatever the hardware
            // did.
            FMRadio.Instance.PowerMode = RadioPowerMode.Off;
            return false;
        }
 
        public void tunerOff()
        {
            FMRadio.Instance.PowerMode = RadioPowerMode.Off;
        }

        public bool IsRadioOn()
        {
            if (FMRadio.Instance.PowerMode == RadioPowerMode.On)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        public double SigStrength()
        {
            return FMRadio.Instance.SignalStrength;
        }
        public double IncFreq()
        {
            // Steps up by 0.1 and wraps anything above 105.00 back to 89.00; for example, 105.0
            // becomes 105.1 and then 89.0.
            double myFreq = this.Freq + .1;
            if (myFreq > 105.00)
            {
                myFreq = 89.00;
            }
            this.Freq = myFreq;

            // A tuner exception is swallowed, so Freq and the returned value still advance even if
            // the hardware did not take the new frequency.
            try
            {
                FMRadio.Instance.Frequency = this.Freq;
            }
            catch (Exception)
            {
            }
            
            return myFreq;
        }
    }
}
