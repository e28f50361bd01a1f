using StandIn;
using Xunit;

namespace TransferLibrary.Tests
{
    /// <summary>
    /// kaydet against the stand-in insurer web service, whose book for agency A100 holds
    /// 90001|01|02 and 90002|00|01.
    /// </summary>
    [Collection("StandIns")]
    public class KaydetTests
    {
        static TransferJob Hazirla()
        {
            return new TransferJob { acenteKodu = Portal.AcenteKodu, wsKullaniciAdi = Portal.WsKullanici, wsSifre = Portal.WsSifre, oyk = "web", oyj = "aktarim" };
        }

        [Fact]
        public void A_policy_in_the_book_succeeds_with_one_character_renewal_and_payment_padded()
        {
            TransferJob aktarim = Hazirla();
            // The one-character values are expected to be padded to two digits so they match the
            // book entry for 90001.
            aktarim.kaydet("2", "1", "90001");
            Assert.True(aktarim.Succeeded);
            Assert.Equal("Poliçe sorgusu tamamlandı", aktarim.log);
            Assert.Equal(1, aktarim.barDurum.Durum);
        }

        [Fact]
        public void An_unknown_policy_brings_the_agency_policies_into_oyo()
        {
            TransferJob aktarim = Hazirla();
            // With a number not in the book, the call fails. oyo then holds every agency policy in
            // book order, with the renewal numbers taken from the book.
            aktarim.kaydet("02", "01", "99999");
            Assert.False(aktarim.Succeeded);
            Assert.Equal(new[] { "90001", "90002" }, aktarim.oyo.Policeler.ConvertAll(p => p.PoliceNo));
            Assert.Equal(new[] { "01", "00" }, aktarim.oyo.Policeler.ConvertAll(p => p.YenilemeNo));
        }

        [Fact]
        public void A_wrong_web_service_password_changes_nothing()
        {
            TransferJob aktarim = Hazirla();
            aktarim.wsSifre = "yanlis";
            // A rejected login must leave oyo and log unset, so neither the policy list nor a
            // status text is produced.
            aktarim.kaydet("2", "1", "90001");
            Assert.False(aktarim.Succeeded);
            Assert.Null(aktarim.oyo);
            Assert.Null(aktarim.log);
        }
    }
}
