using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The material that draws an image in grey.
/// </summary>
public static class GrayImage
{
    static Material gray;

    public static Material GetGray(Graphic image)
    {
        if (gray == null)
        {
            gray = new Material(image.material);
            gray.shader = Shader.Find("UI/Gray");
        }
        return gray;
    }
}
