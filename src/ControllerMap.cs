/// <summary>
/// The town the player walks in. Until a walk changes it, it is the town the server put the
/// player in.
/// </summary>
public static class ControllerMap
{
    static int _curSence;

    public static int curSence
    {
        get
        {
            if (_curSence <= 0 && DataPort.user != null && DataPort.user.data != null)
                return DataPort.user.data.town;
            return _curSence;
        }
        set { _curSence = value; }
    }
}
