// Part of the Aspose.Email stand-in. The replacement has no licensing of its own: SetLicense
// reads no key and unlocks nothing.
using System.IO;

namespace Aspose.Email
{
    public class License
    {
        public void SetLicense(Stream stream)
        {
        }
    }
}
