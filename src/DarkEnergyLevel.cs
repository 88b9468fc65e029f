/// <summary>
/// How much dark energy an enemy is worth; see GameManager.FetchDarkEnergy.
/// </summary>
public enum DarkEnergyLevel
{
    Minor_1,
    Minor_2,
    Elite,
    Boss
}
