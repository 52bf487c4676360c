// Stand-in for the protection key runtime (Aladdin.HASP): the licensed feature a session asks for. Without a key no
// feature is looked up, so it holds nothing.
namespace Aladdin.HASP
{
    public struct HaspFeature
    {
        /// <summary>The default feature, present in every licence.</summary>
        public static HaspFeature Default
        {
            get { return new HaspFeature(); }
        }

        public static HaspFeature FromFeature(int feature)
        {
            return new HaspFeature();
        }
    }
}
