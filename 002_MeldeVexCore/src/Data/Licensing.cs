/*
 * Checks a license key by rebuilding every candidate key and comparing. Each candidate is the
 * lowercase hex SHA-1 of an ASCII text made from the product, the major version, a three-digit
 * license number and a one-digit module level. Permanent keys add a four-digit probe count,
 * expiring keys add a ddMMyy date, and test keys add nothing. The kinds are tried in that order,
 * and the first match fills the out values.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace MeldeVex.Core.Data
{
    public class Licensing
    {
        /// <summary>
        /// Returns true on the first match. On false, every out value keeps its sentinel: -1, or
        /// DateTime.MinValue for expires. The string comparison is ordinal and case-sensitive, so
        /// an upper-case hex key never matches. version must not be null.
        /// </summary>
        public bool ValidateLicenseKey(string key, string product, System.Version version, out int licenseNo, out int moduleLevel, out DateTime expires, out int probes)
        {
            licenseNo = -1;
            moduleLevel = -1;
            expires = DateTime.MinValue;
            probes = -1;

            if (key == null || key.Length == 0) return false;

            ASCIIEncoding encoder = new ASCIIEncoding();
            SHA1 hasher = new SHA1CryptoServiceProvider();
            
            // PERMANENT licenses
            for (int lic = 999; lic > 0; lic--)
            { 
                // With this reset and the one at the loop end, lic takes 0 first and then 998 down
                // to 1. That gives 999 license numbers, but 999 itself is never tried.
                if (lic == 999) lic = 0;

                // Probe counts are the 100 multiples of 10 from 10 to 1000. The worst case for
                // permanent keys is therefore 999 × 100 × 10 hashes.
                for (int probeNo = 10; probeNo <= 1000; probeNo += 10)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        // Example: product "X", major version 2, license 5, module 3 and 40 probes
                        // give the text "XV2L005M3P0040".
                        string text = string.Format("{0}V{1}L{2:D3}M{3:D1}P{4:D4}", product, version.Major, lic, i, probeNo);
                        byte[] bytes = hasher.ComputeHash(encoder.GetBytes(text));
                        StringBuilder sb = new StringBuilder();
                        foreach (byte b in bytes) sb.Append(b.ToString("x2"));

                        if (key == sb.ToString())
                        {
                            licenseNo = lic;
                            moduleLevel = i;
                            expires = DateTime.MaxValue;
                            probes = probeNo;
                            return true;
                        }
                    }
                }

                if (lic == 0) lic = 999;
            }

            // EXPIRING licenses
            for (int lic = 999; lic > 0; lic--)
            {
                if (lic == 999) lic = 0;

                for (int i = 0; i < 10; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        // An expiring key matches only while its encoded date lies from today to
                        // 39 days ahead. Once today passes that date, or if the date is further
                        // out, no candidate equals the key and the check falls through to test
                        // keys.
                        DateTime expires_ = DateTime.Today + new TimeSpan(j, 0, 0, 0);
                        string nextMonth = expires_.ToString(@"ddMMyy");
                        string text = string.Format("{0}V{1}L{2:D3}M{3:D1}E{4}", product, version.Major, lic, i, nextMonth);
                        byte[] bytes = hasher.ComputeHash(encoder.GetBytes(text));
                        StringBuilder sb = new StringBuilder();
                        foreach (byte b in bytes) sb.Append(b.ToString("x2"));

                        if (key == sb.ToString())
                        {
                            licenseNo = lic;
                            moduleLevel = i;
                            expires = expires_;
                            probes = 0;
                            return true;
                        }
                    }
                }

                if (lic == 0) lic = 999;
            }

            // TEST licenses
            for (int lic = 999; lic > 0; lic--)
            {
                if (lic == 999) lic = 0;

                for (int i = 0; i < 10; i++)
                {
                    // Test keys carry no suffix and report 0 probes, but like permanent keys they
                    // report no expiry.
                    string text = string.Format("{0}V{1}L{2:D3}M{3:D1}", product, version.Major, lic, i);                    
                    byte[] bytes = hasher.ComputeHash(encoder.GetBytes(text));
                    StringBuilder sb = new StringBuilder();
                    foreach (byte b in bytes) sb.Append(b.ToString("x2"));

                    if (key == sb.ToString())
                    {
                        licenseNo = lic;
                        moduleLevel = i;
                        expires = DateTime.MaxValue;
                        probes = 0;
                        return true;
                    }
                }

                if (lic == 0) lic = 999;

            }
            return false;
        }
    }
}
