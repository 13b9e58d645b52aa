/// <summary>
/// Keeps an int in encoded form, encoding on every set and decoding on every get through
/// CYBEVIO.Utils.
/// </summary>
public class XInt {

    private int __value = -1;

    public int Value
    {
        get
        {
            return CYBEVIO.Utils.DecodeInt(__value);
        }
        set
        {
            __value = CYBEVIO.Utils.EncodeInt(value);
        }
    }

    public XInt()
    {
    }

    public XInt(int initValue)
    {
        this.Value = initValue;
    }
}
