/*
 * Owns one Number2String table. GetData calls Init before every lookup, so the table is created on
 * first use and its Init runs again on each call, and Reset clears the table and builds a fresh
 * one.
 */
using LitJson;

public class Port_Number2String : IPort
{
    public Number2String n2s;

    public Port_Number2String()
    {
    }
    public void Destroy()
    {
        if (n2s != null)
        {
            this.n2s.Clear();
        }
        n2s = null;
    }

    public void Reset()
    {
        this.Destroy();
        Init();
    }

    public void Init()
    {
        if (n2s == null)
        {
            n2s = new Number2String();
        }
        n2s.Init();
    }
    public string GetData(ENumber2String enmu, int index)
    {
        Init();
        return n2s.GetData(enmu, index);
    }
}
