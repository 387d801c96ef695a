/*
 * Tests the client's helper code, one piece per test. The pieces are string hashing and number
 * splitting, the Director's scheduler and timer, and the saved project configuration. They also
 * include XML settings files, number and price formatting, saved subscriptions and curve data, the
 * logger's level filter, and FastSerialize round trips. Tests that change static state put it back
 * or clear it at the end, so later tests start fresh; examples are the ProjectConfiguration
 * instance and the common logging level.
 */
using System.Collections.Generic;
using System.IO;
using Client.Core;
using UnityEngine;
using Xunit;
using ZalveTra;

public class UtilitiesTests : GameTest
{
    [Fact]
    public void DHelpClassHashesUtf16AndSplitsNumbers()
    {
        // MD5 of "abc" in UTF-16LE.
        Assert.Equal("ce1473cf80c6b3fda8e3dfc006adc315", DHelpClass.Convert_String_MD5("abc"));
        // The numbers keep their order; nothing is sorted.
        Assert.Equal(new List<int> { 3, 1, 2 }, DHelpClass.Convert_String_List("3,1,2", ','));
        // An empty field between two commas is not skipped: the whole call throws.
        Assert.Throws<System.FormatException>(() => DHelpClass.Convert_String_List("3,,2", ','));
        // MD5Generator hashes UTF-8.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Generator.GetMD5("abc"));
    }

    [Fact]
    public void DirectorSchedulerRunsOnceAndRepeatedActionsAsFramesPass()
    {
        var scheduler = Director.Instance.GlobalScheduler;
        int once = 0, repeated = 0, failing = 0;
        // The actions are kept in variables because Unschedule below must be given the same
        // delegate instance.
        System.Action onceAction = () => once++;
        System.Action repeatedAction = () => repeated++;
        scheduler.Schedule(onceAction, 0.5f);
        scheduler.ScheduleUpdate(repeatedAction, 0.25f);
        scheduler.Schedule(() => { failing++; throw new System.InvalidOperationException("boom"); }, 0.1f);

        // In 61 frames the 0.5 s action runs once. The 0.25 s repeat runs at 0.25, 0.5, 0.75 and
        // 1.0 s, four times.
        PlayerHost.Frames(61); // a little over one second at 60 frames a second

        Assert.Equal(1, once);
        Assert.Equal(4, repeated);
        Assert.Equal(1, failing); // the throwing action is logged and dropped
        scheduler.Unschedule(repeatedAction);
        PlayerHost.Frames(30);
        // Thirty more frames, half a second, would have added two runs, yet the count stays at 4.
        Assert.Equal(4, repeated);
    }

    [Fact]
    public void ProjectConfigurationPrefersTheSavedCopyOverTheResource()
    {
        // Clearing the cached instance makes the next Instance access load the configuration
        // again.
        SetStatic(typeof(ProjectConfiguration), "_instance", null);
        Assert.Equal("127.0.0.1:5055", ProjectConfiguration.Instance.ConfigurationData.ServerAdress);
        Assert.True(ProjectConfiguration.Instance.ConfigurationData.CopyLocalBundles);

        ProjectConfiguration.Instance.ConfigurationData.ServerAdress = "127.0.0.1:6000";
        // SaveConfig writes the saved copy, which the next load prefers over the resource.
        ProjectConfiguration.Instance.SaveConfig();
        SetStatic(typeof(ProjectConfiguration), "_instance", null);
        Assert.Equal("127.0.0.1:6000", ProjectConfiguration.Instance.ConfigurationData.ServerAdress);

        // Overwrites the saved copy with the resource's values, so the next load gives 5055 again.
        ProjectConfiguration.Instance.ResaveLocalConfigFromResources();
        SetStatic(typeof(ProjectConfiguration), "_instance", null);
        Assert.Equal("127.0.0.1:5055", ProjectConfiguration.Instance.ConfigurationData.ServerAdress);
        SetStatic(typeof(ProjectConfiguration), "_instance", null);
    }

