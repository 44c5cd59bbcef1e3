using System;
using System.IO;
using System.Xml;
using BusinessLayer;

namespace CoreConfig
{
    /// <summary>
    /// General utility methods for configuration files
    /// </summary>
    public class ConfigUtils
    {
        public static string LastSavedConfig { get; set; }

        /// <summary>
        /// Retrives the Id of the activation system config from the activation file
        /// </summary>
        /// <returns></returns>
        public static string GetActivatedConfig()
        {
            // Returns the config Id, or "None" when the activation file or the named config file is
            // absent or cannot be read.
            var activationFile = Utils.ActiveSystemConfigFileName;
            try
            {
                if (File.Exists(activationFile))
                {
                    var activationDoc = new XmlDocument();
                    activationDoc.Load(activationFile);

                    // ChildNodes[1] assumes the first child is the XML declaration and the second
                    // is the root holding the Id. DataBaseLocation() is concatenated directly, so
                    // it must end with a backslash.
                    var configFile = Utils.DataBaseLocation() + activationDoc.ChildNodes[1].InnerText +
                                     ".sysconf";

                    if (File.Exists(configFile))
                        return activationDoc.ChildNodes[1].InnerText;
                    else
                        return "None";
                }
                else
                    return "None";
            }
            catch (Exception)
            {
                return "None";
            }
        }
    }
}
