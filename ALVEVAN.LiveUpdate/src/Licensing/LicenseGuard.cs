/*
 * Stand-in for the obfuscator's string decoder. It decodes nothing: the key it returns is made
 * from n alone ("s" + n), and the resources looked up under such keys are blank placeholders.
 */
namespace Licensing
{
    internal static class LicenseGuard
    {
        internal static string DecodeStringAt(int n)
        {
            return "s" + n;
        }
    }
}
