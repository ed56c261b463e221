// Stand-in for a licensing library (not served) that ALWAYS REFUSES. It makes no key and checks
// none: the two-argument interface yields the unpaid trial licence (IsDemo, no features), the
// three-argument one yields no licence, and every activation is refused.
using System.Collections.Generic;

namespace TreeksLicensingLibrary2.EasyIntegration
{
    public class License
    {
        internal License()
        {
        }

        public bool IsDemo { get; } = true;

        public List<string> AllowedFeatures { get; } = new List<string>();
    }

    public class TLLInterface
    {
        public TLLInterface(string publicKey, string productKey)
        {
            this.MyLicense = new License();
        }

        public TLLInterface(string publicKey, string productKey, bool checkOnline)
        {
        }

        /// <summary>The licence in force, or null when there is none.</summary>
        public License MyLicense { get; private set; }

        /// <summary>Asks for a licence for the key; always refused, with the reason.</summary>
        public bool ActivateOnline(string licenseKey, out string message)
        {
            message = "The licence server refused the key.";
            return false;
        }
    }
}
