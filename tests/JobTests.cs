using UnityEngine;
using Xunit;

// The engine stand-in's state is shared: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
    }

    static CharacterController Player => Object.FindObjectOfType<PlayerInput>().GetComponent<CharacterController>();

    static void Press(bool value) => Object.FindObjectOfType<PlayerInputUI>().Move(value);

    [Fact]
    public void RunButtonRunsThePlayerAndReleaseStopsIt()
    {
        Example.Race();
        Press(true);
        Example.Run(1);
        float ran = Player.GetCurrentPosNormilized();
        Assert.True(ran > 0);
        Press(false);
        Example.Run(1);
        Assert.Equal(ran, Player.GetCurrentPosNormilized());
    }
}
