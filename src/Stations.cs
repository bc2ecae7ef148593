/*
 * Maps a preset button number to a fixed frequency: buttons 1 to 4 give 94.7, 97.4, 98.4 and
 * 102.3. Any other number falls to the default of 102.3, the same value as button 4.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MyRadio
{
    public class Stations
    {
        public double StationButton(int buttonNumber)
        {
            double myFreq = 102.3;
            switch (buttonNumber)
            {

                case 1:
                    myFreq = 94.7;
                    break;
                case 2:
                    myFreq = 97.4;
                    break;
                case 3:
                    myFreq = 98.4;
                    break;
                case 4:
                    myFreq = 102.3;
                    break;
                default:
                    myFreq = 102.3;
                    break;
            }

            return(myFreq);

        } 
    }
}
