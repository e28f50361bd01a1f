/*
 * Builds each portal address from a fixed text, then BasePath, then a page text, and sends it
 * through GirisIstegi, so one BasePath points every step at the same portal. Each step carries the
 * cookies that earlier steps collected, so the order of the steps decides the session.
 */
using System.Collections.Generic;
using System.Web;

namespace TransferLibrary
{
    public partial class tNippon : TransferBase
    {
        // Policies for the pool, and the portal's path on its host.
        public List<ServicePolice.PoliceSurrogate> nlq = new List<ServicePolice.PoliceSurrogate>();
        /// <summary>
        /// Must be set before any step runs, because a null BasePath concatenates as an empty
        /// string and drops the path; the example host sets "np".
        /// </summary>
        public string BasePath;
        private string sessionId;
        private string link2;
        private string nlw;
        private ServicePolice.PoliceSurrogate currentPolicy;

        void Login1()
        {
            GirisIstegi(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364390401));
        }
        void Login2()
        {
            // Posts to the address Login1 fetched. UrlEncode stops a & or = in the password from
            // splitting the form: "a&b" is sent as "a%26b".
            GirisIstegi(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364390401), StringTable.Decrypt(364390422) + HttpUtility.UrlEncode(kullaniciAdi) + StringTable.Decrypt(364390443) + HttpUtility.UrlEncode(sifre));
        }
        void nma()
        {
            GirisIstegi(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364390464));
        }
        void nmb()
        {
            GirisIstegi(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364390485));
        }
        void Login3()
        {
            GirisIstegi(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364390506));
        }
        void sof()
        {
            GirisIstegi(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364390527));
        }
        void Login5()
        {
            GirisIstegi(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364390548));
        }
        void soh()
        {
            GirisIstegi(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364390569));
        }
        void sog()
        {
            GirisIstegi(StringTable.Decrypt(364770163) + BasePath + StringTable.Decrypt(364390590));
        }
    }
}
