// Stand-in program: runs the stand-in insurer portals, insurer web service and agency policy
// service on 127.0.0.1 until it is stopped. None of them is a real server.
using System;
using System.Threading;

namespace StandIn
{
    static class Program
    {
        static void Main()
        {
            new Portal().Baslat();
            new PoliceServisi().Baslat();
            Console.WriteLine("Stand-in portals and insurer web service: " + Portal.Adres);
            Console.WriteLine("  portal account " + Portal.Kullanici + " / " + Portal.Sifre + "; tNippon BasePath np");
            Console.WriteLine("  web service account " + Portal.WsKullanici + " / " + Portal.WsSifre + ", agency " + Portal.AcenteKodu);
            Console.WriteLine("Stand-in policy service: " + PoliceServisi.Adres);
            Console.WriteLine("  account " + PoliceServisi.Kullanici + " / " + PoliceServisi.Sifre);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
