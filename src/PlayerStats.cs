using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's saved progress, loaded from ObscuredPrefs when made. Cash is read and written
/// straight through ObscuredPrefs "Cash", so a purchase or an earning is saved the moment it happens.
/// </summary>
public class PlayerStats
{
    // Track flags: 1 is unlocked. Kept under "T{levelNumber}UL", like the car keys.
    public int trackTwoUnlocked, trackThreeUnlocked, trackFourUnlocked;

    // Car flags; SelectionScreen keeps them under "C{carNumber}UL".
    public int carOneUnlocked, carTwoUnlocked, carThreeUnlocked, carFourUnlocked;

    public int Cash{ get { return ObscuredPrefs.GetInt("Cash"); } set { ObscuredPrefs.SetInt("Cash", value); } }

    public PlayerStats()
    {
        trackTwoUnlocked = ObscuredPrefs.GetInt("T1UL");
        trackThreeUnlocked = ObscuredPrefs.GetInt("T2UL");
        trackFourUnlocked = ObscuredPrefs.GetInt("T3UL");
        // The first car is owned from the start.
        carOneUnlocked = 1;
        ObscuredPrefs.SetInt("C0UL", 1);
    }

    public void SaveStats()
    {
        ObscuredPrefs.SetInt("T1UL", trackTwoUnlocked);
        ObscuredPrefs.SetInt("T2UL", trackThreeUnlocked);
        ObscuredPrefs.SetInt("T3UL", trackFourUnlocked);
    }
}
