/// <summary>
/// Viking kinds; VikingPrefab adds a Bow child only for Bow.
/// </summary>
public enum VikingType
{
	Melee,
	Bow,
	Mage,
	Bomb,
	Teleporter,
	Shield,
	Pixlator
}
