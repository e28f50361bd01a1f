/*
 * Downloads policy documents from an insurer's web portal and hands them to a policy web service
 * as attachments. pdftransfer first runs the calls Login1 through sog, then opens a portal session
 * with a fixed chain of GET requests. For each policy in police it posts the search fields, polls
 * until the result settles, requests the report and saves the returned file under the temp folder,
 * adding a record to ekler. The HTTP methods share state only through fields: sessionId, link2,
 * nlw and currentPolicy. Each of them copies kukiler into a new CookieContainer for its own
 * request. nmm and PoliceLogEkle call the policy service asynchronously, and nmm's result comes
 * back through client_HavuzEkleSPCompleted, which updates IsKaydedilen and barDurum.
 */
using ExcelDataReader;
using HtmlAgilityPack;
using Newtonsoft.Json;
using Renci.SshNet;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.ServiceModel;
using System.Text;
using System.Web;
using System.Xml.Serialization;
using ProgressBar;
using TBLibrary;

namespace TransferLibrary
{
    public partial class tNippon
    {
        #region 2022 06 07

        /// <summary>
        /// Subscribes to the completion event before starting the async call, so the result is
        /// always handled by client_HavuzEkleSPCompleted.
        /// </summary>
        public void nmm()
        {
            // Writes IsOkunan and IsTransfer into a log entry before the service call starts.
            // PoliceLogEkle does not wait for its own result, so this line never blocks the call
            // below.
            PoliceLogEkle(IsOkunan + StringTable.Decrypt(364759159) + IsTransfer + StringTable.Decrypt(364759132), string.Empty);
            // A new client is made for every call, from a configuration name taken from
            // StringTable plus epPolice. No client is kept in a field or shared with
            // PoliceLogEkle.
            ServicePolice.PoliceServiceClient servis = new ServicePolice.PoliceServiceClient(StringTable.Decrypt(364704625), epPolice);
            servis.HavuzEkleSPCompleted += client_HavuzEkleSPCompleted;
            // Returns at once. nlq is sent with perKullanici and perSifre, and the outcome is seen
            // only later on the completed event.
            servis.HavuzEkleSPAsync(perKullanici, perSifre, nlq);
        }
        /// <summary>
        /// Counts the returned surrogates whose PolId is above zero into IsKaydedilen and moves the
        /// progress bar one step. Only when none is above zero does it look for PolId -9 and log
        /// how many it found. For PolIds {5, 0, 12}, IsKaydedilen grows by 2. For {-9, -9, 0}, a
        /// log with count 2 is written. For {5, -9}, only the first branch runs and the -9 entry is
        /// not logged. An empty list, or one with only zeros and other negatives, changes nothing.
        /// </summary>
        void client_HavuzEkleSPCompleted(object sender, ServicePolice.HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                // e.Result throws if the async call failed. The catch below then sets the error
                // status.
                List<ServicePolice.PoliceSurrogate> sonuc = e.Result;
                // A null list makes Count() throw ArgumentNullException, which also ends in the
                // catch below.
                if (sonuc.Count() > 0)
                {
                    if (sonuc.Where(d => d.PolId > 0).Count() > 0)
                    {
                        // The filter is evaluated again here rather than reused from the test
                        // above. Both passes see the same list, so the counts agree.
                        IsKaydedilen += sonuc.Where(d => d.PolId > 0).Count();
                        // The bar advances once per completed call, not once per saved policy. A
                        // result with 3 saved entries still moves it by 1.
                        barDurum.Durum++;
                        PoliceLogEkle(IsOkunan + StringTable.Decrypt(364759159) + IsKaydedilen + StringTable.Decrypt(364759267), string.Empty);
                    }
                    else if (sonuc.Where(d => d.PolId == -9).Count() > 0)
                    {
                        // The -9 branch writes a second, fixed description and leaves IsKaydedilen
                        // and the progress bar unchanged.
                        PoliceLogEkle(IsKaydedilen + StringTable.Decrypt(364759159) + sonuc.Where(d => d.PolId == -9).Count() + StringTable.Decrypt(364759252), StringTable.Decrypt(364659577));
                    }
                }
            }
            catch
            {
                // Unlike the catch in pdftransfer, this path does not advance barDurum. Only log
                // is replaced with Durum.Log(5).
                log = Durum.Log(5);
            }

        }
        /// <summary>
        /// Builds one log record with c as the description and e as the definition, stamped with
        /// local time, SirketAdi and PerID. It sends the record with PoliceLogEkleAsync and
        /// subscribes to no completion event, so nothing here sees whether the write succeeded.
        /// </summary>
        void PoliceLogEkle(string c, string e)
        {
            ServicePolice.PoliceLogSurregate logSurregate = new ServicePolice.PoliceLogSurregate();
            logSurregate.TabloAdi = StringTable.Decrypt(364695991);
            logSurregate.FormAdi = SirketAdi;
            // DateTime.Now gives local machine time, not UTC.
            logSurregate.IslemTarihi = System.DateTime.Now;
            logSurregate.LogIslemTipiNo = ServicePolice.PoliceLogIslemTipi.Transfer;
            logSurregate.LogAciklama = c;
            logSurregate.LogTanim = e;
            logSurregate.PerID = PerID;
            // Each log call makes its own client, separate from the one in nmm.
            ServicePolice.PoliceServiceClient servis = new ServicePolice.PoliceServiceClient(StringTable.Decrypt(364704625), epPolice);
            servis.PoliceLogEkleAsync(perKullanici, perSifre, logSurregate);
        }
        