    [Fact]
    public void XmlManagerRewritesAnExistingFileAndRefusesMissingOrDoctypeFiles()
    {
        string path = Path.Combine(DataFolder, "settings.xml");
        // The file has to exist first: saving to the missing none.xml returns false.
        File.WriteAllText(path, "<settings><old>1</old></settings>");

        Assert.True(XMLManager.SaveDataToXML(path, new Dictionary<string, object> { { "volume", 7 }, { "name", "lane" } }));
        var read = XMLManager.LoadXMLData(path);
        // Values come back as strings (7 reads as "7"). The old element is gone, so saving
        // rewrites the whole file.
        Assert.Equal(new Dictionary<string, object> { { "volume", "7" }, { "name", "lane" } }, read);

        Assert.False(XMLManager.SaveDataToXML(Path.Combine(DataFolder, "none.xml"), read));
        // A document type declaring an entity makes loading throw XmlException rather than expand
        // the entity.
        File.WriteAllText(path, "<!DOCTYPE settings [<!ENTITY e \"x\">]><settings><a>&e;</a></settings>");
        Assert.Throws<System.Xml.XmlException>(() => XMLManager.LoadXMLData(path));
    }

    [Fact]
    public void UguiHelperFormatsCountsAndPrices()
    {
        LoadGameData();

        // 12345678 shows as "12 M", with the remainder dropped. 1500000 keeps one decimal as "1.5
        // M".
        Assert.Equal("12 M", UGUIHelper.KiloFormat(12345678));
        Assert.Equal("1.5 M", UGUIHelper.KiloFormat(1500000));
        Assert.Equal("250 K", UGUIHelper.KiloFormat(250000));
        Assert.Equal("12 K", UGUIHelper.KiloFormat(12345));
        // 9999 is printed in full, so the K form does not start at 1000.
        Assert.Equal("9999", UGUIHelper.KiloFormat(9999));
        Assert.Equal("250K", UGUIHelper.KiloFormatWithoutSpace(250000));
        Assert.Equal("5 Days", UGUIHelper.CardFormat(5));
        Assert.Equal("1 Day", UGUIHelper.CardFormat(1));

        bool chips = true, coins = true;
        string price = null;
        UGUIHelper.ParsePrice(ref chips, ref coins, ref price, new Models.mdl_Shop_Item { cost_type = Common.COST_TYPE.CT_FREE });
        Assert.Equal("Free", price);
        // Chips and coins both start true, so coins reading false shows that ParsePrice writes
        // both flags. The 25000 price is formatted as "25 K", as KiloFormat does.
        UGUIHelper.ParsePrice(ref chips, ref coins, ref price, new Models.mdl_Shop_Item { cost_type = Common.COST_TYPE.CT_GAME1, cost_count_g1 = 25000 });
        Assert.True(chips);
        Assert.False(coins);
        Assert.Equal("25 K", price);
    }

    [Fact]
    public void SubscriptionAndCurveDataSurviveTheirStoredForms()
    {
        var start = new System.DateTime(2020, 5, 1, 10, 0, 0, System.DateTimeKind.Utc);
        new Subscription { type = OfferType.Subscription, actionType = ServiceType.CombinedGold, countLeft = 30, start = start }.saveState("sub0");
        var loaded = new Subscription();
        loaded.loadState("sub0");
        Assert.Equal(OfferType.Subscription, loaded.type);
        Assert.Equal(30, loaded.countLeft);
        Assert.Equal(start, loaded.start);
        // Loading a key that was never saved throws FormatException instead of leaving defaults.
        Assert.Throws<System.FormatException>(() => new Subscription().loadState("never_saved"));

        var curve = new CurveData { ballId = 7, styleId = (SpinType)2, velocity = new Vector3(1.5f, -2f, 30.25f), pocketPoint = new Vector3(0.1f, 0, 18f) };
        // The serialized form is fed straight back; the vectors must match, including their
        // negative and fractional parts.
        var back = CurveData.deserialize(curve.serialize());
        Assert.Equal(7, back.ballId);
        Assert.Equal(curve.velocity, back.velocity);
        Assert.Equal(curve.pocketPoint, back.pocketPoint);
    }

