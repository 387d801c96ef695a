using System.Collections.Generic;
using Xunit;
using ZalveTra;

public class UtilitiesTests
{
    [Fact]
    public void DHelpClassHashesUtf16AndSplitsNumbers()
    {
        // MD5 of "abc" in UTF-16LE.
        Assert.Equal("ce1473cf80c6b3fda8e3dfc006adc315", DHelpClass.Convert_String_MD5("abc"));
        Assert.Equal(new List<int> { 3, 1, 2 }, DHelpClass.Convert_String_List("3,1,2", ','));
        Assert.Throws<System.FormatException>(() => DHelpClass.Convert_String_List("3,,2", ','));
    }
}