        #region PDF aktarımı =====================================================================================
        /// <summary>
        /// Returns true when at least one policy in police ends up with a Dokuman path that exists
        /// on disk. An exception thrown outside DownloadDocument's own try block leaves the whole
        /// method. That covers a failed HTTP status or a missing marker in RequestSession. The
        /// remaining policies are then skipped, log is set, the bar advances once and false is
        /// returned, even if earlier policies were already saved.
        /// </summary>
        public bool pdftransfer()
        {
            // Stays false on every path that reaches the catch, because the assignment below is
            // the only place it changes.
            bool basarili = false;
            try
            {
                // These run in sequence before any portal request here. An exception in any of
                // them skips all of the requests below.
                Login1();
                Login2();
                nma();
                nmb();
                Login3();
                sof();
                Login5();
                soh();
                sog();

                // Order matters here. RequestSession reads sessionId from the portal response, and
                // OpenSessionPage, OpenSessionFrame and every per-policy request put sessionId in
                // their URL or Referer. link2 from RequestSession is also reused as OpenSessionPage's
                // Referer.
                RequestHomePage();
                // Same request as RequestHomePage apart from the path. Its body is read and
                // dropped as well.
                RequestMainPage();
                RequestSession();
                OpenSessionPage();
                OpenSessionFrame();
                // A null police list throws here and lands in the catch. An empty list sends no
                // per-policy requests, and the method returns false.
                foreach (ServicePolice.PoliceSurrogate p in police)
                {
                    // currentPolicy must be set first. DownloadDocument writes the file
                    // path and the attachment fields onto this policy. nlw is cleared so that a
                    // search without the document marker never reuses the last policy's token.
                    currentPolicy = p;
                    nlw = null;
                    // Each policy is sent as separate POSTs on the same sessionId: product
                    // code, policy number and renewal number. These come before the final submit
                    // and the search loop below.
                    PostForm(StringTable.Decrypt(364791289) + sessionId + StringTable.Decrypt(364389934) + p.UrunKodu + StringTable.Decrypt(364790437));
                    PostForm(StringTable.Decrypt(364791289) + sessionId + StringTable.Decrypt(364389985) + p.PoliceNo + StringTable.Decrypt(364790437));
                    PostForm(StringTable.Decrypt(364791289) + sessionId + StringTable.Decrypt(364390072) + p.YenilemeNo + StringTable.Decrypt(364790437));
                    // The fourth post carries only sessionId and a fixed suffix, with no policy
                    // field.
                    PostForm(StringTable.Decrypt(364791289) + sessionId + StringTable.Decrypt(364390128));
                    // This post's body has no sessionId. The session reaches the portal only
                    // through the cookies and through the Referer that PostForm builds from
                    // sessionId.
                    PostForm(StringTable.Decrypt(364789883));
                    // Repeats the search while PollStatus() returns true, which it does only while
                    // its continue marker appears in the response. Each pass rebuilds link2 from the
                    // current time and can overwrite nlw, so the last response that carried the
                    // document marker decides which document is fetched.
                    for (bool isRepeat = true; isRepeat; isRepeat = PollStatus()) ;

                    // RequestReport puts nlw into its URL. If no poll response carried the
                    // document marker, nlw is still null and concatenates as an empty string.
                    RequestReport();
                    // Sent after RequestReport and before DownloadDocument, so that sessionId, nlw
                    // and link2 still match the report URL when PostReportForm rebuilds it as its
                    // Referer.
                    PostReportForm();
                    // Failures while saving the file are swallowed inside DownloadDocument. A
                    // failure in its GetResponse is not, and it ends the loop.
                    DownloadDocument();


                }
                // Checks every policy in police, not only those reached in this run. A Dokuman set
                // earlier that still points to an existing file also counts. File.Exists returns
                // false for null, so policies without a document are ignored.
                basarili = police.Where(d => File.Exists(d.Dokuman)).Count() > 0;

            }
            catch (Exception)
            {
                // Reached for any exception from the login calls, the session chain or a
                // per-policy request. The progress bar then advances once for the whole run.
                log = Durum.Log(5);
                barDurum.Durum++;
            }
            return basarili;
        }

