/*
 * Declares the agency's policy service as a WCF contract, plus a client that calls it over a
 * BasicHttpBinding built in code. The client can block through Channel or run the call in the
 * background through ClientBase's InvokeAsync. HavuzEkleSP sends policies and gets back a list,
 * which callers use in place of the one they sent. HavuzEkleSPAsync passes that list to
 * HavuzEkleSPCompleted subscribers inside HavuzEkleSPCompletedEventArgs. PoliceLogEkle sends one
 * log entry and gets no answer. The DataContract classes are what travels both ways, so their
 * member names must match on client and service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace TransferLibrary.ServicePolice
{
    /// <summary>
    /// The agency's policy service: the pool (HavuzEkleSP) and the transfer log.
    /// </summary>
    [ServiceContract]
    public interface IPoliceService
    {
        [OperationContract]
        List<PoliceSurrogate> HavuzEkleSP(string kullanici, string sifre, List<PoliceSurrogate> policeler);

        [OperationContract]
        void PoliceLogEkle(string kullanici, string sifre, PoliceLogSurregate log);
    }

    public class PoliceServiceClient : ClientBase<IPoliceService>, IPoliceService
    {
        public event EventHandler<HavuzEkleSPCompletedEventArgs> HavuzEkleSPCompleted;

        /// <summary>
        /// No configuration file is read: endpointConfigurationName only names the binding built
        /// here, and remoteAddress (for example epPolice) gives the endpoint.
        /// </summary>
        public PoliceServiceClient(string endpointConfigurationName, string remoteAddress)
            : base(new BasicHttpBinding { Name = endpointConfigurationName }, new EndpointAddress(remoteAddress))
        {
        }

        public List<PoliceSurrogate> HavuzEkleSP(string kullanici, string sifre, List<PoliceSurrogate> policeler)
        {
            // Blocks until the service replies; a fault from the service, such as a rejected
            // account, comes back here as an exception.
            return Channel.HavuzEkleSP(kullanici, sifre, policeler);
        }

        public void PoliceLogEkle(string kullanici, string sifre, PoliceLogSurregate log)
        {
            Channel.PoliceLogEkle(kullanici, sifre, log);
        }

        /// <summary>
        /// Starts HavuzEkleSP and returns at once; the answer comes in HavuzEkleSPCompleted.
        /// </summary>
        public void HavuzEkleSPAsync(string kullanici, string sifre, List<PoliceSurrogate> policeler)
        {
            // Wrapping the blocking call in a delegate lets BeginInvoke run it on a thread-pool
            // thread, and lets EndInvoke collect its list or rethrow its error.
            Func<string, string, List<PoliceSurrogate>, List<PoliceSurrogate>> islem = HavuzEkleSP;
            // InvokeAsync takes the begin step, the input values, an end step and the completion
            // callback, and userState is null. The end step's object array becomes e.Results, with
            // the list at index 0.
            InvokeAsync((girdi, geriCagri, durum) => islem.BeginInvoke(kullanici, sifre, policeler, geriCagri, durum),
                new object[] { kullanici, sifre, policeler },
                sonuc => new object[] { islem.EndInvoke(sonuc) },
                bitti =>
                {
                    InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)bitti;
                    // With no subscriber, the answer and any error are dropped.
                    if (HavuzEkleSPCompleted != null)
                        HavuzEkleSPCompleted(this, new HavuzEkleSPCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                },
                null);
        }

        /// <summary>
        /// Starts PoliceLogEkle and returns at once; its answer, or its error, is dropped.
        /// </summary>
        public void PoliceLogEkleAsync(string kullanici, string sifre, PoliceLogSurregate log)
        {
            Action<string, string, PoliceLogSurregate> islem = PoliceLogEkle;
            InvokeAsync((girdi, geriCagri, durum) => islem.BeginInvoke(kullanici, sifre, log, geriCagri, durum),
                new object[] { kullanici, sifre, log },
                sonuc => { islem.EndInvoke(sonuc); return new object[0]; },
                bitti => { },
                null);
        }
    }

    public class HavuzEkleSPCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public HavuzEkleSPCompletedEventArgs(object[] results, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The pool's answer; rethrows the call's error.
        /// </summary>
        public List<PoliceSurrogate> Result
        {
            get
            {
                // On an error this throws a TargetInvocationException that wraps it, and on
                // cancellation an InvalidOperationException, before results is read.
                RaiseExceptionIfNecessary();
                return (List<PoliceSurrogate>)results[0];
            }
        }
    }

    /// <summary>
    /// Only the DataMember properties cross the wire, and a member renamed on one side is not
    /// matched by the other.
    /// </summary>
    [DataContract]
    public class PoliceSurrogate
    {
        /// <summary>
        /// PolId and MusID are the pool's values, read from the list HavuzEkleSP returns.
        /// </summary>
        [DataMember] public int PolId { get; set; }
        [DataMember] public int MusID { get; set; }
        [DataMember] public string PoliceNo { get; set; }
        [DataMember] public string YenilemeNo { get; set; }
        [DataMember] public string ZeyilNo { get; set; }
        [DataMember] public string UrunKodu { get; set; }
        [DataMember] public string Dokuman { get; set; }
        [DataMember] public bool KaydedildiMi { get; set; }
        [DataMember] public bool HataVarmi { get; set; }
        [DataMember] public int OtomasyonSonuc { get; set; }
    }

    [DataContract]
    public class PoliceEklerSurregate
    {
        [DataMember] public int PoliceID { get; set; }
        [DataMember] public int MusID { get; set; }
        [DataMember] public string PoliceNo { get; set; }
        [DataMember] public string ZeyilNo { get; set; }
        [DataMember] public string Aciklama { get; set; }
        [DataMember] public string DosyaAdi { get; set; }
        [DataMember] public string DosyaUzanti { get; set; }
        /// <summary>
        /// Dosya carries the whole file's bytes inside the message.
        /// </summary>
        [DataMember] public byte[] Dosya { get; set; }
    }

    [DataContract]
    public class PoliceLogSurregate
    {
        [DataMember] public string TabloAdi { get; set; }
        [DataMember] public string FormAdi { get; set; }
        [DataMember] public string LogAciklama { get; set; }
        [DataMember] public string LogTanim { get; set; }
        [DataMember] public DateTime IslemTarihi { get; set; }
        /// <summary>
        /// The enum travels by member name, so a member added here must also exist on the service
        /// side.
        /// </summary>
        [DataMember] public PoliceLogIslemTipi LogIslemTipiNo { get; set; }
        [DataMember] public int PerID { get; set; }
    }

    public enum PoliceLogIslemTipi
    {
        Transfer
    }
}
