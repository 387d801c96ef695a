/*
 * Loads the shipped settings and data files through LoadGameData and checks one known value from
 * each table they fill.
 */
using Xunit;

/// <summary>The shipped settings and data files, read by the classes that read them at start.</summary>
public class DataFilesTests : GameTest
{
    [Fact]
    public void ShippedSettingsAndDataFilesFillTheGamesTables()
    {
        LoadGameData();

        Assert.Equal("127.0.0.1:5055", ProjectConfiguration.Instance.ConfigurationData.ServerAdress);
        // Item 4 in tutorial mode 1 resolves to the shop item named "ball_straight".
        Assert.Equal("ball_straight", ClientItemManager.getShopItem(ClientItemManager.getItem(4, GameModes.TUTORIAL, GameSubMode.MODE1)).itm_name);
        Assert.Equal("Medium", GameParams.oilMaps[0].name);
        Assert.Equal(40f, GameParams.oilMaps[0].lenght);
        // Compared to 3 decimal places, because the value is a float read from a file.
        Assert.Equal(0.2f, GameParams.ballOilMatrix[0].oilToFriction[0].friction[0], 3);
        Assert.Equal("7-10", GameParams.splits[7].name);
        Assert.Equal(4, ClientSideManager.dailyCash[5].difficulty);
        Assert.NotNull(TxtLoader.LoadedDocument);
        Assert.Equal("Straight Ball", TxtLoader.localization["ball_straight"]);
        Assert.Equal(2, OilMapGenerator.getOilMaps().Length);
    }
}
