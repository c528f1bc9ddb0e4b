/*
 * Plays the game scene through host commands and waits, then checks scrolling ground and spawns,
 * enemy shots, shields, jumps, weapon cooldowns and spreads, kills and score, damage and safe
 * time, item pickups, and death leading to the result scene. Each test starts after the title's
 * OnPlay and one second, with the actor already looked up. Copy clones a scene template at a
 * point, Used reads a script's isUsed flag, and Spawned gathers the clones of several templates.
 * Most tests zero Main.speed before placing copies at fixed x positions.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play {
    readonly Actor actor;

    /// <summary>
    /// The base constructor has already built a fresh title scene, so OnPlay and one second reach
    /// level 1, as the title tests check. The actor is looked up only afterwards because it belongs
    /// to the game scene.
    /// </summary>
    public GameTests() {
        Run("OnPlay", "wait 1");
        actor = Find<Actor>("actor");
    }

    /// <summary>
    /// Looked up from the camera on every access rather than held in a field.
    /// </summary>
    static MainObject Main {
        get { return Camera.main.GetComponent<MainObject>(); }
    }

    static GameObject Copy(string template, float x, float y) {
        return (GameObject)Object.Instantiate(GameObject.Find(template), new Vector3(x, y), Quaternion.identity);
    }

    /// <summary>
    /// Reads the public isUsed field by reflection from the object's first MonoBehaviour, so it
    /// works for Enemy, Item or any script that has that field. A script without it makes GetField
    /// return null and the call throw.
    /// </summary>
    static bool Used(GameObject obj) {
        MonoBehaviour script = obj.GetComponent<MonoBehaviour>();
        return (bool)script.GetType().GetField("isUsed").GetValue(script);
    }

    /// <summary>
    /// Instantiate names copies with a "(Clone)" suffix, so this collects every live copy of each
    /// template, grouped in template order.
    /// </summary>
    static GameObject[] Spawned(params string[] templates) {
        return templates.SelectMany(t => Named(t + "(Clone)")).ToArray();
    }

    static readonly string[] Enemies = { "enemy_idle", "enemy_jump", "enemy_slide", "enemy_fly", "rocket" };
    static readonly string[] Items = { "item_knife", "item_star", "item_punch" };

    [Fact]
    public void EachNewPieceOfGroundBringsAnEnemyAndASpecialPieceAWeaponItem() {
        // The first piece's end leaves the view 16 / 6 s into the game.
        Run("wait 2.6");
        GameObject[] pieces = Named("floor1(Clone)");
        Assert.Equal(2, pieces.Length);
        // The last argument is decimal precision, so the second piece must start 16 units after
        // the first, to three places.
        Assert.Equal(pieces[0].transform.position.x + 16, pieces[1].transform.position.x, 3);
        GameObject enemy = Assert.Single(Spawned(Enemies));
        Assert.True(Used(enemy));

        // A special piece comes after 4 to 6 plain ones.
        bool special = false;
        // Seven added floors is more than the 4 to 6 plain pieces allowed before a special one.
        // The flag is checked after each add, so a special piece that appears only briefly is
        // still seen.
        for (int i = 0; i < 7; i++) {
            Main.AddFloor();
            special |= Spawned("floor2", "floor3").Length > 0;
            Run("wait 0.02");
        }
        Assert.True(special);
        // One enemy came with the first new piece, plus one for each of the seven added floors: 1
        // + 7 = 8.
        Assert.Equal(8, Spawned(Enemies).Length);
        GameObject[] spawned = Spawned(Enemies.Concat(Items).ToArray());
        Assert.NotEmpty(Spawned(Items));
        Assert.All(spawned, obj => Assert.True(Used(obj)));
        float[] before = spawned.Select(obj => obj.transform.position.x).ToArray();
        Run("wait 0.2");
        // Zip pairs each object with its x from before the 0.2 s wait, and every one of them must
        // now be further left.
        Assert.All(spawned.Zip(before), moved => Assert.True(moved.First.transform.position.x < moved.Second));
    }

    [Fact]
    public void EnemyShotFliesAtTheActorAndTakesAHeart() {
        Main.speed = 0;
        // Placed at ground height, -2.32, where a landed actor stands. It is marked used so that
        // it starts acting.
        Copy("enemy_idle", 2, -2.32f).GetComponent<Enemy>().isUsed = true;
        Run("wait 1.1");
        GameObject shot = Assert.Single(Named("enemy_weapon_star(Clone)"));
        float x = shot.transform.position.x;
        Run("wait 0.2");
        Assert.True(shot.transform.position.x < x);

        // This wait covers the shot's flight. The hit plays a sound, turns off heart3 and removes
        // the shot.
        Assert.Contains("sound: hit", Run("wait 1.2"));
        Assert.False(Find<Image>("heart3").enabled);
        Assert.Empty(Named("enemy_weapon_star(Clone)"));
    }

    [Fact]
    public void ShieldBlocksAShot() {
        Main.speed = 0;
        Enemy enemy = Copy("enemy_idle", 2, -2.32f).GetComponent<Enemy>();
        // With this weapon type the shot is an enemy_weapon_knife clone, which must be gone once
        // the shield blocks it.
        enemy.weaponType = 2;
        enemy.isUsed = true;
        Run("ShieldUp");
        Assert.True(actor.isShield);
        Assert.Contains("sound: shield", Run("wait 2.5"));
        Assert.Equal(3, actor.life);
        Assert.True(Find<Image>("heart3").enabled);
        Assert.Empty(Named("enemy_weapon_knife(Clone)"));
        Run("ShieldDown");
        Assert.False(actor.isShield);
    }

    [Fact]
    public void JumpWorksTwiceBeforeLanding() {
        // Three Jump commands in a row give only two jump sounds, because a third jump is refused
        // while the actor is in the air. After landing at -2.32, jumping works again.
        Assert.Equal(2, Regex.Matches(Run("Jump", "Jump", "Jump"), "sound: jump").Count);
        Assert.True(actor.transform.position.y > -2);
        Run("wait 2");
        Assert.Equal(-2.32f, actor.transform.position.y, 3);
        Assert.Contains("sound: jump", Run("Jump"));
    }

    [Fact]
    public void KnifeCooldownShortensWithLevel() {
        Main.speed = 0;
        // At the starting level, a second Attack 0.2 s after the first is still inside the
        // cooldown, so only one knife exists. At level 3 the same timing gives two knives.
        Assert.Contains("sound: throw", Run("Attack", "wait 0.2", "Attack"));
        GameObject knife = Assert.Single(Named("weapon_knife(Clone)"));
        Assert.True(knife.transform.position.x > actor.transform.position.x + 1);

        Run("wait 1");
        Assert.Empty(Named("weapon_knife(Clone)"));
        actor.weaponLevel = 3;
        Run("Attack", "wait 0.2", "Attack");
        Assert.Equal(2, Named("weapon_knife(Clone)").Length);
    }

    [Fact]
    public void StarsFanOutByLevelAndPunchesGoByLevel() {
        Main.speed = 0;
        actor.currentWeapon = 1;
        // Expected speedY values in creation order for levels 1 to 3, giving 2, 3 and 5 stars. The
        // 1.2 s wait lets each volley leave before the next one is counted.
        float[][] spreads = { new[] { 0, 2.5f }, new[] { 0, 2.5f, -2.5f }, new[] { 0, 2.5f, -2.5f, 5, -5 } };
        for (int level = 1; level <= 3; level++) {
            actor.weaponLevel = level;
            Run("Attack");
            Assert.Equal(spreads[level - 1], Named("weapon_star(Clone)").Select(star => star.GetComponent<Weapon>().speedY));
            Run("wait 1.2");
        }

        actor.currentWeapon = 2;
        actor.weaponLevel = 2;
        Assert.Contains("sound: punch", Run("Attack"));
        Weapon punch = Assert.Single(Named("weapon_punch2(Clone)")).GetComponent<Weapon>();
        Assert.Equal(9, punch.speedX);
        Assert.True(punch.isThrough);
    }

    [Fact]
    public void KnifeKillsAnEnemyAndStopsWhilePunchGoesThrough() {
        Main.speed = 0;
        // Starting at 999 means a single kill gives 1,000, which checks the thousands separator in
        // the score text.
        Main.score = 999;
        GameObject enemy = Copy("enemy_idle", 0, -2.32f);
        enemy.GetComponent<Enemy>().isUsed = true;
        Run("wait 0.02");
        // Set one frame after the copy. The killed enemy then leaves a used item_can, and its
        // layer becomes 8.
        enemy.GetComponent<Enemy>().isDrop = true;
        Assert.Contains("Enemy Die", Run("Attack", "wait 0.6"));
        Assert.Equal("1,000", Find<Text>("ui_score").text);
        Assert.Empty(Named("weapon_knife(Clone)"));
        Assert.Equal(8, enemy.layer);
        Assert.True(Used(Assert.Single(Named("item_can(Clone)"))));

        // These two copies are not marked used. A punch passes through both, and the score goes
        // from 1000 to 1002.
        Copy("enemy_jump", 1, -2.32f);
        Copy("enemy_slide", 2, -2.32f);
        actor.currentWeapon = 2;
        Run("Attack", "wait 0.5");
        Assert.Equal(1002, Main.score);
        Assert.Single(Named("weapon_punch1(Clone)"));
    }

    [Fact]
    public void ContactTakesHeartsWithASafeSecondAndTheThirdHitKills() {
        Main.speed = 0;
        // An enemy placed on the actor takes a heart at once, dropping life to 2. It is still 2
        // after another 0.5 s and 1 after 1.2 s in total, so the safe time lies between those two
        // values.
        Copy("enemy_idle", actor.transform.position.x, -2.32f);
        Run("wait 0.02");
        Assert.Equal(2, actor.life);
        Assert.False(Find<Image>("heart3").enabled);
        Run("wait 0.5");
        Assert.Equal(2, actor.life);
        Run("wait 0.7");
        Assert.Equal(1, actor.life);
        Assert.False(Find<Image>("heart2").enabled);
        Assert.Contains("Actor Die", Run("wait 1.2"));
        Assert.True(actor.IsDie);
        Assert.False(Find<Image>("heart1").enabled);
    }

    [Fact]
    public void ItemsChangeWeaponAndLevel() {
        Main.speed = 0;
        float x = actor.transform.position.x;
        // The item sits at the actor's x, so it is picked up within 0.1 s. Weapon 1 is selected,
        // and ui_item2 replaces ui_item1.
        Copy("item_star", x, -2.32f);
        Assert.Contains("sound: item", Run("wait 0.1"));
        Assert.Equal(1, actor.currentWeapon);
        Assert.NotNull(GameObject.Find("ui_item2"));
        Assert.Null(GameObject.Find("ui_item1"));

        // Item cans raise the level up to 3.
        for (int i = 0; i < 3; i++) {
            // Each can plays power_up and is consumed on pickup, so no can is left after the loop.
            Copy("item_can", x, -2.32f);
            Assert.Contains("sound: power_up", Run("wait 0.1"));
        }
        Assert.Equal(3, actor.weaponLevel);
        Assert.NotNull(GameObject.Find("ui_star3"));
        Assert.Empty(Named("item_can(Clone)"));

        // An id of 3 or more is consumed without a change.
        Copy("item_knife", x, -2.32f).GetComponent<Item>().id = 3;
        Run("wait 0.1");
        Assert.Empty(Named("item_knife(Clone)"));
        Assert.Equal(1, actor.currentWeapon);
        Assert.Equal(3, actor.weaponLevel);
    }

    [Fact]
    public void FallBelowTheGroundKillsAndTheWorldSlowsToTheResult() {
        Main.score = 1234;
        // A y of -4 is below the ground, so the actor dies within half a second.
        actor.transform.position = new Vector3(actor.transform.position.x, -4);
        Assert.Contains("Actor Die", Run("wait 0.5"));
        Assert.All(new[] { "heart1", "heart2", "heart3" }, heart => Assert.False(Find<Image>(heart).enabled));
        Run("wait 1");
        // One second after death the world is still moving but slower, with speed between -5 and
        // -3, and the result scene, level 2, loads only after the further 2.5 s.
        Assert.InRange(Main.speed, -5, -3);
        Assert.Equal(1, Application.loadedLevel);

        Run("wait 2.5");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1234, SoundManager.instance.score);
        Assert.Equal(1234, SoundManager.instance.maxScore);
        Assert.Contains(1234, Social.boards[SoundManager.SOCIAL_LB_ID].Select(entry => entry.value));

        // A lower score keeps the best.
        SoundManager.instance.score = 5;
        Assert.Equal(1234, SoundManager.instance.maxScore);
    }
}
