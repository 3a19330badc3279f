using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shared grey material of UI images.
/// </summary>
public static class GrayImage
{
    private static Material gray;

    public static Material GetGray(Image img = null)
    {
        if (gray == null)
        {
            gray = new Material(Resources.Load<Shader>("GreyShader"));
        }
        return gray;
    }
}
