namespace Zenvavan.Service
{
    public static class Util
    {
        public static double FootToMm(double feet)
        {
            return feet * 304.8;
        }
    }
}
