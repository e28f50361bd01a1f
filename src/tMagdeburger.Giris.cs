/*
 * Signs in to the insurer's portal through TransferBase.GirisIstegi: login1 sends a GET and login2
 * a POST with the URL-encoded account to the same address. AnaSayfa and login4 then GET further
 * pages, each carrying the cookies kept so far.
 */
using System.Web;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    public partial class tMagdeburger : TransferBase
    {
        private string sessionId;
        private string mif;
        private string link2;
        private PoliceSurrogate currentPolicy;

        private void login1()
        {
            GirisIstegi(StringTable.Decrypt(364431401));
        }
        private void login2()
        {
            GirisIstegi(StringTable.Decrypt(364431401), StringTable.Decrypt(364431422) + HttpUtility.UrlEncode(kullaniciAdi) + StringTable.Decrypt(364431443) + HttpUtility.UrlEncode(sifre));
        }
        private void AnaSayfa()
        {
            GirisIstegi(StringTable.Decrypt(364431464));
        }
        private void login4()
        {
            GirisIstegi(StringTable.Decrypt(364431485));
        }
    }
}
