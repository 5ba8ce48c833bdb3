/// <summary>
/// None, Fire, Ice in this order; the arrow loop casts (Element)i.
/// </summary>
public enum Element
{
	None,
	Fire,
	Ice
}
