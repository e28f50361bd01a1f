using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using StandIn;
using TransferLibrary.ServicePolice;
using Xunit;

namespace TransferLibrary.Tests
{
    /// <summary>
    /// Each pdftransfer against the stand-in portal. The stand-in answers busy to the first two
    /// status polls after each submit, so every document here is fetched only after waiting.
    /// </summary>
    [Collection("StandIns")]
    public class PdfTransferTests
    {
        /// <summary>
        /// The two policies differ in number, renewal, product code, PolId and MusID. That lets the
        /// per-index checks catch a document attached to the wrong policy.
        /// </summary>
        static List<PoliceSurrogate> Policeler(string no1, string no2)
        {
            return new List<PoliceSurrogate>
            {
                new PoliceSurrogate { PoliceNo = no1, YenilemeNo = "0", UrunKodu = "K1", PolId = 11, MusID = 5 },
                new PoliceSurrogate { PoliceNo = no2, YenilemeNo = "1", UrunKodu = "K2", PolId = 12, MusID = 6 }
            };
        }

        static T Hazirla<T>(T aktarim) where T : TransferBase
        {
            aktarim.kullaniciAdi = Portal.Kullanici;
            aktarim.sifre = Portal.Sifre;
            aktarim.epPolice = PoliceServisi.Adres;
            aktarim.perKullanici = PoliceServisi.Kullanici;
            aktarim.perSifre = PoliceServisi.Sifre;
            return aktarim;
        }

        /// <summary>
        /// Each policy has its document under the temp folder and one attachment whose bytes name
        /// its number.
        /// </summary>
        static void BelgeleriDenetle(TransferBase aktarim)
        {
            // Equal counts are what make the index pairing in the loop meaningful.
            Assert.Equal(aktarim.police.Count, aktarim.ekler.Count);
            for (int i = 0; i < aktarim.police.Count; i++)
            {
                PoliceSurrogate p = aktarim.police[i];
                PoliceEklerSurregate ek = aktarim.ekler[i];
                Assert.StartsWith(Path.GetTempPath(), p.Dokuman);
                Assert.True(File.Exists(p.Dokuman));
                Assert.Equal(p.PolId, ek.PoliceID);
                Assert.Equal(p.PoliceNo, ek.PoliceNo);
                Assert.Contains("Police No: " + p.PoliceNo + "  Yenileme No: " + p.YenilemeNo, Encoding.ASCII.GetString(ek.Dosya));
            }
        }

        [Fact]
        public void TransferJob_fetches_the_document_of_each_policy_it_put_in_the_pool()
        {
            TransferJob aktarim = Hazirla(new TransferJob());
            // The input goes in through oyd, but the checks below read police, which must be
            // filled by the run with each policy marked saved and given a positive PolId.
            aktarim.oyd = Policeler("71001", "71002");
            Assert.True(aktarim.pdftransfer());
            Assert.True(aktarim.police.All(p => p.KaydedildiMi && p.PolId > 0));
            BelgeleriDenetle(aktarim);
        }

        [Fact]
        public void tMagdeburger_fetches_the_document_of_each_policy()
        {
            tMagdeburger aktarim = Hazirla(new tMagdeburger());
            aktarim.police = Policeler("72001", "72002");
            Assert.True(aktarim.pdftransfer());
            // For this class each policy must also end with OtomasyonSonuc 1.
            Assert.True(aktarim.police.All(p => p.OtomasyonSonuc == 1));
            BelgeleriDenetle(aktarim);
        }

        [Fact]
        public void tNippon_fetches_the_document_of_each_policy()
        {
            tNippon aktarim = Hazirla(new tNippon());
            aktarim.BasePath = "np";
            aktarim.police = Policeler("73001", "73002");
            Assert.True(aktarim.pdftransfer());
            BelgeleriDenetle(aktarim);
        }

        [Fact]
        public void tQuick_fetches_the_document_of_each_policy()
        {
            tQuick aktarim = Hazirla(new tQuick());
            aktarim.police = Policeler("74001", "74002");
            Assert.True(aktarim.pdftransfer());
            BelgeleriDenetle(aktarim);
        }

        [Fact]
        public void tQuick_counts_the_documents_it_saved_when_one_policy_gets_none()
        {
            // A folder where the first policy's document would be saved makes that save fail.
            string yol = Path.Combine(Path.GetTempPath(), "aktarim_belge-74003-0.pdf");
            // Any leftover file at that path is removed first so that CreateDirectory leaves a
            // folder there.
            File.Delete(yol);
            Directory.CreateDirectory(yol);
            try
            {
                tQuick aktarim = Hazirla(new tQuick());
                aktarim.police = Policeler("74003", "74004");
                // The run as a whole still reports success. The first policy is left without a
                // document, and only the second one gets an attachment.
                Assert.True(aktarim.pdftransfer());
                Assert.Null(aktarim.police[0].Dokuman);
                Assert.Equal("74004", Assert.Single(aktarim.ekler).PoliceNo);
            }
            finally
            {
                // The folder is removed even when an assertion fails, so it cannot affect later
                // runs.
                Directory.Delete(yol);
            }
        }
    
        [Fact]
        public void A_wrong_portal_password_stops_each_transfer_with_the_error_status()
        {
            // One instance per class, with calistir holding each instance's pdftransfer by index
            // so the loop can treat the four classes alike.
            TransferBase[] aktarimlar = { Hazirla(new TransferJob()), Hazirla(new tMagdeburger()), Hazirla(new tNippon { BasePath = "np" }), Hazirla(new tQuick()) };
            Func<bool>[] calistir =
            {
                ((TransferJob)aktarimlar[0]).pdftransfer, ((tMagdeburger)aktarimlar[1]).pdftransfer,
                ((tNippon)aktarimlar[2]).pdftransfer, ((tQuick)aktarimlar[3]).pdftransfer
            };
            for (int i = 0; i < aktarimlar.Length; i++)
            {
                aktarimlar[i].sifre = "yanlis";
                aktarimlar[i].police = Policeler("75001", "75002");
                Assert.False(calistir[i]());
                // Each transfer must return false, end its log with status code 5, have moved its
                // bar, and attach nothing.
                Assert.EndsWith(" aktarım durum kodu 5", aktarimlar[i].log);
                Assert.True(aktarimlar[i].barDurum.Durum > 0);
                Assert.Empty(aktarimlar[i].ekler);
            }
        }
    }
}
