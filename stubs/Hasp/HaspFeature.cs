// Stand-in for the protection key runtime (Aladdin.HASP): the licensed feature a session asks for.
namespace Aladdin.HASP
{
    public struct HaspFeature
    {
        private HaspFeature(int feature)
        {
            Feature = feature;
        }

        public int Feature { get; private set; }

        /// <summary>The default feature, present in every licence.</summary>
        public static HaspFeature Default
        {
            get { return new HaspFeature(0); }
        }

        public static HaspFeature FromFeature(int feature)
        {
            return new HaspFeature(feature);
        }
    }
}
