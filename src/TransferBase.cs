using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using ProgressBar;
using TBLibrary;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    /// <summary>
    /// What every insurer transfer shares: the fields the host sets and reads, and the request that
    /// signs in to the insurer's portal.
    /// </summary>
    public class TransferBase
    {
        public List<PoliceSurrogate> police = new List<PoliceSurrogate>();
        public List<PoliceEklerSurregate> ekler = new List<PoliceEklerSurregate>();
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();
        public string log;
        public DurumBar barDurum = new DurumBar();
        public bool isProxy;
        public string proxy;
        // The portal account.
        public string kullaniciAdi;
        public string sifre;
        // The agency's policy service and its account.
        public string epPolice;
        public string perKullanici;
        public string perSifre;
        public string SirketAdi;
        public int PerID;
        public int IsOkunan;
        public int IsTransfer;
        public int IsKaydedilen;

        /// <summary>
        /// Sends one sign-in request like the portal's other requests: a GET, or a form POST of
        /// govde. Unlike them it keeps every cookie the response sets in kukiler, replacing one of
        /// the same name, so the later requests carry the signed-in session.
        /// </summary>
        protected void GirisIstegi(string adres, string govde = null)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(adres);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyC = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    proxyC.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                req.Proxy = proxyC;
            }
            CookieContainer _Cookies = new CookieContainer();
            foreach (CookieBilgisi item in kukiler)
            {
                _Cookies.Add(new Uri(adres), new Cookie(item.Name, item.Value));
            }
            req.CookieContainer = _Cookies;
            req.Accept = StringTable.Decrypt(364762937);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.Method = StringTable.Decrypt(govde == null ? 364741195 : 364740982);
            if (govde != null)
            {
                byte[] _data = Encoding.UTF8.GetBytes(govde);
                req.ContentType = StringTable.Decrypt(364790804);
                req.ContentLength = _data.Length;
                using (Stream stream = req.GetRequestStream())
                    stream.Write(_data, 0, _data.Length);
            }
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                foreach (Cookie cookie in resp.Cookies)
                {
                    kukiler.RemoveAll(x => x.Name == cookie.Name);
                    kukiler.Add(new CookieBilgisi { Name = cookie.Name, Value = cookie.Value });
                }
                new StreamReader(resp.GetResponseStream()).ReadToEnd();
            }
        }

        #region PDF INDIRME
        /// <summary>
        /// FileMode.Create replaces any existing file at destPath. A policy that resolves to the
        /// same name overwrites the earlier file.
        /// </summary>
        public void CopyStreamFile(Stream stream, string destPath)
        {
            using (var fileStream = new System.IO.FileStream(destPath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                stream.CopyTo(fileStream);
            }
        }
        #endregion
    }
}
