using System;
using System.Diagnostics;
using System.Net;
using System.Threading;
using StandIn;
using Xunit;

namespace TransferLibrary.Tests
{
    /// <summary>
    /// Starts the stand-in portal, insurer web service and policy service once, in this process.
    /// </summary>
    public class StandIns
    {
        public readonly PoliceServisi Servis = new PoliceServisi();

        public StandIns()
        {
            // Mono keeps a connection busy for each response that is not closed, and the
            // transfers close none, so the host lifts the two-connection limit.
            ServicePointManager.DefaultConnectionLimit = int.MaxValue;
            new Portal().Baslat();
            Servis.Baslat();
        }

        /// <summary>
        /// Waits at most 10 seconds for kosul.
        /// </summary>
        public static bool Bekle(Func<bool> kosul)
        {
            Stopwatch sure = Stopwatch.StartNew();
            while (!kosul() && sure.Elapsed < TimeSpan.FromSeconds(10))
                Thread.Sleep(50);
            return kosul();
        }
    }

    [CollectionDefinition("StandIns")]
    public class StandInCollection : ICollectionFixture<StandIns>
    {
    }
}
