// The rules that the jobs rest on: prompts, dependents, the flatmates' pick, difficulty and damage.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static Game;

public class RuleTests
{
    [Fact]
    public void PromptSaysHoldOrPressAndListsWhatIsNeeded()
    {
        Start("main_scene");
        var tap = Find("Tap").GetComponent<WaterSource>();
        // Nothing is held, so the tap lists what it needs.
        Assert.Equal("You need an empty bucket to fill the bucket.", tap.GetText(Player));
        tap.dependents = new[] { Item("empty bucket"), Item("full laundry basket"), Item("Orange") };
        // Needs are joined with commas and a final and, each with a or an: an empty, a full, an
        // Orange.
        Assert.Equal("You need an empty bucket, a full laundry basket and an Orange to fill the bucket.", tap.GetText(Player));
        tap.dependents = new PickupType[0];
        // With nothing needed the prompt says Hold, and autoHold or a duration of 0 turns it into
        // Press.
        Assert.Equal("Hold [SPACE] to fill the bucket", tap.GetText(Player));
        tap.autoHold = true;
        Assert.Equal("Press [SPACE] to fill the bucket", tap.GetText(Player));
        tap.autoHold = false;
        tap.interactionDuration = 0;
        Assert.Equal("Press [SPACE] to fill the bucket", tap.GetText(Player));
    }

    [Fact]
    public void DependentsAreCheckedAndAutoHoldNeedsNoHolding()
    {
        Start("main_scene");
        StandAt("Tap");
        Play("60 Space");
        // Without the bucket, holding Space at the tap fills nothing and starts no progress.
        Assert.Empty(Held);
        Assert.Equal("", Text("ProgressBar"));
        StandAt("Bucket");
        Play("Space");
        StandAt("Tap");
        Find("Tap").GetComponent<WaterSource>().autoHold = true;
        // With autoHold one press is enough: the 60 frames after it run without Space and still
        // fill the bucket.
        Play("Space");
        Play("60");
        Assert.Equal(new[] { "bucketFilled" }, Held);
    }

    [Fact]
    public void FlatmatesPickOnlyAllowedSpots()
    {
        Start("main_scene");
        AiFsm mate = JobTests.WaitingFlatmate();
        // WaitingFlatmate put the player back near the flatmate, so it is sent away again before
        // any pick.
        StandAt(new Vector3(0, 1, 30));
        FuckupState fuckup = ((WaitState)mate.defaultWaitingState).fuckupState;
        Fuckupable[] spots = Player.fckupables;
        // Only the fire and the sink keep a weight of 1, so any pick must be one of them.
        foreach (Fuckupable s in spots) s.likelinessFactor = 0;
        Fuckupable fire = spots[1], sink = spots[7];
        fire.likelinessFactor = sink.likelinessFactor = 1;
        Func<Fuckupable> pick = () =>
        {
            // inUse is cleared after each pick, because a spot in use is not picked again, as the
            // inUse case below shows.
            mate.toBeFuckedUp = null;
            fuckup.StateSetup(mate);
            if (mate.toBeFuckedUp != null) mate.toBeFuckedUp.inUse = false;
            return mate.toBeFuckedUp;
        };
        Action<Action, Action> onlySinkWhile = (block, unblock) =>
        {
            block();
            // Thirty picks must all be the sink while the fire is blocked in one way at a time: by
            // a difficulty above the current one, by being in use, by its lock or by having no
            // weight.
            Assert.All(Enumerable.Range(0, 30), i => Assert.Same(sink, pick()));
            unblock();
        };
        onlySinkWhile(() => fire.minDifficulty = Player.GetDifficulty() + 1, () => fire.minDifficulty = 0);
        onlySinkWhile(() => fire.inUse = true, () => fire.inUse = false);
        onlySinkWhile(() => fire.internalLock = true, () => fire.internalLock = false);
        onlySinkWhile(() => fire.likelinessFactor = 0, () => fire.likelinessFactor = 1);
        Assert.Contains(fire, Enumerable.Range(0, 30).Select(i => pick()));
        sink.likelinessFactor = 0;
        // A spot that is not lockable can be picked even while it is in use.
        fire.lockable = false;
        fire.inUse = true;
        Assert.Same(fire, pick());
        fire.likelinessFactor = 0;
        // With no weight anywhere nothing is picked, and the fuckup state then hands over to
        // walking.
        Assert.Null(pick());
        Assert.Same(mate.defaultWalkingState, fuckup.GetNextState(mate));
    }

    [Fact]
    public void DifficultyGrowsWithTimeAndWork()
    {
        Start("main_scene");
        Player.baseDifficulty = 2;
        Player.difficultyModifier = 0.5f;
        Find("Workstation").GetComponent<Workstation>().progress = 5;
        Play("50");
        // Progress 5 adds 1 and every 10 seconds add 1 more: after 5 seconds, (2 + 0.5 + 1) × 0.5
        // = 1.75.
        Assert.Equal((2 + Time.timeSinceLevelLoad / 10 + 1) * 0.5f, Player.GetDifficulty(), 4);
    }

    [Fact]
    public void FastDishesHurtHealthReturnsAndZeroKills()
    {
        Start("main_scene");
        Player.difficultyModifier = 0;
        Throw(0.9f);
        Assert.StartsWith("HP: 100", Text("HpText"));
        // A dish at 0.9 does no harm, while one at 8 takes 25 HP.
        Throw(8);
        Assert.StartsWith("HP: 75", Text("HpText"));
        Play("90");
        Assert.StartsWith("HP: 75", Text("HpText"));
        Play("60");
        // HP comes back over time: in the 80s after 150 frames, then exactly 100 150 frames later,
        // which the newline pins down.
        Assert.StartsWith("HP: 8", Text("HpText"));
        Play("150");
        Assert.StartsWith("HP: 100\n", Text("HpText"));
        Player.dmgDishes = 1;
        // With dmgDishes at 1, one fast dish kills: the death text shows, the death sound plays
        // and input no longer moves the player.
        Throw(8);
        Assert.Equal("You are dead!", Find("DeathText").GetComponent<TextMeshProUGUI>().text);
        Assert.True(Player.deathSound.isPlaying);
        Vector3 at = Player.transform.position;
        Play("10 Horizontal=1");
        Assert.Equal(at, Player.transform.position);
    }

    static PickupType Item(string displayName) { return new PickupType { id = displayName, displayName = displayName }; }

    /// <summary>A flatmate's dish thrown at the player at that speed.</summary>
    static void Throw(float speed)
    {
        var chase = (ChaseState)Find("Mitbewohner").transform.GetChild(0).GetComponent<AiFsm>().defaultChaseState;
        // Taken from the first flatmate's chase state and put 1.5 units ahead along +z. It is then
        // sent back at the player at exactly that speed, and 60 frames let it land.
        GameObject dish = UnityEngine.Object.Instantiate(chase.projectile, Player.transform.position + new Vector3(0, 0, 1.5f), Quaternion.identity);
        dish.GetComponent<Rigidbody>().AddForce(new Vector3(0, 0, -speed), ForceMode.VelocityChange);
        Play("60");
    }
}
