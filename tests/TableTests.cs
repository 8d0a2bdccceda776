using Xunit;

public class TableTests : GameTest
{
    // J0: DataManager.Init runs every loader over the table files; rows are read back by the
    // indexes the code looks them up with.
    [Fact]
    public void InitLoadsEveryTable()
    {
        DataManager.Init();

        Assert.Equal("체력 물약", (string)DataManager.ItemDB.ITEM_DATA[1001].Name);
        Assert.Equal(ITEM_TYPE.USE_ITEM, DataManager.ItemDB.ITEM_DATA[1001].ItemType);
        Assert.Equal("베기", (string)DataManager.SkillDB.SKILL_DATA[1].Name);
        Assert.Equal(JOB_TYPE.KNIGHT, DataManager.SkillDB.SKILL_DATA[1].JobType);
        Assert.Equal(30, (int)DataManager.MonsterDB.MONSTER_DATA[1].Hp);
        Assert.Equal(59, (int)DataManager.UserLevelDB.USER_LEVEL_DATA[59].Level);
        Assert.Equal(7, DataManager.UserLevelDB.USER_LEVEL_DATA[59].MatchMonster.Count);
    }
}
