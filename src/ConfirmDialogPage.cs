public class ConfirmDialogPage : DialogPage
{
    public enum Layout
    {
        Layout1 = 1,
        Layout2 = 2,
    }
}
