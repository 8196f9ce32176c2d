using System.Globalization;
using System.Resources;

namespace FENVELIX.Properties
{
    /// <summary>The program's texts (Resources.resx, .zh-TW.resx, .zh-CN.resx) and the culture they are read in.</summary>
    public class Resources
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager =>
            resourceMan ??= new ResourceManager("FENVELIX.Properties.Resources", typeof(Resources).Assembly);

        public static CultureInfo Culture { get; set; }
    }
}
