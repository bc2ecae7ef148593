/*
 * Declares radio power control, on-state query, frequency stepping and signal-strength reading.
 */
namespace MyRadio
{
    interface IRadioDevice
    {
        bool RadioOn(double myFreq);
        bool RadioOff();
        bool IsRadioOn();
        double IncFreq();
        double SigStrength();
    }
}
