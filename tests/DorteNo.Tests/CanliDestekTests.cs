/*
 * xUnit tests that drive CanliDestekApiClient against the in-process Sunucu started by
 * SunucuFixture. They cover the request lifecycle (create, message, fetch, status, close, cancel),
 * errors reported by the server, and the client's own failure messages for a missing address, an
 * unreachable host, a 404 and a JSON reply that is not an object. Address failures run the client
 * in a separate AppDomain with its own config file, so each address setting applies only there.
 * The last test round-trips customer details through CanliDestekLocalStore's file.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using DorteNo.Services;
using Xunit;

namespace DorteNo.Tests
{
    /// <summary>Starts the live-support stand-in on the test config's "disip2" address.</summary>
    public sealed class SunucuFixture : IDisposable
    {
        /// <summary>
        /// Read once per fixture. The test config must give a prefix that HttpListener accepts,
        /// ending in a slash, because Sunucu registers it exactly as given.
        /// </summary>
        public readonly string Adres = ConfigurationManager.AppSettings["disip2"];
        private readonly CanliDestekSunucu.Sunucu _sunucu;

        public SunucuFixture()
        {
            _sunucu = new CanliDestekSunucu.Sunucu(Adres);
            _sunucu.Baslat();
        }

        /// <summary>
        /// Closing the listener makes the pending GetContextAsync fail, which ends Sunucu's listen
        /// loop.
        /// </summary>
        public void Dispose() { _sunucu.Durdur(); }
    }

    /// <summary>
    /// IClassFixture shares one server across this class's tests and disposes it after the last
    /// one.
    /// </summary>
    public class CanliDestekTests : IClassFixture<SunucuFixture>
    {
        private readonly SunucuFixture _sunucu;

        public CanliDestekTests(SunucuFixture sunucu) { _sunucu = sunucu; }

        [Fact]
        public async Task S1_S6_TalepMesajlasmaKapatmaIptal()
        {
            var talep = await CanliDestekApiClient.TalepOlusturAsync("Örnek Ltd.", "Ada Şahin", "05550000000", "İzmir", "Bornova", "Fatura yazdırılamıyor");
            Assert.True(talep.Basarili, talep.HataMesaji);
            Assert.True(talep.TalepId > 0);
            Assert.False(string.IsNullOrEmpty(talep.token));

            // MesajGonderAsync gives null on success and the server's error text otherwise, as the
            // error test below shows.
            Assert.Null(await CanliDestekApiClient.MesajGonderAsync(talep.TalepId, "Merhaba", talep.token));
            Assert.Null(await CanliDestekApiClient.MesajGonderAsync(talep.TalepId, "Yazıcı hata veriyor", talep.token));
            var hepsi = await CanliDestekApiClient.MesajlariCekAsync(talep.TalepId, 0, talep.token);
            Assert.True(hepsi.Basarili, hepsi.HataMesaji);
            Assert.Equal(new[] { "Merhaba", "Yazıcı hata veriyor" }, hepsi.Mesajlar.Select(m => m.Metin));
            Assert.All(hepsi.Mesajlar, m => Assert.Equal("musteri", m.Gonderen));
            // Passing the first message's id asks only for newer ones: the server keeps messages
            // whose id is greater than the one given, so only the second message remains.
            var sonraki = await CanliDestekApiClient.MesajlariCekAsync(talep.TalepId, hepsi.Mesajlar[0].Id, talep.token);
            Assert.Equal(new[] { "Yazıcı hata veriyor" }, sonraki.Mesajlar.Select(m => m.Metin));

            var durum = await CanliDestekApiClient.DurumSorgulaAsync(talep.TalepId, talep.token);
            Assert.Equal("bekliyor", durum.Durum);
            // The server sends null for the representative name; the client must turn it into an
            // empty string.
            Assert.Equal("", durum.TemsilciAdSoyad);
            Assert.Null(await CanliDestekApiClient.TalebiKapatAsync(talep.TalepId, talep.token));
            Assert.Equal("kapandi", (await CanliDestekApiClient.DurumSorgulaAsync(talep.TalepId, talep.token)).Durum);

            var ikinci = await CanliDestekApiClient.TalepOlusturAsync("", "Ali Veli", "05551111111", "", "", "Kurulum");
            Assert.Null(await CanliDestekApiClient.TalebiIptalEtAsync(ikinci.TalepId, ikinci.token));
            Assert.Equal("iptal", (await CanliDestekApiClient.DurumSorgulaAsync(ikinci.TalepId, ikinci.token)).Durum);
        }

        [Fact]
        public async Task SunucununHataMesajiIletilir()
        {
            // A problem text made only of whitespace counts as empty, because the server checks
            // with IsNullOrWhiteSpace.
            var bos = await CanliDestekApiClient.TalepOlusturAsync("", "Ada Şahin", "05550000000", "", "", " ");
            Assert.False(bos.Basarili);
            Assert.Equal("Ad soyad, telefon ve sorun alanları boş bırakılamaz.", bos.HataMesaji);

            var talep = await CanliDestekApiClient.TalepOlusturAsync("", "Ada Şahin", "05550000000", "", "", "Sorun");
            var yanlis = await CanliDestekApiClient.DurumSorgulaAsync(talep.TalepId, "yanlis-token");
            Assert.False(yanlis.Basarili);
            Assert.Equal("Geçersiz talep anahtarı.", yanlis.HataMesaji);
            // A null token never matches the stored one, so the send is refused with the same
            // message.
            Assert.Equal("Geçersiz talep anahtarı.", await CanliDestekApiClient.MesajGonderAsync(talep.TalepId, "x", null));
        }

        /// <summary>Calls the client in a program of its own whose config sets "disip2" to adres (none when null).</summary>
        public sealed class AyarliProgram : MarshalByRefObject
        {
            /// <summary>
            /// Result blocks until the call finishes. The test's domain calls this through a proxy,
            /// and only the plain string crosses back.
            /// </summary>
            public string TalepHatasi()
            {
                return CanliDestekApiClient.TalepOlusturAsync("", "Ada Şahin", "05550000000", "", "", "Sorun").Result.HataMesaji;
            }
        }

        private static string AdresleHata(string adres)
        {
            string ayar = Path.GetTempFileName();
            // A null adres writes an empty configuration, so the disip2 key is missing entirely.
            File.WriteAllText(ayar, adres == null ? "<configuration/>"
                : "<configuration><appSettings><add key=\"disip2\" value=\"" + adres + "\"/></appSettings></configuration>");
            // ApplicationBase matches this domain so the test assembly and the client load there.
            // ConfigurationFile points the new domain's ConfigurationManager at the temp file.
            AppDomain alan = AppDomain.CreateDomain("ayarli", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = ayar });
            try
            {
                var program = (AyarliProgram)alan.CreateInstanceAndUnwrap(typeof(AyarliProgram).Assembly.FullName, typeof(AyarliProgram).FullName);
                return program.TalepHatasi();
            }
            finally
            {
                AppDomain.Unload(alan);
                File.Delete(ayar);
            }
        }

        [Fact]
        public async Task AdresGonderimVeCevapHatalari()
        {
            Assert.StartsWith("InvalidOperationException: Sunucu adresi çözülemedi (disip, istenen='disip2'): ", AdresleHata(null));

            // Nothing listens on the port below.
            string gonderilemedi = AdresleHata("http://127.0.0.1:5089");
            Assert.StartsWith("InvalidOperationException: İstek gönderilemedi (http://127.0.0.1:5089/api/canlidestek/talepolustur): HttpRequestException: ", gonderilemedi);
            // The client joins the outer message to the inner exception's text with " << ".
            Assert.Contains(" << ", gonderilemedi);

            // The extra path segment makes every request miss Sunucu's /api/canlidestek/ prefix,
            // so it answers 404 with its plain-text body, which the client quotes.
            Assert.Equal("InvalidOperationException: Sunucu 404 NotFound döndürdü (api/canlidestek/talepolustur): Bulunamadı: /yok/api/canlidestek/talepolustur",
                AdresleHata(_sunucu.Adres + "yok/"));

            // A server whose answer is JSON but no object.
            var dizi = new HttpListener();
            dizi.Prefixes.Add("http://127.0.0.1:5082/");
            dizi.Start();
            // Answers exactly one request with a JSON array; awaiting this task afterwards
            // surfaces any failure in writing the reply.
            var cevap = dizi.GetContextAsync().ContinueWith(t =>
            {
                byte[] veri = Encoding.UTF8.GetBytes("[1,2]");
                t.Result.Response.OutputStream.Write(veri, 0, veri.Length);
                t.Result.Response.Close();
            });
            try
            {
                Assert.StartsWith("InvalidOperationException: Sunucu cevabı çözülemedi (api/canlidestek/talepolustur): [1,2] << InvalidCastException: ",
                    AdresleHata("http://127.0.0.1:5082/"));
                await cevap;
            }
            finally { dizi.Close(); }
        }

        [Fact]
        public void S7_MusteriBilgisiKaydedilirYuklenir()
        {
            // The store's fixed Windows path names one file in the working folder here.
            const string dosya = @"C:\prg1\dorteno_canlidestek_bilgi.json";
            try
            {
                var bilgi = new CanliDestekLocalStore.MusteriBilgisi { IsyeriIsmi = "Örnek Ltd.", AdSoyad = "Ada Şahin", Telefon = "05550000000", Sehir = "İzmir", Ilce = "Bornova" };
                CanliDestekLocalStore.Kaydet(bilgi);
                var yuklenen = CanliDestekLocalStore.Yukle();
                Assert.Equal(new[] { "Örnek Ltd.", "Ada Şahin", "05550000000", "İzmir", "Bornova" },
                    new[] { yuklenen.IsyeriIsmi, yuklenen.AdSoyad, yuklenen.Telefon, yuklenen.Sehir, yuklenen.Ilce });

                // Valid JSON that is not an object must make Yukle return null rather than throw.
                File.WriteAllText(dosya, "[\"Ada\"]");
                Assert.Null(CanliDestekLocalStore.Yukle());
            }
            finally
            {
                // Directory.Delete without recursion fails on a folder that is not empty, so the
                // folder is removed only when the test left nothing else in it.
                File.Delete(dosya);
                if (Directory.Exists(@"C:\prg1")) Directory.Delete(@"C:\prg1");
            }
        }
    }
}
