using UnityEngine;
using Xunit;

/// <summary>Job 13: oil patterns parsed into the lane's oil map, its texture, the saved oil file and oil to friction.</summary>
public class OilPatternTests : GameTest
{
    public OilPatternTests() => LoadGameData();

    public override void Dispose()
    {
        GameParams.OIL_SELECTED = 1;
        BallSoundManager.currentThrough = null;
        ClientItemManager.customballsshop.Remove(9001);
        base.Dispose();
    }

    [Fact]
    public void SelectedPatternIsDrawnOnTheLaneAndSavedAsCurrentOil()
    {
        var oil = new GameObject("OilMapGenerator").AddComponent<OilMapGenerator>();
        oil.white = new Texture2D(1, 1);
        oil.showOilMapMaterial = new[] { new Material((Shader)null), new Material((Shader)null) };
        GameParams.SetSetting(SettingType.SHOW_OIL_PATTERN, 1);
        GameParams.OIL_SELECTED = 2; // "Short", 32 feet

        oil.reloadAndRedrawOil();

        // The map has 4 cells per foot along the lane; the short pattern ends at 32 feet, the medium one at 40.
        float[,] shortMap = GameParams.oilMaps[1].m_oil_map_oil, mediumMap = GameParams.oilMaps[0].m_oil_map_oil;
        Assert.True(shortMap[19, 31 * 4] > 0);
        Assert.Equal(0f, shortMap[19, 34 * 4]);
        Assert.True(mediumMap[19, 39 * 4] > 0);
        Assert.Equal(0f, mediumMap[0, 40]); // the outermost board stays dry
        Assert.True(mediumMap[19, 40] > mediumMap[2, 40]);

        Assert.True(oil.isDrawen());
        var tex = (Texture2D)oil.showOilMapMaterial[RoadChanger.getCurrentLaneGame()].GetTexture("_OilMap");
        Assert.Same(OilMapGenerator.getOilMaps()[1], tex);
        Assert.NotEqual(Color.white, tex.GetPixel(128, 20)); // oiled head of the lane
        Assert.Equal(Color.white, tex.GetPixel(128, 250)); // dry back end

        // The current oil goes to a file and comes back as the map of the pattern it was saved from.
        oil.saveCurrentOilMap();
        GameParams.oilMaps[1].m_oil_map_oil = new float[GameParams.OIL_MAP_WIDTH, GameParams.OIL_MAP_LENGTH];
        oil.loadCurrentOil();
        Assert.Equal(shortMap, GameParams.oilMaps[1].m_oil_map_oil);
    }

    [Fact]
    public void LaneFrictionFollowsTheOilUnderTheBall()
    {
        GameParams.OIL_SELECTED = 1;
        GameParams.loadOilMap(0);
        ClientItemManager.customballsshop[9001] = new Models.mdl_Shop_Item_Ball { itm_id = 9001, ballType = BallTypes.REGULAR };
        BallSoundManager.currentThrough = new ThroughtData { ballID = 9001, polishing = (Polishing)0 };
        var holder = new GameObject("Inventary");
        holder.SetActive(false);
        var inventary = holder.AddComponent<InventaryData>();
        inventary.gloves = new Glove[0];
        inventary.ballMaxRmp = 300;
        inventary.rpmFactor = 1;
        holder.SetActive(true);
        var ball = new GameObject("Ball");
        ball.AddComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 100); // above the maximum spin
        var sound = ball.AddComponent<BallSoundManager>();
        sound.road_material = new PhysicMaterial();
        var road = new GameObject("Road") { tag = "Road" };

        // Outside board: no oil, the dry end of the regular ball table (RegBalls line 21).
        ball.transform.position = new Vector3(-GameParams.m_road_width / 2, 0.1f, 0);
        sound.OnCollisionStay(new Collision { gameObject = road, contacts = new ContactPoint[1] });
        Assert.Equal(0.2f, sound.road_material.staticFriction, 4);

        // Middle of the lane head: ~59.7 oil units, between the 55 and 60 rows of the table.
        ball.transform.position = new Vector3(0, 0.1f, 0);
        sound.OnCollisionStay(new Collision { gameObject = road, contacts = new ContactPoint[1] });
        Assert.Equal(0.112f + (0.104f - 0.112f) * 4 / 5, sound.road_material.dynamicFriction, 4);
    }
}
