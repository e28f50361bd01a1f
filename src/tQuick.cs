/*
 * Runs the login1 to login4 steps, opens a session on a remote site and, for each entry in police,
 * sends a fixed series of HTTP requests that ends by downloading a document to the temp folder and
 * adding it to ekler. Each request rebuilds its proxy and cookie settings from Degiskenler, proxy,
 * isProxy and kukiler, so kukiler is the only cookie source and cookies the site returns are not
 * carried forward. State passes between steps through fields: sessionId comes from RequestSession,
 * link2 is rewritten by each timestamped request, ojo is a token from PollStatus that
 * DownloadDocument later turns into a file path, and currentPolicy marks the entry being handled.
 * pdftransfer fixes the order, and TarihFormatDuzenle is a standalone string helper.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using TransferLibrary.ServicePolice;
using TBLibrary;
namespace TransferLibrary
{
public partial class tQuick
{
	/// <summary>
	/// Reorders the first three separator-split parts of a date-like string so that the third part
	/// comes first and the first part comes last. The second and third parts get a StringTable
	/// prefix when they are one character long. str must have at least 10 characters or Substring
	/// throws, and those characters must split on op into at least three parts or parts[2] throws.
	/// Anything after the first 10 characters is dropped, and the output separator comes from
	/// StringTable, not from op.
	/// </summary>
	public string TarihFormatDuzenle(string str, char op = '-')
	{
		string[] parts = str.Substring(0, 10).Split(op);
		if (parts[2].Length == 1)
		{
			parts[2] = StringTable.Decrypt(364704463) + parts[2];
		}
		if (parts[1].Length == 1)
		{
			parts[1] = StringTable.Decrypt(364704463) + parts[1];
		}
		// For the 10 characters "aaaa-bb-cc" the parts are "aaaa", "bb" and "cc", and the result
		// is "cc", separator, "bb", separator, "aaaa".
		return parts[2] + StringTable.Decrypt(364704756) + parts[1] + StringTable.Decrypt(364704756) + parts[0];
	}
	public bool pdftransfer()
	{
		// Stays false when any step throws, even if some policies were already downloaded before
		// the failure.
		bool result = false;
		try
		{
			// Order matters. The sign-in steps and the session requests feed cookies, sessionId and
			// link2 to every later call.
			login1();
			login2();
			login3();
			login4();
			RequestHomePage();
			RequestMainPage();
			RequestSession();
			OpenSessionPage();
			OpenSessionFrame();
			// Every policy is handled over the one session opened above, and a throw in any policy
			// ends the loop for all policies after it.
			foreach (PoliceSurrogate item in police)
			{
				// DownloadDocument reads currentPolicy, so it must be set to this policy before the
				// per-policy requests run. ojo is cleared so that no policy reuses the last token.
				currentPolicy = item;
				ojo = null;
				// The replies to these seven posts are not inspected. Only the policy and renewal
				// numbers change between policies, and the other bodies are fixed StringTable
				// values.
				PostForm(StringTable.Decrypt(364789199));
				PostForm(StringTable.Decrypt(364790295) + item.PoliceNo + StringTable.Decrypt(364790437));
				PostForm(StringTable.Decrypt(364430145) + item.YenilemeNo + StringTable.Decrypt(364790437));
				PostForm(StringTable.Decrypt(364790469));
				PostForm(StringTable.Decrypt(364790624));
				PostForm(StringTable.Decrypt(364430228));
				PostForm(StringTable.Decrypt(364789883));
				bool busy;
				// busy starts true, so PollStatus runs at least once. After that it is called back
				// to back, with no wait or call limit, until it returns false or throws.
				for (busy = true; busy; busy = PollStatus())
				{
				}
				// These three calls must stay in this order. RequestReport sets the link2 that
				// PostReportForm sends in its referer, and both need the ojo token left by the
				// polling above.
				RequestReport();
				PostReportForm();
				DownloadDocument();
			}
			// A policy whose download failed has no Dokuman and is not counted.
			result = police.Where((PoliceSurrogate x) => x.Dokuman != null && !x.Dokuman.ToLower().Contains("error")).Count() > 0;
		}
		catch (Exception)
		{
			// Every exception from sign-in, session setup or any policy ends up here. The value
			// from Durum.Log(5) is stored in log, and barDurum.Durum moves forward by one.
			log = Durum.Log(5);
			barDurum.Durum++;
		}
		return result;
	}
	private void RequestHomePage()
	{
		// Nothing from the reply is kept in any field, and the body is read to the end and
		// dropped.
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364403864));
		// A proxy is set when isProxy is on or when proxy credentials are configured, but the
		// credentials are attached only in the second case. Otherwise the request uses the default
		// proxy settings of WebRequest.
		if (isProxy || Degiskenler.isProxySifreKullan)
		{
			// The true argument makes requests to local addresses bypass the proxy.
			WebProxy webProxy = new WebProxy(proxy, true);
			if (Degiskenler.isProxySifreKullan)
			{
				webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
			}
			request.Proxy = webProxy;
		}
		// A fresh container is filled from kukiler on each request, so any cookies the site sets
		// in this reply are lost along with the container.
		CookieContainer cookies = new CookieContainer();
		foreach (CookieBilgisi cookie in kukiler)
		{
			// Every cookie is registered against one fixed StringTable URI, so a cookie goes out
			// only when the request URL matches that URI's host and path.
			Uri cookieUri = new Uri(StringTable.Decrypt(364401159));
			cookies.Add(cookieUri, new Cookie(cookie.Name, cookie.Value));
		}
		request.CookieContainer = cookies;
		request.Method = StringTable.Decrypt(364741195);
		request.Accept = StringTable.Decrypt(364762937);
		request.Referer = StringTable.Decrypt(364402345);
		request.UserAgent = StringTable.Decrypt(364741332);
		request.Host = StringTable.Decrypt(364399847);
		WebResponse response = request.GetResponse();
		new StreamReader(response.GetResponseStream()).ReadToEnd();
	}
	private void RequestMainPage()
	{
		// Has the same request shape as RequestHomePage, with only the URL different, and the
		// reply is again discarded.
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364403981));
		if (isProxy || Degiskenler.isProxySifreKullan)
		{
			WebProxy webProxy = new WebProxy(proxy, true);
			if (Degiskenler.isProxySifreKullan)
			{
				webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
			}
			request.Proxy = webProxy;
		}
		CookieContainer cookies = new CookieContainer();
		foreach (CookieBilgisi cookie in kukiler)
		{
			Uri cookieUri = new Uri(StringTable.Decrypt(364401159));
			cookies.Add(cookieUri, new Cookie(cookie.Name, cookie.Value));
		}
		request.CookieContainer = cookies;
		request.Method = StringTable.Decrypt(364741195);
		request.Accept = StringTable.Decrypt(364762937);
		request.Referer = StringTable.Decrypt(364402345);
		request.UserAgent = StringTable.Decrypt(364741332);
		request.Host = StringTable.Decrypt(364399847);
		WebResponse response = request.GetResponse();
		new StreamReader(response.GetResponseStream()).ReadToEnd();
	}
	/// <summary>
	/// Opens a session and stores its id in sessionId. Every later URL and referer is built from
	/// sessionId.
	/// </summary>
	private void RequestSession()
	{
		// The same timestamp is built in PollStatus, RequestReport and DownloadDocument. It joins
		// two StringTable date formats, the two-digit day, the long time string and the year with
		// a StringTable separator, then URL-encodes the result into link2.
		DateTime now = DateTime.Now;
		string text = now.Year.ToString();
		int num = now.Month;
		int day = now.Day;
		// Days below 10 get a StringTable prefix: day 7 becomes the prefix plus "7", while day 17
		// stays "17".
		string str = ((now.Day < 10) ? (StringTable.Decrypt(364704463) + now.Day.ToString()) : now.Day.ToString());
		// ToLongTimeString follows the current culture, unlike the two invariant-culture formats,
		// so this part of link2 depends on machine settings.
		string str2 = now.ToLongTimeString();
		// dt carries only the year, month and day, with a midnight time of day.
		DateTime dt = new DateTime(now.Year, num, day);
		string value = dt.ToString(StringTable.Decrypt(364788873), CultureInfo.InvariantCulture);
		dt = new DateTime(now.Year, num, day);
		string value2 = dt.ToString(StringTable.Decrypt(364788871), CultureInfo.InvariantCulture);
		link2 = value2 + StringTable.Decrypt(364704557) + value + StringTable.Decrypt(364704557) + str + StringTable.Decrypt(364704557) + str2 + StringTable.Decrypt(364704557) + text;
		string s = link2;
		// link2 is stored already URL-encoded and is appended to later URLs and referers with no
		// further encoding.
		link2 = HttpUtility.UrlEncode(s);
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364404150) + link2);
		if (isProxy || Degiskenler.isProxySifreKullan)
		{
			WebProxy webProxy = new WebProxy(proxy, true);
			if (Degiskenler.isProxySifreKullan)
			{
				webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
			}
			request.Proxy = webProxy;
		}
		CookieContainer cookies = new CookieContainer();
		foreach (CookieBilgisi cookie in kukiler)
		{
			Uri cookieUri = new Uri(StringTable.Decrypt(364401159));
			cookies.Add(cookieUri, new Cookie(cookie.Name, cookie.Value));
		}
		request.CookieContainer = cookies;
		request.Method = StringTable.Decrypt(364741195);
		request.Accept = StringTable.Decrypt(364740657);
		request.UserAgent = StringTable.Decrypt(364741332);
		request.Host = StringTable.Decrypt(364399847);
		WebResponse response = request.GetResponse();
		string text2 = new StreamReader(response.GetResponseStream()).ReadToEnd();
		// The session id is taken only when the marker is found past index 1. If it is not found,
		// sessionId keeps its earlier value.
		if (text2.IndexOf(StringTable.Decrypt(364791528)) > 1)
		{
			// The id starts 13 characters after the start of the marker, so the slice begins at
			// the id only if the marker and any fixed text after it total 13 characters.
			int num2 = text2.IndexOf(StringTable.Decrypt(364791528)) + 13;
			// The length runs to the next terminator after num2. If no terminator follows, IndexOf
			// returns -1, the length goes negative and Substring throws, which ends the run in
			// pdftransfer.
			int num3 = text2.IndexOf(StringTable.Decrypt(364722962), num2) - num2;
			sessionId = text2.Substring(num2, num3);
		}
	}
	/// <summary>
	/// Must run after RequestSession, because the URL embeds sessionId.
	/// </summary>
	private void OpenSessionPage()
	{
		// The URL is a StringTable prefix, then sessionId, then a StringTable suffix.
		// OpenSessionFrame, PostForm and PollStatus use the same three pieces as their referer.
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364405339) + sessionId + StringTable.Decrypt(364791571));
		if (isProxy || Degiskenler.isProxySifreKullan)
		{
			WebProxy webProxy = new WebProxy(proxy, true);
			if (Degiskenler.isProxySifreKullan)
			{
				webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
			}
			request.Proxy = webProxy;
		}
		CookieContainer cookies = new CookieContainer();
		foreach (CookieBilgisi cookie in kukiler)
		{
			Uri cookieUri = new Uri(StringTable.Decrypt(364401159));
			cookies.Add(cookieUri, new Cookie(cookie.Name, cookie.Value));
		}
		request.CookieContainer = cookies;
		request.Method = StringTable.Decrypt(364741195);
		request.Accept = StringTable.Decrypt(364740657);
		request.UserAgent = StringTable.Decrypt(364741332);
		request.Host = StringTable.Decrypt(364399847);
		// The referer uses link2 exactly as RequestSession left it, because pdftransfer calls the
		// two back to back.
		request.Referer = StringTable.Decrypt(364404150) + link2;
		WebResponse response = request.GetResponse();
		new StreamReader(response.GetResponseStream()).ReadToEnd();
	}
	private void OpenSessionFrame()
	{
		// Its referer is the OpenSessionPage URL, which matches the order in pdftransfer.
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364401959) + sessionId);
		if (isProxy || Degiskenler.isProxySifreKullan)
		{
			WebProxy webProxy = new WebProxy(proxy, true);
			if (Degiskenler.isProxySifreKullan)
			{
				webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
			}
			request.Proxy = webProxy;
		}
		CookieContainer cookies = new CookieContainer();
		foreach (CookieBilgisi cookie in kukiler)
		{
			Uri cookieUri = new Uri(StringTable.Decrypt(364401159));
			cookies.Add(cookieUri, new Cookie(cookie.Name, cookie.Value));
		}
		request.CookieContainer = cookies;
		request.Method = StringTable.Decrypt(364741195);
		request.Accept = StringTable.Decrypt(364740657);
		request.UserAgent = StringTable.Decrypt(364741332);
		request.Host = StringTable.Decrypt(364399847);
		request.Referer = StringTable.Decrypt(364405339) + sessionId + StringTable.Decrypt(364791571);
		WebResponse response = request.GetResponse();
		new StreamReader(response.GetResponseStream()).ReadToEnd();
	}
	private string PostForm(string body)
	{
		// The body is sent as UTF-8 bytes, while the reply is decoded with the encoding named by
		// StringTable.
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364402067));
		if (isProxy || Degiskenler.isProxySifreKullan)
		{
			WebProxy webProxy = new WebProxy(proxy, true);
			if (Degiskenler.isProxySifreKullan)
			{
				webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
			}
			request.Proxy = webProxy;
		}
		CookieContainer cookies = new CookieContainer();
		foreach (CookieBilgisi cookie in kukiler)
		{
			Uri cookieUri = new Uri(StringTable.Decrypt(364401159));
			cookies.Add(cookieUri, new Cookie(cookie.Name, cookie.Value));
		}
		// Redirects are not followed, so a redirect reply is read and returned as it is rather
		// than the page it points to.
		request.AllowAutoRedirect = false;
		request.Method = StringTable.Decrypt(364740982);
		// ContentLength must be set before GetRequestStream. It is the UTF-8 byte count, which
		// exceeds body.Length when the body holds non-ASCII characters.
		request.ContentLength = bytes.Length;
		request.CookieContainer = cookies;
		request.Referer = StringTable.Decrypt(364405339) + sessionId + StringTable.Decrypt(364791571);
		request.Accept = StringTable.Decrypt(364762937);
		request.UserAgent = StringTable.Decrypt(364741332);
		request.ContentType = StringTable.Decrypt(364790804);
		request.Host = StringTable.Decrypt(364399847);
		// This Headers.Add overload takes one "name:value" string and throws ArgumentException
		// when the string has no colon.
		request.Headers.Add(StringTable.Decrypt(364740728));
		Stream requestStream = request.GetRequestStream();
		requestStream.Write(bytes, 0, bytes.Length);
		requestStream.Close();
		WebResponse response = request.GetResponse();
		// Encoding.GetEncoding throws if the runtime does not know the StringTable name, and
		// pdftransfer ignores the returned text.
		return new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(StringTable.Decrypt(364741549))).ReadToEnd();
	}
	private bool PollStatus()
	{
		// Each poll rebuilds link2 from the current time, overwriting the value RequestSession
		// left, and sends it in the URL after sessionId.
		DateTime now = DateTime.Now;
		string text = now.Year.ToString();
		int num = now.Month;
		int day = now.Day;
		string str = ((now.Day < 10) ? (StringTable.Decrypt(364704463) + now.Day.ToString()) : now.Day.ToString());
		string str2 = now.ToLongTimeString();
		DateTime dt = new DateTime(now.Year, num, day);
		string value = dt.ToString(StringTable.Decrypt(364788873), CultureInfo.InvariantCulture);
		dt = new DateTime(now.Year, num, day);
		string value2 = dt.ToString(StringTable.Decrypt(364788871), CultureInfo.InvariantCulture);
		link2 = value2 + StringTable.Decrypt(364704557) + value + StringTable.Decrypt(364704557) + str + StringTable.Decrypt(364704557) + str2 + StringTable.Decrypt(364704557) + text;
		string s = link2;
		link2 = HttpUtility.UrlEncode(s);
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364402849) + sessionId + StringTable.Decrypt(364790928) + link2);
		if (isProxy || Degiskenler.isProxySifreKullan)
		{
			WebProxy webProxy = new WebProxy(proxy, true);
			if (Degiskenler.isProxySifreKullan)
			{
				webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
			}
			request.Proxy = webProxy;
		}
		CookieContainer cookies = new CookieContainer();
		foreach (CookieBilgisi cookie in kukiler)
		{
			Uri cookieUri = new Uri(StringTable.Decrypt(364401159));
			cookies.Add(cookieUri, new Cookie(cookie.Name, cookie.Value));
		}
		request.CookieContainer = cookies;
		request.Referer = StringTable.Decrypt(364405339) + sessionId + StringTable.Decrypt(364791571);
		request.Method = StringTable.Decrypt(364741195);
		request.Accept = StringTable.Decrypt(364740657);
		request.UserAgent = StringTable.Decrypt(364741332);
		request.Host = StringTable.Decrypt(364399847);
		request.Headers.Add(StringTable.Decrypt(364716003));
		request.Headers.Add(StringTable.Decrypt(364741440));
		WebResponse response = request.GetResponse();
		string text2 = new StreamReader(response.GetResponseStream()).ReadToEnd();
		// True means the reply still holds the busy marker, which keeps pdftransfer polling. A
		// reply without the marker ends the loop.
		bool result = text2.IndexOf(StringTable.Decrypt(364791034)) > -1;
		// The token runs from num3 to num4. num3 is 3 characters past the first delimiter found
		// after the start point, and num4 is 3 characters past the next end marker after num3, so
		// the slice includes the first 3 characters of the end marker.
		if (text2.IndexOf(StringTable.Decrypt(364790989)) > 0)
		{
			int num2 = text2.IndexOf(StringTable.Decrypt(364791003)) + 13;
			int num3 = text2.IndexOf(StringTable.Decrypt(364651972), num2) + 3;
			int num4 = text2.IndexOf(StringTable.Decrypt(364790989), num3) + 3;
			// Each poll whose reply carries the marker overwrites ojo, so RequestReport and
			// DownloadDocument use the value from the last matching poll.
			ojo = text2.Substring(num3, num4 - num3);
		}
		return result;
	}
	private void RequestReport()
	{
		DateTime now = DateTime.Now;
		string text = now.Year.ToString();
		int num = now.Month;
		int day = now.Day;
		string str = ((now.Day < 10) ? (StringTable.Decrypt(364704463) + now.Day.ToString()) : now.Day.ToString());
		string str2 = now.ToLongTimeString();
		DateTime dt = new DateTime(now.Year, num, day);
		string value = dt.ToString(StringTable.Decrypt(364788873), CultureInfo.InvariantCulture);
		dt = new DateTime(now.Year, num, day);
		string value2 = dt.ToString(StringTable.Decrypt(364788871), CultureInfo.InvariantCulture);
		link2 = value2 + StringTable.Decrypt(364704557) + value + StringTable.Decrypt(364704557) + str + StringTable.Decrypt(364704557) + str2 + StringTable.Decrypt(364704557) + text;
		string s = link2;
		link2 = HttpUtility.UrlEncode(s);
		// The URL joins sessionId, ojo and link2, with link2 appearing twice. If no poll found a
		// token, ojo is still null and concatenates as an empty string.
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364405477) + sessionId + StringTable.Decrypt(364791133) + ojo + StringTable.Decrypt(364791204) + link2 + StringTable.Decrypt(364791272) + link2);
		if (isProxy || Degiskenler.isProxySifreKullan)
		{
			WebProxy webProxy = new WebProxy(proxy, true);
			if (Degiskenler.isProxySifreKullan)
			{
				webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
			}
			request.Proxy = webProxy;
		}
		CookieContainer cookies = new CookieContainer();
		foreach (CookieBilgisi cookie in kukiler)
		{
			Uri cookieUri = new Uri(StringTable.Decrypt(364401159));
			cookies.Add(cookieUri, new Cookie(cookie.Name, cookie.Value));
		}
		request.CookieContainer = cookies;
		request.Method = StringTable.Decrypt(364741195);
		request.Accept = StringTable.Decrypt(364740657);
		request.UserAgent = StringTable.Decrypt(364741332);
		request.Host = StringTable.Decrypt(364399847);
		WebResponse response = request.GetResponse();
		new StreamReader(response.GetResponseStream()).ReadToEnd();
	}
	/// <summary>
	/// The body embeds sessionId, so the post is tied to the current session.
	/// </summary>
	private void PostReportForm()
	{
		string s = StringTable.Decrypt(364791289) + sessionId + StringTable.Decrypt(364791246);
		byte[] bytes = Encoding.UTF8.GetBytes(s);
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364402067));
		if (isProxy || Degiskenler.isProxySifreKullan)
		{
			WebProxy webProxy = new WebProxy(proxy, true);
			if (Degiskenler.isProxySifreKullan)
			{
				webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
			}
			request.Proxy = webProxy;
		}
		CookieContainer cookies = new CookieContainer();
		foreach (CookieBilgisi cookie in kukiler)
		{
			Uri cookieUri = new Uri(StringTable.Decrypt(364401159));
			cookies.Add(cookieUri, new Cookie(cookie.Name, cookie.Value));
		}
		request.AllowAutoRedirect = false;
		request.Method = StringTable.Decrypt(364740982);
		request.ContentLength = bytes.Length;
		request.CookieContainer = cookies;
		// This referer repeats the RequestReport URL only while link2 is unchanged, so no
		// timestamped request may run between RequestReport and this call.
		request.Referer = StringTable.Decrypt(364405477) + sessionId + StringTable.Decrypt(364791133) + ojo + StringTable.Decrypt(364791204) + link2 + StringTable.Decrypt(364791272) + link2;
		request.Accept = StringTable.Decrypt(364762937);
		request.UserAgent = StringTable.Decrypt(364741332);
		request.ContentType = StringTable.Decrypt(364790804);
		request.Host = StringTable.Decrypt(364399847);
		request.Headers.Add(StringTable.Decrypt(364740728));
		Stream requestStream = request.GetRequestStream();
		requestStream.Write(bytes, 0, bytes.Length);
		requestStream.Close();
		WebResponse response = request.GetResponse();
		new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(StringTable.Decrypt(364741549))).ReadToEnd();
	}
	/// <summary>
	/// Streams the PDF to the temp folder, then adds it to ekler as an attachment of the current
	/// policy (currentPolicy).
	/// </summary>
	private void DownloadDocument()
	{
		// A new link2 is built here, and only the referer uses it, not the URL. Its time can
		// therefore differ from the time RequestReport sent.
		DateTime now = DateTime.Now;
		string text = now.Year.ToString();
		int num = now.Month;
		int day = now.Day;
		string str = ((now.Day < 10) ? (StringTable.Decrypt(364704463) + now.Day.ToString()) : now.Day.ToString());
		string str2 = now.ToLongTimeString();
		DateTime dt = new DateTime(now.Year, num, day);
		string value = dt.ToString(StringTable.Decrypt(364788873), CultureInfo.InvariantCulture);
		dt = new DateTime(now.Year, num, day);
		string value2 = dt.ToString(StringTable.Decrypt(364788871), CultureInfo.InvariantCulture);
		link2 = value2 + StringTable.Decrypt(364704557) + value + StringTable.Decrypt(364704557) + str + StringTable.Decrypt(364704557) + str2 + StringTable.Decrypt(364704557) + text;
		string s = link2;
		link2 = HttpUtility.UrlEncode(s);
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(StringTable.Decrypt(364405505) + sessionId + StringTable.Decrypt(364791133) + ojo + StringTable.Decrypt(364792453));
		if (isProxy || Degiskenler.isProxySifreKullan)
		{
			WebProxy webProxy = new WebProxy(proxy, true);
			if (Degiskenler.isProxySifreKullan)
			{
				webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
			}
			request.Proxy = webProxy;
		}
		CookieContainer cookies = new CookieContainer();
		foreach (CookieBilgisi cookie in kukiler)
		{
			Uri cookieUri = new Uri(StringTable.Decrypt(364401159));
			cookies.Add(cookieUri, new Cookie(cookie.Name, cookie.Value));
		}
		request.CookieContainer = cookies;
		request.Method = StringTable.Decrypt(364741195);
		request.Accept = StringTable.Decrypt(364740657);
		request.UserAgent = StringTable.Decrypt(364741332);
		request.Host = StringTable.Decrypt(364399847);
		request.Referer = StringTable.Decrypt(364405477) + sessionId + StringTable.Decrypt(364791133) + ojo + StringTable.Decrypt(364791204) + link2 + StringTable.Decrypt(364791272) + link2;
		WebResponse response = request.GetResponse();
		// GetResponse sits outside the try, so a failed download request reaches pdftransfer and
		// stops the remaining policies. Failures after this point are swallowed by the empty
		// catch.
		Stream responseStream = response.GetResponseStream();
		try
		{
			// ojo must contain the first marker followed by the StringTable separator. If either
			// is missing or they are out of order, Substring throws and nothing is added for this
			// policy. A null ojo throws here and is swallowed the same way.
			int num2 = ojo.IndexOf(StringTable.Decrypt(364792569));
			int num3 = ojo.IndexOf(StringTable.Decrypt(364704756));
			// From here on, ojo holds a file path rather than the token. Path.Combine with a
			// single part returns that part unchanged, so the path is the temp folder, a prefix,
			// the sliced text and a suffix joined together.
			ojo = System.IO.Path.Combine(new string[1] { System.IO.Path.GetTempPath() }) + StringTable.Decrypt(364652146) + ojo.Substring(num2, num3 - num2) + StringTable.Decrypt(364712447);
			CopyStreamFile(responseStream, ojo);
			// Dokuman is set before the attachment is built, so a failure while reading the file
			// back still leaves Dokuman set and lets pdftransfer count the policy.
			currentPolicy.Dokuman = ojo;
			PoliceEklerSurregate item = new PoliceEklerSurregate
			{
				PoliceID = currentPolicy.PolId,
				Aciklama = ojo,
				PoliceNo = currentPolicy.PoliceNo,
				ZeyilNo = currentPolicy.ZeyilNo,
				MusID = currentPolicy.MusID
			};
			// The file that CopyStreamFile wrote is read back whole into memory to supply the
			// attachment bytes.
			FileStream fileStream = new FileStream(ojo, FileMode.Open, FileAccess.Read);
			BinaryReader binaryReader = new BinaryReader(fileStream);
			byte[] dosya = binaryReader.ReadBytes((int)fileStream.Length);
			binaryReader.Close();
			fileStream.Close();
			item.Dosya = dosya;
			item.DosyaAdi = System.IO.Path.GetFileName(ojo);
			item.DosyaUzanti = System.IO.Path.GetExtension(ojo);
			// The attachment is added only when every earlier step in this try succeeded. Aciklama
			// holds the full temp path, while DosyaAdi holds only the file name.
			ekler.Add(item);
		}
		catch
		{
		}
	}
}
}
