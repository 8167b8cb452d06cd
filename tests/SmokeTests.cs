using Xunit;
using ZendaRa.StrategyGameKit;

public class SmokeTests : SceneTest
{
    [Fact]
    public void FrameworkStartLoadsTheData()
    {
        BattleScene.Create(DataPath);
        Assert.Equal(5, StrategyGameData.Instance.characterDataConfig.characterDataModelDictionary.Count);
    }
}
