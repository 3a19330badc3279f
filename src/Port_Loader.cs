/// <summary>
/// Shows and hides the loading overlay on UIController's front canvas, optionally passing a
/// callback to Show; Destroy does nothing.
/// </summary>
public class Port_Loader : IPort
{
    public void Destroy()
    {

    }

    public void Open()
    {
        LoaderController.Show(UIController.instance.canvasFront.transform);
    }

    public void Close()
    {
        LoaderController.Hide();
    }

    public void OpenLoader(System.Action loaded = null)
    {
        LoaderController.Show(UIController.instance.canvasFront.transform, loaded);
    }
}