        /// <summary>
        /// GETs a page with the shared cookies and reads the body to the end, keeping nothing.
        /// Cookies the server sets go into getCC, which is dropped when the method returns, so
        /// kukiler is not updated by this request or by any other request method here.
        /// </summary>
        void RequestHomePage()
        {
            var get = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364390144));
            // A proxy is used when isProxy is set or when proxy credentials are switched on.
            // Credentials are attached only in the second case. The true argument makes the proxy
            // bypass local addresses.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy pr = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    pr.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                get.Proxy = pr;
            }
            var getCC = new CookieContainer();
            foreach (TBLibrary.CookieBilgisi kuki in kukiler)

            {

                // Every cookie is registered against the one URI built from BasePath. A cookie
                // with an invalid name makes Cookie or Add throw, which ends pdftransfer's run.
                getCC.Add(new Uri(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364644363)), new Cookie(kuki.Name, kuki.Value));

            }
            get.CookieContainer = getCC;
            get.Method = StringTable.Decrypt(364741195);            get.Accept = StringTable.Decrypt(364762937);            get.Referer = StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364387459);
            // Host is set explicitly, so the Host header sent is this value and not the host part
            // of the URL.
            get.UserAgent = StringTable.Decrypt(364741332);            get.Host = StringTable.Decrypt(364390315);
            // For an error status, HttpWebRequest throws WebException here. Nothing in this method
            // catches it.
            var getResponse = get.GetResponse();
            var getResponseHeaders = getResponse.Headers.ToString();
            var hdDelimiter = Environment.NewLine + Environment.NewLine;
            #region -- Response Content
            Stream stGetResponse = getResponse.GetResponseStream();
            StreamReader responseReaderGet = new StreamReader(stGetResponse);
            string stlistcs = responseReaderGet.ReadToEnd();
            #endregion

        }

        /// <summary>
        /// GETs a second page with the same headers, cookies and Referer as RequestHomePage.
        /// </summary>
        void RequestMainPage()
        {
            var get = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364390324));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy pr = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    pr.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                get.Proxy = pr;
            }
            var getCC = new CookieContainer();
            foreach (TBLibrary.CookieBilgisi kuki in kukiler)

            {

                getCC.Add(new Uri(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364644363)), new Cookie(kuki.Name, kuki.Value));

            }
            get.CookieContainer = getCC;
            get.Method = StringTable.Decrypt(364741195);            get.Accept = StringTable.Decrypt(364762937);            get.Referer = StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364387459);
            get.UserAgent = StringTable.Decrypt(364741332);            get.Host = StringTable.Decrypt(364390315);
            var getResponse = get.GetResponse();
            var getResponseHeaders = getResponse.Headers.ToString();
            var hdDelimiter = Environment.NewLine + Environment.NewLine;
            #region -- Response Content
            Stream stGetResponse = getResponse.GetResponseStream();
            StreamReader responseReaderGet = new StreamReader(stGetResponse);
            string stlistcs = responseReaderGet.ReadToEnd();
            #endregion

        }

        /// <summary>
        /// Builds a time-based query value into link2 and GETs the session page. It then cuts
        /// sessionId out of the body between two markers. It is the only method here that sets
        /// sessionId.
        /// </summary>
        void RequestSession()
        {
            int day, year, month;
            year = System.DateTime.Now.Year;
            month = System.DateTime.Now.Month;
            day = System.DateTime.Now.Day;

            string associd;
            // Days 10 to 31 are used as they are, while days 1 to 9 get a fixed prefix from
            // StringTable. On the 7th, the day part is that prefix followed by 7. On the 23rd, it
            // is just 23.
            if (System.DateTime.Now.Day >= 10)
            {
                associd = System.DateTime.Now.Day.ToString();
            }
            else
            {
                associd = StringTable.Decrypt(364704463) + System.DateTime.Now.Day.ToString();
            }
            DateTime now = DateTime.Now;
            // ToLongTimeString follows the current thread culture, unlike the two date strings
            // formatted with InvariantCulture. The hour part of link2 can therefore differ from
            // machine to machine.
            string hour = now.ToLongTimeString();
            // d is today's date at midnight. It is formatted twice with two different patterns
            // from StringTable, and both use InvariantCulture.
            DateTime d = new DateTime(year, month, day);
            var dS = d.ToString(StringTable.Decrypt(364788873), CultureInfo.InvariantCulture);
            // This builds the same value again, so Sys and dS describe the same day.
            d = new DateTime(year, month, day);
            var Sys = d.ToString(StringTable.Decrypt(364788871), CultureInfo.InvariantCulture);

            // link2 is URL-encoded once and then used both in the URL and in later Referers. It is a
            // field, so the most recent of RequestSession, PollStatus, RequestReport or
            // DownloadDocument decides its value.
            link2 = HttpUtility.UrlEncode(Sys + StringTable.Decrypt(364704557) + dS + StringTable.Decrypt(364704557) + associd + StringTable.Decrypt(364704557) + hour + StringTable.Decrypt(364704557) + year.ToString());
            // link2 is appended straight after a fixed path. Because UrlEncode ran first, its
            // separators and spaces arrive already escaped.
            var get = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364390367) + link2);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy pr = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    pr.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                get.Proxy = pr;
            }
            var getCC = new CookieContainer();
            foreach (TBLibrary.CookieBilgisi kuki in kukiler)

            {

                getCC.Add(new Uri(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364644363)), new Cookie(kuki.Name, kuki.Value));

            }
            get.CookieContainer = getCC;
            get.Method = StringTable.Decrypt(364741195);            get.Accept = StringTable.Decrypt(364740657);            get.UserAgent = StringTable.Decrypt(364741332);
            get.Host = StringTable.Decrypt(364390315);
            var getResponse = get.GetResponse();
            var getResponseHeaders = getResponse.Headers.ToString();
            var hdDelimiter = Environment.NewLine + Environment.NewLine;
            #region -- Response Content

            // The whole body is read into memory before the marker search.
            string st = new StreamReader(getResponse.GetResponseStream()).ReadToEnd();
            {
                // sessionId is taken only when the marker is found past index 1. Otherwise it keeps its
                // earlier value, which may be unset, and the later requests carry that value. The
                // +13 skips from the start of the marker to the value.
                if (st.IndexOf(StringTable.Decrypt(364791528)) > 1)
                {
                    // The marker is searched again here, so the first IndexOf only decides whether
                    // this block runs.
                    var startIndex = st.IndexOf(StringTable.Decrypt(364791528)) + 13;
                    // The end marker is searched from startIndex onward. If it is absent, IndexOf
                    // returns -1 and Substring throws ArgumentOutOfRangeException, which ends
                    // pdftransfer's run.
                    var endIndex = st.IndexOf(StringTable.Decrypt(364722962), startIndex);
                    sessionId = st.Substring(startIndex, endIndex - startIndex);
                }
            }
            #endregion

        }
        /// <summary>
        /// GETs the page whose URL embeds sessionId, with the RequestSession URL as the Referer.
        /// The body is read and dropped.
        /// </summary>
        void OpenSessionPage()
        {
            var get = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364389510) + sessionId + StringTable.Decrypt(364791571));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy pr = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    pr.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                get.Proxy = pr;
            }
            var getCC = new CookieContainer();
            foreach (TBLibrary.CookieBilgisi kuki in kukiler)

            {

                getCC.Add(new Uri(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364644363)), new Cookie(kuki.Name, kuki.Value));

            }
            get.CookieContainer = getCC;
            get.Method = StringTable.Decrypt(364741195);            get.Accept = StringTable.Decrypt(364740657);            get.UserAgent = StringTable.Decrypt(364741332);            get.Host = StringTable.Decrypt(364390315);            get.Referer = StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364390367) + link2;
            var getResponse = get.GetResponse();
            var getResponseHeaders = getResponse.Headers.ToString();
            var hdDelimiter = Environment.NewLine + Environment.NewLine;
            #region -- Response Content
            Stream stGetResponse = getResponse.GetResponseStream();
            new StreamReader(stGetResponse).ReadToEnd();
            #endregion
        }

        /// <summary>
        /// GETs the frame for sessionId. Its Referer is the OpenSessionPage URL, the same value
        /// that PostForm and PollStatus later send as their Referer.
        /// </summary>
        void OpenSessionFrame()
        {
            var get = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364388400) + sessionId);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy pr = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    pr.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                get.Proxy = pr;
            }
            var getCC = new CookieContainer();
            foreach (TBLibrary.CookieBilgisi kuki in kukiler)

            {

                getCC.Add(new Uri(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364644363)), new Cookie(kuki.Name, kuki.Value));

            }
            get.CookieContainer = getCC;
            get.Method = StringTable.Decrypt(364741195);            get.Accept = StringTable.Decrypt(364740657);            get.UserAgent = StringTable.Decrypt(364741332);            get.Host = StringTable.Decrypt(364390315);
            get.Referer = StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364389510) + sessionId + StringTable.Decrypt(364791571);
            var getResponse = get.GetResponse();
            var getResponseHeaders = getResponse.Headers.ToString();
            var hdDelimiter = Environment.NewLine + Environment.NewLine;
            #region -- Response Content
            Stream stGetResponse = getResponse.GetResponseStream();
            new StreamReader(stGetResponse).ReadToEnd();
            #endregion
        }
        /// <summary>
        /// POSTs body to one fixed form path and returns the response text. The request is encoded
        /// as UTF-8, but the response is decoded with a named encoding from StringTable. The two
        /// encodings differ on purpose in code and must not be swapped without checking the portal.
        /// </summary>
        string PostForm(string body)
        {
            // ContentLength comes from the UTF-8 byte count, not the string length. A body with
            // one non-ASCII letter such as ü is one byte longer than its character count.
            byte[] d = Encoding.UTF8.GetBytes(body);
            var e = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364389257));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                System.Net.WebProxy pr = new System.Net.WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    pr.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                e.Proxy = pr;
            }
            System.Net.CookieContainer f = new System.Net.CookieContainer();
            foreach (TBLibrary.CookieBilgisi g in kukiler)

            {

                f.Add(new System.Uri(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364644363)), new System.Net.Cookie(g.Name, g.Value));

            }
            // Redirects are not followed, so the response read below is the first one the server
            // sends. ContentLength must be set before GetRequestStream, and writing a different
            // number of bytes makes the request fail.
            e.AllowAutoRedirect = false; e.Method = StringTable.Decrypt(364740982); e.ContentLength = d.Length; e.CookieContainer = f; e.Referer = StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364389510) + sessionId + StringTable.Decrypt(364791571); e.Accept = StringTable.Decrypt(364762937); e.UserAgent = StringTable.Decrypt(364741332); e.ContentType = StringTable.Decrypt(364790804); e.Host = StringTable.Decrypt(364390315);
            // The single-string Add form expects the header as name and value in one string.
            e.Headers.Add(StringTable.Decrypt(364740728));
            var h = e.GetRequestStream();
            h.Write(d, 0, d.Length);
            // The request stream is closed before GetResponse so that the full body has been
            // written when the response is awaited.
            h.Close();
            var i = e.GetResponse();
            var k = i.Headers;
            return new StreamReader(i.GetResponseStream(), Encoding.GetEncoding(StringTable.Decrypt(364741549))).ReadToEnd();
        }
        /// <summary>
        /// Builds a fresh link2 from the current time and GETs the status URL for sessionId. It
        /// returns true when the continue marker appears anywhere in the body. As a separate step,
        /// it may also set nlw from the same body.
        /// </summary>
        bool PollStatus()
        {
            int day, year, month;
            year = System.DateTime.Now.Year;
            month = System.DateTime.Now.Month;
            day = System.DateTime.Now.Day;

            string associd;
            if (System.DateTime.Now.Day >= 10)
            {
                associd = System.DateTime.Now.Day.ToString();
            }
            else
            {
                associd = StringTable.Decrypt(364704463) + System.DateTime.Now.Day.ToString();
            }
            DateTime now = DateTime.Now;
            string hour = now.ToLongTimeString();
            DateTime d = new DateTime(year, month, day);
            var dS = d.ToString(StringTable.Decrypt(364788873), CultureInfo.InvariantCulture);
            d = new DateTime(year, month, day);
            var Sys = d.ToString(StringTable.Decrypt(364788871), CultureInfo.InvariantCulture);

            link2 = HttpUtility.UrlEncode(Sys + StringTable.Decrypt(364704557) + dS + StringTable.Decrypt(364704557) + associd + StringTable.Decrypt(364704557) + hour + StringTable.Decrypt(364704557) + year.ToString());
            var get = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364388602) + sessionId + StringTable.Decrypt(364790928) + link2);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy pr = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    pr.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                get.Proxy = pr;
            }
            var getCC = new CookieContainer();
            foreach (TBLibrary.CookieBilgisi kuki in kukiler)

            {

                getCC.Add(new Uri(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364644363)), new Cookie(kuki.Name, kuki.Value));

            }
            get.CookieContainer = getCC;
            get.Referer = StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364389510) + sessionId + StringTable.Decrypt(364791571); get.Method = StringTable.Decrypt(364741195); get.Accept = StringTable.Decrypt(364740657); get.UserAgent = StringTable.Decrypt(364741332); get.Host = StringTable.Decrypt(364390315);
            // Two extra request headers are sent only on this status request.
            get.Headers.Add(StringTable.Decrypt(364716003));
            get.Headers.Add(StringTable.Decrypt(364741440));
            var getResponse = get.GetResponse();
            var getResponseHeaders = getResponse.Headers.ToString();
            var hdDelimiter = Environment.NewLine + Environment.NewLine;
            #region -- Response Content
            string st = new StreamReader(getResponse.GetResponseStream()).ReadToEnd();
            bool isContinue = false;
            // Index 0 counts as found here, since the test is greater than -1.
            if (st.IndexOf(StringTable.Decrypt(364791034)) > -1)
            {
                isContinue = true;
            }
            // Here the test is greater than 0, so this marker at the very start of the body is
            // ignored and nlw stays unchanged.
            if (st.IndexOf(StringTable.Decrypt(364790989)) > 0)
            {
                // Despite its name, endIndex is where the next search begins: 13 characters past a
                // second marker. If that marker is absent, IndexOf gives -1 and the search starts
                // at index 12 instead.
                var endIndex = st.IndexOf(StringTable.Decrypt(364791003)) + 13;
                // The token starts 3 characters past the next occurrence of a third marker found
                // after endIndex.
                var startIndex = st.IndexOf(StringTable.Decrypt(364651972), endIndex) + 3;
                // The token ends 3 characters past the next check marker after startIndex. With
                // the third marker at 100 and the check marker at 140, startIndex is 103,
                // finalIndex is 143, and nlw is the 40 characters from 103.
                var finalIndex = st.IndexOf(StringTable.Decrypt(364790989), startIndex) + 3;
                nlw = st.Substring(startIndex, finalIndex - startIndex);
            }

            return isContinue;
            #endregion
        }
        /// <summary>
        /// Builds a new link2 from the current time and GETs the report URL, which carries
        /// sessionId, nlw and link2 twice. The body is dropped and no Referer is set.
        /// </summary>
        void RequestReport()
        {
            int day, year, month;
            year = System.DateTime.Now.Year;
            month = System.DateTime.Now.Month;
            day = System.DateTime.Now.Day;

            string associd;
            if (System.DateTime.Now.Day >= 10)
            {
                associd = System.DateTime.Now.Day.ToString();
            }
            else
            {
                associd = StringTable.Decrypt(364704463) + System.DateTime.Now.Day.ToString();
            }
            DateTime now = DateTime.Now;
            string hour = now.ToLongTimeString();
            DateTime d = new DateTime(year, month, day);
            var dS = d.ToString(StringTable.Decrypt(364788873), CultureInfo.InvariantCulture);
            d = new DateTime(year, month, day);
            var Sys = d.ToString(StringTable.Decrypt(364788871), CultureInfo.InvariantCulture);

            link2 = HttpUtility.UrlEncode(Sys + StringTable.Decrypt(364704557) + dS + StringTable.Decrypt(364704557) + associd + StringTable.Decrypt(364704557) + hour + StringTable.Decrypt(364704557) + year.ToString());
            // Because link2 was just rebuilt, its time part can differ by a second or more from
            // the value PollStatus used.
            var get = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364389574) + sessionId + StringTable.Decrypt(364791133) + nlw + StringTable.Decrypt(364791204) + link2 + StringTable.Decrypt(364791272) + link2);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy pr = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    pr.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                get.Proxy = pr;
            }
            var getCC = new CookieContainer();
            foreach (TBLibrary.CookieBilgisi kuki in kukiler)

            {

                getCC.Add(new Uri(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364644363)), new Cookie(kuki.Name, kuki.Value));

            }
            get.CookieContainer = getCC;
            get.Method = StringTable.Decrypt(364741195); get.Accept = StringTable.Decrypt(364740657); get.UserAgent = StringTable.Decrypt(364741332); get.Host = StringTable.Decrypt(364390315);
            var getResponse = get.GetResponse();
            var getResponseHeaders = getResponse.Headers.ToString();
            var hdDelimiter = Environment.NewLine + Environment.NewLine;
            #region -- Response Content
            Stream stGetResponse = getResponse.GetResponseStream();
            new StreamReader(stGetResponse).ReadToEnd();
            #endregion
        }
        /// <summary>
        /// Posts one fixed form for sessionId to the same path as PostForm, with the same headers
        /// and the same no-redirect setting.
        /// </summary>
        void PostReportForm()
        {
            // Final submit for the session id. It is sent after RequestReport, with that request's URL as
            // the Referer.
            string lv = StringTable.Decrypt(364791289) + sessionId + StringTable.Decrypt(364791246);
            byte[] d = Encoding.UTF8.GetBytes(lv);
            var e = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364389257));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                System.Net.WebProxy pr = new System.Net.WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    pr.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                e.Proxy = pr;
            }
            System.Net.CookieContainer f = new System.Net.CookieContainer();
            foreach (TBLibrary.CookieBilgisi g in kukiler)

            {

                f.Add(new System.Uri(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364644363)), new System.Net.Cookie(g.Name, g.Value));

            }
            e.AllowAutoRedirect = false; e.Method = StringTable.Decrypt(364740982); e.ContentLength = d.Length; e.CookieContainer = f;
            // This rebuilds RequestReport's URL from the current fields. It matches only because
            // nothing changes sessionId, nlw or link2 between the two calls.
            e.Referer = StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364389574) + sessionId + StringTable.Decrypt(364791133) + nlw + StringTable.Decrypt(364791204) + link2 + StringTable.Decrypt(364791272) + link2;
            e.Accept = StringTable.Decrypt(364762937); e.UserAgent = StringTable.Decrypt(364741332); e.ContentType = StringTable.Decrypt(364790804); e.Host = StringTable.Decrypt(364390315);
            e.Headers.Add(StringTable.Decrypt(364740728));
            var h = e.GetRequestStream();
            h.Write(d, 0, d.Length);
            h.Close();
            var i = e.GetResponse();
            var k = i.Headers;
            // The response is decoded and dropped, and nothing from it is checked.
            new StreamReader(i.GetResponseStream(), Encoding.GetEncoding(StringTable.Decrypt(364741549))).ReadToEnd();
        }
        /// <summary>
        /// Fetches the document for nlw, saves it under the temp folder and records it on
        /// currentPolicy and in ekler.
        /// </summary>
        void DownloadDocument()
        {
            int day, year, month;
            year = System.DateTime.Now.Year;
            month = System.DateTime.Now.Month;
            day = System.DateTime.Now.Day;

            string associd;
            if (System.DateTime.Now.Day >= 10)
            {
                associd = System.DateTime.Now.Day.ToString();
            }
            else
            {
                associd = StringTable.Decrypt(364704463) + System.DateTime.Now.Day.ToString();
            }
            DateTime now = DateTime.Now;
            string hour = now.ToLongTimeString();
            DateTime d = new DateTime(year, month, day);
            var dS = d.ToString(StringTable.Decrypt(364788873), CultureInfo.InvariantCulture);
            d = new DateTime(year, month, day);
            var Sys = d.ToString(StringTable.Decrypt(364788871), CultureInfo.InvariantCulture);
            // This new link2 is not part of the download URL below. It appears only in the
            // Referer, so the Referer can differ from RequestReport's URL in its time part.
            link2 = HttpUtility.UrlEncode(Sys + StringTable.Decrypt(364704557) + dS + StringTable.Decrypt(364704557) + associd + StringTable.Decrypt(364704557) + hour + StringTable.Decrypt(364704557) + year.ToString());
            // nlw here must still be the token set by PollStatus(); this method turns it into a file
            // path further down.
            var get = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364389632) + sessionId + StringTable.Decrypt(364791133) + nlw + StringTable.Decrypt(364792453));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy pr = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    pr.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                get.Proxy = pr;
            }
            var getCC = new CookieContainer();
            foreach (TBLibrary.CookieBilgisi kuki in kukiler)

            {

                getCC.Add(new Uri(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364644363)), new Cookie(kuki.Name, kuki.Value));

            }
            get.CookieContainer = getCC;
            get.Method = StringTable.Decrypt(364741195); get.Accept = StringTable.Decrypt(364740657); get.UserAgent = StringTable.Decrypt(364741332);
            get.Host = StringTable.Decrypt(364390315);
            // The Referer repeats RequestReport's URL pattern, using nlw while it is still the
            // token and not yet a path.
            get.Referer = StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364389574) + sessionId + StringTable.Decrypt(364791133) + nlw + StringTable.Decrypt(364791204) + link2 + StringTable.Decrypt(364791272) + link2;
            var getResponse = get.GetResponse();
            var getResponseHeaders = getResponse.Headers.ToString();
            var hdDelimiter = Environment.NewLine + Environment.NewLine;
            #region -- Response Content

            Stream sz = getResponse.GetResponseStream();
            new StreamReader(sz);
            {
                {
                    {
                        // Any failure from here on is swallowed, such as a missing marker in nlw
                        // or a file error. The policy then keeps its earlier Dokuman, no
                        // attachment is added, and the loop moves to the next policy.
                        try
                        {
                            // Both markers are searched inside the token, not inside the response
                            // body.
                            int firstIndex = nlw.IndexOf(StringTable.Decrypt(364792569));
                            int finalIndex = nlw.IndexOf(StringTable.Decrypt(364704756));
                            // nlw changes here from the token taken from the search result into a
                            // full file path under the user's temp folder. From this point
                            // RequestReport, PostReportForm and DownloadDocument would build wrong
                            // URLs if they were called again for the same policy before PollStatus()
                            // runs. If either marker is missing, IndexOf
                            // returns -1 and Substring throws, so nothing is saved for this
                            // policy.
                            nlw = System.IO.Path.Combine(System.IO.Path.GetTempPath()) + StringTable.Decrypt(364652146) + nlw.Substring(firstIndex, finalIndex - firstIndex) + StringTable.Decrypt(364712447);
                            // If this throws, Dokuman is never set below. pdftransfer then does
                            // not count the policy unless an older Dokuman still exists.
                            CopyStreamFile(sz, nlw);

                            // Dokuman and Aciklama both hold the full temp path, so pdftransfer's
                            // File.Exists check looks at this file.
                            currentPolicy.Dokuman = nlw;
                            ServicePolice.PoliceEklerSurregate p = new ServicePolice.PoliceEklerSurregate();
                            p.PoliceID = currentPolicy.PolId;
                            p.Aciklama = nlw;
                            p.PoliceNo = currentPolicy.PoliceNo;
                            p.ZeyilNo = currentPolicy.ZeyilNo;
                            p.MusID = currentPolicy.MusID;
                            // The saved file is read back in full into Dosya. The (int) cast
                            // limits this to files shorter than int.MaxValue bytes.
                            FileStream f = new FileStream(nlw, FileMode.Open, FileAccess.Read);
                            BinaryReader br = new BinaryReader(f);
                            byte[] d2 = br.ReadBytes((int)f.Length);
                            br.Close();
                            f.Close();
                            p.Dosya = d2;
                            // DosyaAdi and DosyaUzanti are taken from the built path, so they
                            // follow the fixed prefix and suffix added above.
                            p.DosyaAdi = System.IO.Path.GetFileName(nlw);
                            p.DosyaUzanti = System.IO.Path.GetExtension(nlw);
                            // ekler is only appended to here, never cleared, so a second run on
                            // the same instance adds to the earlier records.
                            ekler.Add(p);

                        }
                        catch
                        {
                        }
                    }
                }
            }
            #endregion
        }
        #endregion
        public class CookieEntry
        {
            public string Name { get; set; }
            public string deger { get; set; }
        }
        #endregion

    }
}
