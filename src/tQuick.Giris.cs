/*
 * The tQuick portal sign-in steps, each one GirisIstegi request that carries and updates the
 * shared cookies: login1 sends a GET and login2 a POST with the URL-encoded account to the same
 * address.
 */
using System.Web;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
public partial class tQuick : TransferBase
{
	private string sessionId;
	private string ojo;
	private string link2;
	private PoliceSurrogate currentPolicy;

	private void login1()
	{
		GirisIstegi(StringTable.Decrypt(364400101));
	}
	private void login2()
	{
		GirisIstegi(StringTable.Decrypt(364400101), StringTable.Decrypt(364400122) + HttpUtility.UrlEncode(kullaniciAdi) + StringTable.Decrypt(364400143) + HttpUtility.UrlEncode(sifre));
	}
	private void login3()
	{
		GirisIstegi(StringTable.Decrypt(364400164));
	}
	private void login4()
	{
		GirisIstegi(StringTable.Decrypt(364400185));
	}
}
}
