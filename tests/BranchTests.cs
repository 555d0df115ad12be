/*
 * Tests of the branching steps run through chains built by the Play helpers. Each branch target is
 * a Mark step that records its label in calls, so the order of labels shows which path was taken.
 * Conditions used by MyIfCommands are built with Sub and their check results are read directly,
 * with global variables, events and items set up as assets. The select and menu tests drive their
 * UI singletons and wait on CanvasGroup fades with RunUntil.
 */
using System.Collections.Generic;
using MyCommands;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The branch steps: random, select, the multi-condition step and its conditions, the menu.</summary>
public class BranchTests : Play
{
    [Fact]
    public void IfRandomPassesWithItsThreshold()
    {
        // A threshold of 1 takes the true branch and 0 the false one, so the result doesn't depend
        // on the unseeded random draw.
        MyIfRandom always = Step<MyIfRandom>(new { threshold = 1f, trueCommand = Mark("true"), falseCommand = Mark("false") });
        RunChain(Chain(always));
        // Fill changes the same step between runs rather than building a new one.
        Host.Fill(always, new { threshold = 0f });
        RunChain(Chain(always));
        Assert.Equal(new[] { "true", "false" }, calls);
    }

    [Fact]
    public void IfSelectShowsBothChoicesAndFollowsThePushedOne()
    {
        GameObject ui = new GameObject("SelectUI");
        TextMeshProUGUI yes = Host.Add<TextMeshProUGUI>(Host.Object("Yes", ui.transform)), no = Host.Add<TextMeshProUGUI>(Host.Object("No", ui.transform));
        // The select UI gets one frame to start before the chain runs; its pushButton is later
        // reached through SelectControlUIScript.Instance.
        Host.Add<SelectControlUIScript>(ui, new { trueTMP = yes, falseTMP = no, barFadeTime = 0.2f });
        Host.Frame();
        MyCommandController chain = Chain(Step<MyIfSelect>(new { trueString = "Stay", falseString = "Leave", trueCommand = Mark("stay"), falseCommand = Mark("leave") }));
        chain.ExecuteCommand();
        CanvasGroup group = ui.GetComponent<CanvasGroup>();
        // Once the UI has faded in, both labels show the step's strings and no branch has run yet,
        // because the chain waits for a push.
        Assert.True(Host.RunUntil(() => group.alpha == 1));
        Assert.Equal(("Stay", "Leave"), (yes.text, no.text));
        Assert.Empty(calls);
        // Pushing false follows falseCommand, ends the chain and fades the UI out.
        SelectControlUIScript.Instance.pushButton(false);
        Assert.True(Host.RunUntil(() => !chain.runtime && group.alpha == 0));
        Assert.Equal(new[] { "leave" }, calls);
    }

    [Fact]
    public void IfCommandsFollowsTheFirstHoldingConditionElseFalseCommand()
    {
        var flag = Host.Asset<GlobalVariableBoolScriptableObject>("Flag");
        // Conditions are tried in list order: the first one that holds decides the branch, and
        // falseCommand runs when none holds.
        MyIfCommands branch = Step<MyIfCommands>(new
        {
            subCommandBases = new List<SubCommandBase>
            {
                Sub<IfGVBoolCommand>(new { boolSO = flag, value = true, trueCommand = Mark("set") }),
                Sub<IfGVBoolCommand>(new { boolSO = flag, value = false, trueCommand = Mark("unset") }),
                Sub<IfGVBoolCommand>(new { boolSO = flag, value = false, trueCommand = Mark("later") }),
            },
            falseCommand = Mark("else"),
        });
        // With flag false, the first condition fails and the second holds, giving "unset"; the
        // third would also hold but is never reached.
        RunChain(Chain(branch));
        flag.value = true;
        // With flag true, the first condition holds and "set" is recorded.
        RunChain(Chain(branch));
        // Marking the first condition invalid skips it; flag is still true, so the other two fail
        // and "else" runs.
        Host.Fill(branch.subCommandBases[0], new { valid = false });
        RunChain(Chain(branch));
        Assert.Equal(new[] { "unset", "set", "else" }, calls);
    }

    /// <summary>
    /// The variable's 5 is the left side and the value the right side: LT with 6 reads 5 &lt; 6,
    /// which is true, and GT with 5 reads 5 &gt; 5, which is false.
    /// </summary>
    [Theory]
    [InlineData(MyCheck.InequalitySign.EQ, 5, true)]
    [InlineData(MyCheck.InequalitySign.EQ, 6, false)]
    [InlineData(MyCheck.InequalitySign.NQ, 6, true)]
    [InlineData(MyCheck.InequalitySign.LT, 6, true)]
    [InlineData(MyCheck.InequalitySign.LT, 5, false)]
    [InlineData(MyCheck.InequalitySign.LE, 5, true)]
    [InlineData(MyCheck.InequalitySign.LE, 4, false)]
    [InlineData(MyCheck.InequalitySign.GE, 5, true)]
    [InlineData(MyCheck.InequalitySign.GE, 6, false)]
    [InlineData(MyCheck.InequalitySign.GT, 4, true)]
    [InlineData(MyCheck.InequalitySign.GT, 5, false)]
    public void IntAndFloatConditionsCompareTheVariableToTheValueBySign(MyCheck.InequalitySign sign, int value, bool expected)
    {
        var number = Host.Asset<GlobalVariableIntScriptableObject>("Number", new { initialValue = 5 });
        var real = Host.Asset<GlobalVariableFloatScriptableObject>("Real", new { initialValue = 5f });
        Assert.Equal(expected, Sub<IfGVIntCommand>(new { intSO = number, inequalitySign = sign, value }).check());
        // The float condition gets the same int value and gives the same answer.
        Assert.Equal(expected, Sub<IfGVFloatCommand>(new { floatSO = real, inequalitySign = sign, value }).check());
    }

