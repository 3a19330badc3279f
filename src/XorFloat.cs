/// <summary>
/// A float kept xor'ed with a random key in memory, so the plain value never sits there.
/// </summary>
public struct XorFloat
{
    static readonly System.Random random = new System.Random();

    private int key;
    private int value;

    public XorFloat(float _value)
    {
        key = random.Next();
        value = System.BitConverter.ToInt32(System.BitConverter.GetBytes(_value), 0) ^ key;
    }

    public static implicit operator float(XorFloat x)
    {
        return System.BitConverter.ToSingle(System.BitConverter.GetBytes(x.value ^ x.key), 0);
    }

    public static implicit operator XorFloat(float v)
    {
        return new XorFloat(v);
    }

    public override string ToString()
    {
        return ((float)this).ToString();
    }
}
