// Stand-in for the agency's policy service: a WCF service on 127.0.0.1 that keeps the pool and the
// transfer log in memory. It is not the real service.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using TransferLibrary.ServicePolice;

namespace StandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class PoliceServisi : IPoliceService
    {
        public const string Adres = "http://127.0.0.1:48481/PoliceService";
        public const string Kullanici = "havuz";
        public const string Sifre = "Havuz.2026";

        readonly List<PoliceSurrogate> havuz = new List<PoliceSurrogate>();
        public readonly List<PoliceLogSurregate> Kayitlar = new List<PoliceLogSurregate>();

        public void Baslat()
        {
            ServiceHost host = new ServiceHost(this);
            host.AddServiceEndpoint(typeof(IPoliceService), new BasicHttpBinding(), Adres);
            host.Open();
        }

        /// <summary>
        /// Adds each policy with a new PolId; one without PoliceNo, or with a PoliceNo and
        /// YenilemeNo already in the pool, comes back with HataVarmi and PolId -9.
        /// </summary>
        public List<PoliceSurrogate> HavuzEkleSP(string kullanici, string sifre, List<PoliceSurrogate> policeler)
        {
            Denetle(kullanici, sifre);
            lock (havuz)
                foreach (PoliceSurrogate p in policeler)
                {
                    if (string.IsNullOrEmpty(p.PoliceNo) || havuz.Any(h => h.PoliceNo == p.PoliceNo && h.YenilemeNo == p.YenilemeNo))
                    {
                        p.HataVarmi = true;
                        p.PolId = -9;
                        continue;
                    }
                    p.PolId = havuz.Count + 1;
                    p.KaydedildiMi = true;
                    havuz.Add(p);
                }
            return policeler;
        }

        public void PoliceLogEkle(string kullanici, string sifre, PoliceLogSurregate log)
        {
            Denetle(kullanici, sifre);
            lock (Kayitlar)
                Kayitlar.Add(log);
            Console.WriteLine("PoliceLogEkle: {0} {1} {2} PerID {3}: {4} {5}", log.TabloAdi, log.FormAdi, log.LogIslemTipiNo, log.PerID, log.LogAciklama, log.LogTanim);
        }

        static void Denetle(string kullanici, string sifre)
        {
            if (kullanici != Kullanici || sifre != Sifre)
                throw new FaultException("Kullanıcı adı veya şifre yanlış");
        }
    }
}
