/*
 * Wraps the customer side of a live-support HTTP API: each public method posts a JSON body to a
 * path under api/canlidestek and turns the JSON reply into a result object or an error string.
 * Every request goes through PostAsync, which resolves the base address on each call, serializes
 * with JavaScriptSerializer, sends an optional token as the X-Talep-Token header and throws
 * InvalidOperationException on any failure. The public methods catch those exceptions and report
 * them as text built by HataDetayi. TalepOlusturAsync yields the talepId and token that the
 * status, message, close and cancel calls then take.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace DorteNo.Services
{
    /// <summary>
    /// Müşteri tarafında canlı destek talebi oluşturma ve durum sorgulama
    /// (api/canlidestek).
    /// </summary>
    public static class CanliDestekApiClient
    {
        /// <summary>
        /// Walks the InnerException chain from the outermost exception inward, writing "TypeName:
        /// Message" for each level joined by " &lt;&lt; ", e.g. an HttpRequestException wrapping a
        /// WebException gives "HttpRequestException: ... &lt;&lt; WebException: ...".
        /// </summary>
        private static string HataDetayi(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            Exception cur = ex;
            while (cur != null)
            {
                if (sb.Length > 0) sb.Append(" << ");
                sb.Append(cur.GetType().Name).Append(": ").Append(cur.Message);
                cur = cur.InnerException;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Resolves the server address through DisipClient with the key "disip2" on every request,
        /// so no address is cached in this class.
        /// </summary>
        private static async Task<string> BaseUrlAsync()
        {
            string istenen = "disip2";
            string baseUrl;
            try
            {
                baseUrl = await DisipClient.ResolveBaseUrlAsync(istenen).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The original exception is kept as InnerException, so HataDetayi in the public
                // methods prints the whole chain.
                throw new InvalidOperationException("Sunucu adresi çözülemedi (disip, istenen='" + istenen + "'): " + HataDetayi(ex), ex);
            }
            return baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/";
        }

        /// <summary>
        /// Throws InvalidOperationException when the address can't be resolved, the send fails, the
        /// status is not 2xx, or the reply can't be cast to a JSON object; each message names the
        /// URL or relative path.
        /// </summary>
        internal static async Task<Dictionary<string, object>> PostAsync(string relativeUrl, object body, string token = null)
        {
            string baseUrl = await BaseUrlAsync().ConfigureAwait(false);
            JavaScriptSerializer js = new JavaScriptSerializer();
            string json = js.Serialize(body);

            // A new HttpClient per call, disposed when the using block ends, so headers never
            // carry over between requests.
            using (HttpClient client = new HttpClient())
            {
                // The header is added only for a non-blank token, so talepolustur, which passes
                // none, is sent without it.
                if (!string.IsNullOrWhiteSpace(token)) client.DefaultRequestHeaders.Add("X-Talep-Token", token);
                StringContent content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response;
                try
                {
                    response = await client.PostAsync(baseUrl + relativeUrl, content).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("İstek gönderilemedi (" + baseUrl + relativeUrl + "): " + HataDetayi(ex), ex);
                }
                // The body is read before the status check so that error replies can quote it.
                string raw = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    // Only the first 200 characters of the reply go into the message; shorter
                    // bodies are used whole.
                    string ozet = raw.Length > 200 ? raw.Substring(0, 200) : raw;
                    throw new InvalidOperationException("Sunucu " + (int)response.StatusCode + " " + response.StatusCode + " döndürdü (" + relativeUrl + "): " + ozet);
                }
                try
                {
                    // A top-level array or scalar, e.g. "[1]" deserializing to object[], fails
                    // this cast and is reported as an unreadable reply.
                    return (Dictionary<string, object>)js.DeserializeObject(raw);
                }
                catch (Exception ex)
                {
                    string ozet = raw.Length > 200 ? raw.Substring(0, 200) : raw;
                    throw new InvalidOperationException("Sunucu cevabı çözülemedi (" + relativeUrl + "): " + ozet, ex);
                }
            }
        }

        /// <summary>
        /// The lowercase token field carries the value later calls pass as their token argument.
        /// </summary>
        public class TalepSonuc
        {
            public bool Basarili;
            public int TalepId;
            public string token;
            public string HataMesaji;
        }

        public static async Task<TalepSonuc> TalepOlusturAsync(string isyeriIsmi, string adSoyad, string telefon, string sehir, string ilce, string sorun)
        {
            TalepSonuc sonuc = new TalepSonuc();
            try
            {
                var donen = await PostAsync("api/canlidestek/talepolustur", new
                {
                    isyeriIsmi = isyeriIsmi,
                    adSoyad = adSoyad,
                    telefon = telefon,
                    sehir = sehir,
                    ilce = ilce,
                    sorun = sorun
                }).ConfigureAwait(false);

                // Success is decided only by a missing or empty "hatamesaj" key; HTTP errors have
                // already been turned into exceptions by PostAsync.
                sonuc.HataMesaji = donen.ContainsKey("hatamesaj") ? Convert.ToString(donen["hatamesaj"]) : null;
                sonuc.Basarili = string.IsNullOrEmpty(sonuc.HataMesaji);
                if (sonuc.Basarili)
                {
                    // Missing keys leave TalepId at 0 and token null; a non-numeric talepId makes
                    // Convert.ToInt32 throw into the catch below.
                    if (donen.ContainsKey("talepId")) sonuc.TalepId = Convert.ToInt32(donen["talepId"]);
                    if (donen.ContainsKey("token")) sonuc.token = Convert.ToString(donen["token"]);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including conversion errors, becomes a failed result whose
                // HataMesaji holds the chained detail.
                sonuc.Basarili = false;
                sonuc.HataMesaji = HataDetayi(ex);
            }
            return sonuc;
        }

        public class DurumSonuc
        {
            public bool Basarili;
            public string Durum;
            public string TemsilciAdSoyad;
            public string HataMesaji;
        }

        /// <summary>
        /// Only talepId goes in the body; the token travels as the X-Talep-Token header.
        /// </summary>
        public static async Task<DurumSonuc> DurumSorgulaAsync(int talepId, string token)
        {
            DurumSonuc sonuc = new DurumSonuc();
            try
            {
                var donen = await PostAsync("api/canlidestek/durumsorgula", new
                {
                    talepId = talepId
                }, token).ConfigureAwait(false);

                sonuc.HataMesaji = donen.ContainsKey("hatamesaj") ? Convert.ToString(donen["hatamesaj"]) : null;
                sonuc.Basarili = string.IsNullOrEmpty(sonuc.HataMesaji);
                if (sonuc.Basarili)
                {
                    // A reply without "durum" is reported as "bekliyor"; TemsilciAdSoyad stays
                    // null when absent.
                    sonuc.Durum = donen.ContainsKey("durum") ? Convert.ToString(donen["durum"]) : "bekliyor";
                    sonuc.TemsilciAdSoyad = donen.ContainsKey("temsilciAdSoyad") ? Convert.ToString(donen["temsilciAdSoyad"]) : null;
                }
            }
            catch (Exception ex)
            {
                sonuc.Basarili = false;
                sonuc.HataMesaji = HataDetayi(ex);
            }
            return sonuc;
        }

        /// <summary>
        /// Müşterinin temsilciye göndereceği mesaj. Hata varsa hata mesajı döner.
        /// </summary>
        public static async Task<string> MesajGonderAsync(int talepId, string mesaj, string token)
        {
            // Returns null when the reply has no "hatamesaj"; otherwise the server's text or the
            // exception detail, so callers treat any non-null value as an error.
            try
            {
                // The sender is always sent as "musteri"; the caller supplies only the text.
                var donen = await PostAsync("api/canlidestek/mesajgonder", new
                {
                    talepId = talepId,
                    gonderen = "musteri",
                    mesaj = mesaj
                }, token).ConfigureAwait(false);
                return donen.ContainsKey("hatamesaj") ? Convert.ToString(donen["hatamesaj"]) : null;
            }
            catch (Exception ex)
            {
                return HataDetayi(ex);
            }
        }

        /// <summary>
        /// Müşterinin talebini kapatır (talepkapat). Hata varsa hata mesajı döner.
        /// </summary>
        public static async Task<string> TalebiKapatAsync(int talepId, string token)
        {
            try
            {
                // Same contract as MesajGonderAsync: null when the reply has no "hatamesaj",
                // otherwise the error text.
                var donen = await PostAsync("api/canlidestek/talepkapat", new { talepId = talepId }, token).ConfigureAwait(false);
                return donen.ContainsKey("hatamesaj") ? Convert.ToString(donen["hatamesaj"]) : null;
            }
            catch (Exception ex)
            {
                return HataDetayi(ex);
            }
        }

        /// <summary>
        /// Müşterinin talebini iptal eder (talebiptal). Hata varsa hata mesajı döner.
        /// </summary>
        public static async Task<string> TalebiIptalEtAsync(int talepId, string token)
        {
            try
            {
                // Same contract as TalebiKapatAsync, differing only in the endpoint path.
                var donen = await PostAsync("api/canlidestek/talebiptal", new { talepId = talepId }, token).ConfigureAwait(false);
                return donen.ContainsKey("hatamesaj") ? Convert.ToString(donen["hatamesaj"]) : null;
            }
            catch (Exception ex)
            {
                return HataDetayi(ex);
            }
        }

        public class Mesaj
        {
            public int Id;
            public string Gonderen;
            public string Metin;
            /// <summary>
            /// Kept as the string the server sent; no date parsing happens here.
            /// </summary>
            public string Tarih;
        }

        public class MesajlarSonuc
        {
            public bool Basarili;
            /// <summary>
            /// Initialized so callers get an empty list, not null, on failure or when no messages
            /// come back.
            /// </summary>
            public List<Mesaj> Mesajlar = new List<Mesaj>();
            public string HataMesaji;
        }

        public static async Task<MesajlarSonuc> MesajlariCekAsync(int talepId, int sonMesajId, string token)
        {
            MesajlarSonuc sonuc = new MesajlarSonuc();
            try
            {
                var donen = await PostAsync("api/canlidestek/mesajlaricek", new
                {
                    talepId = talepId,
                    sonMesajId = sonMesajId
                }, token).ConfigureAwait(false);

                sonuc.HataMesaji = donen.ContainsKey("hatamesaj") ? Convert.ToString(donen["hatamesaj"]) : null;
                sonuc.Basarili = string.IsNullOrEmpty(sonuc.HataMesaji);
                if (sonuc.Basarili && donen.ContainsKey("mesajlar"))
                {
                    // JavaScriptSerializer turns a JSON array into object[]; any other shape
                    // leaves the list empty while Basarili stays true.
                    object[] arr = donen["mesajlar"] as object[];
                    if (arr != null)
                    {
                        foreach (object o in arr)
                        {
                            Dictionary<string, object> d = o as Dictionary<string, object>;
                            // Entries that are not JSON objects are skipped instead of failing the
                            // whole call.
                            if (d == null) continue;
                            // Missing fields default to 0 or ""; note the text comes from the
                            // "mesaj" key and Metin receives it.
                            sonuc.Mesajlar.Add(new Mesaj
                            {
                                Id = d.ContainsKey("id") ? Convert.ToInt32(d["id"]) : 0,
                                Gonderen = d.ContainsKey("gonderen") ? Convert.ToString(d["gonderen"]) : "",
                                Metin = d.ContainsKey("mesaj") ? Convert.ToString(d["mesaj"]) : "",
                                Tarih = d.ContainsKey("tarih") ? Convert.ToString(d["tarih"]) : ""
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sonuc.Basarili = false;
                sonuc.HataMesaji = HataDetayi(ex);
            }
            return sonuc;
        }
    }
}
