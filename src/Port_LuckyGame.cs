/*
 * Defines a LuckyGame IPort whose Destroy does nothing.
 */
using LitJson;

public class Port_LuckyGame : IPort
{
    public void Destroy()
    {
      
    }

  
}
