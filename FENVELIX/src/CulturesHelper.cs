using System.Globalization;

namespace FENVELIX
{
    /// <summary>Sets the culture the resources are read in; callers read it back from Properties.Resources.Culture.</summary>
    public static class CulturesHelper
    {
        public static void ChangeCulture(CultureInfo culture)
        {
            Properties.Resources.Culture = culture;
        }
    }
}
