using System;
using TransferLibrary;

namespace TBLibrary
{
    /// <summary>
    /// Proxy settings shared by every transfer class.
    /// </summary>
    public static class Degiskenler
    {
        public static bool isProxySifreKullan;
        public static string proxyKullaniciAdi;
        public static string proxySifre;
    }

    /// <summary>
    /// One portal cookie, kept between requests by name and value.
    /// </summary>
    public class CookieBilgisi
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public static class Durum
    {
        /// <summary>
        /// The status line of code kod with the current time (5: the run stopped on an error).
        /// </summary>
        public static string Log(int kod)
        {
            return string.Format(StringTable.Decrypt(364759310), DateTime.Now, kod);
        }
    }
}
