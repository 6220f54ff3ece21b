// Stand-in for Xceed.Zip.Licenser (the Xceed library is not served). The stand-in has no licence
// of its own: the key is kept and not checked.
namespace Xceed.Zip
{
    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }
}
