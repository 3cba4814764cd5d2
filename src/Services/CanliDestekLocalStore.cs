/*
 * Saves the customer details typed into the live-support form as JSON at a fixed path under
 * C:\prg1 and reads them back. Kaydet writes and Yukle reads, both swallowing every error so
 * neither throws. Keys match because JavaScriptSerializer writes MusteriBilgisi's public fields by
 * name and Yukle looks up those same names.
 */
using System;
using System.IO;
using System.Text;
using System.Web.Script.Serialization;

namespace DorteNo.Services
{
    /// <summary>
    /// Canlı destek için girilen müşteri bilgilerini sabit bir yola kaydeder
    /// ve oradan geri yükler.
    /// </summary>
    public static class CanliDestekLocalStore
    {
        private const string KlasorYolu = @"C:\prg1";
        private const string DosyaYolu = @"C:\prg1\dorteno_canlidestek_bilgi.json";

        public class MusteriBilgisi
        {
            public string IsyeriIsmi;
            public string AdSoyad;
            public string Telefon;
            public string Sehir;
            public string Ilce;
        }

        /// <summary>
        /// Returns null when the file is absent, the JSON top level is not an object, or reading or
        /// parsing throws; keys missing from the file become "".
        /// </summary>
        public static MusteriBilgisi Yukle()
        {
            try
            {
                if (!File.Exists(DosyaYolu)) return null;
                string json = File.ReadAllText(DosyaYolu, Encoding.UTF8);
                JavaScriptSerializer js = new JavaScriptSerializer();
                var dict = js.DeserializeObject(json) as System.Collections.Generic.Dictionary<string, object>;
                if (dict == null) return null;
                return new MusteriBilgisi
                {
                    IsyeriIsmi = dict.ContainsKey("IsyeriIsmi") ? Convert.ToString(dict["IsyeriIsmi"]) : "",
                    AdSoyad = dict.ContainsKey("AdSoyad") ? Convert.ToString(dict["AdSoyad"]) : "",
                    Telefon = dict.ContainsKey("Telefon") ? Convert.ToString(dict["Telefon"]) : "",
                    Sehir = dict.ContainsKey("Sehir") ? Convert.ToString(dict["Sehir"]) : "",
                    Ilce = dict.ContainsKey("Ilce") ? Convert.ToString(dict["Ilce"]) : ""
                };
            }
            catch { return null; }
        }

        /// <summary>
        /// Creates the folder if needed, then overwrites the whole file; failures are swallowed, so
        /// the caller cannot tell whether saving worked.
        /// </summary>
        public static void Kaydet(MusteriBilgisi bilgi)
        {
            try
            {
                // File.WriteAllText does not create missing folders, so without this step the
                // first save on a new machine would throw and be silently ignored.
                if (!Directory.Exists(KlasorYolu))
                {
                    Directory.CreateDirectory(KlasorYolu);
                }
                JavaScriptSerializer js = new JavaScriptSerializer();
                string json = js.Serialize(bilgi);
                File.WriteAllText(DosyaYolu, json, Encoding.UTF8);
            }
            catch { /* bilgi kaydedilemezse sessizce geç */ }
        }
    }
}
