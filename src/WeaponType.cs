/// <summary>
/// Seven weapon kinds, with Pistol as the default value 0.
/// </summary>
public enum WeaponType{ Pistol, Rifle, Shotgun, Sniper, Smg, Knife, Special }
