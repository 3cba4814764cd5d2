// Stand-in for the live-support server that CanliDestekApiClient calls (api/canlidestek/...).
// It keeps requests and messages in memory and serves the six endpoints the client calls, on the
// loopback prefix it is given (default http://127.0.0.1:5080/). No representative ever joins.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace CanliDestekSunucu
{
    public class Sunucu
    {
        private const string Kok = "/api/canlidestek/";

        private class Talep
        {
            public string Token;
            public string Durum = "bekliyor";
            public readonly List<Dictionary<string, object>> Mesajlar = new List<Dictionary<string, object>>();
        }

        private readonly HttpListener _dinleyici = new HttpListener();
        private readonly Dictionary<int, Talep> _talepler = new Dictionary<int, Talep>();
        private readonly object _kilit = new object();
        private int _sonTalepId, _sonMesajId;

        public Sunucu(string onek)
        {
            _dinleyici.Prefixes.Add(onek);
        }

        public void Baslat()
        {
            _dinleyici.Start();
            Task.Run(DinleAsync);
        }

        public void Durdur()
        {
            _dinleyici.Close();
        }

        private async Task DinleAsync()
        {
            while (true)
            {
                HttpListenerContext baglam;
                try { baglam = await _dinleyici.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) { return; } // durduruldu
                Isle(baglam);
            }
        }

        private void Isle(HttpListenerContext baglam)
        {
            var js = new JavaScriptSerializer();
            string yol = baglam.Request.Url.AbsolutePath;
            object cevap = null;
            if (baglam.Request.HttpMethod == "POST" && yol.StartsWith(Kok, StringComparison.Ordinal))
            {
                string govde;
                using (var okuyucu = new StreamReader(baglam.Request.InputStream, Encoding.UTF8))
                    govde = okuyucu.ReadToEnd();
                Dictionary<string, object> istek;
                try { istek = js.DeserializeObject(govde) as Dictionary<string, object>; }
                catch (ArgumentException) { istek = null; }
                lock (_kilit)
                    cevap = Cevapla(yol.Substring(Kok.Length), istek ?? new Dictionary<string, object>(), baglam.Request.Headers["X-Talep-Token"]);
            }

            byte[] veri;
            if (cevap == null)
            {
                baglam.Response.StatusCode = 404;
                baglam.Response.ContentType = "text/plain; charset=utf-8";
                veri = Encoding.UTF8.GetBytes("Bulunamadı: " + yol);
            }
            else
            {
                baglam.Response.ContentType = "application/json; charset=utf-8";
                veri = Encoding.UTF8.GetBytes(js.Serialize(cevap));
            }
            baglam.Response.ContentLength64 = veri.Length;
            baglam.Response.OutputStream.Write(veri, 0, veri.Length);
            baglam.Response.Close();
        }

        /// <summary>Null for an unknown endpoint (404).</summary>
        private object Cevapla(string islem, Dictionary<string, object> istek, string token)
        {
            if (islem == "talepolustur")
            {
                if (Bos(istek, "adSoyad") || Bos(istek, "telefon") || Bos(istek, "sorun"))
                    return Hata("Ad soyad, telefon ve sorun alanları boş bırakılamaz.");
                int id = ++_sonTalepId;
                _talepler[id] = new Talep { Token = YeniToken() };
                return new Dictionary<string, object> { { "talepId", id }, { "token", _talepler[id].Token } };
            }
            if (islem != "durumsorgula" && islem != "mesajgonder" && islem != "mesajlaricek" && islem != "talepkapat" && islem != "talebiptal")
                return null;

            Talep talep;
            if (!_talepler.TryGetValue(Sayi(istek, "talepId"), out talep)) return Hata("Talep bulunamadı.");
            if (token != talep.Token) return Hata("Geçersiz talep anahtarı.");

            var bos = new Dictionary<string, object>();
            switch (islem)
            {
                case "durumsorgula":
                    return new Dictionary<string, object> { { "durum", talep.Durum }, { "temsilciAdSoyad", null } };
                case "mesajgonder":
                    if (Bos(istek, "mesaj")) return Hata("Mesaj boş olamaz.");
                    if (talep.Durum != "bekliyor") return Hata("Talep kapatılmış, mesaj gönderilemez.");
                    talep.Mesajlar.Add(new Dictionary<string, object>
                    {
                        { "id", ++_sonMesajId },
                        { "gonderen", Convert.ToString(istek.ContainsKey("gonderen") ? istek["gonderen"] : "") },
                        { "mesaj", Convert.ToString(istek["mesaj"]) },
                        { "tarih", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }
                    });
                    return bos;
                case "mesajlaricek":
                    int sonId = Sayi(istek, "sonMesajId");
                    return new Dictionary<string, object> { { "mesajlar", talep.Mesajlar.FindAll(m => (int)m["id"] > sonId) } };
                case "talepkapat":
                    talep.Durum = "kapandi";
                    return bos;
                default: // talebiptal
                    talep.Durum = "iptal";
                    return bos;
            }
        }

        private static Dictionary<string, object> Hata(string mesaj)
        {
            return new Dictionary<string, object> { { "hatamesaj", mesaj } };
        }

        private static bool Bos(Dictionary<string, object> istek, string anahtar)
        {
            return !istek.ContainsKey(anahtar) || string.IsNullOrWhiteSpace(Convert.ToString(istek[anahtar]));
        }

        private static int Sayi(Dictionary<string, object> istek, string anahtar)
        {
            int sayi;
            return istek.ContainsKey(anahtar) && int.TryParse(Convert.ToString(istek[anahtar]), out sayi) ? sayi : 0;
        }

        private static string YeniToken()
        {
            byte[] bayt = new byte[16];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bayt);
            return BitConverter.ToString(bayt).Replace("-", "").ToLowerInvariant();
        }
    }

    internal static class Program
    {
        private static void Main(string[] args)
        {
            string onek = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            var sunucu = new Sunucu(onek);
            sunucu.Baslat();
            Console.WriteLine("Canlı destek yer tutucusu dinliyor: " + onek + " (durdurmak için Ctrl+C)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
