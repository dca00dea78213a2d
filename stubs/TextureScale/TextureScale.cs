// Replacement for the community TextureScale helper, written from its callers (WebToAscii,
// Data_infoTerminal): Point resizes a Texture2D's real pixels by nearest point sampling.
using UnityEngine;

public class TextureScale
{
	// Resizes tex to newWidth x newHeight in place; each new pixel takes the source pixel under it.
	public static void Point(Texture2D tex, int newWidth, int newHeight)
	{
		int width = tex.width;
		int height = tex.height;
		Color[] source = tex.GetPixels();
		Color[] result = new Color[newWidth * newHeight];
		float ratioX = (float)width / newWidth;
		float ratioY = (float)height / newHeight;
		for (int y = 0; y < newHeight; y++)
		{
			int sourceY = Mathf.Min((int)(y * ratioY), height - 1);
			for (int x = 0; x < newWidth; x++)
			{
				int sourceX = Mathf.Min((int)(x * ratioX), width - 1);
				result[y * newWidth + x] = source[sourceY * width + sourceX];
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(result);
		tex.Apply();
	}
}
