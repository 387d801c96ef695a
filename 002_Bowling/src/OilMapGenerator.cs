/*
 * Builds and shows lane oil textures. A color table read from the OilToColor XML turns each float
 * oil grid held by GameParams into a 256x256 texture, and those textures are cached in a static
 * array shared by every instance. init must load the table before any texture is generated;
 * getOilMaps, showOilReplay and generateTexture call it lazily while the cache is empty. Oil is
 * displayed by setting _OilMap on two per-lane materials, with the white texture meaning no oil.
 * The selected grid can be saved to and loaded from a binary file in persistent storage; loading
 * replaces the grid in GameParams and regenerates its texture.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class OilMapGenerator : MonoBehaviour
{
    /// <summary>
    /// Width and height in pixels of every generated texture; the oil grid is resampled to this
    /// size.
    /// </summary>
    public static int textureSize = 256;

    public static string oilFileName = "current.oil";

    public Texture2D white;
    public Material[] showOilMapMaterial;
    public Material[] showOilMapMaterialSecond;
    /// <summary>
    /// One texture per GameParams.oilMaps entry, at the same index; null until init runs.
    /// </summary>
    private static Texture2D[] oilMaps = null;

    /// <summary>
    /// One row of the color table: the oil amount at which color c applies.
    /// </summary>
    [System.Serializable]
    public class LayersToColor
    {
        public float layers = 0;
        public Color c;

        /// <summary>
        /// Writes layers with one decimal place and c through Color.ToString; e.g. layers 2 gives
        /// layers = "2.0".
        /// </summary>
        public string toXMLString()
        {
            string result = "<oil layers = \"" + layers.ToString("0.0") + "\" color = \"" + c.ToString() + "\" />";
            return result;
        }
    }
    /// <summary>
    /// Rows in file order. generateTexture needs ascending thresholds, at least two rows, and a
    /// first threshold below any positive oil amount, so that a lower row exists before the matched
    /// one.
    /// </summary>
    private static LayersToColor[] colorLayers = null;
    /// <summary>
    /// Reads each oil element's layers value and its comma-separated r,g,b,a color with the
    /// invariant culture, so "0.5" parses the same in any locale. A missing attribute or fewer than
    /// four color parts throws.
    /// </summary>
    private static LayersToColor[] loadColorToLayerXML()
    {
        TextAsset oilColorToLayerFilePath = Client.Core.Director.Instance.DataObject.OilToColor;
        TextReader textReader = new StringReader(oilColorToLayerFilePath.text);
        var doc = XDocument.Load(textReader);
        var items = doc.Descendants("oil").Select(lv1 => new
        {
            layers = lv1.Attribute("layers").Value,
            color = lv1.Attribute("color").Value
        });

        System.Collections.Generic.List<LayersToColor> layerCL = new System.Collections.Generic.List<LayersToColor>();

        foreach (var item in items)
        {
            LayersToColor l = new LayersToColor();
            l.layers = float.Parse(item.layers, System.Globalization.CultureInfo.InvariantCulture);
            string[] colors = item.color.ToString().Split(',');
            l.c = new Color(float.Parse(colors[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(colors[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(colors[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(colors[3], System.Globalization.CultureInfo.InvariantCulture));

            layerCL.Add(l);
        }

        return layerCL.ToArray();
    }

    /// <summary>
    /// The order matters: generateTextures reads colorLayers.
    /// </summary>
    public static void init()
    {
        colorLayers = loadColorToLayerXML();
        generateTextures();
    }

    public static Texture2D[] getOilMaps()
    {
        if (oilMaps == null)
        {
            init();
        }

        return oilMaps;
    }

    /// <summary>
    /// Oil is shown only when the SHOW_OIL_PATTERN setting equals 1.
    /// </summary>
    public bool isActive()
    {
        int id = GameParams.GetSetting(SettingType.SHOW_OIL_PATTERN);
        bool show = false;
        if (id == 1)
            show = true;
        return show;
    }

    public void reDrawOil()
    {
        if (isActive())
        {
            showOilOnLane(true);
        }
    }

    /// <summary>
    /// True when either lane material holds a real oil texture, meaning one that is neither null
    /// nor the white placeholder.
    /// </summary>
    public bool isDrawen()
    {
        Texture oilMap = showOilMapMaterial[0].GetTexture("_OilMap");
        Texture oilMap2 = showOilMapMaterial[1].GetTexture("_OilMap");
        if (((oilMap != null) && (oilMap != white)) || ((oilMap2 != null) && (oilMap2 != white)))
        {
            return true;
        }
        return false;
    }

    public bool isDrawenSecond()
    {
        Texture oilMap = showOilMapMaterialSecond[0].GetTexture("_OilMap");
        Texture oilMap2 = showOilMapMaterialSecond[1].GetTexture("_OilMap");
        if (((oilMap != null) && (oilMap != white)) || ((oilMap2 != null) && (oilMap2 != white)))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// oil_id is one-based, so 1 selects oilMaps[0]. Both lanes are reset first, so oil appears on
    /// only one lane.
    /// </summary>
    public void showOilReplay(int oil_id, int lane)
    {
        if (oilMaps == null)
        {
            init();
        }
        showOilReplay(oilMaps[oil_id - 1], lane, true);
    }

    /// <summary>
    /// A null tex leaves the lane reset when doReset is true, and untouched otherwise.
    /// </summary>
    public void showOilReplay(Texture2D tex, int lane, bool doReset)
    {
        if (doReset)
        {
            resetOilMapShow();
        }

        if (tex != null)
        {
            showOilMapMaterial[lane].SetTexture("_OilMap", tex);
        }

    }

    public void resetOilMapShow()
    {
        showOilMapMaterial[0].SetTexture("_OilMap", white);
        showOilMapMaterial[1].SetTexture("_OilMap", white);
    }

    public void showOilReplaySecond(Texture2D tex, int lane, bool doReset)
    {
        if (doReset)
        {
            resetOilMapShowSecond();
        }

        if (tex != null)
        {
            showOilMapMaterialSecond[lane].SetTexture("_OilMap", tex);
        }

    }

    public void resetOilMapShowSecond()
    {
        showOilMapMaterialSecond[0].SetTexture("_OilMap", white);
        showOilMapMaterialSecond[1].SetTexture("_OilMap", white);
    }

    public void showOilOnLane(bool show)
    {
        if (show)
        {
            showOilReplay(GameParams.OIL_SELECTED, RoadChanger.getCurrentLaneGame());
        }
        else
        {
            resetOilMapShow();
        }
    }

    /// <summary>
    /// Overwrites the file on each call, using the layout built by oilMapToByteArray.
    /// </summary>
    public void saveCurrentOilMap()
    {

        byte[] oilMap = oilMapToByteArray(GameParams.OIL_SELECTED - 1);

        string filePath = Application.persistentDataPath + "/" + oilFileName;

        File.WriteAllBytes(filePath, oilMap);
    }

    /// <summary>
    /// The target map index comes from the file header, not from the current selection. A missing
    /// file does nothing.
    /// </summary>
    public void loadCurrentOil()
    {
        string filePath = Application.persistentDataPath + "/" + oilFileName;
        if (File.Exists(filePath))
        {
            byte[] oilMap = File.ReadAllBytes(filePath);
            float[,] loadedOilMap = new float[GameParams.OIL_MAP_WIDTH, GameParams.OIL_MAP_LENGTH];
            int loadedId = oilFromByteArray(oilMap, loadedOilMap);
            GameParams.oilMaps[loadedId].m_oil_map_oil = loadedOilMap;
            reloadOilMap(loadedId);
        }
    }

    /// <summary>
    /// 12 header bytes plus four per cell; e.g. a 10 by 100 grid gives 4012.
    /// </summary>
    public static int getOilSize()
    {
        return (4 * GameParams.OIL_MAP_LENGTH * GameParams.OIL_MAP_WIDTH + 12);
    }

    /// <summary>
    /// Header: three 4-byte ints in the platform's byte order (version, total size, map index),
    /// followed by the cells as floats with length outermost and width innermost, matching
    /// oilMapToByteArray. Returns the stored index. Data shorter than getOilSize makes Array.Copy
    /// throw.
    /// </summary>
    public int oilFromByteArray(byte[] data, float[,] m_oil_map)
    {
        int offset = 12;
        byte[] version_bytes = new byte[4];
        byte[] size_bytes = new byte[4];
        byte[] id_bytes = new byte[4];

        System.Array.Copy(data, 0, version_bytes, 0, 4);
        System.Array.Copy(data, 4, size_bytes, 0, 4);
        System.Array.Copy(data, 8, id_bytes, 0, 4);

        int version = System.BitConverter.ToInt32(version_bytes, 0);
        int size = System.BitConverter.ToInt32(size_bytes, 0);
        int id = System.BitConverter.ToInt32(id_bytes, 0);

        byte[] oil_bytes = new byte[4];
        for (int i = 0; i < GameParams.OIL_MAP_LENGTH; i++)
        {
            for (int j = 0; j < GameParams.OIL_MAP_WIDTH; j++)
            {
                System.Array.Copy(data, offset, oil_bytes, 0, 4);
                float v = System.BitConverter.ToSingle(oil_bytes, 0);
                // The grid is indexed [width, length].
                m_oil_map[j, i] = v;

                offset += 4;
            }
        }
        return id;
    }

    /// <summary>
    /// Reloads the selected grid into GameParams first, so that the rebuilt texture uses the fresh
    /// values.
    /// </summary>
    public void reloadAndRedrawOil()
    {
        GameParams.loadOilMap(GameParams.OIL_SELECTED - 1);
        reloadCurrentOilMap();
    }

    /// <summary>
    /// id is the zero-based map index and is stored as is, so loadCurrentOil restores the grid to
    /// the same slot.
    /// </summary>
    public byte[] oilMapToByteArray(int id)
    {
        int version = 1;
        int rid = id;
        int oil_size = 4 * GameParams.OIL_MAP_LENGTH * GameParams.OIL_MAP_WIDTH;
        int offset = 12;
        byte[] byteArray = new byte[oil_size + offset];

        float[,] map = GameParams.oilMaps[id].m_oil_map_oil;

        byte[] version_bytes = System.BitConverter.GetBytes(version);
        byte[] size_bytes = System.BitConverter.GetBytes(oil_size + offset);
        byte[] id_bytes = System.BitConverter.GetBytes(rid);

        System.Array.Copy(version_bytes, 0, byteArray, 0, 4);
        System.Array.Copy(size_bytes, 0, byteArray, 4, 4);
        System.Array.Copy(id_bytes, 0, byteArray, 8, 4);

        for (int i = 0; i < GameParams.OIL_MAP_LENGTH; i++)
        {
            for (int j = 0; j < GameParams.OIL_MAP_WIDTH; j++)
            {
                float v = map[j, i];
                byte[] oil_bytes = System.BitConverter.GetBytes(v);
                System.Array.Copy(oil_bytes, 0, byteArray, offset, 4);
                offset += 4;
            }
        }

        return byteArray;
    }

    public void reloadCurrentOilMap()
    {
        reloadOilMap(GameParams.OIL_SELECTED - 1);
    }

    /// <summary>
    /// The old texture is destroyed first because replacing the reference does not free it. If the
    /// cache is not built yet, only the redraw runs, and the next getOilMaps builds every texture
    /// from GameParams.
    /// </summary>
    public void reloadOilMap(int i)
    {
        if (oilMaps != null)
        {
            if (oilMaps[i] != null)
            {
                Destroy(oilMaps[i]);
            }

            generateTexture(i, ref oilMaps[i]);
        }
        reDrawOil();
    }

    public static void generateTextures()
    {
        // oilMaps is assigned before the loop, so generateTexture's lazy init check sees it as
        // non-null and does not recurse.
        oilMaps = new Texture2D[GameParams.oilMaps.Length];

        for (int i = 0; i < oilMaps.Length; i++)
        {
            if (oilMaps[i] == null)
            {
                generateTexture(i, ref oilMaps[i]);
            }
        }
    }


    public static void generateTexture(int oilNum, ref Texture2D tex)
    {
        float[,] m_oil_map = GameParams.oilMaps[oilNum].m_oil_map_oil;
        generateTexture(m_oil_map, ref tex);
    }

    /// <summary>
    /// Picks the nearest grid cell for each pixel. The ratio (cells-1)/(textureSize-1) maps pixel 0
    /// to the first cell and pixel 255 to the last; e.g. a grid 39 cells wide gives about 0.149, so
    /// x 128 becomes 19.07 and rounds to cell 19.
    /// </summary>
    public static void generateTexture(float[,] m_oil_map, ref Texture2D tex)
    {
        if (oilMaps == null)
        {
            init();
        }

        // A new RGB24 texture with mipmaps, clamped at the edges and filtered bilinearly; any
        // earlier texture passed in is simply replaced.
        tex = new Texture2D(textureSize, textureSize, TextureFormat.RGB24, true);
        tex.name = "##OilTexture";
        tex.wrapMode = TextureWrapMode.Clamp;
        tex.filterMode = FilterMode.Bilinear;

        float xRatio = (float)(GameParams.OIL_MAP_WIDTH - 1) / (textureSize - 1);
        float zRatio = (float)(GameParams.OIL_MAP_LENGTH - 1) / (textureSize - 1);
        float maxValue = 0.0f;
        for (int i = 0; i < GameParams.OIL_MAP_WIDTH; i++)
        {
            for (int j = 0; j < GameParams.OIL_MAP_LENGTH; j++)
            {
                if (m_oil_map[i, j] > maxValue)
                {
                    maxValue = m_oil_map[i, j];
                }
            }
        }

        for (int x = 0; x < textureSize; x++)
        {
            for (int z = 0; z < textureSize; z++)
            {
                float nX = x;
                nX *= xRatio;
                float nZ = z;
                nZ *= zRatio;

                int rX = Mathf.RoundToInt(nX);
                int rZ = Mathf.RoundToInt(nZ);
                if (rX >= GameParams.OIL_MAP_WIDTH)
                {
                    rX = GameParams.OIL_MAP_WIDTH - 1;
                }
                if (rZ >= GameParams.OIL_MAP_LENGTH)
                {
                    rZ = GameParams.OIL_MAP_LENGTH - 1;
                }
                // Mirrors the width axis, so texture x 0 reads the grid's last width column.
                rX = GameParams.OIL_MAP_WIDTH - 1 - rX;

                Color pixelColor = Color.white;
                float value = m_oil_map[rX, rZ];
                int j = 0;
                // Zero or negative oil stays white. Otherwise the loop finds the first row whose
                // threshold reaches the value, and the color is blended linearly from the row
                // before it. E.g. rows at 0, 1 and 2 with value 1.5 give j 2 and a mix halfway
                // from row 1 to row 2. A value above the top threshold clamps j to the last row,
                // so the blend factor goes past 1.
                if (value > 0)
                {
                    j = 0;
                    for (; j < colorLayers.Length; j++)
                    {
                        if (colorLayers[j].layers >= value)
                        {
                            break;
                        }
                    }
                    j = Mathf.Clamp(j, 0, colorLayers.Length - 1);

                    pixelColor = (colorLayers[j - 1].c + (colorLayers[j].c - colorLayers[j - 1].c) * ((value - colorLayers[j - 1].layers) / (colorLayers[j].layers - colorLayers[j - 1].layers)));
                    pixelColor.a = 1;

                }
                tex.SetPixel(x, z, pixelColor);
            }
        }

        // Uploads the pixels set above to the GPU; until Apply runs, the rendered texture does not
        // change.
        tex.Apply();
    }


}
