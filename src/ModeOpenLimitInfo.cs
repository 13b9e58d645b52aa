/// <summary>
/// Holds an id and two integer offsets; ToString prints all three on one line.
/// </summary>
public class ModeOpenLimitInfo
{
    public int id;
    public int openOffset;
    public int closeOffset;

    public override string ToString()
    {
        return string.Format("[ModeOpenLimitInfo: id={0}, openOffset={1}, closeOffset={2}]", id, openOffset, closeOffset);
    }
}
