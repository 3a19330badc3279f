namespace LayerM
{
    /// <summary>
    /// LayerType keeps its own numbering: Bg is 0 here but 12 in LayerData, so values must not be
    /// swapped between the two enums.
    /// </summary>
    public enum LayerType
    {
        Bg=0,   //背景
        EffBack=1   ,   //特效背景
        Shadow=2,       //影子
        UI=3,           //UI
        Role=4,         //人物
        EffFront=5      //人物前特效
    }
    public enum LayerData
    {
        RoleTop =0,  //主角头顶
        RoleMain =1,    //主角层
        RoleLeft =2,    //左侧角色层
        Boss =3,        //Boss层
        RoleRightJ =4,
        RoleRightY =5,
        Thing =6,       //关卡物品层
        Tower =7,  //阵型层
        RoleLast =8,     //角色最后层
        UI =9,           //UI层
        EffFront=10,    //人物前特效
        EffBack=11,  //人物后特效
        Bg=12,       //背景
        None =13        //不做处理
    }
    /// <summary>
    /// No explicit values here, so Top is 0 and Others is 5.
    /// </summary>
    public enum  LayerBloodUi
    {
        Top,
        MainRole,           //主角
        LeftSide,           //左侧精灵
        RightSideJ,          //右侧军魂
        RightSideY,          //右侧远航
        Others              //其他
    }

}
