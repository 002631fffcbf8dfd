/*
 * Checks GameDataManager persistence. Values set through its static properties are written to the
 * save folder and read back when Game.Start reopens that folder. A truncated Setting file gives
 * defaults plus an error log. Bag item info is looked up by name.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void SettingsAreReadBackOnTheNextStart()
    {
        Game.Start();
        GameDataManager.IsSoundOn = false;
        GameDataManager.IsShakeOn = false;
        GameDataManager.Language = 1;
        GameDataManager.LevelNow = 3;
        // Writing 2 after 3 still reads back 3, so saved progress only rises.
        GameDataManager.LevelNow = 2;
        GameDataManager.GetAllAnswer = true;
        GameDataManager.RemoveAd = true;
        GameDataManager.IsAppraise = true;
        Game.Start(Save: Application.persistentDataPath);
        Assert.False(GameDataManager.IsSoundOn || GameDataManager.IsShakeOn);
        Assert.Equal(1, GameDataManager.Language);
        Assert.Equal(3, GameDataManager.LevelNow);
        Assert.True(GameDataManager.GetAllAnswer && GameDataManager.RemoveAd && GameDataManager.IsAppraise);
    }

    [Fact]
    public void BrokenSettingsStartFreshAndLogTheError()
    {
        string save = Directory.CreateTempSubdirectory().FullName;
        // JSON cut off in the middle of an array makes the load fail.
        File.WriteAllText(save + "/Setting", "{\"keys\":[\"LevelNow\"");
        List<string> logs = Game.Logs();
        Game.Start(Save: save);
        Assert.Contains(logs, l => l.StartsWith("设置存档损坏！"));
        Assert.Equal(0, GameDataManager.LevelNow);
        Assert.True(GameDataManager.IsSoundOn);
    }

    [Fact]
    public void BagInfoComesFromTheBagItemsData()
    {
        Game.Start();
        ItemInfo answer = GameDataManager.GetBagInfo("Answer");
        Assert.Equal(ItemType.Tip, answer.m_ItemType);
        Assert.Equal("item_answer", answer.m_Sprite.name);
        Assert.Equal("item_answer_big", answer.m_BigSprite.name);
        // An item with no big sprite gives a null m_BigSprite; an unknown name gives null and
        // exactly one log line.
        Assert.Null(GameDataManager.GetBagInfo("Pencil").m_BigSprite);
        List<string> logs = Game.Logs();
        Assert.Null(GameDataManager.GetBagInfo("Ruler"));
        Assert.Equal(new[] { "没有道具:Ruler的信息" }, logs);
    }
}
