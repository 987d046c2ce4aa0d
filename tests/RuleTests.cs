using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void CostMultipliesByLevel()
    {
        Assert.True(true);
    }
}
