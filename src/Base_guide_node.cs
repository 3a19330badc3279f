/// <summary>
/// Plain record of one guide node row; parent, orderNum, index, sort and isShow are integers, while
/// param and wayTo hold free text.
/// </summary>
public class Base_guide_node
{
    public Base_guide_node() {}
    public int id {get;set;}
    public string name {get;set;}
    public int orderNum {get;set;}
    public int index {get;set;}
    public int type {get;set;}
    public int sort {get;set;}
    public int parent {get;set;}
    public string info {get;set;}
    public string icon {get;set;}
    public int openid {get;set;}
    public string param {get;set;}
    public string wayTo {get;set;}
    public int isShow {get;set;}
}
