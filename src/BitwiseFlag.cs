/// <summary>
/// The 32 bits of an int as flags; flag i is bit i.
/// </summary>
public class BitwiseFlag
{
	int bits;

	public bool this[int index]
	{
		get { return (bits & (1 << index)) != 0; }
		set
		{
			if (value)
				bits |= 1 << index;
			else
				bits &= ~(1 << index);
		}
	}

	public int ToInt()
	{
		return bits;
	}

	public void FromInt(int value)
	{
		bits = value;
	}
}
