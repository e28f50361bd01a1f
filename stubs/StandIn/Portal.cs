// Stand-in for the insurers' web portals and the insurer web service that kaydet asks: one
// HttpListener on 127.0.0.1 serving four portals under their own paths (tj, mg, np, qk) and the
// web service under ws. It is not any insurer's real portal or service.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace StandIn
{
    public class Portal
    {
        public const string Adres = "http://127.0.0.1:48480/";
        public const string Kullanici = "deneme";
        public const string Sifre = "Deneme.2026";
        public const string WsKullanici = "ws-deneme";
        public const string WsSifre = "Ws.2026";
        public const string AcenteKodu = "A100";
        // The agency's own small book at the insurer: policy number|renewal|payment.
        static readonly string[] Defter = { "90001|01|02", "90002|00|01" };

        const string Kuki = "PORTALOTURUM";
        static readonly string[] Portallar = { "tj", "mg", "np", "qk" };

        class Oturum
        {
            public string Portal;
            public bool Girildi;
            public string Kod;
            public Dictionary<string, string> Alanlar = new Dictionary<string, string>();
            public string Bekleyen;
            public byte[] BekleyenBelge;
            public int Sorgu;
            public Dictionary<string, byte[]> Hazir = new Dictionary<string, byte[]>();
        }

        readonly HttpListener dinleyici = new HttpListener();
        readonly Dictionary<string, Oturum> oturumlar = new Dictionary<string, Oturum>();

        public void Baslat()
        {
            dinleyici.Prefixes.Add(Adres);
            dinleyici.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext baglam = dinleyici.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Yanitla(baglam));
                }
            }) { IsBackground = true }.Start();
        }

        void Yanitla(HttpListenerContext baglam)
        {
            HttpListenerResponse yanit = baglam.Response;
            byte[] veri;
            try
            {
                string govde = new StreamReader(baglam.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string[] yol = baglam.Request.Url.AbsolutePath.Trim('/').Split('/');
                lock (oturumlar)
                    veri = yol[0] == "ws" ? Encoding.UTF8.GetBytes(PoliceSorgusu(govde))
                        : Sayfa(baglam.Request, yanit, yol, HttpUtility.ParseQueryString(govde));
            }
            catch (Exception hata)
            {
                yanit.StatusCode = 500;
                veri = Encoding.UTF8.GetBytes(hata.Message);
            }
            yanit.KeepAlive = false;
            yanit.ContentLength64 = veri.Length;
            yanit.OutputStream.Write(veri, 0, veri.Length);
            yanit.Close();
        }

        byte[] Sayfa(HttpListenerRequest istek, HttpListenerResponse yanit, string[] yol, NameValueCollection form)
        {
            if (yol.Length != 2 || !Portallar.Contains(yol[0]))
                return Hata(yanit, 404);
            Cookie kuki = istek.Cookies[Kuki];
            Oturum o;
            if (kuki == null || !oturumlar.TryGetValue(kuki.Value, out o) || o.Portal != yol[0])
                o = null;
            if (yol[1] == "giris")
            {
                if (istek.HttpMethod == "GET")
                {
                    string kod = Guid.NewGuid().ToString("N");
                    oturumlar[kod] = new Oturum { Portal = yol[0] };
                    yanit.AppendHeader("Set-Cookie", Kuki + "=" + kod + "; path=/");
                    return Html("<form method=\"post\"><input name=\"kullanici\"><input name=\"sifre\"></form>");
                }
                if (o == null || form["kullanici"] != Kullanici || form["sifre"] != Sifre)
                    return Hata(yanit, 403);
                o.Girildi = true;
                return Html("<p>hoş geldiniz</p>");
            }
            // Every other page needs the signed-in session, and the session id where one is sent.
            string oturumKodu = istek.QueryString["oturum"] ?? form["oturum"];
            if (o == null || !o.Girildi || (oturumKodu != null && oturumKodu != o.Kod))
                return Hata(yanit, 403);
            switch (yol[1])
            {
                case "oturum":
                    if (o.Kod == null)
                        o.Kod = Guid.NewGuid().ToString("N").Substring(0, 12);
                    return Html("<oturum kod=\"" + o.Kod + "\"></oturum>");
                case "form":
                    foreach (string alan in new[] { "policeNo", "yenilemeNo", "urunKodu" })
                        if (form[alan] != null)
                            o.Alanlar[alan] = form[alan];
                    if (form["islem"] == "gonder")
                        BelgeBaslat(o);
                    return Html("<p>tamam</p>");
                case "durum":
                    if (o.Bekleyen == null)
                        return Html("<durum>belge yok</durum>");
                    if (++o.Sorgu <= 2)
                        return Html("<durum>bekleyiniz</durum>");
                    o.Hazir[o.Bekleyen] = o.BekleyenBelge;
                    string hazir = o.Bekleyen;
                    o.Bekleyen = null;
                    return Html("<belge durum=\"hazir\" id=" + hazir + "></belge>");
                case "indir":
                    byte[] belge;
                    if (!o.Hazir.TryGetValue(istek.QueryString["belge"] ?? "", out belge))
                        return Hata(yanit, 404);
                    yanit.ContentType = "application/pdf";
                    return belge;
                default:
                    return Html("<p>" + yol[1] + "</p>");
            }
        }

        /// <summary>
        /// The submit post: the document of the policy posted so far, ready after two busy polls.
        /// Its token names the policy up to the dot, and ends in _ok.
        /// </summary>
        static void BelgeBaslat(Oturum o)
        {
            string no, yenileme, urun;
            o.Alanlar.TryGetValue("policeNo", out no);
            o.Alanlar.TryGetValue("yenilemeNo", out yenileme);
            o.Alanlar.TryGetValue("urunKodu", out urun);
            o.Bekleyen = "belge-" + no + "-" + yenileme + "." + Guid.NewGuid().ToString("N").Substring(0, 8) + "_ok";
            o.BekleyenBelge = Pdf("Police No: " + no + "  Yenileme No: " + yenileme + "  Urun: " + urun);
            o.Sorgu = 0;
        }

        /// <summary>
        /// A one-page PDF that shows metin.
        /// </summary>
        static byte[] Pdf(string metin)
        {
            string icerik = "BT /F1 12 Tf 72 770 Td (" + metin.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj ET";
            string[] nesneler =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + icerik.Length + " >>\nstream\n" + icerik + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            StringBuilder xref = new StringBuilder("xref\n0 6\n0000000000 65535 f \n");
            for (int i = 0; i < nesneler.Length; i++)
            {
                xref.Append(pdf.Length.ToString("D10") + " 00000 n \n");
                pdf.Append(i + 1 + " 0 obj\n" + nesneler[i] + "\nendobj\n");
            }
            int xrefYeri = pdf.Length;
            pdf.Append(xref).Append("trailer\n<< /Size 6 /Root 1 0 R >>\nstartxref\n" + xrefYeri + "\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        /// <summary>
        /// The insurer web service: the success marker for a policy in the agency's book, else the
        /// agency's policies; an error text for a wrong account or agency.
        /// </summary>
        static string PoliceSorgusu(string govde)
        {
            XElement sorgu = XElement.Parse(govde);
            if ((string)sorgu.Element("Kullanici") != WsKullanici || (string)sorgu.Element("Sifre") != WsSifre)
                return "<Hata>Kullanıcı adı veya şifre yanlış</Hata>";
            if ((string)sorgu.Element("AcenteKodu") != AcenteKodu)
                return "<Hata>Acente bulunamadı</Hata>";
            if (Defter.Contains((string)sorgu.Element("Police")))
                return "<Cevap><Sonuc>TAMAM</Sonuc></Cevap>";
            return new XElement("SorguSonucu", new XElement("Policeler", Defter.Select(p => new XElement("PoliceSurrogate",
                new XElement("PoliceNo", p.Split('|')[0]), new XElement("YenilemeNo", p.Split('|')[1]))))).ToString();
        }

        static byte[] Html(string govde)
        {
            return Encoding.UTF8.GetBytes("<html><body>" + govde + "</body></html>");
        }

        static byte[] Hata(HttpListenerResponse yanit, int kod)
        {
            yanit.StatusCode = kod;
            return Encoding.UTF8.GetBytes(kod.ToString());
        }
    }
}
