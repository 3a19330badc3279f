/// <summary>
/// An int kept xor'ed with a random key in memory, so the plain value never sits there.
/// </summary>
public struct XorInt
{
    static readonly System.Random random = new System.Random();

    private int key;
    private int value;

    public XorInt(int _value)
    {
        key = random.Next();
        value = _value ^ key;
    }

    public static implicit operator int(XorInt x)
    {
        return x.value ^ x.key;
    }

    public static implicit operator XorInt(int v)
    {
        return new XorInt(v);
    }

    public override string ToString()
    {
        return ((int)this).ToString();
    }

    public string ToString(string format)
    {
        return ((int)this).ToString(format);
    }
}
