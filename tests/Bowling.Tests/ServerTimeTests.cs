using System;
using Xunit;

/// <summary>Job 33: the server time asked for once the config is in, and the client clock corrected by it.</summary>
public class ServerTimeTests : ClientGameTest
{
    [Fact]
    public void ServerTimeIsAskedAfterConfigAndCorrectsClientClock()
    {
        var serverNow = DateTime.UtcNow.AddHours(-1);
        int received = 0;
        SystemManager.receiveServerDT += () => received++;
        StartServer();
        Server.Answer((byte)OperationCode.SYSTEM, req => Reply((byte)OperationCode.SYSTEM, (1, SYSTEM.DATETIME), (2, serverNow.ToBinary())));
        AnswerConfig(SignInConfig);
        StartGame(0);

        Assert.True(RunUntil(() => received > 0, ConnectFrames));
        Assert.Equal(SYSTEM.DATETIME, Sent((byte)OperationCode.SYSTEM)[0].Parameters[1]);
        Assert.True(Managers.ConfigManager.IsAllConfigParseDone);
        Assert.Equal(serverNow, SystemManager.GetServerTime());
        // The client's clock runs an hour ahead of the server's; the corrected time follows the server.
        Assert.InRange((SystemManager.GetClientCorrectedTime() - serverNow).TotalSeconds, 0, 5);
    }
}
