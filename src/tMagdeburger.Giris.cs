using System.Collections.Generic;
using System.Web;
using TBLibrary;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    public partial class tMagdeburger : TransferBase
    {
        private string mid;
        private string mif;
        private string link2;
        private PoliceSurrogate mhz;
        // This class's name for the portal cookies.
        private List<CookieBilgisi> mig { get { return kukiler; } }

        private void login1()
        {
            GirisIstegi(StringTable.Decrypt(364431401));
        }
        private void smc()
        {
            GirisIstegi(StringTable.Decrypt(364431401), StringTable.Decrypt(364431422) + HttpUtility.UrlEncode(kullaniciAdi) + StringTable.Decrypt(364431443) + HttpUtility.UrlEncode(sifre));
        }
        private void AnaSayfa()
        {
            GirisIstegi(StringTable.Decrypt(364431464));
        }
        private void mik()
        {
            GirisIstegi(StringTable.Decrypt(364431485));
        }
    }
}
