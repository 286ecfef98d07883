using System.Linq;
using UnityEngine;
using Xunit;

public class SwingAndScoreTests : Play
{
    [Fact]
    public void ReturnedBallsDamageTheMachine()
    {
        Click("Play");
        HitMachine();
        Assert.Equal(75, Get<HealthBarController>("HealthBar").percentage);
        HitMachine();
        Assert.Equal(50, Get<HealthBarController>("HealthBar").percentage);
    }
}
