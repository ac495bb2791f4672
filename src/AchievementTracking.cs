/*
 * A Unity panel shows three level challenges and later marks which ones were met. Awake finds the
 * shared PlayerData, and OnEnable reveals extra challenge slots by difficulty. Start pauses scaled
 * time and captions each checkbox with its instruction text. The OK click starts the next wave,
 * restores music and time, then disables the panel. FinalScreenPosition relabels the checkboxes
 * with their titles and ticks the ones whose condition Calculate finds true in the Stats
 * component, using the same difficulty limits as the visibility step.
 */
using UnityEngine;
using System;
using System.Collections;

public class AchievementTracking : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. OnEnable reads it, and Unity calls Awake before the first OnEnable, so this is
    /// ready in time for the difficulty checks.
    /// </summary>
    private PlayerData pd;
    public dfPanel _panel;
    /// <summary>
    /// Public, but Start replaces any assigned value with the Stats component found on the "Stats"
    /// object.
    /// </summary>
    public Stats stats;
    public dfButton btnOK;
    /// <summary>
    /// The code always indexes slots 0, 1 and 2, so at least three entries must be filled in with
    /// both an achievement and a checkbox. Slot 0 is always offered, slot 1 from difficulty 1 up,
    /// and slot 2 only at difficulty 2.
    /// </summary>
    public AchievementArray[] achievementArray = new AchievementArray[3];

    #region gui
	void Awake()
	{
		// Fails with a null reference if no "PlayerDataManager" object exists or it has no
		// PlayerData component.
		pd = GameObject.Find("PlayerDataManager").GetComponent<PlayerData>();
	}
    
    void OnEnable()
	{
        // Runs on every enable, not just once. The visibility step only turns checkboxes on, so
        // re-enabling never hides a slot.
        CalculateAvailableAchievements();
	}

    void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
    {
        // Clicks from any other control that reach this handler are ignored.
        if (mouseEvent.Source == btnOK)
        {
            // PlayNextWave is called through the AudioManager-like field on stats, so Start must
            // already have filled stats before OK can be clicked.
            stats.am.PlayNextWave();

            MusicManager musicManager = GameObject.Find("Music").GetComponent<MusicManager>();
            musicManager.StartMusic();
            // Music is always started first and then stopped straight away when muted, so the
            // muted case still passes through StartMusic.
            if (stats.am.blnMute)
                musicManager.StopMusic();

            // Time must run again before the coroutine below. WaitForSeconds counts scaled time,
            // so at a time scale of 0 the panel would never be disabled.
            Time.timeScale = 1f;
            // Disabling is delayed by 0.1 s of game time instead of happening in this click
            // handler.
            StartCoroutine(InactivatePanel());
        }
    }

    /// <summary>
    /// Turns the intro panel into a results display. It hides the heading, moves the panel to y =
    /// 310, swaps the instructions for titles, ticks completed checkboxes and disables OK.
    /// </summary>
    public void FinalScreenPosition()
    {
        _panel.Find("MainLabel").IsVisible = false;
        _panel.RelativePosition = new Vector2(0f, 310f);
        // Passing false selects the short title, for example "Horder" instead of the GemHorder
        // instruction.
        achievementArray[0].cb.Label.Text = TextMatching(achievementArray[0].ach, false);
        achievementArray[1].cb.Label.Text = TextMatching(achievementArray[1].ach, false);
        achievementArray[2].cb.Label.Text = TextMatching(achievementArray[2].ach, false);
        CalculateAchievements();
        // Disabling the button component stops this panel's OK path from starting another wave
        // from the results view.
        btnOK.enabled = false;

        // Puts the panel behind sibling controls so other end-of-level UI draws over it.
        _panel.SendToBack();
    }

    IEnumerator InactivatePanel()
    {
        // Scaled-time wait. It depends on OnClick having set the time scale to 1 first.
        yield return new WaitForSeconds(.1f);

        _panel.enabled = false;
    }

    void Start()
    {
        // Pauses all scaled-time gameplay while the challenges are shown. The OK click sets it
        // back to 1.
        Time.timeScale = 0f;
        stats = GameObject.Find("Stats").GetComponent<Stats>();
        _panel = this.GetComponent<dfPanel>();

        // Passing true gives the instruction text shown before play, such as "No dragons".
        achievementArray[0].cb.Label.Text = TextMatching(achievementArray[0].ach, true);
        achievementArray[1].cb.Label.Text = TextMatching(achievementArray[1].ach, true);
        achievementArray[2].cb.Label.Text = TextMatching(achievementArray[2].ach, true);
    }

    /// <summary>
    /// Worked example: difficulty 0 leaves only slot 0 visible, difficulty 1 shows slots 0 and 1,
    /// and difficulty 2 shows all three. It never sets a checkbox invisible.
    /// </summary>
    void CalculateAvailableAchievements()
    {
        if (pd.intDifficulty > 0)
            achievementArray[1].cb.IsVisible = true;

        if (pd.intDifficulty == 2)
            achievementArray[2].cb.IsVisible = true;
    }
    #endregion

    /// <summary>
    /// Only ever sets IsChecked to true and never clears it, so a box already ticked stays ticked.
    /// Calculate runs before the difficulty test on each line, and the difficulty limits mirror
    /// CalculateAvailableAchievements so hidden slots are not ticked.
    /// </summary>
    public void CalculateAchievements()
    {
        if (Calculate(achievementArray[0].ach))
            achievementArray[0].cb.IsChecked = true;

        if (Calculate(achievementArray[1].ach) && pd.intDifficulty > 0)
            achievementArray[1].cb.IsChecked = true;

        if (Calculate(achievementArray[2].ach) && pd.intDifficulty == 2)
            achievementArray[2].cb.IsChecked = true;
    }

    /// <summary>
    /// Maps each achievement to a pair of strings: the instruction when blnPre is true, and the
    /// title when it is false. A value with no branch returns "error", so a new enum member needs a
    /// branch here.
    /// </summary>
    static string TextMatching(Achievement achType, bool blnPre)
    {
        if (achType == Achievement.CreepStopper)
        {
            if (blnPre)
                return "Stop creeps before halfway point";
            return "Stone cold killer";
        }

        if (achType == Achievement.CreepThriller)
        {
            if (blnPre)
                return "Kill creeps after halfway point";
            return "Thrill Seeker";
        }

        if (achType == Achievement.GemHorder)
        {
            if (blnPre)
                return "Finish with at least 5 gems of any color";
            return "Horder";
        }

        if (achType == Achievement.NoBlueGems)
        {
            if (blnPre)
                return "Can't use blue gems (wizards OK)";
            return "Poo poo on blue";
        }

        if (achType == Achievement.NoDragons)
        {
            if (blnPre)
                return "No dragons";
            return "Chill Out";
        }

        if (achType == Achievement.NoDragonUpgrades)
        {
            if (blnPre)
                return "No upgrades for dragons";
            return "On a leash";
        }

        if (achType == Achievement.NoDruids)
        {
            if (blnPre)
                return "No druids";
            return "99 problems but a druid ain't one";
        }

        if (achType == Achievement.NoDruidUpgrades)
        {
            if (blnPre)
                return "No upgrades for druids";
            return "All natural";
        }

        if (achType == Achievement.NoGems)
        {
            if (blnPre)
                return "No Gems";
            return "Jewel Heist";
        }

        if (achType == Achievement.NoGreenGems)
        {
            if (blnPre)
                return "Can't use green gems (wizards OK)";
            return "Green is mean";
        }

        if (achType == Achievement.NoKnights)
        {
            if (blnPre)
                return "No knights";
            return "Where have all the good men gone?";
        }

        if (achType == Achievement.NoKnightUpgrades)
        {
            if (blnPre)
                return "No upgrades for knights";
            return "She likes me for me";
        }

        if (achType == Achievement.NonStop)
        {
            if (blnPre)
                return "Fast speed only (7 sec to comply)";
            return "I like to boogey";
        }

        if (achType == Achievement.NoRedGems)
        {
            if (blnPre)
                return "Can't use red gems (wizards OK)";
            return "No smoking zone";
        }

        if (achType == Achievement.NoWizards)
        {
            if (blnPre)
                return "No Wizards";
            return "Say no to magic kids";
        }

        if (achType == Achievement.NoWizardUpgrades)
        {
            if (blnPre)
                return "No upgrades for wizards";
            return "No tricks up your sleeves";
        }

        if (achType == Achievement.OnlyBlueGems)
        {
            if (blnPre)
                return "Only use blue gems (wizards OK for all)";
            return "You blue it";
        }

        if (achType == Achievement.OnlyDruids)
        {
            if (blnPre)
                return "Only druids";
            return "Deluge of Druids";
        }

        if (achType == Achievement.OnlyGreenGems)
        {
            if (blnPre)
                return "Only use green gems (wizards OK for all)";
            return "The green machine";
        }

        if (achType == Achievement.OnlyKnights)
        {
            if (blnPre)
                return "Only knights";
            return "Nothing but knights!";
        }

        if (achType == Achievement.OnlyRedGems)
        {
            if (blnPre)
                return "Only use red gems (wizards OK for all)";
            return "Red they're dead";
        }

        if (achType == Achievement.Thrifty)
        {
            if (blnPre)
                return "Finish the level with 250 gold or more";
            return "Cheapskate";
        }

        if (achType == Achievement.EarlyWaves)
        {
            if (blnPre)
                return "All waves are early (click the clock)";
            return "In a hurry";
        }

        if (achType == Achievement.OneHeart)
        {
            if (blnPre)
                return "Finish the level with one heart";
            return "Skin of your teeth";
        }

        if (achType == Achievement.SevenHeart)
        {
            if (blnPre)
                return "Finish the level with seven hearts";
            return "Lucky number seven";
        }

        if (achType == Achievement.FullHeart)
        {
            if (blnPre)
                return "Finish the level with ten hearts";
            return "Without a scratch";
        }

        if (achType == Achievement.NoCash)
        {
            if (blnPre)
                return "Finish the level with 10 gold or less";
            return "Big Spender";
        }

        if (achType == Achievement.EqualTowers)
        {
            if (blnPre)
                return "Equal ratio of towers (ignore wizards)";
            return "All towers created equal";
        }

        if (achType == Achievement.ThreeBlue)
        {
            if (blnPre)
                return "Finish with three blue gems";
            return "Jewel thief - Blue";
        }

        if (achType == Achievement.ThreeGreen)
        {
            if (blnPre)
                return "Finish with three green gems";
            return "Jewel thief - Green";
        }

        if (achType == Achievement.ThreeRed)
        {
            if (blnPre)
                return "Finish with three red gems";
            return "Jewel thief - Red";
        }

        if (achType == Achievement.Vortex)
        {
            if (blnPre)
                return "Destroy the vortex with gems";
            return "Everything is hard to swallow";
        }

        if (achType == Achievement.VortexRed)
        {
            if (blnPre)
                return "Destroy a vortex with only red gems";
            return "Heartburn";
        }

        if (achType == Achievement.VortexGreen)
        {
            if (blnPre)
                return "Destroy a vortex with only green gems";
            return "Poison pill";
        }

        if (achType == Achievement.VortexBlue)
        {
            if (blnPre)
                return "Destroy a vortex with only blue gems";
            return "Brainfreeze";
        }

        if (achType == Achievement.Kill500)
        {
            if (blnPre)
                return "500 Kills";
            return "Angel of Death";
        }

        if (achType == Achievement.RainbowGems)
        {
            if (blnPre)
                return "Finish with at least 2 gems of every color";
            return "Taste the rainbow";
        }

        return "error";
        }

    /// <summary>
    /// Evaluates the condition against current Stats values at the moment of the call, so calling
    /// it before the level ends reflects partial progress. An unmatched value returns false.
    /// </summary>
    public bool Calculate(Achievement achType)
    {
        if (achType == Achievement.CreepStopper)
            return (stats.blnKillLessHalf && !stats.blnKillMoreHalf);

        if (achType == Achievement.CreepThriller)
            return (!stats.blnKillLessHalf && stats.blnKillMoreHalf);

        if (achType == Achievement.GemHorder)
            return (stats.intBlueDiamonds + stats.intGreenDiamonds + stats.intRedDiamonds >= 5);

        if (achType == Achievement.NoBlueGems)
            return (stats.intBlueGemsUsed == 0);

        if (achType == Achievement.NoDragons)
            return (stats.intDragonCount == 0);

        if (achType == Achievement.NoDragonUpgrades)
            return (stats.intDragonUpgraded == 0);

        if (achType == Achievement.NoDruids)
            return (stats.intDruidCount == 0);

        if (achType == Achievement.NoDruidUpgrades)
            return (stats.intDruidUpgraded == 0);

        // True only when no blue, green or red gem was used at all.
        if (achType == Achievement.NoGems)
            return (stats.intBlueGemsUsed + stats.intGreenGemsUsed + stats.intRedGemsUsed == 0);

        if (achType == Achievement.NoGreenGems)
            return (stats.intGreenGemsUsed == 0);

        if (achType == Achievement.NoKnights)
            return (stats.intKnightCount == 0);

        if (achType == Achievement.NoKnightUpgrades)
            return (stats.intKnightUpgraded == 0);

        if (achType == Achievement.NonStop)
            return (stats.blnNonStop);

        if (achType == Achievement.NoRedGems)
            return (stats.intRedGemsUsed == 0);

        if (achType == Achievement.NoWizards)
            return (stats.intWizardCount == 0);

        if (achType == Achievement.NoWizardUpgrades)
            return (stats.intWizardUpgraded == 0);

        // Wizards are not counted, and blue gems are not required. A level with no gems used at
        // all also passes.
        if (achType == Achievement.OnlyBlueGems)
            return (stats.intGreenGemsUsed + stats.intRedGemsUsed == 0);

        // The druid count itself is not checked, so zero towers of every kind also satisfies this.
        if (achType == Achievement.OnlyDruids)
            return (stats.intKnightCount + stats.intWizardCount + stats.intDragonCount == 0);

        if (achType == Achievement.OnlyGreenGems)
            return (stats.intBlueGemsUsed + stats.intRedGemsUsed == 0);

        if (achType == Achievement.OnlyKnights)
            return (stats.intDruidCount + stats.intWizardCount + stats.intDragonCount == 0);

        if (achType == Achievement.OnlyRedGems)
            return (stats.intGreenGemsUsed + stats.intBlueGemsUsed == 0);

        if (achType == Achievement.Thrifty)
            return (stats.intCoins >= 250);

        // Looks up the "Timer" object on each call and defers to TimerEvents.EarlyRelease for the
        // result.
        if (achType == Achievement.EarlyWaves)
            return GameObject.Find("Timer").GetComponent<TimerEvents>().EarlyRelease();

        // Heart checks use exact equality: 2 hearts fails OneHeart, and 8 hearts fails SevenHeart.
        if (achType == Achievement.OneHeart)
            return (stats.intHearts == 1);

        if (achType == Achievement.SevenHeart)
            return (stats.intHearts == 7);

        if (achType == Achievement.FullHeart)
            return (stats.intHearts == 10);

        // The boundary is inclusive: 10 coins passes and 11 fails.
        if (achType == Achievement.NoCash)
            return (stats.intCoins <= 10);

        // True only when the knight, druid and dragon counts are equal and none of them is zero.
        if (achType == Achievement.EqualTowers)
            return (stats.intKnightCount > 0 && stats.intDruidCount > 0 && stats.intDragonCount > 0 &&
                   (stats.intKnightCount == stats.intDruidCount) &&
                    (stats.intKnightCount == stats.intDragonCount));

        // Exactly three gems of that colour. Four blue fails ThreeBlue.
        if (achType == Achievement.ThreeBlue)
            return (stats.intBlueDiamonds == 3);

        if (achType == Achievement.ThreeRed)
            return (stats.intRedDiamonds == 3);

        if (achType == Achievement.ThreeGreen)
            return (stats.intGreenDiamonds == 3);

        // Returns true without reading any Stats field.
        if (achType == Achievement.Vortex)
            return true;

        // Each colour-specific vortex result is a flag held in Stats.
        if (achType == Achievement.VortexRed)
            return stats.blnVortexRed;

        if (achType == Achievement.VortexGreen)
            return stats.blnVortexGreen;

        if (achType == Achievement.VortexBlue)
            return stats.blnVortexBlue;

        // The boundary is inclusive: 500 kills passes.
        if (achType == Achievement.Kill500)
            return stats.intKills >= 500;

        // "> 1" means at least two of each colour. For example, 2 blue, 2 red and 1 green fails.
        if (achType == Achievement.RainbowGems)
            return (stats.intBlueDiamonds > 1 && stats.intRedDiamonds > 1 && stats.intGreenDiamonds > 1);

        return false;
    }

    #region classes
    /// <summary>
    /// Serializable, so each slot's achievement and checkbox pair can be set in the Unity
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class AchievementArray
    {
        public Achievement ach;
        public dfCheckbox cb;
    }

    /// <summary>
    /// Members take implicit integer values from 0 in declaration order. Unity stores serialized
    /// enum fields as those integers, so inserting or reordering members changes which achievement
    /// existing inspector data selects.
    /// </summary>
    public enum Achievement
    {
        NoKnights,
        OnlyKnights,
        NoKnightUpgrades,
        NoDruids,
        OnlyDruids,
        NoDruidUpgrades,
        NoDragons,
        NoDragonUpgrades,
        NoWizards,
        NoWizardUpgrades,
        NoBlueGems,
        OnlyBlueGems,
        NoGreenGems,
        OnlyGreenGems,
        NoRedGems,
        OnlyRedGems,
        NoGems,
        NonStop,
        CreepStopper,
        CreepThriller,
        Thrifty,
        GemHorder,
        OneHeart,
        SevenHeart,
        FullHeart,
        EarlyWaves,
        NoCash,
        EqualTowers,
        ThreeRed,
        ThreeGreen,
        ThreeBlue,
        RainbowGems,
        Vortex,
        VortexRed,
        VortexGreen,
        VortexBlue,
        Kill500
    }
    #endregion
}
