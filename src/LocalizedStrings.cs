/*
 * Holds one AppResources instance, created once in a static field, and returns it through an
 * instance property.
 */
namespace MyRadio
{
    public class LocalizedStrings
    {
        public LocalizedStrings()
        {
        }

        private static AppResources localizedresources = new AppResources();

        public AppResources Localizedresources { get { return localizedresources; } }
    }
}
