using System.Globalization;
using System.Resources;

namespace GalraNo.Properties
{
    /// <summary>
    /// Strongly typed access to Properties/Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("GalraNo.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The licence document (RTF) shown in the About flyout.
        /// </summary>
        internal static string GalraNo_EULA
        {
            get { return ResourceManager.GetString("GalraNo_EULA", CultureInfo.CurrentUICulture); }
        }
    }
}
