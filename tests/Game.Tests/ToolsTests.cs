/*
 * Runs two editor menu tools. One writes a driver config, with ids 930 to 932, that the next start
 * reads in place of the shipped one; the other writes a pay config template.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

public class ToolsTests
{
    [Fact]
    public void DriverConfigWrittenByTheEditorToolIsReadInsteadOfTheShippedOne()
    {
        Play.NewPlayer();
        Assert.Equal("小飞", DriverManager.ShareDriverManager().GetDriverAttribute(930).m_driverName);
        Play.Do("menu XmlCreater CreateDefaultDriverConfig");
        List<DriverConfig> list = null;
        Assert.True(FileUtil.loadConfig("DriverConfigList", ref list));
        Assert.Equal(new[] { 930, 931, 932 }, list.ConvertAll(d => d.m_itemId));
        Play.Start();
        Assert.Equal("0", DriverManager.ShareDriverManager().GetDriverAttribute(930).m_driverName);
    }

    [Fact]
    public void DefaultPayConfigToolWritesAPlainTemplateOfThreeItems()
    {
        Play.NewPlayer();
        Play.Do("menu Testing CreateDefaultPayConfig");
        string xml = File.ReadAllText(Path.Combine(Play.Folder, "XML", "tmp_pay_config.xml"));
        // Splitting on the tag gives one more piece than there are tags, so 4 pieces mean 3 items.
        Assert.Equal(3, xml.Split("<PayConfigItem>").Length - 1);
    }
}
