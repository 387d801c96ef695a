/*
 * Reads every pixel into an array before calling Resize, because Resize leaves the texture's
 * contents undefined; it then writes each scaled pixel and uploads the result with Apply.
 */
using UnityEngine;

/// <summary>
/// Resizes a texture in place.
/// </summary>
public static class TextureScale
{
    /// <summary>
    /// Each new pixel is the bilinear blend of the four source pixels around its position.
    /// </summary>
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        int width = tex.width;
        int height = tex.height;
        Color[] source = new Color[width * height];
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
                source[y * width + x] = tex.GetPixel(x, y);

        tex.Resize(newWidth, newHeight);
        // Maps the first and last new columns onto the first and last old ones: scaling width 5 to
        // 9 gives a ratio of 4 / 8 = 0.5, so new x 8 reads old x 4. A target one pixel wide
        // samples only column 0.
        float ratioX = newWidth > 1 ? (width - 1) / (float)(newWidth - 1) : 0f;
        float ratioY = newHeight > 1 ? (height - 1) / (float)(newHeight - 1) : 0f;
        for (int y = 0; y < newHeight; y++)
        {
            float sy = y * ratioY;
            int y0 = (int)sy;
            int y1 = Mathf.Min(y0 + 1, height - 1);
            for (int x = 0; x < newWidth; x++)
            {
                float sx = x * ratioX;
                int x0 = (int)sx;
                int x1 = Mathf.Min(x0 + 1, width - 1);
                Color bottom = Color.Lerp(source[y0 * width + x0], source[y0 * width + x1], sx - x0);
                Color top = Color.Lerp(source[y1 * width + x0], source[y1 * width + x1], sx - x0);
                tex.SetPixel(x, y, Color.Lerp(bottom, top, sy - y0));
            }
        }
        tex.Apply();
    }
}