    [Fact]
    public void IntAndFloatConditionsCompareToAnotherVariableOrAnInstanceId()
    {
        var number = Host.Asset<GlobalVariableIntScriptableObject>("Number", new { initialValue = 5 });
        var other = Host.Asset<GlobalVariableIntScriptableObject>("Other", new { initialValue = 5 });
        var real = Host.Asset<GlobalVariableFloatScriptableObject>("Real", new { initialValue = 5f });
        var otherReal = Host.Asset<GlobalVariableFloatScriptableObject>("OtherReal", new { initialValue = 4f });
        // checkType 1 compares with another variable, 5 == 5 under the default sign; without
        // valueSO the check is false.
        Assert.True(Sub<IfGVIntCommand>(new { intSO = number, checkType = 1, valueSO = other }).check());
        Assert.False(Sub<IfGVIntCommand>(new { intSO = number, checkType = 1 }).check());
        // With GT, 5 > 4 holds.
        Assert.True(Sub<IfGVFloatCommand>(new { floatSO = real, checkType = 1, valueSO = otherReal, inequalitySign = MyCheck.InequalitySign.GT }).check());
        var target = new GameObject("Target");
        // checkType 2 compares the variable with the target's instance ID; with no target the
        // check is false.
        number.value = target.GetInstanceID();
        real.value = target.GetInstanceID();
        Assert.True(Sub<IfGVIntCommand>(new { intSO = number, checkType = 2, targetObject = target }).check());
        Assert.True(Sub<IfGVFloatCommand>(new { floatSO = real, checkType = 2, targetObject = target }).check());
        Assert.False(Sub<IfGVIntCommand>(new { intSO = number, checkType = 2 }).check());
    }

    [Fact]
    public void EventConditionNeedsEveryEntryToHold()
    {
        var done = Host.Asset<EventScriptableObject>("Done", new { initialStateType = EventScriptableObject.StateType.Complete });
        var open = Host.Asset<EventScriptableObject>("Open", new { initialStateType = EventScriptableObject.StateType.Active });
        // Every entry must hold, yet the empty EventCheck doesn't fail the check, since the result
        // turns true once Open is complete.
        IfEventCommand condition = Sub<IfEventCommand>(new
        {
            eventChecks = new[]
            {
                new EventCheck { eventSO = done, stateType = EventScriptableObject.StateType.Complete },
                new EventCheck(),
                new EventCheck { eventSO = open, stateType = EventScriptableObject.StateType.Complete },
            }
        });
        Assert.False(condition.check());
        open.stateType = EventScriptableObject.StateType.Complete;
        Assert.True(condition.check());
    }

    [Fact]
    public void ItemConditionChecksTheCountOrThePossession()
    {
        var key = Host.Asset<ItemScriptableObject>("Key", new { initialNum = 2 });
        // The count of 2 is compared to num by the sign: 2 >= 2 holds, 2 >= 3 doesn't.
        Assert.True(Sub<IfItemCommand>(new { itemSO = key, num = 2, inequalitySign = MyCheck.InequalitySign.GE }).check());
        Assert.False(Sub<IfItemCommand>(new { itemSO = key, num = 3, inequalitySign = MyCheck.InequalitySign.GE }).check());
        // With possessionCheck set, a count of 2 isn't enough; only the possession flag, turned on
        // below, makes the check hold.
        Assert.False(Sub<IfItemCommand>(new { itemSO = key, num = 2, possessionCheck = true }).check());
        key.possession = true;
        Assert.True(Sub<IfItemCommand>(new { itemSO = key, possessionCheck = true }).check());
    }

    [Fact]
    public void MenuShowsAButtonPerItemAndFollowsTheClickedOne()
    {
        // The example scene supplies the menu UI and its click sound; its opening isn't played.
        ExampleScene scene = ExampleScene.Build(opening: false);
        MyCommandController chain = Chain(Step<MyMenu>(new
        {
            menuItems = new[]
            {
                new MyMenu.MenuItem { menuName = "Left", nextCommand = Mark("left") },
                new MyMenu.MenuItem { menuName = "Right", nextCommand = Mark("right") },
                new MyMenu.MenuItem { menuName = "Beyond the buttons", nextCommand = Mark("extra") },
            }
        }));
        chain.ExecuteCommand();
        CanvasGroup menu = MenuUIScript.Instance.GetComponent<CanvasGroup>();
        Assert.True(Host.RunUntil(() => menu.alpha == 1));
        // Only two buttons are listed, centred at x 960 and 120 pixels apart, so the third item
        // gets no button.
        Assert.Equal("[Left] at 960 600\n[Right] at 960 480\n", Program.Read());
        // Clicking the second button's point follows Right, ends the chain, fades the menu out and
        // plays the click sound.
        Host.Click(960, 480);
        Assert.True(Host.RunUntil(() => !chain.runtime));
        Assert.Equal(new[] { "right" }, calls);
        Assert.Equal(0, menu.alpha);
        Assert.Contains("[sound] plays click", Log);
    }
}