    [Fact]
    public void LoggerDropsMessagesBelowItsLevel()
    {
        // Each line carries this test's class name as "[UtilitiesTests]". Warning and above pass,
        // with no stack traces.
        var log = Logger.CreateLocalLogger(this, Logger.LoggingLevel.Warning, Logger.StackTraceLevel.None);
        string[] lines;
        try
        {
            lines = Logged(() =>
            {
                log.LogInfo("info {0}", 1);
                log.LogWarning("warn {0}", 2);
                // The common cap applies to this logger too: from here only errors pass.
                Logger.SetCommonMaxLoggingLevel(Logger.LoggingLevel.Error);
                log.LogWarning("warn again");
                log.LogError("error {0}", 3);
            });
        }
        finally { Logger.SetCommonMaxLoggingLevel(Logger.LoggingLevel.All); }
        string text = string.Join("\n", lines);
        Assert.DoesNotContain("info 1", text);
        Assert.Contains("[UtilitiesTests] warn 2", text);
        Assert.DoesNotContain("warn again", text);
        Assert.Contains("[UtilitiesTests] error 3", text);
        Assert.DoesNotContain(" at ", text);
    }

    [Fact]
    public void TickTimerGivesItsTimeOncePerStartAndOnlyWhenStopped()
    {
        var timer = Director.Instance.SimpleTimer;
        string id = TickTimer.GetIdentifierForType(TickTimer.TimerType.AppLoading);
        timer.StartTimer(id);
        Assert.Equal(-1, timer.GetTime(id)); // still running
        timer.PauseTimer(id);
        timer.ResumeTimer(id);
        timer.StopTimer(id);
        // Pausing and resuming do not stop the time from being reported once stopped. A second
        // read gives -1 because each start yields its time once.
        Assert.InRange(timer.GetTime(id), 0, 1000);
        Assert.Equal(-1, timer.GetTime(id)); // already collected
        Assert.Equal(-1, timer.GetTime("unknown"));
    }
    [Fact]
    public void ModelWithNestedListsAndDictionaryComesBackFromStringAndBytes()
    {
        var data = new Models.Mdl_STurnament_Data { id = 7, g_id = System.Guid.NewGuid(), all_bet = 400 };
        data.turnament_player.AddRange(new[] { 11, 12, 13 });
        data.turnament_name[1] = "Spring cup";
        data.turnament_room[101] = new Models.mdl_ST_Room(1, 5, 1, 1, data.g_id);
        data.turnament_room[101].players.AddRange(new[] { 11, 13 });
        data.turnament_room[102] = new Models.mdl_ST_Room();

        // The test uses two paths: the string form of FastSerialize, and the bytes from the
        // model's own Serialize. Both must decode to the same data.
        string text = FSerialize.FastSerialize.SerializeToStr(data);
        var fromText = FSerialize.FastSerialize.DeserializeFomStr<Models.Mdl_STurnament_Data>(text);
        var fromBytes = FSerialize.FastSerialize.DeSerialize<Models.Mdl_STurnament_Data>(data.Serialize());

        foreach (Models.Mdl_STurnament_Data back in new[] { fromText, fromBytes })
        {
            // Re-encoding each copy must give the same text, which checks every field at once.
            Assert.Equal(text, FSerialize.FastSerialize.SerializeToStr(back));
            Assert.Equal(new List<int> { 11, 13 }, back.turnament_room[101].players);
            // Room 101 was built with constructor arguments that make it a final room, and the
            // flag survives both paths.
            Assert.True(back.turnament_room[101].isFinalRoom);
            // Room 102, made with the default constructor, comes back with an empty player list.
            Assert.Empty(back.turnament_room[102].players);
            Assert.Equal("Spring cup", back.turnament_name[1]);
        }
    }
}
