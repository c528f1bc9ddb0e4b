/*
 * Checks the fresh title scene: a banner ad at start, a single SoundManager, ground pieces laid
 * end to end as the view scrolls, the Play button fading the logo and loading the game with full
 * hearts, and how PlayEfx picks among its three effect sources.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : Play {
    [Fact]
    public void TitleRunsWithOneSoundManagerAndLaysGroundAtTheLastFloor() {
        Assert.Contains("ad: banner shown", Printed);
        Assert.Single(Named("SoundManager"));
        Assert.Equal(GameObject.Find("SoundManager"), SoundManager.instance.gameObject);

        // The first piece's end leaves the view after 16 / 3 s: a third piece is laid at the
        // second one's LastFloor, and the first goes.
        GameObject[] before = Named("floor1(Clone)");
        // The second piece's LastFloor child marks where the next piece must start.
        float end = before[1].GetComponentInChildren(typeof(LastFloor)).transform.position.x;
        Run("wait 5.5");
        GameObject[] after = Named("floor1(Clone)");
        Assert.Equal(2, after.Length);
        Assert.Equal(before[1], after[0]);
        Assert.Equal(after[0].GetComponentInChildren(typeof(LastFloor)).transform.position.x, after[1].transform.position.x, 3);
        // The piece that was second is now first and has scrolled more than 16 units left of the
        // old end mark.
        Assert.True(after[0].transform.position.x < end - 16);
    }

    [Fact]
    public void PlayFadesTheLogoAndLoadsTheGameWithFullHearts() {
        SoundManager sound = SoundManager.instance;
        Assert.Contains("sound: button", Run("OnPlay"));
        Assert.True(Find<Image>("logo").color.a < 1);
        Assert.Null(GameObject.Find("play"));
        Assert.Equal(0, Application.loadedLevel);

        Run("wait 1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Same(sound, SoundManager.instance);
        Assert.Single(Named("SoundManager"));
        Assert.Equal(-2.32f, GameObject.Find("actor").transform.position.y, 3);
        Assert.All(new[] { "heart1", "heart2", "heart3" }, heart => Assert.True(Find<Image>(heart).enabled));
        Assert.NotNull(GameObject.Find("ui_item1"));
        Assert.Null(GameObject.Find("ui_item2"));
        Assert.NotNull(GameObject.Find("ui_star1"));
        Assert.Null(GameObject.Find("ui_star2"));
        Assert.Equal("0", Find<Text>("ui_score").text);
    }

    [Fact]
    public void PlayEfxTakesTheFirstIdleSourceAndCutsOffTheFirstWhenAllAreBusy() {
        SoundManager sound = SoundManager.instance;
        // The long clip takes efxSound and the short one efxSound2. After 0.2 s the short clip has
        // ended, so the next clip reuses efxSound2 and efxSound3 stays empty. Then a long clip
        // fills efxSound3, and with all three busy the next clip cuts off efxSound and takes the
        // low pitch.
        AudioClip longClip = new AudioClip { name = "long", length = 1 };
        AudioClip shortClip = new AudioClip { name = "short", length = 0.1f };
        sound.PlayEfx(longClip);
        sound.PlayEfx(shortClip);
        Run("wait 0.2");
        sound.PlayEfx(shortClip, SoundManager.LowVolume);
        Assert.Same(shortClip, sound.efxSound2.clip);
        Assert.Null(sound.efxSound3.clip);

        sound.PlayEfx(longClip);
        sound.PlayEfx(shortClip, SoundManager.LowVolume, SoundManager.LowPitch);
        Assert.Same(longClip, sound.efxSound3.clip);
        Assert.Same(shortClip, sound.efxSound.clip);
        Assert.Equal(SoundManager.LowPitch, sound.efxSound.pitch);
    }
}
