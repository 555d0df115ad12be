/*
 * Plays the example scene's opening as a player would: Space moves the talk on, a click at the
 * choice's printed position picks the apple, and the test then checks the item state and waits for
 * the saved key.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class ExampleSceneTests : Play
{
    [Fact]
    public void ThePlayerTalksChoosesTheAppleAndItIsSaved()
    {
        ExampleScene scene = ExampleScene.Build();
        Assert.True(Host.RunUntil(() => Program.Read().Contains("\"Morning. The cottage is quiet.\"")));
        Answer(KeyCode.Space, () => Program.Read().Contains("\"What will you do first?\""));
        // The click below is made only once the menu's canvas group is fully visible.
        Answer(KeyCode.Space, () => Program.Read().Contains("[Take the apple] at 960 600") && scene.menuButtons[0].GetComponentInParent<CanvasGroup>().alpha == 1);

        Host.Click(960, 600);
        Assert.True(Host.RunUntil(() => Program.Read().Contains("\"You put the apple in your bag.\"")));
        Assert.Equal(1, scene.apple.num);
        Assert.True(scene.apple.possession);
        Assert.Equal(0, scene.strength.value);

        Answer(KeyCode.Space, () => !scene.opening.runtime);
        Assert.True(Host.RunUntil(() => ES3.KeyExists("item-apple")));
    }
}
