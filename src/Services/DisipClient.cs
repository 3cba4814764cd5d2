using System;
using System.Configuration;
using System.Threading.Tasks;

namespace DorteNo.Services
{
    /// <summary>
    /// Adı verilen sunucunun ("disip2" gibi) temel adresini, çalışan programın
    /// appSettings ayarlarında o adla kayıtlı adresten çözer.
    /// </summary>
    public static class DisipClient
    {
        public static Task<string> ResolveBaseUrlAsync(string sunucuAdi)
        {
            string adres = ConfigurationManager.AppSettings[sunucuAdi];
            if (string.IsNullOrWhiteSpace(adres))
                throw new InvalidOperationException("'" + sunucuAdi + "' sunucusu için appSettings içinde adres tanımlı değil.");
            return Task.FromResult(adres);
        }
    }
}
