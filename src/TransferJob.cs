/*
 * Logs in to a web portal, downloads one document per policy, and reports results to a policy web
 * service. pdftransfer drives a fixed chain of GET and POST requests. The chain passes state
 * through shared fields: sessionId from RequestSession, link2 rebuilt from the clock before
 * several requests, oyn taken from PollStatus and later replaced by a local path, and
 * currentPolicy set on each loop pass. DownloadDocument adds each saved file to ekler. spp hands
 * oyd to the service asynchronously, and its completion handler updates counters and writes log
 * entries through PoliceLogEkle. kaydet posts a separate request and either marks success or fills
 * oyo from the XML reply.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using TBLibrary;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    public partial class TransferJob
    {
        /// <summary>
        /// Writes a log entry built from IsOkunan and IsTransfer, then starts the asynchronous
        /// HavuzEkleSP call with oyd and returns at once. Results arrive later in
        /// client_HavuzEkleSPCompleted, which is attached before the call starts. Each call creates
        /// a new client and attaches the handler to that client only.
        /// </summary>
        public void spp()
        {
            PoliceLogEkle(IsOkunan + StringTable.Decrypt(364759159) + IsTransfer + StringTable.Decrypt(364759132), string.Empty);
            PoliceServiceClient client = new PoliceServiceClient(StringTable.Decrypt(364704625), epPolice);
            client.HavuzEkleSPCompleted += client_HavuzEkleSPCompleted;
            client.HavuzEkleSPAsync(perKullanici, perSifre, oyd);
        }
        /// <summary>
        /// Adds the number of returned records with KaydedildiMi set to IsKaydedilen and advances
        /// the progress bar once per completion, not once per record. For example, 5 returned with
        /// 3 saved gives IsKaydedilen += 3 and Durum + 1. Only when none are saved are the
        /// HataVarmi records counted into an error entry. An empty list writes nothing.
        /// </summary>
        void client_HavuzEkleSPCompleted(object sender, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                // e.Result throws if the call failed or was cancelled. The catch below then
                // leaves the counters and progress bar unchanged and sets the error status.
                List<PoliceSurrogate> kaydedilenler = e.Result;
                if (kaydedilenler.Count() > 0)
                {
                    if (kaydedilenler.Where(x => x.KaydedildiMi).Count() > 0)
                    {
                        IsKaydedilen += kaydedilenler.Where(x => x.KaydedildiMi).Count();
                        barDurum.Durum++;

                        PoliceLogEkle(IsOkunan + StringTable.Decrypt(364759159) + IsKaydedilen + StringTable.Decrypt(364759267), string.Empty);
                    }
                    else if (kaydedilenler.Where(x => x.HataVarmi).Count() > 0)
                    {
                        // Unlike the success entry, this one passes a non-empty LogTanim alongside
                        // the error count.
                        PoliceLogEkle(IsKaydedilen + StringTable.Decrypt(364759159) + kaydedilenler.Where(x => x.HataVarmi).Count() + StringTable.Decrypt(364759252), StringTable.Decrypt(364659577));
                    }
                }
            }
            catch { log = Durum.Log(5); }

        }
        /// <summary>
        /// Wraps tablo as LogAciklama and tanim as LogTanim in a transfer-type log record stamped
        /// with local time, SirketAdi and PerID. It sends the record with its own client and does
        /// not wait for or inspect the result.
        /// </summary>
        void PoliceLogEkle(string tablo, string tanim)
        {
            PoliceLogSurregate plogs = new PoliceLogSurregate();
            plogs.TabloAdi = StringTable.Decrypt(364695853);
            plogs.FormAdi = SirketAdi;
            plogs.IslemTarihi = DateTime.Now;
            plogs.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            plogs.LogAciklama = tablo;
            plogs.LogTanim = tanim;
            plogs.PerID = PerID;
            PoliceServiceClient client = new PoliceServiceClient(StringTable.Decrypt(364704625), epPolice);
            client.PoliceLogEkleAsync(perKullanici, perSifre, plogs);
        }
        /// <summary>
        /// Runs the whole scripted session in a fixed order. First the four logins, then the
        /// warm-up requests RequestHomePage to OpenSessionFrame, then the download for each policy.
        /// RequestSession sets sessionId and each later request embeds it, so the order cannot be
        /// changed.
        /// </summary>
        public bool pdftransfer()
        {
            bool sonuc = false;
            try
            {
                // Each login step advances the progress bar by one, so a full login adds four. An
                // exception in any step goes straight to the catch, which adds one more.
                login1();
                barDurum.Durum++;

                login2();
                barDurum.Durum++;
                login3();
                barDurum.Durum++;
                login4();
                barDurum.Durum++;
                // policeGetir runs between the logins and the session setup; the loop below reads
                // the police collection.
                policeGetir();
                RequestHomePage();
                RequestMainPage();
                RequestSession();
                OpenSessionPage();
                OpenSessionFrame();
                // currentPolicy is set to each policy in turn so that DownloadDocument can attach
                // the file to it. Each pass overwrites currentPolicy, link2 and oyn; oyn starts empty
                // so no policy reuses the last token.
                foreach (PoliceSurrogate item in police)
                {
                    currentPolicy = item;
                    oyn = null;
                    // The seven form posts run in a fixed order, and their response bodies are
                    // discarded here. Only what the server keeps between requests carries from one
                    // post to the next.
                    PostForm(StringTable.Decrypt(364789199));
                    // The policy and renewal numbers are spliced between fixed strings as given;
                    // neither this line nor PostForm encodes them.
                    PostForm(StringTable.Decrypt(364790295) + item.PoliceNo + StringTable.Decrypt(364790437));
                    PostForm(StringTable.Decrypt(364790454) + item.YenilemeNo + StringTable.Decrypt(364790437));
                    PostForm(StringTable.Decrypt(364790469));
                    PostForm(StringTable.Decrypt(364790624));
                    PostForm(StringTable.Decrypt(364790748));
                    PostForm(StringTable.Decrypt(364789883));
                    // PollStatus is called again as long as its response still contains the marker it
                    // looks for. The loop only moves on to the download once a response comes back
                    // without that marker.
                    bool uuu = true;
                    // Each pass sends the next request straight after the previous one. The loop
                    // ends only when PollStatus returns false or throws, and a throw ends the
                    // whole run through the catch below.
                    while (uuu)
                    {
                        uuu = PollStatus();
                    }
                    // These three steps all build URLs from sessionId and the oyn value PollStatus
                    // left for this policy.
                    RequestReport();
                    PostReportForm();
                    DownloadDocument();
                }
                // Returns true when at least one item in police has KaydedildiMi set; the loop
                // above writes Dokuman, not that flag.
                sonuc = police.Where(x => x.KaydedildiMi).Count() > 0;
            }
            catch (Exception)
            {
                // sonuc is still false here, so an exception from session setup or any policy
                // returns false and skips the remaining policies, even if earlier downloads
                // succeeded.
                log = Durum.Log(5);
                barDurum.Durum++;
            }
            return sonuc;
        }
        /// <summary>
        /// Sends a GET to a fixed page with the stored cookies, reads the whole response and
        /// discards it. The call has no result beyond the request itself, and it throws if the
        /// request fails.
        /// </summary>
        private void RequestHomePage()
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(StringTable.Decrypt(364407054));
            // A proxy is used when either isProxy or the credential flag is set, and credentials
            // are attached only when the credential flag is set. Every request in this file
            // repeats this block.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyC = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    proxyC.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                req.Proxy = proxyC;
            }
            // A fresh container is filled from kukiler for every request, with all cookies
            // registered under one fixed URI. Cookies the server sets in a response are not
            // written back to kukiler.
            CookieContainer _Cookies = new CookieContainer();
            foreach (CookieBilgisi item in kukiler)
            {
                _Cookies.Add(new Uri(StringTable.Decrypt(364405709)), new Cookie(item.Name, item.Value));
            }
            req.CookieContainer = _Cookies;
            req.Method = StringTable.Decrypt(364741195);

            req.Accept = StringTable.Decrypt(364762937);
            req.Referer = StringTable.Decrypt(364405062);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364405741);
            // GetResponse throws WebException for error status codes. The exception is not caught
            // here, so it reaches pdftransfer's catch.
            HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
            string respHeaders = resp.Headers.ToString() + Environment.NewLine + Environment.NewLine;
            string respBody = new StreamReader(resp.GetResponseStream()).ReadToEnd();
        }
        /// <summary>
        /// Works like RequestHomePage with a different target URL; it uses the same headers and
        /// referer and discards the response the same way.
        /// </summary>
        private void RequestMainPage()
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(StringTable.Decrypt(364407222));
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
                _Cookies.Add(new Uri(StringTable.Decrypt(364405709)), new Cookie(item.Name, item.Value));
            }
            req.CookieContainer = _Cookies;
            req.Method = StringTable.Decrypt(364741195);

            req.Accept = StringTable.Decrypt(364762937);
            req.Referer = StringTable.Decrypt(364405062);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364405741);
            HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
            string respHeaders = resp.Headers.ToString() + Environment.NewLine + Environment.NewLine;
            string respBody = new StreamReader(resp.GetResponseStream()).ReadToEnd();
        }
        /// <summary>
        /// Builds a time-stamped query value in link2, then reads the session key sessionId from the
        /// response.
        /// </summary>
        private void RequestSession()
        {
            DateTime birisi = DateTime.Now;
            int yi = birisi.Year;
            int ay = birisi.Month;
            int gu = birisi.Day;
            string vi;
            // vi is the day of month, given a fixed prefix when it is below 10. Day 7 becomes
            // prefix plus "7"; day 17 stays "17".
            if (birisi.Day < 10)
                vi = StringTable.Decrypt(364704463) + birisi.Day;
            else
                vi = birisi.Day.ToString();

            // ToLongTimeString uses the current culture, unlike aa and bb, which use the invariant
            // culture. The time part of link2 therefore depends on the machine's regional
            // settings.
            string zi = birisi.ToLongTimeString();
            // aa and bb format today's date at midnight with two fixed format strings, so they
            // carry no time of day.
            string aa = new DateTime(yi, ay, gu).ToString(StringTable.Decrypt(364788873), CultureInfo.InvariantCulture);
            string bb = new DateTime(yi, ay, gu).ToString(StringTable.Decrypt(364788871), CultureInfo.InvariantCulture);
            // link2 is built from the current clock each time, so two calls within the same second
            // produce the same value and later calls produce new ones.
            link2 = HttpUtility.UrlEncode(bb + StringTable.Decrypt(364704557) + aa + StringTable.Decrypt(364704557) + vi + StringTable.Decrypt(364704557) + zi + StringTable.Decrypt(364704557) + yi);
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(StringTable.Decrypt(364408382) + link2);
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
                _Cookies.Add(new Uri(StringTable.Decrypt(364405709)), new Cookie(item.Name, item.Value));
            }
            req.CookieContainer = _Cookies;
            req.Method = StringTable.Decrypt(364741195);
            req.Accept = StringTable.Decrypt(364740657);

            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364405741);
            HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
            string respHeaders = resp.Headers.ToString() + Environment.NewLine + Environment.NewLine;
            string respBody = new StreamReader(resp.GetResponseStream()).ReadToEnd();
            // sessionId is only updated when the marker is found past position 1. Otherwise it keeps its
            // previous value, which may be null, and every later URL uses that.
            if (respBody.IndexOf(StringTable.Decrypt(364791528)) > 1)
            {
                // kk is 13 characters past the start of the marker, and the value runs up to the
                // next closing delimiter. If that delimiter is missing, ll is -1, Substring
                // throws, and the run ends in pdftransfer's catch.
                int kk = respBody.IndexOf(StringTable.Decrypt(364791528)) + 13;
                int ll = respBody.IndexOf(StringTable.Decrypt(364722962), kk);
                sessionId = respBody.Substring(kk, ll - kk);
            }
        }
        /// <summary>
        /// The referer repeats RequestSession's URL, including link2, so the portal sees the pages in
        /// sequence.
        /// </summary>
        private void OpenSessionPage()
        {
            // sessionId is joined into the URL as it stands; a null value joins as nothing.
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(StringTable.Decrypt(364408518) + sessionId + StringTable.Decrypt(364791571));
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
                _Cookies.Add(new Uri(StringTable.Decrypt(364405709)), new Cookie(item.Name, item.Value));
            }
            req.CookieContainer = _Cookies;
            req.Method = StringTable.Decrypt(364741195);
            req.Accept = StringTable.Decrypt(364740657);

            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364405741);
            req.Referer = StringTable.Decrypt(364408382) + link2;
            HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
            string respHeaders = resp.Headers.ToString() + Environment.NewLine + Environment.NewLine;
            string respBody = new StreamReader(resp.GetResponseStream()).ReadToEnd();
        }
        /// <summary>
        /// Loads the frame URL for sessionId with OpenSessionPage's URL as referer, then reads and
        /// discards the response.
        /// </summary>
        private void OpenSessionFrame()
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(StringTable.Decrypt(364405953) + sessionId);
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
                _Cookies.Add(new Uri(StringTable.Decrypt(364405709)), new Cookie(item.Name, item.Value));
            }
            req.CookieContainer = _Cookies;
            req.Method = StringTable.Decrypt(364741195);
            req.Accept = StringTable.Decrypt(364740657);

            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364405741);
            req.Referer = StringTable.Decrypt(364408518) + sessionId + StringTable.Decrypt(364791571);
            HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
            string respHeaders = resp.Headers.ToString() + Environment.NewLine + Environment.NewLine;
            string respBody = new StreamReader(resp.GetResponseStream()).ReadToEnd();
        }
        /// <summary>
        /// POSTs istek as a UTF-8 body to a fixed endpoint and returns the response text. Redirects
        /// are not followed, so a redirect comes back as the response itself. The Referer is always
        /// the session page for the current sessionId.
        /// </summary>
        string PostForm(string istek)
        {
            byte[] _data = Encoding.UTF8.GetBytes(istek);
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(StringTable.Decrypt(364406198));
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
                _Cookies.Add(new Uri(StringTable.Decrypt(364405709)), new Cookie(item.Name, item.Value));
            }
            req.AllowAutoRedirect = false;
            req.Method = StringTable.Decrypt(364740982);
            // ContentLength is the UTF-8 byte count, not the character count; a character that
            // encodes to two bytes counts as 2.
            req.ContentLength = _data.Length;
            req.CookieContainer = _Cookies;
            req.Referer = StringTable.Decrypt(364408518) + sessionId + StringTable.Decrypt(364791571);
            req.Accept = StringTable.Decrypt(364762937);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.ContentType = StringTable.Decrypt(364790804);
            req.Host = StringTable.Decrypt(364405741);
            // Headers.Add with a single string takes a "name:value" pair, so this adds one extra
            // fixed header.
            req.Headers.Add(StringTable.Decrypt(364740728));
            Stream stream = req.GetRequestStream();
            stream.Write(_data, 0, _data.Length);
            stream.Close();
            HttpWebResponse res = (HttpWebResponse)req.GetResponse();
            WebHeaderCollection header = res.Headers;
            // The body is sent as UTF-8 but the response is decoded with a fixed named encoding.
            string respBody = new StreamReader(res.GetResponseStream(), Encoding.GetEncoding(StringTable.Decrypt(364741549))).ReadToEnd();
            return respBody;
        }
        /// <summary>
        /// Rebuilds link2 from the clock, GETs the status URL built from sessionId and link2, and
        /// returns whether the response contains the status marker. It may also update oyn from the
        /// same response.
        /// </summary>
        private bool PollStatus()
        {
            DateTime birisi = DateTime.Now;
            int yi = birisi.Year;
            int ay = birisi.Month;
            int gu = birisi.Day;
            string vi;
            if (birisi.Day < 10)
                vi = StringTable.Decrypt(364704463) + birisi.Day;
            else
                vi = birisi.Day.ToString();

            string zi = birisi.ToLongTimeString();
            string aa = new DateTime(yi, ay, gu).ToString(StringTable.Decrypt(364788873), CultureInfo.InvariantCulture);
            string bb = new DateTime(yi, ay, gu).ToString(StringTable.Decrypt(364788871), CultureInfo.InvariantCulture);
            link2 = HttpUtility.UrlEncode(bb + StringTable.Decrypt(364704557) + aa + StringTable.Decrypt(364704557) + vi + StringTable.Decrypt(364704557) + zi + StringTable.Decrypt(364704557) + yi);
            HttpWebRequest req;
            req = (HttpWebRequest)HttpWebRequest.Create(StringTable.Decrypt(364406838) + sessionId + StringTable.Decrypt(364790928) + link2);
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
                _Cookies.Add(new Uri(StringTable.Decrypt(364405709)), new Cookie(item.Name, item.Value));
            }
            req.CookieContainer = _Cookies;
            req.Referer = StringTable.Decrypt(364408518) + sessionId + StringTable.Decrypt(364791571);
            req.Method = StringTable.Decrypt(364741195);
            req.Accept = StringTable.Decrypt(364740657);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364405741);
            req.Headers.Add(StringTable.Decrypt(364741440));

            HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
            string respHeaders = resp.Headers.ToString() + Environment.NewLine + Environment.NewLine;
            string respBody = new StreamReader(resp.GetResponseStream()).ReadToEnd();
            // varsa tests a different marker from the one that gates the oyn extraction below, so
            // the two outcomes are independent.
            bool varsa = respBody.IndexOf(StringTable.Decrypt(364791034)) > -1;

            // oyn is only replaced when the marker is found past position 0. Otherwise it keeps
            // the value from an earlier call for this policy, or stays empty.
            if (respBody.IndexOf(StringTable.Decrypt(364790989)) > 0)
            {

                // kk is found with a third marker. d1 starts 3 characters after the next delimiter
                // following kk, and ll ends 3 characters after the marker following d1, so those 3
                // characters are part of oyn. For example, d1 = 100 and the marker at 150 gives ll
                // = 153 and a 53-character oyn. If the kk marker is missing, IndexOf gives -1, so
                // kk is 12 and the search starts near the top of the body.
                int kk = respBody.IndexOf(StringTable.Decrypt(364791003)) + 13;
                int d1 = respBody.IndexOf(StringTable.Decrypt(364651972), kk) + 3;

                int ll = respBody.IndexOf(StringTable.Decrypt(364790989), d1) + 3;
                oyn = respBody.Substring(d1, ll - d1);
            }
            return varsa;
        }
        /// <summary>
        /// Opens the document page for sessionId and oyn with a new link2. PostReportForm and
        /// DownloadDocument send this same URL as their referer.
        /// </summary>
        private void RequestReport()
        {
            DateTime birisi = DateTime.Now;
            int yi = birisi.Year;
            int ay = birisi.Month;
            int gu = birisi.Day;
            string vi;
            if (birisi.Day < 10)
                vi = StringTable.Decrypt(364704463) + birisi.Day;
            else
                vi = birisi.Day.ToString();

            string zi = birisi.ToLongTimeString();
            string aa = new DateTime(yi, ay, gu).ToString(StringTable.Decrypt(364788873), CultureInfo.InvariantCulture);
            string bb = new DateTime(yi, ay, gu).ToString(StringTable.Decrypt(364788871), CultureInfo.InvariantCulture);
            link2 = HttpUtility.UrlEncode(bb + StringTable.Decrypt(364704557) + aa + StringTable.Decrypt(364704557) + vi + StringTable.Decrypt(364704557) + zi + StringTable.Decrypt(364704557) + yi);
            // Both places where link2 appears in the URL use the value just built above.
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(StringTable.Decrypt(364408679) + sessionId + StringTable.Decrypt(364791133) + oyn + StringTable.Decrypt(364791204)
                + link2 + StringTable.Decrypt(364791272) + link2);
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
                _Cookies.Add(new Uri(StringTable.Decrypt(364405709)), new Cookie(item.Name, item.Value));
            }
            req.CookieContainer = _Cookies;
            req.Method = StringTable.Decrypt(364741195);
            req.Accept = StringTable.Decrypt(364740657);

            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364405741);
            HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
            string respHeaders = resp.Headers.ToString() + Environment.NewLine + Environment.NewLine;
            string respBody = new StreamReader(resp.GetResponseStream()).ReadToEnd();
        }
        /// <summary>
        /// POSTs a body built around sessionId to the same endpoint as PostForm, with the report
        /// URL as referer, then reads the response with the fixed encoding and discards it.
        /// </summary>
        private void PostReportForm()
        {
            string reqString = StringTable.Decrypt(364791289) + sessionId + StringTable.Decrypt(364791246);
            byte[] _data = Encoding.UTF8.GetBytes(reqString);
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(StringTable.Decrypt(364406198));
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
                // Unlike the other requests, cookies here are registered under a different fixed
                // URI.
                _Cookies.Add(new Uri(StringTable.Decrypt(364406980)), new Cookie(item.Name, item.Value));
            }
            req.AllowAutoRedirect = false;
            req.Method = StringTable.Decrypt(364740982);
            req.ContentLength = _data.Length;
            req.CookieContainer = _Cookies;
            // link2 is not rebuilt in this method, so this referer repeats the URL RequestReport
            // last requested.
            req.Referer = StringTable.Decrypt(364408679) + sessionId + StringTable.Decrypt(364791133) + oyn + StringTable.Decrypt(364791204)
                + link2 + StringTable.Decrypt(364791272) + link2;
            req.Accept = StringTable.Decrypt(364762937);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.ContentType = StringTable.Decrypt(364790804);
            req.Host = StringTable.Decrypt(364405741);
            req.Headers.Add(StringTable.Decrypt(364740728));
            Stream stream = req.GetRequestStream();
            stream.Write(_data, 0, _data.Length);
            stream.Close();
            HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
            WebHeaderCollection header = resp.Headers;
            string respBody = new StreamReader(resp.GetResponseStream(), Encoding.GetEncoding(StringTable.Decrypt(364741549))).ReadToEnd();


        }
        /// <summary>
        /// Downloads the document, saves it to the temp folder, and adds it to ekler as an
        /// attachment for currentPolicy. Any failure after the response arrives is swallowed, and no
        /// attachment is added for that policy.
        /// </summary>
        private void DownloadDocument()
        {
            PoliceEklerSurregate ek;
            DateTime birisi = DateTime.Now;
            int yi = birisi.Year;
            int ay = birisi.Month;
            int gu = birisi.Day;
            string vi;
            if (birisi.Day < 10)
                vi = StringTable.Decrypt(364704463) + birisi.Day;
            else
                vi = birisi.Day.ToString();

            string zi = birisi.ToLongTimeString();
            string aa = new DateTime(yi, ay, gu).ToString(StringTable.Decrypt(364788873), CultureInfo.InvariantCulture);
            string bb = new DateTime(yi, ay, gu).ToString(StringTable.Decrypt(364788871), CultureInfo.InvariantCulture);
            // link2 is rebuilt here before the referer below is formed. The referer therefore
            // carries the current time, which matches RequestReport's URL only if both ran in the
            // same second.
            link2 = HttpUtility.UrlEncode(bb + StringTable.Decrypt(364704557) + aa + StringTable.Decrypt(364704557) + vi + StringTable.Decrypt(364704557) + zi + StringTable.Decrypt(364704557) + yi);
            // The URL uses the oyn value PollStatus extracted; if none was found, oyn is null and
            // adds nothing.
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(StringTable.Decrypt(364408710) + sessionId + StringTable.Decrypt(364791133) + oyn + StringTable.Decrypt(364792453));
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
                _Cookies.Add(new Uri(StringTable.Decrypt(364405709)), new Cookie(item.Name, item.Value));
            }
            req.CookieContainer = _Cookies;
            req.Method = StringTable.Decrypt(364741195);
            req.Accept = StringTable.Decrypt(364740657);

            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364405741);
            req.Referer = StringTable.Decrypt(364408679) + sessionId + StringTable.Decrypt(364791133) + oyn + StringTable.Decrypt(364791204)
                + link2 + StringTable.Decrypt(364791272) + link2;
            HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
            string respHeaders = resp.Headers.ToString() + Environment.NewLine + Environment.NewLine;
            Stream arrStream = resp.GetResponseStream();
            StreamReader oREader = new StreamReader(arrStream);
            try
            {
                // The file name is the part of oyn from the first marker up to the first
                // occurrence of the second, so start 10 and end 25 give 15 characters. If oyn is
                // null, a marker is missing, or the end comes before the start, an exception is
                // thrown. The empty catch then leaves oyn unchanged and adds no attachment.
                int locationStart = oyn.IndexOf(StringTable.Decrypt(364792569));
                int locationEnd = oyn.IndexOf(StringTable.Decrypt(364704756));
                // oyn is overwritten with the local file path. After this it no longer holds the
                // server value that PollStatus extracted.
                oyn = Path.Combine(Path.GetTempPath()) + StringTable.Decrypt(364652146) + oyn.Substring(locationStart, locationEnd - locationStart) + StringTable.Decrypt(364712447);
                // The response stream is written to disk first, and the file is then reopened
                // below, so the bytes placed in ekler are the ones read back from disk.
                CopyStreamFile(arrStream, oyn);
                currentPolicy.Dokuman = oyn;

                ek = new PoliceEklerSurregate();
                ek.PoliceID = currentPolicy.PolId;
                ek.Aciklama = oyn;
                ek.PoliceNo = currentPolicy.PoliceNo;
                ek.ZeyilNo = currentPolicy.ZeyilNo;
                ek.MusID = currentPolicy.MusID;
                FileStream streamx = new FileStream(oyn, FileMode.Open, FileAccess.Read);
                BinaryReader readerx = new BinaryReader(streamx);
                // The file length is cast to int and the whole file is read into memory for Dosya.
                byte[] listfile = readerx.ReadBytes((int)streamx.Length);
                readerx.Close();
                streamx.Close();
                ek.Dosya = listfile;
                ek.DosyaAdi = Path.GetFileName(oyn);
                ek.DosyaUzanti = Path.GetExtension(oyn);
                // ekler grows by one entry for each policy whose download and file read both
                // succeed.
                ekler.Add(ek);
            }
            catch { }
        }
        /// <summary>
        /// Pads a single-character odeme or yenilemeNo with a fixed prefix, so "3" becomes prefix
        /// plus "3" and longer values pass as given. It builds a body from these values, policeNo,
        /// acenteKodu, oyk, oyj and the service credentials, then POSTs it to a separate host
        /// without cookies. A null odeme or yenilemeNo throws before the try and reaches the
        /// caller.
        /// </summary>
        public void kaydet(string odeme, string yenilemeNo, string policeNo)
        {
            if (odeme.Length == 1) odeme = StringTable.Decrypt(364704463) + odeme;
            if (yenilemeNo.Length == 1) yenilemeNo = StringTable.Decrypt(364704463) + yenilemeNo;
            string reqString = StringTable.Decrypt(364407852) + acenteKodu + StringTable.Decrypt(364408100) + policeNo + StringTable.Decrypt(364704539) + yenilemeNo +
                                StringTable.Decrypt(364704539) + odeme + StringTable.Decrypt(364408069) + oyk + StringTable.Decrypt(364408195) + wsKullaniciAdi + StringTable.Decrypt(364408291) + oyj +
                                StringTable.Decrypt(364409389) + wsSifre + StringTable.Decrypt(364409356);

            byte[] _data = Encoding.UTF8.GetBytes(reqString);
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(StringTable.Decrypt(364409514));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyC = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    proxyC.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                req.Proxy = proxyC;
            }
            req.Method = StringTable.Decrypt(364740982);
            req.ContentLength = _data.Length;
            req.ContentType = StringTable.Decrypt(364760861);
            req.Host = StringTable.Decrypt(364409494);
            req.Headers.Add(StringTable.Decrypt(364409584));
            req.Headers.Add(StringTable.Decrypt(364409641));
            // The request body is written before the try, so a failure to connect or send goes to
            // the caller. Only failures while reading or parsing the response set the error log.
            Stream stream = req.GetRequestStream();
            stream.Write(_data, 0, _data.Length);
            stream.Close();
            try
            {
                string yanit = new StreamReader(req.GetResponse().GetResponseStream(), Encoding.GetEncoding(StringTable.Decrypt(364741549))).ReadToEnd();
                // A response that contains the success marker sets log, advances the bar and sets
                // Succeeded. Any other response is treated as a PoliceListesi document.
                if (yanit.IndexOf(StringTable.Decrypt(364409706)) > -1)
                {
                    log = StringTable.Decrypt(364409762);
                    barDurum.Durum++;
                    Succeeded = true;
                }
                else
                {
                    // One fixed substring is replaced throughout the reply before it is parsed.
                    yanit = yanit.Replace(StringTable.Decrypt(364408883), StringTable.Decrypt(364657481));
                    XmlSerializer ser = new XmlSerializer(typeof(PoliceListesi));
                    // DTD processing is prohibited, so a reply that contains a DTD throws and ends
                    // in the catch with the error log.
                    XmlReader rdr = new XmlTextReader(new StringReader(yanit)) { DtdProcessing = DtdProcessing.Prohibit };
                    // If the root element does not match PoliceListesi, oyo keeps its previous
                    // value and nothing is logged.
                    if (ser.CanDeserialize(rdr))
                    {
                        // The new instance is replaced at once by the result of Deserialize.
                        oyo = new PoliceListesi();
                        oyo = (PoliceListesi)ser.Deserialize(rdr);
                    }
                }
            }
            catch { log = Durum.Log(5); }
        }
    }
}
