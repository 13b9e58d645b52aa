/// <summary>
/// Stores a float as an encoded int in fixed point with four decimals; setting 1.23456 keeps 12345,
/// so Value reads back about 1.2345.
/// </summary>
public class XFloat {
	private int __value = -1;

    private const float FLOAT2INT = 10000;
    private const float INT2FLAOT = 0.0001f;

    public float Value
    {
        get
        {
            return CYBEVIO.Utils.DecodeInt(__value) * INT2FLAOT;
        }
        set
        {
            __value = CYBEVIO.Utils.EncodeInt((int)(value * FLOAT2INT));
        }
    }

    public XFloat()
    {
    }

    public XFloat(float initValue)
    {
        Value = initValue;
    }
}
