/*
 * Checks that AudioMaster plays each effect at most once per short guard window and stays silent
 * when muted. It also checks that level music follows the saved Audio preference across a host
 * restart.
 */
using UnityEngine;
using Xunit;

public class SoundTests : HostTest {

	[Fact]
	public void EachEffectPlaysOncePerGuardWindowAndNothingWhileMuted () {
		AudioMaster am = Get<AudioMaster> ("AudioManager");
		// Two Coins calls in one frame log a single sound; after 0.4 s a third plays again.
		am.PlayCoins ();
		am.PlayCoins ();
		am.PlayGems ();
		Run ("wait 0.1");
		Assert.Equal (1, Count ("sound: Coins"));
		Assert.Equal (1, Count ("sound: Gems"));
		Run ("wait 0.3");
		am.PlayCoins ();
		Run ("wait 0.1");
		Assert.Equal (2, Count ("sound: Coins"));

		am.blnMute = true;
		am.PlayCoins ();
		am.PlayMonsterHit (Enemy.EnemyType.Bat);
		Run ("wait 0.5");
		Assert.Equal (2, Count ("sound: Coins"));
		Assert.Equal (0, Count ("sound: BatHit"));
	}

	[Fact]
	public void MusicStartsAtTheGoalsOkAndNotWhenMuted () {
		Level ();
		Assert.True (Get<AudioSource> ("Music").isPlaying);
		// Audio set to 1 and a restart leave the game muted with the music stopped.
		PlayerPrefs.SetInt ("Audio", 1);
		Host.Start (lstOut.Add);
		Level ();
		Assert.True (Get<AudioMaster> ("AudioManager").blnMute);
		Assert.False (Get<AudioSource> ("Music").isPlaying);
	}
}
