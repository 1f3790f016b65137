/*
 * Reads and writes a small XML license file stored beside the executing assembly, checks its
 * serial against the stored user name and hash code, and reports the usage of the program to a web
 * address. Each config read reloads the file from disk, so `getVersion` and `getVersionText`
 * always reflect the current file contents. `logUsage` builds a URL from the host name, its IP
 * addresses, the assembly version and name and the stored user name. It then requests that URL on
 * a background thread.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Drawing.Imaging;

namespace MellaRa
{
    static class usage
    {
        public static string getUrl()
        {        
            // Placeholders map as {0} = escaped "host (IPs)", {1} = assembly version, {2} =
            // escaped user name and {3} = assembly name, regardless of their order in the
            // template.
            return string.Format(url, Uri.EscapeDataString(getHostName() + " (" + getIPs() + ")"), System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(), Uri.EscapeDataString(getUserName()), System.Reflection.Assembly.GetExecutingAssembly().GetName().Name);
        }

        public static string getUserName()
        {
            return ReadConfigKey("username");
        }

        public static string getApplicationName()
        {
            return ReadConfigKey("applicationname");
        }

        public static versionType getVersion()
        {
            // A valid license with the fixed demo account name gives demo, any other valid user
            // gives registered, and an invalid or empty license gives illegal.
            if (LicenseValid())
            {
                return getUserName() == "demo@vendor.example" ? versionType.vtDemo : versionType.vtRegistered;
            }
            else
            {
                return versionType.vtIllegal;
            }
        }

        public static string getVersionText()
        {
            string strVersion = "";
            switch (getVersion())
            {
                case usage.versionType.vtDemo:
                    strVersion = "Demo version";
                    break;
                case usage.versionType.vtRegistered:
                    strVersion = string.Format("Registered version ({0})", getUserName());
                    break;
                default:
                    strVersion = "Illegal version";
                    break;
            }
            return strVersion;
        }

        public static string AssemblyDir()
        {
            return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

        }
        public static  bool LicenseValid()
        {
            bool booValid = false;

            string strUsername = ReadConfigKey("username");
            string strHashcode = ReadConfigKey("hashcode");
            string strSerial = ReadConfigKey("serial");

            // For user "a" and hash code "b", the text "a|b" is encrypted, and the license holds
            // only if that result equals the stored serial string exactly.
            string strSerialTest = EnCryptDecrypt.CryptorEngine.Encrypt(strUsername + "|" + strHashcode, true);

            booValid = (strSerialTest == strSerial);

            return booValid;

        }
        public static string ReadConfigKey(string key)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver set, loading fetches no external DTDs or entities.
            doc.XmlResolver = null;

            if (System.IO.File.Exists(strFilename))
            {
                doc.Load(strFilename);
                // Matches the tag anywhere in the document, and a value is returned only when
                // exactly one element matches. Zero or duplicate matches give "", just like a
                // missing file.
                System.Xml.XmlNodeList xnl = doc.GetElementsByTagName(key);
                if (xnl.Count == 1)
                {
                    return xnl[0].InnerText;
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        public static void WriteConfigKey(string key, string value)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;

            if (System.IO.File.Exists(strFilename))
            {
                doc.Load(strFilename);
                // Unlike reading, only a direct child of the `license` root is updated. A missing
                // file or element means nothing is written and nothing is reported.
                System.Xml.XmlNode xn = doc.SelectSingleNode("license/" + key);
                if (xn != null)
                {
                    xn.InnerText = value;
                    doc.Save(strFilename);
                }
            }
        }

        public static bool CreateEmptyLicenseFileIfMissing()
        {
            //  Write config if not exists

            if (!System.IO.File.Exists(strFilename))
            {
                // Create xml

                System.Xml.XmlTextWriter xmlWrText = new System.Xml.XmlTextWriter(strFilename, System.Text.Encoding.UTF8);
                // Writes a `license` root holding empty username, hashcode and serial elements
                // plus a preset application name. The method returns true only when this new file
                // was created, and an existing file is left untouched.
                xmlWrText.Formatting = System.Xml.Formatting.Indented;
                xmlWrText.WriteStartDocument();
                xmlWrText.WriteStartElement("license");
                xmlWrText.WriteStartElement("username");
                xmlWrText.WriteEndElement();
                xmlWrText.WriteStartElement("hashcode");
                xmlWrText.WriteEndElement();
                xmlWrText.WriteStartElement("serial");
                xmlWrText.WriteEndElement();
                xmlWrText.WriteStartElement("applicationname");
                xmlWrText.WriteString("Daltatra PointLabeler");
                xmlWrText.WriteEndElement();

                xmlWrText.WriteEndElement();
                xmlWrText.WriteEndDocument();
                xmlWrText.Close();

                return true;
            }
            else
            {
                return false;
            }
        }




        private static string url = "http://www.vendor.example/sigi/usage/sigiUsage.php?ip={0}&username={2}&version={1}&application={3}";

        public enum versionType
        {
            vtIllegal,
            vtDemo,
            vtRegistered
        }

        /// <summary>
        /// Initialized once, when the class is first used, so the license path is fixed to the
        /// assembly folder for the rest of the process.
        /// </summary>
        private static string strFilename = AssemblyDir() + "\\pflp_license.xml";

        public static string getHostName()
        {        
            return System.Net.Dns.GetHostName();
        }

        public static string getIPs()
        {
            System.Net.IPAddress[] ips = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
            string strResult = "";
            foreach (System.Net.IPAddress ip in ips)
            {
               strResult += ip.ToString() + " | ";
            }
            
            strResult = strResult.Substring(0, strResult.Length - 3);
            return strResult;
        }

        public static void logUsage()
        {
            // The request runs off the caller's thread, so starting the application does not wait
            // on the network.
            Thread aThread = new Thread(new ThreadStart(
                delegate()
                {
                    try
                    {
                        System.Net.HttpWebRequest aRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(getUrl());
                        System.Net.HttpWebResponse aResponse = (System.Net.HttpWebResponse)aRequest.GetResponse();
                        // Only the request itself matters, so the response body is never read.
                        // Closing the response releases the connection.
                        aResponse.Close();
                    }
                    catch
                    {

                    }
                }
             ));
            // A background thread does not keep the process alive if the application exits before
            // the request finishes.
            aThread.IsBackground = true;
            aThread.Start();
        }

    }
}
