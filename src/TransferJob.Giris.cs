using System.Collections.Generic;
using System.Web;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    public partial class TransferJob : TransferBase
    {
        // Policies for the pool, and the insurer web service's account for kaydet.
        public List<PoliceSurrogate> oyd = new List<PoliceSurrogate>();
        public string acenteKodu;
        public string wsKullaniciAdi;
        public string wsSifre;
        public string oyk;
        public string oyj;
        // What kaydet found.
        public bool Succeeded;
        public PoliceListesi oyo;
        // The portal session.
        private string sessionId;
        private string link2;
        private string oyn;
        private PoliceSurrogate currentPolicy;

        private void login1()
        {
            GirisIstegi(StringTable.Decrypt(364409801));
        }
        private void login2()
        {
            GirisIstegi(StringTable.Decrypt(364409801), StringTable.Decrypt(364409822) + HttpUtility.UrlEncode(kullaniciAdi) + StringTable.Decrypt(364409843) + HttpUtility.UrlEncode(sifre));
        }
        private void login3()
        {
            GirisIstegi(StringTable.Decrypt(364409864));
        }
        private void login4()
        {
            GirisIstegi(StringTable.Decrypt(364409885));
        }
        /// <summary>
        /// Puts oyd in the pool and keeps the pool's answer in police, so the transfer works on
        /// the pool's PolId and MusID.
        /// </summary>
        private void policeGetir()
        {
            PoliceServiceClient client = new PoliceServiceClient(StringTable.Decrypt(364704625), epPolice);
            police = client.HavuzEkleSP(perKullanici, perSifre, oyd);
        }
    }
}
