// Stand-in for Unity 4's UnityEngine.Renderer, MeshRenderer and SkinnedMeshRenderer: each holds its own material, nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material instance;

        // The renderer's own material, made on first use.
        public Material material
        {
            get
            {
                // Unity copies the shared material and names the copy after it. This material
                // starts blank and is named after the object.
                if (instance == null)
                    instance = new Material { name = gameObject.name + " (Instance)" };
                return instance;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
