/// <summary>
/// The message dialog shown above everything else, outside the tip canvas.
/// </summary>
public class TipDialogTop : TipDialog
{
    public static new TipDialogTop instance = null;

    protected override string ViewName
    {
        get { return "TipDialogTop"; }
    }
}
