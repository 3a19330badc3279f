/*
 * Plain data for one ranking row, filled by GameGuessController from the server's rankList.
 */
using UnityEngine;

public class GameGuessListCellVo
{ 
    public int playerNo;
    public string name;
    public int time;
    public int awards;

    public GameGuessListCellVo()
    {
    }
}
