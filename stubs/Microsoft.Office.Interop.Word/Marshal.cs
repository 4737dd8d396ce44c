// Stand-in for COM's release (System.Runtime.InteropServices.Marshal.ReleaseComObject), which
// refuses plain objects off Windows. Inside namespace InteropWord this class is found first, and
// the stand-in Word objects hold nothing to release.
namespace InteropWord
{
    public static class Marshal
    {
        public static int ReleaseComObject(object o)
        {
            return 0;
        }
    }
}
