using System.Collections.Generic;
using System.Linq;
using System.Threading;
using StandIn;
using TransferLibrary.ServicePolice;
using Xunit;

namespace TransferLibrary.Tests
{
    /// <summary>
    /// The pool upload and its log through the stand-in policy service; each answer arrives
    /// asynchronously, so the tests wait for it.
    /// </summary>
    [Collection("StandIns")]
    public class HavuzTests
    {
        /// <summary>
        /// The collection fixture shared by every class in the "StandIns" collection; xUnit passes
        /// the same instance to each of them.
        /// </summary>
        readonly StandIns standIns;

        public HavuzTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        /// <summary>
        /// Builds one PoliceSurrogate per number, all with renewal "0". A null or empty number is
        /// kept as given, and the mixed tests expect such an entry not to be saved.
        /// </summary>
        static List<PoliceSurrogate> Policeler(params string[] numaralar)
        {
            return numaralar.Select(no => new PoliceSurrogate { PoliceNo = no, YenilemeNo = "0" }).ToList();
        }

        static T Hazirla<T>(T aktarim, string sirket) where T : TransferBase
        {
            aktarim.epPolice = PoliceServisi.Adres;
            aktarim.perKullanici = PoliceServisi.Kullanici;
            aktarim.perSifre = PoliceServisi.Sifre;
            aktarim.SirketAdi = sirket;
            aktarim.PerID = 41;
            aktarim.IsOkunan = 3;
            aktarim.IsTransfer = 3;
            return aktarim;
        }

        /// <summary>
        /// Fails the test if fewer than sayi entries appear for the company within the wait, then
        /// returns a fresh copy taken after the wait.
        /// </summary>
        List<PoliceLogSurregate> Kayitlar(string sirket, int sayi)
        {
            Assert.True(StandIns.Bekle(() => Kayitlar(sirket).Count >= sayi));
            return Kayitlar(sirket);
        }

        /// <summary>
        /// Filters under a lock on the service's list and copies the matches into a new list, so
        /// callers work on a snapshot.
        /// </summary>
        List<PoliceLogSurregate> Kayitlar(string sirket)
        {
            lock (standIns.Servis.Kayitlar)
                return standIns.Servis.Kayitlar.Where(k => k.FormAdi == sirket).ToList();
        }

        /// <summary>
        /// Two of three policies saved: both counted, the bar moved, and the two log entries.
        /// </summary>
        static void KaydedilenleriDenetle(TransferBase aktarim, List<PoliceLogSurregate> kayitlar)
        {
            // The saved count is updated asynchronously, so it is polled until it reaches 2 before
            // the bar is checked.
            Assert.True(StandIns.Bekle(() => aktarim.IsKaydedilen == 2));
            Assert.Equal(1, aktarim.barDurum.Durum);
            Assert.All(kayitlar, k =>
            {
                Assert.Equal("HavuzAktarim", k.TabloAdi);
                Assert.Equal(PoliceLogIslemTipi.Transfer, k.LogIslemTipiNo);
                Assert.Equal(41, k.PerID);
            });
            // The two entries can be recorded in either order, so the descriptions are sorted
            // before the comparison; the expected array is already in that order.
            Assert.Equal(new[] { "3/2 poliçe havuza kaydedildi", "3/3 poliçe aktarılacak" }, kayitlar.Select(k => k.LogAciklama).OrderBy(a => a));
        }

        [Fact]
        public void spp_counts_the_policies_the_pool_saved_and_logs_the_counts()
        {
            TransferJob aktarim = Hazirla(new TransferJob(), "spp-karisik");
            // The null third number is the one policy expected to go unsaved.
            aktarim.oyd = Policeler("81001", "81002", null);
            aktarim.spp();
            KaydedilenleriDenetle(aktarim, Kayitlar("spp-karisik", 2));
        }

        [Fact]
        public void nmm_counts_the_policies_the_pool_saved_and_logs_the_counts()
        {
            tNippon aktarim = Hazirla(new tNippon(), "nmm-karisik");
            // Here the unsaved policy is the empty second number.
            aktarim.nlq = Policeler("82001", "", "82002");
            aktarim.nmm();
            KaydedilenleriDenetle(aktarim, Kayitlar("nmm-karisik", 2));
        }

        [Fact]
        public void A_batch_already_in_the_pool_counts_nothing_and_logs_the_error()
        {
            // Puts both numbers in the pool directly, so the two uploads below find them already
            // there and each fails as a whole batch.
            standIns.Servis.HavuzEkleSP(PoliceServisi.Kullanici, PoliceServisi.Sifre, Policeler("83001", "83002"));
            TransferJob job = Hazirla(new TransferJob(), "spp-havuzda");
            job.oyd = Policeler("83001", "83002");
            job.spp();
            tNippon nippon = Hazirla(new tNippon(), "nmm-havuzda");
            nippon.nlq = Policeler("83001", "83002");
            nippon.nmm();
            foreach (string sirket in new[] { "spp-havuzda", "nmm-havuzda" })
                Assert.Contains(Kayitlar(sirket, 2), k => k.LogAciklama == "0/2 poliçe havuza eklenemedi" && k.LogTanim == "Havuz hatası");
            // Summing the two counters lets one assertion cover both transfers.
            Assert.Equal(0, job.IsKaydedilen + nippon.IsKaydedilen);
            Assert.Equal(0, job.barDurum.Durum + nippon.barDurum.Durum);
        }

        [Fact]
        public void A_wrong_pool_password_counts_nothing()
        {
            TransferJob job = Hazirla(new TransferJob(), "spp-yanlis");
            job.perSifre = "yanlis";
            job.oyd = Policeler("84001");
            job.spp();
            tNippon nippon = Hazirla(new tNippon(), "nmm-yanlis");
            nippon.perSifre = "yanlis";
            nippon.nlq = Policeler("84002");
            nippon.nmm();
            // The refusal comes back as an error, which changes only the status text; give it time.
            Thread.Sleep(2000);
            Assert.Equal(0, job.IsKaydedilen + nippon.IsKaydedilen);
            Assert.Equal(0, job.barDurum.Durum + nippon.barDurum.Durum);
            // The refused uploads must leave no log entry at all for either company.
            Assert.Empty(Kayitlar("spp-yanlis"));
            Assert.Empty(Kayitlar("nmm-yanlis"));
        }
    }
}
