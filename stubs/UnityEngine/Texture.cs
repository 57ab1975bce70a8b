// Stand-in for Unity 4's UnityEngine.Texture, Texture2D and TextureFormat: images without pixels, since nothing is rendered.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        // Nothing is rendered, so a screen read holds no image.
        public byte[] EncodeToPNG()
        {
            return new byte[0];
        }
    }
}
