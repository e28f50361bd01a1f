using System.Collections.Generic;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    /// <summary>
    /// The policy list that the insurer web service sends back to kaydet.
    /// </summary>
    public class PoliceListesi
    {
        public List<PoliceSurrogate> Policeler { get; set; }
    }
}
