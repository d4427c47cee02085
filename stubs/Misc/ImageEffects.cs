// Stand-in for Unity Standard Assets' ImageEffects: only the namespace, which src names in a using directive.
namespace UnityStandardAssets.ImageEffects
{
    /// <summary>Placeholder so the namespace exists; no image effect is used.</summary>
    public static class ImageEffectsPlaceholder
    {
    }
}
