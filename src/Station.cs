/*
 * Plain record of one saved station, stored by MyRadioStorage as a frequency;name;button text
 * line.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MyRadio
{
    public class Station
    {
        public double Freq { get; set; }
        public string StationName { get; set; }
        public string MyRadioPushButton { get; set; }



    }
}
