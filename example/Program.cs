// Example host: does the agency program's part against the stand-ins of stubs/StandIn (start
// them first) and prints what each job of TransferLibrary returned.
// Usage: Example.exe DATE PREMIUM NUMBER/RENEWAL [NUMBER/RENEWAL ...]
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using TransferLibrary;
using TransferLibrary.ServicePolice;

static class Program
{
    // The stand-ins' addresses and accounts.
    const string PoolAddress = "http://127.0.0.1:48481/PoliceService";

    static int Main(string[] args)
    {
        // The first two arguments are the date and the premium, and every argument after them is a
        // policy. With fewer than three there is no policy to transfer, so the run stops with exit
        // code 1.
        if (args.Length < 3)
        {
            Console.WriteLine("Usage: Example.exe DATE PREMIUM NUMBER/RENEWAL [NUMBER/RENEWAL ...]");
            return 1;
        }
        // Mono keeps a connection busy for each response that is not closed, and the transfers
        // close none, so the host lifts the two-connection limit.
        ServicePointManager.DefaultConnectionLimit = int.MaxValue;

        // Both helpers get the raw argument text, and their results are only printed; the jobs
        // below do not use them.
        Console.WriteLine("TarihFormatDuzenle(" + args[0] + "): " + new tQuick().TarihFormatDuzenle(args[0]));
        Console.WriteLine("primDuzenle(" + args[1] + "): " + new tOrient().primDuzenle(args[1]));

        // Each job goes through Setup before its run, so it carries both accounts and the pool
        // address. TransferJob takes its policies in oyd, and the three insurer classes take
        // theirs in police.
        TransferJob job = Setup(new TransferJob());
        job.oyd = Policies(args);
        Transfer("TransferJob", job.pdftransfer, job);
        tMagdeburger magdeburger = Setup(new tMagdeburger { police = Policies(args) });
        Transfer("tMagdeburger", magdeburger.pdftransfer, magdeburger);
        tNippon nippon = Setup(new tNippon { police = Policies(args), BasePath = "np" });
        Transfer("tNippon", nippon.pdftransfer, nippon);
        tQuick quick = Setup(new tQuick { police = Policies(args) });
        Transfer("tQuick", quick.pdftransfer, quick);

        // IsOkunan and IsTransfer are both the policy count: with the arguments DATE PREMIUM
        // 90001/01 90002/00, args.Length - 2 is 2.
        TransferJob pool = Setup(new TransferJob { oyd = Policies(args), IsOkunan = args.Length - 2, IsTransfer = args.Length - 2 });
        pool.spp();
        // WaitForPool runs before pool.oyd.Count is read, since the concatenation is evaluated
        // left to right. A 0 means no saved count arrived within three seconds.
        Console.WriteLine("spp: " + WaitForPool(pool) + " of " + pool.oyd.Count + " saved (the log entries show in the stand-in's output)");
        tNippon nipponPool = Setup(new tNippon { nlq = Policies(args), IsOkunan = args.Length - 2, IsTransfer = args.Length - 2 });
        nipponPool.nmm();
        Console.WriteLine("nmm: " + WaitForPool(nipponPool) + " of " + nipponPool.nlq.Count + " saved");

        // Each policy gets its own TransferJob, so the Succeeded and oyo printed below belong to
        // that policy's kaydet alone.
        foreach (PoliceSurrogate p in Policies(args))
        {
            // This job skips Setup: kaydet is given the agency code and the web service account
            // instead of the portal and pool accounts.
            TransferJob query = new TransferJob { acenteKodu = "A100", wsKullaniciAdi = "ws-deneme", wsSifre = "Ws.2026", oyk = "web", oyj = "example" };
            // The renewal number is passed before the policy number.
            query.kaydet("1", p.YenilemeNo, p.PoliceNo);
            // oyo stays null unless kaydet sets it, and then only Succeeded is printed.
            Console.WriteLine("kaydet(" + p.PoliceNo + "/" + p.YenilemeNo + "): Succeeded " + query.Succeeded + (query.oyo == null ? "" :
                ", oyo: " + string.Join(", ", query.oyo.Policeler.Select(x => x.PoliceNo + "/" + x.YenilemeNo))));
        }
        return 0;
    }

    /// <summary>
    /// Fills in the portal account, the pool address and account, PerID 1, and SirketAdi from the
    /// runtime type (for example "tNippon" for a tNippon). It hands back the same object so it can
    /// wrap an object initializer.
    /// </summary>
    static T Setup<T>(T transfer) where T : TransferBase
    {
        transfer.kullaniciAdi = "deneme";
        transfer.sifre = "Deneme.2026";
        transfer.epPolice = PoolAddress;
        transfer.perKullanici = "havuz";
        transfer.perSifre = "Havuz.2026";
        transfer.SirketAdi = transfer.GetType().Name;
        transfer.PerID = 1;
        return transfer;
    }

    static List<PoliceSurrogate> Policies(string[] args)
    {
        // Splits each policy argument at the slash: "90001/01" gives PoliceNo 90001 and YenilemeNo
        // 01, while "90001" with no slash gives 90001 to both. Every call builds a new list, so no
        // two jobs share PoliceSurrogate objects.
        return args.Skip(2).Select(a => new PoliceSurrogate { PoliceNo = a.Split('/')[0], YenilemeNo = a.Split('/').Last() }).ToList();
    }

    static void Transfer(string name, Func<bool> pdftransfer, TransferBase transfer)
    {
        // pdftransfer() is called before log is read, because the operands are evaluated left to
        // right, so the printed log is the one that run left.
        Console.WriteLine(name + " pdftransfer: " + pdftransfer() + (transfer.log == null ? "" : " (" + transfer.log + ")"));
        // police and ekler are printed as the run left them; both start empty in TransferBase, so
        // a run that added nothing prints no lines.
        foreach (PoliceSurrogate p in transfer.police)
            Console.WriteLine("    " + p.PoliceNo + "/" + p.YenilemeNo + " PolId " + p.PolId + ": " + p.Dokuman);
        foreach (PoliceEklerSurregate ek in transfer.ekler)
            Console.WriteLine("    attachment " + ek.DosyaAdi + " of policy " + ek.PoliceNo + ": " + ek.Dosya.Length + " bytes");
    }

    /// <summary>
    /// The pool answers asynchronously: waits up to three seconds for the saved count.
    /// </summary>
    static int WaitForPool(TransferBase transfer)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // Polls every 50 ms and stops at the first nonzero IsKaydedilen, so it returns that first
        // value, or 0 after three seconds.
        while (transfer.IsKaydedilen == 0 && watch.Elapsed < TimeSpan.FromSeconds(3))
            Thread.Sleep(50);
        return transfer.IsKaydedilen;
    }
}
