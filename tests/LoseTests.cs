using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LoseTests
{
    readonly ITestOutputHelper output;
    public LoseTests(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Explore()
    {
        TestGame.Start();
        Host.Run(8);
        Commands.Execute("click OK");
        PlayerData.SetLevelFinished(0, 0);
        PlayerData.SetHintSeen(HintID.CollectBolts);
        PlayerData.SetTotalVialsCount(20);
        GameManager.self.LoadLevel("Map02", typeof(GameModeBaseStory));
        for (int i = 0; i < 60 * 8; i++)
        {
            Host.Frame();
            if (i % 6 == 0) output.WriteLine(i + " " + PlayerControler.self.transform.position + " " + PlayerControler.self.transform.rotation.eulerAngles.z + " g=" + PlayerControler.self.isGrounded + " " + PlayerControler.self.model.animator.GetType());
        }
    }
}
