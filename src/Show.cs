/*
 * Plain record of one scheduled show, stored by MyRadioStorage as one semicolon-separated line,
 * with its days and times kept as text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MyRadio
{
    public class Show
    {
        public double Freq { get; set; }
        public string DayOfWeek { get; set; }
        public string StartTime { get; set; }
        public string StopTime { get; set; }
        public string Title { get; set; }



    }
}
