/*
 * Runs a chain of HTTP requests against one web portal to fetch a document for each policy and
 * attach it to that policy. pdftransfer runs the setup and page-load steps once. Then, for each
 * entry in police, it posts a fixed series of forms, polls until the response no longer carries a
 * marker, and downloads the file. The steps share state only through fields: kukiler supplies
 * every request's cookies, sessionId and link2 are written by one step and read into later URLs
 * and Referers, and mif carries a token from PollStatus to the document requests before it becomes
 * the saved file path. Every request method repeats the same proxy and cookie setup, so a change
 * to either must be made in all of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Web;
using TBLibrary;
using System.Globalization;
using System.Web.SessionState;
using System.Data.OleDb;
using TransferLibrary.ServicePolice;
using System.Data;
using HtmlAgilityPack;
using Newtonsoft.Json;
using ExcelDataReader;
using System.Net.Security;
using System.Media;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using Renci.SshNet;
using Renci.SshNet.Sftp;

namespace TransferLibrary
{
    public partial class tMagdeburger
    {
        /// <summary>
        /// Returns true when at least one policy got its document. Any exception that escapes a
        /// step, such as a network error during a poll, lands in the catch below. That stops the
        /// remaining policies, and the method returns false even if earlier policies already
        /// succeeded, because sonuc is assigned only after the loop.
        /// </summary>
        public bool pdftransfer()
        {
            bool sonuc = false;
            try
            {
                #region Setup
                // The setup steps run once for the whole run, not once per policy. Every request
                // after them sends the cookies held in kukiler.
                login1();
                login2();
                AnaSayfa();
                login4();
                #endregion
                LoadPortalPage();
                LoadSecondPortalPage();

                #region Poliçe Giriş

                #region Poliçe Bilgi
                // LoadPolicyInfo must come before CheckToken and LoadMainPage. It sets sessionId
                // and link2, which both of them put into their URL or Referer.
                LoadPolicyInfo();
                #endregion

                #region Token Kontrol
                CheckToken();
                #endregion

                #region Anasayfa
                LoadMainPage();


                #endregion

                // currentPolicy must be set before DownloadDocument runs, because the
                // attachment is built from currentPolicy, not from pols. mif is cleared so that a poll
                // without the document marker never reuses the last policy's token.
                foreach (PoliceSurrogate pols in police)
                {
                    currentPolicy = pols;
                    mif = null;
                    // The seven posts go to the same endpoint in this fixed order. Only the second
                    // and third carry policy data, PoliceNo and YenilemeNo, and each is followed
                    // by the same suffix.
                    PostForm(StringTable.Decrypt(364789199));
                    PostForm(StringTable.Decrypt(364790295) + pols.PoliceNo + StringTable.Decrypt(364790437));
                    PostForm(StringTable.Decrypt(364430145) + pols.YenilemeNo + StringTable.Decrypt(364790437));
                    PostForm(StringTable.Decrypt(364790469));
                    PostForm(StringTable.Decrypt(364790624));
                    PostForm(StringTable.Decrypt(364430228));
                    PostForm(StringTable.Decrypt(364789883));


                    // PollStatus returns true while the response still contains its status marker,
                    // so this empty loop resends at once until a response lacks it. A request that
                    // throws ends the whole run through the catch below. Each pass may also
                    // refresh mif.
                    while (PollStatus())
                    {
                    }
                    // These three must run in this order for each policy. The page opened here is
                    // repeated as the Referer of the next two requests, and all three use the mif
                    // left by the last polls.
                    OpenDocumentPage();
                    PostDocumentRequest();
                    DownloadDocument();

                }




                #endregion

                // The run counts as a success only if at least one policy has OtomasyonSonuc equal
                // to 1. DownloadDocument sets it when a policy's document is saved, so with an empty
                // police list the result is false.
                sonuc = police.Where(x => x.OtomasyonSonuc == 1).Count() > 0;


            }
            catch (Exception)
            {
                // When this branch runs, sonuc is still false, so the log entry and the progress
                // count are the only record of the failure.
                log = Durum.Log(5);
                barDurum.Durum++;
            }
            return sonuc;

        }




        /// <summary>
        /// Requests the first portal page with the shared proxy and cookie setup. It writes no
        /// field, so later steps depend on it only through its place in the call order.
        /// </summary>
        private void LoadPortalPage()
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364429363));
            // The proxy is used when isProxy is set or when proxy credentials are enabled, so the
            // second flag alone is enough to route through the proxy. Passing true to WebProxy
            // bypasses it for local addresses.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    // Credentials are attached only when isProxySifreKullan is set; otherwise the
                    // proxy is used without them.
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObject;
            }
            // A new container is filled from kukiler for every request. Cookies returned by a response
            // are never kept for the next call.
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
            {
                // All cookies are added under one fixed Uri, and only Name and Value are passed to
                // each new Cookie.
                cookieContainer.Add(new Uri(StringTable.Decrypt(364429499)), new Cookie(ck.Name, ck.Value));
            }
            req.CookieContainer = cookieContainer;
            req.Method = StringTable.Decrypt(364741195);
            req.Accept = StringTable.Decrypt(364762937);
            req.Referer = StringTable.Decrypt(364429456);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364429531);

            // GetResponse throws a WebException on an error status, and that exception propagates
            // to pdftransfer's catch.
            WebResponse res = req.GetResponse();
            string responseText = string.Empty;
            string headertext = res.Headers.ToString();
            string cnt = System.Environment.NewLine;
            string cnt1 = System.Environment.NewLine;
            {
                responseText = new StreamReader(res.GetResponseStream()).ReadToEnd();
            }
        }






        /// <summary>
        /// Uses the same request shape as LoadPortalPage, with the same Referer, Accept and Host
        /// but a different target URL. It stores nothing either.
        /// </summary>
        private void LoadSecondPortalPage()
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364429627));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObject;
            }
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
            {
                cookieContainer.Add(new Uri(StringTable.Decrypt(364429499)), new Cookie(ck.Name, ck.Value));
            }
            req.CookieContainer = cookieContainer;
            req.Method = StringTable.Decrypt(364741195);
            req.Accept = StringTable.Decrypt(364762937);
            req.Referer = StringTable.Decrypt(364429456);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364429531);
            WebResponse res = req.GetResponse();
            string responseText = string.Empty;
            string headertext = res.Headers.ToString();
            string cnt = System.Environment.NewLine;
            string cnt1 = System.Environment.NewLine;
            {
                responseText = new StreamReader(res.GetResponseStream()).ReadToEnd();
            }
        }



        /// <summary>
        /// Loads a page whose URL ends with a freshly built link2, then takes sessionId out of the
        /// response body. Both fields it writes are read by every later step.
        /// </summary>
        private void LoadPolicyInfo()
        {
            DateTime _tarih = DateTime.Now;
            int yil = _tarih.Year;
            int ay = _tarih.Month;
            int gun = _tarih.Day;
            // The day is padded with the prefix from the table when it is below 10. On the 7th the
            // value is that prefix followed by 7; on the 15th it is just 15.
            string gunasString = _tarih.Day >= 10 ? _tarih.Day.ToString() : StringTable.Decrypt(364704463) + _tarih.Day.ToString();
            // ToLongTimeString uses the current culture, so the time part of link2 depends on the
            // machine's regional settings. The month and year parts are formatted with
            // InvariantCulture instead.
            string saatasString = _tarih.ToLongTimeString();
            string ayAsString = new DateTime(yil, ay, gun).ToString(StringTable.Decrypt(364788873), System.Globalization.CultureInfo.InvariantCulture);
            string yilAsString = new DateTime(yil, ay, gun).ToString(StringTable.Decrypt(364788871), System.Globalization.CultureInfo.InvariantCulture);
            // link2 is the year, month, day and time joined with one separator, then the year
            // again, and the whole string is URL-encoded once. It is kept in a field because
            // CheckToken reuses it as its Referer. Later steps rebuild it the same way, so its
            // value follows the clock.
            link2 = System.Web.HttpUtility.UrlEncode(yilAsString + StringTable.Decrypt(364704557) + ayAsString + StringTable.Decrypt(364704557) + gunasString + StringTable.Decrypt(364704557) + saatasString + StringTable.Decrypt(364704557) + yil.ToString());

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364429731) + link2);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObject;
            }
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
            {
                cookieContainer.Add(new Uri(StringTable.Decrypt(364429499)), new Cookie(ck.Name, ck.Value));
            }
            req.CookieContainer = cookieContainer;
            req.Method = StringTable.Decrypt(364741195);
            req.Accept = StringTable.Decrypt(364740657);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364429531);
            WebResponse res = req.GetResponse();
            string responseText = string.Empty;
            string headertext = res.Headers.ToString();
            string cnt = System.Environment.NewLine;
            string cnt1 = System.Environment.NewLine;
            {
                responseText = new StreamReader(res.GetResponseStream()).ReadToEnd();
                {
                    int i;
                    // The marker must be found past index 1. Otherwise sessionId keeps its previous
                    // value, and every later request is built with that stale value.
                    if (responseText.IndexOf(StringTable.Decrypt(364791528)) > 1)
                    {
                        // sessionId starts 13 characters after the start of the marker and runs up
                        // to the next end marker. For example, a marker at index 100 with the end
                        // marker next at 145 gives i = 113 and a 32-character sessionId. If no end
                        // marker follows, i2 is -1 and Substring throws, which ends the run.
                        i = responseText.IndexOf(StringTable.Decrypt(364791528)) + 13;
                        int i2 = responseText.IndexOf(StringTable.Decrypt(364722962), i);
                        sessionId = responseText.Substring(i, i2 - i);
                    }
                }
            }


        }




        /// <summary>
        /// Requests a URL built from sessionId, with the link2-based page as Referer, so it must
        /// follow LoadPolicyInfo. Its own URL is in turn the Referer that LoadMainPage, PostForm
        /// and PollStatus rebuild.
        /// </summary>
        private void CheckToken()
        {

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364430923) + sessionId + StringTable.Decrypt(364791571));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObject;
            }
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
            {
                cookieContainer.Add(new Uri(StringTable.Decrypt(364429499)), new Cookie(ck.Name, ck.Value));
            }
            req.CookieContainer = cookieContainer;
            req.Method = StringTable.Decrypt(364741195);
            req.Accept = StringTable.Decrypt(364740657);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364429531);
            req.Referer = StringTable.Decrypt(364429731) + link2;
            WebResponse res = req.GetResponse();
            string responseText = string.Empty;
            string headertext = res.Headers.ToString();
            string cnt = System.Environment.NewLine;
            string cnt1 = System.Environment.NewLine;
            {
                responseText = new StreamReader(res.GetResponseStream()).ReadToEnd();
            }
        }



        /// <summary>
        /// Loads the page for sessionId and sends CheckToken's URL as Referer. That string is
        /// rebuilt here rather than shared, so a change to CheckToken's URL must be copied here and
        /// in PostForm and PollStatus.
        /// </summary>
        private void LoadMainPage()
        {

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364431080) + sessionId);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObject;
            }
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
            {
                cookieContainer.Add(new Uri(StringTable.Decrypt(364429499)), new Cookie(ck.Name, ck.Value));
            }
            req.CookieContainer = cookieContainer;
            req.Method = StringTable.Decrypt(364741195);
            req.Accept = StringTable.Decrypt(364740657);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364429531);
            req.Referer = StringTable.Decrypt(364430923) + sessionId + StringTable.Decrypt(364791571);
            WebResponse res = req.GetResponse();
            string responseText = string.Empty;
            string headertext = res.Headers.ToString();
            string cnt = System.Environment.NewLine;
            string cnt1 = System.Environment.NewLine;
            {
                responseText = new StreamReader(res.GetResponseStream()).ReadToEnd();
            }
        }





        /// <summary>
        /// Posts the given body, encoded as UTF-8, to one fixed endpoint and returns the response
        /// text decoded with the encoding named in the table. Callers must pass a body already in
        /// the form that ContentType declares, because nothing here encodes it.
        /// </summary>
        private string PostForm(string parameters)
        {
            Byte[] byt_data = Encoding.UTF8.GetBytes(parameters);
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364431113));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObject;
            }
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
            {
                cookieContainer.Add(new Uri(StringTable.Decrypt(364429499)), new Cookie(ck.Name, ck.Value));
            }
            // With redirects off, a redirect status comes back as the response itself, and its
            // body is what gets returned.
            req.AllowAutoRedirect = false;
            req.Method = StringTable.Decrypt(364740982);
            // ContentLength is the UTF-8 byte count, not the character count, so a body with
            // non-ASCII characters has more bytes than characters.
            req.ContentLength = byt_data.Length;
            req.CookieContainer = cookieContainer;
            req.Referer = StringTable.Decrypt(364430923) + sessionId + StringTable.Decrypt(364791571);
            req.Accept = StringTable.Decrypt(364762937);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.ContentType = StringTable.Decrypt(364790804);
            req.Host = StringTable.Decrypt(364429531);
            // The single-string overload of Headers.Add expects a name:value pair and throws
            // ArgumentException if the string has no colon.
            req.Headers.Add(StringTable.Decrypt(364740728));
            // The body must be written and the stream closed before GetResponse sends the request.
            Stream postStream = req.GetRequestStream();
            postStream.Write(byt_data, 0, byt_data.Length);
            postStream.Close();
            WebResponse res = req.GetResponse();
            string headertext = res.Headers.ToString();
            // GetEncoding throws if the runtime does not know the name, so decoding every post
            // response depends on that table entry.
            return new StreamReader(res.GetResponseStream(), System.Text.Encoding.GetEncoding(StringTable.Decrypt(364741549))).ReadToEnd();

        }




        /// <summary>
        /// Sends one status poll for the current session and returns true while the response
        /// contains the status marker, which keeps pdftransfer looping. Each call also refreshes
        /// link2, and it refreshes mif when the document marker is present.
        /// </summary>
        private bool PollStatus()
        {
            bool hataVarmi = false;
            DateTime _tarih = DateTime.Now;
            int yil = _tarih.Year;
            int ay = _tarih.Month;
            int gun = _tarih.Day;
            string gunasString = _tarih.Day >= 10 ? _tarih.Day.ToString() : StringTable.Decrypt(364704463) + _tarih.Day.ToString();
            string saatasString = _tarih.ToLongTimeString();
            string ayAsString = new DateTime(yil, ay, gun).ToString(StringTable.Decrypt(364788873), System.Globalization.CultureInfo.InvariantCulture);
            string yilAsString = new DateTime(yil, ay, gun).ToString(StringTable.Decrypt(364788871), System.Globalization.CultureInfo.InvariantCulture);
            link2 = System.Web.HttpUtility.UrlEncode(yilAsString + StringTable.Decrypt(364704557) + ayAsString + StringTable.Decrypt(364704557) + gunasString + StringTable.Decrypt(364704557) + saatasString + StringTable.Decrypt(364704557) + yil.ToString());
            // The URL carries a freshly rebuilt link2, so successive polls go to different URLs
            // once the clock's second changes.
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364431190) + sessionId + StringTable.Decrypt(364790928) + link2);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObject;
            }
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
            {
                cookieContainer.Add(new Uri(StringTable.Decrypt(364429499)), new Cookie(ck.Name, ck.Value));
            }
            req.CookieContainer = cookieContainer;
            req.Referer = StringTable.Decrypt(364430923) + sessionId + StringTable.Decrypt(364791571);
            req.Method = StringTable.Decrypt(364741195);
            req.Accept = StringTable.Decrypt(364740657);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364429531);
            // Both extra headers use the name:value form that this Headers.Add overload requires.
            req.Headers.Add(StringTable.Decrypt(364716003));
            req.Headers.Add(StringTable.Decrypt(364741440));




            WebResponse res = req.GetResponse();
            string responseText = string.Empty;
            string headertext = res.Headers.ToString();
            string cnt = System.Environment.NewLine;
            string cnt1 = System.Environment.NewLine;
            {
                responseText = new StreamReader(res.GetResponseStream()).ReadToEnd();
                // A result above -1 means the marker appears anywhere, including at index 0. The
                // mif check below uses > 0, so a marker at the very start would not count there.
                hataVarmi = responseText.IndexOf(StringTable.Decrypt(364791034)) > -1;
                {

                    int i2;
                    int i;
                    // mif is replaced only when this marker is present. Otherwise it keeps the
                    // value from an earlier poll of this policy, or stays empty.
                    if (responseText.IndexOf(StringTable.Decrypt(364790989)) > 0)
                    {
                        // i2 is 13 past the start marker, i is 3 past the next middle marker after
                        // i2, and i3 is 3 past the next end marker after i, so mif keeps the first
                        // 3 characters of the end marker. For example, markers at 200, 240 and 290
                        // give i2 = 213, i = 243, i3 = 293 and a 50-character mif. If the start
                        // marker is missing, i2 is 12. If the middle marker is missing, i is 2. If
                        // no end marker follows i, i3 is 2, and a negative length throws.
                        i2 = responseText.IndexOf(StringTable.Decrypt(364791003)) + 13;
                        i = responseText.IndexOf(StringTable.Decrypt(364651972), i2) + 3;

                        int i3 = responseText.IndexOf(StringTable.Decrypt(364790989), i) + 3;
                        mif = responseText.Substring(i, i3 - i);
                    }



                    // The result is returned only after mif is handled, so the poll that ends the
                    // loop can still set mif.
                    return hataVarmi;
                }
            }
        }


        /// <summary>
        /// Opens the document page for the current sessionId and mif. A null mif, left when no poll
        /// saw the document marker, is concatenated as an empty string.
        /// </summary>
        private void OpenDocumentPage()
        {


            DateTime _tarih = DateTime.Now;
            int yil = _tarih.Year;
            int ay = _tarih.Month;
            int gun = _tarih.Day;
            string gunasString = _tarih.Day >= 10 ? _tarih.Day.ToString() : StringTable.Decrypt(364704463) + _tarih.Day.ToString();
            string saatasString = _tarih.ToLongTimeString();
            string ayAsString = new DateTime(yil, ay, gun).ToString(StringTable.Decrypt(364788873), System.Globalization.CultureInfo.InvariantCulture);
            string yilAsString = new DateTime(yil, ay, gun).ToString(StringTable.Decrypt(364788871), System.Globalization.CultureInfo.InvariantCulture);
            // link2 is rebuilt here and then stays unchanged until DownloadDocument, so
            // PostDocumentRequest's Referer reproduces this URL exactly.
            link2 = System.Web.HttpUtility.UrlEncode(yilAsString + StringTable.Decrypt(364704557) + ayAsString + StringTable.Decrypt(364704557) + gunasString + StringTable.Decrypt(364704557) + saatasString + StringTable.Decrypt(364704557) + yil.ToString());
            // The URL embeds sessionId, mif and two copies of the fresh link2. PostDocumentRequest
            // rebuilds the same string as its Referer, so the two must change together.
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364431309) + sessionId + StringTable.Decrypt(364791133) + mif + StringTable.Decrypt(364791204) + link2 + StringTable.Decrypt(364791272) + link2);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObject;
            }
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
            {
                cookieContainer.Add(new Uri(StringTable.Decrypt(364429499)), new Cookie(ck.Name, ck.Value));
            }
            req.CookieContainer = cookieContainer;
            req.Method = StringTable.Decrypt(364741195);
            req.Accept = StringTable.Decrypt(364740657);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364429531);


            WebResponse res = req.GetResponse();
            string responseText = string.Empty;
            string headertext = res.Headers.ToString();
            string cnt = System.Environment.NewLine;
            string cnt1 = System.Environment.NewLine;
            {
                responseText = new StreamReader(res.GetResponseStream()).ReadToEnd();
            }
        }



        /// <summary>
        /// Posts to the same endpoint as PostForm, with OpenDocumentPage's URL as Referer. It
        /// writes no field, so DownloadDocument depends on it only through call order.
        /// </summary>
        private void PostDocumentRequest()
        {

            // Only sessionId goes into this body. The document is identified by the session state that
            // OpenDocumentPage set up.
            string req_Params = StringTable.Decrypt(364791289) + sessionId + StringTable.Decrypt(364791246);
            Byte[] byt_data = Encoding.UTF8.GetBytes(req_Params);
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364431113));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObject;
            }
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
            {
                cookieContainer.Add(new Uri(StringTable.Decrypt(364429499)), new Cookie(ck.Name, ck.Value));
            }
            req.AllowAutoRedirect = false;
            req.Method = StringTable.Decrypt(364740982);
            req.ContentLength = byt_data.Length;
            req.CookieContainer = cookieContainer;
            // This Referer equals OpenDocumentPage's URL only because sessionId, mif and link2 do
            // not change between the two calls.
            req.Referer = StringTable.Decrypt(364431309) + sessionId + StringTable.Decrypt(364791133) + mif + StringTable.Decrypt(364791204) + link2 + StringTable.Decrypt(364791272) + link2;
            req.Accept = StringTable.Decrypt(364762937);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.ContentType = StringTable.Decrypt(364790804);
            req.Host = StringTable.Decrypt(364429531);
            req.Headers.Add(StringTable.Decrypt(364740728));
            Stream postStream = req.GetRequestStream();
            postStream.Write(byt_data, 0, byt_data.Length);
            postStream.Close();
            WebResponse res = req.GetResponse();
            string headertext = res.Headers.ToString();
            StreamReader responseReader = new StreamReader(res.GetResponseStream(), System.Text.Encoding.GetEncoding(StringTable.Decrypt(364741549)));
            string responseData = responseReader.ReadToEnd();
        }



        /// <summary>
        /// Fetches the document for sessionId and mif, saves it to the temp folder, and records it
        /// on currentPolicy and in ekler. A failed request throws before the try and ends the whole
        /// run. Any failure inside the try is swallowed, so the policy stays unmarked and
        /// pdftransfer moves on to the next one.
        /// </summary>
        private void DownloadDocument()
        {
            DateTime _tarih = DateTime.Now;
            int yil = _tarih.Year;
            int ay = _tarih.Month;
            int gun = _tarih.Day;
            string gunasString = _tarih.Day >= 10 ? _tarih.Day.ToString() : StringTable.Decrypt(364704463) + _tarih.Day.ToString();
            string saatasString = _tarih.ToLongTimeString();
            string ayAsString = new DateTime(yil, ay, gun).ToString(StringTable.Decrypt(364788873), System.Globalization.CultureInfo.InvariantCulture);
            string yilAsString = new DateTime(yil, ay, gun).ToString(StringTable.Decrypt(364788871), System.Globalization.CultureInfo.InvariantCulture);
            link2 = System.Web.HttpUtility.UrlEncode(yilAsString + StringTable.Decrypt(364704557) + ayAsString + StringTable.Decrypt(364704557) + gunasString + StringTable.Decrypt(364704557) + saatasString + StringTable.Decrypt(364704557) + yil.ToString());
            // This is the same base plus sessionId and mif as the page opened before. The link2 rebuilt
            // just above is used only in the Referer.
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364430444) + sessionId + StringTable.Decrypt(364791133) + mif + StringTable.Decrypt(364792453));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObject;
            }
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
            {
                cookieContainer.Add(new Uri(StringTable.Decrypt(364429499)), new Cookie(ck.Name, ck.Value));
            }
            req.CookieContainer = cookieContainer;
            req.Method = StringTable.Decrypt(364741195);
            req.Accept = StringTable.Decrypt(364740657);
            req.UserAgent = StringTable.Decrypt(364741332);
            req.Host = StringTable.Decrypt(364429531);
            // The Referer repeats OpenDocumentPage's URL pattern, but with the link2 just rebuilt
            // here. That value can differ from the earlier one once the clock has moved on.
            req.Referer = StringTable.Decrypt(364431309) + sessionId + StringTable.Decrypt(364791133) + mif + StringTable.Decrypt(364791204) + link2 + StringTable.Decrypt(364791272) + link2;
            WebResponse res = req.GetResponse();
            string headertext = res.Headers.ToString();
            Stream responseStream = res.GetResponseStream();
            try
            {
                // The file name is the part of mif from the first start marker up to, but not
                // including, the first end marker, so the start marker itself is kept. If either
                // marker is missing or mif is null, IndexOf or Substring throws into the empty
                // catch.
                int i = mif.IndexOf(StringTable.Decrypt(364792569));
                int i2 = mif.IndexOf(StringTable.Decrypt(364704756));
                // Path.Combine with a single argument returns it unchanged, so the path is the
                // temp directory, a fixed prefix, the extracted name and a fixed suffix joined by
                // plain concatenation. From here on, mif holds this path instead of the token,
                // until the next policy clears it.
                mif = Path.Combine(Path.GetTempPath()) + StringTable.Decrypt(364652146) + mif.Substring(i, i2 - i) + StringTable.Decrypt(364712447);
                // CopyStreamFile receives the open response stream and the target path, and the
                // file at that path is read back below.
                CopyStreamFile(responseStream, mif);
                currentPolicy.Dokuman = mif;
                // The policy is marked as done before its attachment is built. A failure while
                // reading the file back therefore still leaves OtomasyonSonuc at 1 and counts
                // toward pdftransfer's result, even though no entry is added to ekler.
                currentPolicy.OtomasyonSonuc = 1;

                // The attachment copies its keys from currentPolicy, not from the loop variable,
                // and stores the saved path as its Aciklama.
                PoliceEklerSurregate ek = new PoliceEklerSurregate();
                ek.PoliceID = currentPolicy.PolId;
                ek.Aciklama = mif;
                ek.PoliceNo = currentPolicy.PoliceNo;
                ek.ZeyilNo = currentPolicy.ZeyilNo;
                ek.MusID = currentPolicy.MusID;
                FileStream fs = new FileStream(mif, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                // ReadBytes reads the whole file into one array of fs.Length bytes.
                Byte[] file = br.ReadBytes((Int32)fs.Length);
                br.Close();
                fs.Close();
                ek.Dosya = file;
                // DosyaAdi and DosyaUzanti come from the saved path, so they follow the prefix and
                // suffix used to build it.
                ek.DosyaAdi = Path.GetFileName(mif);
                ek.DosyaUzanti = Path.GetExtension(mif);

                // This line is reached only when every step above succeeded, so ekler gains one
                // entry per document that was saved and read back.
                ekler.Add(ek);
            }
            catch { }
        }
    }
}
