using UnityEngine;

namespace DraleNor
{
    /// <summary>
    /// Рисование кистью по текстуре.
    /// </summary>
    public static class Drawing
    {
        /// <summary>
        /// Stamps a round brush of the given width along the segment from one point to the other, in texture
        /// pixels. With hardness 1 the brush has a hard edge; below 1 its outer part fades into the texture.
        /// </summary>
        public static void PaintLine(int layer, Vector2 from, Vector2 to, float width, Color color, float hardness, Texture2D tex)
        {
            var radius = width / 2;
            var minX = (int)Mathf.Clamp(Mathf.Min(from.x, to.x) - radius, 0, tex.width - 1);
            var maxX = (int)Mathf.Clamp(Mathf.Max(from.x, to.x) + radius, 0, tex.width - 1);
            var minY = (int)Mathf.Clamp(Mathf.Min(from.y, to.y) - radius, 0, tex.height - 1);
            var maxY = (int)Mathf.Clamp(Mathf.Max(from.y, to.y) + radius, 0, tex.height - 1);
            var line = to - from;
            var length2 = line.x * line.x + line.y * line.y;
            for (var y = minY; y <= maxY; y++)
            {
                for (var x = minX; x <= maxX; x++)
                {
                    var p = new Vector2(x, y);
                    var t = length2 > 0 ? Mathf.Clamp01(((p.x - from.x) * line.x + (p.y - from.y) * line.y) / length2) : 0;
                    var distance = Vector2.Distance(p, from + line * t);
                    if (distance > radius)
                    {
                        continue;
                    }
                    var edge = radius * hardness;
                    tex.SetPixel(x, y, distance <= edge ? color : Color.Lerp(color, tex.GetPixel(x, y), (distance - edge) / (radius - edge)));
                }
            }
        }
    }
}
